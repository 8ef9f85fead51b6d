using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.SocialNetwork.Interfaces;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Minonix.Client.SocialNetwork.Commands
{
    /// <summary>
    /// Logs out, forgets the user and friends and reports LOGOUT_SUCCESS.
    /// </summary>
    public class SocialLogoutCommand : EventCommand
    {
        [Inject]
        public ISocialServiceApi Social { get; set; }

        /// <summary>Outcomes go to every context: the screens listen on their own dispatchers.</summary>
        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher CrossContextDispatcher { get; set; }

        [Inject]
        public IFriendManager FriendManager { get; set; }

        public override void Execute()
        {
            Social.Logout();
            FriendManager.User = null;
            FriendManager.AppFriends.Clear();
            FriendManager.InvitableFriends.Clear();
            CrossContextDispatcher.Dispatch(SocialEvent.LOGOUT_SUCCESS);
        }
    }
}
