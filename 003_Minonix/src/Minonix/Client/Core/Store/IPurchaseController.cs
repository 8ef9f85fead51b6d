/*
 * Wraps store purchases. It is initialized with product info and a service listener, then buys,
 * restores and completes products by id or by object and looks up products by id.
 */
using Minonix.Client.Core.Store.Products;
using System.Collections.Generic;

namespace Minonix.Client.Core.Store
{
    public interface IPurchaseController
    {
        bool Initialized { get; }
        void Initialize(IList<IProductInfo> products, IPurchaseServiceListener listener);
        void RestorePurchases();
        void Buy(string productId, IPurchaseListener listener);
        void Buy(IProduct product, IPurchaseListener listener);
        void Complete(string productId);
        void Complete(IProduct product);
        IProduct GetProduct(string productId);
    }
}
