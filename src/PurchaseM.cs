/*
 * Wraps Unity IAP in a single object that survives scene loads. Awake registers the ten product
 * IDs with their types and starts initialization, and the Instance getter triggers Awake when it
 * adds the component. OnInitialized stores the controller that getPrice and BuyProductID need. The
 * shop that gets the results is named through setShopM, kept in PlayerPrefs, and found again by
 * name when the store answers. Success credits coins or an item on that shop's ShopManager. Any
 * failure restores the shop's scale and shows a message through the Manager-tagged
 * GameMainManager.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Purchasing;

namespace CompleteProject {
	/// <summary>
	/// 課金管理。Unity IAP に商品を登録して購入し、結果を setShopM で指定されたショップ（ShopManager の
	/// 付いたオブジェクト）へ返す。
	/// Product order: 0-4 coin packs, 5 room, 6 dango, 7 dango x5, 8 ad removal, 9 golden pack.
	/// getPrice counts from 0 and getItemID from 1 (ShopManager.purchase adds 1 to the button number).
	/// </summary>
	public class PurchaseM : MonoBehaviour, IStoreListener {

		/// <summary>
		/// Holds one instance; Awake destroys any later copy, so the first one stays.
		/// </summary>
		private static PurchaseM _instance;

		/// <summary>
		/// シーンに無ければ初回アクセス時に DontDestroyOnLoad のオブジェクトごと作る。
		/// </summary>
		public static PurchaseM Instance {
			get {
				if (_instance == null) {
					GameObject go = new GameObject("PurchaseM");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<PurchaseM>();
				}
				return _instance;
			}
		}

		private IStoreController m_StoreController;
		private IExtensionProvider m_StoreExtensionProvider;

		/// <summary>
		/// strProductID and ptProductType are parallel arrays: index i in both describes one
		/// product. ProcessPurchase splits coins from items by position, so the order matters.
		/// </summary>
		private readonly string[] strProductID = {
			"coin_1", "coin_2", "coin_3", "coin_4", "coin_5",
			"item_room", "item_dango", "item_dango5", "item_noads", "item_goldenpack"
		};
		private readonly ProductType[] ptProductType = {
			ProductType.Consumable, ProductType.Consumable, ProductType.Consumable, ProductType.Consumable, ProductType.Consumable,
			ProductType.NonConsumable, ProductType.Consumable, ProductType.Consumable, ProductType.NonConsumable, ProductType.NonConsumable
		};
		private const int iCoinNum = 5;		// 先頭のコイン商品の数

		private const string strShopMKey = "strObjName";	// 結果を返すショップのオブジェクト名（PlayerPrefs。購入後に直接書く呼び出し元もある）

		void Awake() {
			// A second PurchaseM, such as one placed in a reloaded scene, removes its own object
			// before it initializes. This keeps a single store listener.
			if (_instance != null && _instance != this) {
				Destroy(gameObject);
				return;
			}
			_instance = this;
			DontDestroyOnLoad(gameObject);
			InitializePurchasing();
		}

		public void InitializePurchasing() {
			// Returns early only once OnInitialized has stored both the controller and the
			// extension provider.
			if (IsInitialized()) {
				return;
			}
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			for (int i = 0; i < strProductID.Length; i++) {
				builder.AddProduct(strProductID[i], ptProductType[i]);
			}
			// Initialization is asynchronous; the result arrives later through OnInitialized or
			// OnInitializeFailed on this object.
			UnityPurchasing.Initialize(this, builder);
		}

		private bool IsInitialized() {
			return m_StoreController != null && m_StoreExtensionProvider != null;
		}

		/// <summary>
		/// ストアの価格表示。初期化前や買えない商品は空文字。
		/// </summary>
		public string getPrice(int iNo) {
			if (!IsInitialized()) {
				return string.Empty;
			}
			// iNo is an index from 0 into strProductID, so 5 gives "item_room".
			Product product = m_StoreController.products.WithID(strProductID[iNo]);
			if (product == null || !product.availableToPurchase) {
				return string.Empty;
			}
			return product.metadata.localizedPriceString;
		}

		public string getItemID(int iNo) {
			// Counts from 1: getItemID(1) is "coin_1" and getItemID(10) is "item_goldenpack".
			return strProductID[iNo - 1];
		}

		public void setShopM(string strName) {
			// purchaseFailed and ProcessPurchase find this name with GameObject.Find. That only
			// finds active objects, so the shop must still be active when the store answers.
			PlayerPrefs.SetString(strShopMKey, strName);
			PlayerPrefs.Save();
		}

		public void BuyProductID(string productId) {
			if (!IsInitialized()) {
				Debug.Log("BuyProductID FAIL. Not initialized.");
				// Both early exits still reach purchaseFailed, so the shop is restored and a
				// message shown even when the store was never asked.
				StartCoroutine(failLater(PurchaseFailureReason.PurchasingUnavailable));
				return;
			}
			Product product = m_StoreController.products.WithID(productId);
			if (product == null || !product.availableToPurchase) {
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				StartCoroutine(failLater(PurchaseFailureReason.ProductUnavailable));
				return;
			}
			Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
			// The result arrives later through ProcessPurchase or OnPurchaseFailed.
			m_StoreController.InitiatePurchase(product);
		}

		//----------------------------------
		// IStoreListener
		//----------------------------------
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
			m_StoreController = controller;
			m_StoreExtensionProvider = extensions;
		}

		public void OnInitializeFailed(InitializationFailureReason error) {
			// Failure is only logged. IsInitialized stays false, so later buys fail with
			// PurchasingUnavailable and getPrice returns empty.
			Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
		}

		/// <summary>
		/// 購入成功。レシートのある自分の商品だけ、ショップにコインかアイテムを付与させる。
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
			string strID = args.purchasedProduct.definition.id;
			int iNo = Array.IndexOf(strProductID, strID);
			// An unknown ID, or a purchase with no receipt, is still returned as Complete, but
			// nothing is granted.
			if (iNo < 0 || !args.purchasedProduct.hasReceipt) {
				Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", strID));
				return PurchaseProcessingResult.Complete;
			}
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", strID));
			ShopManager sm = GameObject.Find(PlayerPrefs.GetString(strShopMKey)).GetComponent<ShopManager>();
			// Coin packs keep their index: "coin_3" is index 2, so buyCoin(2) runs.
			if (iNo < iCoinNum) {
				sm.buyCoin(iNo);
			} else {
				// 5 小屋 → 1 ... 9 お得パック → 5（ShopManager.getRealMoneyItem の番号）
				sm.getRealMoneyItem(iNo - iCoinNum + 1);
			}
			// Complete tells Unity IAP the transaction is finished once the shop has granted it.
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
			Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.id, failureReason));
			purchaseFailed(failureReason);
		}

		// 店の答えと同じく、次のフレームで失敗を伝える
		private IEnumerator failLater(PurchaseFailureReason failureReason) {
			yield return null;
			purchaseFailed(failureReason);
		}

		/// <summary>
		/// 購入失敗をショップに伝える。購入中に縮めていたショップを戻し、メッセージを出す。
		/// </summary>
		private void purchaseFailed(PurchaseFailureReason failureReason) {
			// The shop may no longer be active, and then the scale reset is skipped.
			GameObject goShop = GameObject.Find(PlayerPrefs.GetString(strShopMKey));
			if (goShop != null) {
				goShop.transform.localScale = Vector3.one;
			}
			// Only UserCancelled shows the cancel text. Every other reason, including the early
			// PurchasingUnavailable and ProductUnavailable, shows the failure text.
			if (failureReason == PurchaseFailureReason.UserCancelled) {
				GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>().changeCommonText("購入をキャンセルしました。", true);
			} else {
				GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>().changeCommonText("購入に失敗しました。", true);
			}
		}
	}
}
