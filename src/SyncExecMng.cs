/*
 * Keeps the game's save in a Cognito Sync dataset and moves it to another device through a short
 * ID and a password. Awake builds the credentials, adds the stored short ID as a login when this
 * device has one, and opens both datasets. registData puts the ID, the password and every synced
 * PlayerPrefs value, then syncs both datasets. loadData logs in with new credentials under the
 * entered ID and checks the stored ID and password. It copies the data into PlayerPrefs and only
 * then switches its own credentials and datasets over. SyncWait turns each sync into an error
 * code, which callers read afterwards through getErrCode and the success flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.CognitoSync.SyncManager;

/// <summary>
/// セーブデータの同期管理。セーブデータ（呼び出し側から渡された値とPlayerPrefsの値）を Cognito Sync の
/// データセット "GameData" に置き、短いIDとパスワード（データセット "Inheriting"）で別の端末へ引き継ぐ。
/// The short ID is also a Cognito login, so another device that enters it reaches the same identity and
/// its datasets. Error codes match InheritingManager.getErrMsg.
/// </summary>
public class SyncExecMng : MonoBehaviour {

	/// <summary>
	/// Holds one instance, as in PurchaseM: Awake destroys any later copy.
	/// </summary>
	private static SyncExecMng _instance;

	/// <summary>
	/// シーンに無ければ初回アクセス時に DontDestroyOnLoad のオブジェクトごと作る。
	/// </summary>
	public static SyncExecMng instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject("SyncExecMng");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<SyncExecMng>();
			}
			return _instance;
		}
	}

	private const string strIdentityPoolId = "ap-northeast-1:SyncExecMng";
	private const string strLoginProvider = "login.syncexecmng";
	private const string strIDDataset = "Inheriting";		// ID・パスワード
	private const string strDataDataset = "GameData";		// セーブデータ
	private const string strShortIDKey = "SyncShortID";		// この端末が使うID（PlayerPrefs）
	private const string strTryDateKey = "sInheritingDate";
	private const string strTryCountKey = "iInheritingCount";
	private const string strVersionKey = "version";
	private const string strOSKey = "OldOS";
	/// <summary>
	/// A day is the yyyyMMdd date of the dtNow passed to loadData, not the device clock.
	/// </summary>
	private const int iTryMax = 5;				// 1日の引き継ぎ入力最大回数
	private const float fTimeOut = 10f;			// 通信タイムアウト（秒）
	/// <summary>
	/// getSyncKeys adds CharaAlbum1 to CharaAlbum50 to the synced keys.
	/// </summary>
	private const int iAlbumMax = 50;			// CharaAlbumManager.iRecordNewMax と同じ

	// 同期するPlayerPrefsのキー（型ごと）
	private readonly string[] strStringKeys = {
		"userData", "MiniGameData", "charaParam_1", "charaParam_2",
		"sinteriorParam_1", "sinteriorParam_2", "sinteriorParamHave", "EventShowData", "EventShow"
	};
	/// <summary>
	/// These lists decide how each key is read and written. A synced key in none of them, such as
	/// the CharaAlbum keys, is handled as a string.
	/// </summary>
	private readonly string[] strIntKeys = { "isExpansion", "isAlubumExpansion", "iPackBuy", "iNowChara", "AdsViewFlg" };
	private readonly string[] strBoolArrayKeys = { "bBookDataArr", "bHintDataArr", "bSpecialMoveDataArr" };

	private RegionEndpoint region = RegionEndpoint.APNortheast1;
	private CognitoAWSCredentials credentials;
	private CognitoSyncManager syncManager;
	private Dataset dsID;
	private Dataset dsData;

	/// <summary>
	/// The result fields are reset only when their coroutine starts, so read them after it ends.
	/// </summary>
	private int iErrCode;
	private bool bSaveSuccess;
	private bool bLoadSuccess;
	private bool bSimpleLoad;

	// loadData で書き換える前のPlayerPrefs（null は無かったキー）
	private Dictionary<string, object> dctBackup = new Dictionary<string, object>();

	void Awake() {
		if (_instance != null && _instance != this) {
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);

		// 引継ぎ済みの端末はそのIDでログインする
		credentials = new CognitoAWSCredentials(strIdentityPoolId, region);
		// With the empty default, this device has no ID yet and no login is added.
		string strID = PlayerPrefs.GetString(strShortIDKey, string.Empty);
		if (strID.Length > 0) {
			credentials.AddLogin(strLoginProvider, strID);
		}
		syncManager = new CognitoSyncManager(credentials, region);
		// Get and Put work on the local copy of a dataset. Nothing reaches the server until
		// SynchronizeAsync runs, which SyncWait starts.
		dsID = syncManager.OpenOrCreateDataset(strIDDataset);
		dsData = syncManager.OpenOrCreateDataset(strDataDataset);
	}

	//----------------------------------
	// ID・パスワード
	//----------------------------------
	public bool haveID() {
		return getShortID().Length > 0;
	}

	public string getShortID() {
		// A missing key gives null, which maps to empty. haveID is then false before any
		// registration and after deleteData.
		return dsID.Get("ID") ?? string.Empty;
	}

	public string getPasswd() {
		return dsID.Get("Passwd") ?? string.Empty;
	}

	public int getErrCode() {
		return iErrCode;
	}

	public bool getSaveSuccess() {
		return bSaveSuccess;
	}

	public bool getLoadSuccess() {
		return bLoadSuccess;
	}

	public bool getSimpleLoad() {
		return bSimpleLoad;
	}

	/// <summary>
	/// パスワードを登録する。IDが無ければ新しく発行し、今のセーブデータを全て送る。
	/// Codes: 3 length, 5 not half-width alphanumeric, 4 confirmation differs, 1 / 70 sync failed.
	/// </summary>
	public IEnumerator registData(string strPasswd, string strPasswdConfirm) {
		iErrCode = 0;
		bSaveSuccess = false;
		// Checks run in order. "abc12" (5 chars) gives 3, "a-b" also gives 3 before the pattern
		// check, and "abc-123" gives 5.
		if (strPasswd.Length < 6 || strPasswd.Length > 10) {
			iErrCode = 3;
			yield break;
		}
		if (!Regex.IsMatch(strPasswd, "^[0-9A-Za-z]+$")) {
			iErrCode = 5;
			yield break;
		}
		if (strPasswd != strPasswdConfirm) {
			iErrCode = 4;
			yield break;
		}

		// 既にIDがあればそのまま使い、パスワードだけ変える
		string strID = haveID() ? getShortID() : Guid.NewGuid().ToString("N").Substring(0, 10).ToUpperInvariant();
		credentials.AddLogin(strLoginProvider, strID);
		// Called so the identity is resolved with the new login before the datasets sync; the
		// returned ID is not kept.
		credentials.GetIdentityId();

		dsID.Put("ID", strID);
		dsID.Put("Passwd", strPasswd);
		// Also bumps "version" and records the OS name.
		putAllData();

		// The ID dataset syncs first; if it fails, the data dataset is not synced. The ID and
		// password stay put in the local dataset, so a retry reuses the same ID.
		SyncWait swID = new SyncWait(dsID);
		yield return swID;
		if (swID.iErrCode != 0) {
			iErrCode = swID.iErrCode;
			yield break;
		}
		SyncWait swData = new SyncWait(dsData);
		yield return swData;
		if (swData.iErrCode != 0) {
			iErrCode = swData.iErrCode;
			yield break;
		}
		// Saved only after both syncs succeed; Awake reads it on the next launch to log in with
		// this ID.
		PlayerPrefs.SetString(strShortIDKey, strID);
		PlayerPrefs.Save();
		bSaveSuccess = true;
	}

	/// <summary>
	/// IDとパスワードでデータを引き継ぎ、PlayerPrefsへ書き込む。以後この端末はそのIDのデータと同期する。
	/// Codes: 20 empty input, 80 too many tries today, 60 unknown ID, 2 wrong password, 21 no data,
	/// 1 / 70 sync failed. PlayerPrefs are only written on success; rollBackData undoes them.
	/// </summary>
	public IEnumerator loadData(string strID, string strPasswd, DateTime dtNow) {
		iErrCode = 0;
		bLoadSuccess = false;
		dctBackup.Clear();
		// Empty input is rejected before countTry, so it does not use up a try.
		if (strID.Length == 0 || strPasswd.Length == 0) {
			iErrCode = 20;
			yield break;
		}
		// The try is counted before any network call, so an unknown ID or a wrong password still
		// uses one.
		if (!countTry(dtNow)) {
			iErrCode = 80;
			yield break;
		}

		// Separate credentials and a separate sync manager leave this device's own datasets
		// untouched until every check passes.
		CognitoAWSCredentials loginCredentials = new CognitoAWSCredentials(strIdentityPoolId, region);
		loginCredentials.AddLogin(strLoginProvider, strID);
		CognitoSyncManager loginSyncManager = new CognitoSyncManager(loginCredentials, region);
		Dataset dsLoginID = loginSyncManager.OpenOrCreateDataset(strIDDataset);
		SyncWait swID = new SyncWait(dsLoginID);
		yield return swID;
		if (swID.iErrCode != 0) {
			iErrCode = swID.iErrCode;
			yield break;
		}
		// 知らないIDのログインはこの端末自身のIDにつながるので、記録されたIDと比べる
		if (dsLoginID.Get("ID") != strID) {
			iErrCode = 60;
			yield break;
		}
		// The password must match exactly, including case.
		if (dsLoginID.Get("Passwd") != strPasswd) {
			iErrCode = 2;
			yield break;
		}

		Dataset dsLoginData = loginSyncManager.OpenOrCreateDataset(strDataDataset);
		SyncWait swData = new SyncWait(dsLoginData);
		yield return swData;
		if (swData.iErrCode != 0) {
			iErrCode = swData.iErrCode;
			yield break;
		}
		IDictionary<string, string> dctData = dsLoginData.GetAll();
		// An empty dataset gives 21, and no PlayerPrefs are changed.
		if (dctData.Count == 0) {
			iErrCode = 21;
			yield break;
		}
		// Records each old value in dctBackup before overwriting it, which rollBackData then
		// restores.
		writePrefs(dctData);

		// Switches over only here, so a failure at any earlier step leaves this device's login and
		// datasets unchanged.
		credentials = loginCredentials;
		syncManager = loginSyncManager;
		dsID = dsLoginID;
		dsData = dsLoginData;
		PlayerPrefs.SetString(strShortIDKey, strID);
		PlayerPrefs.Save();
		bLoadSuccess = true;
	}

	/// <summary>
	/// loadData で書き換えたPlayerPrefsを元に戻す。
	/// </summary>
	public void rollBackData() {
		// A null entry means the key did not exist, so it is deleted. A bool[] goes back through
		// PlayerPrefsX, a boxed int through SetInt, and anything else is a string.
		foreach (KeyValuePair<string, object> kv in dctBackup) {
			if (kv.Value == null) {
				PlayerPrefs.DeleteKey(kv.Key);
			} else if (kv.Value is bool[]) {
				PlayerPrefsX.SetBoolArray(kv.Key, (bool[])kv.Value);
			} else if (kv.Value is int) {
				PlayerPrefs.SetInt(kv.Key, (int)kv.Value);
			} else {
				PlayerPrefs.SetString(kv.Key, (string)kv.Value);
			}
		}
		PlayerPrefs.Save();
		// Cleared afterwards, so a second call restores nothing.
		dctBackup.Clear();
	}

	/// <summary>
	/// 自分のIDのデータを取り直してPlayerPrefsへ書き込む。getSimpleLoad が結果。
	/// </summary>
	public IEnumerator simpleDataLoad() {
		bSimpleLoad = false;
		// Without an ID, it returns false without contacting the server.
		if (!haveID()) {
			yield break;
		}
		SyncWait sw = new SyncWait(dsData);
		yield return sw;
		if (sw.iErrCode != 0) {
			yield break;
		}
		IDictionary<string, string> dctData = dsData.GetAll();
		if (dctData.Count == 0) {
			yield break;
		}
		// The backup is cleared only once data is found, so a failed simple load keeps the backup
		// from an earlier loadData.
		dctBackup.Clear();
		writePrefs(dctData);
		bSimpleLoad = true;
	}

	//----------------------------------
	// データ
	//----------------------------------
	public void saveData(string strKey, string strValue) {
		// Local only; the value is sent on the next sync.
		dsData.Put(strKey, strValue);
	}

	public string getDataString(string strKey, string strDefault) {
		return dsData.Get(strKey) ?? strDefault;
	}

	public void setBoolArray(string strKey, bool[] bArr) {
		// Stored as one char per element: {true, false, true} becomes "101".
		dsData.Put(strKey, boolArrayToString(bArr));
	}

	public void deleteData(string strKey) {
		dsData.Remove(strKey);
	}

	/// <summary>
	/// 全データとID・パスワードを消す。この端末はIDの無い状態に戻る。
	/// </summary>
	public void deleteData() {
		// Both datasets are cleared locally, then synced without waiting or checking the result.
		// The stored short ID is removed at once.
		foreach (string strKey in dsData.GetAll().Keys) {
			dsData.Remove(strKey);
		}
		foreach (string strKey in dsID.GetAll().Keys) {
			dsID.Remove(strKey);
		}
		dsData.SynchronizeAsync();
		dsID.SynchronizeAsync();
		PlayerPrefs.DeleteKey(strShortIDKey);
		PlayerPrefs.Save();
	}

	public void addVersion() {
		int iVersion;
		// A missing or non-numeric version parses to 0, so the first call writes "1".
		int.TryParse(dsData.Get(strVersionKey), out iVersion);
		dsData.Put(strVersionKey, (iVersion + 1).ToString());
	}

	//----------------------------------
	// 同期
	//----------------------------------
	public IEnumerator sync() {
		SyncWait sw = new SyncWait(dsData);
		yield return sw;
		if (sw.iErrCode != 0) {
			Debug.Log("sync error ::: " + sw.iErrCode);
		}
	}

	public IEnumerator goSync(string strKey, string strValue) {
		saveData(strKey, strValue);
		// Each keyed save also bumps the version before the sync.
		addVersion();
		yield return sync();
	}

	/// <summary>
	/// PlayerPrefsのセーブデータを全て送る。
	/// </summary>
	public IEnumerator goAllSync() {
		putAllData();
		yield return sync();
	}

	// PlayerPrefsの値をデータセットへ（無いキーは消す）
	private void putAllData() {
		foreach (string strKey in getSyncKeys()) {
			// A key missing from PlayerPrefs is removed from the dataset, so a local deletion
			// reaches the server on the next sync.
			if (!PlayerPrefs.HasKey(strKey)) {
				dsData.Remove(strKey);
			} else if (Array.IndexOf(strBoolArrayKeys, strKey) >= 0) {
				dsData.Put(strKey, boolArrayToString(PlayerPrefsX.GetBoolArray(strKey)));
			} else if (Array.IndexOf(strIntKeys, strKey) >= 0) {
				dsData.Put(strKey, PlayerPrefs.GetInt(strKey).ToString());
			} else {
				dsData.Put(strKey, PlayerPrefs.GetString(strKey));
			}
		}
		dsData.Put(strOSKey, getOSName());
		addVersion();
	}

	// データセットの値をPlayerPrefsへ（データに無い同期キーは消す）。書き換える前の値は dctBackup へ
	private void writePrefs(IDictionary<string, string> dctData) {
		List<string> lstSyncKeys = getSyncKeys();
		foreach (KeyValuePair<string, string> kv in dctData) {
			// Skips values that are not save keys, such as "version" and "OldOS".
			if (!lstSyncKeys.Contains(kv.Key)) {
				continue;	// 同期の版数など、セーブデータでない値
			}
			backupPrefs(kv.Key);
			if (Array.IndexOf(strBoolArrayKeys, kv.Key) >= 0) {
				PlayerPrefsX.SetBoolArray(kv.Key, stringToBoolArray(kv.Value));
			} else if (Array.IndexOf(strIntKeys, kv.Key) >= 0) {
				PlayerPrefs.SetInt(kv.Key, int.Parse(kv.Value));
			} else {
				PlayerPrefs.SetString(kv.Key, kv.Value);
			}
		}
		// Synced keys that the server data lacks are backed up, then deleted. PlayerPrefs then end
		// with exactly the server's set of save keys.
		foreach (string strKey in lstSyncKeys) {
			if (!dctData.ContainsKey(strKey) && PlayerPrefs.HasKey(strKey)) {
				backupPrefs(strKey);
				PlayerPrefs.DeleteKey(strKey);
			}
		}
		PlayerPrefs.Save();
	}

	private void backupPrefs(string strKey) {
		// The first recorded value wins, so a later backup cannot replace the value from before
		// the load.
		if (dctBackup.ContainsKey(strKey)) {
			return;
		}
		if (!PlayerPrefs.HasKey(strKey)) {
			dctBackup[strKey] = null;
		} else if (Array.IndexOf(strBoolArrayKeys, strKey) >= 0) {
			dctBackup[strKey] = PlayerPrefsX.GetBoolArray(strKey);
		} else if (Array.IndexOf(strIntKeys, strKey) >= 0) {
			dctBackup[strKey] = PlayerPrefs.GetInt(strKey);
		} else {
			dctBackup[strKey] = PlayerPrefs.GetString(strKey);
		}
	}

	private List<string> getSyncKeys() {
		// Built fresh on each call: 9 string, 5 int and 3 bool-array keys plus 50 album keys, 67
		// in all.
		List<string> list = new List<string>(strStringKeys);
		list.AddRange(strIntKeys);
		list.AddRange(strBoolArrayKeys);
		for (int i = 1; i <= iAlbumMax; i++) {
			list.Add("CharaAlbum" + i.ToString());
		}
		return list;
	}

	// 1日の入力回数を数える。上限を超えたら false
	private bool countTry(DateTime dtNow) {
		string strToday = dtNow.ToString("yyyyMMdd");
		// On a new day, the count restarts at 0.
		if (PlayerPrefs.GetString(strTryDateKey, string.Empty) != strToday) {
			PlayerPrefs.SetString(strTryDateKey, strToday);
			PlayerPrefs.SetInt(strTryCountKey, 0);
		}
		int iCount = PlayerPrefs.GetInt(strTryCountKey, 0);
		// Counts 0 to 4 pass, which gives five tries a day. At 5 the try is refused, and the count
		// does not rise.
		if (iCount >= iTryMax) {
			return false;
		}
		// Saved at once, so the attempt stays counted even if the app ends during the sync.
		PlayerPrefs.SetInt(strTryCountKey, iCount + 1);
		PlayerPrefs.Save();
		return true;
	}

	// InheritingManager と同じ名前
	private string getOSName() {
		if (Application.platform == RuntimePlatform.Android) {
			return "Android";
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return "iOS";
		} else if (Application.platform == RuntimePlatform.WindowsEditor) {
			return "Windows";
		}
		return "Other";
	}

	private string boolArrayToString(bool[] bArr) {
		StringBuilder sb = new StringBuilder(bArr.Length);
		foreach (bool b in bArr) {
			sb.Append(b ? '1' : '0');
		}
		return sb.ToString();
	}

	private bool[] stringToBoolArray(string str) {
		// Any char other than '1' reads as false. The length is kept, so "" gives an empty array.
		bool[] bArr = new bool[str.Length];
		for (int i = 0; i < str.Length; i++) {
			bArr[i] = str[i] == '1';
		}
		return bArr;
	}

	/// <summary>
	/// データセットを同期して結果を待つ。iErrCode: 0 成功、70 同期失敗（つながらない）、1 タイムアウト。
	/// </summary>
	private class SyncWait : CustomYieldInstruction {
		/// <summary>
		/// Starts at 1, so a timeout, where neither callback fires, leaves 1.
		/// </summary>
		public int iErrCode = 1;
		private Dataset ds;
		private bool bDone;
		private float fLimit;

		public SyncWait(Dataset ds) {
			this.ds = ds;
			// realtimeSinceStartup ignores timeScale, so a paused game does not stretch the limit.
			fLimit = Time.realtimeSinceStartup + fTimeOut;
			ds.OnSyncSuccess += onSuccess;
			ds.OnSyncFailure += onFailure;
			// The handlers are attached before the sync starts, so a callback that comes at once
			// is not missed.
			ds.SynchronizeAsync();
		}

		public override bool keepWaiting {
			get {
				// Unity polls keepWaiting each frame. Once the sync is done or the time is up, the
				// handlers are removed, so a late callback no longer changes iErrCode.
				if (!bDone && Time.realtimeSinceStartup < fLimit) {
					return true;
				}
				ds.OnSyncSuccess -= onSuccess;
				ds.OnSyncFailure -= onFailure;
				return false;
			}
		}

		private void onSuccess(object sender, SyncSuccessEventArgs e) {
			bDone = true;
			iErrCode = 0;
		}

		private void onFailure(object sender, SyncFailureEventArgs e) {
			bDone = true;
			iErrCode = 70;
			Debug.Log("sync failure ::: " + e.Exception.Message);
		}
	}
}
