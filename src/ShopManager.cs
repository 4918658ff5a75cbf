/*
 * Builds and updates a two-tab shop screen. Awake loads the CoinShop and ItemShop CSV tables from
 * the "shop" asset bundle. setShop must run first, because it caches the tab, list and arrow
 * objects that showShopList uses. showShopList rebuilds one cloned cell per table row and keeps
 * them in goShopItem. purchase hands a product ID to PurchaseM. getRealMoneyItem and buyCoin apply
 * a finished purchase: they update user data, mark the matching cell as bought and fill the
 * item-get dialog held by GameMainManager.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {

	private AssetBundleDownlader abd;
	private GameMainManager gcGame;
	private NtpTimeManager gcNT;
	protected InteriorManager im;

	private int iShowList;

	private GameObject   goCoinShop
						,goItemShop
						,goCoinTab
						,goItemTab
						,goTmp
						,goPageScroll
						,goUpperrArrow
						,goUnderArrow;
	/// <summary>
	/// This holds the cells of the tab currently shown. Its indexes match table rows, and it is
	/// replaced with a new array on every rebuild.
	/// </summary>
	private GameObject[]  goShopItem        = new GameObject[9];
	private System.Collections.Generic.Dictionary<string,TextAsset> dctShop;
	
	private string[,] CoinShopMaster,
					  ItemShopMaster;

	private bool bWelcome;

	private float  fUpperPos=223.0f
				  ,fUnderPos=-220.0f
				  ,ftmpPosY;
	void Awake(){
		gcGame = GameObject.FindGameObjectWithTag ("Manager").GetComponent<GameMainManager>();
		abd = GameObject.FindGameObjectWithTag ("Manager").GetComponent<AssetBundleDownlader> ();
		gcNT = GameObject.FindGameObjectWithTag ("Manager").GetComponent<NtpTimeManager> ();
		im =  GameObject.FindGameObjectWithTag ("Manager").GetComponent<InteriorManager>();
		// Awake needs both the CoinShop and ItemShop keys in this dictionary. Column 1 of CoinShop
		// is read as the coin amount, and column 2 as the bonus, where "0" hides the bonus label.
		dctShop = abd.getABAssetDict<TextAsset> ("shop");
		CoinShopMaster   = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dctShop["CoinShop"],false);
		ItemShopMaster  = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dctShop["ItemShop"],false);
	}

	void Start () {
	}

	public void setWelcome(bool BFlg){
		bWelcome = BFlg;
	}

	public void setShop(){
		goCoinShop = transform.FindChild("List/PageScroll/ScrollObjs/CoinShop").gameObject;
		goItemShop = transform.FindChild("List/PageScroll/ScrollObjs/ItemShop").gameObject;
		goCoinTab   = transform.FindChild("List/Tab/Coin").gameObject;
		goItemTab   = transform.FindChild("List/Tab/Item").gameObject;
		goPageScroll= transform.FindChild("List/PageScroll").gameObject;
		goUpperrArrow=transform.FindChild("List/ScrollImg/UpperrArrow").gameObject;
		goUnderArrow=transform.FindChild("List/ScrollImg/UnderArrow").gameObject;
		showShopList (new string[1]{"1"});
	}

	public void showShopList(string[] strParam){
		// iShowList starts at 0, so the first call with "1" always builds. Calling again with the
		// tab already shown does nothing, unless getRealMoneyItem has reset iShowList to 0.
		if (iShowList == int.Parse (strParam [0])) {
			return;
		}
		delShopItem();
		iShowList = int.Parse (strParam [0]);
		// Each rebuild resets the scroll position to -240 and clears the clip offset, so the list
		// opens at its start.
		goPageScroll.transform.SetLocalPositionY(-240.0f);
		goPageScroll.GetComponent<UIPanel> ().clipOffset = new Vector2 (0f, 0f);
		if (strParam [0] == "1") {
			CompleteProject.PurchaseM.Instance.setShopM("ShopMain");
			goCoinShop.SetActive(true);
			goItemShop.SetActive(false);
			goCoinTab.transform.SetLocalPositionY(346f);
			goItemTab.transform.SetLocalPositionY(336f);
			// One fewer cell than table rows is built, so the last row gets no cell. For example,
			// 7 rows give 6 cells and a background height of 6 × 203 = 1218.
			goShopItem = new GameObject[CoinShopMaster.GetLength(0)-1];
			goTmp = transform.FindChild("CoinProduct").gameObject;
			goTmp.SetActive(true);
			for(int i=0;i<CoinShopMaster.GetLength(0)-1;i++){
				goShopItem[i] = GameObject.Instantiate(goTmp); 
				goShopItem[i].name = "ShopItem" + i.ToString();
				goShopItem[i].transform.parent = goCoinShop.transform;
				goShopItem[i].transform.localScale = new Vector3(1,1,1);
				// The cell index becomes the button argument. purchase adds 1 to it, so cell 2
				// asks PurchaseM for getItemID(3).
				goShopItem[i].GetComponent<BtnMng>().strArrArg[0] = i.ToString(); 
				goShopItem[i].transform.FindChild("ItemName").gameObject.GetComponent<UILabel>().text = "コイン" 
					                                           + StringWidthConverter.ConvertToFullWidth(CoinShopMaster[i,1]) +"枚";
				goShopItem[i].transform.FindChild ("CoinNum/Text").gameObject.GetComponent<UILabel> ().text = "×" + StringWidthConverter.ConvertToFullWidth (CoinShopMaster [i, 1]);
				if (CoinShopMaster [i, 2] == "0") {
					goShopItem [i].transform.FindChild ("CoinNum/Bonus").gameObject.SetActive (false);
				} else {
					goShopItem [i].transform.FindChild ("CoinNum/Bonus").gameObject.GetComponent<UILabel> ().text = "(内おまけ" + StringWidthConverter.ConvertToFullWidth (CoinShopMaster [i, 2]) + ")";
				}
				goShopItem[i].transform.FindChild("Price/Text").gameObject.GetComponent<UILabel>().text =  CompleteProject.PurchaseM.Instance.getPrice(i);

			}
			// The template stays in the scene only as a source for the clones, so it is hidden
			// again after cloning.
			goTmp.SetActive(false);
			goTmp = null;
			goCoinShop.GetComponent<UIGrid>().Reposition();
			transform.FindChild ("List/PageScroll/BgCol").gameObject.GetComponent<UISprite>().height = (203 * (CoinShopMaster.GetLength (0)-1) );
		} else {
			goCoinShop.SetActive(false);
			goItemShop.SetActive(true);
			goCoinTab.transform.SetLocalPositionY(336f);
			goItemTab.transform.SetLocalPositionY(346f);
			CompleteProject.PurchaseM.Instance.setShopM("ShopMain");
			goShopItem = new GameObject[ItemShopMaster.GetLength(0)-1];
			goTmp = transform.FindChild("ItemProduct").gameObject;
			goTmp.SetActive(true);
			for(int i=0;i<ItemShopMaster.GetLength(0)-1;i++){
				goShopItem[i] = GameObject.Instantiate(goTmp); 
				goShopItem[i].name = "ShopItem" + i.ToString();
				goShopItem[i].transform.parent = goItemShop.transform;
				goShopItem[i].transform.localScale = new Vector3(1,1,1);
				goShopItem[i].transform.FindChild("ItemName").gameObject.GetComponent<UILabel>().text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(ItemShopMaster[i,0] , '@');
				goShopItem[i].transform.FindChild("Description").gameObject.GetComponent<UILabel>().text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(ItemShopMaster[i,1], '@');
				// Prices are looked up by index in PurchaseM's list. Item row 0 uses index 9, and
				// every other row i uses i + 4, so row 1 uses index 5.
				if(i==0){
					goShopItem[i].transform.FindChild("Price/Text").gameObject.GetComponent<UILabel>().text = CompleteProject.PurchaseM.Instance.getPrice(9);
				}else{
					goShopItem[i].transform.FindChild("Price/Text").gameObject.GetComponent<UILabel>().text = CompleteProject.PurchaseM.Instance.getPrice(i+4);
				}
				goShopItem[i].transform.FindChild("Image").gameObject.GetComponent<UISprite>().spriteName = ItemShopMaster[i , 3];
				goShopItem[i].transform.FindChild("Image").gameObject.GetComponent<UISprite>().MakePixelPerfect();
				if(i==0){
					goShopItem[i].GetComponent<UISprite>().spriteName = "item_frame3";
				}
				// Column 5 plus 4 is the button argument. A value of 1 gives "5", which purchase
				// turns into getItemID(6).
				int iNo = int.Parse(ItemShopMaster[i,5]);
				goShopItem[i].GetComponent<BtnMng>().strArrArg[0] = (iNo + 4).ToString();
				// When chkBuy is true, the cell can no longer be tapped and shows the "Buy" mark
				// instead.
				if(this.chkBuy(ItemShopMaster[i,4])){
					goShopItem[i].GetComponent<BoxCollider>().enabled = false;
					goShopItem[i].transform.FindChild("Buy").gameObject.SetActive(true);
					// Row 0 gets the golden mark only when the expansion is owned but the pack was
					// never bought.
					if(i==0 && !UserDataManager.Data.getPackBuy()
					   && UserDataManager.Data.isExpansion()){
						goShopItem[i].transform.FindChild("Buy").gameObject.GetComponent<UISprite>().spriteName = "mark_golden";
						goShopItem[i].transform.FindChild("Buy").gameObject.GetComponent<UISprite>().MakePixelPerfect();
						goShopItem[i].transform.FindChild("Buy").gameObject.GetComponent<UISprite>().depth = 21;
						goShopItem[i].transform.FindChild("Buy").gameObject.transform.localPosition = Vector3.zero;
					}
				}
			}
			goTmp.SetActive(false);
			goTmp = null;
			goItemShop.GetComponent<UIGrid>().Reposition();
			goItemShop.transform.SetLocalPositionY(-45.0f);
			transform.FindChild ("List/PageScroll/BgCol").gameObject.GetComponent<UISprite>().height = (203 * (ItemShopMaster.GetLength (0) -1)  );
		}
		this.checkBGPos ();
	}

	/// <summary>
	/// Returns true when an item must show as already owned. Room is owned once the expansion is
	/// set, and AD once AdsViewFlg is off. Pack counts as owned once either the pack or the
	/// expansion is bought. Life and any unknown kind are never owned.
	/// </summary>
	private bool chkBuy(string itemKind){
		switch(itemKind){
		case "Room":
			if(UserDataManager.Data.isExpansion()){
				return true;
			}else{
				return false;
			}
		case "AD":
			if(AdsManager.instance.AdsViewFlg){
				return false;
			}else{
				return true;
			}
		case "Life":
			return false;
		case "Pack":
			if(UserDataManager.Data.getPackBuy() || UserDataManager.Data.isExpansion()){
				return true;
			}else{
				return false;
			}
		default:
			return false;
		}
	}

	/// <summary>
	/// This polls every 0.5 seconds through Invoke and shows or hides the arrows by scroll
	/// position. Below -220, only the lower arrow shows. Up to 223, both show. At 223 and above,
	/// only the upper arrow shows. At exactly -220, no branch runs and the arrows keep their state.
	/// </summary>
	private void checkBGPos(){
		ftmpPosY = goPageScroll.transform.localPosition.y;
		if (ftmpPosY < fUnderPos) {
			goUpperrArrow.SetActive (false);
			goUnderArrow.SetActive (true);
		} else if (ftmpPosY > fUnderPos && ftmpPosY <= fUpperPos) {
			goUpperrArrow.SetActive (true);
			goUnderArrow.SetActive (true);
		} else if (ftmpPosY >= fUpperPos) {
			goUpperrArrow.SetActive (true);
			goUnderArrow.SetActive (false);
		}
		Invoke ("checkBGPos", 0.5f);
	}

	/// <summary>
	/// The argument is the button's string. One is added to it to form the PurchaseM item number.
	/// </summary>
	public void purchase(string[] strArrArg){
		gcGame.delGoBackDummy ();
		CompleteProject.PurchaseM.Instance.BuyProductID(CompleteProject.PurchaseM.Instance.getItemID(int.Parse(strArrArg[0]) + 1));
	}

	/// <summary>
	/// iItemNo is used both as the ItemShop row for the description and as the index of the cell to
	/// mark.
	/// </summary>
	public void getRealMoneyItem(int iItemNo){
		int iNum =iItemNo;
		switch(iItemNo){
		case 1:
			UserDataManager.Data.setExpansion();
			gcGame.controlItemGet(new string[1]{"1"});
			gcGame.uisItemGet.spriteName = "item_room";
			gcGame.uisItemGet.MakePixelPerfect();
			gcGame.uilItemGetTitle.text = "ハムスター小屋を\r\n手に入れた！";
			if (gcGame.goLadyMain) {
				gcGame.bmItemGet.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
				gcGame.bmItemGet.strTOName = "LadyMain";
			}
			// If the table is empty, it is loaded again from the asset bundle before row iNum is
			// read.
			if(ItemShopMaster.GetLength(0)==0){
				dctShop = abd.getABAssetDict<TextAsset> ("shop");
				ItemShopMaster  = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dctShop["ItemShop"],false);
			}
			gcGame.uilDescription.text =  MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(ItemShopMaster[iNum,1], '@');
			// In the welcome flow, the dialog's button is sent to LadyMain. Otherwise, the life
			// display is refreshed.
			if (bWelcome) {
				gcGame.bmItemGet.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
				gcGame.bmItemGet.strTOName = "LadyMain";
			} else {
				gcGame.setUisLife();
				gcGame.StartCoroutine ("setLifeImage");
			}
			gcGame.bmItemGet.strFuncName = "controlItemGet";
			gcGame.bmItemGet.strArrArg = new string[1]{"0"};
			// Cells removed by delShopItem are null, so this marking is skipped when that cell is
			// not built.
			if(goShopItem[iItemNo]!=null){
				goShopItem[iItemNo].GetComponent<BoxCollider>().enabled = false;
				goShopItem[iItemNo].transform.FindChild("Buy").gameObject.SetActive(true);
				goShopItem[iItemNo].transform.FindChild("Buy").gameObject.GetComponent<UISprite>().color = new Color32(255,255,255,0);
				TweenAlpha.Begin (goShopItem[iItemNo].transform.FindChild("Buy").gameObject, 1.0f,1);
			}
			// Resetting to 0 makes the next showShopList call rebuild even the same tab, so the
			// owned state shows.
			iShowList = 0;
			// Life rises by 2, capped at the user's maximum. With life 4 and a maximum of 5, the
			// result is 5.
			int iLifeNum = UserDataManager.Data.getUserData("iEventLife") + 2;
			if(iLifeNum > UserDataManager.Data.getUserEventLifeMax()){
				iLifeNum = UserDataManager.Data.getUserEventLifeMax();
			}
			UserDataManager.Data.updateUserData("iEventLife",iLifeNum.ToString());
			gcGame.StartCoroutine("setLifeImage");
			if(SyncExecMng.instance.haveID()){
				StartCoroutine(SyncExecMng.instance.goAllSync());
			}
			// When case 5 calls into this case, setPackBuy has already run, so this golden-mark
			// branch is skipped for the pack.
			if(!UserDataManager.Data.getPackBuy() && UserDataManager.Data.isExpansion()  && goShopItem[0]!=null){
				goShopItem[0].GetComponent<BoxCollider>().enabled = false;
				goShopItem[0].transform.FindChild("Buy").gameObject.SetActive(true);
				goShopItem[0].transform.FindChild("Buy").gameObject.GetComponent<UISprite>().spriteName = "mark_golden";
				goShopItem[0].transform.FindChild("Buy").gameObject.GetComponent<UISprite>().MakePixelPerfect();
				goShopItem[0].transform.FindChild("Buy").gameObject.GetComponent<UISprite>().depth = 21;
				goShopItem[0].transform.FindChild("Buy").gameObject.transform.localPosition = Vector3.zero;
			}
			break;
		case 2:
			UserDataManager.Data.updateUserData("iLifeRecNum",1);
			gcGame.controlItemGet(new string[1]{"1"});
			gcGame.uisItemGet.spriteName = "itemshop_walkpoint";
			gcGame.uisItemGet.MakePixelPerfect();
			gcGame.uilItemGetTitle.text = "ハムスター印の３色団子を\r\n購入しました！";
			gcGame.uilDescription.text =  MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(ItemShopMaster[iNum,1], '@');
			gcGame.bmItemGet.strFuncName = "controlItemGet";
			gcGame.bmItemGet.strArrArg = new string[1]{"0"};
			gcGame.setLifeItemNum();
			gcGame.userSync();
			break;
		case 3:
			UserDataManager.Data.updateUserData("iLifeRecNum",5);
			gcGame.controlItemGet(new string[1]{"1"});
			gcGame.uisItemGet.spriteName = "itemshop_walkpoint5";
			gcGame.uisItemGet.MakePixelPerfect();
			gcGame.uilItemGetTitle.text = "ハムスター印の３色団子５食セットを\r\n購入しました！";
			gcGame.uilDescription.text =  MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(ItemShopMaster[iNum,1], '@');
			gcGame.bmItemGet.strFuncName = "controlItemGet";
			gcGame.bmItemGet.strArrArg = new string[1]{"0"};
			gcGame.setLifeItemNum();
			gcGame.userSync();
			break;
		case 4:
			AdsManager.instance.Set_AdsView(0);
			AdsManager.instance.ctrlShowBanner(1,false);
			gcGame.setNativeAD(false);
			// The shop item is only updated when the item tab is showing it.
			bool bAdItemShown = iItemNo < goShopItem.Length && goShopItem[iItemNo] != null
				&& goShopItem[iItemNo].transform.parent == goItemShop.transform;
			if(bAdItemShown){
				goShopItem[iItemNo].GetComponent<BoxCollider>().enabled = false;
			}
			gcGame.controlItemGet(new string[1]{"1"});
			gcGame.uisItemGet.spriteName = "item_freedom";
			gcGame.uisItemGet.MakePixelPerfect();
			gcGame.uilItemGetTitle.text = "広告削除を\r\n購入しました！";
			gcGame.uilDescription.text =  MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(ItemShopMaster[iNum,1], '@');
			gcGame.bmItemGet.strFuncName = "controlItemGet";
			gcGame.bmItemGet.strArrArg = new string[1]{"0"};
			if(bAdItemShown){
				goShopItem[iItemNo].transform.FindChild("Buy").gameObject.SetActive(true);
				goShopItem[iItemNo].transform.FindChild("Buy").gameObject.GetComponent<UISprite>().color = new Color32(255,255,255,0);
				TweenAlpha.Begin (goShopItem[iItemNo].transform.FindChild("Buy").gameObject, 1.0f,1);
			}
			break;
		case 5:
			// Cell 0 is marked directly because the pack's row is 0, not 5.
			if(goShopItem[0]!=null){
				goShopItem[0].GetComponent<BoxCollider>().enabled = false;
				goShopItem[0].transform.FindChild("Buy").gameObject.SetActive(true);
				goShopItem[0].transform.FindChild("Buy").gameObject.GetComponent<UISprite>().color = new Color32(255,255,255,0);
				TweenAlpha.Begin (goShopItem[0].transform.FindChild("Buy").gameObject, 1.0f,1);
			}
			// setPackBuy must come before the call to case 1, so that case 1 does not put the
			// golden mark on cell 0.
			UserDataManager.Data.setPackBuy();
			// Case 1 grants the expansion and fills the dialog. The lines below then overwrite the
			// dialog's sprite, title and description with the pack's own.
			this.getRealMoneyItem(1);
			UserDataManager.Data.updateUserData("iLifeRecNum",3);
			gcGame.setLifeItemNum();
			UserDataManager.Data.updateUserData("iTollMoney",3000);
			gcGame.updateCoinText();
			gcGame.controlItemGet(new string[1]{"1"});
			gcGame.uisItemGet.spriteName = "item_golden";
			gcGame.uisItemGet.MakePixelPerfect();
			gcGame.uilItemGetTitle.text = "ゴールデンお得パックを\r\n購入しました！";
			gcGame.uilDescription.text =  MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(ItemShopMaster[0,1], '@');
			gcGame.bmItemGet.strFuncName = "controlItemGet";
			gcGame.bmItemGet.strArrArg = new string[1]{"0"};
			if (gcGame.goLadyMain) {
				gcGame.bmItemGet.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
				gcGame.bmItemGet.strTOName = "LadyMain";
			}
			break;
		}
	}

	/// <summary>
	/// This does the same as purchase, but without calling delGoBackDummy first.
	/// </summary>
	private void purchaseCoin(string[] strArrArg){
		CompleteProject.PurchaseM.Instance.BuyProductID(CompleteProject.PurchaseM.Instance.getItemID(int.Parse(strArrArg[0]) + 1));
	}

	public void buyCoin(int iItemNo){
		// Column 1 of the coin row gives the amount, which is parsed as an integer here and again
		// for the title.
		UserDataManager.Data.updateUserData("iTollMoney",int.Parse(CoinShopMaster[iItemNo,1]));
		gcGame.updateCoinText();
		gcGame.controlItemGet(new string[1]{"1"});
		gcGame.uisItemGet.spriteName = "item_money";
		gcGame.uisItemGet.MakePixelPerfect();
		gcGame.uilItemGetTitle.text = "ハムコイン×" + StringWidthConverter.ConvertToFullWidth(int.Parse(CoinShopMaster[iItemNo,1]).ToString()) +"を\r\n手に入れた！";
		// The parent of the description label is hidden, so the coin dialog shows no description
		// panel.
		gcGame.uilDescription.gameObject.transform.parent.gameObject.SetActive (false);
		gcGame.bmItemGet.strFuncName = "controlItemGet";
		gcGame.bmItemGet.strArrArg = new string[1]{"0"};
		gcGame.userSync();
	}

	void Update () {
	}

	private void delShopItem(){
		// Only slot 0 is checked before clearing. Slots are set to null so that later null checks
		// treat them as gone, because Destroy takes effect only at the end of the frame.
		if (goShopItem [0]) {
			for (int i = 0; i < goShopItem.Length; i++) {
				Destroy(goShopItem[i]);
				goShopItem[i] = null;
			}
		}
	}

	/// <summary>
	/// This stops the polling chain first, so checkBGPos does not run against a destroyed object.
	/// </summary>
	void OnDestroy(){
		if (IsInvoking ("checkBGPos")) {
			CancelInvoke("checkBGPos");
		}
		this.delShopItem ();
		Resources.UnloadUnusedAssets();
	}
}
