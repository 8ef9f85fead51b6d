using Minonix.Client.Core.Market;

namespace Minonix.Client.Market.Items
{
    /// <summary>
    /// A shop pack bought with gems; the server hands out its reward.
    /// </summary>
    public class Pack : IMarketItem
    {
        public Pack(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }
    }
}
