using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.SocialNetwork.Data.Models;
using Minonix.Client.SocialNetwork.Interfaces;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Minonix.Client.SocialNetwork.Commands
{
    /// <summary>
    /// Sends the request carried by the event; REQUEST_SUCCESS carries the recipients' ids joined
    /// with commas.
    /// </summary>
    public class SocialInviteFriendsCommand : EventCommand
    {
        [Inject]
        public ISocialServiceApi Social { get; set; }

        /// <summary>Outcomes go to every context: the screens listen on their own dispatchers.</summary>
        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher CrossContextDispatcher { get; set; }

        public override void Execute()
        {
            Retain();
            Social.SendRequest((RequestVo)evt.data,
                               ids => Finish(SocialEvent.REQUEST_SUCCESS, ids),
                               () => Finish(SocialEvent.REQUEST_CANCEL, null),
                               () => Finish(SocialEvent.REQUEST_ERROR, null));
        }

        private void Finish(SocialEvent socialEvent, object data)
        {
            CrossContextDispatcher.Dispatch(socialEvent, data);
            Release();
        }
    }
}
