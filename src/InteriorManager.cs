/*
 * Runs the room layout for the current character. It reads placement and ownership strings from
 * PlayerPrefs, spawns the background, the single-item slots, the waterer and the multi-item slot
 * into the game panels, and lets the layout UI swap, toggle and drag items before writing the
 * strings back. Start waits for user data and the game manager, loads the gacha and TV tables from
 * asset bundles, resolves item numbers with setItnteriorSetMultipleNo, and only then runs
 * initPlacement and initPlacementForMultiple. The class also drives the toilet droppings timer,
 * coin drops from tapping items and droppings, and a scrolling TV message that is sometimes
 * swapped for a native ad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;

public class InteriorManager : MonoBehaviour {
	
	/// <summary>
	/// Picks the PlayerPrefs key "sinteriorParam_&lt;room&gt;" that placement is read from and
	/// saved to. It starts at 1 and is replaced by the current character in Start or by setRoomNo.
	/// </summary>
	private int iRoomNo = 1;
	/// <summary>
	/// Placement per slot. Each "iInteriorN" holds a bare item number or "item@x@y". Slot
	/// iMultipleNo holds a list of "*name@x@y" entries, and "Waterer" holds "x@y".
	/// </summary>
	public interiorParam interiorParamData = new interiorParam();
	/// <summary>
	/// Ownership, shared by all rooms. Each "iInteriorN" holds the owned item numbers (image names
	/// for the multi slot) joined by '@'.
	/// </summary>
	public interiorParam interiorParamHaveData = new interiorParam();
	/// <summary>
	/// String bag over a dictionary. The indexer reads a missing key as an empty string instead of
	/// throwing, and writing a new key creates it, so callers can Split any slot without checking
	/// that it exists.
	/// </summary>
	public class interiorParam
	{
		//背景
		public string BgNo = null;
		public string iInterio1 = null;
		public string iInterio2 = null;
		public string iInterio3 = null;
		public string iInterio4 = null;
		public string iInterio5 = null;
		public string Waterer = null;
		
		/// <summary>
		/// getInteriorParam and getInteriorParamHave replace this whole dictionary when saved data
		/// exists, so a reference kept to the old dictionary no longer sees updates.
		/// </summary>
		public Dictionary<string, string> paramerters = new Dictionary<string, string>();
		
		public string this [string index] {
			get {
				return paramerters.ContainsKey(index) ? paramerters[index] : string.Empty;
			}
			set {
				if (!paramerters.ContainsKey(index)) {
					paramerters.Add(index, string.Empty);
				}
				paramerters[index] = value;
			}
		}
	}
	private GameMainManager gcGame;
	private NtpTimeManager gcNT;
	[NonSerializedAttribute]
	public Drag[] DragComponent = new Drag[7]; //ドラッグスクリプト
	[NonSerializedAttribute]
	public Drag[] DragComponentMultiple; //ドラッグスクリプト
	[NonSerializedAttribute]
	public GameObject[] goInterior = new GameObject[7]; //インテリアオブジェクト
	[NonSerializedAttribute]
	public UISprite[] uisLInterior = new UISprite[7];
	[NonSerializedAttribute]
	public UISprite uisTable;
	[NonSerializedAttribute]
	public GameObject[] goInteriorMultiple; //複数グッズオブジェクト
	[NonSerializedAttribute]
	public UISprite[] uisLInteriorMultiple;
	UILabel uilTvText;
	GameObject goTVBg;
	GameObject goTVHam;

	/// <summary>
	/// These item numbers are copied from column 7 of the gacha row whose column 3 matches the
	/// image name (see setItnteriorSetMultipleNo). They index goInteriorMultiple, so they are only
	/// valid after Start has read the table.
	/// </summary>
	[NonSerializedAttribute]
	public int iMacaroonNo;
	[NonSerializedAttribute]
	public int iHamTvNo;
	[NonSerializedAttribute]
	public int iSunflowerNo;
	[NonSerializedAttribute]
	public int iMagNo;
	[NonSerializedAttribute]
	public int iBanyanNo;
	[NonSerializedAttribute]
	public int iIvyNo;
	[NonSerializedAttribute]
	public int iBeardoll1No;
	[NonSerializedAttribute]
	public int iBeardoll2No;
	[NonSerializedAttribute]
	public int iCafeTableNo;
	[NonSerializedAttribute]
	public int iKinokoNo;
	[NonSerializedAttribute]
	public int ikinoko2No;
	[NonSerializedAttribute]
	public int iBikeNo;
	[NonSerializedAttribute]
	public int iLowtableNo;
	[NonSerializedAttribute]
	public int iPaperenclosedNo;
	[NonSerializedAttribute]
	public int iCompNo;
	[NonSerializedAttribute]
	public int iComp2No;
	/// <summary>
	/// Replaced in Start. switchLayout fills it by tile position plus one, while
	/// switchItemForMultiple indexes it by item number.
	/// </summary>
	GameObject[] goCheckMultiple = new GameObject[15]; //複数グッズチェック
	/// <summary>
	/// Both tile arrays start at 4 entries in Start, and switchLayout grows them one entry at a
	/// time as it needs more tiles.
	/// </summary>
	GameObject[] goGoodsBtn;//グッズボタンオブジェクト
	GameObject[] goGoodsTile;//グッズタイルオブジェクト
	
	GameObject goCompMark1 = null;//ステイタスマーク
	GameObject goCompMark2 = null;//ステイタスマーク
	GameObject goFotter; //フッターオブジェクト
	GameObject goReturnBtn; //戻るボタンオブジェクト
	UISprite[] uisLayoutBtn; //配置一覧ボタン
	UISprite[] uisGoodsBtn; //グッズボタン
	GameObject goBack;//グッズパン
	GameObject goSwipeBg;//スワイプ背景
	/// <summary>
	/// The one check mark used by the single-item tabs. It moves between tiles and is parented back
	/// to the footer before the goods panel is destroyed, so it survives each rebuild.
	/// </summary>
	GameObject goCheck; //チェックオブジェクト
	/// <summary>
	/// Exists only while slot 2 holds an item, alongside is2ndFloorSetting.
	/// </summary>
	GameObject goRadderCollier; //ラダーコライダーオブジェクト
	[NonSerializedAttribute]
	public bool is2ndFloorSetting = false; //2Fにグッズが設定されているかどうか
	/// <summary>
	/// Shared by callCoin, getCoin and destroyCoin, so only one such coin is tracked at a time.
	/// </summary>
	private GameObject goCoin=null; //コインオブジェクト
	/// <summary>
	/// accessoryTap and tvTap both write into this five-slot array, each through its own wrapping
	/// counter.
	/// </summary>
	GameObject[] goCoinForAccessary = new GameObject[5]; //コインオブジェクト
	/// <summary>
	/// Ring of 15 slots for coins dropped by tapped droppings.
	/// </summary>
	GameObject[] goCoinForShit = new GameObject[15]; //コインオブジェクト
	int iCoinApperNum=0;
	int iCoinApperNumForAccessary=0;
	int iCoinApperNumForTV=0;
	[NonSerializedAttribute]
	public int iMultipleNo = 5;
	/// <summary>
	/// These defaults are overwritten with the item numbers of the "comp" and "comp2" rows when the
	/// gacha table is read.
	/// </summary>
	[NonSerializedAttribute]
	public int iBonusItem1 = 14;
	[NonSerializedAttribute]
	public int iBonusItem2 = 15;
	[NonSerializedAttribute]
	public int iInitNum = 6;
	private string MultipleMove = string.Empty;
	/// <summary>
	/// Count of "doods5" rows. getMultiplNum adds to it and never resets it, and the multi arrays
	/// are sized from it.
	/// </summary>
	[NonSerializedAttribute]
	public int iMultiplNum = 0;
	/// <summary>
	/// When false, savePosition changes only memory. moveLayoutUI clears it on entering layout
	/// mode, and changeLayout or cancelLayout set it again.
	/// </summary>
	[NonSerializedAttribute]
	public bool bSaveExec = true;
	
	/// <summary>
	/// Indexed by slot index (slot number minus one) and copied into Drag.floorYMax for single-slot
	/// items.
	/// </summary>
	float[] floorYMaxArr = { //Y座標最大領域サイズリスト
		0f, //bg
		0f, //bed
		220f, //sta
		225f, //table
		0f, //bed1
		130f, //tv
		220 //water
	};
	[NonSerializedAttribute]
	public float[] floorMinMultiArr = { //Y座標最大領域サイズリスト
		140f, //bg
		160f, //bed
		180f, //sta
		150f, //table
		145f, //bed1
		180f, //tv
		140f, //waterer
		135f, //macaroon
		160f, //camomile
		125f, //catus
		125f, //sunflower
		130f, //Mag
		170f, //comp
		120f, //banyan
		120f, //ivy
		190,  //HamTv
		190  //SetLow
	};
	[NonSerializedAttribute]
	public float[] floor2ndYMinMultiArr = { //Y座標最大領域サイズリスト
		0f, //bg
		0f, //bed
		500f, //sta
		520f, //table
		500f, //bed1
		555f, //tv
		510f, //waterer
		530f, //macaroon
		555f, //camomile
		515f, //catus
		515f, //sunflower
		555f, //Mag
		570f, //comp
		540f, //banyan
		550f, //ivy
		550f, //HamTv
		550f  //SetLow
	};
	[NonSerializedAttribute]
	public int[] iActionEnable;
	
	
	[NonSerializedAttribute]
	public bool[] bItnteriorSet = new bool[6]; //Bool配列(グッズ設定状況)
	[NonSerializedAttribute]
	public bool[] bItnteriorSetMultiple = new bool[15]; //Bool配列(グッズ設定状況)
	
	/// <summary>
	/// End of the current accessory coin window. It is persisted as DateTime.ToBinary text under
	/// "nextCoinGetTime".
	/// </summary>
	private DateTime nextCoinGetTime = new DateTime();
	/// <summary>
	/// Length of one coin window. It starts when the first coin of the window is given.
	/// </summary>
	public static readonly TimeSpan refilling_time = new TimeSpan(24, 0, 0);
	int iAccessoryTapNum = 0;
	int iTVTapNum = 0;
	int iCoinGetNum = 0;
	int iTVCoinGetNum = 0;
	/// <summary>
	/// Most coins that can be given per window, applied separately to the accessory and the TV.
	/// </summary>
	int iCoinGetMax = 5;
	/// <summary>
	/// Coins added to "iMoney" by each pickup.
	/// </summary>
	int iGiveCoinNum = 1;

	DateTime nextTVCoinGetTime = new DateTime();
	
	[NonSerializedAttribute]
	public GameObject[] goShit = new GameObject[5]; //うんちオブジェクト
	[NonSerializedAttribute]
	public int iNowShit;
	[NonSerializedAttribute]
	public string[] shitTime = new string[5];
	[NonSerializedAttribute]
	public bool isFristChk = false;
	[NonSerializedAttribute]
	public bool[] isRareShit = new bool[5]; //Bool配列(グッズ設定状況)
	/// <summary>
	/// Weights 90 and 10 for results 0 and 1. jugdeRareShit treats a result of 1 as rare.
	/// </summary>
	Dictionary<int, int> iRareRate = new Dictionary<int, int>(){
		{0, 90},
		{1, 10},
	}; //レア確率配分
	int iMaxShit = 5;
	int iShitTapCoin = 1;
	DateTime nextShitTime = new DateTime();
	TimeSpan timeDiff = new TimeSpan();
	int iRareNum = 0;
	/// <summary>
	/// Set only as the last step of Start. getReady lets other components wait for full setup.
	/// </summary>
	bool isReady;
	public bool getReady(){return isReady;}
	
	protected AssetBundleDownlader abd;
	private Dictionary<string, TextAsset> dctGacha;
	/// <summary>
	/// Columns used here: 2 is the category ("doods5" for the multi slot, and its last character is
	/// the tab number), 3 is the image name, 4 the display name, 5 the rarity frame, 7 the item
	/// number and 10 the action flag.
	/// </summary>
	private string[,] GachaMaster;

	/// <summary>
	/// Currently selected layout tab, from 1 to 6.
	/// </summary>
	int iNowPos = 1;
	/// <summary>
	/// Computed by chkShitTime or chkShitOnlyTime, consumed by addShit and reset to 0 by setShit.
	/// </summary>
	int iNewShitNum;
	/// <summary>
	/// Number of dropping objects spawned since the last resetShowShitNum. addShit starts spawning
	/// at this index.
	/// </summary>
	int iShowShitNum;
	/// <summary>
	/// x target for a tapped dropping: it flies off to the left or to the right.
	/// </summary>
	float[] shitMoveX = { -500f, 500f };

	/// <summary>
	/// Reloads both data sets from PlayerPrefs for the current iRoomNo. Without saved data the
	/// objects in memory are kept as they are.
	/// </summary>
	public void setInteriorParamData(){
		interiorParamData = getInteriorParam();
		interiorParamHaveData = getInteriorParamHave();
	}
	
	IEnumerator Start() {
		gcGame = this.gameObject.GetComponent<GameMainManager>();
		gcNT = this.gameObject.GetComponent<NtpTimeManager>();
		// Writes first-run defaults to PlayerPrefs so that the reads below always find data.
		setInitParam();
		// Yields once before the current character is read from user data.
		yield return UserDataManager.Data;
		iRoomNo = UserDataManager.Data.getNowChara();
		interiorParamData = getInteriorParam();
		interiorParamHaveData = getInteriorParamHave();
		getShitTime();
		while (!gcGame.getReady()) yield return 0;
		
		getMultiplNum();
		// Arrays get iMultiplNum + 2 entries so item numbers up to iMultiplNum + 1 can index them
		// directly.
		goInteriorMultiple = new GameObject[iMultiplNum + 2]; //複数グッズオブジェクト
		uisLInteriorMultiple = new UISprite[iMultiplNum + 2];
		DragComponentMultiple = new Drag[iMultiplNum + 2]; //ドラッグスクリプト
		goCheckMultiple = new GameObject[iMultiplNum + 2]; //チェックオブジェクト
		bItnteriorSetMultiple = new bool[iMultiplNum + 2];
		iActionEnable = new int[iMultiplNum + 2];

		abd = GetComponent<AssetBundleDownlader>();
		dctGacha = abd.getABAssetDict<TextAsset>("gachacsv");
		GachaMaster = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dctGacha["gacha"], false);

		// Must run before the placement calls below, because they depend on iHamTvNo, iBanyanNo
		// and the other item numbers it sets.
		setItnteriorSetMultipleNo();
		
		//ハムTVのデータ取得
		dctTV = abd.getABAssetDict<TextAsset>("tv");
		TVTextMaster = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dctTV["tv"], false);
		
		initPlacement(); //配置情報のデータを位置に反映する
		initPlacementForMultiple(); //複数配置情報のデータを位置に反映する
		// Tile arrays start with four entries and are grown by switchLayout.
		goGoodsTile = new GameObject[4]; //グッズタイルオブジェクト
		goGoodsBtn = new GameObject[4]; //グッズボタンオブジェクト
		
		isReady = true;
	}

	//ハムTVのメッセージを設定
	public void setHamTvText(){
		// Does nothing unless an entry named "tv" is in the multi-slot list.
		if(!chkSetInterior(interiorParamData["iInterior" + iMultipleNo].Split('*'), "tv"))
			return;

		// Stops any running scroll and pending ad refresh so that two cycles never overlap.
		stopHamTvText();
		cancalNativeReflesh();

		// The integer Random.Range excludes its upper bound, so the last table row is never
		// picked, the same bound the other table loops use.
		int iRandNo = UnityEngine.Random.Range(0, TVTextMaster.GetLength(0) - 1);

		uilTvText = goInteriorMultiple[iHamTvNo].transform.FindChild("Ad/Text").gameObject.GetComponent<UILabel>();
		// Remembers the label's start x so that moveEndHamTv can rewind the scroll.
		fBaseTvTesPosX = uilTvText.gameObject.transform.localPosition.x;
		uilTvText.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(TVTextMaster[iRandNo, 0], '@');
		// Label width is one character cell per character, for example font size 24 with spacing 2
		// and a 10-character message gives 260.
		uilTvText.width = (uilTvText.fontSize + uilTvText.spacingX) * TVTextMaster[iRandNo, 0].Length;
		// The TV's Bg and Ham children are looked up once and then cached.
		if(!goTVBg)
			goTVBg = goInteriorMultiple[iHamTvNo].transform.FindChild("Ad/Bg").gameObject;
		if(!goTVHam)
			goTVHam = goInteriorMultiple[iHamTvNo].transform.FindChild("Ad/Ham").gameObject;

		DebugLogger.Log("bNativeADOn :: "+ bNativeADOn);
		// Ad mode: the ad object is moved under the TV at a fixed offset, the TV collider is
		// turned off, Bg and Ham are hidden, and a refresh is scheduled every iHamTvADRefleshTime
		// seconds.
		if(bNativeADOn){
			gcGame.setNativeAD(true);
			if(!AdsManager.instance.goNendAdNative || AdsManager.instance.goNendAdNative == null){
				AdsManager.instance.goNendAdNative = GameObject.FindGameObjectWithTag("NendNative");
			}
			AdsManager.instance.goNendAdNative.transform.SetParent(goInteriorMultiple[iHamTvNo].transform);
			AdsManager.instance.goNendAdNative.transform.localPosition = new Vector3(49.6f, -125.9f, 0f);
			goInteriorMultiple[iHamTvNo].GetComponent<BoxCollider>().enabled = false;
			Invoke("refleshNativeAD", iHamTvADRefleshTime);
			goTVBg.SetActive(false);
			goTVHam.SetActive(false);
		}else{
			goTVBg.SetActive(true);
			goTVHam.SetActive(true);

			float tvTextPosX = goInteriorMultiple[iHamTvNo].transform.FindChild("Ad/Text").gameObject.transform.localPosition.x;
			// The text scrolls left until its whole width plus 200 has passed. For example, start
			// x 100 and width 400 give a target of -500, a distance of 600 and a duration of 600 /
			// 75 = 8 seconds.
			float toPosition = (tvTextPosX - uilTvText.width - 200);
			float distance = Vector3.Distance(new Vector3(tvTextPosX, 0, 0), new Vector3(toPosition, 0, 0));//よこのきょり
			iTween.MoveTo (uilTvText.gameObject, iTween.Hash (
				"x", toPosition, 
				"easeType", "linear",
				"isLocal", true,
				"time", distance / 75
				,"onComplete","moveEndHamTv"
				,"onCompletetarget",this.gameObject
				));
		}
	}
	
	/// <summary>
	/// Called when a scroll finishes. It rewinds the label, then either retries in 1.5 s while an
	/// overlay, warning, promo, the layout, or an unfinished character check is showing, or ads are
	/// turned off, or it picks the next message or an ad.
	/// </summary>
	public void moveEndHamTv(){
		uilTvText.gameObject.transform.SetLocalPositionX(fBaseTvTesPosX);
		if (gcGame.goOverlay || gcGame.goWarning || gcGame.goShopPromo || gcGame.goLayout || !AdsManager.instance.AdsViewFlg){
			Invoke("setHamTvText", 1.5f);
			return;
		}else{
			if(gcGame.goChara && !gcGame.ccChara.isParaChk){
				Invoke("setHamTvText", 1.5f);
				return;
			}
		}
		int iRand;
		// The integer range gives 0 to 10, so 4 of the 11 values (0 to 3) switch to the ad once
		// the tutorial is over. The ad is hidden again after iHamTvADTime seconds.
		iRand = UnityEngine.Random.Range(0, 11);
		if(iRand <= 3 && gcGame.getTutorialEnd()){
			bNativeADOn = true;
			gcGame.setNativeAD(true);
			if(!AdsManager.instance.goNendAdNative || AdsManager.instance.goNendAdNative == null){
				AdsManager.instance.goNendAdNative = GameObject.FindGameObjectWithTag("NendNative");
			}
			AdsManager.instance.goNendAdNative.transform.SetParent(goInteriorMultiple[iHamTvNo].transform);
			AdsManager.instance.goNendAdNative.transform.localPosition = new Vector3(49.6f, -125.9f, 0f);
			goInteriorMultiple[iHamTvNo].GetComponent<BoxCollider>().enabled = false;
			Invoke("refleshNativeAD", iHamTvADRefleshTime);
			Invoke("hideNatineAD", iHamTvADTime);
			goTVBg.SetActive(false);
			goTVHam.SetActive(false);
		}else{
			// Otherwise the next text message starts after 1.5 s through setHamTvText.
			bNativeADOn = false;
			Invoke("setHamTvText", 1.5f);
		}
	}

	/// <summary>
	/// Reschedules itself every iHamTvADRefleshTime seconds. The chain stops once the TV object is
	/// gone, or when cancalNativeReflesh cancels it.
	/// </summary>
	public void refleshNativeAD(){
		if(!goInteriorMultiple[iHamTvNo])
			return;
		AdsManager.instance.NendAdNative_Reflesh();
		AdsManager.instance.goNendAdNative.transform.SetParent(goInteriorMultiple[iHamTvNo].transform);
		AdsManager.instance.goNendAdNative.transform.localPosition = new Vector3(49.6f, -125.9f, 0f);
		Invoke("refleshNativeAD", iHamTvADRefleshTime);
	}

	public void stopHamTvText(){
		if(uilTvText)
			iTween.Stop(uilTvText.gameObject);
	}
	public void cancalNativeReflesh(){
		if(IsInvoking("refleshNativeAD")){
			CancelInvoke("refleshNativeAD");
		}
	}
	
	/// <summary>
	/// Ends ad mode. If the TV still exists it turns its collider back on, detaches the ad object
	/// and tells the game manager. Text messages resume after 1.5 s in either case.
	/// </summary>
	public void hideNatineAD(){
		cancalNativeReflesh();
		if(goInteriorMultiple[iHamTvNo]){
			bNativeADOn = false;
			goInteriorMultiple[iHamTvNo].GetComponent<BoxCollider>().enabled = true;
			AdsManager.instance.goNendAdNative.transform.parent = null;
			gcGame.setNativeAD(false);
		}
		Invoke("setHamTvText", 1.5f);
	}
	
	/// <summary>
	/// One pass over the gacha rows. iMulpNo counts the "doods5" rows seen so far, including the
	/// current one, so iActionEnable[k] receives the item number of the k-th multi row whose column
	/// 10 is "1". Column 7 goes through int.Parse, so a non-numeric value there throws.
	/// </summary>
	public void setItnteriorSetMultipleNo(){
		int iMulpNo = 0;
		iActionEnable = new int[iMultiplNum + 2];
		for (int i = 0; i < GachaMaster.GetLength(0) - 1; i++) {
			if(GachaMaster[i, 2] == "doods5"){
				iMulpNo++;
			}
			if(GachaMaster[i, 3] == "macaroon"){
				iMacaroonNo = int.Parse(GachaMaster[i, 7]);
			}else if(GachaMaster[i, 3] == "tv"){
				iHamTvNo = int.Parse(GachaMaster[i, 7]);
			}else if(GachaMaster[i, 3] == "sunflower"){
				iSunflowerNo = int.Parse(GachaMaster[i, 7]);
			}else if(GachaMaster[i, 3] == "mag"){
				iMagNo = int.Parse(GachaMaster[i, 7]);
			}else if(GachaMaster[i, 3] == "banyan"){
				iBanyanNo = int.Parse(GachaMaster[i, 7]);
			}else if(GachaMaster[i, 3] == "ivy"){
				iIvyNo = int.Parse(GachaMaster[i, 7]);
			}else if(GachaMaster[i, 3] == "beardoll1"){
				iBeardoll1No = int.Parse(GachaMaster[i, 7]);
			}else if(GachaMaster[i, 3] == "beardoll2"){
				iBeardoll2No = int.Parse(GachaMaster[i, 7]);
			}else if(GachaMaster[i, 3] == "cafe table"){
				iCafeTableNo = int.Parse(GachaMaster[i, 7]);
			}else if(GachaMaster[i, 3] == "kinoko"){
				iKinokoNo = int.Parse(GachaMaster[i, 7]);
			}else if(GachaMaster[i, 3] == "kinoko2"){
				ikinoko2No = int.Parse(GachaMaster[i, 7]);
			}else if(GachaMaster[i, 3] == "bike"){
				iBikeNo = int.Parse(GachaMaster[i, 7]);
			}else if(GachaMaster[i, 3] == "lowtable"){
				iLowtableNo = int.Parse(GachaMaster[i, 7]);
			}else if(GachaMaster[i, 3] == "paperenclosed"){
				iPaperenclosedNo = int.Parse(GachaMaster[i, 7]);
			}else if(GachaMaster[i, 3] == "comp"){
				iCompNo = int.Parse(GachaMaster[i, 7]);
				// The "comp" and "comp2" rows also set the bonus item numbers.
				iBonusItem1 = iCompNo;
			}else if(GachaMaster[i, 3] == "comp2"){
				iComp2No = int.Parse(GachaMaster[i, 7]);
				iBonusItem2 = iComp2No;
			}
			if(GachaMaster[i, 10] == "1"){
				iActionEnable[iMulpNo] = int.Parse(GachaMaster[i, 7]);
			}
		}
	}

	//表示させるキャラの部屋
	public void setRoomNo(int No)
	{
		// setInitParam writes defaults for the new room if it has none, but it does not reload
		// interiorParamData.
		iRoomNo = No;
		setInitParam();
	}
	
	private void getShitTime(){
				
		if(PlayerPrefs.HasKey("shitTime") ){
			// shitTimeが取得できる場合はこの処理が行われます
			shitTime = new string[5];
			// The saved string is split on '@', so the array length follows the number of saved
			// entries, not 5.
			shitTime = PlayerPrefs.GetString("shitTime").Split('@');
		}
		
	}
	
	/// <summary>
	/// Joins the entries with '@' and skips null entries. A separator is added only before a
	/// non-null entry when Param is already non-empty, so {null, "a", "b"} saves "a@b". tapShit
	/// uses this to drop the oldest timestamp.
	/// </summary>
	public void setShitTime(){
		String Param = string.Empty;
		for (int i = 0; i < shitTime.Length; i++) {
			if(i >= 1 && shitTime[i] != null && Param.Length > 0){
				Param += "@";
			}
			Param += shitTime[i];
		}
		PlayerPrefs.SetString("shitTime", Param);
		PlayerPrefs.Save();
		Param = null;
	}
	
	/// <summary>
	/// Appends one timestamp to the saved list, adding '@' only when the list is not empty.
	/// </summary>
	private void setShitTime(string strParam){
		if(PlayerPrefs.GetString("shitTime").Length > 0){
			PlayerPrefs.SetString("shitTime", PlayerPrefs.GetString("shitTime") + "@" + strParam);
		}else{
			PlayerPrefs.SetString("shitTime", strParam);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Stamps the current time into the first iNowShit entries and clears the rest. For example,
	/// iNowShit 2 with five entries saves "t@t" and leaves entries 2 to 4 empty.
	/// </summary>
	public void setShitTimeNowDate(){
		String Param = string.Empty;
		iNowShit = int.Parse(UserDataManager.Data.UserDataArr["iShit" + UserDataManager.Data.getNowChara()]);
		for (int i = 0; i < shitTime.Length; i++) {
			if(i < iNowShit){
				if(i >= 1 && shitTime[i] != null){
					Param += "@";
				}
				shitTime[i] = gcNT.Date.ToBinary().ToString();
				Param += shitTime[i];
			}else{
				shitTime[i] = string.Empty;
			}
		}
		PlayerPrefs.SetString("shitTime", Param);
		PlayerPrefs.Save();
	}
	
	public int getMultiplNum(){
		// The loop stops one row before the table length, the same bound as the other table scans.
		for (int i = 0; i < TextChange.Instance.getTextArrLength(gcGame.iGachaTextNo, 0) - 1; i++) {
			if(TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 2) == "doods5"){
				iMultiplNum++;
			}
		}
		return iMultiplNum;
	}
	
	/// <summary>
	/// Maps an item number to its image name among the "doods5" rows, or returns an empty string
	/// when there is no match. getMultiplNo does the reverse, and callers pass its result to
	/// int.Parse, so an unknown name throws FormatException.
	/// </summary>
	public string getMultiplImageName(int goodsNo){
		for (int i = 0; i < TextChange.Instance.getTextArrLength(gcGame.iGachaTextNo, 0) - 1; i++) {
			if(TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 2) == "doods5" && goodsNo.ToString() == TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 7)){
				return TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 3);
			}
		}
		return string.Empty;
	}
	
	public string getMultiplNo(string imageName){
		for (int i = 0; i < TextChange.Instance.getTextArrLength(gcGame.iGachaTextNo, 0) - 1; i++) {
			if(TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 2) == "doods5" && imageName == TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 3)){
				return TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 7);
			}
		}
		return string.Empty;
	}
	
	public bool getSaveExec(){
		return bSaveExec;
	}
	
	public void setSaveExec(bool OnOff){
		bSaveExec = OnOff;
	}

	/// <summary>
	/// Turns the particle children of the multi items at indices iMultiplNum - 1 and iMultiplNum on
	/// or off. It also hides the native ad while bOnOff is false and reattaches it when ad mode is
	/// active.
	/// </summary>
	public void onOffTrophy(bool bOnOff){
		if(goInteriorMultiple[iMultiplNum - 1])
			goInteriorMultiple[iMultiplNum - 1].transform.FindChild("ParticleKira").gameObject.SetActive(bOnOff);
		if(goInteriorMultiple[iMultiplNum])
			goInteriorMultiple[iMultiplNum].transform.FindChild("Particle2").gameObject.SetActive(bOnOff);

		if(goInteriorMultiple[iHamTvNo]){
			if(!bOnOff){
				gcGame.setNativeAD(false);
			}else if(bNativeADOn){
				gcGame.setNativeAD(true);
				if((!AdsManager.instance.goNendAdNative || AdsManager.instance.goNendAdNative == null)){
					AdsManager.instance.goNendAdNative = GameObject.FindGameObjectWithTag("NendNative");
				}
				AdsManager.instance.goNendAdNative.transform.SetParent(goInteriorMultiple[iHamTvNo].transform);
				AdsManager.instance.goNendAdNative.transform.localPosition = new Vector3(49.6f, -125.9f, 0f);
				goInteriorMultiple[iHamTvNo].GetComponent<BoxCollider>().enabled = false;
				Invoke("refleshNativeAD", iHamTvADRefleshTime);
			}
		}
	}
	
	//配置情報のデータを位置に反映する
	public void initPlacement(){
		bItnteriorSet = new bool[6]; //Bool配列(グッズ設定状況)
		float x = 0;
		float y = 0;
		string objNo = "1";
		// Cleared here and set again only if this pass restarts the background music.
		bBGMOn = false;
		for (int i = 0; i < goInterior.Length; i++) {
			if(i == 0){
				bItnteriorSet[0] = true;
				getSetInteriorInfo(i + 1,ref objNo, ref x, ref y);
				
				DebugLogger.Log("objNo :: "+ objNo);
				goInterior[i] = MyLibrary.MyMethod.setInstantiate("Layout/Interior1/Bg" + objNo);
				MyLibrary.MyMethod.setParrent(ref goInterior[i], ref gcGame.goPanel1, Vector3.one, Vector3.zero, "None");
				goInterior[i].name = "Interior" + (i + 1);
				if(UserDataManager.Data.isBGMChange() && gcGame.getTitleShow()){
					AudioController.StopMusic();
					AudioController.PlayMusic(getBgSoundName(), 1f, 0f, 0f);
					bBGMOn = true;
				}
				
				// The waterer position "x@y" is parsed as integers.
				string[] strWater = interiorParamData["Waterer"].Split('@');
				goInterior[6] = MyLibrary.MyMethod.setInstantiate("Layout/Interior1/Waterer");
				MyLibrary.MyMethod.setParrent(ref goInterior[6], ref gcGame.goPanel3, Vector3.one,
					new Vector3(int.Parse(strWater[0]), int.Parse(strWater[1]),0 ), "Under");
				uisLInterior[6] = goInterior[6].GetComponent<UISprite>();
				// The waterer sprite follows the background theme: background 2 gives
				// "doods6_wood".
				uisLInterior[6].spriteName = "doods6_" + getSpriteName(int.Parse(objNo));
				DragComponent[6] = goInterior[6].GetComponent<Drag>();
				setDragComponent(6);
			}else if(i + 1 != iMultipleNo){
				if(i >= 1 && i <= 5){
					if(interiorParamData["iInterior" + (i + 1)] != "0"){
						bItnteriorSet[i] = true;
						getSetInteriorInfo(i + 1,ref objNo, ref x, ref y);
						// A slot removed in the layout stores "0@x@y", which getSetInteriorInfo
						// turns into objNo "0", so that slot stays empty.
						if(objNo == "0"){
							bItnteriorSet[i] = false;
						}else{
							// An item in slot 2 enables the second floor and adds the ladder
							// collider.
							if(i == 1){
								is2ndFloorSetting = true;
								goRadderCollier = MyLibrary.MyMethod.setInstantiate("Layout/RadderCollier");
								MyLibrary.MyMethod.setParrent(ref goRadderCollier, ref gcGame.goPanel3, Vector3.one, Vector3.zero, "None");
								goRadderCollier.name = "RadderCollier";
							}
							// Each toilet item has its own prefab Item<N>, while the other slots
							// share Item1 and only change sprites.
							if(i == 5){
								UnityEngine.Object.Destroy(goInterior[i]);
								goInterior[i] = null;
								goInterior[i] = MyLibrary.MyMethod.setInstantiate("Layout/Interior" + (i+1) + "/Item" + int.Parse(objNo));
								MyLibrary.MyMethod.setParrent(ref goInterior[i], ref gcGame.goPanel3, Vector3.one, new Vector3(x, y, 0), "None");
								goInterior[i].name = "Interior" + (i + 1);
								uisLInterior[i] = goInterior[i].GetComponent<UISprite>();
							}else{
								goInterior[i] = MyLibrary.MyMethod.setInstantiate("Layout/Interior" + (i+1) + "/Item1");
								MyLibrary.MyMethod.setParrent(ref goInterior[i], ref gcGame.goPanel3, Vector3.one, new Vector3(x, y, 0), "None");
								goInterior[i].name = "Interior" + (i + 1);
								// Slot 4 has separate Body and Table sprites with suffixes "2" and
								// "1". Item 4 also resizes the table to 334x346 and lifts it to y
								// = 168.
								if(i == 3){
									uisLInterior[i] = goInterior[i].transform.FindChild("Body").gameObject.GetComponent<UISprite>();
									uisTable = goInterior[i].transform.FindChild("Table").gameObject.GetComponent<UISprite>();
									uisLInterior[i].spriteName = "doods" + (i + 1) + "_" + getSpriteName(int.Parse(objNo)) + "2";
									uisTable.spriteName = "doods" + (i + 1) + "_" + getSpriteName(int.Parse(objNo)) + "1";
									goInterior[i].GetComponent<UISprite>().spriteName = "doods" + (i + 1) + "_" + getSpriteName(int.Parse(objNo)) + "2";
									
									if(objNo == "4"){
										uisTable.width = 334;
										uisTable.height = 346;
										uisTable.gameObject.transform.SetLocalPositionY(168f);
									}
								}else{
									uisLInterior[i] = goInterior[i].GetComponent<UISprite>();
									uisLInterior[i].spriteName = "doods" + (i + 1) + "_" + getSpriteName(int.Parse(objNo));
								}
								// Before the tutorial ends, the items in slots 3 and 4 are hidden.
								if(!gcGame.getTutorialEnd()){
									if(i == 2 || i == 3){
										goInterior[i].SetActive(false);
									}
								}
							}
							// Only indices 2 and up get drag limits, so the background and slot 2
							// cannot be dragged.
							if(i >= 2){
								DragComponent[i] = goInterior[i].GetComponent<Drag>();
								setDragComponent(i);
							}
						}
					}
				}
			}
		}
		// chkShitTime runs first so that setShit spawns the updated dropping count.
		chkShitTime(false);
		setShit();
	}
	
	/// <summary>
	/// Sets a Drag component's slot number and floor limits. For a multi item, index is iMultipleNo
	/// - 1 and the limits come from the item number, so item 13 gets floorYMax 120 and a
	/// second-floor minimum of 540. A single item gets floorYMaxArr[index] and 0.
	/// </summary>
	private void setDragComponent(int index, int iObjNo = 0){
		if(index + 1== iMultipleNo){
			DragComponentMultiple[iObjNo].interiorNo = index + 1;
			DragComponentMultiple[iObjNo].floorYMax = floorMinMultiArr[iObjNo];
			DragComponentMultiple[iObjNo].floor2ndYMinMulti = floor2ndYMinMultiArr[iObjNo];
			DragComponentMultiple[iObjNo].objNo = iObjNo;
		}else{
			DragComponent[index].interiorNo = index + 1;
			DragComponent[index].floorYMax = floorYMaxArr[index];
			DragComponent[index].floor2ndYMinMulti = 0f;
		}
	}
	
	/// <summary>
	/// Theme suffix for items 1 to 4. Any other number gives an empty suffix, which leaves names
	/// such as "doods3_".
	/// </summary>
	private string getSpriteName(int iGoodsNo){
		string Param = string.Empty;
		switch (iGoodsNo){
			case 1:
				Param = "standard";
				break;
			case 2:
				Param = "wood";
				break;
			case 3:
				Param = "street";
				break;
			case 4:
				Param = "japan";
				break;
		}
		return Param;
	}
	/// <summary>
	/// Toilet suffix for items 1 to 4, or an empty string for any other number.
	/// </summary>
	private string getToiletSpriteName(int iGoodsNo){
		string Param = string.Empty;
		switch (iGoodsNo){
			case 1:
				Param = "blue";
				break;
			case 2:
				Param = "woody";
				break;
			case 3:
				Param = "black";
				break;
			case 4:
				Param = "hotspring";
				break;
		}
		return Param;
	}
	
	//配置情報のデータを位置に反映する
	public void initPlacementForMultiple(){
		bItnteriorSetMultiple = new bool[iMultiplNum + 2]; //Bool配列(グッズ設定状況)
		for (int i = 1; i <= iMultiplNum; i++) {
			bItnteriorSetMultiple[i] = false;
		}
		string[] multipleSplit =  interiorParamData["iInterior" + iMultipleNo].Split('*');
		float x = 0;
		float y = 0;
		string objNo = "1";
		// With an empty list nothing is spawned, and setHamTvText then returns at its "tv" check.
		if(interiorParamData["iInterior" + iMultipleNo].Length > 0){
			objNo = string.Empty;
			for (int i = 0; i < multipleSplit.Length; i++) {
				string[] param = multipleSplit[i].Split('@');
				for (int j = 0; j < param.Length; j++) {
					if(param[0] == string.Empty)
						continue;
					objNo = param[0];
                    int iObjNo = int.Parse(getMultiplNo(objNo));
                    x = float.Parse(param[1]);
                    y = float.Parse(param[2]);
					bItnteriorSetMultiple[iObjNo] = true;
					
					DebugLogger.Log("iObjNo :: "+ iObjNo);
					goInteriorMultiple[iObjNo] = MyLibrary.MyMethod.setInstantiate("Layout/Interior" + iMultipleNo + "/" + objNo);
					MyLibrary.MyMethod.setParrent(ref goInteriorMultiple[iObjNo], ref gcGame.goPanel3, Vector3.one, new Vector3(x, y, 0), "None");
					goInteriorMultiple[iObjNo].name = "InteriorItem" + iMultipleNo.ToString() + "_" + objNo;
					uisLInteriorMultiple[iObjNo] = goInteriorMultiple[iObjNo].GetComponent<UISprite>();
					
					if(iObjNo == iBanyanNo){
						//イン
						if(!PlayerPrefs.HasKey("nextCoinGetTime")){
							nextCoinGetTime = gcNT.Date;
							PlayerPrefs.SetString("nextCoinGetTime", nextCoinGetTime.ToBinary().ToString());
						}else{
							nextCoinGetTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("nextCoinGetTime")));
						}
					}
					
					if(iObjNo == iHamTvNo){
						//イン
						if(!PlayerPrefs.HasKey("nextTVCoinGetTime")){
							nextTVCoinGetTime = gcNT.Date;
							PlayerPrefs.SetString("nextTVCoinGetTime", nextTVCoinGetTime.ToBinary().ToString());
						}else{
							nextTVCoinGetTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("nextTVCoinGetTime")));
						}
					}
					DragComponentMultiple[iObjNo] = goInteriorMultiple[iObjNo].GetComponent<Drag>();
					setDragComponent(iMultipleNo - 1, iObjNo);
					// Breaks the inner loop after its first pass, so each entry is processed once.
					break;
				}
			}
		}
		setHamTvText();
	}
	
	/// <summary>
	/// Returns true if any '@'-separated entry in paramStr starts with objNo. The guard checks that
	/// the stored multi list is non-empty, whatever array is passed in.
	/// </summary>
	private bool chkSetInterior(string[] paramStr, string objNo){
		if(interiorParamData["iInterior" + iMultipleNo].Length > 0){
			for (int i = 0; i < paramStr.Length; i++) {
				string[] str = paramStr[i].Split('@');
				if(str[0] == objNo){
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// "3@-175@220" gives objNo "3", x -175 and y 220. A bare "1" gives "1" at 0,0. A missing key
	/// gives an empty objNo, because the indexer returns an empty string.
	/// </summary>
	public void getSetInteriorInfo(int index, ref string objNo, ref float xPos, ref float yPos){
		string[] objParam =  interiorParamData["iInterior" + index.ToString()].Split('@');
		if(objParam.Length > 1){
			objNo = objParam[0];
			xPos = float.Parse(objParam[1]);
			yPos = float.Parse(objParam[2]);
		}else{
			objNo = interiorParamData["iInterior" + index.ToString()];
			xPos = 0;
			yPos = 0;
		}
	}
	public string getSetInterior(int index){
		string[] objParam =  interiorParamData["iInterior" + index.ToString()].Split('@');
		if(objParam.Length > 1){
			return objParam[0];
		}else{
			return interiorParamData["iInterior" + index.ToString()];
		}
	}
	/// <summary>
	/// Exact match against the owned entries: "1@3" contains "3" but not "13".
	/// </summary>
	public bool chkInteriorHaving(int index, string interiorNo){
		string[] objHaving =  interiorParamHaveData["iInterior" + index.ToString()].Split('@');
		for (int i = 0; i < objHaving.Length; i++) {
			if(objHaving[i] == interiorNo){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Counts owned entries over slots 1 to 6. The default "0" placeholder in slot 2 is subtracted,
	/// so the defaults total 1+0+1+1+2+1 = 6. An empty slot still counts 1, because Split returns
	/// one element.
	/// </summary>
	public int getHaveInteriotNum(){
		string[] paramSplit;
		int iRtn = 0;
		//グッズ数
		for (int i = 1; i <= 6; i++) {
			paramSplit = interiorParamHaveData["iInterior" + i.ToString()].Split('@');
			iRtn+=paramSplit.Length;
			if(i == 2){
				if(paramSplit[0]=="0"){
					iRtn--;
				}
			}
		}
		return iRtn;
	}
	/// <summary>
	/// Parses the first field, so an empty slot throws.
	/// </summary>
	public int getGoodsNo(int interiorNo){
		string[] objParam =  interiorParamData["iInterior" + interiorNo.ToString()].Split('@');
		return int.Parse(objParam[0]);
	}
	
	/// <summary>
	/// First-run defaults. Placement is stored per room, while ownership uses one key shared by
	/// every room.
	/// </summary>
	public void setInitParam(){
		if(!PlayerPrefs.HasKey("sinteriorParam_" + iRoomNo)){
			interiorParamData = new interiorParam();
			interiorParamData["iInterior1"] = "1";
			interiorParamData["iInterior2"] = "0";
			interiorParamData["iInterior3"] = "1@-175@220";	
			interiorParamData["iInterior4"] = "1@140@220";	
			interiorParamData["iInterior5"] = "*macaroon@0@-25*tv@-215@-148";
			interiorParamData["iInterior6"] = "1@205@-175";
			interiorParamData["Waterer"] = "285@45";
			setInteriorParam();
		}
		if(!PlayerPrefs.HasKey("sinteriorParamHave")){
			interiorParamHaveData = new interiorParam();
			interiorParamHaveData["iInterior1"] = "1";
			interiorParamHaveData["iInterior2"] = "0";
			interiorParamHaveData["iInterior3"] = "1";	
			interiorParamHaveData["iInterior4"] = "1";	
			interiorParamHaveData["iInterior5"] = "macaroon@tv";
			interiorParamHaveData["iInterior6"] = "1";
			setInteriorParamHaveData();
		}
	}

	public string getInteriorParamString(int iRoomNo){
		return PlayerPrefs.GetString("sinteriorParam_" + iRoomNo);
	}
	public string getInteriorParamHaveString(){
		return PlayerPrefs.GetString("sinteriorParamHave");
	}
	
	/// <summary>
	/// Changes memory only unless bUpdate is true. In that case the whole room is saved at once.
	/// </summary>
	public void setInteriorParam(string interiorNo, string SetNo, bool bUpdate = false){
		interiorParamData["iInterior" + interiorNo] = SetNo;
		if(bUpdate){
			setInteriorParam();
		}
	}
	
	/// <summary>
	/// Writes "key$value" pairs joined by ';', for example "iInterior1$1;iInterior2$0;...". Values
	/// may contain '@' and '*' but must not contain ';' or '$'.
	/// </summary>
	public void setInteriorParam(){

		var serialized = string.Join(
						";",
                      	interiorParamData.paramerters
							.Select(p => string.Format("{0}${1}", p.Key, p.Value.ToString()))
							.ToArray()
						);
		PlayerPrefs.SetString("sinteriorParam_" + iRoomNo, serialized);
		PlayerPrefs.Save();
		
		return;
	}

	/// <summary>
	/// Refills the existing object and returns it. A saved pair without '$' makes p[1] throw, and
	/// duplicate keys make ToDictionary throw.
	/// </summary>
	public interiorParam getInteriorParam(){
	
		string ListData = PlayerPrefs.GetString("sinteriorParam_" + iRoomNo);
		if(ListData.Length > 0){
			interiorParamData.paramerters = ListData
											.Split(';')
											.Select(s => s.Split('$'))
											.ToDictionary(p => p[0], p => p[1]);
		}
		return interiorParamData;
	}
	
	/// <summary>
	/// Appends SetNo with '@' without checking for duplicates, so adding the same number twice
	/// stores it twice.
	/// </summary>
	public void setInteriorParamHaveData(string interiorNo, string SetNo, bool bUpdate = false){
		if(interiorParamHaveData["iInterior" + interiorNo].Length > 0){
			interiorParamHaveData["iInterior" + interiorNo] = interiorParamHaveData["iInterior" + interiorNo] + "@" + SetNo;
		}else{
			interiorParamHaveData["iInterior" + interiorNo] = SetNo;
		}
		if(bUpdate){
			setInteriorParamHaveData();
		}
	}
	
	public void setInteriorParamHaveData(){
		
		var serialized = string.Join(
			";",
		  	interiorParamHaveData.paramerters
				.Select(p => string.Format("{0}${1}", p.Key, p.Value.ToString()))
				.ToArray()
			);
		PlayerPrefs.SetString("sinteriorParamHave", serialized);
		PlayerPrefs.Save();
		
		return;
	}

	public interiorParam getInteriorParamHave(){

		string ListData = PlayerPrefs.GetString("sinteriorParamHave");
		if(ListData.Length > 0){
			interiorParamHaveData.paramerters = ListData
											.Split(';')
											.Select(s => s.Split('$'))
											.ToDictionary(p => p[0], p => p[1]);
		}
		return interiorParamHaveData;
	}

	
	//グッズ配置レイアウトの表示
	public void setObj(){
		if(!gcGame.goLayoutTitle)
			gcGame.goLayoutTitle = gcGame.goLayout.transform.FindChild("Title").gameObject;
		
		if(!goFotter)
			goFotter = gcGame.goLayout.transform.FindChild("Fotter").gameObject;
		if(!goReturnBtn)
			goReturnBtn = gcGame.goLayout.transform.FindChild("ReturnBtn").gameObject;
		if(!goSwipeBg)
			goSwipeBg = goFotter.transform.FindChild("Bg").gameObject;
	}
	bool isMoving;
	/// <summary>
	/// "1" slides the title to y 1028 and the footer to -600 over 0.7 s, then raises the return
	/// button, disables the layout collider and turns off autosave. Any other value reverses this.
	/// isMoving blocks re-entry until 1 s after the last tween starts.
	/// </summary>
	IEnumerator moveLayoutUI(string[] strArg){
		setObj();
		if (isMoving) yield break;
		isMoving = true;
		if(strArg[0] == "1"){
			gcGame.onOffBanner(false);
			iTween.MoveTo (gcGame.goLayoutTitle, iTween.Hash (
				"y", 1028, 
				"easeType", "linear",
				"isLocal", true,
				"time", 0.7f
				));
			iTween.MoveTo (goFotter, iTween.Hash (
				"y", -600, 
				"easeType", "linear",
				"isLocal", true,
				"time", 0.7f
				));
			
			yield return new WaitForSeconds(0.7f);
			iTween.MoveTo (goReturnBtn, iTween.Hash (
				"y", -450, 
				"easeType", "linear",
				"isLocal", true,
				"time", 0.5f
				));
			gcGame.goLayout.GetComponent<BoxCollider>().enabled = false;
			setSaveExec(false);
		}else{
			gcGame.onOffBanner(true);
			iTween.MoveTo (goReturnBtn, iTween.Hash (
				"y", -600, 
				"easeType", "linear",
				"isLocal", true,
				"time", 0.5f
				));
			yield return new WaitForSeconds(0.5f);
			iTween.MoveTo (gcGame.goLayoutTitle, iTween.Hash (
				"y", 568, 
				"easeType", "linear",
				"isLocal", true,
				"time", 0.7f
				));
			
			iTween.MoveTo (goFotter, iTween.Hash (
				"y", -140, 
				"easeType", "linear",
				"isLocal", true,
				"time", 0.7f
				));
			gcGame.goLayout.GetComponent<BoxCollider>().enabled = true;
		}
		
		yield return new WaitForSeconds(1f);
		isMoving = false;
	}
	
	//配置一覧パネルの表示
	public void switchLayout(string[] strArg){
		if(!gcGame.goLayout)
			return;

		// Reallocated on every call, so the button lookup below always runs.
		uisLayoutBtn = new UISprite[7];
		setObj();
		if(!uisLayoutBtn[1]){
			for (int i = 1; i <= 6; i++) {
				uisLayoutBtn[i] = goFotter.transform.FindChild("LayoutBtns/Btn" + i.ToString()).gameObject.GetComponent<UISprite>();
			}
		}
		int iNo = int.Parse(strArg[0]);
		// Tapping the tab already shown does nothing, except for tab 1, which always rebuilds.
		// After resetLayout, bResetFlg allows one rebuild.
		if(iNowPos == iNo && iNowPos != 1 && !bResetFlg)
			return;
		bResetFlg = false;
		uisLayoutBtn[iNowPos].spriteName = "button_goods" + iNowPos + "_2";
		uisLayoutBtn[iNowPos].height = 80;
		uisLayoutBtn[iNowPos].enabled = false;
		uisLayoutBtn[iNowPos].enabled = true;
		iNowPos = iNo;
		uisLayoutBtn[iNowPos].spriteName = "button_goods" + strArg[0] + "_1";
		uisLayoutBtn[iNowPos].height = 108;
		
		if(goBack){
			if(goCheck){
				// The check mark may sit under a tile inside goBack, so it is moved back to the
				// footer before goBack is destroyed.
				goCheck.transform.parent = goFotter.transform;
				goCheck.SetActive(false);
			}
			UnityEngine.Object.Destroy(goBack);
			goBack = null;
		}
		goBack = MyLibrary.MyMethod.setInstantiate("Layout/Back");
		MyLibrary.MyMethod.setParrent(ref goBack, ref goFotter, Vector3.one, goBack.transform.localPosition, "None");
		
		
		if(!goCheck)
			goCheck = goFotter.transform.FindChild("Check").gameObject;
		
		int iChildren = goBack.transform.FindChild("GoodsBtns").gameObject.transform.childCount;
		string[] interiorParam = interiorParamHaveData["iInterior" + strArg[0]].Split('@');
		GameObject goGoodsBtnRes = Resources.Load("Layout/GoodsBtn") as GameObject;
        GameObject goGoodsTitleRes = Resources.Load("Layout/GoodsTile") as GameObject;
		
		float fX = 0;
		float fY = 0;
		string objNo = "1";
		int iIndex = 0;
		if(iNowPos != 5)
			getSetInteriorInfo(iNo, ref objNo, ref fX, ref fY);
		DebugLogger.Log("objNo :: "+ objNo);
		// Clears the old tiles only when the first entry exists.
		if(goGoodsTile[iIndex]){
			for (int i = 0; i < goGoodsTile.Length; i++) {
				UnityEngine.Object.Destroy(goGoodsTile[i]);
				goGoodsTile[i] = null;
			}
		}
		
		if(goGoodsBtn[iIndex]){
			for (int i = 0; i < goGoodsBtn.Length; i++) {
				UnityEngine.Object.Destroy(goGoodsBtn[i]);
				goGoodsBtn[i] = null;
			}
		}
		
		Resources.UnloadUnusedAssets();
		for (int i = 0; i < TextChange.Instance.getTextArrLength(gcGame.iGachaTextNo, 0) - 1; i++) {
			// Grows both arrays by one when the next tile would not fit.
			if(iIndex >= goGoodsTile.Length){
				System.Array.Resize(ref goGoodsTile, goGoodsTile.Length + 1);
				System.Array.Resize(ref goGoodsBtn, goGoodsBtn.Length + 1);
			}

			string strJudgeThis = TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 2);
			// The tab number is the last character of the category, so "doods5" belongs to tab 5.
			string strBtnNo = strJudgeThis.Substring(strJudgeThis.Length - 1, 1);
			
			if(strArg[0] == strBtnNo){
				DebugLogger.Log("index :: "+ iIndex);
				goGoodsTile[iIndex] = Instantiate(goGoodsTitleRes) as GameObject;
				goGoodsTile[iIndex].transform.parent = goBack.transform.FindChild("GoodsBtns").gameObject.transform;
				// Tiles are laid out 200 units apart, at x = 0, 200, 400 and so on.
				goGoodsTile[iIndex].transform.localPosition = new Vector3(200 * iIndex, 0f, 0f);
				goGoodsTile[iIndex].SetActive(true);
				goGoodsTile[iIndex].transform.localScale = new Vector3(1f, 1f, 1f);
				goGoodsTile[iIndex].GetComponent<UISprite>().spriteName = "rare_frame" + 
					TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 5);
				
				goGoodsBtn[iIndex] = Instantiate(goGoodsBtnRes) as GameObject;
				goGoodsBtn[iIndex].transform.parent = goGoodsTile[iIndex].transform;
				goGoodsBtn[iIndex].transform.localPosition = new Vector3(100, -75, 0);
				goGoodsBtn[iIndex].SetActive(true);
				goGoodsBtn[iIndex].transform.localScale = new Vector3(1f, 1f, 1f);
				goGoodsBtn[iIndex].GetComponent<UISprite>().spriteName = "button_" + TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 2) + "_" + 
				TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 3);
				
				BtnMng btnParam = goGoodsBtn[iIndex].GetComponent<BtnMng>();
				
				if(TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 3) == "comp"){
					goCompMark2 = MyLibrary.MyMethod.setInstantiate("Layout/CompMark2");
					MyLibrary.MyMethod.setParrent(ref goCompMark2, ref goGoodsTile[iIndex], Vector3.one, new Vector3(42f, -12f), "Under");
				}else if(TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 3) == "comp2"){
					goCompMark1 = MyLibrary.MyMethod.setInstantiate("Layout/CompMark1");
					MyLibrary.MyMethod.setParrent(ref goCompMark1, ref goGoodsTile[iIndex], Vector3.one, new Vector3(42f, -12f), "Under");
				}
				
				// Tabs 2 to 4 and 6 swap a single item, the multi tab toggles items by image name,
				// and tab 1 switches the background by item number.
				if(strArg[0] != "1" && strArg[0] != iMultipleNo.ToString()){
					btnParam.strFuncName = "switchItem";
					btnParam.strArrArg = new string [] { strBtnNo,TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 7)};
				}else if(strArg[0] == iMultipleNo.ToString()){
					btnParam.strFuncName = "switchItemForMultiple";

					btnParam.strArrArg = new string [] { strBtnNo,TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 3)};
				}else{
					btnParam.strFuncName = "switchBg";
					btnParam.strArrArg[0] = TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 7);
				}
				goGoodsBtn[iIndex].transform.FindChild("Info/Name").gameObject.GetComponent<UILabel>().text =
				TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 4);
				goGoodsBtn[iIndex].transform.FindChild("Info/Rare").gameObject.GetComponent<UISprite>().spriteName =
				"rare_frame" + TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 5) + "_rare";
				if(iNo == iMultipleNo){
					string[] paramSplit =  interiorParamData["iInterior" + iMultipleNo].Split('*');
					if(chkSetInterior(paramSplit, TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 3))){
						// Check marks here are indexed by tile position plus one.
						goCheckMultiple[iIndex+1] = Instantiate(goCheck) as GameObject;
						goCheckMultiple[iIndex+1].transform.parent = goGoodsTile[iIndex].transform;
						goCheckMultiple[iIndex+1].transform.localPosition = new Vector3(165, -25, 0);
						goCheckMultiple[iIndex+1].SetActive(true);
						goCheckMultiple[iIndex+1].transform.localScale = new Vector3(1f, 1f, 1f);
					}
					if(!chkInteriorHaving(int.Parse(strBtnNo), TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 3))){
						goGoodsBtn[iIndex].GetComponent<UISprite>().color = new Color32(255,255,255,128);
						goGoodsTile[iIndex].GetComponent<UISprite>().color = new Color32(255,255,255,128);
					}
				}else{
					if(!chkInteriorHaving(int.Parse(strBtnNo), TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 7))){
						goGoodsBtn[iIndex].GetComponent<UISprite>().color = new Color32(255,255,255,128);
						goGoodsTile[iIndex].GetComponent<UISprite>().color = new Color32(255,255,255,128);
					}
					
					// Marks the tile of the item currently placed in this single slot.
					if(TextChange.Instance.getTextDetail(gcGame.iGachaTextNo, i, 7) == objNo){
						goCheck.transform.parent = goGoodsTile[iIndex].transform;
						goCheck.transform.localPosition = new Vector3(165, -25, 0);
						goCheck.SetActive(false);
						goCheck.SetActive(true);
					}
				}
				iIndex++;
			}
		}
		goGoodsTitleRes = null;
		goGoodsBtnRes = null;
	}
	
	/// <summary>
	/// Background 1 to 4 maps to a layout BGM name. Any other number gives an empty string.
	/// </summary>
	public string getBgSoundName(){
		int iBgNo = int.Parse(interiorParamData["iInterior1"]);
		DebugLogger.Log("iBgNo :: "+ iBgNo);
		string strRtn = string.Empty;
		switch (iBgNo){
			case 1:
				strRtn = "BGM_layout_standard";
				break;
			case 2:
				strRtn = "BGM_layout_wood";
				break;
			case 3:
				strRtn = "BGM_layout_street";
				break;
			case 4:
				strRtn = "BGM_layout_japan";
				break;
		}
		return strRtn;
	}
	
	//Bgの変更
	private void switchBg(string[] strArg){
		if(strArg[0] == interiorParamData["iInterior1"] || !chkInteriorHaving(1,strArg[0]))
			return;
		AudioController.Play("button");
		interiorParamData["iInterior1"] = strArg[0];
		UnityEngine.Object.Destroy(goInterior[0]);
		goInterior[0] = null;
		goInterior[0] = MyLibrary.MyMethod.setInstantiate("Layout/Interior1/Bg" + strArg[0]);
		MyLibrary.MyMethod.setParrent(ref goInterior[0], ref gcGame.goPanel1, Vector3.one, Vector3.zero, "None");
		uisLInterior[6].spriteName = "doods6_" + getSpriteName(int.Parse(strArg[0]));
		
		goCheck.transform.parent = goGoodsTile[int.Parse(strArg[0]) - 1].transform;
		goCheck.transform.localPosition = new Vector3(165, -25, 0);
		goCheck.SetActive(false);
		goCheck.SetActive(true);
		
		goCheck.GetComponent<TweenScale>().ResetToBeginning();
		goCheck.GetComponent<TweenScale>().enabled = true;
		
		if(UserDataManager.Data.isBGMChange()){
			AudioController.StopMusic();
			AudioController.PlayMusic(getBgSoundName(), 1f, 0f, 0f);
		}
	}
	//アイテムの配置（複数アイテム）
	void switchItemForMultiple(string[] strArg){
		int iNo = int.Parse(strArg[0]);
		if(!chkInteriorHaving(iNo, strArg[1]))
			return;
			
		AudioController.Play("button");
		string[] paramSplit =  interiorParamData["iInterior" + strArg[0]].Split('*');
		float x = 0;
		float y = 0;
		string objNo = "1";
		int objNoInt = int.Parse(getMultiplNo(strArg[1]));
		DebugLogger.Log("iObjNo :: "+ objNoInt);
		// A list with at least one entry splits into more than one part, because of the leading
		// '*'.
		if(paramSplit.Length > 1){
			if(interiorParamData["iInterior" + strArg[0]].Length > 0){
				objNo = string.Empty;
				for (int i = 0; i < paramSplit.Length; i++) {
					string[] str = paramSplit[i].Split('@');
					for (int j = 0; j < str.Length; j++) {
						if(str[j] == strArg[1]){
							objNo = str[0];
							x = float.Parse(str[1]);
							y= float.Parse(str[2]);
							break;
						}
					}
				}
				if(objNo == string.Empty){
					// The integer Random.Range gives x from -300 to 299. y is bounded by
					// floorMinMultiArr[objNoInt-1] on this path.
					x = UnityEngine.Random.Range(-300, 300);
					y = UnityEngine.Random.Range(0f, floorMinMultiArr[objNoInt-1]);
					interiorParamData["iInterior" + strArg[0]] += "*" + strArg[1] + "@" + x.ToString() + "@" + y.ToString();
				}
			}
		}else{
			// With an empty list objNo becomes an empty string, so the item is always added, with
			// y from 20 up to floorMinMultiArr[objNoInt].
			objNo = interiorParamData["iInterior" + strArg[0]];
			x =  UnityEngine.Random.Range(-300, 300);
			y = UnityEngine.Random.Range(20f, floorMinMultiArr[objNoInt]);
			interiorParamData["iInterior" + strArg[0]] +=  "*" + strArg[1] + "@" + x.ToString() + "@" + y.ToString();
		}
		
		if(objNo == strArg[1]){
			goCheckMultiple[objNoInt].SetActive(false);
			// Removal relies on x.ToString() and y.ToString() producing the same text that is
			// stored in the list.
			interiorParamData["iInterior" + strArg[0]] = interiorParamData["iInterior" + strArg[0]].Replace(
									"*" + strArg[1] + "@" + x.ToString() + "@" + y.ToString(),string.Empty);
			paramSplit =  interiorParamData["iInterior" + strArg[0]].Split('*');
			
			// The ad object is detached from the TV before the TV is destroyed, so that it is not
			// destroyed with it.
			if(objNoInt == iHamTvNo && goInteriorMultiple[objNoInt] && AdsManager.instance.goNendAdNative && AdsManager.instance.goNendAdNative.transform.parent == goInteriorMultiple[objNoInt].transform){
				AdsManager.instance.goNendAdNative.transform.parent = null;
			}
			UnityEngine.Object.Destroy(goInteriorMultiple[objNoInt]);
			goInteriorMultiple[objNoInt] = null;
			bItnteriorSetMultiple[objNoInt] = false;
			return;
		}
		
		UnityEngine.Object.Destroy(goInteriorMultiple[objNoInt]);
		goInteriorMultiple[objNoInt] = null;
		
		goInteriorMultiple[objNoInt] = MyLibrary.MyMethod.setInstantiate("Layout/Interior" + iNo + "/" + strArg[1]);
		MyLibrary.MyMethod.setParrent(ref goInteriorMultiple[objNoInt], ref gcGame.goPanel3, Vector3.one,  new Vector3(x, y, 0), "None");//
		goInteriorMultiple[objNoInt].name = "InteriorItem" + iNo.ToString() + "_" + strArg[1];
		uisLInteriorMultiple[objNoInt] = goInteriorMultiple[objNoInt].GetComponent<UISprite>();
		bItnteriorSetMultiple[objNoInt] = true;
		
		if(objNoInt == iBanyanNo){
			//イン
			if(!PlayerPrefs.HasKey("nextCoinGetTime")){
				nextCoinGetTime = gcNT.Date;
				PlayerPrefs.SetString("nextCoinGetTime", nextCoinGetTime.ToBinary().ToString());
			}else{
				nextCoinGetTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("nextCoinGetTime")));
			}
		}
		if(objNoInt == iHamTvNo){
			//イン
			if(!PlayerPrefs.HasKey("nextTVCoinGetTime")){
				nextTVCoinGetTime = gcNT.Date;
				PlayerPrefs.SetString("nextTVCoinGetTime", nextTVCoinGetTime.ToBinary().ToString());
			}else{
				nextTVCoinGetTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("nextTVCoinGetTime")));
			}
		}

		DragComponentMultiple[objNoInt] = goInteriorMultiple[objNoInt].GetComponent<Drag>();
		setDragComponent(iMultipleNo - 1, objNoInt);
		// The first placement creates a check mark on tile objNoInt - 1. Later placements reuse it
		// and replay its pop tween.
		if(!goCheckMultiple[objNoInt]){
			goCheckMultiple[objNoInt] = Instantiate(goCheck) as GameObject;
			goCheckMultiple[objNoInt].transform.parent = goGoodsTile[objNoInt-1].transform;
			goCheckMultiple[objNoInt].transform.localPosition = new Vector3(165, -25, 0);
			
			goCheckMultiple[objNoInt].SetActive(false);
			goCheckMultiple[objNoInt].SetActive(true);
			
			goCheckMultiple[objNoInt].GetComponent<TweenScale>().ResetToBeginning();
			goCheckMultiple[objNoInt].GetComponent<TweenScale>().enabled = true;
		}else{
			goCheckMultiple[objNoInt].SetActive(true);
			
			goCheckMultiple[objNoInt].GetComponent<TweenScale>().ResetToBeginning();
			goCheckMultiple[objNoInt].GetComponent<TweenScale>().enabled = true;
		}
	}
	//アイテムの配置（複数アイテム外）
	private void switchItem(string[] strArg){
		int iNo = int.Parse(strArg[0]);
		if(!chkInteriorHaving(iNo, strArg[1]))
			return;
		AudioController.Play("button");
		string[] paramSplit =  interiorParamData["iInterior" + strArg[0]].Split('@');
		float x = 0;
		float y = 0;
		string objNo = "1";
		if(paramSplit.Length > 1){
			objNo = paramSplit[0];
			x = float.Parse(paramSplit[1]);
			y= float.Parse(paramSplit[2]);
			interiorParamData["iInterior" + strArg[0]] = strArg[1] + "@" + x.ToString() + "@" + y.ToString();
		}else{
			objNo = interiorParamData["iInterior" + strArg[0]];
			x = 0;
			y = 0;
			interiorParamData["iInterior" + strArg[0]] = strArg[1];
		}
		
		if(objNo == strArg[1]){
			if(iNo == 6){
				return;
			}
			bItnteriorSet[iNo - 1] = false;
			goCheck.SetActive(false);
			interiorParamData["iInterior" + strArg[0]] = "0" + "@" + x.ToString() + "@" + y.ToString();
			
			goInterior[iNo - 1].SetActive(false);
			if(iNo == 2){
				if(goRadderCollier){
					UnityEngine.Object.Destroy(goRadderCollier);
					goRadderCollier = null;
				}
				is2ndFloorSetting = false;
				string[] multipleSplit =  interiorParamData["iInterior" + iMultipleNo].Split('*');
				if(multipleSplit.Length == 0){
					multipleSplit[0] = interiorParamData["iInterior" + iMultipleNo];
				}
				string[] param;
				int iID;
				// Starts at 1 to skip the empty part before the first '*'. Multi items at or above
				// their second-floor height are removed along with slot 2.
				for (int i = 1; i < multipleSplit.Length; i++) {
					param = multipleSplit[i].Split('@');
					iID = int.Parse(getMultiplNo(param[0]));
					if(chkSetInterior(multipleSplit, param[0]) && float.Parse(param[2]) >= floor2ndYMinMultiArr[iID]){
						interiorParamData["iInterior" + iMultipleNo] = interiorParamData["iInterior" + iMultipleNo].Replace("*" + multipleSplit[i],string.Empty);
						UnityEngine.Object.Destroy(goInteriorMultiple[iID]);
						goInteriorMultiple[iID] = null;
					}
				}
			}
			return;
		}else{
			if(iNo == 2){
				is2ndFloorSetting = true;
				if(!goRadderCollier){
					goRadderCollier = MyLibrary.MyMethod.setInstantiate("Layout/RadderCollier");
					MyLibrary.MyMethod.setParrent(ref goRadderCollier, ref gcGame.goPanel3, Vector3.one, Vector3.zero, "None");
					goRadderCollier.name = "RadderCollier";
				}
			}
		}
		
		// A hidden object is reused and only its sprite changes, so a new object is instantiated
		// only when there is none.
		if(goInterior[iNo - 1]){
			goInterior[iNo - 1].SetActive(true);
			
		}else{
			goInterior[iNo - 1] = MyLibrary.MyMethod.setInstantiate("Layout/Interior" + iNo + "/Item1");
			MyLibrary.MyMethod.setParrent(ref goInterior[iNo - 1], ref gcGame.goPanel3, Vector3.one, new Vector3(x, y, 0), "None");
			goInterior[iNo - 1].name = "Interior" + iNo.ToString();
		}
		bItnteriorSet[iNo - 1] = true;
		if(iNo == 4){
			uisLInterior[iNo - 1] = goInterior[iNo - 1].transform.FindChild("Body").gameObject.GetComponent<UISprite>();
			uisTable = goInterior[iNo - 1].transform.FindChild("Table").gameObject.GetComponent<UISprite>();
			uisLInterior[iNo - 1].spriteName = "doods" + iNo + "_" + getSpriteName(int.Parse(strArg[1])) + "2";
			uisTable.spriteName = "doods" + iNo + "_" + getSpriteName(int.Parse(strArg[1])) + "1";
			goInterior[iNo - 1].GetComponent<UISprite>().spriteName = "doods" + iNo + "_" + getSpriteName(int.Parse(strArg[1])) + "2";
			
			if(strArg[1] == "4"){
				uisTable.width = 334;
				uisTable.height = 346;
				uisTable.gameObject.transform.SetLocalPositionY(168f);
			}
		}else{
			uisLInterior[iNo - 1] = goInterior[iNo - 1].GetComponent<UISprite>();
			// The toilet is respawned from its own prefab, so setShit must run again to put the
			// droppings on the new object.
			if(iNo == 6){
				UnityEngine.Object.Destroy(goInterior[iNo - 1]);
				goInterior[iNo - 1] = null;
				goInterior[iNo - 1] = MyLibrary.MyMethod.setInstantiate("Layout/Interior" + iNo + "/Item" + int.Parse(strArg[1]));
				MyLibrary.MyMethod.setParrent(ref goInterior[iNo - 1], ref gcGame.goPanel3, Vector3.one, new Vector3(x, y, 0), "None");
				goInterior[iNo - 1].name = "Interior" + iNo.ToString();
				setShit();
			}else{
				uisLInterior[iNo - 1].spriteName = "doods" + iNo + "_" + getSpriteName(int.Parse(strArg[1]));
			}
		}
		if(iNo >= 3){
			DragComponent[iNo - 1] = goInterior[iNo - 1].GetComponent<Drag>();
			setDragComponent(iNo - 1);
			
		}
		
		// The check mark goes to tile item number minus one.
		goCheck.transform.parent = goGoodsTile[int.Parse(strArg[1]) - 1].transform;
		goCheck.transform.localPosition = new Vector3(165, -25, 0);
		goCheck.SetActive(false);
		goCheck.SetActive(true);
		
		goCheck.GetComponent<TweenScale>().ResetToBeginning();
		goCheck.GetComponent<TweenScale>().enabled = true;
	}
	
	//レイアウト画面から抜ける
	private void changeLayout(){
		delLayoutUIBtns();
		MultipleMove = string.Empty;
		setSaveExec(true);
		setInteriorParam();
		StartCoroutine(gcGame.controlLayout(new string[]{"0"}));
	}
	//レイアウト変更キャンセル
	private void cancelLayout(){
		setSaveExec(true);
		resetLayout();
		StartCoroutine(gcGame.controlLayout(new string[]{"0"}));
	}
	
	bool bResetFlg = false;
	/// <summary>
	/// Rebuilds everything from saved data. It reloads, destroys every spawned object, places them
	/// again, drops the check marks and then rebuilds the current tab. bResetFlg lets that rebuild
	/// pass the same-tab guard.
	/// </summary>
	public void resetLayout(){
		bResetFlg = true;
		// Refills interiorParamData in place, which throws away any unsaved edits.
		getInteriorParam();
		
		UnityEngine.Object.Destroy(goRadderCollier);
		goRadderCollier = null;
		for (int i = 0; i < goInterior.Length; i++) {
			UnityEngine.Object.Destroy(goInterior[i]);
			goInterior[i] = null;
		}
		for (int i = 0; i < goInteriorMultiple.Length; i++) {
			UnityEngine.Object.Destroy(goInteriorMultiple[i]);
			goInteriorMultiple[i] = null;
		}
		Resources.UnloadUnusedAssets();
		
		initPlacement();
		initPlacementForMultiple();
		for (int i = 0; i < goCheckMultiple.Length; i++) {
			UnityEngine.Object.Destroy(goCheckMultiple[i]);
			goCheckMultiple[i] = null;
		}
        switchLayout(new string[] { iNowPos.ToString() });
	}
	
	//レイアウト変更裏の掃除
	public void delLayout(){
		CancelInvoke("setHamTvText");
		for (int i = 0; i < goInterior.Length; i++) {
			UnityEngine.Object.Destroy(goInterior[i]);
			goInterior[i] = null;
		}
		for (int i = 0; i < goCheckMultiple.Length; i++) {
			UnityEngine.Object.Destroy(goCheckMultiple[i]);
			goCheckMultiple[i] = null;
		}
		for (int i = 0; i < goInteriorMultiple.Length; i++) {
			UnityEngine.Object.Destroy(goInteriorMultiple[i]);
			goInteriorMultiple[i] = null;
		}
		for (int i = 0; i < goShit.Length; i++) {
			UnityEngine.Object.Destroy(goShit[i]);
			goShit[i] = null;
		}
		if(goBack){
			UnityEngine.Object.Destroy(goBack);
			goBack = null;
		}
		if(goRadderCollier){
			UnityEngine.Object.Destroy(goRadderCollier);
			goRadderCollier = null;
		}
		Resources.UnloadUnusedAssets();
	}
	
	public void delLayoutUIBtns(){
		for (int i = 0; i < goGoodsTile.Length; i++) {
			UnityEngine.Object.Destroy(goGoodsTile[i]);
			goGoodsTile[i] = null;
			UnityEngine.Object.Destroy(goGoodsBtn[i]);
			goGoodsBtn[i] = null;
		}
		if(goCompMark1){
			UnityEngine.Object.Destroy(goCompMark1);
			goCompMark1 = null;
		}
		if(goCompMark2){
			UnityEngine.Object.Destroy(goCompMark2);
			goCompMark2 = null;
		}
		Resources.UnloadUnusedAssets();
	}
	
	//グッズ位置保存
	public void savePosition(int index, float xPos, float yPos, int goodsNo = 0){
		if(index == iMultipleNo){
			string[] param =  interiorParamData["iInterior" + index].Split('*');
			float x = 0;
			float y = 0;
			for (int i = 0; i < param.Length; i++) {
				string[] str = param[i].Split('@');
				for (int j = 0; j < str.Length; j++) {
					if(str[0] == getMultiplImageName(goodsNo)){
						x = float.Parse(str[1]);
						y= float.Parse(str[2]);
						break;
					}
				}
			}
			interiorParamData["iInterior" + index] = interiorParamData["iInterior" + index].Replace("*" + getMultiplImageName(goodsNo) + "@" + x.ToString() + "@" + y.ToString(),
				"*" + getMultiplImageName(goodsNo) + "@" + xPos + "@" + yPos);	
		}else if(index == 7){
			interiorParamData["Waterer"] = xPos + "@" + yPos;	
		}else{
			string[] param =  interiorParamData["iInterior" + index].Split('@');
			// Keeps the item number and replaces only the coordinates.
			interiorParamData["iInterior" + index] = param[0] + "@" + xPos + "@" + yPos;
		}
		if(getSaveExec()){
			setInteriorParam();
		}
	}

	public void interiorSync(int iRoomNo){
		// Syncs only when the sync manager reports an ID, and sends the saved string for the given
		// room, not the data in memory.
		if(!SyncExecMng.instance.haveID())
			return;

		StartCoroutine(SyncExecMng.instance.goSync("sinteriorParam_" + iRoomNo.ToString(), getInteriorParamString(iRoomNo)));
	}
	public bool toiletChk(){
		// Any dropping on the toilet blocks the move and shows a message.
		if(iNowShit > 0){
			gcGame.changeCommonText("トイレはきれいにしないと移動できません。",true);
			return false;
		}else{
			return true;
		}
	}
	/// <summary>
	/// Counts taps. Every tenth tap drops a coin if fewer than iCoinGetMax coins were given in the
	/// current window. The first coin of a window sets the window end to now + 24 h, and once that
	/// time passes the count restarts at 0.
	/// </summary>
	void accessoryTap(){
		if(nextCoinGetTime <= gcNT.Date){
			iCoinGetNum = 0;
		}else{
			iCoinGetNum = PlayerPrefs.GetInt("iCoinGetNum");
		}
		iAccessoryTapNum++;
		// The tap count is not reset while the limit is reached, so later taps only add to it.
		if(iAccessoryTapNum >= 10 && iCoinGetNum < iCoinGetMax){
			iCoinGetNum++;
			
			PlayerPrefs.SetInt("iCoinGetNum", iCoinGetNum);
			
			if(iCoinGetNum == 1){
				nextCoinGetTime = gcNT.Date + refilling_time;
				PlayerPrefs.SetString("nextCoinGetTime", nextCoinGetTime.ToBinary().ToString());
			}
			PlayerPrefs.Save();
			
			iAccessoryTapNum = 0;
			
			// Each coin takes the next slot of a 5-slot array. The index wraps to 0 at the end.
			if(iCoinApperNumForAccessary >= goCoinForAccessary.Length){
				iCoinApperNumForAccessary = 0;
			}
			goCoinForAccessary[iCoinApperNumForAccessary] = MyLibrary.MyMethod.setInstantiate("Common/CoinDrop");
			// The coin is parented under the banyan object, falls 100 units in 0.5 s and is
			// destroyed after 4 s unless it is picked up.
			MyLibrary.MyMethod.setParrent(ref goCoinForAccessary[iCoinApperNumForAccessary], ref goInteriorMultiple[iBanyanNo], Vector3.one, Vector3.zero, "None");
			goCoinForAccessary[iCoinApperNumForAccessary].GetComponent<BtnMng>().strArrArg[0] = iCoinApperNumForAccessary.ToString();
			goCoinForAccessary[iCoinApperNumForAccessary].GetComponent<BtnMng>().strFuncName = "getCoinForAccessary";
			iTween.MoveTo(goCoinForAccessary[iCoinApperNumForAccessary], iTween.Hash (
				"y",  goCoinForAccessary[iCoinApperNumForAccessary].transform.localPosition.y - 100f, 
				"easeType", "linear",
				"isLocal", true,
				"time", 0.5f));
			StartCoroutine("destroyCoinForAccessary", iCoinApperNumForAccessary);
			iCoinApperNumForAccessary++;
		}
	}
	
	/// <summary>
	/// Same scheme as accessoryTap, with TV-specific PlayerPrefs keys. It shares the coin array and
	/// the pickup handler with the accessory.
	/// </summary>
	void tvTap(){
		if(nextTVCoinGetTime <= gcNT.Date){
			iTVCoinGetNum = 0;
		}else{
			iTVCoinGetNum = PlayerPrefs.GetInt("iTVCoinGetNum");
		}
		iTVTapNum++;
		if(iTVTapNum >= 10 && iTVCoinGetNum < iCoinGetMax){
			iTVCoinGetNum++;
			
			PlayerPrefs.SetInt("iTVCoinGetNum", iTVCoinGetNum);
			
			if(iTVCoinGetNum == 1){
				nextTVCoinGetTime = gcNT.Date + refilling_time;
				PlayerPrefs.SetString("nextTVCoinGetTime", nextTVCoinGetTime.ToBinary().ToString());
			}
			PlayerPrefs.Save();
			
			iTVTapNum = 0;
			
			if(iCoinApperNumForTV >= goCoinForAccessary.Length){
				iCoinApperNumForTV = 0;
			}
			goCoinForAccessary[iCoinApperNumForTV] = MyLibrary.MyMethod.setInstantiate("Common/CoinDrop");
			MyLibrary.MyMethod.setParrent(ref goCoinForAccessary[iCoinApperNumForTV], ref goInteriorMultiple[iHamTvNo], Vector3.one, Vector3.zero, "None");
			goCoinForAccessary[iCoinApperNumForTV].GetComponent<BtnMng>().strArrArg[0] = iCoinApperNumForTV.ToString();
			goCoinForAccessary[iCoinApperNumForTV].GetComponent<BtnMng>().strFuncName = "getCoinForAccessary";
			iTween.MoveTo(goCoinForAccessary[iCoinApperNumForTV], iTween.Hash (
				"y",  goCoinForAccessary[iCoinApperNumForTV].transform.localPosition.y - 100f, 
				"easeType", "linear",
				"isLocal", true,
				"time", 0.5f));
			StartCoroutine("destroyCoinForAccessary", iCoinApperNumForTV);
			iCoinApperNumForTV++;
		}
	}

	/// <summary>
	/// Spawns a tappable coin at pos under goParent and schedules destroyCoin after 4 s.
	/// </summary>
	void callCoin(Vector3 pos, GameObject goParent){
		goCoin = MyLibrary.MyMethod.setInstantiate("Common/Coin");
		MyLibrary.MyMethod.setParrent(ref goCoin, ref goParent, Vector3.one, pos, "None");
		goCoin.GetComponent<TweenAlpha>().enabled = false;
		goCoin.transform.FindChild("Text").gameObject.SetActive(false);
        goCoin.GetComponent<BoxCollider>().enabled = true;
        goCoin.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
		Invoke("destroyCoin", 4f);
	}

    /// <summary>
    /// Adds iGiveCoinNum to "iMoney", shows a full-width "+N" rising 10 units, hides the coin,
    /// restarts the 4 s destroy timer and syncs the user data.
    /// </summary>
    void getCoin()
    {
		UserDataManager.Data.updateUserData("iMoney", iGiveCoinNum);
		gcGame.updateCoinText();
		gcGame.goFallText = MyLibrary.MyMethod.setInstantiate("Common/FallText");
		MyLibrary.MyMethod.setParrent(ref gcGame.goFallText, ref goCoin, Vector3.one, new Vector3(40, 0, 0), "None");
		gcGame.goFallText.GetComponent<UILabel>().text = "＋" + StringWidthConverter.ConvertToFullWidth(iGiveCoinNum.ToString());
		// The text is moved to panel 3 after it is positioned, so that hiding the coin does not
		// also hide its child text.
		gcGame.goFallText.transform.parent = gcGame.goPanel3.transform;
		iTween.MoveTo(gcGame.goFallText, iTween.Hash (
			"y",  gcGame.goFallText.transform.localPosition.y + 10,
			"easeType", "linear",
			"isLocal", true,
			"time", 1f));
		
		// The text is destroyed after 2 s, while the shared field is cleared at once.
		UnityEngine.Object.Destroy(gcGame.goFallText, 2f);
		gcGame.goFallText = null;
		
		goCoin.SetActive(false);
		
		if(IsInvoking("destroyCoin")){
			CancelInvoke("destroyCoin");
		}
		Invoke("destroyCoin", 4f);

		gcGame.userSync();
	}
	void destroyCoin(){
		if(goCoin){
			UnityEngine.Object.Destroy(goCoin);
			goCoin = null;
		}
	}
	public void toiletColliderOnOff(bool bOnOff){
		goInterior[5].GetComponent<BoxCollider>().enabled = bOnOff;
	}
	/// <summary>
	/// Same count calculation as chkShitTime, without spawning or rarity. For example, 1 current
	/// dropping, 3 hours since "nextShit", 1 excluded hour and a large exclusion range give 4 &lt;
	/// 2 as false, so 3 - 1 = 2 new droppings.
	/// </summary>
	public void chkShitOnlyTime(){
		if(CharaDataManager.Data.charaParamData["No"].Length == 0 || (!gcGame.getTutorialEnd() && gcGame.getTutorialStep() != 8)){
			return;
		}
		// An empty stored count is normalized to "0" before parsing.
		if(UserDataManager.Data.UserDataArr["iShit" + UserDataManager.Data.getNowChara()] == string.Empty || UserDataManager.Data.UserDataArr["iShit" + UserDataManager.Data.getNowChara()].Length == 0){
			UserDataManager.Data.UserDataArr["iShit" + UserDataManager.Data.getNowChara()] = "0";
		}
		iNowShit = int.Parse(UserDataManager.Data.UserDataArr["iShit" + UserDataManager.Data.getNowChara()]);
		int iOldShit = iNowShit;
		if(iNowShit >= iMaxShit){
			return;
		}
		resetShowShitNum();
		// With no "nextShit" yet, the character's PlayTime is the starting point.
		if(UserDataManager.Data.UserDataArr["nextShit" + UserDataManager.Data.getNowChara()].Length == 0){
			UserDataManager.Data.UserDataArr["nextShit" + UserDataManager.Data.getNowChara()] = CharaDataManager.Data.getCharaDataStr("PlayTime");
		}
		nextShitTime = DateTime.FromBinary(Convert.ToInt64(UserDataManager.Data.UserDataArr["nextShit" + UserDataManager.Data.getNowChara()]));
		timeDiff = gcNT.Date - nextShitTime;
		int iBorder = (int)timeDiff.TotalHours;
		iNewShitNum = (int)timeDiff.TotalHours;
		int iExeHour = CharaDataManager.Data.getExclusionHour(nextShitTime);
		if(iBorder >= iMaxShit + CharaDataManager.Data.getExclusionHourRange()){
			iNewShitNum = iMaxShit - iNowShit;
		}else if(iMaxShit - iNowShit < iBorder - iExeHour){
			iNewShitNum = iMaxShit - iNowShit - iExeHour;
		}else{
			iNewShitNum = iBorder - iExeHour;
		}
		if(iNewShitNum > 0){
			UserDataManager.Data.updateUserData("iShit" + UserDataManager.Data.getNowChara(), iNewShitNum);
			UserDataManager.Data.updateUserData("nextShit" + UserDataManager.Data.getNowChara(), gcNT.Date.ToBinary().ToString());
			
			getShitTime();
			iRareNum = int.Parse(UserDataManager.Data.UserDataArr["iShitRareNum" + UserDataManager.Data.getNowChara()]);
			// When there were no droppings, "ShitStressTime" is set back by iNewShitNum - 1 hours:
			// 3 new droppings give now minus 2 h.
			if(iOldShit == 0){
				CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "ShitStressTime",(gcNT.Date + new TimeSpan(-1 * (iNewShitNum -1), 0, 0)).ToBinary().ToString());
			}
		}
	}
	/// <summary>
	/// Returns true only on the real-time path, when exactly one hour has passed. In that case the
	/// character walks to the toilet and one dropping is added. Otherwise it adds the missed
	/// droppings in one batch with timestamps and rarity, and returns false.
	/// </summary>
	public bool chkShitTime(bool isRealTime){
		// Character 0 is treated as character 1.
		if(UserDataManager.Data.getNowChara() == 0){
			UserDataManager.Data.setNowChara(1);
		}
		if(CharaDataManager.Data.charaParamData["No"].Length == 0 || (!gcGame.getTutorialEnd() && gcGame.getTutorialStep() != 8) || UserDataManager.Data.getUserDataString("nextShit" + UserDataManager.Data.getNowChara()) == string.Empty){
			return false;
		}
		iNewShitNum = 0;
		iNowShit = int.Parse(UserDataManager.Data.UserDataArr["iShit" + UserDataManager.Data.getNowChara()]);
		int iOldShit = iNowShit;
		if(iNowShit == 0){
			destroyShit();
		}
		if(iNowShit >= iMaxShit){
			return false;
		}
		resetShowShitNum();
		if(UserDataManager.Data.UserDataArr["nextShit" + UserDataManager.Data.getNowChara()].Length == 0){
			UserDataManager.Data.UserDataArr["nextShit" + UserDataManager.Data.getNowChara()] = CharaDataManager.Data.getCharaDataStr("PlayTime");
		}

		nextShitTime = DateTime.FromBinary(Convert.ToInt64(UserDataManager.Data.UserDataArr["nextShit" + UserDataManager.Data.getNowChara()]));
		timeDiff = gcNT.Date - nextShitTime;
		int iBorder = (int)timeDiff.TotalHours;
		int iExeHour = CharaDataManager.Data.getExclusionHour(nextShitTime);
		DebugLogger.Log("nextShitTime :: "+ nextShitTime);
		iRareNum = int.Parse(UserDataManager.Data.UserDataArr["iShitRareNum" + UserDataManager.Data.getNowChara()]);
		// Requires at least one hour that is not excluded.
		if(iBorder - iExeHour >= 1){
			// Compares the raw hour count to 1 without the exclusion, and only after a first check
			// has run.
			if(isRealTime && isFristChk && !(gcGame.ccChara.bSpecialMoving) && iBorder == 1){
				gcGame.ccChara.StartCoroutine("goToToilet");
				UserDataManager.Data.updateUserData("iShit" + UserDataManager.Data.getNowChara(), 1);
				UserDataManager.Data.updateUserData("nextShit" + UserDataManager.Data.getNowChara(), gcNT.Date.ToBinary().ToString());
				setShitTime(gcNT.Date.ToBinary().ToString());
				getShitTime();
				gcGame.setShitMark(true);
				iNowShit = 1;
				return true;
			}
			
			BoxCollider col = goInterior[5].GetComponent<BoxCollider>();
			
			iNewShitNum = (int)timeDiff.TotalHours;
			if(iBorder >= iMaxShit + CharaDataManager.Data.getExclusionHourRange()){
				iNewShitNum = iMaxShit - iNowShit;
			}else if(iMaxShit - iNowShit < iBorder - iExeHour){
				iNewShitNum = iMaxShit - iNowShit - iExeHour;
			}else{
				iNewShitNum = iBorder - iExeHour;
			}
			// One timestamp and one rarity roll for each new slot: 2 current and 2 new fill slots
			// 2 and 3.
			for (int i = iNowShit; i < iNowShit + iNewShitNum; i++) {
				setShitTime(gcNT.Date.ToBinary().ToString());
				jugdeRareShit(i);
			}
			if(iNewShitNum > 0){
				UserDataManager.Data.updateUserData("iShit" + UserDataManager.Data.getNowChara(), iNewShitNum);
				UserDataManager.Data.updateUserData("nextShit" + UserDataManager.Data.getNowChara(), gcNT.Date.ToBinary().ToString());
				getShitTime();
				gcGame.setShitMark(true);
				if(iOldShit == 0){
					CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "ShitStressTime",(gcNT.Date + new TimeSpan(-1 * (iNewShitNum -1), 0, 0)).ToBinary().ToString());
				}
			}
			isFristChk = true;
			return false;
		}
		isFristChk = true;
		return false;
	}
	/// <summary>
	/// Spawns only the droppings counted since the last spawn, starting at iShowShitNum. They are
	/// placed at random inside the toilet collider with a 10-unit margin, so a 200x100 collider
	/// gives x from -90 to 90 and y from -40 to 40.
	/// </summary>
	public void addShit(){
		if(iNewShitNum == 0){
			return;
		}
		iNowShit = int.Parse(UserDataManager.Data.UserDataArr["iShit" + UserDataManager.Data.getNowChara()]);
		if(iNowShit == 0){
			destroyShit();
		}
		
		iRareNum = int.Parse(UserDataManager.Data.UserDataArr["iShitRareNum" + UserDataManager.Data.getNowChara()]);
		BoxCollider col = goInterior[5].GetComponent<BoxCollider>();
		
		float x;
		float y;
		int iShowShitNtmp = iShowShitNum;
		for (int i = iShowShitNtmp; i < iShowShitNtmp + iNewShitNum; i++) {
			if(i >= iMaxShit)
				break;
			
			goShit[i] = MyLibrary.MyMethod.setInstantiate("Layout/Shit");
			iShowShitNum++;
			isRareShit[i] = false;
			x = UnityEngine.Random.Range((col.size.x / 2 - 10) * -1, col.size.x / 2 -10);
			y = UnityEngine.Random.Range((col.size.y / 2 - 10) * -1, col.size.y / 2 -10);
			MyLibrary.MyMethod.setParrent(ref goShit[i], ref goInterior[5], Vector3.one, new Vector3(x, y, 0), "None");
			// One depth above the toilet sprite, so the droppings are drawn on top of it.
			goShit[i].GetComponent<UISprite>().depth = uisLInterior[5].depth + 1;
			goShit[i].GetComponent<BtnMng>().strArrArg[0] = i.ToString();
		}
		// The first iRareNum droppings get the rare sprite, in slot order.
		for (int i = 0; i < iNowShit; i++) {	
			if(iRareNum > 0){
				goShit[i].GetComponent<UISprite>().spriteName = "unko2";
				isRareShit[i] = true;
				iRareNum--;
			}
		}
	}

	/// <summary>
	/// Respawns all iNowShit droppings from scratch. During the tutorial it also creates a default
	/// toilet if none exists, so the collider lookup has a target.
	/// </summary>
	public void setShit(){
		if(CharaDataManager.Data.charaParamData["No"].Length == 0 || (!gcGame.getTutorialEnd() && gcGame.getTutorialStep() != 8)){
			iNowShit = 0;
			return;
		}
		resetShowShitNum();
		iNowShit = int.Parse(UserDataManager.Data.UserDataArr["iShit" + UserDataManager.Data.getNowChara()]);
		if(iNowShit == 0){
			destroyShit();
		}
		iRareNum = int.Parse(UserDataManager.Data.UserDataArr["iShitRareNum" + UserDataManager.Data.getNowChara()]);
		
		if(!goInterior[5] && !gcGame.getTutorialEnd()){
			goInterior[5] = MyLibrary.MyMethod.setInstantiate("Layout/Interior6/Item1");
			MyLibrary.MyMethod.setParrent(ref goInterior[5], ref gcGame.goPanel3, Vector3.one,  new Vector3(0, 0, 0), "None");
			iShowShitNum++;
			goInterior[5].name = "Interior6";
			uisLInterior[5] = goInterior[5].GetComponent<UISprite>();
		}
		BoxCollider col = goInterior[5].GetComponent<BoxCollider>();
		
		float x;
		float y;
		for (int i = 0; i < iNowShit; i++) {
			if(i >= iMaxShit)
				break;
			iShowShitNum++;
			goShit[i] = MyLibrary.MyMethod.setInstantiate("Layout/Shit");
			isRareShit[i] = false;
			x = UnityEngine.Random.Range((col.size.x / 2 - 10) * -1, col.size.x / 2 -10);
			y = UnityEngine.Random.Range((col.size.y / 2 - 10) * -1, col.size.y / 2 -10);
			MyLibrary.MyMethod.setParrent(ref goShit[i], ref goInterior[5], Vector3.one, new Vector3(x, y, 0), "None");
			goShit[i].GetComponent<UISprite>().depth = uisLInterior[5].depth + 1;
			goShit[i].GetComponent<BtnMng>().strArrArg[0] = i.ToString();
		}
		for (int i = 0; i < iNowShit; i++) {
			if(iRareNum > 0){
				goShit[i].GetComponent<UISprite>().spriteName = "unko2";
				isRareShit[i] = true;
				iRareNum--;
			}
		}
		iNewShitNum = 0;
	}
	
	/// <summary>
	/// Rolls the 90/10 weights. A rare result also increments the stored rare count.
	/// </summary>
	public void jugdeRareShit(int index){
		if(ProbabilityCalclator.DetermineFromDict(iRareRate) == 1){
			isRareShit[index] = true;
			UserDataManager.Data.updateUserData("iShitRareNum" + UserDataManager.Data.getNowChara(), 1);
		}else{
			isRareShit[index] = false;
		}
	}

	/// <summary>
	/// Pays one coin, shows the sparkle, hides the sprite and destroys the coin after 1 s. During
	/// the tutorial it points the finger and advances the tutorial after 1 s.
	/// </summary>
	void getCoinForShip(string[] strArg){
		int iIndex = int.Parse(strArg[0]);
		iTween.Stop(goCoinForShit[iIndex]);
		UserDataManager.Data.updateUserData("iMoney", iGiveCoinNum);
		gcGame.updateCoinText();
		goCoinForShit[iIndex].transform.FindChild("ParticleKira").gameObject.SetActive(true);
		goCoinForShit[iIndex].GetComponent<UISprite>().enabled = false;
		
		UnityEngine.Object.Destroy(goCoinForShit[iIndex], 1f);
		goCoinForShit[iIndex] = null;
		if(!gcGame.getTutorialEnd()){
			if(gcGame.IsInvoking("nextTutorial"))
				gcGame.CancelInvoke("nextTutorial");
			gcGame.callFinger(true, gcGame.goPanel6,new Vector3(-2550f,-3000f,0f));
			gcGame.Invoke("nextTutorial", 1f);
		}
	}
	
	/// <summary>
	/// Same as getCoinForShip, but it also syncs the user data and does not advance the tutorial.
	/// </summary>
	void getCoinForAccessary(string[] strArg){
		int iIndex = int.Parse(strArg[0]);
		iTween.Stop(goCoinForAccessary[iIndex]);
		UserDataManager.Data.updateUserData("iMoney", iGiveCoinNum);
		gcGame.updateCoinText();
		gcGame.userSync();

		goCoinForAccessary[iIndex].transform.FindChild("ParticleKira").gameObject.SetActive(true);
		goCoinForAccessary[iIndex].GetComponent<UISprite>().enabled = false;
		
		UnityEngine.Object.Destroy(goCoinForAccessary[iIndex], 1f);
		goCoinForAccessary[iIndex] = null;
	}
	
	/// <summary>
	/// The collider is turned off first so that a dropping pays only once. A rare dropping pays
	/// three coins and decrements the rare count. The dropping then flies off and is destroyed
	/// after 1 s.
	/// </summary>
	void tapShit(string[] strArg){
		int iIndex = int.Parse(strArg[0]);
		goShit[iIndex].GetComponent<BoxCollider>().enabled = false;
		int iLoopNum = 1;
		if(isRareShit[iIndex]){
			iLoopNum = 3;
			UserDataManager.Data.updateUserData("iShitRareNum" + UserDataManager.Data.getNowChara(), -1);
		}
		float x =0;
		for (int i = 0; i < iLoopNum; i++) {
			// Dropping coins reuse a ring of 15 slots. The index wraps to 0 whenever it reaches the
			// end.
			if(iCoinApperNum >= goCoinForShit.Length){
				iCoinApperNum = 0;
			}
			goCoinForShit[iCoinApperNum] = MyLibrary.MyMethod.setInstantiate("Common/CoinDrop");
			MyLibrary.MyMethod.setParrent(ref goCoinForShit[iCoinApperNum], ref goInterior[5], Vector3.one, goShit[iIndex].transform.localPosition, "None");
			goCoinForShit[iCoinApperNum].GetComponent<BtnMng>().strArrArg[0] = iCoinApperNum.ToString();
			if(i > 0){
				// Coins after the first are spread to the right: 30 for the second and 60 for the
				// third.
				x = 30 * i;
			}
			iTween.MoveTo(goCoinForShit[iCoinApperNum], iTween.Hash (
				"x",  goCoinForShit[iCoinApperNum].transform.localPosition.x + x, 
				"y",  goCoinForShit[iCoinApperNum].transform.localPosition.y - 10f, 
				"easeType", "linear",
				"isLocal", true,
				"time", 0.5f));
			StartCoroutine("destroyCoinForShit", iCoinApperNum);
			iCoinApperNum++;
		}
		int iRand = UnityEngine.Random.Range(0, 2);
		iTween.MoveTo(goShit[iIndex], iTween.Hash (
			"x",  shitMoveX[iRand],
			"y",  UnityEngine.Random.Range(-300,300),
			"easeType", "linear",
			"isLocal", true,
			"time", 0.5f));
		goShit[iIndex].GetComponent<TweenRotation>().enabled = true;
		getShitTime();
		// Drops the oldest timestamp. setShitTime skips the null entry when it saves.
		shitTime[0] = null;
		setShitTime();
		getShitTime();
		// A full toilet stopped the timer, so the timer restarts from now when one dropping is
		// removed.
		if(iNowShit >= iMaxShit){
			UserDataManager.Data.updateUserData("nextShit" + UserDataManager.Data.getNowChara(), gcNT.Date.ToBinary().ToString());
		}
		
		UserDataManager.Data.updateUserData("iShit" + UserDataManager.Data.getNowChara(), -1);
		
		iNowShit = int.Parse(UserDataManager.Data.UserDataArr["iShit" + UserDataManager.Data.getNowChara()]);
		if(iNowShit == 0){
			gcGame.setShitMark(false);
		}
		if(!gcGame.getTutorialEnd()){
			gcGame.callFinger(true, gcGame.goPanel6, new Vector3(-2550f,-3000f,0f));
			gcGame.Invoke("nextTutorial", 5f);
		}
		// Keeps addShit's spawn index in step with the removed object.
		iShowShitNum--;
		UnityEngine.Object.Destroy(goShit[iIndex], 1f);
		goShit[iIndex] = null;
	}
	
	public void resetShowShitNum(){
		iShowShitNum = 0;
	}
	public void destroyShit(){
		for (int i = 0; i < goShit.Length; i++) {
			UnityEngine.Object.Destroy(goShit[i]);
			goShit[i] = null;
		}
	}

	/// <summary>
	/// Coins expire after 7 s. The check covers coins already picked up, whose slot was cleared.
	/// </summary>
	IEnumerator destroyCoinForShit(int index){
		yield return new WaitForSeconds(7f);
		if(!goCoinForShit[index])
			yield break;
		UnityEngine.Object.Destroy(goCoinForShit[index]);
		goCoinForShit[index] = null;
	}
	
	IEnumerator destroyCoinForAccessary(int index){
		yield return new WaitForSeconds(4f);
		if(!goCoinForAccessary[index])
			yield break;
		UnityEngine.Object.Destroy(goCoinForAccessary[index]);
		goCoinForAccessary[index] = null;
	}
	
	/// <summary>
	/// Destroys everything this component spawned and stops the ad refresh. The arrays created in
	/// Start are null-checked, in case the object is destroyed before setup finishes.
	/// </summary>
	void OnDestroy(){
		for (int i = 0; i < goInterior.Length; i++) {
			UnityEngine.Object.Destroy(goInterior[i]);
			goInterior[i] = null;
		}
		for (int i = 0; i < goCheckMultiple.Length; i++) {
			UnityEngine.Object.Destroy(goCheckMultiple[i]);
			goCheckMultiple[i] = null;
		}
		if(goInteriorMultiple != null){
			for (int i = 0; i < goInteriorMultiple.Length; i++) {
				UnityEngine.Object.Destroy(goInteriorMultiple[i]);
				goInteriorMultiple[i] = null;
			}
		}
		for (int i = 0; i < goShit.Length; i++) {
			UnityEngine.Object.Destroy(goShit[i]);
			goShit[i] = null;
		}
		if(goBack){
			UnityEngine.Object.Destroy(goBack);
			goBack = null;
		}
		if(goGoodsTile != null){
			for (int i = 0; i < goGoodsTile.Length; i++) {
				UnityEngine.Object.Destroy(goGoodsTile[i]);
				goGoodsTile[i] = null;
				UnityEngine.Object.Destroy(goGoodsBtn[i]);
				goGoodsBtn[i] = null;
			}
		}
		if(goRadderCollier){
			UnityEngine.Object.Destroy(goRadderCollier);
			goRadderCollier = null;
		}
		if(goCompMark1){
			UnityEngine.Object.Destroy(goCompMark1);
			goCompMark1 = null;
		}
		if(goCompMark2){
			UnityEngine.Object.Destroy(goCompMark2);
			goCompMark2 = null;
		}
		Resources.UnloadUnusedAssets();
		cancalNativeReflesh();
	}

	//ハムTV
	private Dictionary<string, TextAsset> dctTV;
	private string[,] TVTextMaster;

	/// <summary>
	/// Both values are in seconds, as passed to Invoke.
	/// </summary>
	int iHamTvADTime = 120; //tvの広告表示時間
	int iHamTvADRefleshTime = 20; //tvの広告リフレッシュ時間
	[NonSerializedAttribute]
	public bool bBGMOn;
	/// <summary>
	/// Chooses between the ad and the scrolling text in setHamTvText. moveEndHamTv sets it and
	/// hideNatineAD clears it.
	/// </summary>
	bool bNativeADOn;

	/// <summary>
	/// Start x of the TV label, used to rewind it after each scroll.
	/// </summary>
	float fBaseTvTesPosX = 0f;
}
