/*
 * Keeps the player's saved progress in Unity PlayerPrefs and exposes it through the static Data
 * field set in Awake. The user profile and the mini-game state are each stored as one string of
 * key$value pairs joined by ';'. Each is parsed into a dictionary on load and rewritten whole on
 * every save, while many other settings use separate PlayerPrefs keys. Awake must allocate the
 * flag arrays before Start loads or creates defaults and then starts the life-refill coroutine.
 * Timestamps come from gcNT.Date and are stored either as DateTime.ToBinary numbers or as yyyyMMdd
 * strings. LiveSystemRoutine runs only in MainScene and adds one life for each elapsed refill
 * period, up to the current maximum.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class UserDataManager : MonoBehaviour {
	
	/// <summary>
	/// Source of gcNT.Date, the time used for every timestamp here; LiveSystemRoutine waits for its
	/// getReady before comparing refill times.
	/// </summary>
	NtpTimeManager gcNT;

	/// <summary>
	/// Assigned in Awake and set to null in OnDestroy, so callers that read it before Awake or
	/// after destruction get null.
	/// </summary>
	public static UserDataManager Data;			// 単体アクセスを可能にする

	/// <summary>
	/// Working copy of the user profile. getUserData() replaces it with a fresh parse, and most
	/// update methods reload from PlayerPrefs before changing a key, so edits made directly on this
	/// object without setUserData are dropped.
	/// </summary>
	public userData UserDataArr;
	public userData tmpUserDataArr;
	public MiniGameData MiniGameDataArr;


	// ライフ設定
	public static readonly TimeSpan refillingEventLifeTime = new TimeSpan(2, 0, 0);    // ライフ回復までの時間

	int iEventLifeMax_1 = 3;		// ライフ最大値（通常パック）
	int iEventLifeMax_2 = 5;		// ライフ最大値（拡張パック）

	/// <summary>
	/// Chosen in Start from isExpansion and changed by setExpansion and returnExpansion.
	/// LiveSystemRoutine refills only below it, and minusEventLife starts the refill clock when
	/// lives are at or above it.
	/// </summary>
	int iUserEventLifeMax;		// ユーザーの現在のライフ最大値
	int iUserEventLife;		// ユーザーの現在のライフ値

	public DateTime dtEventLifeTime = new DateTime();		// ライフ回復までの時間

	GameMainManager gcGame;

	bool[] bBookDataArr;
	bool[] bHintDataArr;

	bool[] bSpecialMoveDataArr;

	[NonSerialized] public string EventShow = string.Empty;
	[NonSerialized] public string EventShowData = string.Empty;

	string[] EventShowArr;
	string[] EventShowDataArr;

	// 風船回数管理
	int iMaxBalloon = 3;
	/// <summary>
	/// Used as a number of hours, both for the balloon cooldown and for the movie recovery
	/// cooldown.
	/// </summary>
	int iBalloonReset = 3;
	int iNowBalloon;

	/// <summary>
	/// Set only when chkLifeRecoverByMovie returns false; getMovieOKTime returns the last such
	/// value, or a zero span if none was set.
	/// </summary>
	TimeSpan movieOK;
	string BalloonCountTimeStr;

	void Awake() {
		Data = this;

		// ゲーム共通マネージャコンポーネント取得
		gcNT = GetComponent<NtpTimeManager>();
		gcGame = GetComponent<GameMainManager>();

		// The three flag arrays start with iCharaKind entries, all false; the get*DataArr calls in
		// Start may replace them with stored arrays.
		bBookDataArr = new bool[gcGame.iCharaKind];
		bHintDataArr = new bool[gcGame.iCharaKind];
		bSpecialMoveDataArr = new bool[gcGame.iCharaKind];
	}

	// Use this for initialization
	void Start() {
		// ユーザーデータ取得
		setInitParam();
		setInitMiniGameParam();
		MiniGameDataArr = getMiniGameData();	// 先にこちらを操作してしまうとユーザーデータ管理の作成前に実施されてしまうので必ず後に記述する

		// With the expansion flag the life maximum is 5, otherwise 3; the value stays fixed until
		// setExpansion or returnExpansion changes it.
		if (isExpansion()) {
			iUserEventLifeMax = iEventLifeMax_2;
		} else {
			iUserEventLifeMax = iEventLifeMax_1;
		}

		// The refill coroutine starts only in the scene named MainScene; in other scenes this
		// component does not refill lives.
		if (SceneManager.GetActiveScene().name ==  "MainScene") {
			StartCoroutine("LiveSystemRoutine");
		}

		getBookDataArr();
		getHintDataArr();
		getSpecialMoveDataArr();
	}

	public int getUserEventLifeMax() {
		return iUserEventLifeMax;
	}

	public void clearUserDataArr() {
		UserDataArr = new userData();
	}

	public void setInitParam() {
		// On first run every profile key is created with its default and saved at once, so later
		// int parses of these keys find a number. A new player starts with full lives (3) and with
		// nextShit1 set to the current time.
		if (!PlayerPrefs.HasKey("userData")) {
			UserDataArr = new userData();

			UserDataArr["iOpEnd"] = "0";
			UserDataArr["iTutorialEnd"] = "0";
			UserDataArr["iTutorialStep"] = "0";
			UserDataArr["iMoney"] = "0";
			UserDataArr["iSeal"] = "0";
			UserDataArr["iTicket"] = "0";
			UserDataArr["iAudio"] = "1";
			UserDataArr["iShit1"] = "0";
			UserDataArr["iShitRareNum1"] = "0";
			UserDataArr["nextShit1"] = gcNT.Date.ToBinary().ToString();
			UserDataArr["iShit2"] = "0";
			UserDataArr["iShitRareNum2"] = "0";
			UserDataArr["nextShit2"] = string.Empty;
			UserDataArr["iS_Food1"] = "0";
			UserDataArr["iS_Food2"] = "0";
			UserDataArr["iS_Food3"] = "0";
			UserDataArr["iEventLife"] = iEventLifeMax_1.ToString();
			UserDataArr["EventLifeTime"] = "0";
			UserDataArr["iLoginDate"] = "0";
			UserDataArr["iLoginDayCnt"] = "0";
			UserDataArr["iLifeRecNum"] = "0";
			UserDataArr["iTollMoney"] = "0";
			UserDataArr["iCTypeGetFlg"] = "0";      // ハートコーン解放チケット使用フラグ
			UserDataArr["iCTypeEvent"] = "0";      // ハートコーン解放イベント回収フラグ
			UserDataArr["iComp"] = "0";    // コンプリート報酬回収フラグ
			UserDataArr["iCompEDRet"] = "0";    // コンプリート報酬回収ダイアログ表示フラグ
			UserDataArr["iBookVisit"] = "0";	// 図鑑見た→見てない　状態であることを表している
			UserDataArr["iRecordNum"] = "15";	// アルバムの登録数
			UserDataArr["iFirstEvent"] = "0";	// 最初のイベントの消化フラグ
			UserDataArr["iFood1PopUp"] = "1";	// H＆B　ポップアップ見たかどうかのフラグ（ティーバロンの任意のタイミングでしか見られないもの）
			UserDataArr["iFood2PopUp"] = "1";	// バニラＧ任意ポップアップフラグ
			UserDataArr["iFood3PopUp"] = "1";	// チョイス任意ポップアップフラグ
			UserDataArr["iFood4PopUp"] = "1";	// HC任意ポップアップフラグ
			UserDataArr["iFirstChild"] = "0";    // バニラ、リッチ書き込み有無
			UserDataArr["iFirstAdult"] = "0";    // チョイスストロベリー、HeartCorn書き込み有無
			UserDataArr["iReviewPopUp"] = "0";    // レビュー依頼ポップアップオッケーフラグ
			UserDataArr["iPush"] = "1";    // プッシュ起動フラグ

			setUserData();
		} else {
			// For an existing save, keys added after the save was first made are missing and the
			// indexer returns an empty string for them. Each such key is added with its default,
			// and the profile is saved again at the end.
			UserDataArr = getUserData();

			if (UserDataArr["iFirstEvent"].Length == 0) {
				UserDataArr.paramerters.Add("iFirstEvent", "0");
				UserDataArr["iFirstEvent"] = "0";
				UserDataArr.iFirstEvent = "0";
			}

			if (UserDataArr["iBookPopUp"].Length == 0) {
				UserDataArr.paramerters.Add("iBookPopUp", "0");
				UserDataArr["iBookPopUp"] = "0";
				UserDataArr.iBookPopUp = "0";
			}

			if (UserDataArr["iFood1PopUp"].Length == 0) {
				UserDataArr.paramerters.Add("iFood1PopUp", "1");
				UserDataArr["iFood1PopUp"] = "1";
				UserDataArr.iFood1PopUp = "1";
			}

			if (UserDataArr["iFood2PopUp"].Length == 0) {
				UserDataArr.paramerters.Add("iFood2PopUp", "1");
				UserDataArr["iFood2PopUp"] = "1";
				UserDataArr.iFood2PopUp = "1";
			}

			if (UserDataArr["iFood3PopUp"].Length == 0) {
				UserDataArr.paramerters.Add("iFood3PopUp", "1");
				UserDataArr["iFood3PopUp"] = "1";
				UserDataArr.iFood3PopUp = "1";
			}

			if (UserDataArr["iFood4PopUp"].Length == 0) {
				UserDataArr.paramerters.Add("iFood4PopUp", "1");
				UserDataArr["iFood4PopUp"] = "1";
				UserDataArr.iFood4PopUp = "1";
			}

			if (UserDataArr["iFirstChild"].Length == 0) {
				UserDataArr.paramerters.Add("iFirstChild", "0");
				UserDataArr["iFirstChild"] = "0";
				UserDataArr.iFirstChild = "0";
			}

			if (UserDataArr["iFirstAdult"].Length == 0) {
				UserDataArr.paramerters.Add("iFirstAdult", "0");
				UserDataArr["iFirstAdult"] = "0";
				UserDataArr.iFirstAdult = "0";
			}

			if (UserDataArr["iReviewPopUp"].Length == 0) {
				UserDataArr.paramerters.Add("iReviewPopUp", "0");
				UserDataArr["iReviewPopUp"] = "0";
				UserDataArr.iReviewPopUp = "0";
			}

			if (UserDataArr["iPush"].Length == 0) {
				UserDataArr.paramerters.Add("iPush", "1");
				UserDataArr["iPush"] = "1";
				UserDataArr.iPush = "1";
			}

			setUserData();
		}
	}

	// ユーザーデータ複数変更
	public void setUserDataMulti(string[] key, string[] strParam) {
		// Reloads the saved profile first, so unsaved edits to UserDataArr are dropped. key and
		// strParam are paired by index, so strParam needs at least key.Length items, and a
		// repeated key keeps its last value.
		UserDataArr = getUserData();

		for (int i = 0; i < key.Length; i++) {
			UserDataArr[key[i]] = strParam[i];
		}

		setUserData();

		getUserData();
	}
	
	// ユーザーデータ保存
	public void setUserData() {
		// Each pair is written as key$value and the pairs are joined by ';'. No key or value may
		// contain ';' or '$', or the next getUserData would split it wrongly.
		var str = string.Join(";"
							  , UserDataArr.paramerters.Select(p =>
													 string.Format("{0}${1}", p.Key, p.Value.ToString())).ToArray());

		PlayerPrefs.SetString("userData", str);
		PlayerPrefs.Save();
	}
	
	// ユーザーデータ呼出
	public userData getUserData() {
		// Also replaces UserDataArr as a side effect. An absent or empty stored string leaves an
		// empty profile in which every key reads as an empty string.
		UserDataArr = new userData();
		
		string str = PlayerPrefs.GetString("userData");

		if (str.Length > 0) { 
		// ToDictionary needs every ';' piece to split by '$' into at least two parts, with unique
		// keys; strings written by setUserData meet this.
		UserDataArr.paramerters = (from x in str.Split(';')
															 let y = x.Split('$')
															 select y).ToDictionary(p => p[0], p => p[1]);
		}

		return UserDataArr;
	}
	
	public string getUserDataPrefs() {
		string str = PlayerPrefs.GetString("userData");
		return str;
	}

	// ユーザーデータ変更（指定keyの数値を加算する）
	public void updateUserData(string key, int iUpdateNum) {
		UserDataArr = getUserData();

		// Adds to the stored number: with iMoney "120" and iUpdateNum -30 the stored value becomes
		// "90". A missing or non-numeric value makes int.Parse throw FormatException.
		UserDataArr[key] = (int.Parse(UserDataArr[key]) + iUpdateNum).ToString();

		setUserData();

		UserDataArr = getUserData();
	}

	// ユーザーデータ変更（指定keyの文字列を代入する）
	public void updateUserData(string key, string UpdateData) {
		UserDataArr = getUserData();

		UserDataArr[key] = UpdateData;

		setUserData();

		UserDataArr = getUserData();
	}

	// ユーザー所有金額取得
	public int getUserMoney() {
		// The spendable total is coins plus purchased money, and both keys must hold numbers.
		return int.Parse(UserDataArr["iMoney"]) + int.Parse(UserDataArr["iTollMoney"]);
	}

	// 購入や課金などでのお金調整
	public void updateUserMoney(int iChangeMoney) {
		// 課金マネーからマイナスする金額分を差し引く
		if (int.Parse(UserDataArr["iTollMoney"]) >= iChangeMoney) {
			// 課金マネーから差し引く要素で終わるならここの処理。
			updateUserData("iTollMoney", (int.Parse(UserDataArr["iTollMoney"]) - iChangeMoney).ToString());
		} else {
			// 足りなければ、足りない分をコインから差し引く
			int iMinus = iChangeMoney - int.Parse(UserDataArr["iTollMoney"]);
			// Purchased money is spent first and the remainder comes from coins. With iTollMoney
			// 50, iMoney 200 and a cost of 80, iMinus is 30, so iMoney becomes 170 and iTollMoney
			// 0. A negative amount always takes the first branch and raises iTollMoney.
			updateUserData("iMoney", (int.Parse(UserDataArr["iMoney"]) - iMinus).ToString());

			updateUserData("iTollMoney", "0");
		}
	}

	// ユーザーデータ取出
	public int getUserData(string key) {
		// Reads the in-memory copy, not PlayerPrefs; a missing key reads as an empty string, and
		// int.Parse then throws.
		return int.Parse(UserDataArr[key]);
	}

	// ユーザーデータ文字列取出
	public string getUserDataString(string key) {
		return UserDataArr[key];
	}

	#region MiniGameParam

	// ミニゲームデータ設定
	public void setInitMiniGameParam() {

		// On first run all eight mini-game keys get the default "0" and are saved immediately.
		if (!PlayerPrefs.HasKey("MiniGameData")) {
			MiniGameDataArr = new MiniGameData();

			MiniGameDataArr["iCombo"] = "0";
			MiniGameDataArr["iPass"] = "0";
			MiniGameDataArr["initialPassGet"] = "0";
			MiniGameDataArr["iMaxCombo"] = "0";
			MiniGameDataArr["bonus1GetTime"] = "0";
			MiniGameDataArr["bonus2GetTime"] = "0";
			MiniGameDataArr["bonus3GetTime"] = "0";
			MiniGameDataArr["iFirstAccess"] = "0";

			setMiniGameData();
		} else {
			MiniGameDataArr = getMiniGameData();

			//====== 以下は、上位パッチ用のMinigameParam不足対応

			if (MiniGameDataArr["bonus1GetTime"] == string.Empty) {
				// The MiniGameData indexer returns "0" for a missing key, so these checks match
				// only keys saved with an empty value. No setMiniGameData call follows these
				// assignments.
				MiniGameDataArr["bonus1GetTime"] = "0";
			}

			if (MiniGameDataArr["bonus2GetTime"] == string.Empty) {
				MiniGameDataArr["bonus2GetTime"] = "0";
			}

			if (MiniGameDataArr["bonus3GetTime"] == string.Empty) {
				MiniGameDataArr["bonus3GetTime"] = "0";
			}

			if (MiniGameDataArr["iFirstAccess"] == string.Empty) {
				MiniGameDataArr["iFirstAccess"] = "0";
			}
		}
	}

	public string getMiniGameDataString() {
		string str = PlayerPrefs.GetString("MiniGameData");
		return str;
	}

	public int getEventLifeReward() {
		// Defaults to 0 when never set. The setter below writes without PlayerPrefs.Save, so the
		// value reaches disk only when Unity next saves PlayerPrefs, such as on quit.
		return PlayerPrefs.GetInt("iEventLifeReward", 0);
	}

	public void setEventLifeReward(int iNo) {
		PlayerPrefs.SetInt("iEventLifeReward", iNo);
	}

	public int getCoinReward() {
		return PlayerPrefs.GetInt("iCoinReward", 0);
	}

	public void setCoinReward(int iNo) {
		PlayerPrefs.SetInt("iCoinReward", iNo);
	}

	// ミニゲームデータ呼出
	public MiniGameData getMiniGameData() {
		// Unlike getUserData(), this builds and returns a new object without assigning
		// MiniGameDataArr, so callers must assign the result themselves, as Start does.
		MiniGameData MiniGameData = new MiniGameData();

		string str = PlayerPrefs.GetString("MiniGameData");

		if (str.Length > 0) {
			MiniGameData.mgParamerters = (from x in str.Split(';')
																		let y = x.Split('$')
																		select y).ToDictionary(p => p[0], p => p[1]);
		}

		return MiniGameData;
	}

	// ミニゲームデータ保存
	public void setMiniGameData() {
		// Uses the same key$value and ';' format as the user profile, so the same separator limits
		// apply.
		var str = string.Join(";"
							  , MiniGameDataArr.mgParamerters.Select(p =>
													 string.Format("{0}${1}", p.Key, p.Value)).ToArray());

		PlayerPrefs.SetString("MiniGameData", str);
		PlayerPrefs.Save();
	}

	// ミニゲームデータ取出
	public int getMiniGameData(string key) {
		return int.Parse(MiniGameDataArr[key]);
	}

	// ミニゲームデータ文字列取出
	public string getMiniGameDataString(string key) {
		return MiniGameDataArr[key];
	}

	// ミニゲームデータ変更
	public void updateMiniGameData(string key, string iUpdateNum) {
		// Changes the in-memory copy and then saves the whole dictionary, so any other unsaved
		// edits to MiniGameDataArr are saved as well.
		MiniGameDataArr[key] = iUpdateNum;

		setMiniGameData();
	}

	public void setMiniGameCard(int iCardNo) {
		PlayerPrefs.SetInt("iCardNo", iCardNo);
	}

	public int getMiniGameCard() {
		return PlayerPrefs.GetInt("iCardNo", 0);
	}
	#endregion

	// ユーザーデータ保持用構造体
	public class userData {
		public string iOpEnd;    // OP終了か
		public string iTutorialEnd;    // チュートリアル終了か
		public string iTutorialStep;    // チュートリアルの進行状況
		public string iMoney;    // 購買と塗りConで利用する通貨
		public string iSeal;
		public string iTicket;    // 有料通貨
		public string iAudio;    // 音量フラグ
		public string iShit1;    // 自動表示フラグ１
		public string iShitRareNum1;    // 判別用ランダム数その１
		public string nextShit1;    // 次の自動表示までの計測
		public string iShit2;    // 自動表示フラグ２
		public string iShitRareNum2;    // 判別用ランダム数その２
		public string nextShit2;    // 次の自動表示までの計測
		public string iS_Food1;    // ティーバロン所有済みフラグ
		public string iS_Food2;    // mijin所有済みフラグ
		public string iS_Food3;    // アルバム所有フラグ
		public string iEventLife;    // ライフ所持数
		public string EventLifeTime;    // ライフ回復時間
		public string iLoginDate;    // ログイン日付保存
		public string iLoginDayCnt;    // ログインの累計
		public string iLifeRecNum;    // ライフ回復　発動用フラグ
		public string iTollMoney;    // 有料通貨
		public string iCTypeGetFlg;		//ハートコーン解放チケット入手チェックフラグ:0=未了、1=了
		public string iCTypeEvent;		//ハートコーン解放チケット使用時のイベント:0=未表示、1=演出表示完了
		public string iComp;		//コンプリート報酬入手チェックフラグ:0=未了、1=了
		public string iCompEDRet;		//コンプリート報酬使用時のダイアログイベント表示フラグ:0=未表示、1=演出表示完了
		public string iBookVisit;    // 図鑑を「見てない」→「見た」に移行したかどうかのフラグ
		public string iRecordNum;    // 図鑑の解放数
		public string iFirstEvent;    // ゲーム中に最初の1回だけ出現させる処理
		public string iBookPopUp;    // 図鑑ポップアップ表示フラグ
		public string iFood1PopUp;    // H＆B  ポップアップ　ティーバロンの任意のタイミングでだけ出せるもの
		public string iFood2PopUp;    // H＆B  ポップアップ　バニラＧの任意のタイミングでだけ出せるもの
		public string iFood3PopUp;    // H＆B  ポップアップ　チョイスの任意のタイミングでだけ出せるもの
		public string iFood4PopUp;    // H＆B  ポップアップ　HCの任意のタイミングでだけ出せるもの
		public string iFirstChild;    // KATSU・釣舟フラグ　書き込み済みかどうかをチェック
		public string iFirstAdult;    // 芦・ソード　書き込み済みかどうかをチェック
		public string iReviewPopUp;    // レビュー依頼ポップアップ表示済み
		public string iPush;    // プッシュフラグ、した=1、してない=0

		/// <summary>
		/// The only part of userData that setUserData and getUserData store and load; they do not
		/// read or write the named fields above.
		/// </summary>
		public Dictionary<string, string> paramerters = new Dictionary<string, string>();

		/// <summary>
		/// Reading a missing key returns an empty string and adds nothing, while writing a missing
		/// key adds it. The manager's numeric accessors therefore throw on keys that were never
		/// written.
		/// </summary>
		public string this[string index] {
			get {
				if (paramerters.ContainsKey(index)) { return (paramerters[index]); } return string.Empty;
			}
			set {
				if (!paramerters.ContainsKey(index)) { paramerters.Add(index, string.Empty); }
				paramerters[index] = value;
			}
		}
	}

	// ミニゲームデータ保持用構造体
	public class MiniGameData {
		public string iCombo;	// コンボ値
		public string iPass;	// 通貨の一種
		public string initialPassGet;	// 付与初期通貨取得フラグ
		public string iMaxCombo;    // 達成コンボ値
		public string bonus1GetTime;    // ゲーム開始ボーナスを受け取った時間
		public string bonus2GetTime;    // 料理ボーナスを受け取った時間
		public string bonus3GetTime;    // 通知ボーナスを受け取った時間
		public string iFirstAccess;

		public Dictionary<string, string> mgParamerters = new Dictionary<string, string>();

		public string this[string index] {
			get {
				// Missing keys read as "0", so getMiniGameData(key) returns 0 for them instead of
				// throwing.
				if (mgParamerters.ContainsKey(index)) { return (mgParamerters[index]); } return ("0");
			}
			set {
				if (!mgParamerters.ContainsKey(index)) { mgParamerters.Add(index, "0"); }
				mgParamerters[index] = value;
			}
		}
	}
	
	private IEnumerator LiveSystemRoutine() {
		// Checked once when the coroutine starts, so finishing the tutorial later in the same
		// scene does not start refilling.
		if (UserDataArr["iTutorialEnd"] == "0") {
			yield break;
		}

		while (!gcNT.getReady()) { yield return 0; }
		for ( ; ; ) {
			iUserEventLife = getUserData("iEventLife");
			dtEventLifeTime = DateTime.FromBinary(Int64.Parse(UserDataArr["EventLifeTime"]));

			// Catches up every refill period that passed while the game was closed. With a maximum
			// of 3, 1 life and a refill time 4.5 hours ago, the loop adds a life and moves the
			// time on 2 hours, then adds another and moves it on again. It then stops because
			// lives reached 3. EventLifeTime is saved after each step, so a restart resumes from
			// there.
			while (getUserData("iEventLife") < iUserEventLifeMax && dtEventLifeTime <= gcNT.Date) {
				iUserEventLife++;
				updateUserData("iEventLife", 1);

				dtEventLifeTime += refillingEventLifeTime;
				updateUserData("EventLifeTime", dtEventLifeTime.ToBinary().ToString());

				// Only the life image update waits for the game manager; the life and refill time
				// have already been saved by this point.
				while (!gcGame.getReady()) { yield return 0; }

				gcGame.StartCoroutine("setLifeImage");
			}

			// Runs once per second after the inner loop, even when no life was added.
			gcGame.setLifeTime();

			yield return new WaitForSeconds(1.0f);
		}
	}

	public void minusEventLife() {
		// The refill clock starts only when spending from a full bar. With a maximum of 3 and 3
		// lives, the refill time becomes now plus 2 hours and lives drop to 2; spending again at 2
		// leaves that time unchanged. The check uses the count from before the decrement.
		if (getUserData("iEventLife") >= iUserEventLifeMax) {
			dtEventLifeTime = gcNT.Date + refillingEventLifeTime;
			updateUserData("EventLifeTime", dtEventLifeTime.ToBinary().ToString());
		}

		updateUserData("iEventLife", -1);
	}

	public TimeSpan getEventLifeTimeSpan() {
		// Positive while a refill is pending, zero or negative once EventLifeTime has passed; the
		// stored value must be a ToBinary number.
		TimeSpan time = DateTime.FromBinary(Int64.Parse(UserDataArr["EventLifeTime"])) - gcNT.Date;
		return time;
	}

	private void setLifeTime() {
		
	}

	public void setLoginDate() {

		// Stores the day as yyyyMMdd, which chkLoginDate compares as an integer, so a later day
		// always gives a larger number.
		string strDate = gcNT.Date.Year.ToString("0000") + gcNT.Date.Month.ToString("00") + gcNT.Date.Day.ToString("00");
		updateUserData("iLoginDate", strDate);
	}

	public bool chkLoginDate() {

		string strUserLoginDate = getUserDataString("iLoginDate");

		// A profile with no stored date counts as a new day, and so does the default "0", since 0
		// is below any yyyyMMdd number.
		if (strUserLoginDate == string.Empty) {
			return true;
		}

		string strNowLoginDate = gcNT.Date.Year.ToString("0000") + gcNT.Date.Month.ToString("00") + gcNT.Date.Day.ToString("00");

		if (int.Parse(strUserLoginDate) < int.Parse(strNowLoginDate)) {
			return true;
		} else {
			return false;
		}
	}

	// スペシャルムーブ開放フラグ配列取得
	public bool[] getSpecialMoveDataArr() {
		// With no saved array, the array allocated in Awake is cleared and saved, so the key
		// exists from then on.
		if (!PlayerPrefs.HasKey("bSpecialMoveDataArr")) {
			for (int i = 0; i < gcGame.iCharaKind; i++) {
				bSpecialMoveDataArr[i] = false;
			}
			setSpecialMoveDataArr();

		} else {
			// The stored array replaces the one allocated in Awake, grown to iCharaKind when shorter.
			bSpecialMoveDataArr = PlayerPrefsX.GetBoolArray("bSpecialMoveDataArr");
			if (bSpecialMoveDataArr.Length < gcGame.iCharaKind) {
				Array.Resize(ref bSpecialMoveDataArr, gcGame.iCharaKind);
			}
		}
		return bSpecialMoveDataArr;
	}

	public bool getSpecialMoveDataArr(int index) {
		return bSpecialMoveDataArr[index];
	}

	public void setSpecialMoveDataArr() {
		PlayerPrefsX.SetBoolArray("bSpecialMoveDataArr", bSpecialMoveDataArr);
		PlayerPrefs.Save();
	}

	public void setSpecialMoveDataArr(int index, bool bFlg) {
		bSpecialMoveDataArr[index] = bFlg;
		setSpecialMoveDataArr();
	}

	// 図鑑開放フラグ配列取得
	public bool[] getBookDataArr() {
		if (!PlayerPrefs.HasKey("bBookDataArr")) {
			for (int i = 0; i < gcGame.iCharaKind; i++) {
				bBookDataArr[i] = false;
			}
			setBookDataArr();

		} else {
			bBookDataArr = PlayerPrefsX.GetBoolArray("bBookDataArr");
			// Array.Resize pads a shorter stored array with false, so flags for newly added
			// characters start locked; a longer stored array is kept as it is.
			if (bBookDataArr.Length < gcGame.iCharaKind) {
				Array.Resize(ref bBookDataArr, gcGame.iCharaKind);
			}
		}
		return bBookDataArr;
	}

	public bool getBookDataArr(int index) {
		return bBookDataArr[index];
	}

	public void setBookDataArr() {
		PlayerPrefsX.SetBoolArray("bBookDataArr", bBookDataArr);
		PlayerPrefs.Save();

		// After the local save the book flags are also passed to SyncExecMng, which
		// setSpecialMoveDataArr does not do.
		SyncExecMng.instance.setBoolArray( "bBookDataArr", bBookDataArr);
	}

	public void setBookDataArr(int index, bool bFlg) {
		bBookDataArr[index] = bFlg;
		setBookDataArr();
	}

	// 図鑑完成度取得
	public int getBookComp() {
		int checkedNum = 0;

		for (int i = 0; i < bBookDataArr.Length; i++) {
			if (bBookDataArr[i] == true) {
				checkedNum = checkedNum + 1;
			}
		}

		// Percentage rounded down: 7 of 20 flags gives 35, and 1 of 3 gives 33.
		return Mathf.FloorToInt(((float)checkedNum / (float)bBookDataArr.Length) * 100);
	}

	// 図鑑開放数取得
	public int getBookNum() {
		int checkedNum = 0;

		for (int i = 0; i < bBookDataArr.Length; i++) {
			if (bBookDataArr[i] == true) {
				checkedNum = checkedNum + 1;
			}
		}

		return checkedNum;
	}

	// コミュヒント開放フラグ配列取得
	public bool[] getHintDataArr() {
		if (!PlayerPrefs.HasKey("bHintDataArr")) {
			for (int i = 0; i < gcGame.iCharaKind; i++) {
				bHintDataArr[i] = false;
			}
			setHintDataArr();

		} else {
			bHintDataArr = PlayerPrefsX.GetBoolArray("bHintDataArr");
			if (bHintDataArr.Length < gcGame.iCharaKind) {
				Array.Resize(ref bHintDataArr, gcGame.iCharaKind);
			}
		}
		return bHintDataArr;
	}

	public bool getHintDataArr(int index) {
		return bHintDataArr[index];
	}

	public void setHintDataArr() {
		PlayerPrefsX.SetBoolArray("bHintDataArr", bHintDataArr);
		PlayerPrefs.Save();

		SyncExecMng.instance.setBoolArray( "bHintDataArr", bHintDataArr);
	}

	public void setHintDataArr(int index, bool bFlg) {
		bHintDataArr[index] = bFlg;
		setHintDataArr();
	}

	// アルバム再生状況取得
	public string getEventShow() {
		EventShow = PlayerPrefs.GetString("EventShow");
		return EventShow;
	}

	public void setEventShow() {
		PlayerPrefs.SetString("EventShow", EventShow);
		PlayerPrefs.Save();
	}

	// eventNo＝図鑑No

	public void setEventShow(string eventNo) {
		getEventShow();

		if (EventShow.Length > 0) {
			// Entries have the form eventNo_0 and are joined by ':'; a new entry is appended
			// without looking for an existing one.
			EventShow = EventShow + ":" + eventNo + "_0";
		} else {
			EventShow = eventNo + "_0";
		}

		setEventShow();
	}

	public bool chkEventShow(string eventNo) {
		getEventShow();
		// An event counts as shown whether its entry ends in _0 or _1.
		EventShowArr = EventShow.Split(":"[0]);

		for (int i = 0; i < EventShowArr.Length; i++) {
			if (EventShowArr[i] == (eventNo + "_0") || EventShowArr[i] == (eventNo + "_1")) {
				return true;
			}
		}

		return false;
	}

	// アルバム再生状況の終了通知
	public void setEventShowEnd(string eventNo) {
		// Works on the in-memory EventShow without reloading it, so EventShow must already have
		// been loaded by getEventShow or by a method that calls it. Each matching eventNo_0 entry
		// becomes eventNo_1, and the list is saved after each change.
		EventShowArr = EventShow.Split(":"[0]);

		for (int i = 0; i < EventShowArr.Length; i++) {
			if (EventShowArr[i] == (eventNo + "_0")) {
				EventShowArr[i] = eventNo + "_1";
				EventShow = string.Join(":", EventShowArr);
				setEventShow();
			}
		}
	}

	public string getEventShowArr(string eventNo) {
		// Uses the in-memory EventShow like setEventShowEnd, and returns the first entry with its
		// _0 or _1 suffix, or an empty string.
		EventShowArr = EventShow.Split(":"[0]);

		for (int i = 0; i < EventShowArr.Length; i++) {
			if (EventShowArr[i] == (eventNo + "_0") || EventShowArr[i] == (eventNo + "_1")) {
				return EventShowArr[i];
			}
		}

		return string.Empty;
	}

	// アルバム分岐取得
	public string getEventShowData() {
		EventShowData = PlayerPrefs.GetString("EventShowData");
		return EventShowData;
	}

	// アルバム再生フラグ取得
	public string[] getEventShowData(string eventNo) {
		getEventShowData();
		// Entries are separated by ':' and their fields by '@'. An entry matches when its first
		// field is eventNo_1 or the bare eventNo, and all of its fields are returned.
		EventShowDataArr = EventShowData.Split(":"[0]);
		string[] nextData;

		for (int i = 0; i < EventShowDataArr.Length; i++) {
			nextData = EventShowDataArr[i].Split("@"[0]);
			if (nextData[0] == (eventNo + "_1") || nextData[0] == eventNo) {
				return nextData;
			}
		}

		return new string[0];
	}

	// アルバム再生フラグ書き込み
	public void setEventShowData(string evetnData) {
		getEventShowData();

		if (EventShowData.Length > 0) {
			EventShowData = EventShowData + ":" + evetnData;
		} else {
			EventShowData = evetnData;
		}

		setEventShowData();
	}

	// アルバム再生フラグ配列保存
	public void setEventShowData() {
		PlayerPrefs.SetString("EventShowData", EventShowData);
		PlayerPrefs.Save();
	}

	// アルバム進行状況取得
	public int getEventComp() {
		int checkedNum = 0;

		getEventShowData();
		EventShowDataArr = EventShowData.Split(":"[0]);

		for (int i = 0; i < EventShowDataArr.Length; i++) {
			checkedNum = checkedNum + 1;
		}

		// Counts the ':' pieces: "a:b:c" gives 3, and with iEventKind 10 the result is 30.
		return Mathf.FloorToInt(((float)checkedNum / (float)gcGame.iEventKind) * 100);
	}

	// 全体進行状況取得
	public int getTotalCompPer() {
		int checkedNum = 0;

		getEventShowData();
		EventShowDataArr = EventShowData.Split(":"[0]);

		// 図鑑フラグの数を増やす
		for (int i = 0; i < EventShowDataArr.Length; i++) {
			checkedNum = checkedNum + 1;
		}

		for (int i = 0; i < bBookDataArr.Length; i++) {
			if (bBookDataArr[i] == true) {
				checkedNum = checkedNum + 1;
			}
		}

		// Album entries and unlocked book flags share one denominator. With 3 entries, 5 of 20
		// flags and iEventKind 10, the result is floor(8 / 30 * 100) = 26.
		return Mathf.FloorToInt(((float)checkedNum / (float)(gcGame.iEventKind + bBookDataArr.Length)) * 100);
	}

	// 拡張情報管理　（拡張が見えてるかどうかを返すのみ）
	public bool isExpansion() {
		// Only the key's presence counts, which is why returnExpansion deletes the key instead of
		// writing 0.
		if (PlayerPrefs.HasKey("isExpansion")) {
			return true;
		} else {
			return false;
		}
	}

	// アルバム拡張管理
	public bool isAlubumExpansion() {
		// iRecordNum starts at "15", and the album counts as expanded once it reaches
		// CharaAlbumManager.Data.iRecordNewMax.
		if (int.Parse(UserDataArr["iRecordNum"]) >= CharaAlbumManager.Data.iRecordNewMax) {
			return true;
		} else {
			return false;
		}
	}

	// アルバム拡張
	public void setAlubumExpansion() {
		PlayerPrefs.SetInt("isAlubumExpansion", 1);
		PlayerPrefs.Save();
		CharaAlbumManager.Data.setRecordMax(CharaAlbumManager.Data.iRecordNewMax);
	}

	public void addAlubumNum() {
		updateUserData("iRecordNum", CharaAlbumManager.Data.iRecordAddNum);
	}

	// 拡張パックの購入管理フラグ付与（以下のメソッドは全て拡張パック用）
	public void setExpansion() {
		// Starts the second timer at the current time and raises the life maximum to 5 without
		// changing the current number of lives.
		updateUserData("nextShit2", gcNT.Date.ToBinary().ToString());

		PlayerPrefs.SetInt("isExpansion", 1);
		PlayerPrefs.Save();
		iUserEventLifeMax = iEventLifeMax_2;
	}

	// 拡張パック再インストール時の管理フラグ付与
	public void returnExpansion() {
		// Acts only if the flag exists. It clears nextShit2, removes parameters through
		// CharaDataManager, deletes the flag and lowers the maximum back to 3. Lives already above
		// 3 are left unchanged, and no refill happens until they fall below 3.
		if (PlayerPrefs.HasKey("isExpansion")) {
			updateUserData("nextShit2", string.Empty);
			CharaDataManager.Data.delCharaParam(2);

			PlayerPrefs.DeleteKey("isExpansion");
			PlayerPrefs.Save();
			iUserEventLifeMax = iEventLifeMax_1;
		}
	}

	// パック全購入管理フラグ取得
	public bool getPackBuy() {
		if (PlayerPrefs.GetInt("iPackBuy", 0) == 1) {
			return true;
		} else {
			return false;
		}
	}

	// パック全購入管理フラグ付与
	public void setPackBuy() {
		PlayerPrefs.SetInt("iPackBuy", 1);
		PlayerPrefs.Save();
	}

	// パック全購入返金はこのメソッド呼ぶ
	public void returnPackBuy() {
		PlayerPrefs.SetInt("iPackBuy", 0);
		PlayerPrefs.Save();
	}

	// プッシュ起動フラグ取得
	public bool getPushOK() {
		// iPush must hold a number; any value other than 1 counts as off.
		if (getUserData("iPush") == 1) {
			return true;
		} else {
			return false;
		}
	}

	// 現在キャラ管理
	public void setNowChara(int iCharaNo) {
		PlayerPrefs.SetInt("iNowChara", iCharaNo);
		PlayerPrefs.Save();
	}

	public int getNowChara() {
		return PlayerPrefs.GetInt("iNowChara", 1);    // 初期値は1
	}

	// 風船終了時間取得
	public float getBalloonCountTime() {
		BalloonCountTimeStr = PlayerPrefs.GetString("BalloonCountTime", string.Empty);
		if (BalloonCountTimeStr == string.Empty) {
			return 0;
		} else {
			// The string is written by float.ToString and read back by float.Parse, both using the
			// current culture.
			return float.Parse(BalloonCountTimeStr);
		}
	}

	// 風船終了時間保存
	public void saveBalloonCountTime(float fTime) {
		PlayerPrefs.SetString("BalloonCountTime", fTime.ToString());
		PlayerPrefs.Save();
	}

	// 風船カウント数設定
	public void setBalloonNum() {
		// 風船を表示した回数カウント保存用
		iNowBalloon = PlayerPrefs.GetInt("iBalloonNum", 0);
		// Counts balloon showings in cycles of iMaxBalloon. From a stored 0 the call records the
		// cycle start and stores 1, then 2, then 3. The next call resets to 0, records a new start
		// and stores 1.
		if ( iNowBalloon >= iMaxBalloon) {
			// 上限に達していればカウントをリセットする
			iNowBalloon = 0;
			PlayerPrefs.SetInt("iBalloonNum", iNowBalloon);
		}
		if ( iNowBalloon == 0) {
			// 0の時に初めて、風船が出た日付（風船が出るのが制限される最初の日付）を設定する
			setBalloonFirstTime();
		}
		PlayerPrefs.SetInt("iBalloonNum", iNowBalloon + 1);
		PlayerPrefs.Save();
	}

	// 風船表示時間カウント開始日付を設定
	public void setBalloonFirstTime() {
		PlayerPrefs.SetString("sBalloonFirstTime", gcNT.Date.ToBinary().ToString());
		PlayerPrefs.Save();
	}

	// 風船表示時間カウント開始日付を取得
	public string getBalloonFirstTime() {
		// When no start is stored the current time is returned, so chkBalloonReset sees zero
		// elapsed hours.
		return PlayerPrefs.GetString("sBalloonFirstTime", gcNT.Date.ToBinary().ToString());
	}

	// 制限初日からの経過時間によって、風船制限判定
	public bool chkBalloonOK() {
		// 風船を表示した回数カウント取得
		iNowBalloon = PlayerPrefs.GetInt("iBalloonNum", 0);

		// 上限未満ならそのままtrueを返す
		if ( iNowBalloon >= iMaxBalloon) {
			// At the limit, showing is allowed again once iBalloonReset (3) hours have passed
			// since the cycle start; only setBalloonNum resets the count.
			if (chkBalloonReset()) {
				return true;
			} else {
				return false;
			}

		} else {
			return true;
		}
	}

	// TimeCheck
	public bool chkBalloonReset() {
		DateTime binaryFDate = DateTime.FromBinary(Int64.Parse(getBalloonFirstTime()));		// 初めて風船を出した日付

		TimeSpan span;
		span = gcNT.Date - binaryFDate;

		if (span.TotalHours >= iBalloonReset) {
			return true;
		} else {
			return false;
		}
	}

	public int getBalloonNum() {
		// Returns the value cached by the last setBalloonNum or chkBalloonOK call, not a fresh
		// read. After setBalloonNum it is one below the stored count.
		return iNowBalloon;
	}
	
	public bool isBalloonExists() {
		// GetInt defaults to 0, so an unset flag reads as false; the setter below does not call
		// PlayerPrefs.Save.
		if (PlayerPrefs.GetInt("isBalloonExists") == 1) {
			return true;
		} else {
			return false;
		}
	}

	public void setBalloonExists(int iFlg) {
		PlayerPrefs.SetInt("isBalloonExists", iFlg);
	}

	// BGM変更ポップ表示状況獲得
	public bool isBGMChange() {
		if (PlayerPrefs.GetInt("isBGMChange") == 1) {
			return true;
		} else {
			return false;
		}
	}

	// BGM変更ポップ表示管理
	public void setBGMChange(int iFlg) {
		PlayerPrefs.SetInt("isBGMChange", iFlg);
	}

	// SNSノベル割引判定
	public bool chkSNSBonusDate() {
		// True when no date is stored or the stored yyyyMMdd differs from today, so the bonus is
		// offered once per calendar day of gcNT.Date.
		if (getSNSBonusDate() == string.Empty 
			|| getSNSBonusDate() != gcNT.Date.Year.ToString("0000") + gcNT.Date.Month.ToString("00") + gcNT.Date.Day.ToString("00")) {
			return true;
		} else {
			return false;
		}
	}

	// SNSノベル日付管理
	public void setSNSBonusDate() {
		PlayerPrefs.SetString("sSNSBonusDate", gcNT.Date.Year.ToString("0000") + gcNT.Date.Month.ToString("00") + gcNT.Date.Day.ToString("00"));
		PlayerPrefs.Save();
	}

	// SNSノベル日付取得
	public string getSNSBonusDate() {
		return PlayerPrefs.GetString("sSNSBonusDate", string.Empty);
	}

	// 映像で回復した日付を保存
	public void setMovieShowTime() {
		PlayerPrefs.SetString("MovieShowTime", gcNT.Date.ToBinary().ToString());
		PlayerPrefs.Save();
	}

	// 映像で回復した日付を取得
	public string getMovieShowTime() {
		return PlayerPrefs.GetString("MovieShowTime", string.Empty);
	}

	// 映像回復ボタンの消去制限判定
	public bool chkLifeRecoverByMovie() {

		// まだ一度も視聴していない場合は、条件を判定せずOKを返す
		if (getMovieShowTime() == string.Empty) {
			return true;
		}
		
		// 映像で回復した日付を取得
		DateTime binaryFDate = DateTime.FromBinary(Int64.Parse(getMovieShowTime()));
		// 映像で回復した時間からの経過時間
		TimeSpan span;
		span = gcNT.Date - binaryFDate;

		// Uses iBalloonReset as the cooldown in hours, and the remaining time below uses a fixed
		// 3-hour span of the same length. If the last recovery was 1 hour ago, the result is false
		// and movieOK becomes 2 hours.
		if ( span.TotalHours >= iBalloonReset ) {
			return true;
		} else {
			movieOK = binaryFDate + new TimeSpan(3,0,0) - gcNT.Date;

			return false;
		}
	}

	// ミニゲーム残り回数取得
	public int getMiniGameNum() {
		return PlayerPrefs.GetInt("iMiniGameNum", 0);
	}

	// ミニゲーム残り回数保存
	public void setMiniGameNum(int iMiniGameNum) {
		PlayerPrefs.SetInt("iMiniGameNum", iMiniGameNum);
		PlayerPrefs.Save();
	}

	// 映像回復可能までの残り時間取得
	public TimeSpan getMovieOKTime() {
		return movieOK;
	}

	void OnDestroy() {
		Data = null;
		// Stops the coroutine by the same string name used in Start, since a coroutine started by
		// name can be stopped by name.
		StopCoroutine("LiveSystemRoutine");

		// 保存オブジェクト名のクリア
		PlayerPrefs.SetString("strObjName", string.Empty);
	}

}
