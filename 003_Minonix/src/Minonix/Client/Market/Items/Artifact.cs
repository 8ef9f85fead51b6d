using Minonix.Client.Core.Market;

namespace Minonix.Client.Market.Items
{
    /// <summary>
    /// An amount of one artifact bought with gems; Id is the artifact's id.
    /// </summary>
    public class Artifact : IMarketItem
    {
        public Artifact(int id, int amount)
        {
            Id = id;
            Amount = amount;
        }

        public int Id { get; private set; }

        public int Amount { get; private set; }
    }
}
