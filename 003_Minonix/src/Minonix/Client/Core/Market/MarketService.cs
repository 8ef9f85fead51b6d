/*
 * Sends a purchase to the buy strategy registered for the item's runtime type, using the map the
 * builder returns at construction.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Core.AsyncToken;

namespace Minonix.Client.Core.Market
{
    public sealed class MarketService : IMarketService
    {
        private readonly Dictionary<Type, IBuyStrategy> _buyStrategies;

        [Construct]
        public MarketService(IMarketBuilder marketBuilder)
        {
            _buyStrategies = marketBuilder.GetItems();
        }

        public void Buy(IMarketItem marketItem, Responder responder)
        {
            IBuyStrategy strategy;
            // The match is on the exact type; if there is no entry, the responder is never called.
            if (_buyStrategies.TryGetValue(marketItem.GetType(), out strategy))
            {
                strategy.Buy(marketItem, responder);
            }
        }
    }
}
