/*
 * Gives a localized price as a number and as display text, plus an ISO currency code.
 */
namespace Minonix.Client.Core.Store.Products
{
    public interface IProductMetadata
    {
        float LocalizedPrice { get; }
        string LocalizedPriceString { get; }
        string IsoCurrencyCode { get; }
    }
}
