using Minonix.Client.Core.Market;
using Minonix.Client.Network;

namespace Minonix.Client.Market.BuyStrategies
{
    /// <summary>
    /// Buys a shop pack for gems on the server; succeeds with the pack's reward.
    /// </summary>
    public class PackBuyStrategy : BuyStrategy
    {
        protected override void OnBuy(IMarketItem marketItem)
        {
            NetworkManager.Instance.BuyItem(marketItem.Id, succeed => Succeed(succeed.Reward), failed => Failed(failed.Reason));
        }
    }
}
