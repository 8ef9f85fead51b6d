using Minonix.Client.Core.Market;

namespace Minonix.Client.Market.Items
{
    /// <summary>
    /// An amount of dust bought with gems.
    /// </summary>
    public class Dust : IMarketItem
    {
        public Dust(int amount)
        {
            Amount = amount;
        }

        public int Id
        {
            get { return 0; }
        }

        public int Amount { get; private set; }
    }
}
