/*
 * Sets the invite-friends popup mode: a simple invite, an invite with a reward, or sending a gift.
 */
namespace Minonix.Client.Gui.Views.Popup.InviteFriends
{
    public enum InviteFriendsPopupMode
    {
        Simple,
        Reward,
        SendGift,
    }
}
