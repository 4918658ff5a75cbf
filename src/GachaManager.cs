/*
 * Runs the capsule-toy draw screen: it loads the prize table and the day's pickup list, builds the
 * weighted draw table, charges coins or spends a full seal card, picks a prize, animates the
 * machine and then shows the result. Start must run first, because sortText sets the item count
 * and serPickUpArr sizes the pickup mark array that showLineUp and setGachaRate rely on. The
 * remaining methods are handlers that UI buttons reach by name. isGachaExec and isSkipOK link
 * gachaExec, stagingGacha and skipStaging so that only one draw runs at a time.
 */
using UnityEngine;
using System.Collections;
using MyLibrary;
using MyLibrary_CSVLoad;
using System.Collections.Generic;
using System;

/// <summary>
/// Uses the same CSV column layout everywhere: 0 is the item id matched against pickups, 1 the
/// lineup order, 2 the category whose last character is the interior key, 3 and 7 the item keys, 4
/// the name, 5 the rarity, 6 the draw weight and 8 the lineup flag.
/// </summary>
public class GachaManager : MonoBehaviour {

	AssetBundleDownlader abd;
	GameMainManager gcGame;
	NtpTimeManager gcNT;
	/// <summary>
	/// Keeps the owned-item records that the draw, the lineup shading and the completion check all
	/// read and write.
	/// </summary>
	protected InteriorManager im;

	GameObject goLineUp;							//LineUp Main
	GameObject goPageScroll;						//PageScroll
	GameObject goScrollObjs;						//ScrollObjs
	GameObject goUpperMask;							//MaskImageUpper

	private UIGrid      uigScrollObjs;
	private GameObject	goTmp				= null;	//テンプポラリー的な使い方をしますの事
	private GameObject	goTmpMark			= null;	//テンプポラリーマークの事
	private GameObject	goTmpHaveMark		= null;	//テンプポラリー所持アイテムマーク

	/// <summary>
	/// Sized in Start from the owned count after the initial items and the comp markers are taken
	/// off, and cleared in closeLineUp.
	/// </summary>
	GameObject[] goHaveMark;						//所持アイテムマーク
	GameObject[] goLine;							//Line
	GameObject goUpperrArrow;						//矢印上
	GameObject goUnderArrow;						//矢印下
	GameObject[] goPickUpMark;						//ピックアップマーク
	GameObject goBackBtn;							//Back Bottun

	public GameObject goDebugCompBtn;				//Debug用コンプボタン

	GameObject[] goBalls;							//ガチャボール
	UISprite[] uisSeal = new UISprite[5];			//シール画像

	/// <summary>
	/// Saved in stagingGacha before the chosen ball moves so that closeResult can put it back.
	/// </summary>
	Vector3 v3BallOldPos;							//ボールアクション時の元居た場所
	int iBallOldDepth;								//ボールアクション時の元居たdepth

	private int 		iMaxLine			= 10;		//lineの全部の数
	private int			iLinePerNum			= 3;		//Lineごとのサムネイル数
	GameObject goLineUpMark;						//LineUpボタン

	GameObject goNewSeal;							//New Seal

	GameObject goGachaConfirm;						//ガチャ確認画面
	GameObject goGachaHundle;						//ガチャ上げ下げ
	GameObject goGachaResult;						//ガチャ結果
	GameObject goTarget;							//移動ターゲットガチャボール
	GameObject goSkipBtn;

	//CSVように使う、後でリソースで呼んだほうがいいか
	//配列の中にCSVをぶち込むので、読み込みデータが大きくなると遅くなるかも？
	private string[,]		GachaMaster;
	/// <summary>
	/// Holds the lineup rows in display order, packed from index 0 by sortText; only the first
	/// iGachaItemNum rows are filled.
	/// </summary>
	private string[,]		newGachaMaster;
	/// <summary>
	/// Holds one row per weekday: column 0 is the day name and column 1 is a colon-separated list
	/// of item ids.
	/// </summary>
	private string[,] 	GachaPickUp;
	/// <summary>
	/// Comes from the "gachacsv" asset bundle, keyed by asset name.
	/// </summary>
	private Dictionary<string, TextAsset> 		dctGacha;

	/// <summary>
	/// Charged per coin draw; a full seal card draws without coins.
	/// </summary>
	public int iGachaNeedCoin = 500;								//必要金額

	private int 		iGachaMasterIndex	= 0;
	private int 		iPickUpSetNum		= 0;
	private int			iGachaCsvINdex		= 5;

	/// <summary>
	/// Holds the 1-based row number of the current prize, so GachaMaster is read with iGetItem - 1.
	/// </summary>
	private int			iGetItem			= 0;
	private int			iHaveItem			= 0;
	/// <summary>
	/// Filled by sortText: counts the lineup items and is the target for the completion check.
	/// </summary>
	private int			iGachaItemNum		= 0;

	/// <summary>
	/// Maps a 1-based GachaMaster row to its draw weight; a pickup item's weight is doubled, so a
	/// weight of 10 becomes 20.
	/// </summary>
	Dictionary<int, int> iGachaRate			= new Dictionary<int, int>(); 	//当選確率

	/// <summary>
	/// Set the scroll Y limits that checkBGPos uses to pick which arrow to show.
	/// </summary>
	private float		fUpperPos			= 678;
	private float		fUnderPos			= -303;
	private float		ftmpPosY;

	/// <summary>
	/// Set for the whole draw, from gachaExec until the staging ends or is skipped; it blocks a
	/// second draw, the confirm dialog and the shop button.
	/// </summary>
	private bool		isGachaExec 		= false;
	private bool		isSkipOK			= false;
	/// <summary>
	/// Records that the last prize was already owned, so closeResult can report the seal
	/// conversion.
	/// </summary>
	private bool 		bHaveFlg			= false;
	private bool		bSealMaxFlg			= false;
	/// <summary>
	/// Once set, it stops gachaExec from drawing.
	/// </summary>
	private bool		isComp				= false;
	/// <summary>
	/// Starts as a one-element array holding null, so if no weekday row matches, no real id is
	/// found in it and nothing is treated as a pickup.
	/// </summary>
	private string[]	gachaPickUpArray 	= new string[1];

	/// <summary>
	/// Every manager comes from the single object tagged "Manager"; the debug completion button is
	/// only switched on in debug builds.
	/// </summary>
	void Awake () {
		gcGame			= GameObject.FindGameObjectWithTag ("Manager").GetComponent<GameMainManager>();
		abd				= GameObject.FindGameObjectWithTag("Manager").GetComponent<AssetBundleDownlader>();
		gcNT			= GameObject.FindGameObjectWithTag("Manager").GetComponent<NtpTimeManager>();
		im				= GameObject.FindGameObjectWithTag("Manager").GetComponent<InteriorManager>();

		if (gcGame.isDebug) {
			goDebugCompBtn.SetActive (true);
		}
	}

	/// <summary>
	/// Runs as a coroutine so the seal bar can be built after the yield on the user data.
	/// </summary>
	IEnumerator Start () {

		dctGacha 		= abd.getABAssetDict<TextAsset>("gachacsv");
		GachaMaster 	= MyCSVLoad.CSVLoad(dctGacha["gacha"], false);
		GachaPickUp 	= MyCSVLoad.CSVLoad (dctGacha ["gachaPickUp"], false);

		// Must run before the completion check below because it sets iGachaItemNum.
		sortText ();

		DebugLogger.Log ("Start GachaPickUp :: " + GachaPickUp.GetLength (0));


		iHaveItem = im.getHaveInteriotNum ();

		// Takes off the "comp" and "comp2" marker entries so that only prizes count toward
		// completion; for example, 40 owned, 10 initial and both markers give 28.
		int iAdjustment = 0;
		if (im.chkInteriorHaving (im.iMultipleNo, "comp")) {
			iAdjustment++;
		}
		if (im.chkInteriorHaving (im.iMultipleNo, "comp2")) {
			iAdjustment++;
		}
		goHaveMark = new GameObject[iHaveItem - im.iInitNum - iAdjustment];

		// Marks the set complete when the prize count reaches the lineup size, which disables
		// further draws.
		if (iHaveItem - im.iInitNum - iAdjustment >= iGachaItemNum) {
			isComp = true;
			gameObject.transform.FindChild ("CompText").gameObject.SetActive (true);
		}

		goLineUpMark = gameObject.transform.FindChild ("LineUp").gameObject;

		GameObject goBallParent = gameObject.transform.FindChild ("GachaBody/Balls").gameObject;
		int iBallNum = goBallParent.transform.childCount;
		goBalls = new GameObject[iBallNum];
		for (int a = 0; a < iBallNum; a++) {
			goBalls [a] = goBallParent.transform.FindChild ((a + 1).ToString ()).gameObject;
			// Range(1, 5) with integers excludes 5, so each ball gets one of sprites 1 to 4.
			goBalls [a].GetComponent<UISprite> ().spriteName = "layout_gacha_ball" + UnityEngine.Random.Range (1, 5);
		}
		goBallParent = null;

		goSkipBtn = gameObject.transform.FindChild ("SkipBtn").gameObject;


		goBackBtn = gameObject.transform.FindChild ("BackBtn").gameObject;

		// Builds the pickup list first because setGachaRate reads it to double the pickup weights.
		serPickUpArr ();
		setGachaRate (false);
		yield return UserDataManager.Data;



		for (int a = 0; a < uisSeal.Length; a++) {
			uisSeal [a] = gameObject.transform.FindChild ("GachaPoint/Seal" + (a + 1).ToString ()).gameObject.GetComponent<UISprite> ();

			// Seal slots are 1-based against the stored count, so with iSeal 3, Seal1 to Seal3 are
			// shown as filled.
			if (a + 1 <= UserDataManager.Data.getUserData ("iSeal")) {
				uisSeal [a].spriteName = "gacha_pointbar3";
			}
		}
		if (UserDataManager.Data.getUserData ("iSeal") >= gcGame.iSealMax) {
			gameObject.transform.FindChild ("GachaBtn/Point").gameObject.SetActive (true);
		}

	}

	//showLineUp：ラインナップの表示
	void showLineUp(){

		// Does nothing if the lineup is already open.
		if (goLineUp) {
			return;
		}
		//LIne0 :: Local
		goLineUp = MyMethod.setInstantiate ("Gacha/LineUp");
		MyMethod.setParrent (ref goLineUp, ref gcGame.goPanel6, new Vector3 (1, 1, 1), Vector3.zero, "Under");
		goPageScroll 		= goLineUp.transform.FindChild ("PageScroll").gameObject;
		goScrollObjs 		= goLineUp.transform.FindChild ("PageScroll/ScrollObjs").gameObject;
		uigScrollObjs		= goScrollObjs.GetComponent<UIGrid> ();
		goUpperrArrow 		= goLineUp.transform.FindChild ("ScrollImg/UpperrArrow").gameObject;
		goUnderArrow 		= goLineUp.transform.FindChild ("ScrollImg/UnderArrow").gameObject;
		goUpperMask			= goLineUp.transform.FindChild ("ScrollImg/MaskImageUpper").gameObject;

		//Line :: Resources
		goTmp				= Resources.Load ("Gacha/Line") as GameObject;
		//Lineの数
		iMaxLine = Mathf.CeilToInt((float)iGachaItemNum / (float)iLinePerNum);
		// Stretches the scroll background by 203 units per line.
		goPageScroll.transform.FindChild ("BgCol").gameObject.GetComponent<UISprite> ().height = 203 * iMaxLine;

		// Lines are stored from index 1, so slot 0 is left empty.
		goLine = new GameObject[iMaxLine + 1];

		//PickUp :: Resources
		goTmpMark			= Resources.Load ("Gacha/PickUpMark") as GameObject;

		//HaveMark :: Resources
		goTmpHaveMark		= Resources.Load ("Gacha/HaveMark") as GameObject;

		//PickUpMark + Line作成
		int iSetItemNum 	= 0;
		iPickUpSetNum 		= 0;
		for (int i = 1; i <= iMaxLine; i++) {
			goLine [i] = GameObject.Instantiate (goTmp);
			goLine [i].name = "Line" + i;
			goLine [i].transform.parent = goScrollObjs.transform;
			goLine [i].transform.localScale = Vector3.one;

			for (int a = 0; a < goLine [i].transform.childCount; a++) {
				// Slots past the last item are hidden, such as slots 11 and 12 in the 10-item
				// example.
				if (iSetItemNum >= iGachaItemNum) {
					goLine [i].transform.FindChild ("Thumbnail" + (a + 1).ToString ()).gameObject.SetActive (false);
				} else {
					// The category value "doods2" is turned into "goods2" before it is used to
					// build the sprite name.
					if (newGachaMaster [iSetItemNum, 2] == "doods2") {
						newGachaMaster [iSetItemNum, 2] = "goods2";
					}
					goLine [i].transform.FindChild ("Thumbnail" + (a + 1).ToString () + "/Image").gameObject.GetComponent<UISprite> ().spriteName =
						"button_" + newGachaMaster [iSetItemNum, 2] + "_" + newGachaMaster [iSetItemNum, 3];

					goLine [i].transform.FindChild ("Thumbnail" + (a + 1).ToString () + "/Back").gameObject.GetComponent<UISprite> ().spriteName =
						"rare_frame" + int.Parse (newGachaMaster [iSetItemNum, 5]);


					goLine [i].transform.FindChild ("Thumbnail" + (a + 1).ToString () + "/Info/Name").gameObject.GetComponent<UILabel> ().text = newGachaMaster [iSetItemNum, 4];
					goLine [i].transform.FindChild ("Thumbnail" + (a + 1).ToString () + "/Info/Rare").gameObject.GetComponent<UISprite> ().spriteName =
						"rare_frame" + newGachaMaster [iSetItemNum, 5] + "_rare";

					// Takes the category's last character as the interior key and folds "7" into
					// "6"; the current multiple category is looked up by column 3 and the others
					// by column 7, the same rule that setGachaRate and gachaExec use.
					string sInteriorKey = newGachaMaster [iSetItemNum, 2].Substring (newGachaMaster [iSetItemNum, 2].Length - 1, 1);
					if (sInteriorKey == "7") {
						sInteriorKey = "6";
					}
					if (sInteriorKey == im.iMultipleNo.ToString ()) {
						if (!im.chkInteriorHaving (int.Parse (sInteriorKey), newGachaMaster [iSetItemNum, 3])) {
							// Draws an item the player does not own at half alpha (128 of 255).
							goLine [i].transform.FindChild ("Thumbnail" + (a + 1).ToString () + "/Image").gameObject.GetComponent<UISprite> ().color = new Color32 (255, 255, 255, 128);
							goLine [i].transform.FindChild ("Thumbnail" + (a + 1).ToString () + "/Back").gameObject.GetComponent<UISprite> ().color = new Color32 (255, 255, 255, 128);
						}
					} else {
						if (!im.chkInteriorHaving (int.Parse (sInteriorKey), newGachaMaster [iSetItemNum, 7])) {
							goLine [i].transform.FindChild ("Thumbnail" + (a + 1).ToString () + "/Image").gameObject.GetComponent<UISprite> ().color = new Color32 (255, 255, 255, 128);
							goLine [i].transform.FindChild ("Thumbnail" + (a + 1).ToString () + "/Back").gameObject.GetComponent<UISprite> ().color = new Color32 (255, 255, 255, 128);
						}
					}

					if (gachaPickUpArray.Length > 0 && 0 <= Array.IndexOf (gachaPickUpArray, newGachaMaster [iSetItemNum, 0])) {
						// Indexes the array that serPickUpArr sized to the number of pickup ids
						// for today.
						goPickUpMark [iPickUpSetNum] = GameObject.Instantiate (goTmpMark);
						goPickUpMark [iPickUpSetNum].name = "PickUpMark" + iPickUpSetNum;
						goPickUpMark [iPickUpSetNum].transform.parent = goLine [i].transform.FindChild ("Thumbnail" + (a + 1).ToString ()).gameObject.transform;
						goPickUpMark [iPickUpSetNum].transform.localScale = Vector3.one;
						goPickUpMark [iPickUpSetNum].transform.localPosition = goTmpMark.transform.localPosition;

						iPickUpSetNum++;
					}

					iSetItemNum++;
				}
			}

		}

		//ラインオブジェクトを並べる処理
		uigScrollObjs.Reposition ();

		// Starts the arrow check, which keeps rescheduling itself until closeLineUp or OnDestroy
		// cancels it.
		checkBGPos ();

		goTmp				= null;
		goTmpMark 			= null;
		goTmpHaveMark 		= null;
		// Releases the loaded prefabs once the field references are dropped.
		Resources.UnloadUnusedAssets ();
	}


	//当選確率の決定
	void setGachaRate(bool bHaveChk = false){

		//1を基軸にフラグによって当選確率を決定する
		int iFlg = 1;
		for (int i = 0; i < GachaMaster.GetLength (0) - 1; i++) {
			//確率が入っているかどうかで条件分け
			if (GachaMaster [i, 6].Length > 0) {
				//フラグがtrueなら所持物チェック
				if (bHaveChk) {
					string sInteriorKey = GachaMaster [i, 2].Substring (GachaMaster [i, 2].Length - 1, 1);
					if (sInteriorKey == "7") {
						sInteriorKey = "6";
					}
					if (sInteriorKey == im.iMultipleNo.ToString ()) {
						if (im.chkInteriorHaving (int.Parse(sInteriorKey), GachaMaster [i, 3])) {
							continue;
						}
					} else {
						if (im.chkInteriorHaving (int.Parse(sInteriorKey), GachaMaster [i, 7])) {
							continue;
						}
					}
				}
				//ピックアップ対象なら確率2倍
				if (gachaPickUpArray.Length > 0) {
					if (0 <= Array.IndexOf (gachaPickUpArray, GachaMaster [i, 0])) {
						iFlg = 2;
					} else {
						iFlg = 1;
					}
				} else {
					iFlg = 1;
				}

				// The key is the row index plus one; gachaExec subtracts one again to read the
				// prize row.
				iGachaRate.Add (i + 1, int.Parse (GachaMaster [i, 6]) * iFlg);
			}
		}
	}

	/// <summary>
	/// Matches the NTP date's weekday name, such as "Monday", against column 0 and takes the first
	/// match; the pickup mark array is then sized to today's id count.
	/// </summary>
	void serPickUpArr(){
		//csv 参照
		for (int i = 0; i < GachaPickUp.GetLength (0); i++) {
			if (gcNT.Date.DayOfWeek.ToString () == GachaPickUp [i, 0]) {
				gachaPickUpArray = GachaPickUp [i, 1].Split(new char[] { ':' });
				break;
			}
		}

		goPickUpMark = new GameObject[gachaPickUpArray.Length];
	}

	//checkBGPos：スクロール位置による矢印の表示制御
	void checkBGPos(){
		// The scroll Y picks the arrows: below fUnderPos only the down arrow shows, and at or
		// above fUpperPos only the up arrow shows.
		ftmpPosY = goPageScroll.transform.localPosition.y;
		if (ftmpPosY < fUnderPos) {
			goUpperrArrow.SetActive (false);
			goUnderArrow.SetActive (true);
		} else if( ftmpPosY > fUnderPos && ftmpPosY <= fUpperPos){
			goUpperrArrow.SetActive (true);
			goUnderArrow.SetActive (true);
		} else if (ftmpPosY >= fUpperPos) {
			goUpperrArrow.SetActive (true);
			goUnderArrow.SetActive (false);
		}

		// Polls every half second through Invoke instead of tracking each scroll event.
		Invoke ("checkBGPos", 0.5f);
	}

	//closeLineUp：Line Upのclose
	void closeLineUp(){

		// Stops the arrow polling before the objects it touches are destroyed.
		CancelInvoke ("checkBGPos");

		// Shrinks the panel over 0.2 seconds, and the 0.5 second destroy delays below let that
		// animation finish.
		iTween.ScaleTo (goLineUp, iTween.Hash ("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.2f));

		for (int a = 0; a < goLine.Length; a++) {
			Destroy (goLine [a], 0.5f);
			goLine [a] = null;
		}
		for (int a = 0; a < goPickUpMark.Length; a++) {
			Destroy (goPickUpMark [a], 0.5f);
			goPickUpMark [a] = null;
		}
		for (int a = 0; a < goHaveMark.Length; a++) {
			Destroy (goHaveMark [a], 0.5f);
			goHaveMark [a] = null;
		}
		Destroy (goLineUp, 0.5f);
		goLineUp = null;

		goTmp				= null;
		goTmpMark 			= null;
		goTmpHaveMark 		= null;
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// An argument of "1" opens the confirm dialog and any other value closes it; gachaExec and
	/// stagingGacha close it with "0".
	/// </summary>
	void controlConfirm(string[] strArg){
		if (strArg [0] == "1") {
			if (isGachaExec || goGachaConfirm) {
				return;
			}

			// Opening is refused only when the player has too few coins and also has no full seal
			// card, so either one is enough.
			if (UserDataManager.Data.getUserMoney () < iGachaNeedCoin && UserDataManager.Data.getUserData ("iSeal") < gcGame.iSealMax) {
				gcGame.changeCommonText ("ハムコインが不足しています。", true);
				return;
			}

			goGachaConfirm = MyMethod.setInstantiate ("Gacha/GachaConfirm");
			MyMethod.setParrent (ref goGachaConfirm, ref gcGame.goPanel6, new Vector3 (1, 1, 1), Vector3.zero, "Under");
			// With a full seal card the dialog explains that the seal draw always gives an unowned
			// item.
			if (UserDataManager.Data.getUserData ("iSeal") == gcGame.iSealMax) {
				goGachaConfirm.transform.FindChild ("Title/Text").gameObject.GetComponent<UILabel> ().text 		= "グッズが当たるグッズガチャ";
				goGachaConfirm.transform.FindChild ("ConfirmMsg/Text").gameObject.GetComponent<UILabel> ().fontSize = 24;
				goGachaConfirm.transform.FindChild ("ConfirmMsg/Text").gameObject.GetComponent<UILabel> ().text 		= "ガチャハムシールで\r\nガチャをひきますか？\r\n※必ず所持していないグッズが出ます";
			} else {
				goGachaConfirm.transform.FindChild ("ConfirmMsg/Text").gameObject.GetComponent<UILabel> ().fontSize 	= 30;
			}
		} else {
			Destroy (goGachaConfirm);
			goGachaConfirm = null;
		}
	}

	//setSeal：ガチャシールの貯まり状況を設定
	void setSeal(){

		// Redraws every slot from the stored count, so it also clears slots after the count is
		// reset to 0.
		for (int a = 0; a < uisSeal.Length; a++) {
			if (a + 1 <= UserDataManager.Data.getUserData ("iSeal")) {
				uisSeal [a].spriteName = "gacha_pointbar3";
			} else {
				uisSeal [a].spriteName = "gacha_pointbar2";
			}

			// Puts the new-seal effect on the newest filled slot; when the count is 0, no slot
			// matches.
			if (a == UserDataManager.Data.getUserData ("iSeal") - 1) {
				goNewSeal = MyMethod.setInstantiate ("Gacha/NewSeal");
				GameObject goParentSeal = uisSeal [a].gameObject;
				MyMethod.setParrent (ref goNewSeal, ref goParentSeal, Vector3.one, Vector3.zero, "Under");
			}
		}

		if (goNewSeal) {
			// The field is cleared at once, but the delayed Destroy still removes the effect after
			// one second.
			Destroy (goNewSeal, 1.0f);
			goNewSeal = null;
		}

		if (UserDataManager.Data.getUserData ("iSeal") == gcGame.iSealMax) {
			gameObject.transform.FindChild ("GachaBtn/Point").gameObject.SetActive (true);
		}
	}

	//gachaExec：ガチャの結果
	void gachaExec(){
		// Refuses to run during a draw or once the set is complete.
		if (isGachaExec || isComp) {
			return;
		}
		isGachaExec = true;

		goBackBtn.SetActive (false);

		// A full seal card takes priority over coins: only unowned items can be drawn, and the
		// card is reset to 0 before the draw.
		if (UserDataManager.Data.getUserData ("iSeal") == gcGame.iSealMax) {
			iGachaRate = new Dictionary<int, int> ();
			setGachaRate (true);
			// An empty table means there is nothing left to draw, so the screen is reset and an
			// error is shown without spending anything.
			if (iGachaRate.Count == 0) {
				controlConfirm (new string[]{ "0" });
				isGachaExec = false;
				goBackBtn.SetActive (true);
				gcGame.changeCommonText ("予期せぬエラーが発生しました。\r\nアプリを再起動してお試しください。", true);
				return;
			}
			gameObject.transform.FindChild ("GachaBtn/Point").gameObject.SetActive (false);
			UserDataManager.Data.updateUserData ("iSeal", "0");
			setSeal ();

			string sKeyGachaKind = "SealGacha";
			var dict = new Dictionary<string,object>();
			dict.Add (sKeyGachaKind, 1);
			UnityEngine.Analytics.Analytics.CustomEvent( sKeyGachaKind, dict);

		} else {
			// Checks the coins again, since the balance may have changed after the dialog opened.
			if (UserDataManager.Data.getUserMoney () < iGachaNeedCoin) { 
				controlConfirm (new string[]{ "0" });
				isGachaExec = false;
				goBackBtn.SetActive (true);
				gcGame.changeCommonText ("ハムコインが不足しています。", true);
				return;
			}
			iGachaRate = new Dictionary<int, int> ();
			setGachaRate (false);
			if (iGachaRate.Count == 0) {
				controlConfirm (new string[]{ "0" });
				isGachaExec = false;
				goBackBtn.SetActive (true);
				gcGame.changeCommonText ("予期せぬエラーが発生しました。\r\nアプリを再起動してお試しください。", true);
				return;
			}

			// The rate table is checked before the coins are charged, so a failed draw costs
			// nothing.
			UserDataManager.Data.updateUserMoney (iGachaNeedCoin);
			gcGame.updateCoinText ();

			string sKeyGachaKind 	= "CoinGacha";
			var dict = new Dictionary<string,object>();
			dict.Add (sKeyGachaKind, 1);
			UnityEngine.Analytics.Analytics.CustomEvent( sKeyGachaKind, dict);
		}
			
		// The result is used as a 1-based GachaMaster row.
		iGetItem = ProbabilityCalclator.DetermineFromDict<int>(iGachaRate);
		string sInteriorKey = GachaMaster [iGetItem - 1, 2].Substring (GachaMaster [iGetItem - 1, 2].Length - 1, 1);
		if (sInteriorKey == "7") {
			sInteriorKey = "6";
		}
		if (sInteriorKey == im.iMultipleNo.ToString ()) {
			//所持品にあって、シールが最大数ならチェックフラグOnで設定
			if (im.chkInteriorHaving (int.Parse(sInteriorKey), GachaMaster [iGetItem - 1, 3])) {
				// An owned prize becomes a seal instead: updateUserData is called with 1 only
				// while the count is under gcGame.iSealMax.
				bHaveFlg = true;
				if (gcGame.iSealMax > UserDataManager.Data.getUserData("iSeal")) {
					UserDataManager.Data.updateUserData ("iSeal", 1);
				}
			} else {
				im.setInteriorParamHaveData (sInteriorKey, GachaMaster [iGetItem - 1, 3], true);

				iHaveItem = im.getHaveInteriotNum ();
				int iAdjustment = 0;
				if (im.chkInteriorHaving (im.iMultipleNo, "comp")) {
					iAdjustment++;
				}
				DebugLogger.Log ("iHaveItem :: " + iHaveItem);
				DebugLogger.Log ("im.iInitNu :: " + im.iInitNum);
				DebugLogger.Log ("iGachaItemNum :: " + iGachaItemNum);
				// Unlike Start, only the "comp" marker is subtracted here; completion then records
				// "comp2" once, which isComp uses to block later draws.
				if (iHaveItem - im.iInitNum - iAdjustment >= iGachaItemNum && !im.chkInteriorHaving (im.iMultipleNo, "comp2")) {
					isComp = true;
					im.setInteriorParamHaveData (im.iMultipleNo.ToString (), "comp2", true);
				}
			}
		} else {
			if (im.chkInteriorHaving (int.Parse(sInteriorKey), GachaMaster [iGetItem - 1, 7])) {
				bHaveFlg = true;
				if (gcGame.iSealMax > UserDataManager.Data.getUserData("iSeal")) {
					UserDataManager.Data.updateUserData ("iSeal", 1);
				}
			} else {
				im.setInteriorParamHaveData (sInteriorKey, GachaMaster [iGetItem - 1, 7], true);

				iHaveItem = im.getHaveInteriotNum ();
				int iAdjustment = 0;
				if (im.chkInteriorHaving (im.iMultipleNo, "comp")) {
					iAdjustment++;
				}
				DebugLogger.Log ("iHaveItem :: " + iHaveItem);
				DebugLogger.Log ("im.iInitNu :: " + im.iInitNum);
				DebugLogger.Log ("iGachaItemNum :: " + iGachaItemNum);
				if (iHaveItem - im.iInitNum - iAdjustment >= iGachaItemNum && !im.chkInteriorHaving (im.iMultipleNo, "comp2")) {
					isComp = true;
					im.setInteriorParamHaveData (im.iMultipleNo.ToString (), "comp2", true);
				}
			}
		}
		// Syncs the updated coins, seals and owned items before the animation starts.
		gcGame.userAndGachaSync ();

		isSkipOK = true;
		// Started by name so that skipStaging can stop it with StopCoroutine("stagingGacha").
		StartCoroutine ("stagingGacha");

	}

	//stagingGacha ：ガチャ演出
	private IEnumerator stagingGacha(){
		goSkipBtn.SetActive (true);

		// The int overload of Range excludes the upper bound, so any ball can be picked.
		goTarget = goBalls [(UnityEngine.Random.Range (0, goBalls.Length))];

		v3BallOldPos = goTarget.transform.localPosition;
		iBallOldDepth = goTarget.GetComponent<UISprite> ().depth;

		goGachaHundle = gameObject.transform.FindChild ("GachaBody/Hundle").gameObject;

		goLineUpMark.SetActive (false);

		// Closes the confirm dialog, which stayed open while gachaExec ran.
		controlConfirm (new string[]{ "0" });

		yield return new WaitForSeconds (0.5f);

		AudioController.Play ("SE_gacha");
		iTween.RotateTo (goGachaHundle, iTween.Hash ("z", 35, "easeType", "linear", "isLocal", true, "time", 0.5f));

		yield return new WaitForSeconds (1f);

		iTween.RotateTo (goGachaHundle, iTween.Hash ("z", -90, "easeType", "linear", "isLocal", true, "time", 0.5f));

		yield return new WaitForSeconds (1f);


		AudioController.Play ("SE_gacha1");
		gameObject.transform.FindChild ("GachaBody").gameObject.GetComponent<TweenRotation>().enabled = true;
		iTween.ShakePosition (goTarget, iTween.Hash ("x", 0.04f, "time", 1f));

		yield return new WaitForSeconds (1f);


		gameObject.transform.FindChild ("GachaBody").gameObject.GetComponent<TweenRotation>().enabled = false;
		iTween.MoveTo (goTarget, iTween.Hash ("x", 0, "y", -210, "easeType", "linear", "isLocal", true, "time", 1f));

		yield return new WaitForSeconds (1f);

		AudioController.Play ("SE_gacha2");

		yield return new WaitForSeconds (1f);

		gcGame.startFadeInOutWhite (1);

		yield return new WaitForSeconds (0.5f);

		goSkipBtn.SetActive (false);
		// The skip button is hidden first so the result cannot be opened twice.
		callResult ();

		iTween.Stop (goGachaHundle);
		goGachaHundle.transform.SetEulerAnglesZ (90);
		isGachaExec = false;
		isSkipOK = false;
		goBackBtn.SetActive (true);
		gameObject.transform.FindChild ("GachaBody").gameObject.transform.SetEulerAnglesZ (0);
	}

	//callResult ：ガチャ結果呼び出し
	void callResult (){
		goGachaResult = MyMethod.setInstantiate ("Gacha/GachaResult");
		MyMethod.setParrent (ref goGachaResult, ref gcGame.goPanel5, new Vector3 (1, 1, 1), Vector3.zero, "Under");
		//ガチャレア度が4以上ならキラキラパーティクル呼び出し
		if (int.Parse (GachaMaster [iGetItem - 1, 5]) >= 4) {
			goGachaResult.transform.FindChild ("Item/ParticleKira2").gameObject.SetActive (true);
		}
		goGachaResult.transform.FindChild ("Title/Text").gameObject.GetComponent<UILabel> ().text 			= GachaMaster [iGetItem - 1, 4] + "が\r\n当たった！";
		// Uses the same "doods2" to "goods2" mapping as the lineup.
		goGachaResult.transform.FindChild ("Item").gameObject.GetComponent<UISprite> ().spriteName 			= "button_" + (GachaMaster [iGetItem - 1, 2] == "doods2" ? "goods2" : GachaMaster [iGetItem - 1, 2]) + "_" + GachaMaster [iGetItem - 1, 3];
		goGachaResult.transform.FindChild ("Item/ItemBg").gameObject.GetComponent<UISprite> ().spriteName	= "rare_frame" + GachaMaster [iGetItem - 1, 5];
		goGachaResult.transform.FindChild ("Item/Info/Name").gameObject.GetComponent<UILabel> ().text 		= GachaMaster [iGetItem - 1, 4];
		goGachaResult.transform.FindChild ("Item/Info/Rare").gameObject.GetComponent<UISprite> ().spriteName= "rare_frame" + GachaMaster [iGetItem - 1, 5] + "_rare";
		AudioController.Play ("SE_item");
	}

	//skipStaging：演出スキップ
	void skipStaging(){
		//スキップ可能なとき
		if (!isSkipOK) {
			return;
		}

		goSkipBtn.SetActive (false);
		// Stops the animation and puts everything in the state the staging would have left,
		// including the ball at the exit with depth 11.
		StopCoroutine ("stagingGacha");
		callResult ();
		iTween.Stop (goGachaHundle);
		iTween.Stop (goTarget);

		goGachaHundle.transform.SetEulerAnglesZ (90);
		goTarget.transform.localPosition = new Vector3 (0, -210, 0);
		goTarget.GetComponent<UISprite> ().depth = 11;
		isGachaExec = false;
		isSkipOK = false;
		goBackBtn.SetActive (true);
		gameObject.transform.FindChild ("GachaBody").gameObject.transform.SetEulerAnglesZ (0);
		gameObject.transform.FindChild ("GachaBody").gameObject.GetComponent<TweenRotation>().enabled = false;
	}

	/// <summary>
	/// Puts the ball back where it was before the draw and shows the lineup button again.
	/// </summary>
	void closeResult(){
		Destroy(goGachaResult);
		goGachaResult = null;
		goTarget.transform.localPosition = v3BallOldPos;
		goTarget.GetComponent<UISprite> ().depth = iBallOldDepth;

		goLineUpMark.SetActive (true);

		// The completion panel reuses goGachaResult, and closeComp destroys it.
		if (isComp) {
			goGachaResult = MyMethod.setInstantiate ("Gacha/GachaComp");
			MyMethod.setParrent (ref goGachaResult, ref gcGame.goPanel6, new Vector3 (1, 1, 1), Vector3.zero, "Under");
		}

		//所持しているので変換しましたの仕様
		if (bHaveFlg) {
			bHaveFlg = false;
			gcGame.changeCommonText ("同じアイテムを所持していたので、\r\nガチャハムシールに変換されました。", true);
			setSeal ();
		}
	}

	void closeComp(){
		Destroy(goGachaResult);
		goGachaResult = null;

		gameObject.transform.FindChild ("CompText").gameObject.SetActive (true);
	}

	//他のパネルに遷移する場合
	void backToMain(){
		gcGame.destroyCommonText ();
		StartCoroutine(gcGame.controlGachaMain (new string[]{ "0" }));
	}

	//ショップ画面に遷移
	public void goShop(){
		// Blocks leaving for the shop while a draw is running.
		if (isGachaExec) {
			return;
		}
		gcGame.hideGachaMain ();
		StartCoroutine(gcGame.controlShopMain (new string[]{ "1" }));
	}

	/// <summary>
	/// Clears the three saved interior keys and then marks every prize row as owned; category "5"
	/// uses column 3 and the others use column 7.
	/// </summary>
	public void debugGachaComp(){
		PlayerPrefs.DeleteKey ("sinteriorParam_1");
		PlayerPrefs.DeleteKey ("sinteriorParam_2");
		PlayerPrefs.DeleteKey ("sinteriorParamHave");
		PlayerPrefs.Save ();

		for (int a = 0; a < GachaMaster.GetLength (0); a++) {
			if (GachaMaster [a, 2] == String.Empty) {
				continue;
			}

			string sInteriorKey = GachaMaster [a, 2].Substring (GachaMaster [a, 2].Length - 1, 1);
			if (sInteriorKey == "7") {
				sInteriorKey = "6";
			}
			if (sInteriorKey == "5") {
				im.setInteriorParamHaveData (sInteriorKey, GachaMaster [a, 3], true);
			} else {
				im.setInteriorParamHaveData (sInteriorKey, GachaMaster [a, 7], true);
			}
			iHaveItem = im.getHaveInteriotNum ();
		}
	}

	/// <summary>
	/// Fills newGachaMaster in lineup order. For each order number from 1 up, it takes the first
	/// flagged row whose column 1 matches and packs it into the next slot. Gaps are skipped, so
	/// orders 1, 2 and 4 fill slots 0, 1 and 2 and give iGachaItemNum 3.
	/// </summary>
	void sortText(){
		newGachaMaster = new string[GachaMaster.GetLength (0), GachaMaster.GetLength (1)];

		for (int a = 0; a < newGachaMaster.GetLength (0); a++) {
			for (int i = 0; i < GachaMaster.GetLength (0)-1; i++) {
				if (GachaMaster [i, 8] == "1" && a + 1 == int.Parse (GachaMaster [i, 1])) {
					for (int j = 0; j < GachaMaster.GetLength (1)-1; j++) {
						newGachaMaster [iGachaItemNum, j] = GachaMaster [i, j];
					}
					iGachaItemNum++;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Cancels any pending arrow check so that the Invoke does not fire after this object is gone.
	/// </summary>
	void OnDestroy(){
		if (IsInvoking ("checkBGPos")) {
			CancelInvoke ("checkBGPos");
		}
		Resources.UnloadUnusedAssets ();
	}

}
