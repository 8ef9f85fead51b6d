/*
 * Turns a user notification response into a new-mail signal: a present response dispatches
 * NewMailSignal, and a null one does nothing.
 */
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using strange.extensions.command.impl;

namespace Minonix.Client.Common.Controllers
{
    public class OnUserNotificatedCommand : Command
    {
        [Inject]
        public UserNotificationResponse UserNotificationResponse { get; set; }
        
        [Inject]
        public NewMailSignal NewMailSignal { get; set; }

        public override void Execute()
        {
            if (UserNotificationResponse != null)
            {
                NewMailSignal.Dispatch();
            }
        }
    }
}
