using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.SocialNetwork.Interfaces;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Minonix.Client.SocialNetwork.Commands
{
    /// <summary>
    /// Logs in and reports LOGIN_SUCCESS, LOGIN_CANCEL or LOGIN_ERROR.
    /// </summary>
    public class SocialLoginCommand : EventCommand
    {
        [Inject]
        public ISocialServiceApi Social { get; set; }

        /// <summary>Outcomes go to every context: the screens listen on their own dispatchers.</summary>
        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher CrossContextDispatcher { get; set; }

        public override void Execute()
        {
            Retain();
            Social.Login(() => Finish(SocialEvent.LOGIN_SUCCESS),
                         () => Finish(SocialEvent.LOGIN_CANCEL),
                         () => Finish(SocialEvent.LOGIN_ERROR));
        }

        private void Finish(SocialEvent socialEvent)
        {
            CrossContextDispatcher.Dispatch(socialEvent);
            Release();
        }
    }
}
