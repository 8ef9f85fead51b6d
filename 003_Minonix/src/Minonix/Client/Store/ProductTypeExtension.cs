/*
 * Maps the game's product type onto Unity IAP's type. Consumable and NonConsumable map by name,
 * and every other value becomes Subscription.
 */
using UnityEngine.Purchasing;

namespace Minonix.Client.Store
{
    public static class ProductTypeExtension
    {
        public static ProductType ToUnityProductType(this Core.Store.Products.ProductType productType)
        {
            switch (productType)
            {
                case Core.Store.Products.ProductType.Consumable:
                    return ProductType.Consumable;
                case Core.Store.Products.ProductType.NonConsumable:
                    return ProductType.NonConsumable;
                default:
                    return ProductType.Subscription;
            }
        }
    }
}
