/*
 * Wraps the two ad-for-energy requests on the Motor client. Each sends a request message and hands
 * the typed success or fail reply to the caller's callback, dropping the sender argument. Without
 * a client, nothing is sent and each method reports an Undefined failure instead.
 */
using System;
using Motor.Client.Network;
using Motor.Client.Network.Dispatcher;
using Motor.Protocol.Messages;

namespace Minonix.Client.Network.Proxy
{
    public sealed class AdProxy : NetworkProxy, IAdProxy, IDisposable
    {
        public AdProxy(MotorClient client) : base(client)
        {
        }

        public void TryViewAdForEnergy(Action<TryViewAdForEnergySuccess> succeed, Action<TryViewAdForEnergyFail> failed)
        {
            // The failure callback runs synchronously, before this method returns, and a null
            // failed throws on Invoke.
            if(Client == null)
            {
                failed.Invoke(new TryViewAdForEnergyFail
                {
                    Reason = TryViewAdForEnergyFail.FailedReason.Undefined
                });
                return;
            }
            
            // SendMessage's first type argument is routed to the first handler and its second to
            // the second handler. The lambdas adapt those two-argument handlers to the caller's
            // one-argument callbacks.
            Client.SendMessage<TryViewAdForEnergySuccess, TryViewAdForEnergyFail>(new TryViewAdForEnergy(),
                (MotorClient sender, TryViewAdForEnergySuccess message) => {
                    succeed.Invoke(message);
                }, (MotorClient sender, TryViewAdForEnergyFail message) => {
                    failed.Invoke(message);
                });
        }

        public void GiveEnergyForAd(Action<GiveEnergyForAdViewSuccess> succeed, Action<GiveEnergyForAdViewFail> failed)
        {
            if(Client == null)
            {
                failed.Invoke(new GiveEnergyForAdViewFail
                {
                    Reason = GiveEnergyForAdViewFail.FailedReason.Undefined
                });
                return;
            }
            
            Client.SendMessage<GiveEnergyForAdViewSuccess, GiveEnergyForAdViewFail>(new GiveEnergyForAdView(),
                (MotorClient sender, GiveEnergyForAdViewSuccess message) => {
                    succeed.Invoke(message);
                }, (MotorClient sender, GiveEnergyForAdViewFail message) => {
                    failed.Invoke(message);
                });
        }
    }
}
