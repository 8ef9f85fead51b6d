using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
    /// <summary>
    /// For buying item packages
    /// </summary>
    [NetworkEvent(Events.BuyItems)]
    public class BuyItemsRequest : IRequest
    {
        /// <summary>
        /// Event code for buying a package.
        /// </summary>
        public int Event
        {
            get { return Events.BuyItems; }
        }

        /// <summary>
        /// Id of item package
        /// </summary>
        public int PackageId { get; set; }
    }
}
