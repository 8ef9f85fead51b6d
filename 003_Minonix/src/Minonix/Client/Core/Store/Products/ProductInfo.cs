namespace Minonix.Client.Core.Store.Products
{
    public class ProductInfo : IProductInfo
    {
        public ProductInfo(string id, ProductType type)
        {
            Id = id;
            Type = type;
        }

        public string Id { get; private set; }

        public ProductType Type { get; private set; }
    }
}
