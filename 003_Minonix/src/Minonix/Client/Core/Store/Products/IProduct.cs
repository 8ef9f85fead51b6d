/*
 * Pairs a product's info and metadata with a settable receipt string.
 */
namespace Minonix.Client.Core.Store.Products
{
    public interface IProduct
    {
        IProductInfo Info { get; }
        IProductMetadata Metadata { get; }
        string Receipt { get; set; }
    }
}
