// Stand-in for the in-app purchasing package (UnityEngine.Purchasing): a store with no payment behind it. It
// initializes with the products it is given, declines every purchase and restores nothing.
// Test hook: StandardPurchasingModule.Paid (product id -> whether the payment goes through) is asked by each
// purchase. Unset, as it is by default (the stand-in never sets it), every purchase is declined:
// OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined). Only a test sets it; when it answers true
// the store hands ProcessPurchase the product with a store receipt it has no key to sign, which
// CrossPlatformValidator refuses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public enum PurchaseProcessingResult { Complete, Pending }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, ProductType type)
		{
			this.id = storeSpecificId = id;
			this.type = type;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }

		internal ProductCollection(Product[] all)
		{
			this.all = all;
		}

		public Product WithID(string id)
		{
			return all.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product product)
		{
			purchasedProduct = product;
		}
	}

	public class StandardPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		// The test hook (see the top of this file).
		public static Func<string, bool> Paid;

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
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
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
			else
			{
				Store store = new Store(listener, builder.products.Select(d => new Product(d)).ToArray());
				listener.OnInitialized(store, store);
			}
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		static int orders;
		readonly IStoreListener listener;

		public ProductCollection products { get; private set; }

		public Store(IStoreListener listener, Product[] all)
		{
			this.listener = listener;
			products = new ProductCollection(all);
		}

		public void InitiatePurchase(Product product)
		{
			if (product == null || !products.all.Contains(product))
				listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
			else if (StandardPurchasingModule.Paid == null || !StandardPurchasingModule.Paid(product.definition.id))
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			else
			{
				// A store receipt as the store would give it, but with no signature: the stand-in holds no store key.
				string order = "order." + ++orders;
				string json = JsonSerializer.Serialize(new { orderId = order, packageName = Application.bundleIdentifier, productId = product.definition.storeSpecificId, purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), purchaseState = 0 });
				product.receipt = JsonSerializer.Serialize(new { Store = "GooglePlay", TransactionID = order, Payload = JsonSerializer.Serialize(new { json, signature = "" }) });
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T ? (T)(object)this : default(T);
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			callback(true);
		}
	}
}
