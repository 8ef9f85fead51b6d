using System.Collections.Generic;
using Minonix.Client.Core.Store;
using Minonix.Client.Core.Store.Products;

namespace Minonix.Client.Store
{
    /// <summary>
    /// The one store connection of the game: the purchase controller it was given is the one that
    /// gets initialized, so every buy goes through it.
    /// </summary>
    public class PurchaseService : IPurchaseService
    {
        [Inject]
        public IPurchaseController PurchaseController { get; set; }

        public void Initialize(IList<IProductInfo> products, IPurchaseServiceListener listener)
        {
            PurchaseController.Initialize(products, listener);
        }

        public void Buy(string productId, IPurchaseListener listener)
        {
            PurchaseController.Buy(productId, listener);
        }

        public void Buy(IProduct product, IPurchaseListener listener)
        {
            PurchaseController.Buy(product, listener);
        }

        public void Complete(string productId)
        {
            PurchaseController.Complete(productId);
        }

        public void Complete(IProduct product)
        {
            PurchaseController.Complete(product);
        }
    }
}
