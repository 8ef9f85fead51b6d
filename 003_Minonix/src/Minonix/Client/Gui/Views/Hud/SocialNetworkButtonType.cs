/*
 * Lists the three social actions available from HUD buttons: login, mailbox and invites.
 */
namespace Minonix.Client.Gui.Views.Hud
{
    public enum SocialNetworkButtonType
    {
        Login,
        MailBox,
        InviteFriends,
    }
}
