/*
 * Receives the result of store initialization: the available products or a failure reason.
 */
using Minonix.Client.Core.Store.Products;
using System.Collections.Generic;

namespace Minonix.Client.Core.Store
{
    public interface IPurchaseServiceListener
    {
        void Initialized(List<IProduct> products);
        void InitializationFailed(string reason);
    }
}
