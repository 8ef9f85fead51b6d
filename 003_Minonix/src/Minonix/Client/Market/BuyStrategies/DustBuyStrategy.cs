using Minonix.Client.Core.Market;
using Minonix.Client.Market.Items;
using Minonix.Client.Network;

namespace Minonix.Client.Market.BuyStrategies
{
    /// <summary>
    /// Buys dust for gems on the server; succeeds with the amount bought.
    /// </summary>
    public class DustBuyStrategy : BuyStrategy
    {
        protected override void OnBuy(IMarketItem marketItem)
        {
            var amount = ((Dust)marketItem).Amount;
            NetworkManager.Instance.BuyDust(amount, succeed => Succeed(amount), failed => Failed(failed));
        }
    }
}
