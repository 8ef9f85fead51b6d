/*
 * Holder of a single store product id, set once at construction.
 */
namespace Minonix.Client.Store
{
    public sealed class PurchaseItem
    {
        public PurchaseItem(string productId)
        {
            ProductId = productId;
        }

        public string ProductId { get; private set; }
    }
}
