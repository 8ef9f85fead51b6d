// Stand-in for the Soomla store, written from the program's calls: it keeps the currency packs it is
// given; no market is reached and nothing is bought.
namespace Soomla.Store
{
	/// <summary>What the program hands the store: its own StoreAssets class implements this.</summary>
	public interface IStoreAssets
	{
	}

	public class PurchaseWithMarket
	{
		public PurchaseWithMarket(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}

		public string ProductId { get; private set; }
		public double Price { get; private set; }
	}

	public class VirtualCurrencyPack
	{
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseWithMarket purchaseType)
		{
			Name = name;
			ItemId = itemId;
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
			PurchaseType = purchaseType;
		}

		public string Name { get; private set; }
		public string ItemId { get; private set; }
		public int CurrencyAmount { get; private set; }
		public string CurrencyItemId { get; private set; }
		public PurchaseWithMarket PurchaseType { get; private set; }

		public void Save(bool saveToDB = true) { }
	}

	public static class StoreInfo
	{
		public static IStoreAssets Assets { get; private set; }

		public static void SetStoreAssets(IStoreAssets storeAssets) { Assets = storeAssets; }
	}

	public static class SoomlaStore
	{
		public static bool Initialized { get; private set; }

		public static bool Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.SetStoreAssets(storeAssets);
			Initialized = true;
			return true;
		}

		public static void RefreshInventory() { }
	}
}
