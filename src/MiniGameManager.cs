/*
 * Runs a high-low card mini game. After the characters walk in, one card is shown and the player
 * bets whether a second, different card will be higher or lower. Combo, coin, pass and daily bonus
 * counts are kept in UserDataManager's mini game data. Start builds the scene and loads the coin
 * table, then a chain of iTween and TweenRotation completion callbacks drives each round: walk-in,
 * optional help, first card flip, buttons, judgeCard, showResult, resetCard, tweenAgain and
 * gameRestart. A skip collider switches its target between jumpResult and toBeforeCardRotate, so
 * taps can cut the flip and result animations short.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using MyLibrary;
using MyLibrary_CSVLoad;

public class MiniGameManager : MonoBehaviour {

	GameMainManager	gcGame;
	AssetBundleDownlader abd;
	NtpTimeManager gcNT;

	public bool	isDebug = false;
	/// <summary>
	/// Bonus coins for the current win, set by chkBonus and 0 when none applies; resetCard and
	/// showBonus read it again after judgeCard has paid it.
	/// </summary>
	private int iBonusNum;

	// chara
	UISprite		uisChara		 = null;
	UISpriteAnimation	uisaChara	 = null;
	GameObject		goHappy		 = null;
	GameObject		goBoo		 	 = null;

	// chara2(相手チャラ)
	private GameObject goChara_2 = null;
	private UISprite		uisChara_2		 = null;
	private UISpriteAnimation	uisaChara_2	 = null;
	private GameObject goHappy_2 = null;
	private GameObject goBoo_2 = null;

	public GameObject	goDebugBtns;

	public GameObject goSkipCollider;

	// card
	public GameObject	goCardParrent;

	public GameObject goCard1;
	private TweenRotation trCard1;
	private UISprite uisCard1;

	public GameObject goCard2;
	private TweenRotation  trCard2;
	private UISprite uisCard2;

	private GameObject goCardDummy;
	private UISprite uisCard_Dummy;

	private float fChara1Mabataki;
	private float fChara2Mabataki;

	// id
	[System.NonSerialized]
	public int iCard1No;
	[System.NonSerialized]
	public int iCard2No;

	// combo
	private int		iBaseCoin = 10;

	/// <summary>
	/// Outcome of the last judgeCard, read later by showResult and resetCard once card2's flip has
	/// finished.
	/// </summary>
	private bool	bWin;

	// btn
	public GameObject goGameBtns;
	private GameObject	goHighBtn				= null;
	private BoxCollider boHighBtn				= null;
	private GameObject	goLowBtn				= null;
	private BoxCollider boLowBtn			= null;
	/// <summary>
	/// Holds "high" or "low" from the pressed button's first argument; judgeCard compares it with
	/// the cards and showResult picks the mark under that button.
	/// </summary>
	private string		selectedBtn;

	// text
	public GameObject	goQuestion;
	public GameObject goText;
	public GameObject goPassText;

	private GameObject goMark;

	private GameObject goResultMsg;
	private UISprite uisResultMsg;
	private GameObject goResultParticle;

	// header
	private GameObject goComboText;
	private UILabel uilComboText;

	private GameObject goComboUpText;
	private UILabel uilComboUpText;

	private GameObject goCoinText;
	private UILabel uilCoinText;

	private GameObject goCoinUpText;
	private UILabel uilCoinUpText;

	private GameObject goCoinUpTextCombo;
	private UILabel uilCoinUpTextCombo;

	// footer
	private int 	iFirstBonusCombo = 10;
	private int 	iSecondBonusCombo = 20;
	private int 	iThirdBonusCombo = 30;
	private int 	iFirstBonus = 10;
	private int 	iSecondBonus = 20;
	private int 	iThirdBonus = 50;
	private UILabel	uilPassText;
	private BoxCollider	boPassBtn;
	/// <summary>
	/// Last grant day of the bonus being checked, stored as an eight-digit year-month-day string
	/// and compared as an integer.
	/// </summary>
	private string 	BonusDate;

	/// <summary>
	/// bResetFlg is true from resetCard until tweenAgain or gameRestart. bPassFlg blocks
	/// re-entering passExec and makes judgeCard ignore bets while a pass runs.
	/// </summary>
	private bool	bResetFlg;
	private bool	bPassFlg;

	/// <summary>
	/// Block repeated taps on a character while its 2-second happy reaction is still pending.
	/// </summary>
	private bool isTap1;
	private bool isTap2;

	/// <summary>
	/// Only setBtns sets this, so passExec refuses to run before the first round's buttons have
	/// appeared.
	/// </summary>
	private bool isReady;	// 初期タップ許可フラグ

	private int iNowCharaNo;
	private int iOtherCharaNo;

	private Dictionary<string, TextAsset> dctMiniGame;
	/// <summary>
	/// Coin table parsed from the "miniGame" text asset; column 1 of row n-1 holds the coins for
	/// combo n.
	/// </summary>
	private string[,] MiniGameCSV;

	// ヘルプ
	private GameObject goHelp = null;
	private UISprite uisHelp;
	private BoxCollider boHelpBtn;
	private int iHelpPage = 1;
	private BtnMng bmOkBtn = null;

	/// <summary>
	/// Coins won in this scene, wins plus bonuses, reported to Analytics in allDestroy.
	/// </summary>
	private int iGetCoin;

	// カードの数
	private int iCardNum = 14;

	// カードの数字のリスト
	[System.NonSerialized]
	public	List<int>	iCardNumberList = new List<int>();

	/// <summary>
	/// False during the first half of a pass flip; set true again by the flip-back's onFinished or
	/// halfway through the forward flip, and exposed through getDummyChange.
	/// </summary>
	private bool bDummyChange = true;

	/// <summary>
	/// Play count at which showInters shows an interstitial ad.
	/// </summary>
	private int iIntersNum = 5;

	/// <summary>
	/// All three managers sit on the "Manager"-tagged object and are fetched here so Start's
	/// coroutine can use them.
	/// </summary>
	void	Awake () {
		gcGame = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		abd = GameObject.FindGameObjectWithTag("Manager").GetComponent<AssetBundleDownlader>();
		gcNT = GameObject.FindGameObjectWithTag("Manager").GetComponent<NtpTimeManager>();
	}

	IEnumerator Start () {

		yield return UserDataManager.Data;
		gcGame.cotrolMask (true);
        AudioController.PlayMusic("BGM_mini_game");

		// resetCard calls SyncExecMng.instance after every round, so setup waits until that
		// instance exists.
		while(!SyncExecMng.instance) {
			yield return 0;
		}

		if(isDebug)	goDebugBtns.SetActive(true);
		gcGame.onOffBanner (true);

		iNowCharaNo = UserDataManager.Data.getNowChara();

		// Current character 1 makes the other slot 2; any other value makes it 1.
		if (iNowCharaNo == 1) {
			iOtherCharaNo = 2;
		} else {
			iOtherCharaNo = 1;
		}

		// pass
		if(UserDataManager.Data.getMiniGameData("initialPassGet") == 0) {
			setPassNum (1);
			UserDataManager.Data.updateMiniGameData("initialPassGet", "1");
		}

		// The bundle download must finish before the "minigame" asset dictionary is read; its CSV
		// feeds getCoinNum.
		yield return abd.StartCoroutine ("getAssetBundle");

		dctMiniGame = abd.getABAssetDict<TextAsset>("minigame");
		MiniGameCSV = MyCSVLoad.CSVLoad (dctMiniGame["miniGame"]);

		trCard1 = goCard1.GetComponent<TweenRotation>();
		trCard2 = goCard2.GetComponent<TweenRotation>();

		setCardNumberList ();

		// Header labels for the combo and coin totals and the "+N" popups that waitForAddTapMob
		// animates.
		goComboText = GameObject.FindGameObjectWithTag ("Header").transform.FindChild ("Combo/Text").gameObject;
		uilComboText = goComboText.GetComponent<UILabel> ();

		goComboUpText = GameObject.FindGameObjectWithTag ("Header").transform.FindChild ("Combo/UpText").gameObject;
		uilCoinUpText = goComboUpText.GetComponent<UILabel> ();

		goCoinText = GameObject.FindGameObjectWithTag ("Header").transform.FindChild ("Coin/Text").gameObject;
		uilCoinText = goCoinText.GetComponent<UILabel> ();

		goCoinUpText = GameObject.FindGameObjectWithTag ("Header").transform.FindChild ("Coin/UpText").gameObject;
		uilComboUpText = goCoinUpText.GetComponent<UILabel> ();

		goCoinUpTextCombo = GameObject.FindGameObjectWithTag ("Header").transform.FindChild ("Coin/UpTextCombo").gameObject;
		uilCoinUpTextCombo = goCoinUpTextCombo.GetComponent<UILabel> ();

		// help
		boHelpBtn = GameObject.FindGameObjectWithTag ("Header").transform.FindChild ("HelpBtn").gameObject.GetComponent<BoxCollider>();

		// footer
		boPassBtn = GameObject.FindGameObjectWithTag ("Footer").transform.FindChild ("Pass").gameObject.GetComponent<BoxCollider>();
		uilPassText = GameObject.FindGameObjectWithTag ("Footer").transform.FindChild ("Pass/Text").gameObject.GetComponent<UILabel>();

		setHeaderFooterText ();

		yield return new WaitForSeconds (1f);

		gcGame.destroyMask ();

		// chara
		gcGame.callChara ();
		gcGame.goChara.transform.SetLocalPositionX (450F);
		gcGame.goChara.transform.SetLocalPositionY (-100f);
		gcGame.goChara.transform.SetLocalEulerAnglesY (180f);
		gcGame.goChara.transform.parent = gcGame.goPanel4.transform;
		gcGame.goChara.GetComponent<BtnMng> ().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
		gcGame.goChara.GetComponent<BtnMng> ().strTOName = "MiniGame";
		gcGame.goChara.GetComponent<BtnMng> ().strArrArg = new string[]{ "1" };

		// chara2
		if (CharaDataManager.Data.getCharaParam(iOtherCharaNo)["No"].Length > 0) {
			this.goChara_2 = MyMethod.setInstantiate ("Chara/Chara" + CharaDataManager.Data.getCharaParam(iOtherCharaNo)["No"]);
			MyMethod.setParrent (ref this.goChara_2, ref gcGame.goPanel4, Vector3.one, new Vector3 (450F, -100f, 0f), "Under");

			this.goChara_2.GetComponent<BtnMng> ().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
			this.goChara_2.GetComponent<BtnMng> ().strTOName = "MiniGame";
			this.goChara_2.GetComponent<BtnMng> ().strArrArg = new string[]{ "2" };

			this.goChara_2.transform.SetLocalPositionY (-100f);
			this.uisChara_2 = this.goChara_2.GetComponent<UISprite> ();
			// Depth 2 while walking in; endSecondHumAnimation raises it to 5 on arrival.
			this.uisChara_2.depth = 2;
			this.uisaChara_2 = this.goChara_2.GetComponent<UISpriteAnimation> ();
			this.changeSpriteAnimationOther (this.uisaChara_2, "walk");
			this.uisaChara_2.enabled = true;


			this.goHappy_2 = MyMethod.setInstantiate ("Effect/EffectHappy");
			MyMethod.setParrent (ref this.goHappy_2, ref this.goChara_2, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
			this.goHappy_2.SetActive (false);

			this.goBoo_2 = MyMethod.setInstantiate ("Effect/EffectBoo");
			// Character "C3_5" gets its boo effect at y 270 instead of 200; the main character
			// gets the same rule further down.
			if (CharaDataManager.Data.getCharaParam(iOtherCharaNo)["No"] == "C3_5") {
				MyMethod.setParrent (ref this.goBoo_2, ref this.goChara_2, Vector3.one, new Vector3 (0F, 270F, 0F), "Under");
			} else {
				MyMethod.setParrent (ref this.goBoo_2, ref this.goChara_2, Vector3.one, new Vector3 (0F, 200F, 0F), "Under");
			}
			this.goBoo_2.SetActive (false);
		}

		this.uisChara = gcGame.goChara.GetComponent<UISprite> ();
		this.uisaChara = gcGame.goChara.GetComponent<UISpriteAnimation> ();
		this.uisaChara.namePrefix = "chara" + CharaDataManager.Data.charaParamData["No"] + "walk";
		this.uisaChara.enabled = true;

		// all
		iTween.MoveTo (gcGame.goChara, iTween.Hash ("x", -320, "easeType", "linear", "isLocal", true, "time", 1.5f, "delay", 1f, "onComplete","endFirstAnimation", "onCompletetarget", gameObject));

		// effect
		goHappy = MyMethod.setInstantiate ("Effect/EffectHappy");
		MyMethod.setParrent (ref goHappy, ref gcGame.goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
		goHappy.SetActive (false);

		goBoo = MyMethod.setInstantiate ("Effect/EffectBoo");
		if (CharaDataManager.Data.charaParamData["No"] == "C3_5") {
			MyMethod.setParrent (ref goBoo, ref gcGame.goChara, Vector3.one, new Vector3 (0F, 270F, 0F), "Under");
		} else {
			MyMethod.setParrent (ref goBoo, ref gcGame.goChara, Vector3.one, new Vector3 (0F, 200F, 0F), "Under");
		}
		goBoo.SetActive (false);
	}

	/// <summary>
	/// A parameter of "1" means the main character and any other value the second one. The happy
	/// animation plays and a stop is scheduled 2 s later. The blink loop is cancelled meanwhile so
	/// it cannot overwrite the happy frame. judgeCard cancels these pending stops if the player
	/// bets first.
	/// </summary>
	public	void	tapChara(string[] strParam){

		int charaNo = int.Parse (strParam [0]);

		if (charaNo == 1) {
			if (this.isTap1) {
				return;
			}

			this.isTap1 = true;

            AudioController.Play("SE_happy");
			changeSprite (uisChara, "happy1");
			uisaChara.framesPerSecond = 3;
			changeSpriteAnimation (uisaChara, "happy");
			goHappy.SetActive (true);

			goHappy.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);

			CancelInvoke ("Mabataki");
			Invoke ("stopHappyChara1", 2F);
		} else {
			if (this.isTap2) {
				return;
			}

			this.isTap2 = true;

			this.uisaChara_2.framesPerSecond = 3;
			changeSpriteOther (uisChara_2, "happy1");
			changeSpriteAnimationOther (uisaChara_2, "happy");
			this.goHappy_2.SetActive (true);

			this.goHappy_2.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);

			CancelInvoke ("MabatakiChara2");
			Invoke ("stopHappyChara2", 2F);
		}

		AudioController.Play("SE_stroke");
	}
	/// <summary>
	/// Returns the main character to standing, restarts its blink loop after 2 s and releases
	/// isTap1 so it can be tapped again.
	/// </summary>
	private	void	stopHappyChara1(){
		uisaChara.framesPerSecond = 10;
		changeSprite (uisChara, "stand1");
		changeSpriteAnimation (uisaChara, "stand");
		goHappy.SetActive (false);

		Invoke ("Mabataki", 2f);

		this.isTap1 = false;
	}
	private	void	stopHappyChara2(){
		this.uisaChara_2.framesPerSecond = 10;
		changeSpriteOther (uisChara_2, "stand1");
		changeSpriteAnimationOther (uisaChara_2, "stand");
		this.goHappy_2.SetActive (false);

		Invoke ("MabatakiChara2", 2.5f);

		this.isTap2 = false;
	}

	/// <summary>
	/// Used when a bet is placed: both characters go back to standing and every effect is hidden,
	/// whichever ones were showing.
	/// </summary>
	private	void	allStopHappy(){
		uisaChara.framesPerSecond = 10;
		changeSprite (uisChara, "stand1");
		changeSpriteAnimation (uisaChara, "stand");
		Invoke ("Mabataki", 2f);

		if (this.goChara_2) {
			this.uisaChara_2.framesPerSecond = 10;
			changeSpriteOther (uisChara_2, "stand1");
			changeSpriteAnimationOther (uisaChara_2, "stand");
			Invoke ("MabatakiChara2", 2.5f);
		}

		// とりあえず全部オフ
		goBoo.SetActive (false);
		goHappy.SetActive (false);
		if (goHappy_2) {
			goHappy_2.SetActive (false);
		}
		if (goBoo_2) {
			goBoo_2.SetActive (false);
		}
	}

	/// <summary>
	/// Sprite names are "chara" + character number + state, so "stand1" for number C3_5 gives
	/// "charaC3_5stand1"; the Other variants use the other slot's number.
	/// </summary>
	private	void	changeSprite( UISprite uisTarget, string S_name ) {
		uisTarget.spriteName = "chara" + CharaDataManager.Data.charaParamData["No"] + S_name;
	}
	private	void	changeSpriteOther( UISprite uisTarget, string S_name ) {
		uisTarget.spriteName = "chara" + CharaDataManager.Data.getCharaParam(iOtherCharaNo)["No"] + S_name;
	}

	private	void	changeSpriteAnimation( UISpriteAnimation uisaTarget, string S_name ) {
		uisaTarget.namePrefix = "chara" + CharaDataManager.Data.charaParamData["No"] + S_name;
	}
	private	void	changeSpriteAnimationOther( UISpriteAnimation uisaTarget, string S_name ) {
		uisaTarget.namePrefix = "chara" + CharaDataManager.Data.getCharaParam(iOtherCharaNo)["No"] + S_name;
	}

	/// <summary>
	/// Writes combo, money and pass counts as full-width digits. The pass arrow is only hidden
	/// here; judgeCard shows it again when a pass is earned.
	/// </summary>
	private void	setHeaderFooterText(){
		uilComboText.text = StringWidthConverter.ConvertToFullWidth (getCombo().ToString());
		uilCoinText.text = StringWidthConverter.ConvertToFullWidth (UserDataManager.Data.getUserMoney ().ToString ());
	
		// pass
		uilPassText.text = StringWidthConverter.ConvertToFullWidth (getPassNum().ToString ());
		if (getPassNum () == 0) {
			GameObject.FindGameObjectWithTag ("Footer").transform.FindChild ("Pass/Arrow").gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// The combo lives in mini game data rather than a field, so every read goes back to the stored
	/// value.
	/// </summary>
	private int		getCombo() {
		return	UserDataManager.Data.getMiniGameData("iCombo");
	}
	private	void	setCombo(int iComboNum) {
		UserDataManager.Data.updateMiniGameData("iCombo", iComboNum.ToString());
	}

	/// <summary>
	/// Switches the High, Low and Pass colliders together; High and Low are looked up in
	/// scOnCharaReturnAnimationFinished, so this needs that step to have run.
	/// </summary>
	private	void	btnOnOff(bool OnOff){
		boHighBtn.enabled = OnOff;
		boLowBtn.enabled = OnOff;
		boPassBtn.enabled = OnOff;
	}

	private int		getPassNum() {
		return	UserDataManager.Data.getMiniGameData("iPass");
	}

	private	void	setPassNum(int iPassNum) {
		UserDataManager.Data.updateMiniGameData("iPass", iPassNum.ToString());
	}

	/// <summary>
	/// Swaps the face-up first card for a new one at the cost of one pass. It needs at least one
	/// pass, isReady, and no pass already running. Timeline: 0.5 s wait, flip back, 1.2 s wait,
	/// flip forward. The buttons return once the flip ends, and the pass text fades into the
	/// question text over 0.5 s.
	/// </summary>
	private	IEnumerator passExec(){
		if (getPassNum () < 1 || !isReady || bPassFlg) {
			yield break;
		}

		bPassFlg = true;

		btnOnOff(false);
		bDummyChange = false;

		if (!uisCard1) {
			uisCard1 = goCard1.GetComponent<UISprite>();
		}

		goPassText.SetActive(true);
		goPassText.GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);

		goText.SetActive(false);
		goText.GetComponent<UILabel>().color = new Color32(255, 255, 255, 0);

		// 選択肢を元の状態に戻す
		setCardNumberList(); 

		// parssの個数を減らす
		setPassNum( getPassNum() - 1 );
		setHeaderFooterText ();

		// カードの番号を設定する
		UserDataManager.Data.setMiniGameCard(0);
		iCard1No = getCardRandomNo();

		// Because index i holds card i in a fresh list, this removes exactly the drawn card; card
		// 5 leaves [0,1,2,3,4,6,...,14].
		for(int i = 1; i <= iCardNum; i++) {
			if (iCard1No == i) {
				iCardNumberList.RemoveAt (i);
			}
		}

		yield return new WaitForSeconds (0.5f);

		trCard1.delay = 0f;
		trCard1.PlayReverse ();
        AudioController.Play("SE_mini_game_tranp");
		trCard1.enabled = true;
		// Set replaces the tweenAgain handler from resetCard, so the pass flip clears
		// bDummyChange's hold instead of restarting the round.
		EventDelegate.Set (trCard1.onFinished, setDummyChange);
		yield return new WaitForSeconds (1.2f);

		trCard1.PlayForward ();
        AudioController.Play("SE_mini_game_tranp");

		// カードの値の表示を切り替えない
		goCard1.GetComponent<CardManager> ().setCardChangeFlg (false);
		// Waiting half the duration before setting bDummyChange puts the change at the middle of
		// the forward flip.
		yield return new WaitForSeconds (trCard1.duration / 2);
		bDummyChange = true;
		yield return new WaitForSeconds (trCard1.duration / 2);

		btnOnOff(true);

		goText.SetActive (true);
		TweenAlpha.Begin (goPassText, 0.5f, 0f);
		TweenAlpha.Begin (goText, 0.5f, 1f);

		yield return new WaitForSeconds (0.5f);

		goPassText.SetActive(false);

		bPassFlg = false;
	}

	private void setDummyChange(){
		bDummyChange = true;
	}

	// 数字のリストを作る
	private void setCardNumberList() {
		iCardNumberList = new List<int> ();
		iCardNumberList.Add (0);

		for (int i = 1; i <= iCardNum; i++) {
			iCardNumberList.Add (i);
		}
	}

	/// <summary>
	/// Returns the stored card if it is nonzero, so a card kept in user data is reused; otherwise
	/// it draws one. Integer Random.Range excludes its maximum, so indices 1..13 are drawn. A full
	/// list yields 1..13; with card 5 removed, the same indices yield 1..4 and 6..14.
	/// </summary>
	public int getCardRandomNo() {
		if (UserDataManager.Data.getMiniGameCard () == 0) {
			UserDataManager.Data.setMiniGameCard (iCardNumberList [UnityEngine.Random.Range (1, iCardNum)]);
		}
		return UserDataManager.Data.getMiniGameCard ();
	}

	public void endFirstAnimation(){
		StartCoroutine ("scEndFirstAnimation");
	}
	/// <summary>
	/// After a 0.5 s pause the character faces front and walks back to 230 in 1.4 s, ending in
	/// onCharaReturnAnimationFinished. The card group slides in, and the second character walks to
	/// -230 after a 0.2 s delay.
	/// </summary>
	IEnumerator	scEndFirstAnimation(){
		iTween.Stop (gcGame.goChara);
		yield return new WaitForSeconds (0.5f);
		gcGame.goChara.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);

		iTween.MoveTo (gcGame.goChara, iTween.Hash ("x", 230, "easeType", "linear", "isLocal", true, "time", 1.4f, "onComplete","onCharaReturnAnimationFinished", "onCompletetarget", gameObject));

		goCardParrent.GetComponent<TweenPosition>().enabled = true;

		if (this.goChara_2) {
			goChara_2.transform.SetLocalEulerAnglesY (180f);
			iTween.MoveTo (this.goChara_2, iTween.Hash ("x", -230, "y", -100, "easeType", "linear", "isLocal", true, "time", 1.5f, "delay", 0.2f, "onComplete", "endSecondHumAnimation", "onCompletetarget", gameObject));
		}
	}
	/// <summary>
	/// When the second character arrives it switches to standing at 10 fps, moves above the cards
	/// (depth 5) and turns to face front.
	/// </summary>
	public	void	endSecondHumAnimation(){
		goChara_2.GetComponent<UISprite>().spriteName = "chara" + CharaDataManager.Data.getCharaParam(iOtherCharaNo)["No"] + "stand1";
		goChara_2.GetComponent<UISpriteAnimation>().namePrefix = "chara" + CharaDataManager.Data.getCharaParam(iOtherCharaNo)["No"] + "stand";
		goChara_2.GetComponent<UISpriteAnimation>().framesPerSecond = 10;

		this.uisChara_2.depth = 5;

		goChara_2.transform.SetLocalEulerAnglesY (0f);
	}

	public	void	onCardMoveFinished(){
		goCard2.GetComponent<TweenPosition>().enabled = true;
	}

	// 初期表示 start
	public	void	onCharaReturnAnimationFinished(){
        if (UserDataManager.Data.getMiniGameData("iFirstAccess") == 0) {
            StartCoroutine(showHelp(new string[1] { "1" }));
        } else {
            StartCoroutine("scOnCharaReturnAnimationFinished");
        }
	}

	/// <summary>
	/// Starts the first round. A stored card is kept and removed from the list built in Start. Card
	/// 1 flips through its CardManager and TweenRotation, and the High and Low buttons are found
	/// once. They are shown by setBtns 2 s after card 1's tween delay.
	/// </summary>
	IEnumerator	scOnCharaReturnAnimationFinished(){
		// カードの値を設定する
		iCard1No = getCardRandomNo();

		for(int i = 1; i <= iCardNum; i++) {
			if (iCard1No == i) {
				DebugLogger.Log ("i :: " + i);
				DebugLogger.Log ("iCard1No :: " + iCard1No);
				iCardNumberList.RemoveAt (i);
			}
		}

		yield return new WaitForSeconds (0.2f);

		changeSprite (uisChara, "stand1");
		uisaChara.framesPerSecond = 10;
		changeSpriteAnimation(uisaChara, "stand");
		Invoke ("Mabataki", 2f);
		// MabatakiChara2 ends its own loop at once when there is no second character.
		Invoke ("MabatakiChara2", 1.3f);

		if (goChara_2) {
			uisaChara_2.framesPerSecond = 10;
			changeSpriteOther (uisChara_2, "stand1");
			changeSpriteAnimationOther (uisaChara_2, "stand");
		}

        // めくる
        goCard1.GetComponent<CardManager>().enabled = true;
		goCard1.GetComponent<TweenRotation>().enabled = true;
        AudioController.Play("SE_mini_game_tranp", 1f, 1f);

		if (!goHighBtn) {
			goHighBtn = goGameBtns.transform.FindChild("High").gameObject;
			boHighBtn = goHighBtn.GetComponent<BoxCollider>();
		}
		if (!goLowBtn) {
			goLowBtn = goGameBtns.transform.FindChild("Low").gameObject;
			boLowBtn = goLowBtn.GetComponent<BoxCollider>();
		}

		Invoke ("setBtns", trCard1.delay + 2f);

		boHelpBtn.enabled = true;
	}

	// 初期表示 end

	private	void	Mabataki(){
		changeSprite (uisChara, "happy1");

		Invoke ("Mabataki", UnityEngine.Random.Range (1.2f, 3.3f));
	}

	private	void	MabatakiChara2(){
		if (this.goChara_2) {
			changeSpriteOther (uisChara_2, "happy1");
			Invoke ("MabatakiChara2", UnityEngine.Random.Range (1.2f, 3.3f));
		}
	}
	/// <summary>
	/// Restarts the question and text tweens from their beginning, fades in both buttons, enables
	/// the colliders and allows passes.
	/// </summary>
	private	void	setBtns(){
		goGameBtns.SetActive(true);

		goQuestion.GetComponent<TweenScale>().ResetToBeginning();
		goQuestion.SetActive (true);

		goText.GetComponent<TweenAlpha>().ResetToBeginning();
		goText.SetActive (true);

		goHighBtn.GetComponent<TweenAlpha>().enabled = true;
		goLowBtn.GetComponent<TweenAlpha>().enabled = true;

		btnOnOff(true);
		this.isReady = true;	// タップ開始フラグ
	}

	/// <summary>
	/// Handles a bet and is ignored while a pass runs. It draws card 2 and starts its flip, with a
	/// 1 s delay and showResult at the end. Combo, coins, passes and bonus are settled right away,
	/// before the result is shown.
	/// </summary>
	private	void	judgeCard( string[] strParam) {
		if (bPassFlg) {
			return;
		}

		// Pending happy stops are cancelled and their tap flags cleared, because allStopHappy
		// resets both characters right now.
		if (IsInvoking ("stopHappyChara1")) {
			CancelInvoke ("stopHappyChara1");
			this.isTap1 = false;
		}
		if (IsInvoking ("stopHappyChara2")) {
			CancelInvoke ("stopHappyChara2");
			this.isTap2 = false;
		}

		allStopHappy ();

		this.goSkipCollider.SetActive (true);

		if (!this.goResultMsg) {
			this.goResultMsg = gcGame.goPanel6.transform.FindChild ("ResultMsg").gameObject;
			this.uisResultMsg = this.goResultMsg.GetComponent<UISprite> ();
			this.goResultParticle = this.goResultMsg.transform.FindChild ("ResultParticle").gameObject;
		}

		//　ボタンおしたらボタン消して蓋開ける
		btnOnOff(false);
		TweenAlpha.Begin (goQuestion, 0.5f, 0);

		goText.SetActive (false);

		// 選択したボタンを取得する
		selectedBtn = strParam[0];

		//次のカードの番号を設定
		UserDataManager.Data.setMiniGameCard(0);
		iCard2No = getCardRandomNo();

		goCard2.GetComponent<CardManager>().enabled = true;

		trCard2.delay = 1f;
		trCard2.enabled = true;
		trCard2.Play();
        AudioController.Play("SE_mini_game_tranp", 1f, 0.6f);
		EventDelegate.Set(trCard2.onFinished, showResult);

		// 次のカードの値を出す
		if (iCard1No < iCard2No && selectedBtn == "high" || iCard1No > iCard2No && selectedBtn == "low") {
			bWin = true;

			//combo増やす
			setCombo(getCombo() + 1);

			//ok超えたらcoin増やす
			UserDataManager.Data.updateUserData("iMoney", getCoinNum());

			this.iGetCoin += getCoinNum ();

			//5回ごとにpass
			if (this.getCombo() % 5 == 0) {
				setPassNum (UserDataManager.Data.getMiniGameData ("iPass") + 1);
				GameObject.FindGameObjectWithTag ("Footer").transform.FindChild ("Pass/Arrow").gameObject.SetActive (true);
			}

			//hi-scoreだったらupdate
			if (this.getCombo() > UserDataManager.Data.getMiniGameData("iMaxCombo")) {
				UserDataManager.Data.updateMiniGameData("iMaxCombo", getCombo().ToString());
			}

			// ボーナスチェック
			this.chkBonus ();

			if (iBonusNum > 0) {
				//ハムボーナス
				UserDataManager.Data.updateUserData("iMoney", iBonusNum);

				this.iGetCoin += iBonusNum;
			}
			
		} else {
			//combo=0
			this.setCombo(0);
			bWin = false;
		}
		
        // Zeroed again so resetCard draws a fresh first card instead of reusing card 2.
        UserDataManager.Data.setMiniGameCard(0);
    }

	/// <summary>
	/// Only combos of exactly 10, 20 or 30 qualify, each once a day under its own key, such as
	/// "bonus1GetTime". Example: a stored "0", as debugBonusTime writes, is below today's
	/// eight-digit number, so the bonus is paid and today is saved; a second 10-combo the same day
	/// gets 0.
	/// </summary>
	private void	chkBonus() {
		
		int iBonusNo = 0;

		// ボーナス確認
		if (this.getCombo () == this.iFirstBonusCombo) {
			iBonusNo = 1;
			iBonusNum = iFirstBonus;
		} else if (this.getCombo () == this.iSecondBonusCombo) {
			iBonusNo = 2;
			iBonusNum = iSecondBonus;
		} else if (this.getCombo () == this.iThirdBonusCombo) {
			iBonusNo = 3;
			iBonusNum = iThirdBonus;
		} else {
			iBonusNum = 0;
		}

		if (iBonusNo > 0) {
			// ボーナスを獲得した日時
			BonusDate = UserDataManager.Data.getMiniGameDataString ("bonus" + iBonusNo.ToString () + "GetTime");

			// 今日の日付
			string strYmd;
			// Today's date comes from gcNT and is zero-padded as year, month, day, so comparing
			// the integers follows calendar order.
			strYmd = gcNT.Date.Year.ToString ("0000") + gcNT.Date.Month.ToString ("00") + gcNT.Date.Day.ToString ("00");

			if(int.Parse(BonusDate) < int.Parse(strYmd)) {
				UserDataManager.Data.updateMiniGameData ("bonus" + iBonusNo + "GetTime", strYmd);
			} else {
				iBonusNum = 0;
			}
		} else {
			iBonusNum = 0;
		}
	}

	//コイン獲得数を計算
	private int	getCoinNum(){
		// Row n-1 of the CSV gives the coins for combo n, with a cap at row Length-2. With 12
		// rows, combos 1..11 read rows 0..10, and combos above 11 also read row 10.
		if(getCombo() > MiniGameCSV.GetLength(0) - 2) {
			return int.Parse(MiniGameCSV[MiniGameCSV.GetLength(0) - 2, 1]);
		}
		// Needs a combo of at least 1 or the row index is -1; callers only reach this after a win
		// has raised it.
		return int.Parse(MiniGameCSV[getCombo() - 1, 1]);
	}

	// 結果を表示
	private void	showResult() {
		goSkipCollider.GetComponent<BtnMng>().strFuncName = "toBeforeCardRotate";

		// tween
		goQuestion.SetActive(false);
		goText.SetActive(false);

		if (selectedBtn == "high") {
			goMark = goHighBtn.transform.FindChild ("Mark").gameObject;
		} else if (selectedBtn == "low") {
			goMark = goLowBtn.transform.FindChild ("Mark").gameObject;
		}
		goMark.SetActive (true);
		goResultMsg.SetActive (true);
		
		Invoke("hideMark", goMark.GetComponent<TweenAlpha>().duration * 5f);
		CancelInvoke ("Mabataki");
		CancelInvoke ("MabatakiChara2");

		if (bWin) {
			goMark.GetComponent<UISprite> ().spriteName = "win_mark";
			goMark.GetComponent<UISprite> ().MakePixelPerfect ();
			goResultParticle.SetActive (true);

			//comboで変わる
			if (getCombo () >= this.iFirstBonusCombo) {
				uisResultMsg.spriteName = "win_exellent";
				goResultParticle.transform.FindChild ("ResultParticleEx").gameObject.SetActive (true);
			} else {
				uisResultMsg.spriteName = "win_great";
			}

			this.playWinSE ();

			uisResultMsg.MakePixelPerfect ();

			//chara happy
            AudioController.Play("SE_happy");
			changeSprite (uisChara, "happy1");
			uisaChara.framesPerSecond = 3;
			changeSpriteAnimation (uisaChara, "happy");

			if (this.goChara_2) {
				uisaChara_2.framesPerSecond = 3;
				changeSpriteOther (uisChara_2, "happy1");
				changeSpriteAnimationOther (uisaChara_2, "happy");
			}

			goHappy.SetActive (true);

			goHappy.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);

			if (goHappy_2) {
				goHappy_2.SetActive (true);
				goHappy_2.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
			}

		} else {
            AudioController.Play("SE_miss");
			goMark.GetComponent<UISprite>().spriteName = "lose_mark";
			goMark.GetComponent<UISprite>().MakePixelPerfect();
			goResultParticle.SetActive(false);
			uisResultMsg.spriteName = "lose";
			uisResultMsg.MakePixelPerfect();

			//chara hard
			uisaChara.framesPerSecond = 3;

			changeSprite (uisChara, "sink");
			changeSpriteAnimation (uisaChara, "sink");

			if (this.goChara_2) {
				uisaChara_2.framesPerSecond = 3;
				changeSpriteOther (uisChara_2, "sink");
				changeSpriteAnimationOther (uisaChara_2, "sink");
			}

			goBoo.SetActive(true);
			goBoo.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

			if (goBoo_2) {
				goBoo_2.SetActive(true);
				goBoo_2.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			}
		}

		Invoke("resetCard", 4f);
	}

	/// <summary>
	/// Win sounds by combo: 1 to 3, 4 to 6, and 7 or more.
	/// </summary>
	private void	playWinSE() {
		switch (getCombo ()) {
		case 1:
		case 2:
		case 3:
			AudioController.Play ("SE_grate01");
			break;
		case 4:
		case 5:
		case 6:
			AudioController.Play ("SE_grate02");
			break;
		default:
			AudioController.Play ("SE_grate03");
			break;
		}
	}

	/// <summary>
	/// Skip target while card 2 flips. It stops the tween, sets card 2's angle and, with its dummy
	/// child, shows "card" + iCard2No directly, then shows the result at once. The sprites are
	/// fetched lazily.
	/// </summary>
	public	void	jumpResult() {

		if (!this.uisCard1) {
			this.uisCard1 = goCard1.GetComponent<UISprite> ();
		}

		if (!this.uisCard2) {
			this.uisCard2 = goCard2.GetComponent<UISprite> ();
		}

		if (!this.goCardDummy) {
			this.goCardDummy = goCard2.transform.FindChild ("DummyCard").gameObject;
			this.uisCard_Dummy = this.goCardDummy.GetComponent<UISprite> ();
		}

		goSkipCollider.GetComponent<BtnMng>().strFuncName = "toBeforeCardRotate";

		this.trCard2.enabled = false;
		this.goCard2.transform.SetEulerAnglesY (-180);

		this.goCardDummy.SetActive (true);

		this.uisCard2.spriteName = "card" + iCard2No;
		this.uisCard_Dummy.spriteName = "card" + iCard2No;

		showResult();
	}

	/// <summary>
	/// Skip target during the result. Cancelling the pending resetCard keeps it from running a
	/// second time after this immediate reset.
	/// </summary>
	public	void toBeforeCardRotate() {
		if (IsInvoking ("resetCard")) {
			CancelInvoke ("resetCard");
		}

		goMark.SetActive (false);
		goResultMsg .SetActive (false);
		goSkipCollider.SetActive (false);

		resetCard ();
	}

	private	void	hideMark() {
		goMark.SetActive(false);
	} 


	// ハイロー回数制広告をはじいて呼び出す

	private void	showInters(){
		if (UserDataManager.Data.getMiniGameNum () == this.iIntersNum) {
			UserDataManager.Data.setMiniGameNum (0);
			AdsManager.instance.ctrlShowInters (true, 9999F);
		} else {
			UserDataManager.Data.setMiniGameNum (UserDataManager.Data.getMiniGameNum () + 1);
		}
	}

	// カードをリセットする
	private void	resetCard() {
		goSkipCollider.SetActive(false);
		goResultMsg .SetActive (false);

		bResetFlg = true;

		// カードの値を設定する
		setCardNumberList ();
		iCard1No = getCardRandomNo();

		for(int i = 1; i <= iCardNum; i++) {
			if (iCard1No == i) {
				iCardNumberList.RemoveAt (i);
			}
		}

		// syncが入っているか & データの更新
		if (SyncExecMng.instance.haveID()) {
			StartCoroutine (SyncExecMng.instance.goSync ("MiniGameData", UserDataManager.Data.getMiniGameDataString ()));
		}

		// カードを裏返す
		trCard1.delay = 1f;
		trCard1.PlayReverse();
		trCard1.enabled = true;
        AudioController.Play("SE_mini_game_tranp", 1f, 1f);
		EventDelegate.Set(trCard1.onFinished, tweenAgain);

		trCard2.PlayReverse();
		trCard2.enabled = true;
		// dummyFunc replaces showResult as card 2's finish handler, so flipping it back does not
		// show the result again.
		EventDelegate.Set(trCard2.onFinished, dummyFunc);

		// コンボ＋（＋Bonus)　コイン＋
		if (bWin) {
			StartCoroutine (waitForAddTapMob (this.goComboUpText, 1));

			if (iBonusNum > 0) {
				this.showBonus ();
			}

			// The combo is unchanged since judgeCard, so this popup shows the same amount that was
			// added then.
			StartCoroutine (waitForAddTapMob (this.goCoinUpText, this.getCoinNum ()));
		}

		Invoke ("setHeaderFooterText", trCard1.delay);

		this.uisaChara.framesPerSecond = 10;
		this.changeSprite (this.uisChara, "stand1");
		this.changeSpriteAnimation (this.uisaChara, "stand");
		Invoke ("Mabataki", 2f);
		Invoke ("MabatakiChara2", 2.5f);
		if (goChara_2) {
			uisaChara_2.framesPerSecond = 10;
			changeSpriteOther (uisChara_2, "stand1");
			changeSpriteAnimationOther (uisaChara_2, "stand");
		}

		goBoo.SetActive(false);
		goHappy.SetActive(false);
		if (goHappy_2) {
			goHappy_2.SetActive (false);
		}
		if (goBoo_2) {
			goBoo_2.SetActive (false);
		}

		goSkipCollider.GetComponent<BtnMng>().strFuncName = "jumpResult";
	}

	// ボーナス
	private	void showBonus	() {
		gcGame.controlItemGet (new string[]{ "1" });

		// img
		gcGame.uisItemGet.spriteName = "item_money";
		gcGame.uisItemGet.MakePixelPerfect();

		// 取得した日本語
		gcGame.uilItemGetTitle.text = StringWidthConverter.ConvertToFullWidth(this.getCombo ().ToString ()) + "コンボボーナスで\r\nハムコイン×" + StringWidthConverter.ConvertToFullWidth(iBonusNum.ToString ()) + "を\r\n手に入れた！";
		gcGame.uilDescription.text = MyCSVLoad._TextReplacement (StringWidthConverter.ConvertToFullWidth(this.getCombo ().ToString ()) + "コンボボーナスは１日１回のみです", '@');

		gcGame.bmItemGet.strFuncName = "controlItemGet";
		gcGame.bmItemGet.strArrArg = new string[]{ "0" };
	}

	// add表示変え
	private IEnumerator waitForAddTapMob (GameObject goAddMobNo, int iAddNum) {

		if (iAddNum < 1) {
			yield break;
		}

		yield return new WaitForSeconds (trCard1.delay);

		var tmpYPos = goAddMobNo.transform.localPosition.y;
		goAddMobNo.GetComponent<UILabel> ().text = "+" + StringWidthConverter.ConvertToFullWidth (iAddNum.ToString ());
		goAddMobNo.SetActive (true);

		iTween.MoveTo (goAddMobNo, iTween.Hash("y", goAddMobNo.transform.localPosition.y + 20f, "easeType", "linear", "isLocal", true, "time", 1f));

		yield return new WaitForSeconds (1.1f);

		goAddMobNo.SetActive (false);
		goAddMobNo.transform.SetLocalPositionY (tmpYPos);

	}

	//カードをひっくり返す動き
	public void tweenAgain() {
		if (bResetFlg) {
            AudioController.Play("SE_mini_game_tranp", 1f, 0.1f);
		}
		bResetFlg = false;

		// カードの値の表示を切り替えない
		goCard1.GetComponent<CardManager>().setCardChangeFlg(false);

		trCard1.delay = 0f;
		trCard1.to = new Vector3(0f, 180f, 0f);
		trCard1.PlayForward();
		EventDelegate.Set(trCard1.onFinished, gameRestart);
	}

	// 次のゲームがスタートできるようにする
	public void gameRestart() {
		goSkipCollider.SetActive(false);

		goQuestion.SetActive(true);
		TweenAlpha.Begin(goQuestion, 0.5f, 1);

		goText.SetActive (true);

		btnOnOff(true);
		bResetFlg = false;

		// カードの値の表示を切り替えない
		goCard2.GetComponent<CardManager>().setCardChangeFlg(false);
	}

	public	bool	getResetFlg() {
		return bResetFlg;
	}

	public	bool	getPassFlg() {
		return bPassFlg;
	}

	public	bool	getDummyChange() {
		return bDummyChange;
	}

	// ヘルプ
	public	IEnumerator		showHelp (string[] strParam) {
		iHelpPage = int.Parse (strParam [0]);

		if (iHelpPage > 2) {
			iTween.ScaleTo (goHelp, iTween.Hash ("x", 0f, "y", 0f, "easeType", "linear", "isLocal", true, "time", 0.2f));

			yield return new WaitForSeconds (0.2f);

			gcGame.controlOverlay (false);
			Destroy (goHelp);
			goHelp = null;

            if (UserDataManager.Data.getMiniGameData("iFirstAccess") == 0) {
				UserDataManager.Data.updateMiniGameData ("iFirstAccess", "1");
				StartCoroutine("scOnCharaReturnAnimationFinished");
			} else {
				AdsManager.instance.ctrlShowInters (true, 9999f);
			}
			yield break;
		}

		if (!goHelp) {
			gcGame.controlOverlay (true);
			goHelp = MyMethod.setInstantiate ("MiniGame/Help");
			MyMethod.setParrent (ref goHelp, ref gcGame.goPanel6, Vector3.one, Vector3.zero);
			this.uisHelp = goHelp.transform.FindChild ("Image").gameObject.GetComponent<UISprite> ();
			this.bmOkBtn = goHelp.transform.FindChild ("OKBtn").gameObject.GetComponent<BtnMng> ();

		}

		this.uisHelp.spriteName = "minigame_help" + iHelpPage;
		this.bmOkBtn.strArrArg [0] = (iHelpPage + 1).ToString ();
	}

	public void dummyFunc() {
	}

	// ボーナス時間のリセット デバグ
	public void debugBonusTime () {
		UserDataManager.Data.updateMiniGameData ("bonus1GetTime", "0");
		UserDataManager.Data.updateMiniGameData ("bonus2GetTime", "0");
		UserDataManager.Data.updateMiniGameData ("bonus3GetTime", "0");
	}

	// comboのデバグ
	public void	debugCombo() {

		if (getCombo () < this.iFirstBonusCombo) {
			setCombo (this.iFirstBonusCombo - 1);
		} else if (getCombo () < this.iSecondBonusCombo) {
			setCombo (this.iSecondBonusCombo - 1);
		} else if (getCombo () < this.iThirdBonusCombo) {
			setCombo (this.iThirdBonusCombo - 1);
		} else {
			setCombo (this.iFirstBonusCombo - 1);
		}

		setHeaderFooterText ();
	}

	/// <summary>
	/// Fades the mask in, waits 2 s, starts the scene change, then after 0.65 s removes the mask
	/// and this scene's characters and effects.
	/// </summary>
	public IEnumerator goMainScene () {
        AudioController.Play("SE_scenechange");
        gcGame.cotrolMask (false);

		yield return new WaitForSeconds(2f);

		StartCoroutine(gcGame.MoveScene(new string[]{"MainScene"}));

		yield return new WaitForSeconds(0.65f);

		gcGame.destroyMask();

        allDestroy ();
	}

	/// <summary>
	/// Sends a "HighLow" event whose parameter name is the session coin total, with value 1. It
	/// then destroys both effects and the second character's objects and releases the main
	/// character through delChara. Both goMainScene and OnDestroy call it.
	/// </summary>
	private void	allDestroy() {
		Analytics.CustomEvent ("HighLow", new Dictionary<string, object>
		{
			{iGetCoin.ToString(), 1},
		});
		Destroy(goBoo);
		goBoo = null;
		Destroy(goHappy);
		goHappy = null;
		gcGame.delChara ();

		if (this.goChara_2) {
			Destroy (this.goChara_2);
			this.goChara_2 = null;
		}
		if (this.goHappy_2) {
			Destroy (this.goHappy_2);
			this.goHappy_2 = null;
		}
		if (this.goBoo_2) {
			Destroy (this.goBoo_2);
			this.goBoo_2 = null;
		}
	}

	private void	OnDestroy() {
		allDestroy ();
	}

}
