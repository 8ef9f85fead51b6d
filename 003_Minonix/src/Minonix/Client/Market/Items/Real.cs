using Minonix.Client.Core.Market;
using Motor.Model;

namespace Minonix.Client.Market.Items
{
    /// <summary>
    /// A pack bought with real money through the store.
    /// </summary>
    public class Real : IMarketItem
    {
        public Real(MarketPack pack)
        {
            Pack = pack;
        }

        public MarketPack Pack { get; private set; }

        public int Id
        {
            get { return Pack.Id; }
        }
    }
}
