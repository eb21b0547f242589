// Stands in for Unity IAP: the store answers unpaid. It initializes with the declared products, each
// priced at one plain test price, USD 0.99 ("$0.99"); every purchase fails (PaymentDeclined) on a later
// frame and the receipt validator never accepts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { }

	public class AppleAppStore { public const string Name = "AppleAppStore"; }
	public class GooglePlay { public const string Name = "GooglePlay"; }

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly List<KeyValuePair<string, string>> m_list = new List<KeyValuePair<string, string>>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
				m_list.Add(new KeyValuePair<string, string>(store, id));
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_list.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The product type is dropped and only the GooglePlay ID (else the plain id) becomes
			// the store-specific id, whereas Unity IAP keeps the type and uses the ID of whichever
			// store is running.
			string storeId = storeIDs.FirstOrDefault(p => p.Key == GooglePlay.Name).Value ?? id;
			m_products.Add(new ProductDefinition(id, storeId));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }

		public ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}
	}

	// The store's prices can't be fetched: every product has the test price.
	public class ProductMetadata
	{
		public string isoCurrencyCode { get { return "USD"; } }
		public decimal localizedPrice { get { return 0.99m; } }
		public string localizedPriceString { get { return "$0.99"; } }
	}

	public class Product
	{
		internal Product(ProductDefinition definition) { this.definition = definition; }

		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public bool availableToPurchase { get { return true; } }
		public bool hasReceipt { get { return receipt != null; } }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal ProductCollection(Product[] products) { all = products; }

		public Product[] all { get; }

		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }

		public Product purchasedProduct { get; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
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
		void RestoreTransactions(Action<bool> callback);
	}

	public static class UnityPurchasing
	{
		// Only a test fills this: its products reach ProcessPurchase with a receipt the validator still refuses.
		public static readonly HashSet<string> TestBuyableProductIds = new HashSet<string>();

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store(listener, new ProductCollection(builder.m_products.Select(d => new Product(d)).ToArray()));
			// The listener hears OnInitialized at once, inside this call, whereas Unity IAP calls
			// it back only after the store has answered.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener m_listener;

			public Store(IStoreListener listener, ProductCollection products)
			{
				m_listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; }

			// The store answers on a later frame, as a real store's purchase dialog does.
			public void InitiatePurchase(Product product)
			{
				var co = new Coroutine { m_Routine = Answer(product) };
				Engine.s_Coroutines.Add(co);
				Engine.Step(co);
			}

			IEnumerator Answer(Product product)
			{
				yield return null;
				if (TestBuyableProductIds.Contains(product.definition.id))
				{
					product.receipt = "{\"Store\":\"" + GooglePlay.Name + "\",\"TransactionID\":\"\",\"Payload\":\"\"}";
					m_listener.ProcessPurchase(new PurchaseEventArgs(product));
				}
				else
					m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() { return (T)(object)this; }

			// There is nothing to restore.
			public void RestoreTransactions(Action<bool> callback) { callback(false); }
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public class IAPSecurityException : Exception
	{
	}

	// No key material: nothing can be validated.
	public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
	public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		// Never accepts a receipt.
		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException();
		}
	}
}
