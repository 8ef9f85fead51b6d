namespace Minonix.Client.Core.Store.Products
{
    public class ProductMetadata : IProductMetadata
    {
        public ProductMetadata(float localizedPrice, string localizedPriceString, string isoCurrencyCode)
        {
            LocalizedPrice = localizedPrice;
            LocalizedPriceString = localizedPriceString;
            IsoCurrencyCode = isoCurrencyCode;
        }

        public float LocalizedPrice { get; private set; }

        public string LocalizedPriceString { get; private set; }

        public string IsoCurrencyCode { get; private set; }
    }
}
