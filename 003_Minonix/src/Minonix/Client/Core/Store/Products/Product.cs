namespace Minonix.Client.Core.Store.Products
{
    public class Product : IProduct
    {
        public Product(IProductInfo info, IProductMetadata metadata)
        {
            Info = info;
            Metadata = metadata;
        }

        public IProductInfo Info { get; private set; }

        public IProductMetadata Metadata { get; private set; }

        public string Receipt { get; set; }
    }
}
