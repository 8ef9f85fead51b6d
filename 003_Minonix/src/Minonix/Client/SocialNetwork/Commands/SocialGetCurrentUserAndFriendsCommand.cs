using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.SocialNetwork.Interfaces;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Minonix.Client.SocialNetwork.Commands
{
    /// <summary>
    /// Logs in if needed, then loads the user and both friend lists into the friend manager and
    /// reports ON_GET_USER_AND_FRIENDS; a failed login or load reports LOGIN_CANCEL or LOGIN_ERROR.
    /// </summary>
    public class SocialGetCurrentUserAndFriendsCommand : EventCommand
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
            Retain();
            Social.Login(OnLogin, () => Finish(SocialEvent.LOGIN_CANCEL), () => Finish(SocialEvent.LOGIN_ERROR));
        }

        private void OnLogin()
        {
            Social.GetUserAndFriends((user, appFriends, invitableFriends) =>
            {
                FriendManager.User = user;
                FriendManager.AppFriends = appFriends;
                FriendManager.InvitableFriends = invitableFriends;
                Finish(SocialEvent.ON_GET_USER_AND_FRIENDS);
            }, () => Finish(SocialEvent.LOGIN_ERROR));
        }

        private void Finish(SocialEvent socialEvent)
        {
            CrossContextDispatcher.Dispatch(socialEvent);
            Release();
        }
    }
}
