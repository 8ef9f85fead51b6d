/*
 * Adapts Unity IAP product metadata to the game's metadata type. The localized price is narrowed
 * from decimal to float, alongside the price string and ISO currency code.
 */
using Minonix.Client.Core.Store.Products;
using UnityEngine.Purchasing;

namespace Minonix.Client.Store.Products
{
    public sealed class UnityPurchasingProductMetadata : Minonix.Client.Core.Store.Products.ProductMetadata
    {
        public UnityPurchasingProductMetadata(UnityEngine.Purchasing.ProductMetadata metadata)
            : base((float)metadata.localizedPrice, metadata.localizedPriceString, metadata.isoCurrencyCode)
        {
        }
    }
}
