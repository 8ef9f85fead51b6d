using Minonix.Client.Core.Market;

namespace Minonix.Client.Market.Items
{
    /// <summary>
    /// An amount of energy bought with gems.
    /// </summary>
    public class Energy : IMarketItem
    {
        public Energy(int amount)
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
