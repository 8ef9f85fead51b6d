/*
 * Identifies a store product by its string id and product type.
 */
namespace Minonix.Client.Core.Store.Products
{
    public interface IProductInfo
    {
        string Id { get; }
        ProductType Type { get; }
    }
}
