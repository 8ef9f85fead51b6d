using Minonix.Client.Core.Market;
using Minonix.Client.Market.Items;
using Minonix.Client.Network;

namespace Minonix.Client.Market.BuyStrategies
{
    /// <summary>
    /// Buys energy for gems on the server; succeeds with the amount bought (the server sends the
    /// new energy and gems).
    /// </summary>
    public class EnergyBuyStrategy : BuyStrategy
    {
        protected override void OnBuy(IMarketItem marketItem)
        {
            var amount = ((Energy)marketItem).Amount;
            NetworkManager.Instance.BuyEnergy(amount, succeed => Succeed(amount), failed => Failed(failed.Reason));
        }
    }
}
