// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that cannot sell here. Initialization
// fails and a purchase through an IAPButton fails with PurchasingUnavailable, unless a test has
// called StandInStore.SellForTest(); then the purchase completes.
using UnityEngine.Events;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension {
	public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason {
		PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
		UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
	}
	public enum PurchaseProcessingResult { Complete, Pending }

	public class ProductDefinition {
		public string id { get; internal set; }
		public ProductType type { get; internal set; }
	}

	public class Product {
		public ProductDefinition definition { get; internal set; }
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct { get; internal set; }
	}

	public interface IStoreController { }
	public interface IExtensionProvider { }

	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class StandardPurchasingModule : IPurchasingModule {
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder {
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) {
			return new ConfigurationBuilder();
		}

		/// <summary>
		/// Products added here are not recorded, unlike Unity's builder, which keeps each added
		/// product definition for initialization.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type) { return this; }
	}

	public static class UnityPurchasing {
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
			// The failure reaches the listener synchronously, before Initialize returns, whereas
			// Unity's initialization reports to the listener later.
			listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
		}
	}

	public static class StandInStore {
		internal static bool sells;

		// Tests only: from now on purchases complete.
		public static void SellForTest() { sells = true; }
	}

	// The scene's purchase buttons: PurchaseProduct asks the store and reports to these events.
	public class IAPButton : MonoBehaviour {
		[System.Serializable]
		public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

		[System.Serializable]
		public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

		public string productId;
		public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
		public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

		public void PurchaseProduct() {
			var product = new Product { definition = new ProductDefinition { id = productId, type = ProductType.Consumable } };
			if (StandInStore.sells) {
				onPurchaseComplete.Invoke(product);
			} else {
				onPurchaseFailed.Invoke(product, PurchaseFailureReason.PurchasingUnavailable);
			}
		}
	}
}
