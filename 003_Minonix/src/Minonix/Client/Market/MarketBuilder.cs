using System;
using System.Collections.Generic;
using Minonix.Client.Core.Market;
using Minonix.Client.Core.Store;
using Minonix.Client.Market.BuyStrategies;
using Minonix.Client.Market.Items;

namespace Minonix.Client.Market
{
    /// <summary>
    /// The buy strategy for each market item type: real-money packs through the store, everything
    /// else for gems on the server.
    /// </summary>
    public class MarketBuilder : IMarketBuilder
    {
        [Inject]
        public IPurchaseService PurchaseService { get; set; }

        public Dictionary<Type, IBuyStrategy> GetItems()
        {
            return new Dictionary<Type, IBuyStrategy>
            {
                { typeof(Real), new RealBuyStrategy(PurchaseService) },
                { typeof(Pack), new PackBuyStrategy() },
                { typeof(Energy), new EnergyBuyStrategy() },
                { typeof(Dust), new DustBuyStrategy() },
                { typeof(Artifact), new ArtifactBuyStrategy() }
            };
        }
    }
}
