/*
 * Sends tutorial requests over the shared client and forwards replies to the caller's callbacks,
 * dropping the emitter argument.
 */
using Motor.Client.Network;
using Motor.Protocol.Messages;
using System;

namespace Minonix.Client.Network.Proxy
{

    public class TutorialProxy : NetworkProxy, ITutorialProxy
    {
        
        public TutorialProxy(MotorClient client)
            : base(client)
        {
        }

       
        public void UpdateProgress(string data,Action<UpdateTutorialProgressSuccess> succeed, Action<UpdateTutorialProgressFail> failed)
        {
            // The progress string is sent unchanged in the Progress field; its format is up to the
            // caller.
            var requestMessage = new UpdateTutorialProgress { Progress = data };
            this.Client.SendMessage<UpdateTutorialProgressSuccess>(requestMessage, (emitter, message) =>
            {
                succeed(message);
            });
        }

        public void CompleteTutorial(Action<CompleteTutorialSuccess> succeed, Action<CompleteTutorialFail> failed)
        {
            // The completion request carries no payload, so only the server's reply decides which
            // callback runs.
            var requestMessage = new CompleteTutorial();
            this.Client.SendMessage<CompleteTutorialSuccess, CompleteTutorialFail>(requestMessage, (emitter, message) =>
            {
                succeed(message);
            }, (emitter, message) =>
            {
                failed(message);
            });
        }

        
    }
}
