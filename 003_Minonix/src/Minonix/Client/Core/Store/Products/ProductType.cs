/*
 * The kinds of store product: consumable, non-consumable and subscription.
 */
namespace Minonix.Client.Core.Store.Products
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
