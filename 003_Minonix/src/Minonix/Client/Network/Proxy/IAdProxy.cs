/*
 * Asks whether an ad can be viewed for energy, then grants energy for a view, each step with typed
 * success and failure callbacks.
 */
using System;
using Motor.Protocol.Messages;

namespace Minonix.Client.Network.Proxy
{
    public interface IAdProxy : IDisposable
    {
        void TryViewAdForEnergy(Action<TryViewAdForEnergySuccess> succeed, Action<TryViewAdForEnergyFail> failed);
        void GiveEnergyForAd(Action<GiveEnergyForAdViewSuccess> succeed, Action<GiveEnergyForAdViewFail> failed);
    }
}
