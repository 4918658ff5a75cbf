// Stand-in for Unity IAP's store (UnityEngine.Purchasing): answers each purchase on the next frame, unpaid (UserCancelled) unless a test called CompleteNextPurchase for that product.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	public class StandInStore : IStoreController, IExtensionProvider {
		private static readonly List<string> paidNext = new List<string>();

		// For tests only: the next purchase of productId is paid and reported through ProcessPurchase.
		public static void CompleteNextPurchase(string productId) {
			paidNext.Add(productId);
		}

		private readonly IStoreListener listener;
		private readonly ProductCollection productCollection = new ProductCollection();
		private readonly List<Product> asked = new List<Product>();

		public ProductCollection products { get { return productCollection; } }

		internal StandInStore(IStoreListener listener, List<string> productIds) {
			this.listener = listener;
			foreach (string id in productIds) {
				productCollection.Add(new Product(id) { availableToPurchase = true });
			}
			GameObject go = new GameObject("StandInStore");
			Object.DontDestroyOnLoad(go);
			go.AddComponent<StandInStoreAnswer>().store = this;
		}

		public void InitiatePurchase(Product product) {
			asked.Add(product);
		}

		internal void Answer() {
			foreach (Product product in asked.ToArray()) {
				asked.Remove(product);
				if (paidNext.Remove(product.definition.id)) {
					product.hasReceipt = true;
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				} else {
					listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
				}
			}
		}
	}

	// Runs the store's answers in the player loop, as the real store calls back later.
	internal class StandInStoreAnswer : MonoBehaviour {
		internal StandInStore store;

		void Update() {
			store.Answer();
		}
	}
}
