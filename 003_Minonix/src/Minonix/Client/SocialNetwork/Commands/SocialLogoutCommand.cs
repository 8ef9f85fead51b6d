using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.SocialNetwork.Interfaces;
using strange.extensions.command.impl;

namespace Minonix.Client.SocialNetwork.Commands
{
    /// <summary>
    /// Logs out, forgets the user and friends and reports LOGOUT_SUCCESS.
    /// </summary>
    public class SocialLogoutCommand : EventCommand
    {
        [Inject]
        public ISocialServiceApi Social { get; set; }

        [Inject]
        public IFriendManager FriendManager { get; set; }

        public override void Execute()
        {
            Social.Logout();
            FriendManager.User = null;
            FriendManager.AppFriends.Clear();
            FriendManager.InvitableFriends.Clear();
            dispatcher.Dispatch(SocialEvent.LOGOUT_SUCCESS);
        }
    }
}
