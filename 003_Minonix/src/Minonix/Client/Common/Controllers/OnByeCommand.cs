/*
 * Handles the server's Bye message: it logs the reason as a network warning and, for four specific
 * reasons, keeps that reason on the injected app.
 */
using Minonix.Client.Core;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using strange.extensions.command.impl;

namespace Minonix.Client.Common.Controllers
{
    public class OnByeCommand : Command
    {
        [Inject]
        public Bye ByeMessage { get; set; }
        
        [Inject]
        public IApp App { get; set; }

        public override void Execute()
        {
            LogService.Warning(this, LogType.Network, "Bye: {0}", ByeMessage.Reason);
                        // Only new-session, maintenance, server-busy and guest-limit reasons are
                        // stored in App.ByeReason; any other reason is logged and leaves the
                        // stored value as it was.
                        switch (ByeMessage.Reason)
                        {
                            case Bye.ByeReason.NewSessionOpened:
                            case Bye.ByeReason.ServerMaintenance:
                            case Bye.ByeReason.ServerIsTooBusy:
                            case Bye.ByeReason.GuestLimitReached:
                                App.ByeReason = ByeMessage.Reason;
                                break;
                        }
        }
    }
}
