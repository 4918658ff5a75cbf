// Stand-in for Unity IAP (UnityEngine.Purchasing): the types PurchaseM calls, written from its calls; the store behind them is StandInStore, which answers unpaid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable }

	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled }

	public enum InitializationFailureReason { NoProductsAvailable }

	public interface IExtensionProvider { }

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public class StandardPurchasingModule {
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() {
			return instance;
		}
	}

	public class ConfigurationBuilder {
		internal readonly List<string> productIds = new List<string>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) {
			// Here the module argument is ignored and each call returns a new empty builder; in
			// Unity IAP the builder takes its store configuration from the module.
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type) {
			// Here the product type is dropped and only the id is kept, while Unity IAP keeps the
			// type in the product's definition.
			productIds.Add(id);
			return this;
		}
	}

	public class ProductDefinition {
		public string id { get; private set; }

		internal ProductDefinition(string id) {
			this.id = id;
		}
	}

	public class ProductMetadata {
		public string localizedPriceString { get; internal set; }
	}

	public class Product {
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; internal set; }
		public bool hasReceipt { get; internal set; }

		internal Product(string id) {
			definition = new ProductDefinition(id);
			metadata = new ProductMetadata { localizedPriceString = string.Empty };
		}
	}

	public class ProductCollection {
		private readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

		internal void Add(Product product) {
			byId[product.definition.id] = product;
		}

		// null for an id that was not added.
		public Product WithID(string id) {
			Product product;
			return byId.TryGetValue(id, out product) ? product : null;
		}
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product purchasedProduct) {
			this.purchasedProduct = purchasedProduct;
		}
	}

	public static class UnityPurchasing {
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
			if (builder.productIds.Count == 0) {
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			StandInStore store = new StandInStore(listener, builder.productIds);
			// Here the listener is answered at once, inside Initialize; Unity IAP calls
			// OnInitialized later, after the store replies.
			listener.OnInitialized(store, store);
		}
	}
}
