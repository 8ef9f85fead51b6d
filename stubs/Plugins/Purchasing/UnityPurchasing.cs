// Stand-in for Unity IAP (UnityEngine.Purchasing), written from the program's calls: initializing
// hands the listener a store controller with the configured products; a purchase comes back unpaid
// (OnPurchaseFailed) unless a test has called TestStore.SetPaid for that product first; the receipt of a
// paid purchase is one the store can confirm once to a server (TestStore.Redeem).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		UserCancelled,
		PaymentDeclined
	}

	public interface IPurchasingModule
	{
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; private set; }
		public ProductType type { get; private set; }
	}

	/// <summary>No store is reached, so no price is known.</summary>
	public class ProductMetadata
	{
		public decimal localizedPrice { get; internal set; }
		public string localizedPriceString { get; internal set; } = string.Empty;
		public string isoCurrencyCode { get; internal set; } = string.Empty;
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal ProductCollection(Product[] products)
		{
			all = products;
		}

		public Product[] all { get; private set; }

		public Product WithID(string id)
		{
			return all.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>Calls the listener back at once with the store controller.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new TestStore(listener, builder.products.Select(d => new Product(d)).ToArray());
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>
	/// The store behind the controller. Purchases answer unpaid; a test (and only a test) may call
	/// SetPaid(productId) so that the next purchase of that product is paid and handed to ProcessPurchase.
	/// </summary>
	public class TestStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		private static readonly HashSet<string> Paid = new HashSet<string>();
		private static readonly Dictionary<string, string> Receipts = new Dictionary<string, string>();
		private readonly IStoreListener _listener;

		internal TestStore(IStoreListener listener, Product[] products)
		{
			_listener = listener;
			this.products = new ProductCollection(products);
		}

		public static void SetPaid(string productId)
		{
			Paid.Add(productId);
		}

		/// <summary>The store's answer to a server checking a receipt: the product that this store issued it for in a
		/// paid purchase, once; null for any other receipt.</summary>
		public static string Redeem(string receipt)
		{
			lock (Receipts)
			{
				string productId;
				return receipt != null && Receipts.TryGetValue(receipt, out productId) && Receipts.Remove(receipt) ? productId : null;
			}
		}

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(Product product)
		{
			if (!Paid.Remove(product.definition.id))
			{
				_listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
				return;
			}
			product.receipt = Guid.NewGuid().ToString();
			lock (Receipts)
				Receipts.Add(product.receipt, product.definition.id);
			_listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public void ConfirmPendingPurchase(Product product)
		{
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T ? (T)(object)this : default(T);
		}

		/// <summary>The restore runs and finds nothing bought before.</summary>
		public void RestoreTransactions(Action<bool> callback)
		{
			callback(true);
		}
	}
}
