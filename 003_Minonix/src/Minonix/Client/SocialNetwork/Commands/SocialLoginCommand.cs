using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.SocialNetwork.Interfaces;
using strange.extensions.command.impl;

namespace Minonix.Client.SocialNetwork.Commands
{
    /// <summary>
    /// Logs in and reports LOGIN_SUCCESS, LOGIN_CANCEL or LOGIN_ERROR.
    /// </summary>
    public class SocialLoginCommand : EventCommand
    {
        [Inject]
        public ISocialServiceApi Social { get; set; }

        public override void Execute()
        {
            Retain();
            Social.Login(() => Finish(SocialEvent.LOGIN_SUCCESS),
                         () => Finish(SocialEvent.LOGIN_CANCEL),
                         () => Finish(SocialEvent.LOGIN_ERROR));
        }

        private void Finish(SocialEvent socialEvent)
        {
            dispatcher.Dispatch(socialEvent);
            Release();
        }
    }
}
