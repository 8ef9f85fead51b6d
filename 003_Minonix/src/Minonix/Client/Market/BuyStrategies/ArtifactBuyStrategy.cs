using System.Collections.Generic;
using Minonix.Client.Core.Market;
using Minonix.Client.Market.Items;
using Minonix.Client.Network;

namespace Minonix.Client.Market.BuyStrategies
{
    /// <summary>
    /// Buys artifacts for gems on the server; succeeds with the artifacts bought, artifact id to
    /// amount.
    /// </summary>
    public class ArtifactBuyStrategy : BuyStrategy
    {
        protected override void OnBuy(IMarketItem marketItem)
        {
            var artifact = (Artifact)marketItem;
            NetworkManager.Instance.BuyArtifact(artifact.Id, artifact.Amount,
                succeed => Succeed(new Dictionary<int, int> { { artifact.Id, artifact.Amount } }),
                failed => Failed(failed));
        }
    }
}
