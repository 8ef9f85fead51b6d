/*
 * A store backend with the same initialize, buy and complete calls as IPurchaseController, but
 * without restore, the Initialized flag or product lookup.
 */
using Minonix.Client.Core.Store.Products;
using System.Collections.Generic;

namespace Minonix.Client.Core.Store
{
    public interface IPurchaseService
    {
        void Initialize(IList<IProductInfo> products, IPurchaseServiceListener listener);
        void Buy(string productId, IPurchaseListener listener);
        void Buy(IProduct product, IPurchaseListener listener);
        void Complete(string productId);
        void Complete(IProduct product);
    }
}
