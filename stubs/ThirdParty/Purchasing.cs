// Stand-in for the Unity IAP billing service: products are offered at once, and a purchase goes through only when a test approved it first.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum PurchaseFailureReason
	{
		UserCancelled
	}

	/// <summary>No value: this stand-in never fails to initialise.</summary>
	public enum InitializationFailureReason
	{
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		/// <summary>Here there is nothing to restore: the callback gets true at once.</summary>
		void RestoreTransactions(Action<bool> callback);
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
		public ProductType type;
	}

	public class ProductMetadata
	{
		public string localizedPriceString;
		public decimal localizedPrice;
		public string isoCurrencyCode;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
	}

	public class ProductCollection
	{
		readonly List<Product> all = new List<Product>();

		internal void Add(Product product) { all.Add(product); }

		/// <summary>Null when no product has that id.</summary>
		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	/// <summary>Store-specific product ids, written as { { id, store }, ... }.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly List<KeyValuePair<string, string>> ids = new List<KeyValuePair<string, string>>();

		public void Add(string id, string store) { ids.Add(new KeyValuePair<string, string>(id, store)); }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return ids.GetEnumerator(); }
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }

		/// <summary>The store-specific ids are taken and not used: every product keeps its own id.</summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			definitions.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		static bool approveNext;

		/// <summary>
		/// Calls listener.OnInitialized at once with every configured product on sale, priced 1 USD.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener);
			foreach (ProductDefinition definition in builder.definitions)
			{
				store.products.Add(new Product
				{
					definition = definition,
					availableToPurchase = true,
					metadata = new ProductMetadata
					{
						localizedPrice = 1m,
						localizedPriceString = "1.00 USD",
						isoCurrencyCode = "USD"
					}
				});
			}
			listener.OnInitialized(store, store);
		}

		/// <summary>For tests only: the next InitiatePurchase is paid for, and goes to ProcessPurchase.</summary>
		public static void ApproveNextPurchase() { approveNext = true; }

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			readonly ProductCollection collection = new ProductCollection();

			public Store(IStoreListener listener) { this.listener = listener; }

			public ProductCollection products { get { return collection; } }

			/// <summary>Fails as cancelled by the user, unless ApproveNextPurchase was called: then goes to ProcessPurchase.</summary>
			public void InitiatePurchase(Product product)
			{
				bool paid = approveNext;
				approveNext = false;
				if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				else listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
			}

			public T GetExtension<T>() { return this is T ? (T)(object)this : default(T); }

			public void RestoreTransactions(Action<bool> callback) { callback(true); }
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	/// <summary>Nothing from this namespace is used; this only lets `using UnityEngine.Purchasing.Security;` compile.</summary>
	internal static class Placeholder
	{
	}
}
