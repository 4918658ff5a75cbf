using UnityEngine;
using System;
using System.Collections;
using MyLibrary;
using static MyLibrary.MyDataType;
using MyLibrary_CSVLoad;
using UnityEngine.Analytics;
using System.Collections.Generic;

/// <summary>
/// Needs GameMainManager and AssetBundleDownlader on the same GameObject, because Awake reads both
/// with GetComponent and Start uses them with no null checks. Also acts as the receiver for the
/// SendMessage calls to EventPlay and EventResult members, so those members must keep exactly the
/// names built from the event id column.
/// </summary>
public class EventManager : MonoBehaviour {

	// 宣言
	private GameObject goBook;
	private GameObject goBear;
	private GameObject goBearAfter;
	private GameObject goFood;
	private GameObject goVilla;
	private GameObject goVillaOpen;
	private GameObject goPaper;
	private GameObject goPaperFull;
	private GameObject goladder;
	private GameObject goHand2;
	/// <summary>
	/// Random roll from randomStop, 0 to 4. A roll of 1 plays a quick hip wiggle, 2 plays a
	/// back-flicker, and 0, 3 and 4 add no pause, so two in five calls break the walk.
	/// </summary>
	private int iBackAndForth;
	private int iMoveToX;
	private GameObject goMimizu;
	private GameObject goLeaf;
	/// <summary>
	/// X origin that shakeChara jitters around, plus or minus 2 units. Callers must set it from
	/// goChara's current local x before starting shakeChara, or the character snaps to an old
	/// position.
	/// </summary>
	private float basePos;
	private GameObject goLotus;
	private GameObject goKoi;
	private float basePosX;
	private float basePosY;
	private int randomMagic;
	private float speed;
	private GameObject goButterfly;
	/// <summary>
	/// Guards EventPlay2_3 so a second call does not spawn the butterfly sequence again.
	/// EventResult2_3 clears it, together with iMoveNum, once a choice is made.
	/// </summary>
	private bool bEventStart;
	/// <summary>
	/// Counts completed laps of MoveOnEngawa. Once it passes 2, a new MoveOnEngawa is started from
	/// inside the running one. EventResult2_3 resets it to 0.
	/// </summary>
	private int iMoveNum;
	/// <summary>
	/// Set true once the butterfly has been shown and the character has finished the walk in
	/// MoveOnEngawa. EventResult2_3 reads it to decide whether the character must first be snapped
	/// to its resting spot. Each choice result of that event clears it again.
	/// </summary>
	private bool moveFinish;
	private float posY;
	private GameObject goBerries;
	private GameObject goSquirrel;
	private UISprite uisSquirrel;
	private GameObject goCookie1;
	private GameObject goCookie2;
	private GameObject goEffect2;
	private GameObject goNut;
	private GameObject goNut2;
	private GameObject goCarrot;
	/// <summary>
	/// Public flag for the special variant of the nut event. choice2Result3_2 sets it from
	/// CharaDataManager.getSpecial, judgeParam swaps in specialStr when it is true, and
	/// reserveForRecord clears it before a replay.
	/// </summary>
	public bool bFine;
	/// <summary>
	/// Replacement result text, passed whole to TextChange.setTextArray when the special condition
	/// holds. manageTalk, judgeParam and choice2Result3_2 all use it. It keeps the same '@' and ':'
	/// separators as the CSV text columns.
	/// </summary>
	private string specialStr = "【ハムスター名】はとてもおいしそうにどんぐりを食べ始めました！@木の種も大好物なようです！:なつき度が5上がった！体力が8上がった！";
	private GameObject goBg1;
	private GameObject goBg2;
	private GameObject goPlayer;
	private GameObject goDobon;
	private GameObject goCrab;
	private UISprite uisCrab;

	/// <summary>
	/// Seconds for each leg of BackAndForth. The coroutine waits exactly this long after starting
	/// each iTween move, so the walk and the wait stay in step.
	/// </summary>
	private float BackAndForthTime = 0.7f;
	/// <summary>
	/// Seconds per random drift step in koiMove. Each loop waits this plus 0.3 s, so a new target
	/// is picked about every 1.8 s.
	/// </summary>
	private float koiMoveTime = 1.5f;
	/// <summary>
	/// Seconds per leg of butterflyMove. One full loop of two legs takes 4 s.
	/// </summary>
	private float butterflyMoveTime = 2f;
	/// <summary>
	/// Seconds for the dash moves and the tilt in dashFall and choice3Result2_3. choice3Result4_1
	/// declares a local of the same name set to 0.5, which hides this field inside that method.
	/// </summary>
	private float dashTime = 0.3f;
	/// <summary>
	/// Duration of the save bar fill in saveResult: fillAmount = saveTime / maxTime, so the bar
	/// reaches 1 after 4 seconds of accumulated frame time.
	/// </summary>
	private float maxTime = 4f;

	/// <summary>
	/// Scene-wide manager. It supplies the UI panels, paramMin and paramMax, the event text table
	/// index (iEventTextNo), scene moves and the event record view used after a replay.
	/// </summary>
	private GameMainManager gcGame;
	private EventRecordManager erm;
	private AssetBundleDownlader abd;
	/// <summary>
	/// Row of the event text table for the current event. Values 6 and 8 are special-cased in
	/// manageTalk, goNextSituation and touchChoices, so reordering table rows changes which event
	/// gets that handling.
	/// </summary>
	private int iEventIndex;
	private int iCharaNo;
	/// <summary>
	/// 99999 is the "no debug event" sentinel. In debug builds decisionEvent reads PlayerPrefs
	/// "debugEvent" into it and uses any other value as the event row.
	/// </summary>
	public int iDebugEventNo = 99999;
	/// <summary>
	/// Gate that setChoices waits on before showing the tap hint and finishing the text. Each
	/// EventPlay routine sets it when its intro reaches a point where a choice may be taken, and
	/// touchChoices ignores taps while it is false.
	/// </summary>
	private bool bSelectOK;
	private GameObject goEventObj;

	private UISprite uisBg;
	private GameObject goWindowBg;
	private UISprite uisWindowBg;
	/// <summary>
	/// Columns of the chosen event row. From their use: [0] is the prefab and BGM suffix, [1] the
	/// event id used for the member names and the window child, [2] the background sprites
	/// (':'-separated, second one used), [3] the opening text, and [4] the window sprite for each
	/// opening line. Each choice then uses seven columns starting at 5, 12 and 19: label, judge
	/// kind, threshold, reward under, text under, reward over, text over. For example, choice 2
	/// reads its threshold from [14] and its over text from [18].
	/// </summary>
	private string[] EventInfo;
	private string[] bgArr;
	private string[] bgWindowArr;
	private GameObject goChoices;
	/// <summary>
	/// Selected choice, 1 to 3. It is parsed from the tapped choice's argument, or from character 4
	/// of the record key when replaying.
	/// </summary>
	private int iChoiceNo;
	/// <summary>
	/// Text phase for manageTalk and goNextSituation: 1 is the opening text before the choices, 2
	/// is the result text after a choice, and 0 means the event has ended.
	/// </summary>
	private int iTextSituation;

	private GameObject goTap;

	public bool fromRecord;

	private GameObject goChara;
	private UISprite uisChara;
	private UISpriteAnimation uisaChara;
	private CharaCtrl ccChara;
	private GameObject goEffect;
	private GameObject goHand;
	private GameObject goLoadingDummy;

	/// <summary>
	/// Asset bundle index of the character event record CSV. saveLastEvent uses it to read column 0
	/// of the current event's row.
	/// </summary>
	private int iCharaEventRecordIndex;

	// セーブ
	private GameObject goSaveResult;
	/// <summary>
	/// Save status sprite. saveResult switches it to "save_text2" and stops its alpha tween once
	/// the bar is full.
	/// </summary>
	private UISprite SaveMng;
	private UISprite BarGuageUIS;
	/// <summary>
	/// Seconds accumulated while the save bar fills. It is only added to, never reset here.
	/// </summary>
	private float saveTime;
	private UISprite PhysicalGuageUIS;
	private UISprite ClevernessGuageUIS;
	private UISprite LoveGuageUIS;
	private UILabel PhysicalUIL;
	private UILabel ClevernessUIL;
	private UILabel LoveUIL;
	private GameObject goPhysicalPlus;
	private GameObject goClevernessPlus;
	private GameObject goLovePlus;
	private UILabel PhysicalPlusUIL;
	private UILabel ClevernessPlusUIL;
	private UILabel LovePlusUIL;
	private GameObject BtnGrid;
	private GameObject OKBtnObj;
	private GameObject RetryBtnObj;
	/// <summary>
	/// Parameter values read in Start, before this event changes anything. saveResult uses them to
	/// cap the displayed gain and as the starting point of the gauge and number animations.
	/// </summary>
	private int iBasePhysical;
	private int iBaseCleverness;
	private int iBaseLove;

	// ライフ
	private GameObject goLifeBg;
	/// <summary>
	/// One sprite per event-life slot, sized to the user's maximum life. It is filled in saveResult
	/// from the LifeBg/LifeGrid/LifeN children.
	/// </summary>
	private UISprite[] uisLife;
	private GameObject goLifeTime;
	private UILabel uilLifeTime;

	// デバッグ
	protected GameObject goEventDebugObj;
	protected GameObject goEventDebugBtn;

	// 初回アナウンス
	protected GameObject goEventFirstPopUp;
	private UILabel uilEventFirstPopUpText;
	/// <summary>
	/// Index of the next EventFirst row to show. showFirstPopUp advances it by one on each call.
	/// </summary>
	private int iFirstPopUpStep;
	/// <summary>
	/// Rows of the first-time explanation text, loaded at the end of Start. showFirstPopUp reads
	/// column 0 of each row.
	/// </summary>
	private string[,] EventFirst;

	// csv
	private Dictionary<string, TextAsset>   dcEvent;

	/// <summary>
	/// Reward string in the form "physical:cleverness:love", for example "8:0:5". judgeParam sets
	/// it from the chosen column, choice2Result3_2 may overwrite it, and giveParam and saveResult
	/// split it on ':' and parse each part as an int.
	/// </summary>
	private string giveNum;
	/// <summary>
	/// True when the character met the choice's threshold. judgeParam only ever sets it to true. In
	/// a replay, reserveForRecord sets it from character 6 of the record key. It selects both the
	/// result text and the branch of many result animations.
	/// </summary>
	private bool isOver;
	/// <summary>
	/// Set during a replay of event row 8, choice 2, while choosing. It is cleared when the replay
	/// returns to the record view.
	/// </summary>
	private bool bRecordTextSet;
	/// <summary>
	/// True from the moment a choice is taken until a replay returns to the record view. The
	/// looping idle coroutines (randomMove, BackAndForth, sweatOnOff) check it and stop restarting
	/// themselves, and touchChoices uses it to ignore a second tap.
	/// </summary>
	private bool isChoicing;

	/// <summary>
	/// Chewing effect spawned by eat(true). eat never destroys it, so each caller destroys it after
	/// the eat coroutine finishes.
	/// </summary>
	private GameObject goEffectGatsu;

	/// <summary>
	/// Judging data for the chosen option, copied from its columns by touchChoices. JudgeKind 1, 2
	/// or 3 picks physical, cleverness or love; 99, or any other value, means no threshold, so
	/// judgeParam always takes giveNumUnder.
	/// </summary>
	public struct EventJudgeData{
		public int JudgeKind;
		public int JudgeNum;
		public string giveNumUnder;
		public string giveNumOver;
	}
	/// <summary>
	/// Single shared instance. It is overwritten on each non-replay choice and is not used during a
	/// replay.
	/// </summary>
	private EventJudgeData dataStruct = new EventJudgeData();

	/// <summary>
	/// Working copy of the character's name, number and three parameters. giveParam adds the
	/// rewards to it and clamps them before writing them back, and saveResult animates toward its
	/// values.
	/// </summary>
	CharaParam  S_CharaParam = new CharaParam();

	/// <summary>
	/// Caches the sibling components before any Start runs, because Start and later methods use
	/// gcGame and abd with no checks.
	/// </summary>
	void Awake(){
		gcGame = this.gameObject.GetComponent<GameMainManager>();
		abd = this.gameObject.GetComponent<AssetBundleDownlader>();
	}

	// Use this for initialization
	IEnumerator Start () {
		// A replay leaves Start at once, because reserveForRecord does the setup instead and
		// spends no event life.
		if (fromRecord) {
			yield break;
		}
		// Turns on the banner, hides the under background while keeping its sprite enabled for
		// later, and hides the name plate, since event text is shown without a speaker name.
		gcGame.onOffBanner(true);
		TextChange.Instance.goUnderBg.SetActive(false);
		TextChange.Instance.goUnderBg.GetComponent<UISprite>().enabled = true;
		TextChange.Instance.goTextBg.transform.FindChild("NameBg").gameObject.SetActive(false);
		// Started by name and left to run alongside the rest of Start. It shows a loading overlay
		// for 2 s.
		StartCoroutine("loadingDummy");

		iCharaNo = UserDataManager.Data.getNowChara();
		// Falls back to character 1 when no current character is set (0 or negative).
		if (iCharaNo <= 0) {
			iCharaNo = 1;
		}
		// Polls once per frame until UserDataManager has loaded its data, since the life check
		// below reads it.
		while (UserDataManager.Data.UserDataArr == null) {
			yield return 0;
		}

		// With no event life left the coroutine stops here, and no event, text or objects are
		// created.
		if (UserDataManager.Data.getUserData("iEventLife") <= 0) {
			yield break;
		}

		// Waits for TextChange to finish reading its CSV (argument 0) before any text index or row
		// is looked up.
		yield return TextChange.Instance.StartCoroutine("readCSV", 0);
		// Looked up now so saveLastEvent can read the record row at the end of the event.
		iCharaEventRecordIndex = abd.getAssetBundleIndex("assets/text/charaeventrecord.csv");

		// Stored on gcGame because decisionEvent sizes EventInfo from this table's column count.
		gcGame.iEventTextNo = abd.getAssetBundleIndex("assets/text/event.csv");

		// Unity treats a yielded object that is not a yield instruction or coroutine as a
		// one-frame wait, so this line only delays by a frame.
		yield return CharaDataManager.Data.charaParamData;
		setS_CharaParam();
		// The base values are parsed from the string dictionary. int.Parse throws if a value is
		// missing or not numeric.
		iBasePhysical = int.Parse(CharaDataManager.Data.charaParamData["iPhys"]);
		iBaseCleverness = int.Parse(CharaDataManager.Data.charaParamData["iClever"]);
		iBaseLove = int.Parse(CharaDataManager.Data.charaParamData["iLove"]);

		// Picks the event, spends one life and starts the text. It must come after
		// setS_CharaParam, since the choices are judged against S_CharaParam.
		decisionEvent();
		// Removes the mask after 2 s, the same time loadingDummy keeps its overlay up.
		gcGame.Invoke("destroyMask", 2);

		// EVENT CSV読み込み
		dcEvent = abd.getABAssetDict<TextAsset>("eventcsv");
		// Loaded last because it is only needed when saveResult calls showFirstPopUp at the end of
		// the event.
		EventFirst = MyCSVLoad.CSVLoad(dcEvent["event_farst"], false);
	}

	/// <summary>
	/// Copies the current parameters into the working struct. judgeParam compares against these
	/// values and giveParam adds to them.
	/// </summary>
	void setS_CharaParam(){
		S_CharaParam.iPhysical = CharaDataManager.Data.getCharaData("iPhys");
		S_CharaParam.iCleverness = CharaDataManager.Data.getCharaData("iClever");
		S_CharaParam.iLove = CharaDataManager.Data.getCharaData("iLove");
	}

	/// <summary>
	/// Must be called before Start runs to take effect, since Start checks fromRecord only once on
	/// entry.
	/// </summary>
	public void setFromRecord(bool bFlg){
		fromRecord = bFlg;
	}

	/// <summary>
	/// Steps through the first-time explanation, one EventFirst row per call, then closes it. The
	/// pop-up closes once iFirstPopUpStep reaches row count minus 1. With 4 rows, calls show rows
	/// 0, 1 and 2, and the fourth call closes the pop-up and shows the OK and Retry buttons.
	/// </summary>
	public void showFirstPopUp(){
		if (iFirstPopUpStep >= EventFirst.GetLength(0)-1) {
			iTween.ScaleTo(goEventFirstPopUp, iTween.Hash("x",0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.2f));
			Destroy(goEventFirstPopUp, 0.3f);
			goEventFirstPopUp = null;
			gcGame.controlOverlay(false);
			// Moves the life display back from the pop-up into the save screen, where step 2 had
			// borrowed it.
			goLifeBg.transform.parent = goSaveResult.transform;
			goLifeBg.transform.localPosition = new Vector3(313,310,0);
			if(AdsManager.instance.AdsViewFlg){
				AdsManager.instance.ctrlShowBanner(1, false);
				AdsManager.instance.ctrlShowBanner(2,true);
			}

			BtnGrid.SetActive(true);
			OKBtnObj.SetActive(true);
			RetryBtnObj.SetActive(true);
		} else {
			// Once the intro has been seen (iFirstEvent is 1), the call just shows the buttons.
			// This is the path on every event after the first.
			if (UserDataManager.Data.getUserData ("iFirstEvent") == 1) {
				BtnGrid.SetActive(true);
				OKBtnObj.SetActive(true);
				RetryBtnObj.SetActive(true);
				return;
			}
			// Switches the ads from rectangle to banner while the pop-up covers the save screen.
			if(AdsManager.instance.AdsViewFlg){
				AdsManager.instance.ctrlShowBanner(1, true);
			}
			AdsManager.instance.ctrlShowBanner(2,false);
			// The pop-up is created on the first step only, and later steps reuse the label cached
			// here.
			if (goEventFirstPopUp == null) {
				goEventFirstPopUp = MyMethod.setInstantiate ("Event/EventFirstPopUp");
				MyMethod.setParrent (ref goEventFirstPopUp, ref gcGame.goPanel6, Vector3.one, Vector3.zero, "Under");
				gcGame.controlOverlay(true);
				uilEventFirstPopUpText = goEventFirstPopUp.transform.FindChild ("Text").gameObject.GetComponent<UILabel> ();
			}
			uilEventFirstPopUpText.text = MyCSVLoad._TextReplacement (EventFirst [iFirstPopUpStep, 0], '@');
			// On the third page the intro is marked as seen and the life display is moved into the
			// pop-up. Toggling SetActive off and on makes it redraw at its new parent.
			if(iFirstPopUpStep == 2){
				UserDataManager.Data.updateUserData("iFirstEvent", "1");
				goLifeBg.transform.parent = goEventFirstPopUp.transform;
				goLifeBg.transform.localPosition = new Vector3(72, 190, 0);
				goLifeBg.SetActive(false);
				goLifeBg.SetActive(true);
			}
			iFirstPopUpStep++;
		}
	}

	/// <summary>
	/// Updates the recovery countdown once per second by re-invoking itself while the label exists.
	/// delSaveResult and retryEvent cancel it.
	/// </summary>
	void setLifeTime(){
		if (uilLifeTime != null) {
			TimeSpan dateDiff = 	UserDataManager.Data.getEventLifeTimeSpan();
			// Formats only the hours, minutes and seconds parts of the TimeSpan, so whole days are
			// not shown. For example, 1 h 5 m 9 s gives "01:05:09" before the full-width
			// conversion.
			uilLifeTime.text = StringWidthConverter.ConvertToFullWidth (	string.Format("{0:00}:{1:00}:{2:00}", dateDiff.Hours, dateDiff.Minutes, dateDiff.Seconds));
			Invoke("setLifeTime", 1f);
		}
	}

	/// <summary>
	/// Shows a loading overlay for 2 s, fades it over 0.1 s, destroys it 0.7 s later and then
	/// enables the scene mask.
	/// </summary>
	IEnumerator loadingDummy(){
		goLoadingDummy = MyMethod.setInstantiate ("Common/Loading");
		MyMethod.setParrent (ref goLoadingDummy, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
		yield return new WaitForSeconds (2f);
		TweenAlpha.Begin (goLoadingDummy, 0.1f, 0);
		Destroy (goLoadingDummy, 0.7f);
		goLoadingDummy = null;
		gcGame.cotrolMask (true);
	}

	// 表示を切り替える
	private void showRectangle(){
		// Shows the rectangle ad in place of the banner, but only when ads are being shown.
		// saveResult schedules it 1 s after the save screen appears for users who have already
		// seen the intro.
		if(AdsManager.instance.AdsViewFlg){
			AdsManager.instance.ctrlShowBanner(1,false);	// Bannerを消す処理
			AdsManager.instance.ctrlShowBanner(2,true);		// Rectangleを表示する処理
		}
	}

	// セーブ画面表示
	IEnumerator saveResult(){
		// Builds the save screen for a normal run after the result text ends. It sets up the life
		// display, works out the displayed gains, poses the character, fills the save bar over
		// maxTime, animates the gauges from the base values to the new values, and finally calls
		// showFirstPopUp. It depends on giveParam having run first, so S_CharaParam already holds
		// the saved values.
		if (goEffect != null) {
			Destroy (goEffect);
			goEffect = null;
		}
		TextChange.Instance.goTextBg.SetActive (false);
		// Replaces the event music with the save jingle.
		AudioController.StopAll();
		AudioController.PlayMusic("BGM_event_save", 1, 0, 0);

		goSaveResult = MyMethod.setInstantiate ("Common/Save");
		MyMethod.setParrent (ref goSaveResult, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
		// Hides the placeholder child of the save prefab, and the real values are filled in below.
		goSaveResult.transform.FindChild ("Dummy").gameObject.SetActive (false);

		SaveMng = goSaveResult.transform.FindChild ("SaveMng").gameObject.GetComponent<UISprite> ();
		BarGuageUIS = goSaveResult.transform.FindChild ("Guage1/Guage2").gameObject.GetComponent<UISprite> ();

		BtnGrid = goSaveResult.transform.FindChild ("BtnGrid").gameObject;
		OKBtnObj = BtnGrid.transform.FindChild ("OKBtn").gameObject;
		RetryBtnObj = BtnGrid.transform.FindChild ("RetryBtn").gameObject;

		goSaveResult.transform.FindChild ("Status/Name").gameObject.GetComponent<UILabel> ().text = CharaDataManager.Data.getCharaDataStr ("Name");

		// Tells the game manager to sync the event result. It runs before the life display is
		// read.
		gcGame.syncEvent ();

		// For returning users the rectangle ad is shown 1 s later. First-time users get ad
		// switching from showFirstPopUp instead.
		if (UserDataManager.Data.getUserData ("iFirstEvent") == 1) {
			Invoke("showRectangle", 1);
		}

		// Clamps stored life down to the current maximum, so the icon loop below cannot index past
		// the array.
		if (UserDataManager.Data.getUserData ("iEventLife") > UserDataManager.Data.getUserEventLifeMax()) {
			UserDataManager.Data.updateUserData ("iEventLife", UserDataManager.Data.getUserEventLifeMax().ToString());
		}
		// One slot per maximum life. Slots from index 3 on are switched on here, which implies the
		// prefab has Life1 to Life3 active by default. With a maximum of 5, Life4 and Life5 are
		// activated.
		uisLife = new UISprite[UserDataManager.Data.getUserEventLifeMax()];
		for(int a =0;a<UserDataManager.Data.getUserEventLifeMax();a++){
			uisLife[a] = goSaveResult.transform.FindChild("LifeBg/LifeGrid/Life"+(a+1).ToString()).gameObject.GetComponent<UISprite>();
			if (a >= 3) {
				uisLife [a].gameObject.SetActive (true);
			}
		}

		// Marks one slot as filled for each remaining life. For example, 2 lives out of 5 fill
		// Life1 and Life2.
		for(int a =0;a<UserDataManager.Data.getUserData("iEventLife");a++){
			uisLife[a].spriteName = "button_top_eventstock";
		}

		goLifeBg = goSaveResult.transform.FindChild("LifeBg").gameObject;
		// Narrows the grid spacing and repositions it after the extra slots have been activated.
		goLifeBg.transform.Find("LifeGrid").gameObject.GetComponent<UIGrid>().cellWidth = 22f;
		goLifeBg.transform.Find("LifeGrid").gameObject.GetComponent<UIGrid>().Reposition();
		gcGame.setLifeBg (goLifeBg);
		goLifeTime = goLifeBg.transform.FindChild("Time").gameObject;
		uilLifeTime = goLifeTime.GetComponent<UILabel>();
		// The countdown is hidden at full life. Otherwise it starts ticking each second.
		if (UserDataManager.Data.getUserData ("iEventLife") >= UserDataManager.Data.getUserEventLifeMax()) {
			goLifeTime.SetActive (false);
		} else {
			setLifeTime ();
		}

		// 上がるパラメーターを変数に格納
		string[] giveNumArr = giveNum.Split(':');
		// giveNum must hold three ':'-separated integers. It is null if judgeParam never ran, and
		// Split would then throw.
		int iPhysicalUp = int.Parse(giveNumArr[0]);
		int iClevernessUp = int.Parse(giveNumArr[1]);
		int iLoveUp = int.Parse(giveNumArr[2]);

		// Caps the displayed gain so base plus gain does not pass paramMax. Example: paramMax 100,
		// base 95 and gain 8 give a shown gain of 5. Negative gains are not capped here, because
		// giveParam clamps the stored value to paramMin instead.
		if (gcGame.paramMax - iBasePhysical < iPhysicalUp) {
			iPhysicalUp = gcGame.paramMax - iBasePhysical;
		}
		if (gcGame.paramMax - iBaseCleverness < iClevernessUp) {
			iClevernessUp = gcGame.paramMax - iBaseCleverness;
		}
		if (gcGame.paramMax - iBaseLove < iLoveUp) {
			iLoveUp = gcGame.paramMax - iBaseLove;
		}
		DebugLogger.Log ("iPhysicalUp :: " + iPhysicalUp);
		DebugLogger.Log ("iClevernessUp :: " + iClevernessUp);
		DebugLogger.Log ("iLoveUp :: " + iLoveUp);

		// 立ち絵準備
		uisChara.enabled = true;
		// Restores full opacity and removes any alpha tween left from an event animation before
		// moving the character onto the save screen.
		uisChara.alpha = 1;
		// Also stops the CharaCtrl motion and the Animation component so nothing from the event
		// keeps moving the character.
		Destroy (goChara.GetComponent<TweenAlpha>());
		goChara.GetComponent<CharaCtrl> ().stopAllMove ();
		goChara.GetComponent<CharaCtrl> ().enabled = false;
		goChara.GetComponent<Animation> ().enabled = false;
		// Reparents the event character into the save screen and centers it at (0, 130) with no
		// rotation.
		goChara.transform.parent = goSaveResult.transform;
		goChara.transform.localPosition = new Vector3(0, 130,0);
		goChara.transform.localRotation = Quaternion.Euler(0,0,0);
		// Toggling SetActive forces the reparented widget to refresh.
		goChara.SetActive (false); goChara.SetActive (true);

		// Pose follows the signs of the gains: all zero or positive gives happy with the happy
		// effect, all negative gives sink, and a mix gives stand.
		if (iPhysicalUp >= 0 && iClevernessUp >= 0 && iLoveUp >= 0) {
			if (goEffect != null) {
				Destroy (goEffect);
				goEffect = null;
			}
			goEffect = MyMethod.setInstantiate ("Effect/EffectHappy");
			MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos (1), "Under");
			goEffect.gameObject.GetComponent<UISprite> ().depth = 21;
			changeCharaSprite ("happy1");
			changeCharaAnimation ("happy", 3);
			AudioController.Play("SE_happy");
		} else if (iPhysicalUp < 0 && iClevernessUp < 0 && iLoveUp < 0) {
			changeCharaSprite ("sink");
			changeCharaAnimation ("sink", 3);
		} else {
			changeCharaSprite ("stand1");
			changeCharaAnimation ("stand", 3);
		}
		// Depth 20 keeps the character above the save screen but below the effect, which is set to
		// depth 21.
		uisaChara.enabled = true;
		uisChara.depth = 20;

		// パラメーター反映

		PhysicalUIL = goSaveResult.transform.FindChild("Status/Physical/PhysicalNum").gameObject.GetComponent<UILabel> ();
		// Each gauge first shows the pre-event value. Full and zero are set directly, and any
		// other value as value / paramMax. Example: 30 of 100 gives fill 0.3 and the text
		// "30/100".
		PhysicalGuageUIS = goSaveResult.transform.FindChild ("Status/Physical/PhysicalGuage").gameObject.GetComponent<UISprite> ();
		DebugLogger.Log ("iBasePhysical :: " + iBasePhysical);
		// The same three-way pattern repeats for cleverness and love below.
		if (iBasePhysical == gcGame.paramMax) {
			PhysicalGuageUIS.fillAmount = 1f;
			PhysicalUIL.text = StringWidthConverter.ConvertToFullWidth (iBasePhysical + "/" + gcGame.paramMax);
		} else if (iBasePhysical == 0) {
			PhysicalGuageUIS.fillAmount = 0;
			PhysicalUIL.text = StringWidthConverter.ConvertToFullWidth ( "0/" + gcGame.paramMax);
		} else {
			PhysicalUIL.text = StringWidthConverter.ConvertToFullWidth (iBasePhysical + "/" + gcGame.paramMax);
			PhysicalGuageUIS.fillAmount = (float)iBasePhysical / (float)gcGame.paramMax;
		}

		// Cleverness gauge and number, set from iBaseCleverness with the same full, zero and ratio
		// cases as physical.
		ClevernessUIL = goSaveResult.transform.FindChild("Status/Cleverness/ClevernessNum").gameObject.GetComponent<UILabel> ();
		ClevernessGuageUIS = goSaveResult.transform.FindChild ("Status/Cleverness/ClevernessGuage").gameObject.GetComponent<UISprite> ();
		if (iBaseCleverness == gcGame.paramMax) {
			ClevernessGuageUIS.fillAmount = 1f;
			ClevernessUIL.text = StringWidthConverter.ConvertToFullWidth (iBaseCleverness + "/" + gcGame.paramMax);
		} else if (iBaseCleverness == 0) {
			ClevernessGuageUIS.fillAmount = 0;
			ClevernessUIL.text = StringWidthConverter.ConvertToFullWidth ("0/" + gcGame.paramMax);
		} else {
			ClevernessGuageUIS.fillAmount = (float)iBaseCleverness / (float)gcGame.paramMax;
			ClevernessUIL.text = StringWidthConverter.ConvertToFullWidth (iBaseCleverness + "/" + gcGame.paramMax);
		}

		// Love gauge and number, set from iBaseLove in the same way.
		LoveUIL = goSaveResult.transform.FindChild("Status/Love/LoveNum").gameObject.GetComponent<UILabel> ();
		LoveGuageUIS = goSaveResult.transform.FindChild ("Status/Love/LoveGuage").gameObject.GetComponent<UISprite> ();
		if (iBaseLove == gcGame.paramMax) {
			LoveGuageUIS.fillAmount = 1f;
			LoveUIL.text = StringWidthConverter.ConvertToFullWidth (iBaseLove + "/" + gcGame.paramMax);
		} else if (iBaseLove == 0) {
			LoveGuageUIS.fillAmount = 0;
			LoveUIL.text = StringWidthConverter.ConvertToFullWidth ("0/" + gcGame.paramMax);
		} else {
			LoveGuageUIS.fillAmount = (float)iBaseLove / (float)gcGame.paramMax;
			LoveUIL.text = StringWidthConverter.ConvertToFullWidth (iBaseLove + "/" + gcGame.paramMax);
		}

		// Fills the save bar frame by frame, adding Time.deltaTime each frame, so it reaches 1
		// after about 4 s whatever the frame rate. At 60 fps that is about 240 frames.
		while (BarGuageUIS.fillAmount < 1f) {
			saveTime += Time.deltaTime;
			BarGuageUIS.fillAmount = saveTime / maxTime;
			yield return 0;
		}

		// After the bar is full, the save text switches to its done sprite and stays fully opaque.
		SaveMng.spriteName = "save_text2";
		SaveMng.GetComponent<TweenAlpha>().enabled = false;
		SaveMng.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);

		// Only a parameter whose gain is not zero gets an animation and a "(±n)" label. The gauge
		// animation is skipped when both the old and new values are 0.
		if (iPhysicalUp != 0) {
			DebugLogger.Log ("S_CharaParam.iPhysical :: " + S_CharaParam.iPhysical);
			// Animates from the pre-event base to the value giveParam stored. Note the argument
			// order (to, from).
			if (iBasePhysical != 0 || S_CharaParam.iPhysical != 0) {
				StartCoroutine (changeFillAmount (S_CharaParam.iPhysical , iBasePhysical, PhysicalGuageUIS));
				StartCoroutine (changeParamNum (S_CharaParam.iPhysical, iBasePhysical, PhysicalUIL));
			}

			// Shows the change next to the gauge. A positive gain gets a "＋" prefix, and a
			// negative one keeps the minus sign from ToString.
			goPhysicalPlus = goSaveResult.transform.FindChild ("Status/Physical/PhysicalPlusNum").gameObject;
			goPhysicalPlus.SetActive (true);
			PhysicalPlusUIL = goPhysicalPlus.GetComponent<UILabel> ();
			// A zero gain never reaches this point, so "(" is only used for negative numbers.
			if (iPhysicalUp > 0) {
				PhysicalPlusUIL.text = "(＋";
			} else {
				PhysicalPlusUIL.text = "(";
			}
			PhysicalPlusUIL.text += StringWidthConverter.ConvertToFullWidth(iPhysicalUp.ToString ());
			PhysicalPlusUIL.text += ")";
		}
		// Cleverness change, handled the same way as physical.
		if (iClevernessUp != 0) {
			DebugLogger.Log ("S_CharaParam.iCleverness :: " + S_CharaParam.iCleverness);
			if (iBaseCleverness != 0 || S_CharaParam.iCleverness != 0) {
				StartCoroutine (changeFillAmount (S_CharaParam.iCleverness , iBaseCleverness, ClevernessGuageUIS));
				StartCoroutine (changeParamNum (S_CharaParam.iCleverness, iBaseCleverness, ClevernessUIL));
			}
			goClevernessPlus = goSaveResult.transform.FindChild ("Status/Cleverness/ClevernessPlusNum").gameObject;
			goClevernessPlus.SetActive(true);
			ClevernessPlusUIL = goClevernessPlus.GetComponent<UILabel> ();
			if (iClevernessUp > 0) {
				ClevernessPlusUIL.text = "(＋";
			} else {
				ClevernessPlusUIL.text = "(";
			}
			ClevernessPlusUIL.text += StringWidthConverter.ConvertToFullWidth(iClevernessUp.ToString ());
			ClevernessPlusUIL.text += ")";
		}
		// Love change, handled the same way as physical.
		if (iLoveUp != 0) {
			DebugLogger.Log ("S_CharaParam.iLove :: " + S_CharaParam.iLove);
			if (iBaseLove != 0 || S_CharaParam.iLove != 0) {
				StartCoroutine (changeFillAmount (S_CharaParam.iLove , iBaseLove, LoveGuageUIS));
				StartCoroutine (changeParamNum (S_CharaParam.iLove, iBaseLove, LoveUIL));
			}
			goLovePlus = goSaveResult.transform.FindChild ("Status/Love/LovePlusNum").gameObject;
			goLovePlus.SetActive (true);
			LovePlusUIL = goLovePlus.GetComponent<UILabel> ();
			if (iLoveUp > 0) {
				LovePlusUIL.text = "(＋";
			} else {
				LovePlusUIL.text = "(";
			}
			LovePlusUIL.text += StringWidthConverter.ConvertToFullWidth(iLoveUp.ToString ());
			LovePlusUIL.text += ")";
		}
		// After 0.2 s, any parameter at paramMax gets its gauge forced to full, since the
		// frame-by-frame ratio may not land exactly on 1.
		yield return new WaitForSeconds (0.2f);

		// Physical gauge forced full when the stored value is at paramMax.
		if (S_CharaParam.iPhysical == gcGame.paramMax) {
			PhysicalGuageUIS.fillAmount = 1f;
		}
		if (S_CharaParam.iCleverness == gcGame.paramMax) {
			ClevernessGuageUIS.fillAmount = 1f;
		}
		if (S_CharaParam.iLove == gcGame.paramMax) {
			LoveGuageUIS.fillAmount = 1f;
		}

		// Either continues the first-time explanation or, for returning users, just shows the OK
		// and Retry buttons.
		showFirstPopUp ();
	}

	/// <summary>
	/// Moves a gauge one point per frame from iFromNum toward iToNum, setting fillAmount to the
	/// current value / paramMax. Example: from 40 to 45 with paramMax 100 takes five frames, giving
	/// 0.41 up to 0.45. Equal values do nothing.
	/// </summary>
	IEnumerator changeFillAmount(int iToNum, int iFromNum, UISprite uisTarget){
		// Rising case. The first frame already shows iFromNum + 1.
		if (iFromNum < iToNum) {
			int iNewNum = iFromNum;
			while (iNewNum < iToNum) {
				iNewNum++;
				uisTarget.fillAmount = (float)iNewNum / (float)gcGame.paramMax;
				yield return 0;
			}
		} else if (iFromNum > iToNum) {
			int iNewNum = iFromNum;
			while (iNewNum > iToNum) {
				iNewNum--;
				uisTarget.fillAmount = (float)iNewNum / (float)gcGame.paramMax;
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Counts the "n/paramMax" label from the old to the new value, one step every 0.1 s, with both
	/// ends shown. Note the arguments are (to, from).
	/// </summary>
	IEnumerator changeParamNum(int iToNum, int iFromNum, UILabel uilTarget){
		// Rising: example from 7 to 10 shows 7, 8, 9, 10.
		if (iToNum > iFromNum) {
			for (int a = iFromNum; a <= iToNum; a++) {
				uilTarget.text = StringWidthConverter.ConvertToFullWidth (a + "/" + gcGame.paramMax);
				yield return new WaitForSeconds (0.1f);
			}
		} else {
			// Falling or equal: the loop runs from iToNum up to iFromNum only to count the steps,
			// and the label counts down from iFromNum. Example from 10 to 7 shows 10, 9, 8, 7.
			// Equal values show the number once.
			int iShowFromNum = iFromNum;
			for (int a = iToNum; a <= iFromNum; a++) {
				uilTarget.text = StringWidthConverter.ConvertToFullWidth (iShowFromNum-- + "/" + gcGame.paramMax);
				yield return new WaitForSeconds (0.1f);
			}
		}
	}

	// セーブ画面削除
	private void delSaveResult(){
		// Leaves the save screen for the main scene. It hides the under background, cancels the
		// pending ad switch, destroys the save screen and the character, and stops the countdown.
		TextChange.Instance.onOffUnderBg (false);
		if (IsInvoking ("showRectangle")) {
			CancelInvoke ("showRectangle");
		}
		// The character was reparented into the save screen, but it is destroyed 0.6 s later on
		// its own, with goChara cleared at once.
		Destroy (goSaveResult);
		goSaveResult = null;
		if (goChara != null) {
			Destroy (goChara, 0.6f);
			goChara = null;
		}
		// Stops the once-per-second countdown, because uilLifeTime would otherwise keep being
		// updated after the save screen is gone.
		if (IsInvoking ("setLifeTime")) {
			CancelInvoke ("setLifeTime");
		}
		// Back to the banner ad, with the rectangle hidden.
		if(AdsManager.instance.AdsViewFlg){
			AdsManager.instance.ctrlShowBanner(1,true);	// Bannerを表示する処理
		}
		AdsManager.instance.ctrlShowBanner(2,false);		// Rectangleを消す処理
		// Scene change runs as a coroutine on gcGame's scheduler, started from this component.
		StartCoroutine (gcGame.MoveScene (new string[]{ "MainScene" }));
	}

	// リトライを押下
	private void retryEvent(){
		// Restores the banner and hides the rectangle before deciding whether a retry is possible.
		if (IsInvoking ("showRectangle")) {
			CancelInvoke ("showRectangle");
		}
		if(AdsManager.instance.AdsViewFlg){
			AdsManager.instance.ctrlShowBanner(1,true);	// Bannerを表示する処理
		}
		AdsManager.instance.ctrlShowBanner(2,false);		// Rectangleを消す処理

		// With no life left, the retry shows the life shortage dialog above the save screen and
		// stays here.
		if (UserDataManager.Data.getUserData ("iEventLife") <= 0) {
			gcGame.showLifeLack ();
			gcGame.setLifeBgDepth (102);
			return;
		}
		// Otherwise the save screen is closed and EventScene is reloaded. The new Start will spend
		// another life in decisionEvent.
		gcGame.StartCoroutine ("deloResultPopUp");
		TextChange.Instance.onOffUnderBg (false);
		Destroy (goSaveResult);
		goSaveResult = null;
		if (IsInvoking ("setLifeTime")) {
			CancelInvoke ("setLifeTime");
		}
		// The reload runs as a coroutine started here, after the countdown invoke has been
		// cancelled.
		StartCoroutine (gcGame.MoveScene (new string[]{ "EventScene" }));
	}

	// イベント決め
	private void decisionEvent(){
		// Only a normal run picks an event and spends life. A replay already filled EventInfo in
		// reserveForRecord and only re-enables the under background.
		if (fromRecord == false) {
			// Sized from the column count of the event table held in gcGame.iEventTextNo.
			EventInfo 	= new string[TextChange.Instance.getTextArrLength (gcGame.iEventTextNo, 1)];
			// In debug builds a stored "debugEvent" row overrides the normal pick, and it is reset
			// to 99999 so it applies to one run only.
			if (gcGame.isDebug == true) {
				iDebugEventNo = PlayerPrefs.GetInt ("debugEvent", 99999);
				if (iDebugEventNo != 99999) {
					iEventIndex = iDebugEventNo;
					// Consumes the debug override so the next event uses the normal pick again.
					PlayerPrefs.SetInt ("debugEvent", 99999);
				} else {
					iEventIndex = TextChange.Instance.getIndex ();
				}
			} else {
				iEventIndex = TextChange.Instance.getIndex ();
			}
			// Fills EventInfo from the chosen row before any prefab or text is created from it.
			setEventInfo ();

			// Life is spent as soon as the event starts, whatever happens later.
			UserDataManager.Data.minusEventLife ();	// 一回でもやったら1回分体力を取る

			// Reports one "Event" custom event to Unity Analytics for each event started.
			string eventStr = "Event";
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add(eventStr, 1);
			Analytics.CustomEvent(eventStr,dict);
		} else {
			// For a replay only the under background's sprite is re-enabled here.
			TextChange.Instance.goUnderBg.GetComponent<UISprite>().enabled = true;
		}

		// Sets the text box button's argument to "0", which matches what preManageTalk parses as
		// its delay, so later taps advance the text with no extra wait.
		TextChange.Instance.goTextBg.GetComponent<BtnMng> ().strArrArg = new string[]{ "0" };
		// Order matters: setEventObjs creates uisBg and goWindowBg, which manageTalk writes to on
		// the first line, and the text phase must be 1 before that.
		setEventObjs ();
		setTextSituation (1);
		TextChange.Instance.setTextKind (TextKind.Event);
		// Loads the opening text (column 3) and then starts manageTalk by name after a 2.5 s
		// delay, so goNextSituation can stop it by name.
		TextChange.Instance.setTextArray (EventInfo [3]);
		StartCoroutine ("manageTalk", 2.5f);
	}

	// イベントオブジェクト呼び出し
	private void setEventObjs(){
		// Column 0 names the BGM, the event prefab and, through column 1, the window child.
		// Example: [0] "1" and [1] "1_3" give BGM_event1, Event/Event1 and Bg/BgWindow1_3.
		AudioController.PlayMusic ("BGM_event" + EventInfo[0], 1f, 2, 0);
		// The event prefab goes under panel 4, the same panel callChara uses for the character.
		goEventObj 	= MyMethod.setInstantiate ("Event/Event" + EventInfo [0]);
		MyMethod.setParrent (ref goEventObj, ref gcGame.goPanel4, Vector3.one, Vector3.zero, "Under");

		// Cached for manageTalk, which sets the background and window sprites line by line.
		uisBg 		= goEventObj.transform.FindChild ("Bg").gameObject.GetComponent<UISprite>();
		// The window child must exist in the prefab under the name BgWindow plus the event id, or
		// FindChild returns null and this line throws.
		goWindowBg 	= goEventObj.transform.FindChild ("Bg/BgWindow" + EventInfo [1]).gameObject;
		uisWindowBg = goWindowBg.GetComponent<UISprite>();
		TextChange.Instance.onOffUnderBg (true);
	}

	// イベント情報セット
	void setEventInfo(){
		// Copies row iEventIndex column by column into EventInfo, stopping one short of the column
		// count, so the last column is not copied.
		for (int a = 0; a < TextChange.Instance.getTextArrLength (1) - 1; a++) {
			EventInfo [a] = TextChange.Instance.getTextDetail (iEventIndex, a);
		}
	}

	// テキストテクニク
	public void setTextSituation(int iParam){
		// Only stores the phase. manageTalk and goNextSituation read it.
		iTextSituation = iParam;
	}

	// イベントNo呼んで準備
	public IEnumerator reserveForRecord(string eventNo){
		// Prepares a replay of a recorded event. It finds the row whose id (column 1) matches the
		// key's first three characters, restores the recorded character and outcome, then runs
		// decisionEvent in replay mode and waits for the text to be ready.
		bFine = false;
		TextChange.Instance.setBoTextBg(false);
		// Key layout, from the substrings used here: characters 0 to 2 are the event id, character
		// 4 the choice and character 6 the branch. Example "1_3_2_1" gives id "1_3", choice 2 and
		// branch 1, which means isOver is false.
		string eventFrontNo = eventNo.Substring (0, 3);
		// Sized by the same column count that the copy loop below uses.
		EventInfo 	= new string[TextChange.Instance.getTextArrLength (1)];
		// Takes the first matching row. If none matches, EventInfo keeps nulls and iEventIndex
		// keeps its old value.
		for (int a = 0; a < TextChange.Instance.getTextArrLength (0) - 1; a++) {
			if (TextChange.Instance.getTextDetail (a, 1) == eventFrontNo) {
				iEventIndex = a;
				for (int b = 0; b < TextChange.Instance.getTextArrLength (1) - 1; b++) {
					EventInfo [b] = TextChange.Instance.getTextDetail (iEventIndex, b);
				}
				break;
			}
		}
		// Record data fields used here: [1] is the character number and [2] the name. Both are
		// written into charaParamData so callChara and the choice labels show the recorded
		// character.
		string[] eventData = UserDataManager.Data.getEventShowData(eventNo);
		S_CharaParam.Name = eventData[2];
		S_CharaParam.CharaNo = eventData [1];
		CharaDataManager.Data.charaParamData ["Name"] = eventData [2];
		CharaDataManager.Data.charaParamData ["No"] = eventData [1];
		// Branch "1" means the under outcome. Any other character at position 6 is treated as
		// over.
		if (eventNo.Substring (6, 1) == "1") {
			isOver = false;
		} else {
			isOver = true;
		}
		// int.Parse on one character. A non-digit there throws.
		iChoiceNo = int.Parse(eventNo.Substring (4, 1));

		TextChange.Instance.onOffUnderBg (true);
		TextChange.Instance.onOffNameBg (false);
		// Routes text box taps to this manager during a replay.
		TextChange.Instance.goTextBg.GetComponent<BtnMng> ().BtnTarget = EnumBtnTarget.Manager;
		// Runs the shared setup. With fromRecord true it spends no life and picks no random row.
		decisionEvent ();
		// Polls each frame until TextChange reports its text array is set, then shows the text box
		// again.
		while (!TextChange.Instance.getSetTextArray()) {
			yield return 0;
		}
		TextChange.Instance.setBoTextBg(true);
	}

	// sendMessage用
	private void preManageTalk(string[] strArrArg){
		// Called by name with the argument array. strArrArg[0] is parsed as the delay, for example
		// "0" as set in decisionEvent.
		TextChange.Instance.setPreManageTalk ();
		// Started by name so goNextSituation and setChoices can stop it with
		// StopCoroutine("manageTalk").
		StartCoroutine("manageTalk", float.Parse(strArrArg[0]));
	}

	// 会話進行
	public IEnumerator manageTalk(float textDelay = 0){
		// Advances one text line per call. When the index reaches the end of the array it hands
		// over to goNextSituation. Otherwise it clears the label, waits textDelay, runs the
		// special-case text rules and shows the line. On the opening text it also updates the
		// background and window sprites.
		TextChange.Instance.StopCoroutine ("textWriter");
		TextChange.Instance.setEndColliderOff (false);
		// Advances the shared text index before the end-of-text check below.
		TextChange.Instance.setTextIndex ();
		// Index equal to the array length means every line has been shown.
		if (TextChange.Instance.textArray.Length == TextChange.Instance.getTextIndex ()) {
			// When a replay reaches the end of its result text, the screen fades to white before
			// returning to the record view.
			if (fromRecord && iTextSituation == 2) {
				gcGame.startFadeInOutWhite (0.6f);
				yield return new WaitForSeconds (0.3f);
			}
			goNextSituation ();
			yield break;
		} else {
			// The label is cleared before the wait so the old line does not stay up during
			// textDelay.
			TextChange.Instance.uilTextObj.text = string.Empty;
			yield return new WaitForSeconds (textDelay);
		}
		if (!TextChange.Instance.goText.activeSelf) {
			TextChange.Instance.goText.SetActive (true);
		}
		// Replay branch only sets bRecordTextSet for row 8, result phase, choice 2, while
		// choosing.
		if (fromRecord) {
			if (iEventIndex == 8 && iTextSituation == 2 && iChoiceNo == 2 && isChoicing == true) {
				if (!bRecordTextSet) {
					bRecordTextSet = true;
				}
			}
		} else {
			// Normal run: for row 8, choice 2, in the result phase, a special character gets
			// specialStr in place of the result text.
			if (CharaDataManager.Data.getSpecial () && iEventIndex == 8 && iTextSituation == 2 && iChoiceNo == 2) {
				TextChange.Instance.setTextArray (specialStr);
			}
		}
		// Writes the current line through TextChange.
		TextChange.Instance.changeText (TextChange.Instance.getTextIndex ());
		// Row 6 turns the end collider off on its second opening line.
		if (TextChange.Instance.getTextIndex () == 2 && iEventIndex == 6 && iTextSituation == 1) {
			TextChange.Instance.setEndColliderOff (true);
		}

		// First opening line: sets the background from the second ':' field of column 2 and the
		// window from the first field of column 4, then calls the EventPlay member for this event
		// id by name to start its intro.
		if (TextChange.Instance.getTextIndex () == 1 && iTextSituation == 1) {
			bgArr = EventInfo [2].Split (':');
			uisBg.spriteName = bgArr [1];
			bgWindowArr = EventInfo [4].Split (':');
			goWindowBg.SetActive (true);
			uisWindowBg.spriteName = bgWindowArr [0];
			SendMessage ("EventPlay" + EventInfo [1]);
		} else if (TextChange.Instance.getTextIndex () > 1 && iTextSituation == 1) {
			bgWindowArr = EventInfo [4].Split (':');
			// Guards the index so a text with more lines than window sprites does not run past the
			// array.
			if (TextChange.Instance.getTextIndex () > bgWindowArr.Length) {
				uisWindowBg.spriteName = bgWindowArr [bgWindowArr.Length-1];
			} else {
				uisWindowBg.spriteName = bgWindowArr [TextChange.Instance.getTextIndex () - 1];
			}
		}
	}

	// 状況変化時アクション
	private void goNextSituation(){
		// Called when a text array runs out. After the opening text it opens the choices; after
		// the result text it ends the event.
		switch (iTextSituation) {
		// Opening text done: opens the choices and dims the window, then moves to phase 2.
		case 1:
			// Row 6 skips opening choices here, and its own animation starts them instead.
			// MoveOnEngawa calls setChoices and sets phase 2 itself.
			if (iEventIndex != 6) {
				StopCoroutine ("manageTalk");
				StartCoroutine (setChoices ());
				uisWindowBg.color = new Color32(128, 128, 128, 255);
			}
			setTextSituation (2);
			break;
		// Result text done: ends the event and cleans up everything it spawned.
		case 2:
			setTextSituation (0);
			// Stops every coroutine on this component, including the self-restarting idle loops.
			// Coroutines running on ccChara or TextChange are not affected.
			StopAllCoroutines ();
			if (goEffect != null) {
				Destroy (goEffect);
				goEffect = null;
			}
			if (goEffect2 != null) {
				Destroy (goEffect2);
				goEffect2 = null;
			}
			if (goEventObj != null) {
				Destroy (goEventObj, 0.6f);
				goEventObj = null;
			}
			// Shows the current line at once, without the typewriter effect.
			TextChange.Instance.changeTextSoon (TextChange.Instance.getTextIndex ());
			// Replay: destroys the character and restores the record view, music, and the current
			// character's parameters.
			if (fromRecord) {
				if (goChara != null) {
					Destroy (goChara, 0.6f);
					goChara = null;
				}
				// Puts the event record view back on panel 5, reactivates it and the main objects,
				// and reopens the record detail.
				gcGame.setEventRecordParent (gcGame.goPanel5);
				gcGame.changeActiveRecord (true);
				gcGame.controlEventRecord (new string[]{ "1" });
				gcGame.changeActiveMainObj (true);
				erm = GameObject.FindGameObjectWithTag ("EventRecord").GetComponent<EventRecordManager>();
				erm.eventRecordDetailOnOff (true);
				TextChange.Instance.goUnderBg.SetActive (false);
				TextChange.Instance.setTextIndex (-1);
				isChoicing = false;
				AudioController.StopAll();
				AudioController.PlayMusic("BGM_record", 1f, 0f, 0f);
				// Adds an EvolutionManager to the object tagged "Manager", then reloads the
				// current character's parameters, replacing the recorded ones set in
				// reserveForRecord.
				GameObject.FindGameObjectWithTag("Manager").AddComponent<EvolutionManager>();
				CharaDataManager.Data.changeCharaParam (UserDataManager.Data.getNowChara ());
				TextChange.Instance.goTextBg.GetComponent<UIAnchor> ().enabled = true;
				bRecordTextSet = false;
			} else {
				// Normal run: saveLastEvent and giveParam must come before saveResult, which reads
				// giveNum and the updated S_CharaParam.
				saveLastEvent ();
				giveParam ();
				if (goEffect != null) {
					Destroy (goEffect);
					goEffect = null;
				}
				// Started by name. The save screen runs as its own coroutine after this method
				// returns.
				StartCoroutine ("saveResult");
			}
			break;
		}
	}

	/// <summary>
	/// Builds the three choice buttons, waits until the event's intro allows a choice (bSelectOK),
	/// then adds the tap hint and finishes the current line. In a replay the buttons are disabled
	/// and touchChoices is started with the recorded choice.
	/// </summary>
	private IEnumerator setChoices(){
		// A replay never waits, because it opens the gate at once.
		if (fromRecord) {
			bSelectOK = true;
		}
		Debug.Log ("setChoices setChoices setChoices");
		// Turns the text end collider on and hides the text box while the choices are up.
		TextChange.Instance.setEndColliderOff (true);
		TextChange.Instance.setBoTextBg (false);
		 
		// 選択肢
		goChoices 	= MyMethod.setInstantiate ("Event/Choices");
		// The choice grid goes on panel 5, above the event objects on panel 4.
		MyMethod.setParrent (ref goChoices, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
		goChoices.GetComponent<UIGrid> ().Reposition();
		// Replaces the name placeholder in the three label columns with the character's name.
		// EventInfo is changed in place, so the labels keep the name for the rest of the event.
		EventInfo [5] = EventInfo [5].Replace ("【ハムスター名】",CharaDataManager.Data.getCharaDataStr("Name"));
		EventInfo [12] = EventInfo [12].Replace ("【ハムスター名】",CharaDataManager.Data.getCharaDataStr("Name"));
		EventInfo [19] = EventInfo [19].Replace ("【ハムスター名】",CharaDataManager.Data.getCharaDataStr("Name"));
		goChoices.transform.FindChild ("CoiceBg1/Text").gameObject.GetComponent<UILabel> ().text = EventInfo [5];
		goChoices.transform.FindChild ("CoiceBg2/Text").gameObject.GetComponent<UILabel> ().text = EventInfo [12];
		goChoices.transform.FindChild ("CoiceBg3/Text").gameObject.GetComponent<UILabel> ().text = EventInfo [19];
		// Replay: the buttons do not respond to taps, and the recorded choice is played back
		// automatically.
		if (fromRecord) {
			bSelectOK = true;
			TextChange.Instance.setBoTextBg(false);
			goChoices.transform.FindChild("CoiceBg1").gameObject.GetComponent<BoxCollider>().enabled = false;
			goChoices.transform.FindChild("CoiceBg2").gameObject.GetComponent<BoxCollider>().enabled = false;
			goChoices.transform.FindChild("CoiceBg3").gameObject.GetComponent<BoxCollider>().enabled = false;
			StartCoroutine(touchChoices(new string[]{iChoiceNo.ToString()}));
		}

		// Waits frame by frame until the EventPlay routine, or the replay branch above, sets
		// bSelectOK.
		while (!bSelectOK) {
			yield return 0;
		}

		// Only a normal run shows the tap hint. touchChoices destroys it.
		if (!fromRecord) {
			goTap = MyMethod.setInstantiate ("Event/Tap");
			MyMethod.setParrent (ref goTap, ref goChoices, Vector3.one, new Vector3 (-27, 300, 0), "Under");
		}

		// Stops the typewriter and shows the current line in full, since the text box stays behind
		// the choices.
		TextChange.Instance.StopCoroutine ("textWriter");
		TextChange.Instance.changeTextSoon (TextChange.Instance.getTextIndex ());
	}

	// 選択肢タッチ
	private IEnumerator touchChoices(string[] strArrArg){
		// Ignores the tap while a choice is already being handled or before the intro allows one.
		// Returning here keeps isChoicing and the other state unchanged.
		if (isChoicing == true || bSelectOK == false) {
			yield break;
		}
		// Removes the tap hint and stops the intro coroutine for this event by name. The intro
		// only stops if it was started as a coroutine with that name.
		Destroy (goTap);
		goTap = null;
		// Stops the intro routine for this event id by name.
		StopCoroutine ("EventPlay"+EventInfo[1]);
		// Event 1_3 resets the character to its back-facing start pose, because randomMove may
		// have left it mid-move.
		if (EventInfo [1] == "1_3") {
			StopCoroutine ("randomMove");
			uisaChara.enabled = false;
			changeCharaSprite ("back1");
			goChara.transform.localPosition = new Vector3 (-155, 35, 0);
			goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		} else if (EventInfo[1] == "2_1") {
			StopCoroutine("shakeChara");
		}
		// Event 1_4 keeps its sweat effect, because sweatOnOff keeps blinking it for choice 3 and
		// its result routines destroy it themselves.
		if (goEffect != null && EventInfo [1] != "1_4") {
			Destroy (goEffect);
			goEffect = null;
		}
		// From here the idle loops stop restarting themselves.
		isChoicing = true;
		// The choice comes from the tapped button's argument. A replay instead waits 1.5 s so the
		// disabled buttons can be seen.
		if (!fromRecord) {
			iChoiceNo = int.Parse(strArrArg[0]);
		} else {
			yield return new WaitForSeconds(1.5f);
		}
		// Fades out the two choices not taken.
		for (int a = 1; a <= 3; a++) {
			if (a != iChoiceNo) {
				goChoices.transform.FindChild ("CoiceBg" + a.ToString()).gameObject.GetComponent<TweenAlpha> ().PlayReverse ();
			}
		}
		// Normal run: copies the chosen option's columns. Choice n starts at column 6 + 7 × (n −
		// 1), for example choice 3 reads kind [20], threshold [21], under reward [22] and over
		// reward [24].
		if (!fromRecord) {
			switch (iChoiceNo) {
			case 1:
				// int.Parse throws if the judge kind column is not numeric.
				dataStruct.JudgeKind = int.Parse (EventInfo[6]);
				// Kind 99 has no threshold column to read, so JudgeNum keeps its earlier value.
				// judgeParam's default case then ignores it.
				if (dataStruct.JudgeKind != 99) {
					dataStruct.JudgeNum = int.Parse (EventInfo[7]);
				}
				dataStruct.giveNumUnder = EventInfo[8];
				dataStruct.giveNumOver = EventInfo[10];
				break;
			case 2:
				dataStruct.JudgeKind = int.Parse (EventInfo[13]);
				if (dataStruct.JudgeKind != 99) {
					dataStruct.JudgeNum = int.Parse (EventInfo[14]);
				}
				dataStruct.giveNumUnder = EventInfo[15];
				dataStruct.giveNumOver = EventInfo[17];
				break;
			case 3:
				dataStruct.JudgeKind = int.Parse (EventInfo[20]);
				if (dataStruct.JudgeKind != 99) {
					dataStruct.JudgeNum = int.Parse (EventInfo[21]);
				}
				dataStruct.giveNumUnder = EventInfo[22];
				dataStruct.giveNumOver = EventInfo[24];
				break;
			}
		}
		// After 1 s the chosen button fades too, and the window returns to full brightness.
		yield return new WaitForSeconds (1f);
		goChoices.transform.FindChild ("CoiceBg" + iChoiceNo.ToString()).gameObject.GetComponent<TweenAlpha> ().PlayReverse ();
		uisWindowBg.color = new Color32(255, 255, 255, 255);
		yield return new WaitForSeconds (0.7f);
		// The grid is destroyed 1.5 s later, after its fade, while the reference is cleared at
		// once.
		Destroy (goChoices, 1.5f);
		goChoices = null;
		// judgeParam sets isOver, loads the result text and restarts manageTalk, so the branch
		// below must be read after it.
		judgeParam ();
		// The branch number in the record key: 1 for under, 2 for over.
		int iBranch;
		if (!isOver) {
			iBranch = 1;
		} else {
			iBranch = 2;
		}
		// Shows the text box again for the result text.
		TextChange.Instance.setBoTextBg (true);
		// Records the outcome the first time it is seen in a normal run. The shown key is
		// "id_choice_branch", and the data string adds "_1" plus "@number@name". Example: id
		// "1_1", choice 2, over gives the key "1_1_2_2" and the data "1_1_2_2_1@No@Name".
		if (!UserDataManager.Data.chkEventShow (EventInfo [1] + "_" + strArrArg [0] + "_" + iBranch) && fromRecord == false) {
			// The special variant of event 3_2, choice 2, under is stored with a "C" suffix, for
			// example "3_2_2_1C" and "3_2_2_1_1C".
			if (EventInfo [1] == "3_2" && strArrArg [0] == "2" && iBranch == 1 && CharaDataManager.Data.getSpecial ()) {
				UserDataManager.Data.setEventShow (EventInfo [1] + "_" + strArrArg [0] + "_" + iBranch + "C");
				UserDataManager.Data.setEventShowData (
					EventInfo [1] + "_" + strArrArg [0] + "_" + iBranch + "_1C" + 
					"@" + 	CharaDataManager.Data.charaParamData ["No"] + 
					"@" + 	CharaDataManager.Data.charaParamData ["Name"]
				);
			} else {
				// Regular record for the outcome just seen.
				UserDataManager.Data.setEventShow (EventInfo [1] + "_" + strArrArg [0] + "_" + iBranch);
				UserDataManager.Data.setEventShowData (
					EventInfo [1] + "_" + strArrArg [0] + "_" + iBranch + "_1" + 
					"@" + 	CharaDataManager.Data.charaParamData ["No"] + 
					"@" + 	CharaDataManager.Data.charaParamData ["Name"]
				);
			}
		} else if (!UserDataManager.Data.chkEventShow (EventInfo [1] + "_" + strArrArg [0] + "_" + iBranch + "C") &&
			fromRecord == false && CharaDataManager.Data.getSpecial () &&
			iEventIndex == 8 && iTextSituation == 2 && iChoiceNo == 2
		) {
			// Adds the "C" record for row 8, choice 2, when the plain record already exists but
			// the special one does not yet.
			UserDataManager.Data.setEventShow (EventInfo [1] + "_" + strArrArg [0] + "_" + iBranch + "C");
			UserDataManager.Data.setEventShowData (
				EventInfo [1] + "_" + strArrArg [0] + "_" + iBranch + "_1C" + 
				"@" + 	CharaDataManager.Data.charaParamData ["No"] + 
				"@" + 	CharaDataManager.Data.charaParamData ["Name"]
			);
		}
		// Stops the intro sounds before the result routine sets its own music.
		AudioController.StopAll();
		// Runs the result member for this event id by name. It picks its animation from iChoiceNo
		// and isOver.
		SendMessage ("EventResult"+EventInfo[1]);
	}

	/// <summary>
	/// Picks the reward and result text for the chosen option. In a normal run it compares the
	/// parameter named by JudgeKind with JudgeNum; a replay skips the judging and uses the isOver
	/// restored from the record key.
	/// </summary>
	private void judgeParam(){
		// A replay gives no reward, so giveNum stays unchanged.
		if (!fromRecord) {
			// Kind 1, 2 and 3 compare physical, cleverness and love. A value equal to the
			// threshold counts as over. Example: kind 2, threshold 30 and cleverness 30 take the
			// over reward and set isOver.
			switch (dataStruct.JudgeKind) {
			case 1:
				// Physical at or above the threshold takes the over reward.
				if (S_CharaParam.iPhysical >= dataStruct.JudgeNum) {
					giveNum = dataStruct.giveNumOver;
					isOver = true;
				} else {
					giveNum = dataStruct.giveNumUnder;
				}
				break;
			case 2:
				if (S_CharaParam.iCleverness >= dataStruct.JudgeNum) {
					giveNum = dataStruct.giveNumOver;
					isOver = true;
				} else {
					giveNum = dataStruct.giveNumUnder;
				}
				break;
			case 3:
				if (S_CharaParam.iLove >= dataStruct.JudgeNum) {
					giveNum = dataStruct.giveNumOver;
					isOver = true;
				} else {
					giveNum = dataStruct.giveNumUnder;
				}
				break;
			// Kind 99, or any other kind, always takes the under reward and leaves isOver as it
			// was.
			default:
				giveNum = dataStruct.giveNumUnder;
				break;
			}
		}

		// Result text for choice n: column 9 + 7 × (n − 1) when under, and column 11 + 7 × (n − 1)
		// when over. Example: choice 2 over uses [18].
		switch (iChoiceNo) {
		case 1:
			if (isOver == true) {
				TextChange.Instance.setTextArray (EventInfo [11]);
			} else {
				TextChange.Instance.setTextArray (EventInfo [9]);
			}
			break;
		case 2:
			if (isOver == true) {
				TextChange.Instance.setTextArray (EventInfo [18]);
			} else {
				TextChange.Instance.setTextArray (EventInfo [16]);
			}
			break;
		case 3:
			if (isOver == true) {
				TextChange.Instance.setTextArray (EventInfo [25]);
			} else {
				TextChange.Instance.setTextArray (EventInfo [23]);
			}
			break;
		}
		// The special nut outcome replaces whatever result text was chosen.
		if (bFine) {
			TextChange.Instance.setTextArray (specialStr);
		}
		// Resets the text index for the new array, then shows the first result line after 3 s,
		// giving the result animation time to start.
		TextChange.Instance.setTextIndex (-1);
		// Restarted by name so goNextSituation can find and stop it later.
		StartCoroutine("manageTalk", 3f);
	}

	/// <summary>
	/// Adds each non-zero reward to S_CharaParam, clamps it to [paramMin, paramMax], writes it to
	/// CharaDataManager, and then saves PlayerPrefs once.
	/// </summary>
	private void giveParam(){
		// Fields 0, 1 and 2 map to physical, cleverness and love. Any further fields are parsed
		// but change nothing.
		string[] gNum = giveNum.Split (':');

		// Every field is parsed with int.Parse, which throws on an empty or non-numeric field.
		for (int a = 0; a < gNum.Length; a++) {
			// A zero field writes nothing for that parameter.
			if (int.Parse (gNum [a]) != 0) {
				if (a == 0) {
					S_CharaParam.iPhysical += int.Parse (gNum [a]);
					// Example: paramMax 100, physical 95 and reward 8 give 103, which is clamped
					// to 100 before saving. A negative result below paramMin is raised to
					// paramMin.
					if (S_CharaParam.iPhysical < gcGame.paramMin) {
						S_CharaParam.iPhysical = gcGame.paramMin;
					} else if (S_CharaParam.iPhysical > gcGame.paramMax) {
						S_CharaParam.iPhysical = gcGame.paramMax;
					}
					// Written per parameter for iCharaNo, the character chosen in Start.
					CharaDataManager.Data.updateCharaParamAny (iCharaNo, "iPhys", S_CharaParam.iPhysical);
				} else if (a == 1) {
					S_CharaParam.iCleverness += int.Parse (gNum [a]);
					if (S_CharaParam.iCleverness < gcGame.paramMin) {
						S_CharaParam.iCleverness = gcGame.paramMin;
					} else if (S_CharaParam.iCleverness > gcGame.paramMax) {
						S_CharaParam.iCleverness = gcGame.paramMax;
					}
					CharaDataManager.Data.updateCharaParamAny (iCharaNo, "iClever", S_CharaParam.iCleverness);
				} else if (a == 2) {
					S_CharaParam.iLove += int.Parse (gNum [a]);
					if (S_CharaParam.iLove < gcGame.paramMin) {
						S_CharaParam.iLove = gcGame.paramMin;
					} else if (S_CharaParam.iLove > gcGame.paramMax) {
						S_CharaParam.iLove = gcGame.paramMax;
					}
					CharaDataManager.Data.updateCharaParamAny (iCharaNo, "iLove", S_CharaParam.iLove);
				}
			}
		}
		// Flushes PlayerPrefs so the new parameters survive even if the app quits on the save
		// screen.
		PlayerPrefs.Save ();
	}

	private void saveLastEvent(){
		// Stores column 0 of this event's row in the character event record table as the
		// character's LastEvent.
		CharaDataManager.Data.updateCharaParam (iCharaNo, "LastEvent", TextChange.Instance.getTextDetail (iCharaEventRecordIndex, iEventIndex, 0));
	}

	// ハムスター呼ぶ
	private void callChara(Vector3 pos){
		// Only one character instance is ever made. Later calls are ignored, so each intro can
		// call it safely.
		if (goChara) {
			return;
		}
		// Prefab and sprites are named from the character number. Example: No "3" loads
		// Chara/Chara3.
		goChara = MyMethod.setInstantiate ("Chara/Chara" + CharaDataManager.Data.charaParamData ["No"]);
		MyMethod.setParrent (ref goChara, ref gcGame.goPanel4, Vector3.one, pos, "Under");

		uisaChara = goChara.GetComponent<UISpriteAnimation> ();
		uisChara = goChara.GetComponent<UISprite> ();
		// Disables the character's collider during events so taps do not reach it.
		goChara.GetComponent<BoxCollider> ().enabled = false;
		ccChara = goChara.GetComponent<CharaCtrl> ();
	}

	// 立ち絵差分変更
	private void changeCharaSprite(string spriteKind){
		// Builds the frame name from the character number. Example: No "3" and "walk1" give
		// "chara3walk1".
		uisChara.spriteName = "chara" + CharaDataManager.Data.charaParamData["No"] + spriteKind;
	}

	// 立ち絵アニメーション変更
	private void changeCharaAnimation(string prefix, int iSpeed){
		// Sets the looping frame prefix and speed. It only plays while uisaChara is enabled, which
		// callers switch separately.
		uisaChara.namePrefix = ("chara" + CharaDataManager.Data.charaParamData["No"] + prefix);
		uisaChara.framesPerSecond = iSpeed;
	}

	// 振り向く
	IEnumerator TurnAround(){
		// The loop body runs exactly once. It shows the three back frames in turn over 0.2 s.
		for (int a = 0; a < 1; a++) {
			changeCharaSprite ("back3");
			yield return new WaitForSeconds (0.1f);
			changeCharaSprite ("back2");
			yield return new WaitForSeconds (0.1f);
			changeCharaSprite ("back1");
		}
	}

	/// <summary>
	/// Turns toward the viewer over 0.15 s, then mirrors the sprite (y 180) and switches to the
	/// front-walk loop.
	/// </summary>
	IEnumerator FrontWalk(){
		changeCharaSprite ("back3");
		yield return new WaitForSeconds (0.05f);
		changeCharaSprite ("kyoro2");
		yield return new WaitForSeconds (0.05f);
		changeCharaSprite ("stand1");
		yield return new WaitForSeconds (0.05f);
		// A Y rotation of 180 is how these routines mirror a sprite for the opposite facing.
		goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
		changeCharaAnimation ("frontwalk", 3);
		changeCharaSprite ("frontwalk1");
	}

	// 食べる
	IEnumerator eat(bool effect = true){
		// With effect true, plays the chewing sound and attaches goEffectGatsu above the
		// character. The caller must destroy it afterwards.
		if (effect) {
			AudioController.Play("SE_chara_gabu2");
			goEffectGatsu = MyMethod.setInstantiate ("Effect/EffectGatsu");
			MyMethod.setParrent (ref goEffectGatsu, ref goChara, Vector3.one, new Vector3 (0, 150, 0), "Under");
		}
		// Accumulated but not read afterwards.
		float eatTime = 0f;
		// Five hip frame pairs of 0.2 s each, so the chewing lasts about 1 s before the sound is
		// stopped.
		for (int ii = 0; ii < 5; ++ii) {
			eatTime += Time.deltaTime;

			changeCharaSprite ("hip1");
			yield return new WaitForSeconds (0.1f);
			changeCharaSprite ("hip2");
			yield return new WaitForSeconds (0.1f);
		}
		// Stops the chewing sound started above.
		AudioController.Stop("SE_chara_gabu2");
	}

	// 立ったまま食べる
	private void standEat(){
		// Faces the character forward, puts the chewing effect in goEffect centered on it, and
		// starts the looping eat frames. The caller stops the sound and destroys goEffect later.
		goChara.transform.SetLocalEulerAnglesY (0);
		// Any goEffect still held at this point is replaced without being destroyed.
		goEffect = MyMethod.setInstantiate ("Effect/EffectGatsu");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos (1), "Under");
		goEffect.transform.SetLocalPositionX (0);
		AudioController.Play("SE_chara_gabu2");
		changeCharaSprite ("eat1");
		changeCharaAnimation ("eat", 3);
		uisaChara.enabled = true;
	}

	// 超小刻みにおしりふり
	IEnumerator stayImageChange(){
		// Flips between two hip frames every 0.05 s and restarts itself by name, so
		// StopCoroutine("stayImageChange") ends it.
		changeCharaSprite ("hip1");
		yield return new WaitForSeconds (0.05f);
		changeCharaSprite ("hip2");
		yield return new WaitForSeconds (0.05f);
		// Restarted by name rather than looped, so a StopCoroutine with this name ends the chain.
		StartCoroutine ("stayImageChange");
	}
	// 超小刻みに振り向く
	IEnumerator stayImageChangeBack(){
		// Back-facing twin of stayImageChange, at 0.1 s per frame. It restarts by name.
		changeCharaSprite ("back1");
		yield return new WaitForSeconds (0.1f);
		changeCharaSprite ("back2");
		yield return new WaitForSeconds (0.1f);
		// Restarts by name, so only StopCoroutine("stayImageChangeBack") or StopAllCoroutines ends
		// it.
		StartCoroutine ("stayImageChangeBack");
	}
// 以下、それぞれのイベント進行
	// 紙芝居調にのったら降りてくる
	IEnumerator EventPlay1_1(){
		// Intro for event 1_1: walks in from the left to x −10, allows choosing, looks around
		// three times, then settles into the stand loop.
		yield return new WaitForSeconds (0.5f);
		// Starts off screen on the left at (−460, −105) before walking in.
		callChara (new Vector3 (-460, -105, 0));
		changeCharaSprite ("walk1");
		changeCharaAnimation ("walk", 3);
		uisaChara.enabled = true;
		float walkTime = 1.5f;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", -10,
				"easeType", "linear",
				"isLocal", true,
				"time", walkTime)
		);
		// Waits the walk time plus 0.2 s so the choice opens only after the character has stopped.
		yield return new WaitForSeconds (walkTime + 0.2f);
		// From here a choice may be taken, while the look-around below is still running.
		bSelectOK = true;

		changeCharaSprite ("stand1");
		uisaChara.enabled = false;
		yield return new WaitForSeconds (0.5f);
		// Three look-arounds of 1.6 s each, so about 4.8 s.
		int iSlapCount = 0;
		while (iSlapCount < 3) {
			iSlapCount += 1;

			changeCharaSprite ("kyoro1");
			yield return new WaitForSeconds (0.5f);
			changeCharaSprite ("stand1");
			yield return new WaitForSeconds (0.3f);
			changeCharaSprite ("kyoro2");
			yield return new WaitForSeconds (0.5f);
			changeCharaSprite ("stand1");
			yield return new WaitForSeconds (0.3f);
		}
		// Ends in the stand loop at 10 fps.
		changeCharaAnimation ("stand", 10);
		uisaChara.enabled = true;

	}

	// おりてくるハムスターによる選択
	private void EventResult1_1(){
		// Stops all sound and starts the result coroutine for the chosen option by name.
		AudioController.StopAll();
		if (iChoiceNo == 1) {
			StartCoroutine ("choice1Result1_1");
		} else if (iChoiceNo == 2) {
			StartCoroutine ("choice2Result1_1");
		} else if (iChoiceNo == 3) {
			StartCoroutine ("choice3Result1_1");
		}
	}
// おりてくるハムスターによる選択
	// こっち向いて食べる
	IEnumerator choice1Result1_1(){
		// Choice 1 of 1_1: the book slides to y 0, the character turns and moves over it, then
		// either eats (under) or keeps wiggling (over).
		if (!isOver) {
			AudioController.PlayMusic ("BGM_event_BAD",1f,0,0);
		} else {
			AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		}
		float bookMove = 1.5f;
		// The book object must be a child of the event window.
		goBook = goWindowBg.transform.FindChild ("Book").gameObject;
		iTween.MoveTo (goBook, iTween.Hash (
				"y", 0,
				"easeType", "linear",
				"isLocal", true,
				"time", bookMove)
		);
		yield return new WaitForSeconds (bookMove + 0.5f);

		// Called through base because this component is the MonoBehaviour that owns the coroutine.
		base.StartCoroutine ("TurnAround");
		yield return new WaitForSeconds (0.3f);
		// Hands the hip animation to CharaCtrl while the character moves, and turns it off again
		// after the move.
		ccChara.setHipChange (true);
		ccChara.StartCoroutine ("hipChange");
		uisaChara.enabled = false;
		float charaMove = 1f;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 127,
				"y", -60,
				"easeType", "linear",
				"isLocal", true,
				"time", charaMove)
		);
		yield return new WaitForSeconds (charaMove + 0.5f);
		uisaChara.enabled = false;
		ccChara.setHipChange (false);
		// Under: one eat cycle, then its chewing effect is removed.
		if (!isOver) {
			yield return StartCoroutine (eat ());
			Destroy (goEffectGatsu);
			goEffectGatsu = null;
		} else {
			// Over: repeats the hip frames while eatTime, which grows by one frame's deltaTime per
			// pair, stays below 2.
			float eatTime = 0f;
			while (eatTime < 2f) {
				eatTime += Time.deltaTime;

				changeCharaSprite ("hip1");
				yield return new WaitForSeconds (0.1f);
				changeCharaSprite ("hip2");
				yield return new WaitForSeconds (0.1f);
			}
		}
	}
	// こっち向いて見る
	IEnumerator choice2Result1_1(){
		// Choice 2 of 1_1: under, the character wanders left, eats and walks off with the cord
		// changed; over, it goes to a light, reacts, and ends in an endless ping-pong near the
		// left edge.
		if (!isOver) {
			AudioController.PlayMusic ("BGM_event_BAD",1f,0,0);
		} else {
			AudioController.PlayMusic ("BGM_event_comical1",1f,0,0);
		}
		float charaMove = 1.5f;
		// Waits for the turn to finish before moving.
		yield return StartCoroutine ("TurnAround");
		changeCharaSprite ("hip1");
		ccChara.setHipChange (true);
		ccChara.StartCoroutine ("hipChange");
		uisaChara.enabled = false;
		// Under branch: walks to (−110, −40), eats, then walks off to x −400.
		if (!isOver) {
			iTween.MoveTo (goChara, iTween.Hash (
					"x", -110,
					"y", -40,
					"easeType", "linear",
					"isLocal", true,
					"time", charaMove)
			);
			yield return new WaitForSeconds (charaMove + 0.4f);
			uisaChara.enabled = false;
			ccChara.setHipChange (false);
			changeCharaSprite ("hip1");
			yield return new WaitForSeconds (1.5f);
			yield return StartCoroutine (eat ());
			Destroy (goEffectGatsu);
			goEffectGatsu = null;
			yield return new WaitForSeconds (0.5f);
			Destroy (goEffect);
			goEffect = null;

			changeCharaSprite ("walk1");
			changeCharaAnimation ("walk", 3);
			uisaChara.enabled = true;
			// Swaps the cord sprite as part of the under outcome.
			goWindowBg.transform.FindChild ("Code").gameObject.GetComponent<UISprite> ().spriteName = "EventBack1_1code2";
			goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);

			iTween.MoveTo (goChara, iTween.Hash (
					"x", -400,
					"easeType", "linear",
					"isLocal", true,
					"time", charaMove)
			);
		} else {
			// Over branch stops the hip loop so the frames below are not overwritten.
			ccChara.StopCoroutine ("hipChange");
			iTween.MoveTo (goChara, iTween.Hash (
					"x", -220,
					"y", -75,
					"easeType", "linear",
					"isLocal", true,
					"time", charaMove)
			);
			yield return new WaitForSeconds (charaMove + 0.2f);
			uisaChara.enabled = false;
			changeCharaSprite ("back1");
			yield return new WaitForSeconds (2.5f);
			// Reveals the window's Light child as part of the over outcome.
			goWindowBg.transform.FindChild ("Light").gameObject.SetActive (true);
			yield return new WaitForSeconds (1f);
			goEffect = MyMethod.setInstantiate ("Effect/EffectBikkuri");
			MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (60, 170, 0), "Under");
			yield return new WaitForSeconds (2.5f);
			Destroy (goEffect);
			goEffect = null;

			changeCharaSprite ("walk1");
			changeCharaAnimation ("walk", 3);
			uisaChara.enabled = true;
			goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
			iTween.MoveTo (goChara, iTween.Hash (
					"x", -400,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.5f)
			);
			yield return new WaitForSeconds (1.5f);

			changeCharaSprite ("side1");
			changeCharaAnimation ("side", 3);
			goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
			iTween.MoveTo (goChara, iTween.Hash (
					"x", -300,
					"easeType", "linear",
					"isLocal", true,
					"time", 1.5f)
			);

			yield return new WaitForSeconds (1.5f);
			// Loops between x −300 and −400 until the event ends, since pingPong tweens do not
			// stop on their own.
			iTween.MoveTo (goChara, iTween.Hash (
					"x", -400,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.5f,
					"loopType", "pingPong",
					"delay", 1f)
			);
		}
	}
	// 似てないぬいぐるみを食べようとする
	IEnumerator choice3Result1_1(){
		// Choice 3 of 1_1: the bear fades out and back at (0, −25), the character eats it, the
		// bear is swapped for its after sprite, and the character walks off happy.
		AudioController.PlayMusic ("BGM_event_comical1",1f,0,0);
		float alphaTime = 0.5f;
		goBear = goWindowBg.transform.FindChild ("Bear").gameObject;
		goBearAfter = goWindowBg.transform.FindChild ("BearAfter").gameObject;
		// Bear and BearAfter are both moved to the same spot, so the later crossfade lines up.
		TweenAlpha.Begin (goBear, alphaTime, 0f);
		yield return new WaitForSeconds (alphaTime);
		// Both bear sprites move to (0, −25) while the first one is invisible.
		goBear.transform.localPosition = new Vector3 (0, -25, 0);
		goBearAfter.transform.localPosition = new Vector3 (0, -25, 0);
		TweenAlpha.Begin (goBear, alphaTime, 1f);
		yield return new WaitForSeconds (alphaTime);
		yield return StartCoroutine ("TurnAround");

		goBear.transform.SetLocalPositionX (0);
		goChara.transform.SetLocalPositionX (0);
		// Bear and character are lined up at x 0 before the eat.
		yield return StartCoroutine (eat ());
		Destroy (goEffectGatsu);
		goEffectGatsu = null;

		TweenAlpha.Begin (goBear, alphaTime, 0f);
		yield return new WaitForSeconds (alphaTime);
		// Swaps in the eaten version by fading BearAfter in as Bear fades out.
		goBearAfter.SetActive (true);
		TweenAlpha.Begin (goBearAfter, alphaTime, 1f);
		Destroy (goEffect);
		goEffect = null;
		changeCharaSprite ("walk1");
		changeCharaAnimation ("walk", 3);
		uisaChara.enabled = true;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 150,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);

		yield return new WaitForSeconds (1f);
		AudioController.Play ("SE_happy");
		changeCharaSprite ("happy1");
		changeCharaAnimation ("happy", 3);
		uisaChara.enabled = true;
		// Clears any leftover effect before attaching the happy effect.
		if (goEffect) {
			Destroy (goEffect);
			goEffect = null;
		}
		goEffect = MyMethod.setInstantiate ("Effect/EffectHappy");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (60,125,0), "Under");
	}
// おりてくるハムスターによる選択ここまで

// ハムスターが気に入ったものを持ってくる
	// ポワ～ンと出てくる
	IEnumerator EventPlay1_2(){
		// Intro for event 1_2: appears at (60, −120), allows choosing at once, flickers its back
		// frames, shows a surprise mark for 1.5 s, then stands.
		callChara (new Vector3 (60, -120, 0));
		// This intro opens the choice gate at once, before any animation.
		bSelectOK = true;

		float eatTime = 0f;
		while (eatTime < 0.2f) {
			eatTime += Time.deltaTime;

			changeCharaSprite ("back1");
			yield return new WaitForSeconds (0.1f);
			changeCharaSprite ("back2");
			yield return new WaitForSeconds (0.1f);
		}
		changeCharaSprite ("back3");
		// Mirrors the character for the surprise, and resets it after 1.5 s.
		goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
		goEffect = MyMethod.setInstantiate ("Effect/EffectBikkuri");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (60, 170, 0), "Under");

		yield return new WaitForSeconds (1.5f);
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		Destroy (goEffect);
		goEffect = null;

		// Switches from single frames to the stand loop at 10 fps.
		changeCharaSprite ("stand1");
		uisaChara.enabled = false;
		changeCharaAnimation ("stand", 10);
		uisaChara.enabled = true;

	}

	// いろんなものに興味を持つハムスターによる選択
	private void EventResult1_2(){
		// Resets the facing before the result, since the intro may have left it mirrored.
		AudioController.StopAll();
		// Faces forward before any choice result starts.
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		if (iChoiceNo == 1) {
			StartCoroutine ("choice1Result1_2");
		} else if (iChoiceNo == 2) {
			StartCoroutine ("choice2Result1_2");
		} else if (iChoiceNo == 3) {
			StartCoroutine ("choice3Result1_2");
		}
	}
// いろんなものに興味を持つハムスターによる選択
	// 食べ物を持ち上げて食べようとする
	IEnumerator choice1Result1_2(){
		// Choice 1 of 1_2: the food fades out, the character shows shock for 1.5 s, then loops the
		// angry frames with an angry effect.
		AudioController.PlayMusic ("BGM_event_BAD",1f,0,0);
		goFood = goWindowBg.transform.FindChild ("Food").gameObject;
		yield return new WaitForSeconds (0.5f);
		// Fades the food over 1 s, and the shock reaction follows right after.
		TweenAlpha.Begin (goFood, 1f, 0f);
		yield return new WaitForSeconds (1f);
		changeCharaSprite ("shock1");
		uisaChara.enabled = false;
		goEffect = MyMethod.setInstantiate ("Effect/EffectShock");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (0, CharaDataManager.Data.getCharaPos(1).y, 0), "Under");
		yield return new WaitForSeconds (1.5f);
		Destroy (goEffect);
		goEffect = null;
		changeCharaSprite ("angry1");
		uisaChara.enabled = false;
		changeCharaAnimation ("angry", 3);
		uisaChara.enabled = true;
		goEffect = MyMethod.setInstantiate ("Effect/EffectAngry");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (70, 140, 0), "Under");
	}
	// おうちを持ってきて見る
	IEnumerator choice2Result1_2(){
		// Choice 2 of 1_2: the house fades in, the character turns and moves into it, eats, and
		// the house swaps to its open version before the happy ending.
		AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		yield return new WaitForSeconds (0.5f);
		goVilla = goWindowBg.transform.FindChild ("Villa").gameObject;
		goVilla.SetActive (true);
		goVillaOpen = goWindowBg.transform.FindChild ("VillaOpen").gameObject;
		// Waits for the house's own fade-in, taken from its TweenAlpha duration, plus 0.5 s.
		yield return new WaitForSeconds (goVilla.GetComponent<TweenAlpha>().duration + 0.5f);
		changeCharaSprite ("back3");
		goEffect = MyMethod.setInstantiate ("Effect/EffectBikkuri");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
		uisaChara.enabled = false;
		yield return new WaitForSeconds (1.5f);
		Destroy (goEffect);
		goEffect = null;
		yield return StartCoroutine ("TurnAround");
		ccChara.setHipChange (true);
		ccChara.StartCoroutine ("hipChange");
		uisaChara.enabled = false;
		float charaMove = 1f;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 165,
				"y", -110,
				"easeType", "linear",
				"isLocal", true,
				"time", charaMove,
				"delay", 0.2f)
		);
		yield return new WaitForSeconds (charaMove + 0.5f);
		uisaChara.enabled = false;
		ccChara.setHipChange (false);
		yield return StartCoroutine (eat ());
		Destroy (goEffectGatsu);
		goEffectGatsu = null;
		yield return new WaitForSeconds (0.2f);
		// Fades the closed house out and the open one in, each wait matching its tween's duration.
		goVilla.GetComponent<TweenAlpha>().PlayReverse();
		yield return new WaitForSeconds (goVilla.GetComponent<TweenAlpha>().duration);
		goVillaOpen.SetActive (true);
		yield return new WaitForSeconds (goVillaOpen.GetComponent<TweenAlpha>().duration+0.1f);
		Destroy (goEffect);
		goEffect = null;
		AudioController.Play ("SE_happy");
		changeCharaSprite ("happy1");
		changeCharaAnimation ("happy", 3);
		uisaChara.enabled = true;
		if (goEffect) {
			Destroy (goEffect);
			goEffect = null;
		}
		goEffect = MyMethod.setInstantiate ("Effect/EffectHappy");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
	}
	// 紙を持ってきて遊ぶ
	IEnumerator choice3Result1_2(){
		// Choice 3 of 1_2: paper appears, the character walks onto it and chews without the
		// effect, the paper swaps to its full version, and the character rides it.
		AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		yield return new WaitForSeconds (0.5f);
		goPaper = goWindowBg.transform.FindChild ("Paper").gameObject;
		goPaper.SetActive (true);
		goPaperFull = goWindowBg.transform.FindChild ("PaperFull").gameObject;
		yield return StartCoroutine ("TurnAround");
		yield return new WaitForSeconds (0.3f);
		uisaChara.enabled = false;
		ccChara.StartCoroutine ("hipChange");
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 155,
				"y", -130,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.3f)
		);
		yield return new WaitForSeconds (0.4f);
		uisaChara.enabled = false;
		ccChara.setHipChange (false);

		yield return StartCoroutine (eat (false));
		goPaper.GetComponent<TweenAlpha>().PlayReverse();
		yield return new WaitForSeconds (goPaper.GetComponent<TweenAlpha>().duration + 0.1f);
		goPaperFull.SetActive (true);
		yield return new WaitForSeconds (goPaperFull.GetComponent<TweenAlpha>().duration + 0.1f);
		goPaper.SetActive (false);
		// Parents the character to the full paper so it moves with it, then settles it at the
		// paper's origin with a small hop.
		goChara.transform.parent = goPaperFull.transform;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 0,
				"y", 0,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.3f)
		);
		yield return new WaitForSeconds (0.4f);
		// Drops the character 10 units from where it stands after the previous move.
		iTween.MoveTo (goChara, iTween.Hash (
				"y", goChara.transform.localPosition.y -10,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.13f)
		);
		yield return new WaitForSeconds(0.7f);

		AudioController.Play ("SE_happy");
		changeCharaSprite ("happy1");
		changeCharaAnimation ("happy", 3);
		uisaChara.enabled = true;
		if (goEffect) {
			Destroy (goEffect);
			goEffect = null;
		}
		goEffect = MyMethod.setInstantiate ("Effect/EffectHappy");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
	}
// ハムスターが気に入ったものを持ってくるここまで

// ハムスターが昇ってくる
	// 昇ってくる
	private void EventPlay1_3(){
		// Intro for event 1_3: places the back-facing character at (−155, 35), allows choosing at
		// once, and starts the random idle loop.
		callChara (new Vector3 (-155, 35, 0));
		changeCharaSprite ("back1");
		bSelectOK = true;
		// Started from the method call rather than by name, while touchChoices and beforeJump stop
		// it by name.
		StartCoroutine (randomMove ());
	}
	/// <summary>
	/// Idle loop for event 1_3: each pass picks one of three routines at random, then restarts by
	/// name unless a choice has been taken.
	/// </summary>
	IEnumerator randomMove(){
		// Once a choice has been taken, the loop exits without moving.
		if(isChoicing == true){
			yield break;
		}
		ccChara.StopCoroutine ("hipChange");
		ccChara.StopCoroutine ("TurnAround");
		// Integer Random.Range excludes its upper bound, so this yields 1, 2 or 3.
		int iRandomNo = UnityEngine.Random.Range (1, 4);
		// 1 climbs up to (−180, 65) and back twice, 2 paces 20 units right and left twice, and 3
		// flickers its back frames five times.
		switch (iRandomNo) {
		case 1:
			// Climb-and-return pattern, repeated twice.
			for (int ii = 0; ii < 2; ++ii) {
				goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
				changeCharaSprite ("hip1");
				ccChara.setHipChange (true);
				ccChara.StartCoroutine ("hipChange");
				uisaChara.enabled = false;
				iTween.MoveTo (goChara, iTween.Hash (
						"x", -180,
						"y", 65,
						"easeType", "linear",
						"isLocal", true,
						"time", 1f)
				);
				yield return new WaitForSeconds (1f);
				ccChara.StopCoroutine ("hipChange");
				uisaChara.enabled = true;
				goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
				changeCharaAnimation ("frontwalk", 3);
				changeCharaSprite ("frontwalk1");
				iTween.MoveTo (goChara, iTween.Hash (
						"x", -155,
						"y", 35,
						"easeType", "linear",
						"isLocal", true,
						"time", 1f)
				);
				yield return new WaitForSeconds (1.8f);
				ccChara.setHipChange (false);
				uisaChara.enabled = false;
			}
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine ("TurnAround");
			goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
			yield return new WaitForSeconds (1.3f);

			break;
		case 2:
			for (int ii = 0; ii < 2; ++ii) {
				goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
				changeCharaSprite ("walk1");
				changeCharaAnimation ("walk", 3);
				uisaChara.enabled = true;
				iTween.MoveTo (goChara, iTween.Hash (
						"x", goChara.transform.localPosition.x + 20f,
						"easeType", "linear",
						"isLocal", true,
						"time", 1f)
				);
				yield return new WaitForSeconds (1.3f);
				goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
				changeCharaSprite ("walk2");
				iTween.MoveTo (goChara, iTween.Hash (
						"x", goChara.transform.localPosition.x - 20f,
						"easeType", "linear",
						"isLocal", true,
						"time", 1f)
				);
				yield return new WaitForSeconds (1.3f);
			}
			uisaChara.enabled = false;
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine ("TurnAround");
			goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
			yield return new WaitForSeconds (1.3f);
			break;
		case 3:
			for (int ii = 0; ii < 5; ++ii) {
				changeCharaSprite ("back1");
				yield return new WaitForSeconds (0.05f);
				changeCharaSprite ("back2");
				yield return new WaitForSeconds (0.05f);
				// Holds the back3 frame for 0.5 s on a one-in-three roll, and always on the second
				// pass.
				if (UnityEngine.Random.Range (1, 4) == 1 || ii == 1) {
					changeCharaSprite ("back3");
					yield return new WaitForSeconds (0.5f);
				}
			}
			break;
		}

		// Restarts by name, so StopCoroutine("randomMove") can end the chain.
		if (isChoicing == false) {
			StartCoroutine ("randomMove");
		}
	}

	// お気に入りをとってくるハムスターによる選択
	private void EventResult1_3(){
		// Stops the CharaCtrl hip loop and any running iTween on the character, so the result
		// starts from a still pose.
		AudioController.StopAll();
		ccChara.StopCoroutine ("hipChange");
		// Cancels any tween from randomMove so the result's own moves are not fought.
		iTween.Stop (goChara);
		if (iChoiceNo == 1) {
			StartCoroutine ("choice1Result1_3");
		} else if (iChoiceNo == 2) {
			StartCoroutine ("choice2Result1_3");
		} else if (iChoiceNo == 3) {
			StartCoroutine ("choice3Result1_3");
		}
	}
	// お気に入りをとってくるハムスターによる選択
	// ハムスターの手でゲット
	IEnumerator choice1Result1_3(){
		// Choice 1 of 1_3: a hand appears, the character steps onto it, is carried down and across
		// to x 170 and up, then climbs with clim.
		AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		yield return new WaitForSeconds (0.5f);
		goHand = goWindowBg.transform.FindChild ("Hand").gameObject;
		goHand.SetActive (true);
		yield return new WaitForSeconds (goHand.GetComponent<TweenAlpha>().duration + 0.1f);
		StartCoroutine ("FrontWalk");
		yield return new WaitForSeconds (0.7f);
		goEffect = MyMethod.setInstantiate ("Effect/EffectBikkuri");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (-55, 138, 0), "Under");
		yield return new WaitForSeconds (1.5f);
		Destroy (goEffect);
		goEffect = null;
		// Parenting to the hand makes the character move with each hand tween below.
		goChara.transform.parent = goHand.transform;
		uisaChara.enabled = true;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", -15,
				"y", -36,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		yield return new WaitForSeconds (1.5f);
		uisaChara.enabled = false;
		// The hand carries the character down, then across, then up.
		iTween.MoveTo (goHand, iTween.Hash (
				"y", -280,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		yield return new WaitForSeconds (1.1f);
		changeCharaSprite ("back1");
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		iTween.MoveTo (goHand, iTween.Hash (
				"x", 170,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		yield return new WaitForSeconds (1.1f);
		iTween.MoveTo (goHand, iTween.Hash (
				"y", -30,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);

		yield return new WaitForSeconds (1.5f);
		// Starts clim at the character's current x, climbing to y 70.
		StartCoroutine (clim (goChara.transform.localPosition.x, 70));
	}

	/// <summary>
	/// Climbs to (MoveXPos, MoveYPos) over 1 s, pauses, fades goHand if it exists, then attaches
	/// the happy effect and eats.
	/// </summary>
	IEnumerator clim(float MoveXPos, float MoveYPos){
		changeCharaSprite ("clim1");
		changeCharaAnimation ("clim", 3);
		uisaChara.enabled = true;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", MoveXPos,
				"y", MoveYPos,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		yield return new WaitForSeconds (1.1f);
		changeCharaSprite ("hip1");
		uisaChara.enabled = false;
		yield return new WaitForSeconds (0.5f);
		// goHand may be null for callers that never set it, hence the check.
		if (goHand) {
			TweenAlpha.Begin (goHand, 1f, 0f);
		}
		if (goEffect) {
			Destroy (goEffect);
			goEffect = null;
		}
		if (goEffect) {
			Destroy (goEffect);
			goEffect = null;
		}
		// Happy effect placed at (65, 60) relative to the character.
		goEffect = MyMethod.setInstantiate ("Effect/EffectHappy");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (65,60,0), "Under");
		DebugLogger.Log ("goEffect :: " + goEffect);
		// Eats with the chewing effect and removes it afterwards.
		yield return StartCoroutine (eat ());
		Destroy (goEffectGatsu);
		goEffectGatsu = null;
	}

	// ベランダから引き込む
	IEnumerator choice2Result1_3(){
		// Choice 2 of 1_3: after the wind-up in beforeJump, the character plays a failed or
		// successful jump clip by isOver, and a success ends in clim.
		yield return new WaitForSeconds (0.5f);
		if (!isOver) {
			AudioController.PlayMusic ("BGM_event_BAD",1f,0,0);
		} else {
			AudioController.PlayMusic ("BGM_event_comical1",1f,0,0);
		}
		// Waits for the full wind-up before playing the jump clip.
		yield return StartCoroutine (beforeJump ());
		Animation CharaAm = goChara.GetComponent<Animation> ();
		CharaAm.enabled = true;
		changeCharaSprite ("dash2");
		// Under plays the failed jump and shakes the background after 1.8 s. Over plays the
		// successful jump and climbs to (173, 115).
		if (!isOver) {
			CharaAm.Play ("Event1_3FailedJump");
			yield return new WaitForSeconds (1.8f);
			iTween.ShakePosition (uisBg.gameObject, iTween.Hash (
					"x", -0.05f,
					"time", 1f)
			);
		} else {
			CharaAm.Play ("Event1_3SuccessJump");
			yield return new WaitForSeconds (2.2f);
			StartCoroutine (clim (173, 115));
		}
	}
	/// <summary>
	/// Wind-up before a jump: stops the idle loops, turns to the side, steps back 5 units and then
	/// forward 15 units, ending on a dash frame.
	/// </summary>
	IEnumerator beforeJump(){
		// Stops randomMove and TurnAround on this component and the hip loop on CharaCtrl, so none
		// of them overwrite the jump frames.
		StopCoroutine ("randomMove");
		goChara.transform.SetLocalEulerAnglesY (0);
		StopCoroutine (	"TurnAround");
		ccChara.StopCoroutine ("hipChange");
		changeCharaSprite ("back3");
		yield return new WaitForSeconds(0.05f);
		changeCharaSprite ("side1");
		yield return new WaitForSeconds (1f);
		// The −5 and +15 moves are relative to the position when each tween starts.
		iTween.MoveTo (goChara, iTween.Hash (
				"x", goChara.transform.localPosition.x - 5,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.3f)
		);
		yield return new WaitForSeconds(0.7f);
		iTween.MoveTo (goChara, iTween.Hash (
				"x", goChara.transform.localPosition.x + 15,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.3f)
		);
		changeCharaSprite ("dash1");
		yield return new WaitForSeconds(0.3f);
	}

	// ハシゴを持ってくる
	IEnumerator choice3Result1_3(){	
		// Choice 3 of 1_3: the ladder appears; under, the character tries the failed jump, and
		// over, it climbs down the ladder, walks right and climbs up with clim.
		yield return new WaitForSeconds (1f);
		if (!isOver) {
			AudioController.PlayMusic ("BGM_event_BAD",1f,0,0);
		} else {
			AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		}
		goladder = goWindowBg.transform.FindChild ("ladder").gameObject;
		goladder.SetActive (true);
		yield return new WaitForSeconds (2.2f);
		Animation CharaAm = goChara.GetComponent<Animation> ();
		CharaAm.enabled = true;
		// Under branch reuses the wind-up and failed jump from choice 2.
		if (!isOver) {
			yield return StartCoroutine (beforeJump ());
			CharaAm.Play ("Event1_3FailedJump");
			yield return new WaitForSeconds (1.8f);
			iTween.ShakePosition (uisBg.gameObject, iTween.Hash (
					"x", -0.05f,
					"time", 1f)
			);
		} else {
			
			goEffect = MyMethod.setInstantiate ("Effect/EffectBikkuri");
			MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (-25, 138, 0), "Under");
			yield return new WaitForSeconds (0.7f);
			Destroy (goEffect);
			goEffect = null;

			// FrontWalk runs alongside the tween that moves the character to the ladder.
			StartCoroutine ("FrontWalk");
			iTween.MoveTo (goChara, iTween.Hash (
					"x", -100,
					"y", -41,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.7f)
			);
			yield return new WaitForSeconds (1.2f);
			changeCharaSprite ("clim1");
			changeCharaAnimation ("clim", 3);
			uisaChara.enabled = true;
			// Tilts 17 degrees while climbing down, and resets after the climb.
			goChara.transform.localRotation = Quaternion.Euler (0, 0, 17);
			float charaMove = 1.5f;
			iTween.MoveTo (goChara, iTween.Hash (
					"x", -55,
					"y", -250,
					"easeType", "linear",
					"isLocal", true,
					"time", charaMove)
			);
			yield return new WaitForSeconds (charaMove + 0.2f);
			goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
			// Hides the character sprite during the move to x 235 and shows it again afterwards.
			uisChara.enabled = false;
			iTween.MoveTo (goChara, iTween.Hash (
					"x", 235,
					"easeType", "linear",
					"isLocal", true,
					"time", charaMove)
			);
			yield return new WaitForSeconds (charaMove + 0.1f);
			uisChara.enabled = true;
			iTween.MoveTo (goChara, iTween.Hash (
					"y", -20,
					"easeType", "linear",
					"isLocal", true,
					"time", charaMove)
			);
			yield return new WaitForSeconds (charaMove);
			changeCharaSprite ("hip1");
			uisaChara.enabled = false;
			yield return new WaitForSeconds (0.5f);
			ccChara.setHipChange (true);
			ccChara.StartCoroutine ("hipChange");
			uisaChara.enabled = false;
			iTween.MoveTo (goChara, iTween.Hash (
					"x", 180,
					"y", 25,
					"easeType", "linear",
					"isLocal", true,
					"time", charaMove)
			);
			yield return new WaitForSeconds (charaMove + 0.2f);
			uisaChara.enabled = false;
			ccChara.setHipChange (false);
			// Ends by climbing from the current x to y 110.
			yield return StartCoroutine (clim (goChara.transform.localPosition.x, 110));
		}
	}
// ハムスターが昇ってくるここまで

// ハムスターが落ちてくる

	// 落ちてくる
	private void EventPlay1_4(){
		// Intro for event 1_4: places the walking character at (−75, 80) with a sweat effect,
		// allows choosing at once, and starts the back-and-forth and sweat-blink loops.
		callChara (new Vector3(-75, 80, 0));
		changeCharaSprite ("walk1");
		changeCharaAnimation ("walk", 3);
		bSelectOK = true;
		uisaChara.enabled = true;
		// Uses the y of position slot 1 for the sweat effect.
		Vector3 charaPos = CharaDataManager.Data.getCharaPos (1);
		goEffect = MyMethod.setInstantiate ("Effect/EffectSweat");
		MyMethod.setParrent(ref goEffect, ref goChara, Vector3.one, new Vector3(-45,charaPos.y,0), "Under");
		// Both loops are started by name so the result routines can stop them by name.
		StartCoroutine ("BackAndForth");
		StartCoroutine ("sweatOnOff");
	}

	// 左右に動く
	IEnumerator BackAndForth(){
		// Ends the loop once a choice has been taken.
		if (isChoicing) {
			yield break;
		}
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		// Walks right to a random x from 15 to 44 (integer Random.Range excludes 45), then pauses
		// at random in randomStop.
		iMoveToX = UnityEngine.Random.Range (15, 45);
		iTween.MoveTo (goChara, iTween.Hash (
				"x", iMoveToX,
				"easeType", "linear",
				"isLocal", true,
				"time", BackAndForthTime)
		);
		yield return new WaitForSeconds (BackAndForthTime);
		yield return randomStop ();
		goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
		// Then mirrors and walks left to a value from Random.Range(−15, −45).
		iMoveToX = UnityEngine.Random.Range (-15, -45);
		iTween.MoveTo (goChara, iTween.Hash (
				"x", iMoveToX,
				"easeType", "linear",
				"isLocal", true,
				"time", BackAndForthTime)
		);
		yield return new WaitForSeconds(BackAndForthTime);
		yield return randomStop ();

		// Restarts by name, so StopCoroutine("BackAndForth") ends the chain.
		StartCoroutine ("BackAndForth");
	}

	/// <summary>
	/// Faces forward and sometimes plays a short wiggle. It is awaited from BackAndForth, so it
	/// adds its time to each leg.
	/// </summary>
	IEnumerator randomStop(){
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		// Integer Random.Range gives 0 to 4. Only 1 and 2 do anything.
		iBackAndForth = UnityEngine.Random.Range (0, 5);
		if (iBackAndForth == 1) {
			uisaChara.enabled = false;
			// Ten pairs of 0.02 s frames, about 0.4 s, then back to the walk loop.
			for (int ii = 0; ii < 10; ++ii) {
				changeCharaSprite ("hip1");
				yield return new WaitForSeconds (0.02f);
				changeCharaSprite ("hip2");
				yield return new WaitForSeconds (0.02f);
			}
			uisaChara.enabled = true;
			changeCharaSprite ("walk1");
			changeCharaAnimation ("walk", 3);
		} else if (iBackAndForth == 2) {
			uisaChara.enabled = false;
			for (int ii = 0; ii < 10; ++ii) {
				changeCharaSprite ("back1");
				yield return new WaitForSeconds (0.02f);
				changeCharaSprite ("back2");
				yield return new WaitForSeconds (0.02f);
			}
			uisaChara.enabled = true;
			changeCharaSprite ("walk1");
			changeCharaAnimation ("walk", 3);
		}
	}

	/// <summary>
	/// Blinks goEffect on for 0.3 s, off for 0.1 s, on for 1 s and off for 1 s, a 2.4 s cycle, then
	/// restarts by name. goEffect must hold the sweat effect while it runs.
	/// </summary>
	IEnumerator sweatOnOff(){
		// After a choice the loop keeps going only for choice 3 or event 2_1, where the result
		// routines still use the blinking sweat.
		if (isChoicing && iChoiceNo != 3 && EventInfo[1] != "2_1") {
			yield break;
		}
		goEffect.SetActive (true);
		yield return new WaitForSeconds (0.3f);
		goEffect.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		goEffect.SetActive (true);
		yield return new WaitForSeconds (1f);
		goEffect.SetActive (false);
		yield return new WaitForSeconds (1f);
		// Restarts by name, so StopCoroutine("sweatOnOff") ends the chain.
		StartCoroutine ("sweatOnOff");
	}

	// 不安そうなハムスターによる選択
	private void EventResult1_4(){
		// Stops sounds and starts the result for the chosen option by name.
		AudioController.StopAll();
		if (iChoiceNo == 1) {
			StartCoroutine ("choice1Result1_4");
		} else if (iChoiceNo == 2) {
			StartCoroutine ("choice2Result1_4");
		} else if (iChoiceNo == 3) {
			StartCoroutine ("choice3Result1_4");
		}
	}
	// 不安そうなハムスターによる選択
	// すべり台で降りてくる
	IEnumerator choice1Result1_4(){
		// Choice 1 of 1_4: stops the idle loops, shows a ladder, moves the character right to x 50
		// if needed, and climbs down off screen.
		AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		// Stops the idle loops before destroying the sweat effect they blink.
		StopCoroutine ("BackAndForth");
		StopCoroutine ("sweatOnOff");
		Destroy (goEffect);
		goEffect = null;
		float waitTime = 0.7f;
		goladder = goWindowBg.transform.FindChild ("ladder").gameObject;
		goladder.SetActive (true);
		// Waits for the ladder's slide-in, taken from its TweenPosition duration, plus 0.1 s.
		yield return new WaitForSeconds (goladder.GetComponent<TweenPosition>().duration + 0.1f);
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		yield return new WaitForSeconds (0.5f);
		goEffect = MyMethod.setInstantiate ("Effect/EffectBikkuri");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (60, 170, 0), "Under");
		yield return new WaitForSeconds (waitTime);
		// Only moves when the character is left of x 50, so a character already there does not
		// walk backwards.
		if (goChara.transform.localPosition.x < 50) {
			iTween.MoveTo (goChara, iTween.Hash (
					"x", 50,
					"easeType", "linear",
					"isLocal", true,
					"time", waitTime)
			);
			yield return new WaitForSeconds (waitTime);
		}
		Destroy (goEffect);
		goEffect = null;
		goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
		changeCharaAnimation ("frontwalk", 3);
		changeCharaSprite ("frontwalk1");
		yield return new WaitForSeconds (waitTime);
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 97,
				"y", 50,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.3f)
		);
		yield return new WaitForSeconds (waitTime);

		// Climbs down to y −375 at 2 fps over 2.5 s.
		changeCharaSprite ("clim1");
		changeCharaAnimation ("clim", 2);
		uisaChara.enabled = true;
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		float charaMove = 2.5f ;
		iTween.MoveTo (goChara, iTween.Hash (
				"y", -375,
				"easeType", "linear",
				"isLocal", true,
				"time", charaMove)
		);
	}
	// 左右にゆれるハムスターによる選択
	// こっち向いて手を広げる
	IEnumerator choice2Result1_4(){
		// Choice 2 of 1_4: a hand appears, the idle loops stop, and the character walks back
		// within x ±50 if needed, then walks to (0, 0) and cheers.
		AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		float waitTime = 0.7f;
		yield return new WaitForSeconds (waitTime);
		goHand = goWindowBg.transform.FindChild ("Hand").gameObject;
		goHand.SetActive (true);
		// Waits for the hand's slide-in, taken from its TweenPosition duration, plus 0.3 s.
		yield return new WaitForSeconds (goHand.GetComponent<TweenPosition> ().duration + 0.3f);
		// The idle loops are stopped only after the hand is in place, so the character keeps
		// pacing until then.
		StopCoroutine ("BackAndForth");
		StopCoroutine ("sweatOnOff");
		Destroy (goEffect);
		goEffect = null;
		goEffect = MyMethod.setInstantiate ("Effect/EffectBikkuri");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (60, 170, 0), "Under");
		yield return new WaitForSeconds (waitTime);
		Destroy (goEffect);
		goEffect = null;

		// Facing for the walk in: beyond +50 it walks back to 50 and then uses 0, beyond −50 it
		// walks to −50 and then uses 180, and inside that range it turns in place.
		float rotateY = 0f;
		// Right of +50: walk back to 50.
		if (goChara.transform.localPosition.x > 50) {
			goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
			iTween.MoveTo (goChara, iTween.Hash (
					"x", 50,
					"easeType", "linear",
					"isLocal", true,
					"time", 1f)
			);
			rotateY = 0f;
			yield return new WaitForSeconds (1f);
		} else if (goChara.transform.localPosition.x < -50) {
			iTween.MoveTo (goChara, iTween.Hash (
					"x", -50,
					"easeType", "linear",
					"isLocal", true,
					"time", 1f)
			);
			rotateY = 180;
			yield return new WaitForSeconds (1f);
		} else if (goChara.transform.localPosition.x < 0) {
			goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
			rotateY = 180;
			yield return new WaitForSeconds (0.3f);
		} else if (goChara.transform.localPosition.x >= 0) {
			goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
			rotateY = 0;
			yield return new WaitForSeconds (0.3f);
		}
		// Applies the chosen facing for the front walk toward (0, 0).
		goChara.transform.localRotation = Quaternion.Euler (0, rotateY, 0);
		changeCharaAnimation ("frontwalk", 3);
		changeCharaSprite ("frontwalk1");
		// Starts the walk from y 40 before moving to (0, 0).
		goChara.transform.SetLocalPositionY (40);
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 0,
				"y", 0,
				"easeType", "linear",
				"isLocal", true,
				"time", waitTime)
		);
		yield return new WaitForSeconds(waitTime + 0.5f);
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);

		AudioController.Play ("SE_happy");
		changeCharaSprite ("happy1");
		changeCharaAnimation ("happy", 3);
		uisaChara.enabled = true;
		if (goEffect) {
			Destroy (goEffect);
			goEffect = null;
		}
		goEffect = MyMethod.setInstantiate ("Effect/EffectHappy");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (60, 125, 0), "Under");
	}
	// 右往左往するハムスターによる選択
	// けたぐり
	IEnumerator choice3Result1_4(){
		// Choice 3 of 1_4: a second hand flicks its finger, the character shakes and falls to y
		// −450, and the background shakes.
		AudioController.PlayMusic ("BGM_event_BAD",1f,0,0);
		float waitTime = 0.7f;
		yield return new WaitForSeconds (waitTime);
		uisaChara.enabled = false;
		goHand2 = goWindowBg.transform.FindChild ("Hand2").gameObject;
		goHand2.SetActive (true);
		yield return new WaitForSeconds (goHand2.GetComponent<TweenPosition> ().duration + 0.3f);

		// The finger tween ping-pongs with 0.2 s legs and is stopped after three legs, 0.6 s.
		float fingerTime = 0.2f;
		// The ping-pong has no end of its own, so the iTween.Stop below ends it.
		iTween.MoveTo (goHand2, iTween.Hash (
				"x", 80,
				"easeType", "linear",
				"isLocal", true,
				"time", fingerTime,
				"loopType", iTween.LoopType.pingPong)
		);
		// Waits three legs of the finger flick before stopping it.
		yield return new WaitForSeconds (fingerTime * 3);
		iTween.Stop (goHand2);
		StopCoroutine ("BackAndForth");
		StopCoroutine ("sweatOnOff");
		uisaChara.enabled = false;
		// The idle loops are stopped here, so the sweat blink runs until the fall starts.
		iTween.ShakePosition (goChara, iTween.Hash (
				"x", -0.01f,
				"time", 0.5f)
		);

		yield return new WaitForSeconds (0.5f);
		Destroy (goEffect);
		goEffect = null;
		changeCharaAnimation ("clim", 7);
		changeCharaSprite ("clim1");
		uisaChara.enabled = true;
		// Falls straight down from the current x to y −450.
		iTween.MoveTo (goChara, iTween.Hash (
				"x", goChara.transform.localPosition.x,
				"y", -450,
				"easeType", "linear",
				"isLocal", true,
				"time", waitTime)
		);
		yield return new WaitForSeconds (waitTime + 0.2f);
		TweenAlpha.Begin (goHand2, 1f, 0f);
		iTween.ShakePosition (uisBg.gameObject, iTween.Hash (
				"x", -0.05f,
				"time", 1f)
		);
	}
// ハムスターが落ちてくるここまで

//　カタツムリによるイベント
	// かまぼこ型になるところに来る
	IEnumerator EventPlay2_1(){
		// Intro for event 2_1: walks in from (−400, −120) to x 0, allows choosing, then loops hip
		// frames.
		yield return new WaitForSeconds (0.5f);
		callChara (new Vector3 (-400, -120, 0));
		changeCharaSprite ("walk1");
		changeCharaAnimation ("walk", 3);
		uisaChara.enabled = true;
		float walkTime = 1.5f;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 0,
				"easeType", "linear",
				"isLocal", true,
				"time", walkTime)
		);
		yield return new WaitForSeconds (walkTime + 0.5f);
		// Choosing opens only after the walk and a 0.5 s pause.
		bSelectOK = true;
		// The hip loop runs until rideHand or choice3Result2_1 stops it by name.
		StartCoroutine ("stayImageChange");
		uisaChara.enabled = false;

	}
	/// <summary>
	/// Starts the result for the chosen option by name. Unlike most EventResult members, it does
	/// not stop the sound here.
	/// </summary>
	private void EventResult2_1(){
		if (iChoiceNo == 1) {
			StartCoroutine ("choice1Result2_1");
		} else if (iChoiceNo == 2) {
			StartCoroutine ("choice2Result2_1");
		} else if (iChoiceNo == 3) {
			StartCoroutine ("choice3Result2_1");
		}
	}
	// カタツムリの上に乗ってもらう(後半必須)
	IEnumerator rideHand(){
		// Shared start of choices 1 and 2 of event 2_1: the hand slides in, the hip loop stops,
		// and the character walks onto the hand at (0, −45) and faces away.
		goHand = goWindowBg.transform.FindChild ("Hand").gameObject;
		goHand.SetActive (true);
		yield return new WaitForSeconds (goHand.GetComponent<TweenPosition> ().duration + 0.1f);
		StopCoroutine ("stayImageChange");
		changeCharaSprite ("back3");
		yield return new WaitForSeconds (0.05f);
		changeCharaSprite ("side1");
		yield return new WaitForSeconds (0.5f);
		changeCharaSprite ("walk1");
		changeCharaAnimation ("walk", 3);
		uisaChara.enabled = true;
		// Parented to the hand so later hand tweens carry the character.
		goChara.transform.parent = goHand.transform;
		float moveTime = 1f;
		// Depth 7 draws the character over the hand while it rides. Callers lower it again later.
		uisChara.depth = 7;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 0,
				"y", -45,
				"easeType", "linear",
				"isLocal", true,
				"time", moveTime)
		);
		yield return new WaitForSeconds (moveTime + 0.5f);
		goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
		uisaChara.enabled = false;
	}
	// ミミズをくれる
	IEnumerator choice1Result2_1(){
		// Choice 1 of 2_1: the hand carries the character over, drops it back on panel 4, slides
		// away, and the character eats, gets a worm, eats it, and finishes happy.
		AudioController.PlayMusic ("BGM_event_comical1",1f,0,0);
		float moveTime = 1f;
		yield return new WaitForSeconds (0.5f);
		yield return StartCoroutine (rideHand ());
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		changeCharaSprite ("hip1");
		iTween.MoveTo (goHand, iTween.Hash (
				"x", 20,
				"y", -90,
				"easeType", "linear",
				"isLocal", true,
				"time", moveTime)
		);
		yield return new WaitForSeconds (moveTime + 0.5f);
		yield return new WaitForSeconds (0.5f);
		// Returns the character to panel 4 so it stays put when the hand slides away.
		goChara.transform.parent = gcGame.goPanel4.transform;
		iTween.MoveTo (goChara, iTween.Hash (
				"y", -30,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.3f)
		);
		yield return new WaitForSeconds (0.3f);
		iTween.MoveTo (goChara, iTween.Hash (
				"y", -45,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.3f)
		);
		yield return new WaitForSeconds (0.15f);
		iTween.MoveTo (goHand, iTween.Hash (
				"y", -375,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.5f)
		);
		yield return new WaitForSeconds (0.5f);
		// Depth 4 puts the character back behind the scenery once the hand has gone.
		uisChara.depth = 4;
		yield return StartCoroutine (eat ());
		Destroy (goEffectGatsu);
		goEffectGatsu = null;
		yield return new WaitForSeconds (0.5f);
		Destroy (goEffect);
		goEffect = null;

		changeCharaSprite ("kyoro2");
		yield return new WaitForSeconds (0.1f);
		changeCharaSprite ("stand1");
		// The worm sprite and animation names are built from the food prefix. Example: prefix "f"
		// gives "f_6_1" and the animation prefix "f_6".
		goMimizu = MyMethod.setInstantiate ("Event/Mimizu");
		// Sets the worm's first frame from the food prefix.
		goMimizu.GetComponent<UISprite>().spriteName = CharaDataManager.Data.getFoodPrefix() + "_6_1";
		goMimizu.GetComponent<UISpriteAnimation>().namePrefix = CharaDataManager.Data.getFoodPrefix() + "_6";
		MyMethod.setParrent (ref goMimizu, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos (3), "Under");
		yield return new WaitForSeconds (1f);
		// standEat uses goEffect for its chewing effect, and this routine destroys it through
		// finish.
		standEat ();
		yield return new WaitForSeconds (2f);
		TweenAlpha.Begin (goMimizu, 1f, 0f);
		AudioController.Stop ("SE_chara_gabu2");
		// finish adds the stand pause and the happy ending.
		StartCoroutine ("finish");
	}
	// 興味を持たなかったら食い下がる
	IEnumerator choice2Result2_1(){
		// Choice 2 of 2_1: the hand carries the character left, it climbs off to y 60, the hand
		// leaves, and it clings there shaking with blinking sweat.
		AudioController.PlayMusic ("BGM_event_BAD",1f,0,0);
		yield return new WaitForSeconds (0.5f);
		float moveTime = 1f;
		yield return StartCoroutine (rideHand ());
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		changeCharaSprite ("hip1");
		iTween.MoveTo (goHand, iTween.Hash (
				"x", -110,
				"y", 0,
				"easeType", "linear",
				"isLocal", true,
				"time", moveTime)
		);
		yield return new WaitForSeconds (moveTime + 1.5f);
		// Depth 5 while the character climbs off the hand.
		uisChara.depth = 5;
		goChara.transform.parent = gcGame.goPanel4.transform;
		changeCharaSprite ("clim1");
		changeCharaAnimation ("clim", 3);
		uisaChara.enabled = true;
		iTween.MoveTo (goChara, iTween.Hash (
				"y", 60,
				"easeType", "linear",
				"isLocal", true,
				"time", 2f)
		);
		yield return new WaitForSeconds (0.3f);
		iTween.MoveTo (goHand, iTween.Hash (
				"y", -375,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.5f)
		);
		yield return new WaitForSeconds (1.5f);
		uisaChara.enabled = false;
		// The sweat effect is placed on panel 4 at (−215, 200), tilted 30°, and blinked by
		// sweatOnOff.
		goEffect = MyMethod.setInstantiate ("Effect/EffectSweat");
		MyMethod.setParrent (ref goEffect, ref gcGame.goPanel4, Vector3.one, new Vector3 (-215, 200, 0), "Under");
		goEffect.transform.SetLocalEulerAnglesZ (30);
		StartCoroutine ("sweatOnOff");
		// basePos must be set before shakeChara starts, because the jitter is relative to it.
		basePos = goChara.transform.localPosition.x;
		StartCoroutine ("shakeChara");
	}
	/// <summary>
	/// Moves the character to basePos − 2 and then basePos + 2, 0.05 s each, and restarts by name
	/// until stopped.
	/// </summary>
	IEnumerator shakeChara(){
		goChara.transform.SetLocalPositionX (basePos - 2);
		yield return new WaitForSeconds (0.05f);
		goChara.transform.SetLocalPositionX (basePos + 2);
		yield return new WaitForSeconds (0.05f);
		StartCoroutine ("shakeChara");
	}
	// ねこやなぎを持ってくる
	IEnumerator choice3Result2_1(){
		// Choice 3 of 2_1: a leaf slides in, the character notices, walks to x 110, eats the leaf
		// and finishes happy.
		AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		yield return new WaitForSeconds (0.5f);
		// The leaf is a separate prefab on panel 4 at (195, −315), and its own tween slides it in.
		goLeaf = MyMethod.setInstantiate ("Event/Leaf");
		MyMethod.setParrent (ref goLeaf, ref gcGame.goPanel4, Vector3.one, new Vector3 (195, -315, 0), "Under");
		yield return new WaitForSeconds (goLeaf.GetComponent<TweenPosition> ().duration + 0.2f);
		StopCoroutine ("stayImageChange");
		changeCharaSprite ("side1");
		yield return new WaitForSeconds (0.5f);
		goEffect = MyMethod.setInstantiate ("Effect/EffectBikkuri");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos (1), "Under");
		yield return new WaitForSeconds (0.5f);
		Destroy (goEffect);
		goEffect = null;

		changeCharaSprite ("walk1");
		changeCharaAnimation ("walk", 3);
		uisaChara.enabled = true;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 110,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		yield return new WaitForSeconds (2f);
		changeCharaSprite ("kyoro2");
		yield return new WaitForSeconds (0.1f);
		// Re-skins the leaf as food (prefix + "_12"), moves it onto the character at position slot
		// 3, and draws it over the character at depth 7.
		goLeaf.GetComponent<UISprite> ().depth = 7;
		goLeaf.GetComponent<UISprite> ().spriteName = CharaDataManager.Data.getFoodPrefix() + "_12";
		// Moves the leaf onto the character at position slot 3.
		MyMethod.setParrent (ref goLeaf, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos (3), "Under");
		standEat ();
		yield return new WaitForSeconds (2f);
		TweenAlpha.Begin (goLeaf, 1f, 0f);
		Destroy (goEffect);
		goEffect = null;

		AudioController.Stop ("SE_chara_gabu2");
		StartCoroutine ("finish");
	}
	// それぞれのイベント終了
	IEnumerator finish(){
		// Shared happy ending: after 1 s stands still, removes goEffect, and 0.5 s later loops the
		// happy frames with the happy effect.
		yield return new WaitForSeconds (1f);
		changeCharaSprite ("stand1");
		uisaChara.enabled = false;
		// Removes whatever goEffect the caller left, usually the eat effect from standEat.
		Destroy (goEffect);
		goEffect = null;
		yield return new WaitForSeconds (0.5f);
		AudioController.Play ("SE_happy");
		changeCharaSprite ("happy1");
		changeCharaAnimation ("happy", 3);
		uisaChara.enabled = true;
		if (goEffect) {
			Destroy (goEffect);
			goEffect = null;
		}
		goEffect = MyMethod.setInstantiate ("Effect/EffectHappy");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos (1), "Under");
	}
//　カタツムリによるイベントここまで

//　池の表面にうく小さな花
	private void EventPlay2_2(){
		// Intro for event 2_2: the character sits back-facing at (−80, −95) with its back-flicker
		// loop, choosing is open at once, the lotus sways, and the koi drifts.
		callChara (new Vector3 (-80, -95, 0));
		// The back-flicker loop is stopped by name in the result routines.
		StartCoroutine ("stayImageChangeBack");
		uisaChara.enabled = false;
		bSelectOK = true;
		goLotus = goWindowBg.transform.FindChild ("Lotus").gameObject;
		// The lotus sways 5 units left and back forever, since the pingPong tween has no end.
		iTween.MoveTo (goLotus, iTween.Hash (
				"x", goLotus.transform.localPosition.x - 5,
				"easeType", "linear",
				"isLocal", true,
				"time", 1.5f,
				"loopType", iTween.LoopType.pingPong)
		);
		// Records the koi's start position as the center of koiMove's random drift.
		goKoi = goWindowBg.transform.FindChild ("Koi").gameObject;
		basePosX = goKoi.transform.localPosition.x;
		basePosY = goKoi.transform.localPosition.y;
		StartCoroutine ("koiMove");
	}
	/// <summary>
	/// Drifts the koi to a random point around its base every 1.8 s and restarts by name.
	/// </summary>
	IEnumerator koiMove(){
		// Integer Random.Range(−10, 10) gives offsets from −10 to 9.
		iTween.MoveTo (goKoi, iTween.Hash (
				"x", basePosX + UnityEngine.Random.Range (-10, 10),
				"y", basePosY + UnityEngine.Random.Range (-10, 10),
				"easeType", "linear",
				"isLocal", true,
				"time", koiMoveTime)
		);
		yield return new WaitForSeconds (koiMoveTime + 0.3f);
		StartCoroutine ("koiMove");
	}
	/// <summary>
	/// Starts the result for the chosen option by name.
	/// </summary>
	private void EventResult2_2(){
		if (iChoiceNo == 1) {
			StartCoroutine ("choice1Result2_2");
		} else if (iChoiceNo == 2) {
			StartCoroutine ("choice2Result2_2");
		} else if (iChoiceNo == 3) {
			StartCoroutine ("choice3Result2_2");
		}
	}
	// 花を持ってきて食べようとするが落としてしまう
	IEnumerator choice1Result2_2(){
		// Choice 1 of 2_2: the hand brings food, the character walks over and takes it; under, it
		// eats and finishes happy; over, it drops the food into the pond, where the koi wriggles
		// and the food fades.
		if (!isOver) {
			AudioController.PlayMusic ("BGM_event_BAD",1f,0,0);
		} else {
			AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		}
		yield return new WaitForSeconds (0.5f);
		goHand = goWindowBg.transform.FindChild ("Hand").gameObject;
		goHand.SetActive (true);
		goFood = goHand.transform.FindChild ("Food").gameObject;
		goFood.SetActive (true);
		yield return new WaitForSeconds (goHand.GetComponent<TweenPosition>().duration + 0.1f);
		StopCoroutine ("stayImageChangeBack");
		yield return StartCoroutine (changeToSide ());
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 200,
				"y", -72,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		yield return new WaitForSeconds (1f);
		goFood.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		goFood.SetActive (true);
		changeCharaSprite ("kyoro2");
		yield return new WaitForSeconds (0.1f);
		// Moves the food onto the character, re-skins it as food prefix + "_7", and draws it at
		// depth 7.
		goFood.transform.parent = goChara.transform;
		goFood.GetComponent<UISprite> ().depth = 7;
		goFood.transform.localPosition = CharaDataManager.Data.getCharaPos (3);
		goFood.GetComponent<UISprite> ().spriteName = CharaDataManager.Data.getFoodPrefix() + "_7";
		// Under: a plain stand-and-eat with the happy finish.
		if (!isOver) {
			uisaChara.enabled = false;
			changeCharaSprite ("stand1");
			yield return new WaitForSeconds (0.5f);
			standEat ();
			yield return new WaitForSeconds (2f);
			TweenAlpha.Begin (goFood, 1f, 0f);
			Destroy (goEffect);
			goEffect = null;
			StartCoroutine ("finish");

		} else {
			changeCharaSprite ("stand1");
			uisaChara.enabled = false;
			yield return new WaitForSeconds (1f);
			changeCharaSprite ("back3");
			goFood.transform.localPosition = new Vector3 (25, 60, 0);
			goFood.GetComponent<UISprite> ().depth = 3;
			yield return new WaitForSeconds (0.1f);
			changeCharaSprite ("back1");
			goFood.transform.SetLocalPositionX (0);
			// The food's own animation clip plays the drop. The lotus is sent to depth 3 so it is
			// drawn together with the falling food.
			Animation FoodAm = goFood.GetComponent<Animation> ();
			FoodAm.enabled = true;
			FoodAm.Play ("Event2_2FoodAnimation");
			goWindowBg.transform.FindChild ("Lotus").gameObject.GetComponent<UISprite> ().depth = 3;
			yield return new WaitForSeconds (0.8f);
			// The koi drift pauses while it wriggles four times by ±10 around its current spot,
			// then starts again.
			StopCoroutine ("koiMove");
			yield return new WaitForSeconds (1.5f);
			// Wriggle center taken from the koi's current position after the drift stops.
			float posX = goKoi.transform.localPosition.x;
			float posY = goKoi.transform.localPosition.y;
			iTween.MoveTo (goKoi, iTween.Hash (
					"x", posX + 10,
					"y", posY + 10,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.3f)
			);
			yield return new WaitForSeconds (0.3f);

			iTween.MoveTo (goKoi, iTween.Hash (
					"x", posX - 10,
					"y", posY - 10,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.3f)
			);
			yield return new WaitForSeconds(0.3f);

			iTween.MoveTo (goKoi, iTween.Hash (
					"x", posX + 10,
					"y", posY + 10,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.3f)
			);
			yield return new WaitForSeconds(0.3f);

			iTween.MoveTo (goKoi, iTween.Hash (
					"x", posX - 10,
					"y", posY - 10,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.3f)
			);
			yield return new WaitForSeconds (0.3f);
			// The first fade toward 0.5 is immediately replaced by the fade to 0.
			TweenAlpha.Begin (goFood, 1f, 0.5f);
			StartCoroutine ("koiMove");
			TweenAlpha.Begin (goFood, 1f, 0f);
			yield return new WaitForSeconds (0.5f);
		}

	}
	// ロータスシードを選んでくる
	IEnumerator choice2Result2_2(){
		// Choice 2 of 2_2: the hand ferries the character to the lotus at (−180, 85), the hand
		// leaves, and the character wanders the lotus with randomMoveOnLotus.
		AudioController.PlayMusic ("BGM_event_comical1",1f,0,0);
		yield return new WaitForSeconds (0.5f);
		goHand = goWindowBg.transform.FindChild ("Hand").gameObject;
		goHand.SetActive (true);
		yield return new WaitForSeconds (goHand.GetComponent<TweenPosition>().duration + 0.1f);
		StopCoroutine ("stayImageChangeBack");
		yield return StartCoroutine (changeToSide ());
		// Parented to the hand for the ride, then reparented to panel 4 before the hand leaves.
		goChara.transform.parent = goHand.transform;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 0,
				"y", -45,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		yield return new WaitForSeconds (1.5f);

		changeCharaSprite ("hip1");
		changeCharaAnimation ("hip", 4);
		uisaChara.enabled = false;
		iTween.MoveTo (goHand, iTween.Hash (
				"x", -90,
				"y", -15,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		yield return new WaitForSeconds (1.5f);
		// Returns the character to panel 4 before the hand slides away.
		goChara.transform.parent = gcGame.goPanel4.transform;
		uisaChara.enabled = true;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", -180,
				"y", 85,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		yield return new WaitForSeconds (0.3f);
		iTween.MoveTo (goHand, iTween.Hash (
				"y", -375,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		yield return new WaitForSeconds (0.7f);
		uisaChara.enabled = true;
		// The wandering loop restarts itself by name until the event ends.
		StartCoroutine ("randomMoveOnLotus");
	}
	/// <summary>
	/// Moves the character between three lotus spots at a random speed, waits the move plus 0.5 s,
	/// then restarts by name.
	/// </summary>
	IEnumerator randomMoveOnLotus(){
		// Float Random.Range gives a move time from 0.7 to 2 s.
		speed = UnityEngine.Random.Range (0.7f, 2f);
		// Within 5 units of (−120, 50), or above y 180, the character heads back to (−180, 85).
		// Otherwise a coin flip picks the climb to (−85, 185) or the walk to (−120, 50).
		if (goChara.transform.localPosition.x > -120 - 5 && goChara.transform.localPosition.x < -120 + 5 &&
			goChara.transform.localPosition.y > 50 - 5 && goChara.transform.localPosition.y < 50 + 5 || 
			goChara.transform.localPosition.y > 180) {
			// Above y 180 the character front-walks down; near (−120, 50) it uses the hip loop.
			if (goChara.transform.localPosition.y > 180) {
				
				uisaChara.enabled = true;
				changeCharaSprite ("frontwalk1");
				changeCharaAnimation ("frontwalk", 3);
			} else {
				goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
				changeCharaSprite ("hip1");
				ccChara.setHipChange (true);
				ccChara.StartCoroutine ("hipChange");
				uisaChara.enabled = false;
			}
			iTween.MoveTo (goChara, iTween.Hash (
					"x", -180,
					"y", 85,
					"easeType", "linear",
					"isLocal", true,
					"time", speed)
			);
		} else {
			// Integer Random.Range(0, 2) gives 0 or 1.
			randomMagic = UnityEngine.Random.Range (0, 2);
			if (randomMagic == 0) {
				goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
				changeCharaSprite ("hip1");
				ccChara.setHipChange (true);
				ccChara.StartCoroutine ("hipChange");
				uisaChara.enabled = false;
				iTween.MoveTo (goChara, iTween.Hash (
						"x", -85,
						"y", 185,
						"easeType", "linear",
						"isLocal", true,
						"time", speed)
				);
			} else {
				uisaChara.enabled = true;
				goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
				changeCharaSprite ("frontwalk1");
				changeCharaAnimation ("frontwalk", 3);
				iTween.MoveTo (goChara, iTween.Hash (
						"x", -120,
						"y", 50,
						"easeType", "linear",
						"isLocal", true,
						"time", speed)
				);
			}
		}
		// Stops the CharaCtrl hip loop after each move so the next pose starts clean.
		yield return new WaitForSeconds (speed + 0.5f);
		ccChara.StopCoroutine ("hipChange");
		ccChara.setHipChange (false);
		StartCoroutine ("randomMoveOnLotus");
	}
	// 花の茎をそのまま引っこ抜いて持ってくる
	IEnumerator choice3Result2_2(){
		// Choice 3 of 2_2: after 0.5 s the character settles into the watching loop.
		AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		yield return new WaitForSeconds (0.5f);
		StartCoroutine ("observation");
	}
	/// <summary>
	/// Turns the character to the side, shows a 0.5 s surprise mark, then starts the walk loop.
	/// Callers then tween the walk themselves.
	/// </summary>
	IEnumerator changeToSide(){
		changeCharaSprite ("back3");
		yield return new WaitForSeconds (0.05f);
		changeCharaSprite ("side1");
		yield return new WaitForSeconds (0.5f);
		Vector3 pos = CharaDataManager.Data.getCharaPos (1);
		goEffect = MyMethod.setInstantiate ("Effect/EffectBikkuri");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3(70,pos.y,0), "Under");
		yield return new WaitForSeconds (0.5f);
		Destroy (goEffect);
		goEffect = null;

		changeCharaSprite ("walk1");
		changeCharaAnimation ("walk", 3);
		uisaChara.enabled = true;
	}
	/// <summary>
	/// Holds the back3 frame for 1 to 1.5 s, runs the back-flicker for 2.5 to 4 s, and repeats by
	/// name. The back-flicker keeps running during the next back3 hold until it is stopped again.
	/// </summary>
	IEnumerator observation(){	// じーっと見る
		StopCoroutine ("stayImageChangeBack");
		changeCharaSprite ("back3");
		// Float Random.Range, so the hold time varies continuously between 1 and 1.5 s.
		yield return new WaitForSeconds (UnityEngine.Random.Range (1f, 1.5f));
		changeCharaSprite ("back1");
		StartCoroutine ("stayImageChangeBack");
		yield return new WaitForSeconds (UnityEngine.Random.Range (2.5f, 4f));
		StartCoroutine ("observation");
	}
//　池の表面にうく小さな花ここまで
// 蝶ちょ
	// スタート
	private void EventPlay2_3(){
		// Ignores repeat calls until EventResult2_3 clears bEventStart.
		if (bEventStart) {
			return;
		}
		// Intro for event 2_3: the character starts at (130, −50) facing the side, and
		// MoveOnEngawa then drives the butterfly and opens the choices itself.
		bEventStart = true;
		goButterfly = goWindowBg.transform.FindChild ("Butterfly").gameObject;
		callChara (new Vector3 (130, -50, 0));
		goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
		changeCharaSprite ("side1");
		changeCharaAnimation ("side", 3);
		StartCoroutine ("MoveOnEngawa");
	}

	// 右往左往
	IEnumerator MoveOnEngawa(){
		// The random speed is overwritten by the fixed 0.5 s on the next line.
		speed = UnityEngine.Random.Range (1.2f, 2f);
		speed = 0.5f;
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		changeCharaSprite ("hip1");
		uisaChara.enabled = false;
		ccChara.setHipChange (true);
		ccChara.StartCoroutine ("hipChange");
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 0,
				"y", 65,
				"easeType", "linear",
				"isLocal", true,
				"time", speed)
		);
		yield return new WaitForSeconds (speed + 0.5f);

		ccChara.setHipChange (false);
		uisaChara.enabled = true;
		changeCharaSprite ("walk1");
		changeCharaAnimation ("walk", 3);
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 190,
				"easeType", "linear",
				"isLocal", true,
				"time", speed)
		);
		yield return new WaitForSeconds (speed + 0.5f);
		// Counts laps. Past the second lap a new MoveOnEngawa is started, and the butterfly is
		// only activated if it is not already showing.
		iMoveNum++;
		// Past the second lap, a new MoveOnEngawa starts and the butterfly is shown only if it is
		// hidden.
		if (iMoveNum > 2) {
			StartCoroutine ("MoveOnEngawa");
			if (!goButterfly.activeSelf) {
				goButterfly.SetActive (true);
				yield return new WaitForSeconds (goButterfly.GetComponent<TweenPosition> ().duration / 2f);
				StartCoroutine ("butterflyMove");
				Destroy (goEffect);
				goEffect = null;
				moveFinish = true;
			}
		} else {
			// Early laps: shows the butterfly and waits half its slide-in before starting
			// butterflyMove.
			goButterfly.SetActive (true);
			yield return new WaitForSeconds (goButterfly.GetComponent<TweenPosition> ().duration / 2f);
			StartCoroutine ("butterflyMove");
			Destroy (goEffect);
			goEffect = null;
			moveFinish = true;
		}
		// Front-walks to (220, −35), faces the side, shows a surprise mark, and then opens the
		// choices itself.
		changeCharaAnimation ("frontwalk", 3);
		changeCharaSprite ("frontwalk1");
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 220,
				"y", -35,
				"easeType", "linear",
				"isLocal", true,
				"time", speed)
		);
		yield return new WaitForSeconds (speed + 0.5f);
		uisaChara.enabled = false;
		
		goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
		changeCharaSprite ("side1");
		changeCharaAnimation ("side", 3);
		yield return new WaitForSeconds (0.5f);
		goEffect = MyMethod.setInstantiate ("Effect/EffectBikkuri");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
		yield return new WaitForSeconds (goButterfly.GetComponent<TweenPosition>().duration / 2f);
		// Opens the choice gate and the choice UI here, since goNextSituation skips setChoices for
		// this event's row.
		bSelectOK = true;
		// Started by name, unlike goNextSituation, which starts it from the method call.
		StartCoroutine ("setChoices");
		// Moves to the result phase and dims the window, the same steps goNextSituation takes for
		// other events.
		setTextSituation (2);
		uisWindowBg.color = new Color32(128, 128, 128, 255);
	}

	// 動く蝶ちょ
	IEnumerator butterflyMove(){
		// Flies the butterfly between x −130 and −200 at a random height from 0 to 79, 2 s per
		// leg, restarting by name.
		posY = UnityEngine.Random.Range (0, 80);
		goButterfly.transform.localRotation = Quaternion.Euler (0, 180, 0);
		iTween.MoveTo (goButterfly, iTween.Hash (
				"x", -130,
				"y", posY,
				"easeType", "linear",
				"isLocal", true,
				"time", butterflyMoveTime)
		);
		yield return new WaitForSeconds (butterflyMoveTime);
		posY = UnityEngine.Random.Range (0, 80);
		goButterfly.transform.localRotation = Quaternion.Euler (0, 0, 0);
		iTween.MoveTo (goButterfly, iTween.Hash (
				"x", -200,
				"y", posY,
				"easeType", "linear",
				"isLocal", true,
				"time", butterflyMoveTime)
		);
		yield return new WaitForSeconds (butterflyMoveTime);
		StartCoroutine ("butterflyMove");
	}

	// 動く蝶ちょによる選択
	IEnumerator EventResult2_3(){
		// Stops the walking loop. If it had not finished, the character is snapped to (220, −35)
		// facing the side, the butterfly is made visible at (−200, 23), and the shared flags are
		// reset.
		StopCoroutine ("MoveOnEngawa");
		// moveFinish false means the walk was cut short, so the resting pose is set here.
		if (!moveFinish) {
			iTween.Stop (goChara);
			iTween.MoveTo (goChara, iTween.Hash (
					"x", 220,
					"y", -35,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.2f)
			);
			yield return new WaitForSeconds (0.2f);

			uisaChara.enabled = false;
			goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
			changeCharaSprite ("side1");
			changeCharaAnimation ("side", 3);
		}
		// Makes sure the butterfly is showing, at (−200, 23), even if MoveOnEngawa never got that
		// far.
		if (!goButterfly.activeSelf) {
			goButterfly.SetActive (true);
			goButterfly.transform.localPosition = new Vector3 (-200, 23, 0);
		}
		if (goEffect) {
			Destroy (goEffect);
			goEffect = null;
		}
		if (iChoiceNo == 1) {
			StartCoroutine ("choice1Result2_3");
		} else if (iChoiceNo == 2) {
			StartCoroutine ("choice2Result2_3");
		} else if (iChoiceNo == 3) {
			StartCoroutine ("choice3Result2_3");
		}
		// Cleared so this event can run its intro again.
		bEventStart = false;
		iMoveNum = 0;
	}

	// ダッシュして落ちる
	IEnumerator dashFall(bool bHandOn){
		// Dashes the mirrored character to x 75, optionally starts the hand's slide-in, then tilts
		// it to −75° as it goes over the edge.
		goChara.transform.SetLocalEulerAnglesY (180);
		changeCharaSprite ("dash1");
		changeCharaAnimation ("dash", 3);
		uisaChara.enabled = true;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 75,
				"easeType", "linear",
				"isLocal", true,
				"time", dashTime)
		);
		// With bHandOn the hand's TweenPosition is enabled so it slides in during the dash.
		if (bHandOn) {
			goHand = goWindowBg.transform.FindChild ("Hand").gameObject;
			goHand.SetActive (true);
			goHand.GetComponent<TweenPosition> ().enabled = true;
		}
		yield return new WaitForSeconds (dashTime);
		// The tilt starts after the dash time has passed.
		iTween.RotateTo (goChara, iTween.Hash (
				"z", -75,
				"easeType", "linear",
				"isLocal", true,
				"time", dashTime)
		);
		uisaChara.enabled = false;
	}

	// 手が置かれてしまい、手でつかむ
	IEnumerator choice1Result2_3(){
		// Choice 1 of 2_3: after 2.5 s the character dashes off and is caught by the hand at (−15,
		// −116), then cheers.
		AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		yield return new WaitForSeconds (2.5f);
		// Waits for the dash and tilt helper before moving onto the hand.
		yield return StartCoroutine (dashFall (true));

		uisaChara.enabled = false;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", -15,
				"y", -116,
				"easeType", "linear",
				"isLocal", true,
				"time", dashTime)
		);
		yield return new WaitForSeconds (dashTime + 0.2f);
		changeCharaSprite ("side1");
		yield return new WaitForSeconds (0.7f);
		goChara.transform.SetLocalPositionX (-35);
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		changeCharaSprite ("happy1");
		changeCharaAnimation ("happy", 3);
		AudioController.Play ("SE_happy");
		uisaChara.enabled = true;
		if (goEffect) {
			Destroy (goEffect);
			goEffect = null;
		}
		goEffect = MyMethod.setInstantiate ("Effect/EffectHappy");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3(60,125,0), "Under");
		// Cleared for the next run of this event.
		moveFinish = false;
	}
	// おりてきた手でダイレクトタッチ
	IEnumerator choice2Result2_3(){
		// Choice 2 of 2_3: the character dashes off with no hand, falls to y −300, and the
		// background shakes.
		AudioController.PlayMusic ("BGM_event_BAD",1f,0,0);
		yield return new WaitForSeconds (1.5f);
		changeCharaSprite ("side1");
		yield return StartCoroutine (dashFall (false));
		// The fall to (30, −300) takes 0.7 s.
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 30,
				"y", -300,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.7)
		);
		yield return new WaitForSeconds (0.7f);
		iTween.ShakePosition (uisBg.gameObject, iTween.Hash (
				"x", -0.05f,
				"time", 1f)
		);
		moveFinish = false;
	}
	// 離れてから持ってきて開ける
	IEnumerator choice3Result2_3(){
		// Choice 3 of 2_3: stops the butterfly, fades to white, shows its box at (−190, 23),
		// nudges it to x −150 if needed, and dashes the character to x 130.
		AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		yield return new WaitForSeconds (0.2f);
		// Stops the butterfly's loop and its slide tween so the box scene stays still.
		StopCoroutine ("butterflyMove");
		gcGame.startFadeInOutWhite (2f);
		goButterfly.GetComponent<TweenPosition> ().enabled = false;
		goButterfly.transform.localPosition = new Vector3 (-190, 23, 0);
		goButterfly.transform.localRotation = Quaternion.Euler (0, 180, 0);
		yield return new WaitForSeconds (1f);
		goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
		goButterfly.transform.FindChild ("Box").gameObject.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		// Only moves the butterfly when it is left of x −150.
		if (goButterfly.transform.localPosition.x < -150) {
			iTween.MoveTo (goButterfly, iTween.Hash (
					"x", -150,
					"easeType", "linear",
					"isLocal", true,
					"time", dashTime)
			);
			yield return new WaitForSeconds (dashTime + 0.5f);
		}
		changeCharaSprite ("dash1");
		changeCharaAnimation ("dash", 3);
		uisaChara.enabled = true;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 130,
				"easeType", "linear",
				"isLocal", true,
				"time", dashTime)
		);
		yield return new WaitForSeconds (dashTime);
		changeCharaSprite ("side1");
		changeCharaAnimation ("side", 3);
		moveFinish = false;
	}

// リス
	// きょろきょろ
	IEnumerator EventPlay3_1(){
		// Intro for event 3_1: starts the squirrel's idle frames, walks the mirrored character in
		// from x 395 to 125, opens choosing, and faces it sideways.
		goSquirrel = goWindowBg.transform.FindChild ("Squirrel").gameObject;
		uisSquirrel = goSquirrel.GetComponent<UISprite> ();
		// The squirrel's three frame loops are started and stopped by name as the result routines
		// switch between them.
		StartCoroutine ("changeSquirrelSprite");
		yield return new WaitForSeconds (0.5f);
		callChara (new Vector3 (395, -100, 0));
		goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
		changeCharaSprite ("walk1");
		changeCharaAnimation ("walk", 3);
		uisaChara.enabled = true;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 125,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		// Choosing opens as the walk starts, not after it.
		bSelectOK = true;
		yield return new WaitForSeconds (1f);
		changeCharaSprite ("side1");
		changeCharaAnimation ("side", 3);
	}
	/// <summary>
	/// Squirrel idle: two frames, 0.1 s each, restarting by name.
	/// </summary>
	IEnumerator changeSquirrelSprite(){
		uisSquirrel.spriteName = "EventBack3_1squirrel2";
		yield return new WaitForSeconds (0.1f);
		uisSquirrel.spriteName = "EventBack3_1squirrel1";
		yield return new WaitForSeconds (0.1f);
		StartCoroutine ("changeSquirrelSprite");
	}
	/// <summary>
	/// Squirrel walk: two frames, 0.1 s each, restarting by name.
	/// </summary>
	IEnumerator changeSquirrelSpriteWalk(){
		uisSquirrel.spriteName = "EventBack3_1squirrel5";
		yield return new WaitForSeconds (0.1f);
		uisSquirrel.spriteName = "EventBack3_1squirrel6";
		yield return new WaitForSeconds (0.1f);
		StartCoroutine ("changeSquirrelSpriteWalk");
	}
	/// <summary>
	/// Squirrel eating: two frames, 0.5 s each, restarting by name.
	/// </summary>
	IEnumerator changeSquirrelSpriteEat(){
		uisSquirrel.spriteName = "EventBack3_1squirrel4";
		yield return new WaitForSeconds (0.5f);
		uisSquirrel.spriteName = "EventBack3_1squirrel3";
		yield return new WaitForSeconds (0.5f);
		StartCoroutine ("changeSquirrelSpriteEat");
	}
	/// <summary>
	/// Starts the result for the chosen option by name. The music is set by each result routine.
	/// </summary>
	private void EventResult3_1(){
		if (iChoiceNo == 1) {
			StartCoroutine ("choice1Result3_1");
		} else if (iChoiceNo == 2) {
			StartCoroutine ("choice2Result3_1");
		} else if (iChoiceNo == 3) {
			StartCoroutine ("choice3Result3_1");
		}
	}
	// ベリー食べる
	IEnumerator choice1Result3_1(){
		// Choice 1 of 3_1: berries appear with the squirrel, roll over to (170, −105), the
		// character walks to them, eats them and finishes happy.
		AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		yield return new WaitForSeconds (0.5f);
		goBerries = goWindowBg.transform.FindChild ("Squirrel/Berries").gameObject;
		goBerries.SetActive (true);
		yield return new WaitForSeconds (goBerries.GetComponent<TweenAlpha>().duration + 0.3f);
		// Switches the squirrel from its idle loop to a still frame while the berries move.
		StopCoroutine ("changeSquirrelSprite");
		uisSquirrel.spriteName = "EventBack3_1squirrel8";
		goBerries.transform.localPosition = new Vector3 (goBerries.transform.localPosition.x, -31, 0);
		yield return new WaitForSeconds (0.5f);
		iTween.MoveTo (goBerries, iTween.Hash (
				"x", 170,
				"y", -105,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		yield return new WaitForSeconds (1f);
		changeCharaSprite ("walk1");
		changeCharaAnimation ("walk", 3);
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 65,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.5f)
		);
		yield return new WaitForSeconds (1f);
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		uisaChara.enabled = false;
		// Moves the berries onto the character at position slot 3 and re-skins them as food prefix
		// + "_13".
		goBerries.transform.parent = goChara.transform;
		goBerries.transform.localPosition = CharaDataManager.Data.getCharaPos (3);
		goBerries.GetComponent<UISprite> ().spriteName = CharaDataManager.Data.getFoodPrefix() + "_13";
		changeCharaSprite ("kyoro1");
		yield return new WaitForSeconds (0.05f);
		changeCharaSprite ("stand1");
		yield return new WaitForSeconds (0.05f);
		yield return new WaitForSeconds (0.5f);
		standEat ();
		yield return new WaitForSeconds (2f);
		TweenAlpha.Begin (goBerries, 1f, 0f);
		Destroy (goEffect);
		goEffect = null;

		AudioController.Stop ("SE_chara_gabu2");
		yield return StartCoroutine ("finish");
	}
	// うろたえてもてあそぶ
	IEnumerator choice2Result3_1(){
		// Choice 2 of 3_1: the squirrel is startled, walks to x 0, attacks, and leaves to x −500,
		// and the character sinks with a boo effect.
		AudioController.PlayMusic ("BGM_event_BAD",1f,0,0);
		yield return new WaitForSeconds (0.2f);
		// The shock effect is attached to the squirrel, not the character.
		goEffect = MyMethod.setInstantiate ("Effect/EffectShock");
		MyMethod.setParrent (ref goEffect, ref goSquirrel, Vector3.one, new Vector3 (0, 125, 0), "Under");
		iTween.MoveTo (goSquirrel, iTween.Hash (
				"y", goSquirrel.transform.localPosition.y + 10,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.1f)
		);
		yield return new WaitForSeconds (0.1f);
		iTween.MoveTo (goSquirrel, iTween.Hash (
				"y", goSquirrel.transform.localPosition.y - 10,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.1f)
		);
		yield return new WaitForSeconds (1f);
		Destroy (goEffect);
		goEffect = null;
		StopCoroutine ("changeSquirrelSprite");
		StartCoroutine ("changeSquirrelSpriteWalk");
		iTween.MoveTo (goSquirrel, iTween.Hash (
				"x", 0,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.3f)
		);
		yield return new WaitForSeconds (0.5f);
		StopCoroutine ("changeSquirrelSpriteWalk");
		uisSquirrel.spriteName = "EventBack3_1squirrel6";
		// SquirrelAttack replaces goEffect with its own attack effect and destroys it itself.
		yield return StartCoroutine ("SquirrelAttack");
		yield return new WaitForSeconds (0.2f);
		uisSquirrel.spriteName = "EventBack3_1squirrel1";
		StopCoroutine ("changeSquirrelSpriteWalk");
		yield return new WaitForSeconds (1f);
		Destroy (goEffect);
		goEffect = null;

		goSquirrel.transform.localRotation = Quaternion.Euler (0, 180, 0);
		StartCoroutine ("changeSquirrelSpriteWalk");
		iTween.MoveTo (goSquirrel, iTween.Hash (
				"x", -500,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.5f)
		);

		// Faces the character forward before the sink pose.
		goChara.transform.SetEulerAnglesY (0);
		changeCharaSprite ("sink");
		changeCharaAnimation ("sink", 3);
		uisaChara.enabled = true;
		Vector3 pos = CharaDataManager.Data.getCharaPos (1);
		goEffect = MyMethod.setInstantiate ("Effect/EffectBoo");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (0, pos.y + 70, 0), "Under");
	}
	// クッキー持ってくる
	IEnumerator choice3Result3_1(){
		// Choice 3 of 3_1: two cookies appear; over, the character and squirrel each eat one;
		// under, the character grabs one, throws it, takes the other, and the squirrel attacks and
		// knocks the cookie away.
		goCookie1 = goWindowBg.transform.FindChild ("Cookie1").gameObject;
		goCookie2 = goWindowBg.transform.FindChild ("Cookie2").gameObject;
		yield return new WaitForSeconds (0.2f);
		goCookie1.SetActive (true);
		goCookie2.SetActive (true);
		// The over branch shares the cookies, and the under branch has the squirrel attack.
		if (isOver) {
			AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
			yield return new WaitForSeconds(goCookie2.GetComponent<TweenAlpha> ().duration + 0.3f);
			changeCharaSprite ("walk1");
			changeCharaAnimation ("walk", 3);
			uisaChara.enabled = true;
			iTween.MoveTo (goChara, iTween.Hash (
					"x", 70,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.5f)
			);
			StopCoroutine ("changeSquirrelSprite");
			StartCoroutine ("changeSquirrelSpriteWalk");
			iTween.MoveTo (goSquirrel, iTween.Hash (
					"x", -130,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.5f)
			);
			yield return new WaitForSeconds (0.5f);
			uisaChara.enabled = false;
			// Started without waiting, so the cookie is handed over while the lines below run.
			StartCoroutine ("setCookkieToHamster");
			StopCoroutine ("changeSquirrelSpriteWalk");
			uisSquirrel.spriteName = "EventBack3_1squirrel3";
			goCookie1.transform.parent = goSquirrel.transform;
			goCookie1.transform.localPosition = new Vector3 (67, -65, 0);
			goCookie1.GetComponent<UISprite> ().depth = 7;
			yield return new WaitForSeconds (0.5f);
			uisaChara.enabled = true;
			standEat ();
			StartCoroutine ("changeSquirrelSpriteEat");
			goEffect2 = MyMethod.setInstantiate ("Effect/EffectGatsu");
			MyMethod.setParrent (ref goEffect2, ref goSquirrel, Vector3.one, new Vector3 (55, 85, 0), "Under");
			yield return new WaitForSeconds (2f);

			goCookie1.GetComponent<TweenAlpha> ().PlayReverse ();
			goCookie2.GetComponent<TweenAlpha> ().PlayReverse ();
			Destroy (goEffect);
			goEffect = null;
			Destroy (goEffect2);
			goEffect2 = null;

			StopCoroutine ("changeSquirrelSpriteEat");
			StartCoroutine ("changeSquirrelSprite");
			AudioController.Stop ("SE_chara_gabu2");
			yield return StartCoroutine ("finish");

			// A second happy effect on the squirrel is added after finish has given the character
			// its own.
			goEffect2 = MyMethod.setInstantiate ("Effect/EffectHappy");
			MyMethod.setParrent (ref goEffect2, ref goSquirrel, Vector3.one, new Vector3 (115, 80, 0), "Under");
		} else {
			// Under branch: grab, throw, attack and sink.
			AudioController.PlayMusic ("BGM_event_BAD",1f,0,0);
			yield return new WaitForSeconds (0.7f);
			changeCharaSprite ("dash1");
			changeCharaAnimation ("dash", 3);
			uisaChara.enabled = true;
			iTween.MoveTo (goChara, iTween.Hash (
					"x", 30,
					"y", -35,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.5f)
			);
			yield return new WaitForSeconds (1.2f);
			uisaChara.enabled = false;
			goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
			changeCharaSprite ("back1");
			// The character holds cookie 1 briefly, then it is thrown to (200, 0) and returned to
			// the window.
			goCookie1.transform.parent = goChara.transform;
			goCookie1.transform.localPosition = new Vector3 (0, 60, 0);
			yield return new WaitForSeconds (0.1f);
			changeCharaSprite ("back3");
			goCookie1.transform.localPosition = new Vector3 (25, 60, 0);
			yield return new WaitForSeconds (0.1f);
			iTween.MoveTo (goCookie1, iTween.Hash (
					"x", 200,
					"y", 0,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.5f)
			);
			yield return new WaitForSeconds (0.7f);
			goCookie1.transform.parent = goWindowBg.transform;
			goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
			changeCharaAnimation ("frontwalk", 3);
			changeCharaSprite ("frontwalk1");
			uisaChara.enabled = true;
			iTween.MoveTo (goChara, iTween.Hash (
					"x", 90,
					"y", -85,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.5f)
			);
			yield return new WaitForSeconds (0.5f);
			goEffect = MyMethod.setInstantiate ("Effect/EffectShock");
			MyMethod.setParrent (ref goEffect, ref goSquirrel, Vector3.one, new Vector3 (0, 125, 0), "Under");
			uisaChara.enabled = false;
			// Waits for the cookie to be handed over before the squirrel reacts.
			yield return StartCoroutine (setCookkieToHamster ());
			yield return new WaitForSeconds(1f);
			Destroy (goEffect);
			goEffect = null;
			standEat ();
			yield return new WaitForSeconds(1f);
			// The attack runs before cookie 2 is sent spinning off to (480, 115).
			yield return StartCoroutine(SquirrelAttack ());
			goCookie2.transform.parent = goWindowBg.transform;
			iTween.MoveTo (goCookie2, iTween.Hash (
					"x", 480,
					"y", 115,
					"easeType", "linear",
					"isLocal", true,
					"time", 1f)
			);
			iTween.RotateTo (goCookie2, iTween.Hash (
					"z", 359,
					"easeType", "linear",
					"isLocal", true,
					"time", 2f)
			);
			AudioController.Stop ("SE_chara_gabu2");
			yield return new WaitForSeconds (1.2f);
			uisSquirrel.spriteName = "EventBack3_1squirrel1";
			StopCoroutine ("changeSquirrelSpriteWalk");

			yield return new WaitForSeconds (1f);
			Destroy (goEffect);
			goEffect = null;
			goSquirrel.transform.localRotation = Quaternion.Euler (0, 180, 0);
			StartCoroutine ("changeSquirrelSpriteWalk");
			iTween.MoveTo (goSquirrel, iTween.Hash (
					"x", -500,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.5f)
			);

			changeCharaSprite ("sink");
			changeCharaAnimation ("sink", 3);
			uisaChara.enabled = true;
			Vector3 pos = CharaDataManager.Data.getCharaPos (1);
			goEffect = MyMethod.setInstantiate ("Effect/EffectBoo");
			MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (0, pos.y + 70, 0), "Under");
		}
	}

	/// <summary>
	/// Squirrel lunges to x 30 and back to 0 with an attack effect on the character, then retreats
	/// to x −150 while the character plays its jump clip. It leaves goEffect null.
	/// </summary>
	IEnumerator SquirrelAttack(){
		iTween.MoveTo (goSquirrel, iTween.Hash (
				"x", 30,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.1f)
		);
		yield return new WaitForSeconds (0.1f);
		uisaChara.enabled = false;
		Destroy (goEffect);
		goEffect = null;
		// Any goEffect is destroyed first, so the attack effect can take its place.
		goEffect = MyMethod.setInstantiate ("Effect/EffectAttack");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (0, 120, 0), "Under");
		iTween.MoveTo (goSquirrel, iTween.Hash (
				"x", 0,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.1f)
		);
		yield return new WaitForSeconds (0.2f);
		Destroy (goEffect);
		goEffect = null;

		iTween.MoveTo (goSquirrel, iTween.Hash (
				"x", -150,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.2f)
		);

		changeCharaSprite ("side1");
		changeCharaAnimation ("side", 3);
		goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
		// The jump is a clip on the character's Animation component, which must be enabled before
		// Play.
		Animation CharaAm = goChara.GetComponent<Animation> ();
		CharaAm.enabled = true;
		CharaAm.Play ("Event3_1Jump");
	}

	/// <summary>
	/// Puts cookie 2 in the character's hand: reparents it, draws it at depth 7, and then re-skins
	/// it as food prefix + "_5" at position slot 3.
	/// </summary>
	IEnumerator setCookkieToHamster(){
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		goCookie2.GetComponent<UISprite> ().depth = 7;
		goCookie2.transform.parent = goChara.transform;
		goCookie2.transform.localPosition = new Vector3 (-28, 35, 0);
		changeCharaSprite ("kyoro1");
		yield return new WaitForSeconds (0.05f);
		changeCharaSprite ("stand1");
		yield return new WaitForSeconds (0.05f);
		// Shows the cookie only after a short turn and stand, then moves it to position slot 3.
		goCookie2.SetActive (true);
		goCookie2.GetComponent<UISprite> ().spriteName = CharaDataManager.Data.getFoodPrefix() + "_5";
		goCookie2.transform.localPosition = CharaDataManager.Data.getCharaPos (3);
	}
// コナッツいじる
	IEnumerator EventPlay3_2(){
		// Intro for event 3_2: dashes the character from (−170, −80) to x 0, opens choosing,
		// wiggles for 1 s, then starts the watching loop.
		goNut = goWindowBg.transform.FindChild ("Nut").gameObject;
		goNut2 = goWindowBg.transform.FindChild ("Nut2").gameObject;
		callChara (new Vector3 (-170, -80, 0));
		changeCharaSprite ("stand1");
		changeCharaAnimation ("stand", 3);
		uisaChara.enabled = true;
		yield return new WaitForSeconds (0.5f);
		changeCharaSprite ("dash1");
		changeCharaAnimation ("dash", 3);
		uisaChara.enabled = true;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 0,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.5f)
		);
		// Choosing opens as the dash starts.
		bSelectOK = true;
		yield return new WaitForSeconds (1f);
		uisaChara.enabled = false;
		changeCharaSprite ("hip1");
		StartCoroutine ("stayImageChange");
		yield return new WaitForSeconds (1f);
		StopCoroutine ("stayImageChange");
		// The watching loop runs until a result stops it by name.
		StartCoroutine ("observation");

	}
	/// <summary>
	/// Stops the hip wiggle by name and starts the result for the chosen option. The watching loop
	/// is stopped later, in nutMove or choice2Result3_2.
	/// </summary>
	private void EventResult3_2(){
		// Stops the short wiggle loop before any result routine starts.
		StopCoroutine ("stayImageChange");
		if(iChoiceNo == 1){
			StartCoroutine("choice1Result3_2");
		}else if(iChoiceNo == 2){
			StartCoroutine("choice2Result3_2");
		}else if(iChoiceNo == 3){
			StartCoroutine("choice3Result3_2");
		}
	}
	/// <summary>
	/// Shared start of choices 1 and 3 of 3_2: the hand comes in, both nuts play their move clips,
	/// are picked up by the hand, and rise to y 500, and a shock effect is placed on the character.
	/// </summary>
	IEnumerator nutMove(){
		goHand = goWindowBg.transform.FindChild ("Hand").gameObject;
		goHand.SetActive (true);
		goHand.GetComponent<TweenPosition> ().enabled = true;
		StopCoroutine ("observation");
		StartCoroutine ("stayImageChangeBack");
		yield return new WaitForSeconds (1.2f);
		Animation NutAm = goNut.GetComponent<Animation> ();
		NutAm.enabled = true;
		NutAm.Play ("Nut1Move");
		yield return new WaitForSeconds (0.7f);
		Animation Nut2Am = goNut2.GetComponent<Animation> ();
		Nut2Am.enabled = true;
		Nut2Am.Play ("Nut2Move");
		yield return new WaitForSeconds (0.7f);
		// The nuts become children of the hand so they rise with it.
		goNut.transform.parent = goHand.transform;
		goNut2.transform.parent = goHand.transform;
		iTween.MoveTo (goHand, iTween.Hash (
				"y", 500,
				"easeType", "linear",
				"isLocal", true,
				"time", 1.5f)
		);
		yield return new WaitForSeconds (0.2f);
		goEffect = MyMethod.setInstantiate ("Effect/EffectShock");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
		goEffect.transform.SetLocalPositionX (0);
	}
	/// <summary>
	/// Choice 1 of 3_2: after nutMove the character gets angry.
	/// </summary>
	IEnumerator choice1Result3_2(){	// なげるなら選択肢なし
		AudioController.PlayMusic ("BGM_event_BAD",1f,0,0);
		yield return new WaitForSeconds (0.5f);
		yield return StartCoroutine (nutMove ());
		yield return new WaitForSeconds (1f);
		StopCoroutine ("stayImageChangeBack");
		Destroy (goEffect);
		goEffect = null;
		changeCharaSprite ("angry1");
		uisaChara.enabled = false;
		changeCharaAnimation ("angry", 3);
		uisaChara.enabled = true;
		goEffect = MyMethod.setInstantiate ("Effect/EffectAngry");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
	}
	/// <summary>
	/// Choice 2 of 3_2: when CharaDataManager reports the special flag, sets bFine, loads
	/// specialStr and overrides the reward with "8:0:5", which later adds 8 physical and 5 love in
	/// giveParam. Otherwise bFine is cleared and the judged reward stands. Either way the character
	/// dashes to the second nut and eats it.
	/// </summary>
	IEnumerator choice2Result3_2(){	// たいりょく＋８、なつき度＋５
		// Also replaces the result text here, since judgeParam has already run by the time this
		// result starts.
		if (CharaDataManager.Data.getSpecial ()) {
			bFine = true;
			TextChange.Instance.setTextArray (specialStr);
		} else {
			bFine = false;
		}
		DebugLogger.Log ("bFine :: " + bFine);
		// Overrides the reward chosen by judgeParam, because giveParam only runs after the result
		// text ends.
		if (bFine) {
			giveNum = "8:0:5";
		}
		if(bFine){
			AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		}else{
			AudioController.PlayMusic ("BGM_event_BAD",1f,0,0);
		}
		uisaChara.enabled = false;
		yield return new WaitForSeconds (0.5f);
		goHand = goWindowBg.transform.FindChild ("Hand").gameObject;
		goHand.SetActive (true);
		iTween.MoveTo (goHand, iTween.Hash (
				"y", -45,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		StopCoroutine ("observation");
		StartCoroutine ("stayImageChangeBack");
		yield return new WaitForSeconds (1.2f);
		Animation Nut2Am = goNut2.GetComponent<Animation> ();
		Nut2Am.enabled = true;
		Nut2Am.Play ("Nut2Move");
		yield return new WaitForSeconds (1f);
		StopCoroutine ("stayImageChangeBack");
		goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
		changeCharaSprite ("dash1");
		changeCharaAnimation ("dash", 3);
		uisaChara.enabled = true;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", -150,
				"y", 0,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.5f)
		);
		yield return new WaitForSeconds (0.7f);
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		uisaChara.enabled = false;
		changeCharaSprite ("kyoro1");
		yield return new WaitForSeconds (0.05f);
		changeCharaSprite ("stand1");
		yield return new WaitForSeconds (0.05f);

		// Moves the second nut onto the character at position slot 3 as food prefix + "_8".
		goNut2.transform.parent = goChara.transform;
		goNut2.GetComponent<UISprite> ().depth = 7;
		goNut2.transform.localPosition = CharaDataManager.Data.getCharaPos (3);
		goNut2.GetComponent<UISprite> ().spriteName = CharaDataManager.Data.getFoodPrefix() + "_8";
		standEat ();
		yield return new WaitForSeconds (2f);
		TweenAlpha.Begin (goNut2, 1f, 0f);
		Destroy (goEffect);
		goEffect = null;
		yield return new WaitForSeconds (1.2f);
		AudioController.Stop ("SE_chara_gabu2");
		// The special case ends happy; otherwise it ends in the sink pose with a boo effect.
		if (bFine) {
			StartCoroutine ("finish");
		} else {
			changeCharaSprite ("sink");
			changeCharaAnimation ("sink", 3);
			uisaChara.enabled = true;
			goEffect = MyMethod.setInstantiate ("Effect/EffectBoo");
			MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
		}
	}
	/// <summary>
	/// Choice 3 of 3_2: after nutMove the nuts are hidden, the hand's carrot appears, the hand
	/// lowers to y −100, and the character dashes over, takes the carrot and eats it.
	/// </summary>
	IEnumerator choice3Result3_2(){	// 割る
		AudioController.PlayMusic ("BGM_event_comical1",1f,0,0);
		yield return new WaitForSeconds (0.5f);
		yield return StartCoroutine (nutMove ());
		yield return new WaitForSeconds (0.5f);
		goNut.SetActive (false);
		goNut2.SetActive (false);
		// The carrot is a child of the hand object in the prefab.
		goCarrot = goHand.transform.FindChild ("Carrot").gameObject;
		goCarrot.SetActive (true);
		yield return new WaitForSeconds (1f);
		iTween.MoveTo (goHand, iTween.Hash (
				"y", -100,
				"easeType", "linear",
				"isLocal", true,
				"time", 1.2f)
		);
		Destroy (goEffect);
		goEffect = null;
		yield return new WaitForSeconds (1.5f);
		StopCoroutine ("stayImageChangeBack");
		goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
		changeCharaSprite ("dash1");
		changeCharaAnimation ("dash", 3);
		uisaChara.enabled = true;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", -160,
				"y", -50,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.5f)
		);
		yield return new WaitForSeconds (1f);
		goChara.transform.localRotation = Quaternion.Euler (0, 0, 0);
		uisaChara.enabled = false;
		changeCharaSprite ("kyoro1");
		yield return new WaitForSeconds (0.05f);
		changeCharaSprite ("stand1");
		yield return new WaitForSeconds (0.05f);

		uisChara.depth = 5;
		goCarrot.transform.parent = goChara.transform;
		goCarrot.GetComponent<UISprite> ().spriteName = CharaDataManager.Data.getFoodPrefix() + "_3";
		goCarrot.GetComponent<UISprite> ().depth = 7;
		goCarrot.transform.localPosition = CharaDataManager.Data.getCharaPos (3);
		standEat ();
		yield return new WaitForSeconds (2f);

		TweenAlpha.Begin (goCarrot, 1f, 0f);
		Destroy (goEffect);
		goEffect = null;

		AudioController.Stop ("SE_chara_gabu2");
		StartCoroutine ("finish");
	}
//　コナッツいじるここまで
// 両窓が映し出されているのにハムスターが中にいる
	// スタート
	IEnumerator EventPlay4_1(){
		// Intro for event 4_1: caches both window sprites, front-walks the character from (180,
		// 130) to (80, 0) at depth 5, and opens choosing.
		goBg1 = goWindowBg.transform.FindChild ("BgWindow4_1_1").gameObject;
		goBg2 = goWindowBg.transform.FindChild ("BgWindow4_1_2").gameObject;
		callChara (new Vector3 (180, 130, 0));
		// Depth 5 is set before the character moves into the window.
		uisChara.depth = 5;
		changeCharaSprite ("frontwalk1");
		changeCharaAnimation ("frontwalk", 3);
		yield return new WaitForSeconds (0.5f);
		uisaChara.enabled = true;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", 80,
				"y", 0,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		// Choosing opens as the walk starts.
		bSelectOK = true;
		yield return new WaitForSeconds (1f);
		uisaChara.enabled = false;
	}
	/// <summary>
	/// Starts the result for the chosen option by name.
	/// </summary>
	private void EventResult4_1(){
		if(iChoiceNo == 1){
			StartCoroutine("choice1Result4_1");
		}else if(iChoiceNo == 2){
			StartCoroutine("choice2Result4_1");
		}else if(iChoiceNo == 3){
			StartCoroutine("choice3Result4_1");
		}
	}
	// たたく(窓のむこう)
	IEnumerator choice1Result4_1(){
		// Choice 1 of 4_1: crossfades to the second window and fades the character out, then shows
		// it at (0, −120) with the back-flicker loop.
		AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		yield return new WaitForSeconds (0.5f);
		uisaChara.enabled = false;
		// The second window must be active before its alpha tween can show it.
		goBg2.SetActive (true);
		TweenAlpha.Begin (goBg1, 1f, 0f);
		TweenAlpha.Begin (goBg2, 1f, 1f);
		TweenAlpha.Begin (goChara, 1f, 0f);
		yield return new WaitForSeconds (1f);
		goChara.transform.localPosition = new Vector3 (0, -120, 0);
		// The character's color is reset to opaque white after its fade, so it shows again at the
		// new spot.
		uisChara.color = new Color32(255,255,255,255);
		StartCoroutine ("stayImageChangeBack");
	}
	// よつおりまでおりてくる
	IEnumerator choice2Result4_1(){
		// Choice 2 of 4_1: shows the player, crossfades to the second window, moves the character
		// to (0, −120), stands for 3 s, then turns around.
		AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		goPlayer = goWindowBg.transform.FindChild ("Player").gameObject;
		yield return new WaitForSeconds (0.5f);
		goPlayer.SetActive (true);
		yield return new WaitForSeconds (1f);
		changeCharaSprite ("side1");
		changeCharaAnimation ("side", 3);
		uisaChara.enabled = true;
		yield return new WaitForSeconds (1f);
		goBg2.SetActive (true);
		TweenAlpha.Begin (goBg1, 1f, 0f);
		TweenAlpha.Begin (goBg2, 1f, 1f);
		TweenAlpha.Begin (goChara, 1f, 0f);
		TweenAlpha.Begin (goPlayer, 1f, 0f);
		yield return new WaitForSeconds (1f);
		goChara.transform.localPosition = new Vector3 (0, -120, 0);
		uisChara.color = new Color32(255,255,255,255);
		changeCharaSprite ("stand1");
		changeCharaAnimation ("stand", 3);
		yield return new WaitForSeconds (3f);
		uisaChara.enabled = false;
		StopCoroutine ("stayImageChangeBack");
		// Stops the back-flicker loop, even though this branch never started it, before turning.
		StartCoroutine ("TurnAround");
	}
	// ドボンして沈む
	IEnumerator choice3Result4_1(){
		// Choice 3 of 4_1: the hand rises with the character on it; over, it shakes on the hand
		// with blinking sweat; under, it slides off into the water, with a splash and a fading
		// hand.
		if (!isOver) {
			AudioController.PlayMusic ("BGM_event_comical1",1f,0,0);
		} else {
			AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		}
		// Local 0.5 s, hiding the 0.3 s dashTime field for the moves in this method.
		float dashTime = 0.5f;
		yield return new WaitForSeconds (0.5f);
		goHand = goWindowBg.transform.FindChild ("Hand").gameObject;
		goHand.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		iTween.MoveTo (goHand, iTween.Hash (
				"y", 30,
				"easeType", "linear",
				"isLocal", true,
				"time", dashTime)
		);
		// Parented to the hand so the hand's rise carries the character.
		goChara.transform.parent = goHand.transform;
		yield return new WaitForSeconds (1f);
		// Over: basePos is set from the current x before the jitter starts.
		if (isOver) {
			basePos = goChara.transform.localPosition.x;
			StartCoroutine ("shakeChara");

			goEffect = MyMethod.setInstantiate ("Effect/EffectSweat");
			MyMethod.setParrent (ref goEffect, ref gcGame.goPanel4, Vector3.one, new Vector3 (15, 150, 0), "Under");
			StartCoroutine ("sweatOnOff");
		} else {
			Vector3 pos = CharaDataManager.Data.getCharaPos (1);
			goEffect = MyMethod.setInstantiate ("Effect/EffectShock");
			MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (0, pos.y, 0), "Under");
			yield return new WaitForSeconds(0.5f);
			Destroy (goEffect);
			goEffect = null;

			uisaChara.enabled = true;
			iTween.MoveTo (goChara, iTween.Hash (
					"x", -100,
					"y", -140,
					"easeType", "linear",
					"isLocal", true,
					"time", dashTime)
			);
			yield return new WaitForSeconds (dashTime + 0.3f);
			iTween.MoveTo (goChara, iTween.Hash (
					"y", -520,
					"easeType", "linear",
					"isLocal", true,
					"time", dashTime)
			);
			yield return new WaitForSeconds (dashTime);

			// The splash sprite is shown, then it and the hand fade out over 0.3 s.
			goDobon = goWindowBg.transform.FindChild ("Dobon").gameObject;
			goDobon.SetActive (true);
			yield return new WaitForSeconds (0.5f);
			TweenAlpha.Begin (goDobon, 0.3f, 0f);
			TweenAlpha.Begin (goHand, 0.3f, 0f);
		}
	}
// 両窓が映し出されているのにハムスターが中にいるここまで

// カラになったカニの貝
	// スタート
	IEnumerator EventPlay4_2(){
		// Intro for event 4_2: walks in from x −460 to −65, opens choosing, shows shock, then
		// jitters facing sideways.
		yield return new WaitForSeconds (0.5f);
		callChara (new Vector3 (-460, 20, 0));
		changeCharaSprite ("walk1");
		changeCharaAnimation ("walk", 3);
		uisaChara.enabled = true;
		float walkTime = 1f;
		iTween.MoveTo (goChara, iTween.Hash (
				"x", -65,
				"easeType", "linear",
				"isLocal", true,
				"time", walkTime)
		);
		yield return new WaitForSeconds (walkTime + 0.2f);
		// Choosing opens when the character stops, before the shock mark.
		bSelectOK = true;
		Vector3 pos = CharaDataManager.Data.getCharaPos (1);
		goEffect = MyMethod.setInstantiate ("Effect/EffectShock");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (0, pos.y, 0), "Under");
		uisaChara.enabled = false;
		yield return new WaitForSeconds(0.5f);
		Destroy (goEffect);
		goEffect = null;

		// The jitter uses the resting x as its center.
		basePos = goChara.transform.localPosition.x;
		StartCoroutine ("shakeChara");
		changeCharaSprite ("side1");
	}
	/// <summary>
	/// Looks up the crab and its sprite first, because every result routine and toShell use them.
	/// </summary>
	private void EventResult4_2(){
		goCrab = goWindowBg.transform.FindChild("Crab").gameObject;
		uisCrab = goCrab.GetComponent<UISprite>();
		if(iChoiceNo == 1){
			StartCoroutine("choice1Result4_2");
		}else if(iChoiceNo == 2){
			StartCoroutine("choice2Result4_2");
		}else if(iChoiceNo == 3){
			StartCoroutine("choice3Result4_2");
		}
	}
	// ぶってみる
	IEnumerator choice1Result4_2(){
		// Choice 1 of 4_2: over, the character dashes in, hits the crab, backs off and the crab
		// closes its shell; under, the crab hits the character, which jumps and flees left with
		// its sweat blinking twice.
		if (!isOver) {
			AudioController.PlayMusic ("BGM_event_BAD",1f,0,0);
		} else {
			AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		}
		yield return new WaitForSeconds (0.5f);
		// Over: the jitter stops and the character attacks.
		if (isOver) {
			StopCoroutine ("shakeChara");
			changeCharaSprite ("dash1");
			changeCharaAnimation ("dash", 3);
			uisaChara.enabled = true;
			iTween.MoveTo (goChara, iTween.Hash (
					"x", 50,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.2f)
			);
			yield return new WaitForSeconds (0.2f);
			goEffect = MyMethod.setInstantiate ("Effect/EffectAttack");
			MyMethod.setParrent (ref goEffect, ref goCrab, Vector3.one, new Vector3 (-45, 60, 0), "Under");
			changeCharaSprite ("walk1");
			changeCharaAnimation ("walk", 3);
			iTween.MoveTo (goChara, iTween.Hash (
					"x", -65,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.7f)
			);
			yield return new WaitForSeconds (0.7f);
			uisaChara.enabled = false;
			Destroy (goEffect);
			goEffect = null;
			yield return StartCoroutine("toShell");
			StartCoroutine ("finish");
		} else {
			// Under: the crab lunges and the character flees.
			StopCoroutine ("shakeChara");
			iTween.MoveTo (goCrab, iTween.Hash (
					"x", 65,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.1f)
			);
			yield return new WaitForSeconds (0.1f);
			goEffect = MyMethod.setInstantiate ("Effect/EffectAttack");
			MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (0, 120, 0), "Under");
			yield return new WaitForSeconds (0.1f);
			iTween.MoveTo (goCrab, iTween.Hash (
					"x", 85,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.1f)
			);
			Destroy (goEffect);
			goEffect = null;
			// The jump is an Animation clip on the character, enabled before playing.
			Animation CharaAm = goChara.GetComponent<Animation> ();
			CharaAm.enabled = true;
			CharaAm.Play ("Event4_2Jump");
			yield return new WaitForSeconds (1f);
			goChara.transform.localRotation = Quaternion.Euler (0, 180, 0);
			changeCharaSprite ("dash1");
			changeCharaAnimation ("dash", 3);
			uisaChara.enabled = true;
			iTween.MoveTo (goChara, iTween.Hash (
					"x", -465,
					"easeType", "linear",
					"isLocal", true,
					"time", 0.3f)
			);
			goEffect = MyMethod.setInstantiate ("Effect/EffectSweat");
			MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
			goEffect.transform.localRotation = Quaternion.Euler (0, 180, 0);
			// Two blink cycles of 1.7 s each, run inline, so sweatOnOff is not involved here.
			for (int ii = 0; ii < 2; ++ii) {
				goEffect.SetActive (true);
				yield return new WaitForSeconds (0.3f);
				goEffect.SetActive (false);
				yield return new WaitForSeconds (0.1f);
				goEffect.SetActive (true);
				yield return new WaitForSeconds (1f);
				goEffect.SetActive (false);
				yield return new WaitForSeconds (0.3f);
			}
		}
	}
	// けとばす
	IEnumerator choice2Result4_2(){
		// Choice 2 of 4_2: the second hand pokes the crab, the shell closes, the jitter stops, and
		// the character is surprised and finishes happy.
		AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		yield return new WaitForSeconds (0.5f);
		goHand2 = goWindowBg.transform.FindChild ("Hand2").gameObject;
		goHand2.SetActive (true);
		yield return new WaitForSeconds (goHand2.GetComponent<TweenPosition> ().duration + 0.3f);
		// Tilts the hand −15° for the poke.
		goHand2.transform.localRotation = Quaternion.Euler (0, 0, -15);
		iTween.MoveTo (goHand2, iTween.Hash (
				"x", -65,
				"y", 105,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.3f)
		);
		yield return new WaitForSeconds(0.3f);
		iTween.MoveTo (goHand2, iTween.Hash (
				"x", 40,
				"y", 60,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.3f)
		);
		yield return new WaitForSeconds (0.3f);
		iTween.MoveTo (goHand2, iTween.Hash (
				"x", 15,
				"y", 70,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.3f)
		);
		yield return new WaitForSeconds (0.3f);
		iTween.MoveTo (goHand2, iTween.Hash (
				"x", 40,
				"y", 60,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.3f)
		);
		yield return new WaitForSeconds (0.7f);
		// Waits for the shell to close before the reaction.
		yield return StartCoroutine("toShell");
		StopCoroutine ("shakeChara");
		goEffect = MyMethod.setInstantiate ("Effect/EffectBikkuri");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
		yield return new WaitForSeconds (0.7f);
		StartCoroutine("finish");
		TweenAlpha.Begin (goHand2, 1f, 0f);
	}
	// 棒に貼り付けてひっくり返す
	IEnumerator choice3Result4_2(){
		// Choice 3 of 4_2: the hand picks up the crab and carries it off to x 450, the shell
		// closes, and the character is surprised and finishes happy.
		AudioController.PlayMusic ("BGM_event_happy",1f,0,0);
		yield return new WaitForSeconds (0.5f);
		goHand = goWindowBg.transform.FindChild ("Hand").gameObject;
		goHand.SetActive (true);
		iTween.MoveTo (goHand, iTween.Hash (
				"y", -100,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		yield return new WaitForSeconds (1.5f);
		iTween.MoveTo (goHand, iTween.Hash (
				"x", 140,
				"y", 0,
				"easeType", "linear",
				"isLocal", true,
				"time", 0.3f)
		);
		yield return new WaitForSeconds (0.7f);
		// Parenting the crab to the hand makes it leave with the hand.
		goCrab.transform.parent = goHand.transform;
		iTween.MoveTo (goHand, iTween.Hash (
				"x", 450,
				"easeType", "linear",
				"isLocal", true,
				"time", 1f)
		);
		yield return new WaitForSeconds (0.1f);
		// Closes the shell while the hand is still moving away.
		yield return StartCoroutine("toShell");
		StopCoroutine ("shakeChara");
		goEffect = MyMethod.setInstantiate ("Effect/EffectBikkuri");
		MyMethod.setParrent (ref goEffect, ref goChara, Vector3.one, new Vector3 (60, 170, 0), "Under");
		yield return new WaitForSeconds (0.7f);
		StartCoroutine("finish");
	}

	// カラを閉じる処理
	IEnumerator toShell(){
		// Two shell frames, 0.1 s and then 0.5 s. It uses uisCrab, which EventResult4_2 must have
		// set first.
		uisCrab.spriteName = "EventBack4_2crab2";
		yield return new WaitForSeconds (0.1f);
		uisCrab.spriteName = "EventBack4_2crab3";
		yield return new WaitForSeconds (0.5f);
	}
}
