/*
 * Tests coin and pack purchases from the shop, from the room's pack promotion and from the
 * empty-item pop-up. StandInStore.CompleteNextPurchase is given the product ID that the tapped
 * button maps to, and the grants are checked in the save. These runs start with 0 coins, so the
 * coin totals are absolute.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests {
	static GameMainManager Game() { return GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>(); }

	// The room's shop button: the shop opens on the coin packs of CoinShop.csv. It is tapped while the TV's next line is
	// pending, and the room's items go with the TV's timer.
	static GameObject OpenShop() {
		GameRun.StartPastTutorial();
		InteriorManager im = GameObject.FindGameObjectWithTag("Manager").GetComponent<InteriorManager>();
		// Waits up to 200 s until the room's next TV line is pending, so the shop opens in that
		// state.
		Assert.True(GameRun.StepUntil(() => im.IsInvoking("setHamTvText"), 200f));
		GameRun.Tap("controlShopMain", "1");
		GameRun.Steps(1f);
		return GameObject.Find("ShopMain");
	}

	static Transform Listed(GameObject shop, string list, int i) {
		return shop.transform.Find("List/PageScroll/ScrollObjs/" + list).GetChild(i);
	}

	// The product that a shop button asks the store for (ShopManager.purchase adds 1 to the button's number).
	static string Product(string button) { return CompleteProject.PurchaseM.Instance.getItemID(int.Parse(button) + 1); }

	[Fact]
	public void PaidCoinPackInTheShopGrantsItsCoinsOnce() {
		GameObject shop = OpenShop();
		// Child 1 of the coin list is the 550-coin pack; its button's first argument is the number
		// passed to purchase.
		Transform pack = Listed(shop, "CoinShop", 1);
		Assert.Equal("コイン５５０枚", pack.Find("ItemName").GetComponent<UILabel>().text);
		StandInStore.CompleteNextPurchase(Product(pack.GetComponent<BtnMng>().strArrArg[0]));
		shop.SendMessage("purchase", pack.GetComponent<BtnMng>().strArrArg);
		GameRun.Steps(1f);
		Assert.Equal(550, UserDataManager.Data.getUserMoney());
		Assert.Equal("ハムコイン×５５０を\r\n手に入れた！", Game().uilItemGetTitle.text);
		// Switching to list 2 shows the item shop, whose first entry is the golden pack.
		shop.SendMessage("showShopList", new[] { "2" });
		Assert.Equal("ゴールデンお得パック", Listed(shop, "ItemShop", 0).Find("ItemName").GetComponent<UILabel>().text);
		GameRun.NoErrors();
	}

	[Fact]
	public void UnpaidCoinPackGrantsNothing() {
		GameObject shop = OpenShop();
		// No purchase was set to complete for button 0, so it ends cancelled: no coins, only the
		// cancellation warning.
		shop.SendMessage("purchase", new[] { "0" });
		GameRun.Steps(1f);
		Assert.Equal(0, UserDataManager.Data.getUserMoney());
		Assert.Equal("購入をキャンセルしました。", Game().uilWarning.text);
		GameRun.NoErrors();
	}

	[Fact]
	public void PaidGoldenPackFromTheRoomPromoGrantsTheExpansionAndCoinsOnce() {
		GameRun.StartPastTutorial();
		GameRun.Tap("switchRoom", "2");
		GameRun.Steps(0.5f);
		Assert.NotNull(GameObject.Find("ItemDetail"));
		StandInStore.CompleteNextPurchase(Product("9"));
		GameRun.Tap("buyPackMain", "9");
		GameRun.Steps(1f);
		// The second tap on the same pack must not grant it again: coins stay at 3000 and the life
		// items stay at 3.
		GameRun.Tap("buyPackMain", "9");
		GameRun.Steps(1f);
		Assert.True(UserDataManager.Data.isExpansion());
		Assert.True(UserDataManager.Data.getPackBuy());
		Assert.Equal(3000, UserDataManager.Data.getUserMoney());
		Assert.Equal(3, UserDataManager.Data.getUserData("iLifeRecNum"));
		GameRun.NoErrors();
	}

	[Fact]
	public void DangoBoughtFromTheEmptyItemPopUpIsAdded() {
		GameRun.StartPastTutorial();
		// With no life items left, the item pop-up offers a purchase, and the dango pack bought
		// there raises the count from 0 to 1.
		UserDataManager.Data.updateUserData("iLifeRecNum", "0");
		GameRun.Tap("showItemPopUp", "1");
		StandInStore.CompleteNextPurchase(Product("6"));
		GameRun.Tap("purchaseFromLackPopUp", "6");
		GameRun.Steps(1f);
		Assert.Equal(1, UserDataManager.Data.getUserData("iLifeRecNum"));
		GameRun.NoErrors();
	}
}
