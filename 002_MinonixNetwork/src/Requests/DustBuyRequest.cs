using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
    /// <summary>
    /// For buying dust
    /// </summary>
    [NetworkEvent(Events.DustBuy)]
    public class DustBuyRequest : IRequest
    {
        /// <summary>
        /// Event code for buying dust.
        /// </summary>
        public int Event
        {
            get { return Events.DustBuy; }
        }

        /// <summary>
        /// Dust amount to buy
        /// </summary>
        public int Dust { get; set; }
    }
}
