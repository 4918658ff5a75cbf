/*
 * Runs the table-driven dialogue screen under the Lady object and the flows started from it:
 * goodbye, matchmaking with its animation, baby take-in or deposit, the album-full path, the help
 * index, random chats and choosing a new character. setTextArr copies one CSV table loaded in
 * Start into showTextArr. manageTalk then reads the row at index: column 3 is a command word,
 * column 1 the text with placeholders, column 0 the speaker name and column 2 the face sprite, and
 * it ends by advancing index. Each flow sets index, px and the table, then calls preManageTalk;
 * taps on the shared TextChange background then alternate between skipText and preManageTalk.
 * Buttons hold handler names as strings, and flags such as bDie, MatchMakingFlg, DepogitFlg and
 * bCtypeRoot carry over between calls and pick later branches.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class LadyTalkManager : OpManager
{
	private GameObject goGoodByeIndex;
	private UISprite uisGoodByeIndex;
	private UILabel uilGoodByeTitle;
	private GameObject goCharaInfo;
	private GameObject goGoodByeChara;
	private GameObject goGoodByeBtn1;
	private GameObject goGoodByeBtn2;
	private BtnMng bmGoodByeBtn1;
	private BtnMng bmGoodByeBtn2;
	private BtnMng bmCancelBtn;
	/// <summary>
	/// Character slot (1 or 2) chosen in the goodbye list; it is parsed from the button argument in
	/// goodByeConfirm and read again by execGoodBye and by manageTalk's placeholder filling when
	/// iMatchMakingHum is 0.
	/// </summary>
	private int iGoodByeNo;
	/// <summary>
	/// Counts confirmation taps in the goodbye flow: 1 after the first Yes, 2 after the second, at
	/// which point the Yes button is rewired to execGoodBye. Reset to 0 whenever the list is shown
	/// or left.
	/// </summary>
	private int iGoodByeStep;

	/// <summary>
	/// Slot of the character being matched or replaced. A non-zero value makes manageTalk fill "□□"
	/// and "■■" from parentName or this slot's name; 0 makes it use the goodbye or current
	/// character instead.
	/// </summary>
	protected int iMatchMakingHum;
	protected bool MatchMakingFlg;
	protected bool MatchMakingBranchFlg;
	/// <summary>
	/// Set by execDeposit; saveParam and cancelCase read it to drop the parent name and to choose
	/// the deposit branch, and saveParam clears it at the end.
	/// </summary>
	protected bool DepogitFlg;
	/// <summary>
	/// Character number of the leaving parent; its first character (A, B or C) picks the partner,
	/// the baby prefab, the OP text row and the coin reward row.
	/// </summary>
	protected string parentNo = string.Empty;
	protected string parentName;
	private string parentGender;
	private string parentParentName;
	private string parentStart;
	private string parentFood;
	private string parentLastEvent;
	private string parentParam;
	protected int iParentPhys;
	protected int iParentClever;
	protected int iParentLove;
	/// <summary>
	/// 1-based position (1..5) of the parent's largest food counter, computed in setParentData and
	/// turned into a food label by setRecordMsg.
	/// </summary>
	private int iMAXFood;
	/// <summary>
	/// 1-based position (1..3) of the parent's largest stat among phys, clever and love, computed
	/// alongside iMAXFood.
	/// </summary>
	private int iMAXParam;
	protected string newCharaNo = string.Empty;
	private bool isAlbumMax;

	private bool isED;
	/// <summary>
	/// Ending kind read by setRecordMsg: 1, 2 and 3 choose one of three closing phrases; any other
	/// value adds none.
	/// </summary>
	protected int iEDPlace;

	/// <summary>
	/// Set when a matchmaking runs; the "backMain" branch of manageTalk then calls controlReview
	/// once and clears it.
	/// </summary>
	private bool bJugdeReview;

	protected GameObject goMarriageBg;
	protected GameObject goMarriageChara;
	protected GameObject goMarriagePartner;
	protected GameObject goMarriageEffect_1;
	protected GameObject goMarriageEffect_2;

	/// <summary>
	/// Re-entry guard so a second tap on Yes during the goodbye coroutine's waits does nothing.
	/// </summary>
	private bool bExecGoodBye;
	/// <summary>
	/// Re-entry guard for skipPlayMatchMaking; it is set on entry and cleared once cleanup is done.
	/// </summary>
	private bool isSkip;

	protected AssetBundleDownlader abd;
	protected GameMainManager gcGame;
	public UILabel uilText;
	public GameObject goEndMark;
	protected NtpTimeManager gcNT;
	protected PushManager pw;
	private string goodbyeName = string.Empty;

	private GameObject goLadyMainBtnBg;
	private GameObject goLadyMainTitle;
	private GameObject goLadyMainBackBtn;

	private GameObject goHelpIndex;
	private GameObject goTmpHelpBtn;
	private GameObject[] goHelpBtn;
	private GameObject goHelpBtnParent;
	private GameObject goPageScroll;
	private GameObject goUpperMask;
	private GameObject goUpperrArrow;
	private GameObject goUnderArrow;
	private GameObject goAlbumMain;
	private GameObject goDelHelpBtn;

	protected int iHelpPerPage = 4;
	protected int iHelpNowPage = 1;

	protected Dictionary<string,TextAsset> dTalkText;
	protected Dictionary<string,TextAsset> dOpText;
	protected Dictionary<string,TextAsset> dCharaInfoText;
	protected string[,] TopTalkTextArr;
	protected string[,] TalkTextArr;
	protected string[] helpTitleArr = new string[1];
	protected string[,] HelpTextArr;
	protected string[,] OPTextArr;
	protected string[,] EDTextArr;
	protected string[,] PersonalityTextArr;
	/// <summary>
	/// Working copy of whichever table is active. manageTalk writes name replacements into it, so
	/// calling setTextArr again is what restores the "□□" and "■■" placeholders.
	/// </summary>
	protected string[,] showTextArr;
	protected string[,] CharaInfoTextArr;

	private int iTmpIndex;
	/// <summary>
	/// Row indices in TalkTextArr where a chat starts; sisterTalk picks one at random. Starts with
	/// one slot so the first "Start" row fills it without a resize.
	/// </summary>
	private int[] sisteTalkStartArr = new int[1];
	protected int iSisterTextIndex;
	protected int iTalkTextIndex;
	protected int iHelpTextIndex;
	protected int iOPTextIndex;
	protected int iEDTextIndex;
	protected int iPersonalityTextIndex;

	/// <summary>
	/// Asset-bundle index of the active text table; it is passed as the first element of the text
	/// background's strArrArg together with index and "1".
	/// </summary>
	protected int px;
	protected int iHelpPageNum;
	/// <summary>
	/// When true, manageTalk clears the label before the delay and types the row text; branches
	/// that already showed text with changeNomarlText set it false so their text is not replaced.
	/// </summary>
	protected bool bTextChange;
	/// <summary>
	/// Chooses in skipText whether the text background stays tappable (true) or is switched off
	/// (false) once the line is complete.
	/// </summary>
	private bool bTextCollider = true;
	/// <summary>
	/// Blocks showHelpDetail from starting a second topic while one is being read; the "End" branch
	/// of manageTalk clears it.
	/// </summary>
	private bool isDetailProgress;
	/// <summary>
	/// Marks a random chat in progress so the "End" branch swaps back to the top table and the
	/// placeholder pass reloads the chat table.
	/// </summary>
	private bool isSisterTalking;

	/// <summary>
	/// Local y bounds of the help scroll used by checkBGPos to choose which arrows show; the upper
	/// bound is -34 and the lower is -305.
	/// </summary>
	private float fUpperPos = -34f;
	private float fUnderPos = -305f;

	protected bool bWelcome;
	protected bool bBaby;
	protected bool isAlubumSave;
	protected bool isHelp;

	/// <summary>
	/// When set, skipText points the background button at topTalk, so the next tap returns to row 0
	/// instead of advancing.
	/// </summary>
	protected bool bTopTalkReturn;

	/// <summary>
	/// Keeps the parent name saved in saveParam's C-type route, where parentName itself is cleared,
	/// so manageTalk can still put it into "■■".
	/// </summary>
	protected string parentNameTmp;
	private float ftmpPosY;
	/// <summary>
	/// Guard so backToMain runs once; nothing in this class clears it.
	/// </summary>
	private bool isBack;
	private int iTalkIndex;
	private GameObject goItemDetail;

	private bool bCtypeOK;
	/// <summary>
	/// C-type price in negative form; -1 * iCTypeMoney gives 1000 for the money check in
	/// decisionCharaWelcome and the value passed to updateUserMoney in saveParam.
	/// </summary>
	protected int iCTypeMoney = -1000;

	protected GameObject goCancelBtn;
	/// <summary>
	/// Set to 32 when the C-type text row was shown in afterTapWelcomeChara; skipTextWelcome uses
	/// it to decide whether to schedule the price message.
	/// </summary>
	private int bPersonalityIndex;
	protected GameObject goMoveText;

	protected bool bDie;
	protected bool bCtypeRoot;
	protected bool bCtypeMatchMakeingFlg;

	private void Awake()
	{
		// The four managers sit on the single object tagged "Manager", so each is fetched from it
		// once here and reused by every flow below.
		gcGame = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		abd = GameObject.FindGameObjectWithTag("Manager").GetComponent<AssetBundleDownlader>();
		gcNT = GameObject.FindGameObjectWithTag("Manager").GetComponent<NtpTimeManager>();
		pw = GameObject.FindGameObjectWithTag("Manager").GetComponent<PushManager>();
	}


	private void Start()
	{
		// Start depends on abd from Awake; it loads three text bundles and parses each CSV into a
		// 2D string array, with rows as lines and columns as fields.
		dTalkText = abd.getABAssetDict<TextAsset>("sister");
		dOpText = abd.getABAssetDict<TextAsset>("opcsv");
		dCharaInfoText = abd.getABAssetDict<TextAsset>("charainfo");

		TopTalkTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dTalkText["sister"], false);
		TalkTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dTalkText["sisterTalk"], false);
		HelpTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dTalkText["help"], false);
		EDTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dTalkText["ED"], false);
		OPTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dOpText["Op"], false);
		PersonalityTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dOpText["Personality"], false);
		CharaInfoTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dCharaInfoText["charaInfo"], false);

		// Must follow the CSV loads, because both scans read HelpTextArr and TalkTextArr.
		setHelpTitleTextArr();
		setSisteTalkStartArr();

		// Each table's asset-bundle index is stored; px is later set to one of these so TextChange
		// can look text up by bundle index. iOpCsvINdex and the other Csv indices are shared with
		// the base class.
		iSisterTextIndex = abd.getAssetBundleIndex("assets/text/sister.csv");
		iTalkTextIndex = abd.getAssetBundleIndex("assets/text/sistertalk.csv");
		iHelpTextIndex = abd.getAssetBundleIndex("assets/text/help.csv");
		iEDTextIndex = abd.getAssetBundleIndex("assets/text/ed.csv");
		iOPTextIndex = abd.getAssetBundleIndex("assets/text/op.csv");
		iOpCsvINdex = iOPTextIndex;
		iPersonalityTextIndex = abd.getAssetBundleIndex("assets/text/personality.csv");
		iPersonalityCsvIndex = iPersonalityTextIndex;
		iCharaNameCsvIndex = abd.getAssetBundleIndex("assets/text/charaname.csv");
		iCharaInfoCsvIndex = abd.getAssetBundleIndex("assets/text/charainfo.csv");
	}

	/// <summary>
	/// Wires the screen's child objects and opens the top dialogue at row 0 of the top table. It
	/// must run before any flow below, since they all toggle goLadyMainTitle, goLadyMainBtnBg and
	/// goLadyMainBackBtn.
	/// </summary>
	public void initSet()
	{
		goLadyMainBtnBg = base.gameObject.transform.FindChild("BtnBg").gameObject;
		goLadyMainTitle = base.gameObject.transform.FindChild("Title").gameObject;
		goLadyMainBackBtn = base.gameObject.transform.FindChild("BackBtn").gameObject;
		goDelHelpBtn = base.gameObject.transform.FindChild("DelHelpBtn").gameObject;

		uisLadyFace = base.gameObject.transform.FindChild("Lady/Face").gameObject.GetComponent<UISprite>();

		uilName = goName.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
		uisHam1 = goHam1.GetComponent<UISprite>();
		ham1Pos = goHam1.transform.localPosition;

		// The text background starts untappable; preManageTalk then starts row 0, and the
		// background handler points at preManageTalk with px, index and "1" as arguments.
		bTextCollider = false;
		TextChange.Instance.setBoTextBg(false);
		TextChange.Instance.setUnderBgParent(base.gameObject);
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strTOName = "LadyMain";

		TextChange.Instance.setEndColliderOff(true);
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalk";
		index = 0;
		setTextArr(TopTalkTextArr);
		px = iSisterTextIndex;
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{px.ToString(), index.ToString(), ("1")};
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Gathers help titles from the rows whose column 3 is "Start". The title is column 1, and the
	/// array grows by one after the first hit. Example: Start at rows 0, 6 and 11 gives three
	/// titles in that order. The final CSV row is never checked, and if no row matches, slot 0
	/// stays null.
	/// </summary>
	private void setHelpTitleTextArr()
	{
		int iCount = 0;
		for(int i = 0;i < HelpTextArr.GetLength(0) - 1;i ++)
		{
			if(HelpTextArr[i,3] == "Start")
			{
				if(iCount > 0)
				{
					Array.Resize<string>(ref helpTitleArr, helpTitleArr.Length + 1);
				}
				helpTitleArr[helpTitleArr.Length - 1] = HelpTextArr[i,1];
				iCount ++;
			}
		}
	}

	/// <summary>
	/// Same scan over the chat table, but it stores row numbers. Example: Start at rows 0, 8 and 15
	/// gives {0, 8, 15}, so sisterTalk opens a chat at one of those rows.
	/// </summary>
	private void setSisteTalkStartArr()
	{
		int iCount = 0;
		for(int i = 0;i < TalkTextArr.GetLength(0) - 1;i ++)
		{
			if(TalkTextArr[i,3] == "Start")
			{
				if(iCount > 0)
				{
					Array.Resize<int>(ref sisteTalkStartArr, sisteTalkStartArr.Length + 1);
				}
				sisteTalkStartArr[sisteTalkStartArr.Length - 1] = i;
				iCount ++;
			}
		}
	}

	/// <summary>
	/// Creates the shared selection panel under this object at (-124, 95). The goodbye and
	/// matchmaking flows both reuse it and rewire its buttons afterwards.
	/// </summary>
	private void callGoodByeIndex()
	{
		GameObject goParent = base.gameObject;
		goGoodByeIndex = MyLibrary.MyMethod.setInstantiate(gcGame.strCommonResPath + "GoodByeIndex");
		MyLibrary.MyMethod.setParrent(ref goGoodByeIndex, ref goParent, Vector3.one, new Vector3(-124, 95, 0), MyLibrary.MyMethod.ChildDepthType.Under);
		uisGoodByeIndex = goGoodByeIndex.GetComponent<UISprite>();
		goCharaInfo = goGoodByeIndex.transform.FindChild("Info").gameObject;
		uilGoodByeTitle = goGoodByeIndex.transform.FindChild("Title/Text").gameObject.GetComponent<UILabel>();
		bmGoodByeBtn1 = goGoodByeIndex.transform.FindChild("Btns/GoodByeBtn1").gameObject.GetComponent<BtnMng>();
		bmGoodByeBtn2 = goGoodByeIndex.transform.FindChild("Btns/GoodByeBtn2").gameObject.GetComponent<BtnMng>();
		bmCancelBtn = goGoodByeIndex.transform.FindChild("Btns/CancelBtn").gameObject.GetComponent<BtnMng>();
	}

	private void setTitle(string strTitle)
	{
		uilGoodByeTitle.text = strTitle;
	}

	/// <summary>
	/// Shows one button per occupied slot and labels it with that character's name. If neither
	/// PlayerPrefs slot key exists, both buttons are hidden and index is set to 12 for the row
	/// shown next. A slot whose "No" is empty also hides its button, and the grid reposition closes
	/// the gap.
	/// </summary>
	private void setBtns()
	{
		if(!PlayerPrefs.HasKey("charaParam_1") && !PlayerPrefs.HasKey("charaParam_2"))
		{
			goGoodByeIndex.transform.FindChild("Btns/GoodByeBtn1").gameObject.SetActive(false);
			goGoodByeIndex.transform.FindChild("Btns/GoodByeBtn2").gameObject.SetActive(false);
			index = 12;
		}
		else
		{
			if(CharaDataManager.Data.getCharaParam(1)["No"].Length > 0)
			{
				goGoodByeIndex.transform.FindChild("Btns/GoodByeBtn1/Text").gameObject.GetComponent<UILabel>().text = CharaDataManager.Data.getCharaParam(1)["Name"];
			}else{
				goGoodByeIndex.transform.FindChild("Btns/GoodByeBtn1").gameObject.SetActive(false);
			}
			
			if(CharaDataManager.Data.getCharaParam(2)["No"].Length > 0)
			{
				goGoodByeIndex.transform.FindChild("Btns/GoodByeBtn2/Text").gameObject.GetComponent<UILabel>().text = CharaDataManager.Data.getCharaParam(2)["Name"];
			}else{
				goGoodByeIndex.transform.FindChild("Btns/GoodByeBtn2").gameObject.SetActive(false);
			}
		}
		goGoodByeIndex.transform.FindChild("Btns").gameObject.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Enters the goodbye flow from the top menu. It loads the top table, jumps to the "GoodBye"
	/// row, hides the main menu, builds the panel and buttons, and starts the talk with the
	/// background untappable.
	/// </summary>
	public void showGoodByeIndex()
	{
		bTopTalkReturn = false;
		goodbyeName = string.Empty;
		goLadyMainBackBtn.SetActive(false);
		iGoodByeStep = 0;

		isED = true;
		setTextArr(TopTalkTextArr);
		TextChange.Instance.StopCoroutine("textWriter");
		px = iSisterTextIndex;

		isSisterTalking = false;
		// getBranchIndex is given the freshly copied table, so the row number matches what
		// manageTalk will read.
		index = getBranchIndex("GoodBye");
		iGoodByeStep = 0;

		TextChange.Instance.setEndColliderOff(true);
		bTextCollider = false;
		
		goLadyMainBackBtn.SetActive(false);
		
		goLadyMainTitle.SetActive(false);
		goLadyMainBtnBg.SetActive(false);
		callGoodByeIndex();
		setBtns();
		TextChange.Instance.setBoTextBg(false);
		bTextCollider = false;
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Returns from the confirmation view to the slot list. It removes the preview character and
	/// resets the step count so the next pick starts a new two-tap confirmation.
	/// </summary>
	public void backGoodByeIndex()
	{
		if(goGoodByeChara)
		{
			Destroy(goGoodByeChara);
			goGoodByeChara = null;
		}

		iGoodByeStep = 0;
		goCharaInfo.SetActive(false);
		goGoodByeIndex.transform.FindChild("Title").gameObject.SetActive(true);
		goGoodByeIndex.transform.FindChild("Btns").gameObject.SetActive(true);
		goGoodByeIndex.transform.FindChild("YesNoBtns").gameObject.SetActive(false);
		uisGoodByeIndex.enabled = true;
		// Row 8 is the list prompt again. setTextName puts "□□" back into row 9, which the
		// confirmation had filled with the chosen name, so the next pick can fill it with another
		// name.
		index = 8;
		TextChange.Instance.StopCoroutine("textWriter");
		TextChange.Instance.setBoTextBg(true);
		bTextCollider = false;
		setTextName();
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Closes the goodbye or matchmaking panel and returns to row 0 with the main menu visible.
	/// manageTalk's "CancelMatchMaking" branch calls it.
	/// </summary>
	public void delGoodByeIndex()
	{
		goLadyMainBackBtn.SetActive(true);
		Destroy(goGoodByeIndex);
		goGoodByeIndex = null;
		goLadyMainTitle.SetActive(true);
		goLadyMainBtnBg.SetActive(true);
		goLadyMainBackBtn.SetActive(true);
		index = 0;
		TextChange.Instance.StopCoroutine("textWriter");
		TextChange.Instance.setBoTextBg(true);
		bTextCollider = false;
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Shows the chosen character's details and advances one confirmation step. The slot number in
	/// strParam[0] is copied to the Yes button, so the flow runs goodByeConfirm("n") and then
	/// execGoodBye. The first call makes step 1 and keeps Yes on goodByeConfirm; the second makes
	/// step 2 and switches Yes to execGoodBye.
	/// </summary>
	public void goodByeConfirm(string[] strParam)
	{
		iGoodByeNo = int.Parse(strParam[0]);
		iGoodByeStep ++;
		goCharaInfo.SetActive(true);

		goCharaInfo.transform.FindChild("Personaliry").gameObject.GetComponent<UILabel>().text = CharaDataManager.Data.getPersonalityLabel(CharaDataManager.Data.getCharaParam(iGoodByeNo)["Perso"]);
		goCharaInfo.transform.FindChild("GenderImg/Gender").gameObject.GetComponent<UILabel>().text = CharaDataManager.Data.getGenderLabel(CharaDataManager.Data.getCharaParam(iGoodByeNo)["iGender"]);

		// The preview is made only once; the second confirmation reuses it and only restarts its
		// stand animation.
		if(!goGoodByeChara)
		{
			goGoodByeChara = MyLibrary.MyMethod.setInstantiate("Chara/Chara" + CharaDataManager.Data.getCharaParam(iGoodByeNo)["No"]);
			MyLibrary.MyMethod.setParrent(ref goGoodByeChara, ref goCharaInfo, Vector3.one, new Vector3(-115, -130, 0), MyLibrary.MyMethod.ChildDepthType.Under);
		}
		goGoodByeChara.GetComponent<BoxCollider>().enabled = false;
		goGoodByeChara.GetComponent<UISpriteAnimation>().enabled = true;
		goGoodByeChara.GetComponent<UISpriteAnimation>().namePrefix = "chara"+ CharaDataManager.Data.getCharaParam(iGoodByeNo)["No"] + "stand";

		goGoodByeIndex.transform.FindChild("Title").gameObject.SetActive(false);
		goGoodByeIndex.transform.FindChild("Btns").gameObject.SetActive(false);
		goGoodByeIndex.transform.FindChild("YesNoBtns").gameObject.SetActive(true);
		uisGoodByeIndex.enabled = false;

		// parentName supplies "□□" in the confirmation rows, because manageTalk's named branch is
		// taken when iMatchMakingHum is non-zero.
		parentName = CharaDataManager.Data.getCharaParam(iGoodByeNo)["Name"];
		TextChange.Instance.StopCoroutine("textWriter");
		TextChange.Instance.setBoTextBg(true);
		bTextCollider = false;
		preManageTalk(new string[]{"0"});

		if(iGoodByeStep == 2)
		{
			goGoodByeIndex.transform.FindChild("YesNoBtns/Yes").gameObject.GetComponent<BtnMng>().strFuncName = "execGoodBye";
		}
		else
		{
			goGoodByeIndex.transform.FindChild("YesNoBtns/Yes").gameObject.GetComponent<BtnMng>().strFuncName = "goodByeConfirm";
		}
		
		goGoodByeIndex.transform.FindChild("YesNoBtns/Yes").gameObject.GetComponent<BtnMng>().strArrArg[0] = strParam[0];
	}
	
	/// <summary>
	/// Deletes the chosen slot behind a white fade, shows the farewell rows, and after 3 s returns
	/// to the top table and destroys the panel. Timing: 0.5 s wait, fade started, 0.5 s more, then
	/// deletion while the screen is white.
	/// </summary>
	public IEnumerator execGoodBye()
	{
		if(bExecGoodBye)
			yield break;

		bExecGoodBye = true;
		yield return new WaitForSeconds(0.5f);
		gcGame.startFadeInOutWhite(1f);
		yield return new WaitForSeconds(0.5f);
		Destroy(goGoodByeChara);
		goGoodByeChara = null;
		goCharaInfo.SetActive(false);
		goGoodByeIndex.transform.FindChild("YesNoBtns").gameObject.SetActive(false);
		
		// The name is kept before delCharaParam so that manageTalk, which uses goodbyeName when it
		// is non-empty, can still fill "□□" after the slot data is gone.
		goodbyeName = CharaDataManager.Data.getCharaParam(iGoodByeNo)["Name"];
		CharaDataManager.Data.delCharaParam(iGoodByeNo);
		gcGame.cancelCharaLocalPush(iGoodByeNo);

		// Resets the slot's iShit counter and nextShit time and refreshes the mark, then syncs
		// user and character data.
		UserDataManager.Data.updateUserData("iShit" + iGoodByeNo.ToString(), "0");
		UserDataManager.Data.updateUserData("nextShit" + iGoodByeNo.ToString(), string.Empty);
		gcGame.setShitMark(false);
		gcGame.userAndCharaSync();
		TextChange.Instance.StopCoroutine("textWriter");
		TextChange.Instance.setBoTextBg(true);
		bTextCollider = false;
		
		preManageTalk(new string[]{"0"});
		
		yield return new WaitForSeconds(3f);
		
		iGoodByeStep = 0;
		goLadyMainTitle.SetActive(true);
		goLadyMainBtnBg.SetActive(true);
		goLadyMainBackBtn.SetActive(true);
		index = 0;

		setTextArr(TopTalkTextArr);
		px = iSisterTextIndex;		
		preManageTalk(new string[]{"0"});

		Destroy(goGoodByeIndex);
		goGoodByeIndex = null;
		bExecGoodBye = false;

		parentName = string.Empty;
	}

	/// <summary>
	/// Linear search of column 3 up to the second-last row; returns the first matching row. With no
	/// match it returns 999999, and callers use the result directly as a row index.
	/// </summary>
	public int getBranchIndex(string branch)
	{
		for (int i = 0; i <= (showTextArr.GetLength(0) - 2); ++i)
		{
			if (branch == showTextArr[i,3])
			{
				return i;
			}
		}
		return 999999;
	}

	/// <summary>
	/// Enters matchmaking: loads the top table, jumps to the first "Matchmaking" row, builds the
	/// shared panel with its matchmaking title, and routes both slot buttons to matchMakingConfirm.
	/// If no row matches, index keeps its previous value.
	/// </summary>
	public void matchMaking()
	{
		bCtypeMatchMakeingFlg = false;
		bTopTalkReturn = false;
		goLadyMainBackBtn.SetActive(false);
		setTextArr(TopTalkTextArr);
		TextChange.Instance.StopCoroutine("textWriter");
		px = iSisterTextIndex;

		isSisterTalking = false;
		for (int i = 0; i <= (showTextArr.GetLength(0) - 2); ++i)
		{
			if (showTextArr[i,3] == "Matchmaking")
			{
				index = i;
				break;
			}
		}
		
		goLadyMainBackBtn.SetActive(false);
		
		goLadyMainTitle.SetActive(false);
		goLadyMainBtnBg.SetActive(false);
		callGoodByeIndex();
		setTitle("お見合い");
		setBtns();
		bmGoodByeBtn1.strFuncName = "matchMakingConfirm";
		bmGoodByeBtn2.strFuncName = "matchMakingConfirm";
		
	
		// A slot whose iEvol is "2" gets the alternate button sprite, which marks it as eligible;
		// matchMakingConfirm applies the same test.
		if(CharaDataManager.Data.getCharaParam(1)["iEvol"] != "2")
		{
			goGoodByeIndex.transform.FindChild("Btns/GoodByeBtn1").gameObject.GetComponent<UISprite>().spriteName = "button_helptext";
		}
		else
		{
			goGoodByeIndex.transform.FindChild("Btns/GoodByeBtn1").gameObject.GetComponent<UISprite>().spriteName = "button_helptext2";
		}
		if(CharaDataManager.Data.getCharaParam(2)["iEvol"] != "2")
		{
			goGoodByeIndex.transform.FindChild("Btns/GoodByeBtn2").gameObject.GetComponent<UISprite>().spriteName = "button_helptext";
		}
		else
		{
			goGoodByeIndex.transform.FindChild("Btns/GoodByeBtn2").gameObject.GetComponent<UISprite>().spriteName = "button_helptext2";
		}
		
		TextChange.Instance.setBoTextBg(false);
		bTextCollider = false;
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Checks the tapped slot before the match. A character whose iEvol is not "2" gets the
	/// AgeError line, a number starting with "C" gets a fixed refusal, and any other snapshots its
	/// data with setParentData and continues with the next row.
	/// </summary>
	public void matchMakingConfirm(string[] strParam)
	{
		iMatchMakingHum = int.Parse(strParam[0]);
		TextChange.Instance.StopCoroutine("textWriter");
		
		if(CharaDataManager.Data.getCharaParam(iMatchMakingHum)["iEvol"] != "2")
		{
			TextChange.Instance.setEndColliderOff(true);
			TextChange.Instance.setBoTextBg(false);
			TextChange.Instance.StopCoroutine("textWriter");
			// The template is filled, shown, then changed back, so the AgeError row keeps "□□" for
			// a later tap. If the name itself appears elsewhere in the row, the reverse Replace
			// would change that too.
			showTextArr[getBranchIndex("AgeError"),1] = showTextArr[getBranchIndex("AgeError"),1].Replace("□□", CharaDataManager.Data.getCharaParam(iMatchMakingHum)["Name"]);
			TextChange.Instance.changeText(showTextArr[getBranchIndex("AgeError"),1]);
			showTextArr[getBranchIndex("AgeError"),1] = showTextArr[getBranchIndex("AgeError"),1].Replace(CharaDataManager.Data.getCharaParam(iMatchMakingHum)["Name"], "□□");
		}
		else
		{	
			if(CharaDataManager.Data.getCharaParam(iMatchMakingHum)["No"].Substring(0,1) == "C")
			{
				TextChange.Instance.StopCoroutine("textWriter");
				bTextCollider = false;
				TextChange.Instance.setEndColliderOff(true);
				TextChange.Instance.setBoTextBg(false);
				TextChange.Instance.changeText("このコの相手になるお見合い相手はいないの…ごめんね。");
			}
			else
			{
				setParentData();
				goGoodByeIndex.transform.FindChild("Title").gameObject.SetActive(false);
				goGoodByeIndex.transform.FindChild("Btns").gameObject.SetActive(false);
				uisGoodByeIndex.enabled = false;
				TextChange.Instance.setBoTextBg(true);

				TextChange.Instance.setEndColliderOff(false);
				bTextCollider = true;
				preManageTalk(new string[]{"0"});
			}
		}
	}

	/// <summary>
	/// Called from manageTalk on a "MatchmakingConfirm" row. iEDPlace 1 selects the matchmaking
	/// phrase for the album record; Yes goes to albumChk and No to cancelMatchMaking.
	/// </summary>
	public void setMatchMakingSelect()
	{
		iEDPlace = 1;
		goGoodByeIndex.transform.FindChild("YesNoBtns").gameObject.SetActive(true);
		goGoodByeIndex.transform.FindChild("YesNoBtns/Yes").gameObject.GetComponent<BtnMng>().strFuncName = "albumChk";
		goGoodByeIndex.transform.FindChild("YesNoBtns/Yes").gameObject.GetComponent<BtnMng>().strArrArg = new string[0];
		goGoodByeIndex.transform.FindChild("YesNoBtns/No").gameObject.GetComponent<BtnMng>().strFuncName = "cancelMatchMaking";
		
		TextChange.Instance.setBoTextBg(false);
	}

	/// <summary>
	/// After Yes on matchmaking. If the album is full, it jumps to row 66 to start the delete or
	/// skip choice. Otherwise it saves the record, resets the slot's iShit entries and deletes the
	/// slot. When bDie is set, the dialogue continues in manageTalkED, otherwise in manageTalk.
	/// </summary>
	public void albumChk()
	{
		if(goGoodByeIndex)
			goGoodByeIndex.transform.FindChild("YesNoBtns").gameObject.SetActive(false);
		
		// parentNo is taken before the album check, so playMatchMaking and the baby prefab choice
		// have it even on the album-full path.
		parentNo = CharaDataManager.Data.getCharaParam(iMatchMakingHum)["No"];

		if(CharaAlbumManager.Data.isMax())
		{
			TextChange.Instance.setEndColliderOff(true);
			TextChange.Instance.setBoTextBg(true);
			index = 66;
		}
		else
		{
			setParentData();
			saveAlbum();
			isAlubumSave = true;

			UserDataManager.Data.updateUserData("iShit" + iMatchMakingHum.ToString(), "0");
			UserDataManager.Data.updateUserData("nextShit" + iMatchMakingHum.ToString(), string.Empty);
			gcGame.setShitMark(false);
			
			CharaDataManager.Data.delCharaParam(iMatchMakingHum);
			
			// In the bDie case the EvolutionManager's text is switched and row 20 comes next; the
			// analytics event below is sent only in this case.
			if(bDie)
			{
				GameObject.FindWithTag("Manager").GetComponent<EvolutionManager>().setMasterText("sister");
				index = 20;
			}
		}
		
		bTextCollider = true;
		
		if(bDie)
		{
			string strEvent = "TimeDead";
			
			Dictionary<string,object> evo = new Dictionary<string, object>();				
			evo.Add(strEvent, 1);
			UnityEngine.Analytics.Analytics.CustomEvent(strEvent, evo);

			bTextCollider = true;
			TextChange.Instance.setEndColliderOff(false);
			TextChange.Instance.setBoTextBg(true);
			StartCoroutine("manageTalkED", 0);
		}
		else
		{
			bTextCollider = true;
			TextChange.Instance.setEndColliderOff(false);
			TextChange.Instance.setBoTextBg(true);
			StartCoroutine("manageTalk", 0);
		}
	}

	public void setMatchMakingHum(int iNo)
	{
		iMatchMakingHum = iNo;
	}

	/// <summary>
	/// Copies the leaving slot's data into the parent fields and finds its top food and top stat
	/// for setRecordMsg. A C-prefixed number stores zero stats and an empty name. Callers must set
	/// iMatchMakingHum first, and it must run before saveAlbum or setRecordMsg.
	/// </summary>
	public void setParentData()
	{
		parentNo = CharaDataManager.Data.getCharaParam(iMatchMakingHum)["No"];
		parentGender = CharaDataManager.Data.getCharaParam(iMatchMakingHum)["iGender"];
		parentStart = CharaDataManager.Data.getCharaParam(iMatchMakingHum)["start"];
		parentLastEvent = CharaDataManager.Data.getCharaParam(iMatchMakingHum)["LastEvent"];
		parentParentName = CharaDataManager.Data.getCharaParam(iMatchMakingHum)["Parent"];

		if(CharaDataManager.Data.getCharaParam(iMatchMakingHum)["No"].Substring(0,1) != "C")
		{
			iParentPhys = int.Parse(CharaDataManager.Data.getCharaParam(iMatchMakingHum)["iPhys"]);
			iParentClever = int.Parse(CharaDataManager.Data.getCharaParam(iMatchMakingHum)["iClever"]);
			iParentLove = int.Parse(CharaDataManager.Data.getCharaParam(iMatchMakingHum)["iLove"]);
			parentName = CharaDataManager.Data.getCharaParam(iMatchMakingHum)["Name"];
		}
		else
		{
			parentName = string.Empty;
			iParentPhys = 0;
			iParentClever = 0;
			iParentLove = 0;
		}
		
		DebugLogger.Log("parentNo :: " + parentNo);
		DebugLogger.Log("parentStart :: " + parentStart);
		DebugLogger.Log("parentName :: " + parentName);

		int[] iParam = new int[3]{iParentPhys, iParentClever, iParentLove};

		int[] food = new int[5];
		food[0] = int.Parse(CharaDataManager.Data.getCharaParam(iMatchMakingHum)["iFood1"]);
		food[1] = int.Parse(CharaDataManager.Data.getCharaParam(iMatchMakingHum)["iFood2"]);
		food[2] = int.Parse(CharaDataManager.Data.getCharaParam(iMatchMakingHum)["iFood3"]);
		food[3] = int.Parse(CharaDataManager.Data.getCharaParam(iMatchMakingHum)["iFood4"]);
		food[4] = int.Parse(CharaDataManager.Data.getCharaParam(iMatchMakingHum)["iFood5"]);
		iMAXFood = 1;

		// Arg-max with a strict comparison, so ties keep the earliest position. Example: food
		// {3,7,7,2,0} gives iMAXFood 2. All stats zero gives iMAXParam 1.
		int tmpMax = food[0];
		for(int j = 1;j < food.Length;j ++)
		{
			if(tmpMax < food[j])
			{
				iMAXFood = j + 1;
				tmpMax = food[j];
			}
		}

		iMAXParam = 1;
		tmpMax = iParam[0];
		for(int k = 1;k < iParam.Length;k ++)
		{
			if(tmpMax < iParam[k])
			{
				iMAXParam = k + 1;
				tmpMax = iParam[k];
			}
		}
		DebugLogger.Log("iMAXFood :: " + iMAXFood);
		DebugLogger.Log("iMAXParam :: " + iMAXParam);
	}

	/// <summary>
	/// Runs the wedding scene. It logs an analytics event, marks the review prompt for later, and
	/// cancels the leaving pet's local notifications.
	/// </summary>
	public IEnumerator execMatchMaking()
	{
		Dictionary<string, object> metriic = new Dictionary<string, object>();
		metriic.Add("MatchMaking", 1);
		UnityEngine.Analytics.Analytics.CustomEvent("MatchMaking", metriic);

		bJugdeReview = true;
		gcGame.cancelCharaLocalPush(iMatchMakingHum);

		// The 5 s white fade is half over at the 2.5 s wait, so the scene objects appear while the
		// screen is white; yield on the nested coroutine waits for the whole animation.
		gcGame.startFadeInOutWhite(5f);
		yield return new WaitForSeconds(2.5f);
		yield return StartCoroutine("playMatchMaking");
		AudioController.Stop("BGM_love");
		AudioController.PlayMusic("BGM_ham_sister",1f,0f,0f);

		// When the C-type conditions hold, the C-type route replaces the normal post-wedding rows.
		if(chkCtypeGet())
		{
			startCtypeGetMatchMakeing();
		}
		else
		{
			MatchMakingFlg = true;
			
			goGoodByeIndex.transform.FindChild("YesNoBtns").gameObject.SetActive(false);
			iEDPlace = 1;
			// Row 25 starts the post-match dialogue, and the "2" argument delays its start by 2
			// seconds.
			index = 25;
			bTextCollider = true;
			TextChange.Instance.setEndColliderOff(false);
			preManageTalk(new string[]{"2"});
			
			TextChange.Instance.setBoTextBg(true);
			isSkip = false;
		}
	}

	/// <summary>
	/// Builds and plays the wedding animation on panel 6 and destroys every object it made at the
	/// end. The partner prefab is the parent's letter plus "3_1"; for example "B2_1" gives
	/// "CharaB3_1". The two characters walk from ±460 to ±145 after a 1 s delay, react, then leave
	/// right together behind a white fade.
	/// </summary>
	public IEnumerator playMatchMaking()
	{
		AudioController.PlayMusic("BGM_love",1f,0f,0f);
		goMarriageBg = MyLibrary.MyMethod.setInstantiate("ED/MarriageBg");
		MyLibrary.MyMethod.setParrent(ref goMarriageBg, ref gcGame.goPanel6, Vector3.one, Vector3.zero, MyLibrary.MyMethod.ChildDepthType.Under);
		
		goMarriageChara = MyLibrary.MyMethod.setInstantiate("Chara/Chara" + parentNo);
		MyLibrary.MyMethod.setParrent(ref goMarriageChara, ref gcGame.goPanel6, Vector3.one, new Vector3(-460, -80, 0), MyLibrary.MyMethod.ChildDepthType.Under);
		goMarriageChara.GetComponent<BoxCollider>().enabled = false;
		goMarriageChara.GetComponent<UISprite>().depth = 16;
		goMarriageChara.GetComponent<UISprite>().spriteName = "chara" + parentNo + "walk1";
		goMarriageChara.GetComponent<UISpriteAnimation>().namePrefix = "chara"+ parentNo + "walk";
		goMarriageChara.GetComponent<UISpriteAnimation>().framesPerSecond = 3;
		goMarriageChara.GetComponent<UISpriteAnimation>().enabled = true;
		
		string partner = parentNo.Substring(0,1) + "3_1";
		goMarriagePartner = MyLibrary.MyMethod.setInstantiate("Chara/Chara" + partner);
		MyLibrary.MyMethod.setParrent(ref goMarriagePartner, ref gcGame.goPanel6,Vector3.one, new Vector3(460, -80, 0), MyLibrary.MyMethod.ChildDepthType.Under);
		goMarriagePartner.GetComponent<BoxCollider>().enabled = false;
		goMarriagePartner.GetComponent<UISprite>().spriteName = "chara"+ partner + "walk1";
		goMarriagePartner.GetComponent<UISpriteAnimation>().namePrefix = "chara"+ partner + "walk";
		// A Y rotation of 180 mirrors the partner so the two face each other; later flips turn
		// them around in the same way.
		goMarriagePartner.transform.SetEulerAnglesY(180f);
		goMarriagePartner.GetComponent<UISpriteAnimation>().framesPerSecond = 3;
		goMarriagePartner.GetComponent<UISpriteAnimation>().enabled = true;
		
		iTween.MoveTo(goMarriageChara,iTween.Hash(new object[]{"x",-145,"easeType","linear","isLocal",true, "time", 1f, "delay", 1f}));
		
		iTween.MoveTo(goMarriagePartner,iTween.Hash(new object[]{"x",145,"easeType","linear","isLocal",true, "time", 1f, "delay", 1f}));
		
		yield return new WaitForSeconds(2.5f);
		
		goMarriageChara.GetComponent<UISpriteAnimation>().enabled = false;
		goMarriagePartner.GetComponent<UISpriteAnimation>().enabled = false;
		
		goMarriageEffect_1 = MyLibrary.MyMethod.setInstantiate("Effect/EffectShock");
		MyLibrary.MyMethod.setParrent(ref goMarriageEffect_1, ref goMarriageChara, Vector3.one, new Vector3(0, 145, 0), MyLibrary.MyMethod.ChildDepthType.Under);
		
		goMarriageEffect_2 = MyLibrary.MyMethod.setInstantiate("Effect/EffectShock");
		MyLibrary.MyMethod.setParrent(ref goMarriageEffect_2, ref goMarriagePartner, Vector3.one, new Vector3(0, 145, 0), MyLibrary.MyMethod.ChildDepthType.Under);

		yield return new WaitForSeconds(1f);
		
		goMarriageChara.transform.SetEulerAnglesY(180f);

		// Deactivating and reactivating restarts the effect so the sprite swap to the think icon
		// plays from its start.
		goMarriageEffect_1.SetActive(false);
		goMarriageEffect_1.SetActive(true);
		goMarriageEffect_1.GetComponent<UISprite>().spriteName = "effect_think";
		goMarriageEffect_1.GetComponent<UISprite>().MakePixelPerfect();
		
		goMarriagePartner.transform.SetEulerAnglesY(0f);
		goMarriageEffect_2.transform.SetEulerAnglesY(0f);
		
		goMarriageEffect_2.SetActive(false);
		goMarriageEffect_2.SetActive(true);
		goMarriageEffect_2.GetComponent<UISprite>().spriteName = "effect_think";
		goMarriageEffect_2.GetComponent<UISprite>().MakePixelPerfect();

		yield return new WaitForSeconds(2f);

		TweenAlpha.Begin(goMarriageEffect_1, 0.3f, 0);
		TweenAlpha.Begin(goMarriageEffect_2, 0.3f, 0);
		
		yield return new WaitForSeconds(0.3f);

		goMarriageChara.transform.SetEulerAnglesY(0f);
		goMarriagePartner.transform.SetEulerAnglesY(180f);
		
		iTween.MoveTo(goMarriageChara,iTween.Hash(new object[]{"x",0,"easeType","linear","isLocal",true, "time", 1f}));
		goMarriageChara.GetComponent<UISpriteAnimation>().enabled = true;

		yield return new WaitForSeconds(2f);
		
		iTween.MoveTo(goMarriageChara,iTween.Hash(new object[]{"x",145,"easeType","linear","isLocal",true, "time", 1f}));

		// The partner is dropped to y -30 so it sits apart from the parent as they walk off
		// together to x 460.
		goMarriagePartner.transform.SetLocalPositionY(-30f);
		goMarriagePartner.transform.SetEulerAnglesY(0f);

		yield return new WaitForSeconds(1f);
		
		iTween.MoveTo(goMarriageChara,iTween.Hash(new object[]{"x",460,"easeType","linear","isLocal",true, "time", 2f}));
		iTween.MoveTo(goMarriagePartner,iTween.Hash(new object[]{"x",460,"easeType","linear","isLocal",true, "time", 2f}));
		goMarriagePartner.GetComponent<UISpriteAnimation>().enabled = true;
		
		// The fade starts 1.2 s into the 2 s exit walk, and the objects are destroyed 1.2 s later
		// while the screen is white.
		yield return new WaitForSeconds(1.2f);
		
		gcGame.startFadeInOutWhite(2f);
		
		yield return new WaitForSeconds(1.2f);
		
		Destroy(goMarriageChara);
		goMarriageChara = null;
		
		Destroy(goMarriagePartner);
		goMarriagePartner = null;
		
		Destroy(goMarriageEffect_1);
		goMarriageEffect_1 = null;
		
		Destroy(goMarriageEffect_2);
		goMarriageEffect_2 = null;
		
		Destroy(goMarriageBg);
		goMarriageBg = null;
	}

	/// <summary>
	/// Ends the wedding early. It fades for 0.5 s, destroys the scene objects at the half-way
	/// point, stops playMatchMaking by name, and then continues the same way as execMatchMaking's
	/// tail, without its text background and isSkip lines.
	/// </summary>
	public IEnumerator skipPlayMatchMaking()
	{
		if(isSkip)
			yield break;

		isSkip = true;
		gcGame.startFadeInOutWhite(0.5f);
		yield return new WaitForSeconds(0.25f);

		Destroy(goMarriageChara);
		goMarriageChara = null;
		
		Destroy(goMarriagePartner);
		goMarriagePartner = null;
		
		Destroy(goMarriageEffect_1);
		goMarriageEffect_1 = null;
		
		Destroy(goMarriageEffect_2);
		goMarriageEffect_2 = null;
		
		Destroy(goMarriageBg);
		goMarriageBg = null;

		// StopCoroutine with a string stops only instances started with the same string, which is
		// how execMatchMaking starts playMatchMaking.
		StopCoroutine("playMatchMaking");
		TextChange.Instance.setBoTextBg(true);

		isSkip = false;
		AudioController.Stop("BGM_love");
		AudioController.PlayMusic("BGM_ham_sister",1f,0f,0f);
		if(chkCtypeGet())
		{
			startCtypeGetMatchMakeing();
		}
		else
		{
			MatchMakingFlg = true;
			iEDPlace = 1;
			index = 25;
			bTextCollider = true;
			TextChange.Instance.setEndColliderOff(false);
			preManageTalk(new string[]{"2"});
		}
	}

	/// <summary>
	/// Called on a "BabyConfirm" row; Yes goes to getBaby and No to depositBaby.
	/// </summary>
	public void setBabySelect()
	{
		goGoodByeIndex.transform.FindChild("YesNoBtns").gameObject.SetActive(true);
		goGoodByeIndex.transform.FindChild("YesNoBtns/Yes").gameObject.GetComponent<BtnMng>().strFuncName = "getBaby";
		goGoodByeIndex.transform.FindChild("YesNoBtns/Yes").gameObject.GetComponent<BtnMng>().strArrArg = new string[0];
		goGoodByeIndex.transform.FindChild("YesNoBtns/No").gameObject.GetComponent<BtnMng>().strFuncName = "depositBaby";
	}

	/// <summary>
	/// Switches to the ED table at row 13 and makes the text background tappable again.
	/// </summary>
	public void getBaby()
	{
		goGoodByeIndex.transform.FindChild("YesNoBtns").gameObject.SetActive(false);
		setTextArr(EDTextArr);
		px = iEDTextIndex;
		index = 13;
		bTextCollider = true;
		preManageTalk(new string[]{"0"});
		TextChange.Instance.setBoTextBg(true);
		TextChange.Instance.setEndColliderOff(false);
	}

	/// <summary>
	/// Shows the deposit rows from row 15 of the ED table. In the bDie case the ED table is
	/// reloaded from the bundle first, so placeholders replaced earlier in this session start out
	/// unfilled again.
	/// </summary>
	public void depositBaby()
	{
		if(goGoodByeIndex)
			goGoodByeIndex.transform.FindChild("YesNoBtns").gameObject.SetActive(false);

		if(bDie)
		{
			dTalkText = abd.getABAssetDict<TextAsset>("sister");
			EDTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dTalkText["ED"], false);
		}

		TextChange.Instance.setEndColliderOff(false);
		setTextArr(EDTextArr);
		index = 15;
		bTextCollider = true;
		preManageTalk(new string[]{"0"});
		TextChange.Instance.setBoTextBg(true);
	}

	/// <summary>
	/// Deposit has been confirmed. Parent stats are zeroed so the coming baby inherits nothing, and
	/// DepogitFlg is raised for saveParam and cancelCase. The slot is then deleted and its iShit
	/// entries reset.
	/// </summary>
	public void execDeposit()
	{
		iParentPhys = 0;
		iParentClever = 0;
		iParentLove = 0;

		DepogitFlg = true;
		index = 17;
		bTextCollider = true;
		TextChange.Instance.setEndColliderOff(false);
		TextChange.Instance.setBoTextBg(true);
		preManageTalk(new string[]{"0"});

		CharaDataManager.Data.delCharaParam(iMatchMakingHum);
		CharaDataManager.Data.clearCharaParam();

		UserDataManager.Data.updateUserData("iShit" + iMatchMakingHum.ToString(), "0");
		UserDataManager.Data.updateUserData("nextShit" + iMatchMakingHum.ToString(), string.Empty);
		gcGame.setShitMark(false);
	}

	/// <summary>
	/// Setting iMatchMakingHum to 0 switches manageTalk's placeholder filling back to the goodbye
	/// or current character before row 23 is shown.
	/// </summary>
	public void cancelMatchMaking()
	{
		TextChange.Instance.StopCoroutine("textWriter");
		TextChange.Instance.setEndColliderOff(false);
		
		iMatchMakingHum = 0;
		goGoodByeIndex.transform.FindChild("YesNoBtns").gameObject.SetActive(false);
		index = 23;
		bTextCollider = true;
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Opens the baby choice case after a match. Each Ham child of Op/Case is replaced by a clone
	/// of the parent type's "1_1" prefab; for example parentNo "A2_1" gives "Chara/CharaA1_1".
	/// Every clone gets a fresh personality, a random local position with x in [-200, 200) and y in
	/// [-100, 100), and a tap handler whose arguments are its 1-based slot and that prefab code.
	/// </summary>
	public void setHamSelectMatchMaking()
	{
		// With MatchMakingFlg set, the previous row's text is shown again at once, because index
		// already points past it.
		if(MatchMakingFlg)
			TextChange.Instance.changeNomarlText(showTextArr[index - 1,0]);

		isED = true;

		for(int i = 0;i < iTmpPersonality.Length;i ++)
		{
			iTmpPersonality[i] = getParsonality();
		}

		TextChange.Instance.setBoTextBg(false);
		TextChange.Instance.setEndColliderOff(true);
		goLady.SetActive(false);
		if(goCase)
		{
			Destroy(goCase);
			goCase = null;
			Resources.UnloadUnusedAssets();
		}

		GameObject goTmpHam = Resources.Load("Chara/Chara" + parentNo.Substring(0,1) + "1_1") as GameObject;

		if(!bDie)
			TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalk";

		goCase = MyLibrary.MyMethod.setInstantiate("Op/Case");
		MyLibrary.MyMethod.setParrent(ref goCase, ref gcGame.goPanel5, Vector3.one, Vector3.zero, MyLibrary.MyMethod.ChildDepthType.Under);
		goCancelBtn = goCase.transform.FindChild("CancelBtn").gameObject;
		goCancelBtn.SetActive(true);
		goFinger = goCase.transform.FindChild("Finger").gameObject;
		for(int i = 0;i < goNewHam.Length;i ++)
		{
			goNewHam[i] = goCase.transform.FindChild("Ham" + (i + 1).ToString()).gameObject;
			
			Destroy(goNewHam[i]);
			goNewHam[i] = null;

			goNewHam[i] = Instantiate(goTmpHam) as GameObject;
			CharaCtrl ctrl = goNewHam[i].GetComponent<CharaCtrl>();
			ctrl.isOp = true;
			ctrl.setUseDefaultPrefix(true);
			ctrl.setSpritePrefix("chara" + parentNo.Substring(0,1) + "1_1");
			ctrl.enabled = true;
			ctrl.isParaChk = false;
			
			ctrl.isWelcome = true;
			BtnMng bm = goNewHam[i].GetComponent<BtnMng>();
			
			// Outside bDie the taps go to this screen by name ("LadyMain"); in the bDie case they
			// are sent to the manager instead.
			if(!bDie)
			{
				bm.strFuncName = "tapOpChara";
				bm.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
				bm.strTOName = "LadyMain";
			}
			else
			{
				bm.strFuncName = "tapOpChara";
				bm.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			}
			
			bm.strArrArg = new string[2]{(i + 1).ToString(), parentNo.Substring(0,1) + "1_1"};
			goNewHam[i].transform.parent = goCase.transform;
			goNewHam[i].transform.localPosition = new Vector3(UnityEngine.Random.Range(-200,200), UnityEngine.Random.Range(-100,100), 0);
			goNewHam[i].transform.localScale = Vector3.one;
		}
		
		goBtns = goCase.transform.FindChild("Btns").gameObject;
		goTmpHam = null;
	}

	/// <summary>
	/// Handles a tap on a baby in the case. isChoicing makes later taps do nothing until saveParam
	/// or a cancel path clears it. strArg[0] is the 1-based slot and strArg[1], if not empty,
	/// becomes newCharaNo.
	/// </summary>
	public void tapOpChara(string[] strArg)
	{
		DebugLogger.Log("isChoicing :: " + isChoicing);
		
		if(isChoicing)
			return;
		
		if(strArg[1] != null && strArg[1] != string.Empty)
		{
			newCharaNo = strArg[1];
		}
		
		TextChange.Instance.setPreManageTalk();
		
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "skipTextOp";
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[0];
		TextChange.Instance.StopCoroutine("textWriter");
		isChoicing = true;
		
		iCoiceChara = int.Parse(strArg[0]);
		goNewHam[iCoiceChara - 1].GetComponent<CharaCtrl>().tapOpChara();

		afterTapChara(iCoiceChara);
	}

	/// <summary>
	/// Shows the personality line for the tapped baby by type letter: A uses OP row 10, B row 11
	/// and any other row 12, each with the placeholder phrase replaced by the personality text.
	/// Only A and B turn on the Yes/No buttons here; the wiring below runs whenever those buttons
	/// are active.
	/// </summary>
	public void afterTapChara(int iTapCharaNo)
	{
		setFinger(iTapCharaNo);
		
		if(parentNo.Substring(0,1) == "A")
		{
			tmpStr = OPTextArr[10,2];
			tmpStr = tmpStr.Replace("ああなコよ。", PersonalityTextArr[iTmpPersonality[iCoiceChara - 1],1]);
			
			TextChange.Instance.changeText(tmpStr);
			
			goBtns.SetActive(true);
		}
		else if(parentNo.Substring(0,1) == "B")
		{
			tmpStr = OPTextArr[11,2];
			tmpStr = tmpStr.Replace("ああなコよ。", PersonalityTextArr[iTmpPersonality[iCoiceChara - 1],1]);
			
			TextChange.Instance.changeText(tmpStr);
			
			goBtns.SetActive(true);
		}
		else
		{
			tmpStr = OPTextArr[12,2];
			tmpStr = tmpStr.Replace("ああなコよ。", PersonalityTextArr[iTmpPersonality[iCoiceChara - 1],1]);
			
			TextChange.Instance.changeText(tmpStr);
		}

		if(goBtns.activeSelf)
		{
			goCancelBtn.SetActive(false);
			goBtns.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "decisionCharaED";
			goBtns.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strFuncName = "reselectCharaWelcome";
			
			if(!bDie)
			{
				goBtns.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
				goBtns.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strTOName = "LadyMain";
				goBtns.transform.FindChild("No").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
				goBtns.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strTOName = "LadyMain";
			}
			else
			{
				goBtns.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
				goBtns.transform.FindChild("No").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			}
		}
	}

	/// <summary>
	/// The baby is chosen: the dialogue moves to row 47 of the ED table (not swapped when bDie) and
	/// resumes with manageTalk, or with manageTalkED when bDie is set.
	/// </summary>
	public void decisionCharaED()
	{
		if(!bDie)
			setTextArr(EDTextArr);

		TextChange.Instance.setBoTextBg(false);
		TextChange.Instance.setEndColliderOff(false);
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalk";
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{"0"};
		tmpStr = null;
		TextChange.Instance.StopCoroutine("textWriter");
		goBtns.SetActive (false);
		isSelecting = false;
		index = 47;
		TextChange.Instance.goTextBg.SetActive(true);
		if(!bDie)	
		{
			StartCoroutine("manageTalk", 0f);
		}
		else
		{
			StartCoroutine("manageTalkED", 0f);
		}
	}

	/// <summary>
	/// Accepts the typed name; an empty label does nothing. The ED table is reloaded and copied
	/// fresh so the "【ハムスター名】" and name placeholders are unfilled, and talk resumes at row 53. On
	/// the C-type route, iCoiceChara is forced to 6, the slot used for the C-type character.
	/// </summary>
	public void confirmName(){
		if(uilInputName.text.Length == 0){
			return;
		}
		
		goNamePlate.SetActive(false);
		goLady.SetActive(true);
		goHam1.SetActive(true);
		TextChange.Instance.setBoTextBg(false);
		EDTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dTalkText["ED"], false);
		if(bDie)
		{
			if(bCtypeRoot)
				iCoiceChara = 6;
			
			dTalkText = abd.getABAssetDict<TextAsset>("sister");
			setTextArr(EDTextArr);
			GameObject.FindGameObjectWithTag("Manager").GetComponent<EvolutionManager>().setMasterText("ED");
			px = iEDTextIndex;
			index = 53;
			TextChange.Instance.goTextBg.SetActive(true);
			StartCoroutine("manageTalkED", 0f);
		}
		else
		{
			setTextArr(EDTextArr);
			GameObject.FindGameObjectWithTag("Manager").GetComponent<EvolutionManager>().setMasterText("ED");
			TextChange.Instance.goTextBg.SetActive(true);
			index = 53;
			StartCoroutine("manageTalk", 0f);
		}
	}

	/// <summary>
	/// Builds a Yes/No pair on panel 5 at its prefab position. Clearing the background handler name
	/// and turning off the colliders keeps a tap on the text from advancing while the choice is
	/// open. Callers rewire Yes and No afterwards.
	/// </summary>
	public void callYesNo()
	{
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = string.Empty;
		TextChange.Instance.setBoTextBg(false);
		goCallYesNo = MyLibrary.MyMethod.setInstantiate("ED/YesNoBtns");
		MyLibrary.MyMethod.setParrent(ref goCallYesNo, ref gcGame.goPanel5, Vector3.one, goCallYesNo.transform.localPosition, MyLibrary.MyMethod.ChildDepthType.Under);
		TextChange.Instance.setBoTextBg(false);
		TextChange.Instance.setEndColliderOff(true);
	}

	/// <summary>
	/// Writes the leaving character into the next album slot, or only sets isAlbumMax if the album
	/// is full. Photo number is 1, or a random 1..3 when iEvol is "2", since the int Range upper
	/// bound is exclusive. It also resets the slot's iShit entries and deletes and clears the
	/// character data, so setParentData must already have run.
	/// </summary>
	public void saveAlbum()
	{
		if(CharaAlbumManager.Data.isMax())
		{
			isAlbumMax = true;
			
			return;
		}
		
		int alubmIndex = CharaAlbumManager.Data.getAlbumIndex();
		int Num = 1;

		if(CharaDataManager.Data.getCharaParam(iMatchMakingHum)["iEvol"] == "2")
		{
			Num = UnityEngine.Random.Range(1, 4);
		}
		
		parentName = CharaDataManager.Data.getCharaParam(iMatchMakingHum)["Name"];
		
		DebugLogger.Log("saveAlbum parentName :: " +  parentName);

		string[] strCategory = new string[]{"charaNo", "recordMsg", "Name", "Gender", "iPhotoNo"};
		string[] strParam = new string[]{parentNo, setRecordMsg(), parentName, parentGender, Num.ToString()};
				
		CharaAlbumManager.Data.updateCharaAlbumMulti(alubmIndex, strCategory, strParam);

		UserDataManager.Data.updateUserData("iShit" + iMatchMakingHum.ToString(), "0");
		UserDataManager.Data.updateUserData("nextShit" + iMatchMakingHum.ToString(), string.Empty);
		gcGame.setShitMark(false);

		CharaDataManager.Data.delCharaParam(iMatchMakingHum);
		CharaDataManager.Data.clearCharaParam();
	}

	public void setEDPlace(int iNo)
	{
		iEDPlace = iNo;
	}

	/// <summary>
	/// Builds the album text: birth month and day, parent or plain-birth clause, top food, top
	/// stat, last walk event or a fixed clause, today's date and the ending phrase, with '@'
	/// between clauses. parentStart must hold a DateTime binary value, since FromBinary is applied
	/// to long.Parse of it. Example: iMAXFood 3 and iMAXParam 2 add the third food label and the
	/// second stat label.
	/// </summary>
	public string setRecordMsg()
	{
		string strRecord = string.Empty;
		DebugLogger.Log("parentStart setRecordMsg :: " + parentStart);
		System.DateTime dt = System.DateTime.FromBinary(long.Parse(parentStart));
		strRecord += dt.Month + "月" + dt.Day + "日　";
		
		if(parentParentName.Length > 0)
			strRecord += (parentParentName + "の子供として@生まれ引き取った。@");
		else
			strRecord += "に生まれた@";
		
		if(iMAXFood > 0)
		{
			switch(iMAXFood)
			{
				case 1:
					strRecord += ("ペレット");
					break;
				case 2:
					strRecord += ("ひまわりの種");
					break;
				case 3:
					strRecord += ("ニンジン");
					break;
				case 4:
					strRecord += ("チーズ");
					break;
				case 5:
					strRecord += ("おやつ");
					break;
			}
			strRecord += ("をよく食べ@");
		}
		
		if(iMAXParam >0)
		{
			switch(iMAXParam)
			{
				case 1:
					strRecord += ("体力");
					break;
				case 2:
					strRecord += ("かしこさ");
					break;
				case 3:
					strRecord += ("なつき度");
					break;
			}
			strRecord += ("が高かった@");
		}
		
		if(parentLastEvent.Length > 0)
		{
			strRecord += ("お散歩で" + parentLastEvent + "@");
		}
		else
		{
			strRecord += ("小屋でよく遊んだのを最後に@");
		}

		strRecord += (gcNT.Date.Month + "月" + gcNT.Date.Day + "日に");
		
		if(iEDPlace == 1)
		{
			strRecord += ("お見合いをしてお姉さんに預かってもらった。");
		}
		else if(iEDPlace == 2)
		{
			strRecord += ("寿命を迎えた。");
		}
		else if(iEDPlace == 3)
		{
			strRecord += ("なんらかの病気により死んでしまった。");
		}
		
		return strRecord;
	}

	/// <summary>
	/// Creates the new character in a slot and resumes the talk. In the ED path the number is the
	/// parent's letter plus "1_1". Otherwise getCharaType decides, slot 1 is used if its
	/// PlayerPrefs key is missing and slot 2 if not, and the C-type route jumps to row 64 with zero
	/// inheritance. It then writes stats, name, gender, personality and parent, schedules pushes,
	/// marks the book entry, cleans up panels and resets the flow flags.
	/// </summary>
	public void saveParam(){
		
		DebugLogger.Log("index :: " + index);
		DebugLogger.Log("isED :: " + isED);
		
		if(isED)
		{
			newCharaNo = parentNo.Substring(0, 1) + "1_1";
		}
		else
		{
			newCharaNo = getCharaType();
			
			if(!PlayerPrefs.HasKey("charaParam_1"))
				iMatchMakingHum = 1;
			else
				iMatchMakingHum = 2;

			if(bCtypeRoot)
			{
				index = 64;
				iParentClever = 0;
				iParentPhys = 0;
				iParentLove = 0;
			}
		}
		
		DebugLogger.Log("newCharaNo :: " + newCharaNo);

		CharaDataManager.Data.setInitParam(iMatchMakingHum);
		DebugLogger.Log("iParentPhys :: " + iParentPhys);
		DebugLogger.Log("iParentClever :: " + iParentClever);
		DebugLogger.Log("iParentLove :: " + iParentLove);
		// Each stat is the personality table's base value plus the parent's stat divided by
		// fTakeOver, rounded by RoundToInt, which rounds halves to even. Example: base 10, parent
		// 45, fTakeOver 3.0 gives 10 + 15 = 25. With 2.0 and parent 5 the 2.5 rounds to 2.
		string iTmpPhys = (int.Parse
			(TextChange.Instance.getTextDetail(iPersonalityCsvIndex, iTmpPersonality[iCoiceChara - 1], 2)) + Mathf.RoundToInt(iParentPhys / gcGame.fTakeOver)).ToString();

		string iTmpClever = (int.Parse
			(TextChange.Instance.getTextDetail(iPersonalityCsvIndex, iTmpPersonality[iCoiceChara - 1], 3)) + Mathf.RoundToInt(iParentClever / gcGame.fTakeOver)).ToString();

		string iTmpLove = (int.Parse
			(TextChange.Instance.getTextDetail(iPersonalityCsvIndex, iTmpPersonality[iCoiceChara - 1], 4)) + Mathf.RoundToInt(iParentLove / gcGame.fTakeOver)).ToString();
			
		DebugLogger.Log("parentName :: " + parentName);

		// An empty name becomes a single space so the Parent field is still written. Deposit,
		// C-type route and C parents then clear it, which leaves out the second Parent entry.
		if(parentName == string.Empty)
		{
			parentName = " ";
		}
		
		DebugLogger.Log("bCtypeRoot :: " + bCtypeRoot);
		if(DepogitFlg || bCtypeRoot)
		{
			if(bCtypeRoot)
			{
				parentNameTmp = parentName;
			}
			parentName = string.Empty;
		}

		DebugLogger.Log("parentNo :: " + parentNo);
		if(parentNo != string.Empty && parentNo.Substring(0,1) == "C")
		{
			parentName = string.Empty;
		}
		
		string[] strCategory;
		string[] strParam;
		
		if(parentName != string.Empty && parentName != null)
		{
			// This list names Parent twice: first with an empty value, then with parentName.
			strCategory = new string[]{"No", "Name", "iPhys", "iClever", "iLove", "Parent", "iGender", "Perso", "Parent"};
			strParam = new string[]{newCharaNo, uilInputName.text, iTmpPhys, iTmpClever, iTmpLove, string.Empty, iGender.ToString(), iTmpPersonality[iCoiceChara - 1].ToString(), parentName};
		}
		else
		{
			strCategory = new string[]{"No", "Name", "iPhys", "iClever", "iLove", "Parent", "iGender", "Perso"};
			strParam = new string[]{newCharaNo, uilInputName.text, iTmpPhys, iTmpClever, iTmpLove, string.Empty, iGender.ToString(), iTmpPersonality[iCoiceChara - 1].ToString()};
		}
		
		CharaDataManager.Data.updateCharaParamMulti(iMatchMakingHum, strCategory, strParam);
		UserDataManager.Data.setNowChara(iMatchMakingHum);
		
		// nextShit starts from the current clock time, stored as a DateTime binary string.
		UserDataManager.Data.updateUserData("nextShit" + iMatchMakingHum.ToString(), gcNT.Date.ToBinary().ToString());
		
		pw = GameObject.FindGameObjectWithTag("Manager").GetComponent<PushManager>();
		pw.evoPush(iMatchMakingHum);
		pw.babyTimeDeadPush(iMatchMakingHum);
		pw.manpukuZeroPush(iMatchMakingHum);

		DebugLogger.Log("iCoiceChara :: " + iCoiceChara);
		
		// On the welcome path, a C-type pick (slot 6) while iCTypeGetFlg is 1 passes 1000 to
		// updateUserMoney, shows the floating price text by the coin counter, and moves to row 64.
		// The floating object is destroyed after 3 s, while waitForAddTapMob hides it after 1.2 s.
		if(bWelcome && iCoiceChara == 6 && UserDataManager.Data.getUserData("iCTypeGetFlg") == 1)
		{
			UserDataManager.Data.updateUserMoney(-1 *iCTypeMoney);

			gcGame.updateCoinText();
			
			gcGame.userSync();
			
			goMoveText = MyLibrary.MyMethod.setInstantiate("Common/MoveText");
			MyLibrary.MyMethod.setParrent(ref goMoveText, ref gcGame.goCoinNum, Vector3.one, goMoveText.transform.localPosition, MyLibrary.MyMethod.ChildDepthType.Under);
			StartCoroutine(waitForAddTapMob(goMoveText, StringWidthConverter.ConvertToFullWidth(iCTypeMoney.ToString())));
			Destroy(goMoveText, 3f);
			goMoveText = null;

			index = 64;
		}
		
		if(iCoiceChara == 6 && newCharaNo == "C1_1")
		{
			UserDataManager.Data.updateUserData("iCTypeGetFlg", "1");
		}
		
		int iTmpIndex = 0;
		// Finds the charainfo row for the new character's number, or for the parent's letter plus
		// "1_1" in the ED path. If nothing matches, book entry 0 is marked.
		for(int i = 0;i < TextChange.Instance.getTextArrLength(iCharaInfoCsvIndex, 0);i ++)
		{
			if(isED)
			{
				if(parentNo.Substring(0, 1) + "1_1" == TextChange.Instance.getTextDetail(iCharaInfoCsvIndex, i, 0))
				{
					iTmpIndex = i;
					break;
				}
			}
			else
			{
				if(newCharaNo == TextChange.Instance.getTextDetail(iCharaInfoCsvIndex, i, 0))
				{
					iTmpIndex = i;
					break;
				}
			}
		}
		
		if(!UserDataManager.Data.getBookDataArr(iTmpIndex))
		{
			UserDataManager.Data.setBookDataArr(iTmpIndex, true);
		}
		
		Destroy(goCase);
		goCase = null;
		Destroy(goNamePlate);
		goNamePlate = null;
		Destroy(goGoodByeIndex);
		goGoodByeIndex = null;
		// A completed match, with no deposit and not on the C-type route, continues from row 56.
		if(MatchMakingFlg && !DepogitFlg && !bCtypeRoot)
		{
			index = 56;
		}
		bTextCollider = true;
		TextChange.Instance.setEndColliderOff(false);
		TextChange.Instance.setBoTextBg(true);
		
		DebugLogger.Log("index :: " + index);
		
		TextChange.Instance.StopCoroutine("textWriter");
		preManageTalk(new string[]{"0"});

		isED = false;
		
		bWelcome = false;
		bPersonalityIndex = 0;
		isChoicing = false;
		DepogitFlg = false;

		gcGame.userAndCharaSync();

		if(goCase)
		{
			Destroy(goCase);
			goCase = null;
		}
		
		if(goCallYesNo)
		{
			Destroy(goCallYesNo);
			goCallYesNo = null;
		}
		
		if(goNamePlate)
		{
			Destroy(goNamePlate);
			goNamePlate = null;
		}

		DebugLogger.Log("MatchMakingFlg :: " + MatchMakingFlg);
		DebugLogger.Log("bDie :: " + bDie);
	}

	/// <summary>
	/// Returns the coin reward in charainfo column 10 for the row whose column 0 equals parentNo,
	/// or 0 when no row matches.
	/// </summary>
	public int chkCoinGetNum()
	{
		for(int i = 0; i < CharaInfoTextArr.GetLength(0) - 1;i ++)
		{
			if(parentNo == CharaInfoTextArr[i,0])
			{
				return int.Parse(CharaInfoTextArr[i,10]);
			}
		}

		return 0;
	}

	/// <summary>
	/// When the parent's row grants coins, it passes that count to updateUserData for "iMoney" and
	/// opens the manager's item-get panel labelled with the amount. With a reward of 0 nothing is
	/// shown.
	/// </summary>
	public void coinGet()
	{
		if(chkCoinGetNum() > 0)
		{

			TextChange.Instance.StopCoroutine("textWriter");

			UserDataManager.Data.updateUserData("iMoney", chkCoinGetNum());
			gcGame.updateCoinText();

			gcGame.controlItemGet(new string[]{"1"});
			gcGame.uisItemGet.spriteName = "item_money";
			gcGame.uisItemGet.MakePixelPerfect();
			gcGame.uilItemGetTitle.text = "ハムコイン×" + StringWidthConverter.ConvertToFullWidth(chkCoinGetNum().ToString()) + "を\r\n手に入れた！";
			gcGame.uilDescription.gameObject.transform.parent.gameObject.SetActive(false);
			gcGame.bmItemGet.strFuncName = "controlItemGet";
			gcGame.bmItemGet.strArrArg = new string[]{"0"};

			TextChange.Instance.setBoTextBg(true);
			bTextCollider = true;
			TextChange.Instance.setEndColliderOff(false);
		}
	}

	/// <summary>
	/// True only when the book count has reached iCTypeGetNum and both iCTypeGetFlg and iCTypeEvent
	/// are still 0. startGetBaby and cCypeGet set iCTypeEvent to 1, which turns this off
	/// afterwards.
	/// </summary>
	public bool chkCtypeGet()
	{
		if (UserDataManager.Data.getBookNum() >= gcGame.iCTypeGetNum
			 && UserDataManager.Data.getUserData("iCTypeGetFlg") == 0
				 && UserDataManager.Data.getUserData("iCTypeEvent") == 0 
				)
		{
			return true;
		}
			
		return false;
	}

	/// <summary>
	/// Runs one dialogue row. It acts on the column 3 command, shows the speaker name, fills
	/// placeholders, shows the text, sets the face and advances index. Several commands jump, hand
	/// off or end with yield break before the text step. When bDie is set, manageTalkED runs in its
	/// place. Rows are only advanced here or by the explicit index jumps in the flow methods.
	/// </summary>
	public IEnumerator manageTalk(float textDelay = 0f)
	{
		if(bDie)
		{
			StartCoroutine("manageTalkED", 0f);
			yield break;
		}

		bTextChange = true;
		// Until the row has finished typing, a tap calls skipText with px, the current row and
		// "1".
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "skipText";
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{
				px.ToString()
				, index.ToString()
				, ("1")
		};
		iTmpIndex = index;
		if(goCallYesNo)
		{
			Destroy(goCallYesNo);
			goCallYesNo = null;
			Resources.UnloadUnusedAssets();
		}
		// Column 3 of the current row is the command; rows without a listed command fall through
		// to plain text display.
		if(showTextArr[index, 3] == "next")
		{
			isSelecting = true;
			setHamSelect();
		}
		else if(showTextArr[index, 3] == "attack")
		{
			yield return StartCoroutine("hamAttack");
		}
		else if(showTextArr[index, 3] == "name")
		{
			DebugLogger.Log("bCtypeRoot :: " + bCtypeRoot);
			// On the C-type route the name plate gets the C-type confirm, and Cancel goes to
			// cancelCTypeGet after a matchmaking or to cTypeForm otherwise.
			if(bCtypeRoot)
			{
				goLady.SetActive(false);
				goHam1.SetActive(false);
				TextChange.Instance.goTextBg.SetActive(false);
				callNamePlateCTypeGet();
				goNamePlate.transform.FindChild("Btns/OK").gameObject.GetComponent<BtnMng>().strFuncName = "confirmNameCTypeGet";
				if(bCtypeMatchMakeingFlg)
				{
					goNamePlate.transform.FindChild("Btns/Cancel").gameObject.GetComponent<BtnMng>().strFuncName = "cancelCTypeGet";
				}
				else
				{
					goNamePlate.transform.FindChild("Btns/Cancel").gameObject.GetComponent<BtnMng>().strFuncName = "cTypeForm";
				}
			}
			else
				callNamePlate();
			goNamePlate.transform.FindChild("Btns/Random").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
			goNamePlate.transform.FindChild("Btns/Random").gameObject.GetComponent<BtnMng>().strTOName = "LadyMain";
			goNamePlate.transform.FindChild("Btns/OK").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
			goNamePlate.transform.FindChild("Btns/OK").gameObject.GetComponent<BtnMng>().strTOName = "LadyMain";
			goNamePlate.transform.FindChild("Btns/Cancel").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
			goNamePlate.transform.FindChild("Btns/Cancel").gameObject.GetComponent<BtnMng>().strTOName = "LadyMain";
		}
		else if(showTextArr[index, 3] == "confirm")
		{
			DebugLogger.Log("index :: " + index);
			tmpStr = showTextArr[index, 1];
			DebugLogger.Log("tmpStr :: " + tmpStr);
			DebugLogger.Log("uilInputName.text :: " + uilInputName.text);
			tmpStr = tmpStr.Replace("【ハムスター名】", uilInputName.text);
			TextChange.Instance.changeText(tmpStr);
			callYesNo();
		}
		else if(showTextArr[index, 3] == "book")
		{
			// The book reward panel covers the screen; its collider turns on after 2 s via
			// changeBookCollider, and row 22 below reverses this.
			gcGame.controlItemGet(new string[]{"1"});
			gcGame.itemGetColliderOnOff(false);
			Invoke("changeBookCollider", 2f);
			goLady.SetActive(false);
			goHam1.SetActive(false);
			TextChange.Instance.goTextBg.SetActive(false);
		}
		else if(showTextArr[index, 3] == "End")
		{
			// Returning to the top menu. A chat swaps back to the top table, and the menu comes
			// back unless the help index is open.
			isDetailProgress = false;
			if(isSisterTalking)
			{
				setTextArr(TopTalkTextArr);
			}

			if(!isHelp)
			{
				goLadyMainTitle.SetActive(true);
				goLadyMainBtnBg.SetActive(true);
				goLadyMainBackBtn.SetActive(true);
			}
			TextChange.Instance.setEndColliderOff(true);
			TextChange.Instance.setBoTextBg(false);
			index = 0;
		}
		else if(showTextArr[index, 3] == "Buy")
		{
			bTextCollider = false;
			TextChange.Instance.setEndColliderOff(true);
			TextChange.Instance.setBoTextBg(false);
			gcGame.callShopPromo();
		}
		else if(showTextArr[index, 3] == "Case")
		{
			setHamSelectWelcome();
		}
		else if(showTextArr[index, 3] == "CaseMatchMaking")
		{
			setHamSelectMatchMaking();
		}
		else if(showTextArr[index, 3] == "CoinGet")
		{
			coinGet();
			bTextCollider = true;
		}
		else if(showTextArr[index, 3] == "DepositConfirm")
		{
			callYesNo();
			goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "execDeposit";
			goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strFuncName = "getBaby";
			tmpStr = showTextArr[index - 1, 1];
			TextChange.Instance.changeNomarlText(tmpStr);
			bTextChange = false;
		}
		else if(showTextArr[index, 3] == "Welcome")
		{
			callYesNo();
			if(MatchMakingFlg)
				goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "setHamSelectWelcome";
			else
				goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "setHamSelect";

			goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strFuncName = "preManageTalk";
			goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strArrArg = new string[]{"0"};
			tmpStr = showTextArr[index - 1, 1];
			TextChange.Instance.changeNomarlText(tmpStr);
			bTextChange = false;
		}
		else if(showTextArr[index, 3] == "BabyConfirm" || showTextArr[index, 3] == "MatchmakingConfirm")
		{
			tmpStr = showTextArr[index - 1, 1];
			TextChange.Instance.changeNomarlText(tmpStr);
			bTextChange = false;
		}
		else if(showTextArr[index, 3] == "CTypeBranch")
		{
			// If the C-type conditions hold, the C-type route takes over; otherwise this row is
			// skipped by running the next one.
			if(chkCtypeGet())
			{
				startCtypeGetMatchMakeing();
			}
			else
			{
				index++;
				StartCoroutine("manageTalk", 0);
			}

			yield break;
		}
		else if(showTextArr[index, 3] == "CTypeConfirm")
		{
			DebugLogger.Log("index :: " + index);
			bTextCollider = false;
			TextChange.Instance.setEndColliderOff(true);
			TextChange.Instance.setBoTextBg(false);
			callYesNo();
			BtnMng bmYes = goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>();

			goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<UISprite>().spriteName = "button_baby";
			goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<UISprite>().MakePixelPerfect();
			BtnMng bmNo = goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>();
			bmNo.strSEName = "SE_button2";

			goCallYesNo.transform.FindChild("No").gameObject.GetComponent<UISprite>().spriteName = "button_mysterykid";
			goCallYesNo.transform.FindChild("No").gameObject.GetComponent<UISprite>().MakePixelPerfect();
			// Yes keeps the normal baby and No takes the C-type route via cCypeGet("1"); both
			// buttons get new sprites.
			bmYes.strFuncName = "startGetBaby";
			bmYes.strArrArg = new string[]{string.Empty};
			bmNo.strFuncName = "cCypeGet";
			bmNo.strArrArg = new string[]{"1"};
		}
		else if(showTextArr[index, 3] == "backMain")
		{
			// Leaves the screen for the main room. It fades, syncs if an ID exists, moves the text
			// background back to panel 3, reloads the current character, and asks for a review
			// once after a matchmaking.
			gcGame.startFadeInOutWhite(1f);
			yield return new WaitForSeconds(0.5f);

			if(SyncExecMng.instance.haveID())
			{
				SyncExecMng.instance.StartCoroutine("goAllSync");
			}
			gcGame.setRoomName();
			TextChange.Instance.changeNomarlText(string.Empty);
			TextChange.Instance.StopCoroutine("textWriter");
			TextChange.Instance.setUnderBgParent(gcGame.goPanel3);
			TextChange.Instance.onOffUnderBg(false);
			gcGame.setCoinNumParent(gcGame.goHeaderBtns);
			parentName = string.Empty;
			bCtypeRoot = false;
			
			gcGame.delChara();
			CharaDataManager.Data.changeCharaParam(UserDataManager.Data.getNowChara());
			UserDataManager.Data.setBGMChange(0);
			StartCoroutine(gcGame.controlLadyMain(new string[]{"0"}));
			gcGame.returnMain();
			if(bJugdeReview)
			{
				gcGame.controlReview(new string[]{"1"});
			}

			bJugdeReview = false;
			yield break;
		}
		else if(showTextArr[index, 3] == "Confirm0" || showTextArr[index, 3] == "Confirm1"
			|| showTextArr[index, 3] == "Confirm2" || showTextArr[index, 3] == "Confirm3"
				|| showTextArr[index, 3] == "Confirm4")
		{
			// Confirm0 to Confirm4 share one Yes/No pair. Both buttons pass the command name, and
			// cCypeGet maps No to the row for that step. Only Confirm0 also rolls personalities,
			// picks the last slot and opens the C-type panel.
			if(!goCallYesNo)
				callYesNo();

			BtnMng bmYes = goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>();
			BtnMng bmNo = goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>();
			bmYes.strFuncName = "cCypeGet";
			bmYes.strArrArg = new string[]{"1", showTextArr[index, 3]};
			bmNo.strFuncName = "cCypeGet";
			bmNo.strArrArg = new string[]{"0", showTextArr[index, 3]};

			if(showTextArr[index, 3] == "Confirm0")
			{
				bTextChange = false;
				TextChange.Instance.changeNomarlText(showTextArr[index - 1, 1]);
				for(int i = 0;i < iTmpPersonality.Length;i ++)
				{
					iTmpPersonality[i] = getParsonality();
				}
				
				iCoiceChara = iTmpPersonality.Length;
				
				DebugLogger.Log("iCoiceChara :: " + iCoiceChara);
				
				goName.SetActive(true);
				uilName.text = showTextArr[index, 0];

				goCase = MyLibrary.MyMethod.setInstantiate("Chara/CTypePanel");
				MyLibrary.MyMethod.setParrent(ref goCase, ref gcGame.goPanel5, Vector3.one, Vector3.zero, MyLibrary.MyMethod.ChildDepthType.Under);
			}
		}
		else if(showTextArr[index, 3] == "RecordCheck")
		{
			// When the album is full, the previous row is shown in full with '@' replaced and talk
			// jumps to row 63. Otherwise the record is saved here.
			if(CharaAlbumManager.Data.isMax())
			{
				TextChange.Instance.StopCoroutine("textWriter");
				TextChange.Instance.uilTextObj.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(showTextArr[index - 1,1],'@');
				index = 63;
				StartCoroutine("manageTalk", 0);
				yield break;
			}
			setParentData();
			saveAlbum();
			isAlubumSave = true;
		}
		else if(showTextArr[index, 3] == "DeleteSelect")
		{
			if(!goCallYesNo)
				callYesNo();

			BtnMng bmYes = goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>();
			BtnMng bmNo = goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>();
			bmYes.strFuncName = "callAlubum";
			bmYes.strArrArg = new string[0];
			bmNo.strFuncName = "deleteConfirm";
			bmNo.strArrArg = new string[0];
		}
		else if(showTextArr[index, 3] == "DeleteConfirm")
		{
			if(!goCallYesNo)
				callYesNo();

			BtnMng bmYes = goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>();
			BtnMng bmNo = goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>();
			bmYes.strFuncName = "noSaveAlbum";
			bmYes.strArrArg = new string[0];
			bmNo.strFuncName = "cancelMatchMaking";
			bmNo.strArrArg = new string[0];
		}
		else if(showTextArr[index, 3] == "restart")
		{
			// Jumps back to row 21 and runs it at once.
			index = 21;
			StartCoroutine("manageTalk", 0);
			yield break;
		}
		else if(showTextArr[index, 3] == "execMatchmaking")
		{
			bTextCollider = true;
			TextChange.Instance.setEndColliderOff(true);
			TextChange.Instance.setBoTextBg(false);
			// Waits for the writer coroutine to finish typing this row, then starts the wedding
			// sequence.
			yield return TextChange.Instance.StartCoroutine("textWriter", showTextArr[index, 1]);
			StartCoroutine("execMatchMaking");
			yield break;
		}

		// Row 22 follows the book reward and undoes what the "book" branch hid, including the
		// pending collider switch.
		if(index == 22)
		{
			goLady.SetActive(true);
			goHam1.SetActive(true);
			TextChange.Instance.goTextBg.SetActive(true);
			gcGame.controlItemGet(new string[]{"0"});
			CancelInvoke("changeBookCollider");
		}
		
		if(bTextChange)
		{
			TextChange.Instance.uilTextObj.text = string.Empty;
		}
		
		yield return new WaitForSeconds(textDelay);
		
		if(!TextChange.Instance.goText.activeSelf)
		{
			TextChange.Instance.goText.SetActive(true);
		}
		
		// A non-empty column 0 is the speaker name. The name plate is looked up lazily in case the
		// base class had not found it yet.
		if(showTextArr[index,0] != string.Empty)
		{
			if(!goName)
			{
				goName = TextChange.Instance.goTextBg.transform.FindChild("NameBg").gameObject;
				uilName = goName.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
			}
			
			goName.SetActive(true);
			uilName.text = showTextArr[index,0];
		}
		else
		{
			goName.SetActive(false);
		}
		
		if(showTextArr[index, 3] != "confirm")
		{
			DebugLogger.Log("iMatchMakingHum :: " + iMatchMakingHum);
			// Placeholder filling: with no matchmaking slot, "□□" takes the goodbye name, the
			// goodbye slot's name or the current character's name. Otherwise parentName fills both
			// marks, or "□□" takes the slot's name, and parentNameTmp fills any "■■" left. The
			// result is written back into showTextArr.
			if(iMatchMakingHum == 0)
			{
				if(iGoodByeNo != 0)
				{
					if(goodbyeName.Length > 0)
					{
						showTextArr[index, 1] = showTextArr[index, 1].Replace("□□", goodbyeName);
					}
					else
					{
						showTextArr[index, 1] = showTextArr[index, 1].Replace("□□", CharaDataManager.Data.getCharaParam(iGoodByeNo)["Name"]);
					}
				}
				else
				{
					showTextArr[index, 1] = showTextArr[index, 1].Replace("□□", CharaDataManager.Data.charaParamData["Name"]);
				}
			}
			else
			{
				DebugLogger.Log("parentName :: " + parentName);
				if(parentName != string.Empty)
				{
					showTextArr[index, 1] = showTextArr[index, 1].Replace("■■", parentName);
					showTextArr[index, 1] = showTextArr[index, 1].Replace("□□", parentName);
				}else{
					showTextArr[index, 1] = showTextArr[index, 1].Replace("□□", CharaDataManager.Data.getCharaParam(iMatchMakingHum)["Name"]);
				}

				if(parentNameTmp != string.Empty)
				{
					showTextArr[index, 1] = showTextArr[index, 1].Replace("■■", parentNameTmp);
				}
			}
			
			if(bTextChange)
			{
				TextChange.Instance.changeText(showTextArr[index, 1]);
			}
			
			// These commands act after the text: "MatchmakingConfirm" opens the Yes/No,
			// "CancelMatchMaking" closes the panel, and "BabyConfirm" opens the baby choice.
			// "topReturn" stops without advancing index.
			if(showTextArr[index, 3] == "End")
			{
				if(isSisterTalking)
				{
					setTextArr(TalkTextArr);
				}
			}
			else if(showTextArr[index, 3] == "MatchmakingConfirm")
			{
				bTextCollider = false;
				TextChange.Instance.setEndColliderOff(true);
				TextChange.Instance.setBoTextBg(false);
				setMatchMakingSelect();
			}
			else if (showTextArr[index, 3] == "CancelMatchMaking")
			{
				delGoodByeIndex();
				yield break;
			}
			else if (showTextArr[index, 3] == "BabyConfirm")
			{
				setBabySelect();
				yield break;
			}
			else if (showTextArr[index, 3] == "topReturn")
			{
				yield break;
			}
			else if (showTextArr[index, 3] == "Juduge" && !bCtypeRoot)
			{
				index += 3;
			}
		}
		
		if(showTextArr[index,2] != string.Empty && uisLadyFace)
		{
			uisLadyFace.spriteName = showTextArr[index,2];
		}
		
		index ++;
	}

	/// <summary>
	/// The name plate's Cancel on the C-type route outside matchmaking; it restores the lady and
	/// text background and returns to row 41 of the top table.
	/// </summary>
	public void cTypeForm()
	{
		TextChange.Instance.onOffTextBg(true);
		TextChange.Instance.setEndColliderOff(false);
		TextChange.Instance.setBoTextBg(true);
		goLady.SetActive(true);
		goHam1.SetActive(true);
		setTextArr(TopTalkTextArr);
		Destroy(goNamePlate);
		goNamePlate = null;
		index = 41;
		StartCoroutine("manageTalk", 0);
	}

	/// <summary>
	/// Goes back to the delete-or-skip prompt at row 66 after leaving the album.
	/// </summary>
	public void backDeleteSelect()
	{
		index = 66;
		TextChange.Instance.StopCoroutine("textWriter");
		tmpStr = showTextArr[index, 1];
		TextChange.Instance.changeNomarlText(tmpStr);
		bTextCollider = true;
		TextChange.Instance.setEndColliderOff(false);
		TextChange.Instance.setBoTextBg(true);
		if(!bDie)
		{
			StartCoroutine("manageTalk", 0);
		}
		else
		{
			StartCoroutine("manageTalkED", 0);
		}
	}

	/// <summary>
	/// Opens the album so the player can free a slot. It fades for 1.2 s, swaps screens at 0.6 s,
	/// and turns on delete mode 0.6 s after that. Its back button calls delAlbum on this screen, or
	/// on the manager when bDie is set.
	/// </summary>
	public IEnumerator callAlubum()
	{
		gcGame.startFadeInOutWhite(1.2f);
		yield return new WaitForSeconds(0.6f);
		
		gcGame.changeCommonText("アルバムを一つ以上削除してください。", true);
		goLady.SetActive(false);
		if(goGoodByeIndex)
			goGoodByeIndex.SetActive(false);
		TextChange.Instance.onOffUnderBg(false);
		
		goCallYesNo.SetActive(false);
		goAlbumMain = MyLibrary.MyMethod.setInstantiate("Record/AlbumMain");
		if(!bDie)
		{
			base.transform.FindChild("Bg").gameObject.SetActive(false);
			MyLibrary.MyMethod.setParrent(ref goAlbumMain, ref gcGame.goPanel4, Vector3.one, Vector3.zero, MyLibrary.MyMethod.ChildDepthType.Under);
		}
		else
		{
			MyLibrary.MyMethod.setParrent(ref goAlbumMain, ref gcGame.goPanel5, Vector3.one, Vector3.zero, MyLibrary.MyMethod.ChildDepthType.Under);
		}
		goAlbumMain.name = "Album";
		goAlbumMain.transform.FindChild("PageTurnOver").gameObject.SetActive(false);
		if(bDie)
		{
			goAlbumMain.transform.FindChild("BackBtn").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
		}
		else
		{
			goAlbumMain.transform.FindChild("BackBtn").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
			goAlbumMain.transform.FindChild("BackBtn").gameObject.GetComponent<BtnMng>().strTOName = "LadyMain";
		}
		
		goAlbumMain.transform.FindChild("BackBtn").gameObject.GetComponent<BtnMng>().strFuncName = "delAlbum";		
		goAlbumMain.transform.FindChild("DeleteBtn").gameObject.SetActive(false);
		yield return new WaitForSeconds(0.6f);
		goAlbumMain.GetComponent<AlbumManager>().controlDelBtn(new string[]{"1"});
	}

	/// <summary>
	/// Closes the album. If a slot is now free, the Yes/No is destroyed, row 20 is set and the
	/// record is saved with the slot data cleared. If it is still full, talk returns to row 66 with
	/// the Yes/No shown again.
	/// </summary>
	public void delAlbum()
	{
		TextChange.Instance.StopCoroutine("textWriter");
		Destroy(goAlbumMain);
		goAlbumMain = null;
		if(!CharaAlbumManager.Data.isMax())
		{
			Destroy(goCallYesNo);
			goCallYesNo = null;
			Resources.UnloadUnusedAssets();
			
			index = 20;
		}
		else
		{
			index = 66;
			goCallYesNo.SetActive(true);
		}

		goLady.SetActive(true);
		if(goGoodByeIndex)
			goGoodByeIndex.SetActive(true);
		TextChange.Instance.onOffUnderBg(true);
		
		if(!bDie)
		{
			TextChange.Instance.setEndColliderOff(false);
			TextChange.Instance.setBoTextBg(true);
			base.transform.FindChild("Bg").gameObject.SetActive(true);
			StartCoroutine("manageTalk", 0);
		}
		
		if(!CharaAlbumManager.Data.isMax())
		{
			setParentData();
			saveAlbum();
			isAlubumSave = true;

			UserDataManager.Data.updateUserData("iShit" + iMatchMakingHum.ToString(), "0");
			UserDataManager.Data.updateUserData("nextShit" + iMatchMakingHum.ToString(), string.Empty);
			CharaDataManager.Data.delCharaParam(iMatchMakingHum);
			gcGame.setShitMark(false);
			StartCoroutine("manageTalkED", 0);
			TextChange.Instance.setEndColliderOff(false);
			TextChange.Instance.setBoTextBg(true);
		}
	}

	/// <summary>
	/// Row 68 asks to go on without saving. "■■" is filled from the leaving pet, whose name is also
	/// kept as parentName.
	/// </summary>
	public void deleteConfirm()
	{
		index = 68;
		TextChange.Instance.StopCoroutine("textWriter");
		tmpStr = showTextArr[index, 1];
		tmpStr = tmpStr.Replace("■■", CharaDataManager.Data.getCharaParam(iMatchMakingHum)["Name"]);
		// parentName keeps the name because iMatchMakingHum is still set, so manageTalk fills
		// later rows from it after the slot is deleted.
		parentName = CharaDataManager.Data.getCharaParam(iMatchMakingHum)["Name"];
		TextChange.Instance.changeNomarlText(tmpStr);

		if(!bDie)
		{
			StartCoroutine("manageTalk", 0);
		}
		else
		{
			StartCoroutine("manageTalkED", 0);
		}
	}

	/// <summary>
	/// Goes on without an album entry. The parent snapshot is taken before the slot is deleted so
	/// the baby step still has the parent's data.
	/// </summary>
	public void noSaveAlbum()
	{
		setParentData();
		CharaDataManager.Data.delCharaParam(iMatchMakingHum);
		TextChange.Instance.StopCoroutine("textWriter");
		TextChange.Instance.setEndColliderOff(false);
		TextChange.Instance.setBoTextBg(true);

		if(!bDie)
		{
			StartCoroutine("manageTalk", 0);
		}
		else
		{
			StartCoroutine("manageTalkED", 0);
		}
	}

	/// <summary>
	/// Takes a normal baby instead of the C-type one. It sets iCTypeEvent to 1, which turns
	/// chkCtypeGet off from then on, reloads the ED table and starts at row 13.
	/// </summary>
	public void startGetBaby()
	{ 
		DebugLogger.Log("startGetBaby :: " + iCoiceChara);
		UserDataManager.Data.updateUserData("iCTypeEvent", "1");
		bCtypeRoot = false;
		bTextCollider = true;
		TextChange.Instance.setEndColliderOff(false);
		TextChange.Instance.setBoTextBg(true);
		dTalkText = abd.getABAssetDict<TextAsset>("sister");
		EDTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dTalkText["ED"], false);
		setTextArr(EDTextArr);
		bTextCollider = true;
		index = 13;
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Answers a C-type Yes/No and sets iCTypeEvent to 1. strParam[0] "1" takes the C-type route at
	/// row 51. Otherwise strParam[1] picks where to go back to: Confirm0 to row 43, 1 to 45, 2 to
	/// 47, 3 to 49, and Confirm4 to row 54, leaving the C-type route.
	/// </summary>
	public void cCypeGet(string[] strParam)
	{
		if(goCallYesNo)
		{
			Destroy(goCallYesNo);
			goCallYesNo = null;
		}
		UserDataManager.Data.updateUserData("iCTypeEvent", "1");
		DebugLogger.Log("cCypeGet :: " + iCoiceChara);
		if(strParam[0] == "1")
		{
			if(!goLady)
				base.gameObject.transform.FindChild("Lady").gameObject.SetActive(true);
			bCtypeRoot = true;
			
			bTextCollider = true;
			TextChange.Instance.setEndColliderOff(false);
			TextChange.Instance.setBoTextBg(true);
			index = 51;
			Destroy(goCase);
			goCase = null;
		}
		else
		{
			TextChange.Instance.setEndColliderOff(false);
			goLady.SetActive(true);
			goHam1.SetActive(true);
			switch(strParam[1])
			{
			case "Confirm0":
				index = 43;
				break;
			case "Confirm1":
				index = 45;
				break;
			case "Confirm2":
				index = 47;
				break;
			case "Confirm3":
				index = 49;
				break;
			case "Confirm4":
				index = 54;
				bCtypeRoot = false;
				Destroy(goCase);
				goCase = null;
				break;
			}
		}
		
		TextChange.Instance.StopCoroutine("textWriter");
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Opens the name plate for the C-type character. It halts the babies' movement and reuses or
	/// builds the plate. The last goNewHam slot holds the C-type character, placed at (0, 240) with
	/// the happy animation. A choice value of 9999 means none was made, so personalities are rolled
	/// and the last slot is taken. Gender is a random 1 or 2.
	/// </summary>
	public void callNamePlateCTypeGet()
	{
		for(int i = 0;i < goNewHam.Length;i ++)
		{
			if(goNewHam[i])
			{
				iTween.Stop(goNewHam[i]);
				goNewHam[i].GetComponent<CharaCtrl>().stopAllMove();
			}
		}
		
		if(goNamePlate)
		{
			goNamePlate.SetActive(true);
		}
		else
		{
			if(!gcGame)
				gcGame = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
			
			goNamePlate = MyLibrary.MyMethod.setInstantiate("Common/NamePlate");
			MyLibrary.MyMethod.setParrent(ref goNamePlate, ref gcGame.goPanel5, Vector3.one, Vector3.zero, MyLibrary.MyMethod.ChildDepthType.Under);
		}

		if(iCoiceChara == 9999)
		{
			for(int i = 0;i < iTmpPersonality.Length;i ++)
			{
				iTmpPersonality[i] = getParsonality();
			}

			iCoiceChara = iTmpPersonality.Length;
		}

		DebugLogger.Log("iCoiceChara :: " + iCoiceChara);
		DebugLogger.Log("iTmpPersonality[iCoiceChara - 1] :: " + iTmpPersonality[iCoiceChara - 1]);

		goNamePlate.transform.FindChild("Info/Personaliry").gameObject.GetComponent<UILabel>().text = CharaDataManager.Data.getPersonalityLabel(iTmpPersonality[iCoiceChara - 1].ToString());
		iGender = UnityEngine.Random.Range(1, 3);
		goNamePlate.transform.FindChild("Info/GenderImg/Gender").gameObject.GetComponent<UILabel>().text = CharaDataManager.Data.getGenderLabel(iGender.ToString());
		uilInputName = goNamePlate.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
		
		if(goNewHam[goNewHam.Length - 1])
		{
			goNewHam[goNewHam.Length - 1].transform.parent = goNamePlate.transform;
		}
		else
		{
			goNewHam[goNewHam.Length - 1] = MyLibrary.MyMethod.setInstantiate("Chara/CharaC1_1");
			MyLibrary.MyMethod.setParrent(ref goNewHam[goNewHam.Length - 1], ref goNamePlate, Vector3.one, Vector3.zero, MyLibrary.MyMethod.ChildDepthType.None);
		}

		goNewHam[goNewHam.Length - 1].transform.localPosition = new Vector3(0, 240, 0);
		goNewHam[goNewHam.Length - 1].GetComponent<UISpriteAnimation>().enabled = true;
		goNewHam[goNewHam.Length - 1].GetComponent<UISpriteAnimation>().namePrefix = "charaC1_1happy";
		goNewHam[goNewHam.Length - 1].GetComponent<UISpriteAnimation>().framesPerSecond = 3;

		if(goCase)
		{
			goCase.SetActive(false);
			goHam1.SetActive(false);
		}

		TextChange.Instance.goTextBg.SetActive(false);
		if (base.gameObject.CompareTag("Lady"))
		{
			base.gameObject.transform.FindChild("Lady").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Accepts the C-type name; an empty label does nothing. It fixes the choice to the last slot,
	/// swaps to the ED table and resumes at row 53, with TextChange's index set to 47.
	/// </summary>
	public void confirmNameCTypeGet()
	{
		if(uilInputName.text.Length == 0){
			return;
		}
		
		isED = false;
		iCoiceChara = goNewHam.Length;
		
		goNamePlate.SetActive(false);
		goLady.SetActive(true);
		goHam1.SetActive(true);
		TextChange.Instance.setBoTextBg(true);
		
		setTextArr(EDTextArr);
		TextChange.Instance.goTextBg.SetActive(true);
		TextChange.Instance.setTextIndex(47);
		index = 53;
		StartCoroutine("manageTalk", 0f);
	}

	/// <summary>
	/// Opens the help list. It loads the help table from row 0, builds one button per title, and
	/// sizes the scroll background at 85 units per title, so 6 titles give 510. It then starts
	/// checkBGPos, which repeats until the list is closed.
	/// </summary>
	public void showHelpIndex()
	{
		isHelp = true;
		bTextCollider = false;
		
		isSisterTalking = false;
		setTextArr(HelpTextArr);
		px = iHelpTextIndex;
		index = 0;
		
		TextChange.Instance.setEndColliderOff(true);
		TextChange.Instance.StopCoroutine("textWriter");
		TextChange.Instance.setBoTextBg(false);
		
		goLadyMainTitle.SetActive(false);
		goLadyMainBtnBg.SetActive(false);
		goDelHelpBtn.SetActive(true);

		GameObject goParent = base.gameObject;
		goHelpIndex = MyLibrary.MyMethod.setInstantiate(gcGame.strCommonResPath + "HelpIndex");
		MyLibrary.MyMethod.setParrent(ref goHelpIndex, ref goParent, Vector3.one, Vector3.zero, MyLibrary.MyMethod.ChildDepthType.None);
		
		goPageScroll = goHelpIndex.transform.FindChild("PageScroll").gameObject;
		goUpperrArrow = goHelpIndex.transform.FindChild("ScrollImg/UpperrArrow").gameObject;
		goUnderArrow = goHelpIndex.transform.FindChild("ScrollImg/UnderArrow").gameObject;
		goUpperMask = goHelpIndex.transform.FindChild("ScrollImg/MaskImageUpper").gameObject;
		
		goHelpBtnParent = goPageScroll.transform.FindChild("ScrollObjs").gameObject;
		goHelpBtn = new GameObject[helpTitleArr.Length];
		
		goHelpBtn[0] = goHelpBtnParent.transform.FindChild("HelpBtn").gameObject;
		setHelpTitleLabel();
		
		goHelpIndex.transform.FindChild("PageScroll").transform.FindChild("BgCol").gameObject.GetComponent<UISprite>().height = 85 * helpTitleArr.Length;
		
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{
			px.ToString()
			, index.ToString()
			, ("1")
		};
		preManageTalk(new string[]{"0"});
		
		checkBGPos();
		goLadyMainBackBtn.SetActive(false);
	}

	/// <summary>
	/// The prefab's first button is labelled and then cloned for each further title. Each clone
	/// gets its position as its argument, and the grid lays them out.
	/// </summary>
	private void setHelpTitleLabel()
	{
		goHelpBtn[0].transform.FindChild("Text").gameObject.GetComponent<UILabel>().text = helpTitleArr[0];
		for(int i = 1;i < helpTitleArr.Length;i ++)
		{
			goHelpBtn[i] = Instantiate(goHelpBtn[0]) as GameObject;
			goHelpBtn[i].transform.FindChild("Text").gameObject.GetComponent<UILabel>().text = helpTitleArr[i];
			goHelpBtn[i].GetComponent<BtnMng>().strArrArg = new string[]{i.ToString()};
			goHelpBtn[i].transform.parent = goHelpBtnParent.transform;
			goHelpBtn[i].transform.localPosition = Vector3.zero;
			goHelpBtn[i].transform.localScale = Vector3.one;
		}
		
		goHelpBtnParent.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Opens a help topic: it finds the row whose column 1 equals the tapped title and starts at
	/// the row after it, so the title row itself is not shown. isDetailProgress blocks another
	/// topic until the "End" row.
	/// </summary>
	private void showHelpDetail(string[] strArrArg)
	{
		bTextCollider = true;
		if(isDetailProgress)
			return;
		
		TextChange.Instance.StopCoroutine("textWriter");
		isDetailProgress = true;
		TextChange.Instance.setEndColliderOff(false);
		
		for(int i = 0;i < HelpTextArr.GetLength(0) - 1;i ++)
		{
			if(HelpTextArr[i,1] == helpTitleArr[int.Parse(strArrArg[0])])
			{
				index = i + 1;
				break;
			}
		}
		
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{
				px.ToString()
				, index.ToString()
				, ("1")
		};
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Sets the arrows from the scroll's y position and runs again every 0.5 s. Below -305 only the
	/// lower arrow shows, from above -305 up to -34 both show, and above -34 only the upper one
	/// shows. At exactly -305 nothing changes.
	/// </summary>
	private void checkBGPos()
	{
		ftmpPosY = goPageScroll.transform.localPosition.y;
		
		if(ftmpPosY < fUnderPos)
		{
			goUpperrArrow.SetActive(false);
			goUnderArrow.SetActive(true);
		}
		else if(ftmpPosY > fUnderPos && ftmpPosY <= fUpperPos)
		{
			goUpperrArrow.SetActive(true);
			goUnderArrow.SetActive(true);
		}
		else if(ftmpPosY >= fUpperPos)
		{
			goUpperrArrow.SetActive(true);
			goUnderArrow.SetActive(false);
		}

		Invoke("checkBGPos", 0.5f);
	}

	/// <summary>
	/// Closes the help list and stops the repeating arrow check, which would otherwise keep running
	/// after goHelpIndex is destroyed.
	/// </summary>
	public void delHelpIndex()
	{
		isHelp = false;
		goLadyMainTitle.SetActive(true);
		goLadyMainBtnBg.SetActive(true);
		
		goDelHelpBtn.SetActive(false);

		Destroy(goHelpIndex);
		goHelpIndex = null;
		goLadyMainBackBtn.SetActive(true);

		if(IsInvoking("checkBGPos"))
		{
			CancelInvoke("checkBGPos");
		}
	}

	/// <summary>
	/// Starts a random chat: Range(0, Length) can pick any recorded start row because its int upper
	/// bound is exclusive.
	/// </summary>
	public void sisterTalk()
	{
		TextChange.Instance.StopCoroutine("textWriter");
		bTextCollider = true;
		isSisterTalking = true;
		TextChange.Instance.setBoTextBg(true);
		TextChange.Instance.setEndColliderOff(false);
		index = sisteTalkStartArr[ UnityEngine.Random.Range(0, sisteTalkStartArr.Length)];
		setTextArr(TalkTextArr);
		px = iTalkTextIndex;
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{
				px.ToString()
				, index.ToString()
				, ("1")
		};
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Leaves the screen: it stops the talk and the help loop, shows top row 1 for a second, then
	/// fades and hands control to the manager's controlLadyMain.
	/// </summary>
	public IEnumerator backToMain()
	{
		if(isBack)
			yield break;

		CharaDataManager.Data.changeCharaParam(UserDataManager.Data.getNowChara());
		isBack = true;
		StopCoroutine("manageTalk");
		TextChange.Instance.StopCoroutine("textWriter");
		TextChange.Instance.setBoTextBg(false);
		
		if(goHelpIndex)
		{
			Destroy(goHelpIndex);
			goHelpIndex = null;
		}
		
		if(IsInvoking("checkBGPos"))
		{
			CancelInvoke("checkBGPos");
		}
		
		setTextArr(TopTalkTextArr);
		index = 1;
		TextChange.Instance.changeText(showTextArr[index, 1]);
		yield return new WaitForSeconds(1f);
		gcGame.startFadeInOutWhite(1f);
		yield return new WaitForSeconds(0.5f);
		TextChange.Instance.setUnderBgParent(gcGame.goPanel3);
		TextChange.Instance.onOffUnderBg(false);

		StartCoroutine(gcGame.controlLadyMain(new string[]{"0"}));
	}

	/// <summary>
	/// Enters the C-type route from the top table at row 40.
	/// </summary>
	public void startCtypeGet()
	{
		bCtypeRoot = true;
		bTextCollider = true;
		TextChange.Instance.setBoTextBg(true);
		TextChange.Instance.setEndColliderOff(false);
		index = 40;
		setTextArr(TopTalkTextArr);
		px = iSisterTextIndex;
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Enters the C-type route after a matchmaking at row 57, hiding the panel. Outside bDie it
	/// raises the flags that send the name plate's Cancel to cancelCTypeGet and skip the deposit
	/// branch in cancelCase.
	/// </summary>
	public void startCtypeGetMatchMakeing()
	{
		if(goGoodByeIndex)
			goGoodByeIndex.SetActive(false);
		
		bCtypeRoot = true;
		bTextCollider = true;
		TextChange.Instance.setBoTextBg(true);
		TextChange.Instance.setEndColliderOff(false);

		if(bDie)
			GameObject.FindGameObjectWithTag("Manager").GetComponent<EvolutionManager>().setMasterText("sister");
		else
		{
			bCtypeMatchMakeingFlg = true;
			MatchMakingFlg = true;
		}

		index = 57;
		setTextArr(TopTalkTextArr);
		px = iSisterTextIndex;
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Leaves the C-type name plate after a matchmaking: it clears MatchMakingFlg, then fades and
	/// returns to row 63 of the top table.
	/// </summary>
	public System.Collections.IEnumerator cancelCTypeGet()
	{
		MatchMakingFlg = false;
		setTextArr(TopTalkTextArr);
		index = 63;
		bBaby = false;
		gcGame.startFadeInOutWhite(1f);
		yield return new WaitForSeconds(0.5f);
		if(goNamePlate)
		{
			Destroy(goNamePlate);
			goNamePlate = null;
		}
		TextChange.Instance.setBoTextBg(true);
		TextChange.Instance.onOffTextBg(true);
		goLady.SetActive(true);
		goHam1.SetActive(true);
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Copies every row but the last into a new array, so placeholders filled earlier are unfilled
	/// again; the last row of showTextArr stays null.
	/// </summary>
	public void setTextArr(string[,] originText)
	{
		showTextArr = new string[originText.GetLength(0), originText.GetLength(1)];
		for(int i = 0;i < originText.GetLength(0) - 1;i ++)
		{
			for(int j = 0;j < originText.GetLength(1);j ++)
			{
				showTextArr[i,j] = originText[i,j];
			}
		}
	}

	/// <summary>
	/// Completes the current line at once. Both the talk and the writer are stopped, and the row
	/// just started (index - 1, since manageTalk already advanced) is shown whole with '@'
	/// replaced. The next tap opens the Yes/No when the following row is "confirm", goes to topTalk
	/// when bTopTalkReturn is set, and otherwise continues with preManageTalk.
	/// </summary>
	public void skipText()
	{
		StopCoroutine("manageTalk");
		TextChange.Instance.StopCoroutine("textWriter");
		if(!goEndMark)
			goEndMark = TextChange.Instance.goEndMark;
		goEndMark.SetActive(true);
		
		if(!bTextCollider)
		{
			TextChange.Instance.setBoTextBg(false);
		}else{
			TextChange.Instance.setBoTextBg(true);
		}
		
		TextChange.Instance.uilTextObj.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(showTextArr[index - 1,1],'@');
		
		if(showTextArr[index, 3] == "confirm")
		{
			TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "callYesNo";
			TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{ string.Empty };
		}
		else
		{
			TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalk";
			TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{ "0" };
		}
		
		if(bTopTalkReturn)
		{
			TextChange.Instance.setBoTextBg(true);
			TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "topTalk";
		}
	}

	public void topTalk()
	{
		CancelInvoke("topTalk");
		index = 0;
		preManageTalk(new string[]{"0"});
		bTopTalkReturn = false;
	}

	/// <summary>
	/// Puts "□□" back in row 9 in place of the goodbye slot's name.
	/// </summary>
	public void setTextName()
	{
		showTextArr[9,1] = showTextArr[9,1].Replace(CharaDataManager.Data.getCharaParam(iGoodByeNo)["Name"], "□□");
	}

	/// <summary>
	/// The single entry for running a row: it wires the background to skipText for the current row,
	/// then starts manageTalk with strArrArg[0] parsed as a delay in seconds.
	/// </summary>
	public void preManageTalk(string[] strArrArg)
	{
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "skipText";
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{px.ToString(), index.ToString(), ("1")};
		TextChange.Instance.setPreManageTalk();
		StartCoroutine("manageTalk", float.Parse(strArrArg[0]));
	}

	/// <summary>
	/// Chooses the welcome opening by free slots. With no slot 1 it starts at row 2. With slot 1,
	/// the expansion and slot 2 it goes to noEmpty. With slot 1 and the expansion only it also
	/// starts at row 2, and with slot 1 but no expansion at row 4.
	/// </summary>
	private void startWelcome()
	{
		if(UserDataManager.Data.getBookNum() >= gcGame.iCTypeGetNum)
		{
			bCtypeOK = true;
		}

		isChoicing = false;
		iParentPhys = 0;
		iParentClever = 0;
		iParentLove = 0;
		setTextArr(TopTalkTextArr);
		px = iSisterTextIndex;
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{px.ToString(), index.ToString(), ("1")};
		TextChange.Instance.StopCoroutine("textWriter");

		if(PlayerPrefs.HasKey("charaParam_1"))
		{
			if(UserDataManager.Data.isExpansion())
			{
				if(PlayerPrefs.HasKey("charaParam_2"))
				{
					TextChange.Instance.setEndColliderOff(true);
					TextChange.Instance.setBoTextBg(false);
					noEmpty();
					return;
				}

				index = 2;
				TextChange.Instance.setEndColliderOff(true);
				TextChange.Instance.setBoTextBg(false);
				goLadyMainBackBtn.SetActive(false);
			}
			else
			{
				index = 4;
				bTextCollider = true;
				TextChange.Instance.setEndColliderOff(false);
				TextChange.Instance.setBoTextBg(true);
			}
		}
		else
		{
			index = 2;
			goLadyMainBackBtn.SetActive(false);
		}

		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// No slot is free: row 3 is shown and bTopTalkReturn makes the next tap return to the top
	/// through topTalk.
	/// </summary>
	private void noEmpty()
	{
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "topTalk";
		bTopTalkReturn = true;
		index = 3;
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Opens the shop item list on panel 6 with the prices of products 9 and 5 and tags it
	/// "ItemDetail" for the purchase manager.
	/// </summary>
	private void showItemDetail()
	{
		gcGame.controlOverlay(true);
		goItemDetail = MyLibrary.MyMethod.setInstantiate("Shop/PackList");
		MyLibrary.MyMethod.setParrent(ref goItemDetail, ref gcGame.goPanel6, Vector3.one, Vector3.zero, MyLibrary.MyMethod.ChildDepthType.Under);
		goItemDetail.name = "ItemDetail";
		goItemDetail.transform.FindChild("ItemProduct/Price/Text").gameObject.GetComponent<UILabel>().text = CompleteProject.PurchaseM.Instance.getPrice(9);
		goItemDetail.transform.FindChild("ItemProduct2/Price/Text").gameObject.GetComponent<UILabel>().text = CompleteProject.PurchaseM.Instance.getPrice(5);
		gcGame.setShopPromo(goItemDetail);
		goItemDetail.transform.FindChild("ItemProduct").gameObject.GetComponent<BtnMng>().strArrArg[0] = "9";
	}

	public void buyExpansion()
	{
		CompleteProject.PurchaseM.Instance.setShopM("ItemDetail");
		goItemDetail.GetComponent<ShopManager>().setWelcome(true);
		goItemDetail.GetComponent<ShopManager>().purchase(new string[]{"5"});
		// Zero scale hides the panel while the purchase runs without destroying it; controlItemGet
		// or delItemDetail destroys it later.
		goItemDetail.transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// After a purchase: it closes the item panel and, when not in the bDie case, offers a Yes/No
	/// to choose a new character or go back to the top.
	/// </summary>
	public void controlItemGet(string[] strParam)
	{
		if(goItemDetail)
		{
			gcGame.controlOverlay(false);
			Destroy(goItemDetail);
			goItemDetail = null;
		}

		gcGame.controlItemGet(new string[]{"0"});

		if(goLady && !bDie)
		{
			goLady.SetActive(true);
			goHam1.SetActive(true);
			TextChange.Instance.changeText("ハムスターをお迎えする？");
			callYesNo();
			goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "setHamSelectWelcome";
			goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strFuncName = "returnSiterTop";
			TextChange.Instance.setEndColliderOff(true);
			TextChange.Instance.setBoTextBg(false);
		}
	}

	public void returnSiterTop()
	{
		goLadyMainBackBtn.SetActive(true);
		goLadyMainTitle.SetActive(true);
		goLadyMainBtnBg.SetActive(true);
		goLadyMainBackBtn.SetActive(true);
		index = 0;
		TextChange.Instance.StopCoroutine("textWriter");
		TextChange.Instance.setBoTextBg(true);
		bTextCollider = false;
		preManageTalk(new string[]{"0"});
	}

	public void delItemDetail()
	{
		TextChange.Instance.StopCoroutine("textWriter");
		index = 7;
		goLady.SetActive(true);
		goHam1.SetActive(true);
		Destroy(goItemDetail);
		goItemDetail = null;
		gcGame.controlOverlay(false);
		preManageTalk(new string[]{"0"});
	}

	/// <summary>
	/// Opens the welcome choice case: existing Ham children get fresh personalities and tap
	/// handlers with their 1-based slot. The top table's row 2 is shown as the prompt.
	/// </summary>
	public void setHamSelectWelcome()
	{
		if(goCallYesNo)
		{
			Destroy(goCallYesNo);
			goCallYesNo = null;
		}

		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalk";
		bPersonalityIndex = 0;
		bWelcome = true;
		isED = false;

		for(int i = 0;i < iTmpPersonality.Length;i ++)
		{
			iTmpPersonality[i] = getParsonality();
		}

		TextChange.Instance.setBoTextBg(false);
		goLady.SetActive(false);

		if(goLadyMainTitle)
			goLadyMainTitle.SetActive(false);

		if(goLadyMainBtnBg)
			goLadyMainBtnBg.SetActive(false);

		if(goCase)
		{
			Destroy(goCase);
			goCase = null;
			Resources.UnloadUnusedAssets();
		}

		if(!gcGame)
			gcGame = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();

		goCase = MyLibrary.MyMethod.setInstantiate("Op/Case");
		MyLibrary.MyMethod.setParrent(ref goCase, ref gcGame.goPanel5, Vector3.one, Vector3.zero, MyLibrary.MyMethod.ChildDepthType.Under);
		goCancelBtn = goCase.transform.FindChild("CancelBtn").gameObject;
		goCancelBtn.SetActive(true);
		goFinger = goCase.transform.FindChild("Finger").gameObject;
		for(int i = 0;i < goNewHam.Length;i ++)
		{
			goNewHam[i] = goCase.transform.FindChild("Ham" + (i + 1).ToString()).gameObject;
			BtnMng bm = goNewHam[i].GetComponent<BtnMng>();
			bm.strFuncName = "tapWelcomeChara";

			if(!bDie)
			{
				bm.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
				bm.strTOName = "LadyMain";
			}
			else
			{
				bm.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			}

			bm.strArrArg = new string[]{(i + 1).ToString()};
			goNewHam[i].GetComponent<CharaCtrl>().isParaChk = false;
			goNewHam[i].GetComponent<CharaCtrl>().isWelcome = true;
		}

		goBtns = goCase.transform.FindChild("Btns").gameObject;
		setTextArr(TopTalkTextArr);
		TextChange.Instance.changeNomarlText(showTextArr[2,1]);
	}

	/// <summary>
	/// Goes back to choosing in the case; the OP index is reloaded first because reselectChara
	/// reads iOpCsvINdex.
	/// </summary>
	public void reselectCharaWelcome()
	{
		iOPTextIndex = abd.getAssetBundleIndex("assets/text/op.csv");
		iOpCsvINdex = iOPTextIndex;
		reselectChara();
		DebugLogger.Log("goCancelBtn :: " + goCancelBtn);

		if(goCancelBtn)
		{
			goCancelBtn.SetActive(true);
		}
		else
		{
			goCancelBtn = goCase.transform.FindChild("CancelBtn").gameObject;
			goCancelBtn.SetActive(true);
		}
	}

	/// <summary>
	/// Cancels the case; the first matching branch wins. After a match it goes to the deposit rows
	/// or, if already deposited, ED row 32. On the welcome path it returns to the top, or to ED row
	/// 32 when bDie is set. With bDie it goes back to deposit for a baby, or otherwise to the
	/// C-type confirm; in every other case to top row 63. Pending C-type or reselect calls are
	/// cancelled first.
	/// </summary>
	public IEnumerator cancelCase()
	{
		if(IsInvoking("setCTypeMsg"))
		{
			CancelInvoke("setCTypeMsg");
		}

		if(IsInvoking("reselectChara"))
		{
			CancelInvoke("reselectChara");
		}

		TextChange.Instance.StopCoroutine("textWriter");
		DebugLogger.Log("MatchMakingFlg :: " + MatchMakingFlg);
		DebugLogger.Log("DepogitFlg :: " + DepogitFlg);
		DebugLogger.Log("bWelcome :: " + bWelcome);
		DebugLogger.Log("bDie :: " + bDie);
		
		if(MatchMakingFlg && !DepogitFlg && !bCtypeMatchMakeingFlg)
		{
			goCancelBtn.SetActive(false);
			Destroy(goCase);
			goCase = null;
			gcGame.startFadeInOutWhite(1f);
			yield return new WaitForSeconds(0.5f);
			
			TextChange.Instance.setBoTextBg(true);
			TextChange.Instance.setEndColliderOff(false);
			bTextCollider = true;
			depositBaby();
			goLady.SetActive(true);
		}
		else if(MatchMakingFlg && DepogitFlg)
		{
			goCancelBtn.SetActive(false);
			Destroy(goCase);
			goCase = null;
			gcGame.startFadeInOutWhite(1f);
			yield return new WaitForSeconds(0.5f);
			TextChange.Instance.setBoTextBg(true);
			index = 32;
			setTextArr(EDTextArr);
			goLady.SetActive(true);
			preManageTalk(new string[]{"0"});
		}
		else if(bWelcome && !bDie)
		{
			goLadyMainBackBtn.SetActive(true);
			goCancelBtn.SetActive(false);
			Destroy(goCase);
			goCase = null;
			gcGame.startFadeInOutWhite(1f);
			yield return new WaitForSeconds(0.5f);
			TextChange.Instance.setBoTextBg(true);
			goLady.SetActive(true);
			goHam1.SetActive(true);
			goLadyMainTitle.SetActive(true);
			goLadyMainBtnBg.SetActive(true);
			bWelcome = false;
			index = 0;
			
			px = iSisterTextIndex;
			setTextArr(TopTalkTextArr);
			preManageTalk(new string[]{"0"});
		}
		else if(bDie && bWelcome)
		{
			TextChange.Instance.setEndColliderOff(false);
			bWelcome = false;
			goCancelBtn.SetActive(false);
			Destroy(goCase);
			goCase = null;
			gcGame.startFadeInOutWhite(1f);
			yield return new WaitForSeconds(0.5f);
			TextChange.Instance.setBoTextBg(true);
			goLady.SetActive(true);
			index = 32;
			preManageTalk(new string[]{"0"});
		}
		else if(bDie && bBaby)
		{
			bBaby = false;
			goCancelBtn.SetActive(false);
			Destroy(goCase);
			goCase = null;
			gcGame.startFadeInOutWhite(1f);
			yield return new WaitForSeconds(0.5f);
			goLady.SetActive(true);
			TextChange.Instance.setBoTextBg(true);
			depositBaby();
			goLady.SetActive(true);
			goHam1.SetActive(true);
		}
		else if(bDie)
		{
			px = iSisterTextIndex;
			setTextArr(TopTalkTextArr);
			GameObject.FindGameObjectWithTag("Manager").GetComponent<EvolutionManager>().setMasterText("sister");
			goCancelBtn.SetActive(false);
			Destroy(goCase);
			goCase = null;
			
			returnCTypeConfirm();
		}
		else
		{
			setTextArr(TopTalkTextArr);
			index = 63;
			bBaby = false;
			goCancelBtn.SetActive(false);
			Destroy(goCase);
			goCase = null;
			gcGame.startFadeInOutWhite(1f);
			yield return new WaitForSeconds(0.5f);
			TextChange.Instance.setBoTextBg(true);
			goLady.SetActive(true);
			goHam1.SetActive(true);
			preManageTalk(new string[]{"0"});
		}
	}

	/// <summary>
	/// Completes the welcome personality line; if the C-type choice is already owned, the price
	/// message is scheduled 1 s later.
	/// </summary>
	public void skipTextWelcome()
	{
		if(IsInvoking("setCTypeMsg"))
		{
			CancelInvoke("setCTypeMsg");
		}

		if(bWelcome && UserDataManager.Data.getUserData("iCTypeGetFlg") == 1 && bPersonalityIndex == 32 && iCoiceChara == 6)
			Invoke("setCTypeMsg", 1f);
		
		TextChange.Instance.StopCoroutine("textWriter");
		TextChange.Instance.goEndMark.SetActive(true);
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = string.Empty;
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{"0"};
		TextChange.Instance.changeNomarlText(tmpStr);
	}

	/// <summary>
	/// Handles a tap on a welcome character; the isChoicing guard works as in tapOpChara, and the
	/// 1-based slot comes from strArg[0].
	/// </summary>
	public void tapWelcomeChara(string[] strArg)
	{
		if(isChoicing)
			return;
		
		TextChange.Instance.setPreManageTalk();
		
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "skipTextWelcome";
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[0];
		TextChange.Instance.StopCoroutine("textWriter");
		isChoicing = true;
		
		iCoiceChara = int.Parse(strArg[0]);
		DebugLogger.Log("goNewHam[iCoiceChara - 1] :: " + goNewHam[iCoiceChara - 1]);
		goNewHam[iCoiceChara - 1].GetComponent<CharaCtrl>().tapOpChara();
		
		afterTapWelcomeChara(iCoiceChara);
	}

	public void afterTapWelcomeChara(int iTapCharaNo)
	{
		if(IsInvoking("setCTypeMsg"))
		{
			CancelInvoke("setCTypeMsg");
		}

		setFinger(iTapCharaNo);
		
		// Slots 1-3 use row 32 and slots 4-5 use row 33 of the top table. Slot 6 and above is the
		// C-type choice, which uses row 35 if the book count has reached iCTypeGetNum and row 34
		// otherwise.
		if(iCoiceChara <= 3)
		{
			tmpStr = TextChange.Instance.getTextDetail(iSisterTextIndex, 32, 1);
			tmpStr = tmpStr.Replace("○○なコよ。", TextChange.Instance.getTextDetail(iPersonalityCsvIndex, iTmpPersonality[iCoiceChara - 1], 1));
			
			TextChange.Instance.changeText(tmpStr);
			
			goBtns.SetActive(true);
		}
		else if(iCoiceChara <= 5)
		{
			tmpStr = TextChange.Instance.getTextDetail(iSisterTextIndex, 33, 1);
			tmpStr = tmpStr.Replace("○○なコよ。", TextChange.Instance.getTextDetail(iPersonalityCsvIndex, iTmpPersonality[iCoiceChara - 1], 1));
			
			TextChange.Instance.changeText(tmpStr);
			
			goBtns.SetActive(true);
		}
		else
		{
			if (UserDataManager.Data.getBookNum() >= gcGame.iCTypeGetNum)
			{
				bCtypeOK = true;
			}
			else
			{
				bCtypeOK = false;
			}

			if(bCtypeOK)
			{
				tmpStr = TextChange.Instance.getTextDetail(iSisterTextIndex, 35, 1);
				goCancelBtn.SetActive(false);
				// An owned C-type shows no buttons at first and the price message follows after 4
				// s; a first-time C-type offers Yes/No at once.
				if(UserDataManager.Data.getUserData("iCTypeGetFlg") == 1)
				{
					goBtns.SetActive(false);
					Invoke("setCTypeMsg", 4f);
				}
				else
				{
					goBtns.SetActive(true);
				}
				bPersonalityIndex = 32;
			}
			else
			{
				tmpStr = TextChange.Instance.getTextDetail(iSisterTextIndex, 34, 1);
				// Not yet unlocked: the case cancels itself 4.5 s later.
				Invoke("autoCancelWelcome", 4.5f);
				goCancelBtn.SetActive(false);
			}
			
			tmpStr = tmpStr.Replace("○○なコよ。", TextChange.Instance.getTextDetail(iPersonalityCsvIndex, iTmpPersonality[iCoiceChara - 1], 1));
			
			TextChange.Instance.changeText(tmpStr);
			
		}
		
		if(goBtns.activeSelf)
		{
			goCancelBtn.SetActive(false);
			if(!bDie)
			{
				goBtns.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
				goBtns.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strTOName = "LadyMain";
				goBtns.transform.FindChild("No").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
				goBtns.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strTOName = "LadyMain";
			}
			else
			{
				goBtns.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
				goBtns.transform.FindChild("No").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			}
			goBtns.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "decisionCharaWelcome";
			goBtns.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strFuncName = "reselectCharaWelcome";
		}
	}

	private void autoCancelWelcome()
	{
		iOPTextIndex = abd.getAssetBundleIndex("assets/text/op.csv");
		iOpCsvINdex = iOPTextIndex;
		goCancelBtn.SetActive(true);
		autoCancel();
	}

	/// <summary>
	/// Shows the price line (row 36) with Yes/No, moving the coin counter to panel 5 so it is
	/// visible over the case.
	/// </summary>
	private void setCTypeMsg()
	{
		goCancelBtn.SetActive(false);
		gcGame.setCoinNumParent(gcGame.goPanel5);
		index = 36;
		tmpStr = TextChange.Instance.getTextDetail(iSisterTextIndex, index, 1);
		TextChange.Instance.changeText(tmpStr);
		
		goBtns.SetActive(true);
		goBtns.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "decisionCharaWelcome";

		if(!bDie)
		{
			goBtns.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
			goBtns.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strTOName = "LadyMain";
			goBtns.transform.FindChild("No").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
			goBtns.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strTOName = "LadyMain";
		}
		else
		{
			goBtns.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			goBtns.transform.FindChild("No").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
		}

		goBtns.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strFuncName = "reselectCharaWelcome";
	}

	/// <summary>
	/// Confirms a welcome choice. With less than 1000 money on an owned C-type pick, it shows a
	/// refusal and returns to choosing after 2.5 s. Otherwise it continues from row 47, whatever
	/// the C-type state.
	/// </summary>
	public void decisionCharaWelcome()
	{
		TextChange.Instance.goTextBg.SetActive(true);

		if(UserDataManager.Data.getUserMoney() < (-1 * iCTypeMoney) && iCoiceChara == 6 && UserDataManager.Data.getUserData("iCTypeGetFlg") == 1)
		{
			goBtns.SetActive(false);
			TextChange.Instance.StopCoroutine("textWriter");
			TextChange.Instance.changeText("あら、ハムコインが足りないみたいね。");
			iOpCsvINdex = iOPTextIndex;
			Invoke("reselectChara", 2.5f);
			goCancelBtn.SetActive(true);
		}
		else
		{
			if(!bDie)
				setTextArr(EDTextArr);

			TextChange.Instance.setBoTextBg(false);
			TextChange.Instance.setEndColliderOff(false);
			TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalk";
			TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{"0"};
			tmpStr = null;
			TextChange.Instance.StopCoroutine("textWriter");
			goBtns.SetActive (false);
			isSelecting = false;
			if(bCtypeOK && iCoiceChara == 6)
			{
				if(UserDataManager.Data.getUserData("iCTypeGetFlg") == 1)
				{
					index = 47;
				}
				else
				{
					index = 47;
				}
			}
			else
			{
				index = 47;
			}

			TextChange.Instance.goTextBg.SetActive(true);
			if(!bDie)
			{
				StartCoroutine("manageTalk", 0f);
			}
			else
			{
				StartCoroutine("manageTalkED", 0f);
			}
		}
	}

	/// <summary>
	/// Shows the floating amount 0.1 s after creation, moves it 20 units down over 1 s, and hides
	/// it after 1.1 s. An empty string shows nothing.
	/// </summary>
	public IEnumerator waitForAddTapMob(GameObject goAddMobNo, string iAddNum)
	{
		
		if(iAddNum.Length == 0)
			yield break;
		
		yield return new WaitForSeconds(0.1f);
		goAddMobNo.GetComponent<UILabel>().text = iAddNum;
		goAddMobNo.SetActive(true);
		
		iTween.MoveTo(goAddMobNo,iTween.Hash(new object[]{
			("y"),(goAddMobNo.transform.localPosition.y - 20f)
			,("easeType"),("linear")
			,("isLocal"),(true)
			, "time", 1f
			}));
		
		yield return new WaitForSeconds(1.1f);
		
		goAddMobNo.SetActive(false);
	}
}
