/*
 * Receives the stages of one purchase: started, completed, cancelled or unavailable; the last two
 * carry a reason string.
 */
using Minonix.Client.Core.Store.Products;

namespace Minonix.Client.Core.Store
{
    public interface IPurchaseListener
    {
        void PurchaseStarted(IProduct product);
        void PurchaseCompleted(IProduct product);
        void PurchaseCancelled(IProduct product, string reason);
        void PurchaseUnavailable(IProduct product, string reason);
    }
}
