/*
 * Keeps the active offer, raising ActiveOfferUpdated with that offer, and receives offer lists
 * through SetActiveOffers. It also exposes an alternative asset name and is disposable.
 */
using System;
using System.Collections.Generic;
using Motor.Protocol.Messages;
using UnityEngine.Analytics;

namespace Minonix.Client.Network
{
    public interface IOfferManager : IDisposable
    {
        event Action<ActiveOffer> ActiveOfferUpdated;

        ActiveOffer ActiveOffer { get; }
        string OfferAlternativeAsset { get; }

        void SetActiveOffers(List<ActiveOffer> activeOffers);
    }
}
