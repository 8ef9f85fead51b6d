/*
 * Tracks the server's active offers and exposes the first one as the current offer. Lists arrive
 * from the ActiveOffersUpdated message or from SetActiveOffers, and both pass through
 * UpdateOffers. UpdateOffers removes expired entries and then raises ActiveOfferUpdated. The
 * constructor also registers the instance for Update calls, where an expired current offer
 * triggers the same pruning and event.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core.MonoBehaviourEvents;
using Minonix.Client.Core.MonoBehaviourEvents.Listeners;
using Minonix.Client.Core.Singleton;
using Motor.Client.Network;
using Motor.Protocol.Messages;

namespace Minonix.Client.Network
{
    public sealed class OfferManager: IOfferManager, IUpdateListener, IDisposable, IListener
    {
        private readonly MotorClient _client;
        /// <summary>
        /// Holds the caller's list itself rather than a copy, so pruning removes entries from the
        /// list that was passed in.
        /// </summary>
        private List<ActiveOffer> _activeOffers;
        public event Action<ActiveOffer> ActiveOfferUpdated;

        public OfferManager(MotorClient client)
        {
            _client = client;
            _client.Subscribe<ActiveOffersUpdated>(OnOfferUpdated);
            MonoSingleton<MonoBehaviourEventManager>.Instance.Subscribe(this);
        }

        public ActiveOffer ActiveOffer
        {
            get
            {
                if (_activeOffers == null || _activeOffers.Count == 0)
                {
                    return null;
                }
                return _activeOffers[0];
            }
        }

        public string OfferAlternativeAsset => ActiveOffer != null ? ActiveOffer.GetPersonalPack().AlternativeAsset : string.Empty;

        public void Dispose()
        {
            _client.Unsubscribe<ActiveOffersUpdated>(OnOfferUpdated);
        }

        public void SetActiveOffers(List<ActiveOffer> activeOffers)
        {
            UpdateOffers(activeOffers);
        }
        
        public void Update()
        {
            if (ActiveOffer == null) return;
            // Only the first offer is tested per call, but reprocessing the list also drops any
            // later entries that have expired by then.
            if (ActiveOffer.IsExpired())
            {
                UpdateOffers(_activeOffers);
            }
        }

        private void UpdateOffers(List<ActiveOffer> activeOffers)
        {
            _activeOffers = activeOffers;
            if (_activeOffers != null && _activeOffers.Count > 0)
            {
                // Walks from the end so RemoveAt never shifts an entry not yet visited; for [A
                // expired, B valid], i=1 keeps B, i=0 removes A, leaving [B].
                for (var i = _activeOffers.Count - 1; i >= 0; i--)
                {
                    var offer = _activeOffers[i];
                    if (offer.IsExpired())
                    {
                        _activeOffers.RemoveAt(i);
                    }
                }
            }

            // Raised even when the list is null or emptied by pruning, in which case listeners
            // receive null.
            ActiveOfferUpdated?.Invoke(ActiveOffer);
        }

        private void OnOfferUpdated(MotorClient sender, ActiveOffersUpdated message)
        {
            UpdateOffers(message.ActiveOffers);
        }
    }
}
