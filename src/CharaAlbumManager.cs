/*
 * Keeps character album records in PlayerPrefs under the keys CharaAlbum1, CharaAlbum2 and so on,
 * each stored as one string of key/value pairs. CharaAlbumArr is the single working copy:
 * getCharaAlbum loads a slot into it, the update methods change it, and setCharaAlbum writes it
 * back. The static Data points at the live instance from Awake until OnDestroy. Start waits for
 * user data and then sets iRecordMax, which bounds the slot scans in getAlbumNum, isMax and
 * getAlbumIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;


public class CharaAlbumManager : MonoBehaviour
{
	public class CharaAlbum
	{
		public string				charaNo;
		public string				recordMsg;
		public string				Name;
		public string				Gender;
		public string				iPhotoNo;

		public Dictionary<string, string> paramerters = new Dictionary<string, string>();

		/// <summary>
		/// Reading a missing key gives an empty string instead of throwing; writing adds the key if
		/// needed and then sets it.
		/// </summary>
		public string this[string index]
		{
			get
			{
				if (paramerters.ContainsKey(index))
					return paramerters[index];
				return string.Empty;
			}
			set
			{
				if (!paramerters.ContainsKey(index))
					paramerters.Add(index, string.Empty);
				paramerters[index] = value;
			}
		}
	}


	// ------------------------------------------------------------------
	// public

	public static	CharaAlbumManager	Data;
	public	CharaAlbum	CharaAlbumArr;

	// ------------------------------------------------------------------
	//private

	GameMainManager gcGame;

	//NtpTimeManagerのインスタンス変数
	NtpTimeManager	gcNT;

	// ------------------------------------------------------------------
	
	[System.NonSerialized]
	public int iRecordMax = 15;			//保存できる最大数
	//拡張後の保存できる数
	[System.NonSerialized]
	public int iRecordNewMax = 50;
	[System.NonSerialized]
	public int iRecordAddNum = 5;
	
	// ------------------------------------------------------------------
	// method
	void Awake()
	{
		Data	= this;

		//NtpTimeManagerのインスタンスを取得
		gcNT = GetComponent<NtpTimeManager>();
		//GameMainManager
		gcGame = GetComponent<GameMainManager>();
	}

	IEnumerator Start ()
	{
		// Yields one frame at a time until UserDataManager has its data, because the record limit
		// set below comes from it.
		while(UserDataManager.Data.UserDataArr==null)
			yield return 0;

		//拡張していたら
		if(UserDataManager.Data.isAlubumExpansion()){
			//アルバム数を変更
			iRecordMax = iRecordNewMax;
		}else{
			//ユーザーデータ取得
			iRecordMax = UserDataManager.Data.getUserData("iRecordNum");
		}
	}

	//アルバム数を変更
	public void setRecordMax(int iNewMax){
		iRecordMax = iNewMax;
	}

	//引数に渡した番号に子アルバムデータがあるか
	public bool isSaved(int iRecordNo)
	{
		if (PlayerPrefs.HasKey("CharaAlbum" + iRecordNo))
			return true;
		return false;
	}

	//アルバムが最大数あるか
	public bool isMax()
	{
		if(getAlbumNum() >= iRecordMax)
			return true;

		return false;
	}

	//アルバム作成数取得
	public int getAlbumNum()
	{
		int iAlbum = 0;
		// Counts only slots 1 to iRecordMax. A record saved at slot 20 is not counted once
		// setRecordMax has lowered the limit to 15.
		for (int i=1; i<=iRecordMax; i++) {
			//アルバムデータが存在したら加算
			if (PlayerPrefs.GetString("CharaAlbum" + i.ToString ()).Length > 0)
				iAlbum++;
		}
		
		return iAlbum;
	}
	
	//次に作成する番号
	public int getAlbumIndex()
	{
		for (int i=1; i<=iRecordMax; i++) {
			//アルバムデータが存在しなかったら
			if (PlayerPrefs.GetString("CharaAlbum" + i.ToString ()).Length == 0){
				return i;
			}
		}
		
		return 9999;
	}

	//アルバムを記録する
	public void setCharaAlbum(int iRecordNo )
	{
		// Saves the pairs as "key$value" joined by ';', for example "Name$Ann;Gender$F". A key
		// that contains ';' or '$', or a value with a '$' after a ';', will not read back the same
		// way.
		string data = string.Join(";", CharaAlbumArr.paramerters.Select(p => {
			return string.Format("{0}${1}", p.Key, p.Value.ToString()); }).ToArray());

		//ゲームに反映
		PlayerPrefs.SetString("CharaAlbum" + iRecordNo.ToString(),data);
		
		//内部データを保存
		PlayerPrefs.Save();
	}

	//アルバムデータ取得
	public CharaAlbum getCharaAlbum(int iRecordNo)
	{
		// Starts from a new object each time, so keys from a previously loaded record do not carry
		// over.
		CharaAlbumArr = new CharaAlbum();
		
		string data = PlayerPrefs.GetString("CharaAlbum"+iRecordNo);
		
		if(data.Length>0){
			// Splits the saved string back into pairs at the first '$'. A part with no '$' is
			// joined back onto the previous value with ';', and a later duplicate key wins.
			string lastKey = null;
			foreach (string s in data.Split(';')) {
				int iSep = s.IndexOf('$');
				if (iSep < 0) {
					if (lastKey != null)
						CharaAlbumArr.paramerters[lastKey] += ";" + s;
					continue;
				}
				lastKey = s.Substring(0, iSep);
				CharaAlbumArr.paramerters[lastKey] = s.Substring(iSep + 1);
			}
		}
		return CharaAlbumArr;
	}

	//アルバム記録数更新
	public void updateCharaAlbum(int iRecordNo,string key, int iUpdateNum){
		// Only a slot with no saved data resets CharaAlbumArr; otherwise the update works on
		// whichever record was last loaded into it.
		if (PlayerPrefs.GetString("CharaAlbum" + iRecordNo.ToString ()).Length == 0)
		{
			CharaAlbumArr = new CharaAlbum();
		}

		int iNum;
		// A missing or non-numeric value parses to 0, so an absent key updated by 3 is saved as 3.
		int.TryParse(CharaAlbumArr[key], out iNum);
		CharaAlbumArr[key] = (iNum + iUpdateNum).ToString();
		setCharaAlbum(iRecordNo);
	}

	//アルバム記録更新
	public void updateCharaAlbum(int iRecordNo,string key, string UpdateData){

		if (PlayerPrefs.GetString("CharaAlbum" + iRecordNo.ToString ()).Length == 0)
		{
			CharaAlbumArr = new CharaAlbum();
		}
		
		CharaAlbumArr[key] = UpdateData;

		setCharaAlbum(iRecordNo);
	}
	
	//アルバム記録更新
	public void updateCharaAlbumMulti(int iRecordNo,string[] key, string[] strParam)
	{
		
		if (PlayerPrefs.GetString("CharaAlbum" + iRecordNo.ToString ()).Length == 0)
		{
			CharaAlbumArr = new CharaAlbum();
		}

		// key and strParam are paired by index, so strParam needs at least as many entries as key.
		for (int i = 0; i < key.Length; i++) {
			CharaAlbumArr[key[i]] = strParam[i];
		}

		setCharaAlbum(iRecordNo);
		// Reloads the slot so that CharaAlbumArr matches the saved string as it reads back.
		getCharaAlbum(iRecordNo);
	}
	
	//引数に渡した記録データを上書き
	public void overwriteAlbum(int iBeforeNo, int iAfterNo,bool bSave=false){
		
		// Copies the record of iAfterNo into iBeforeNo and leaves iAfterNo in place; without
		// bSave, the change reaches disk only at a later PlayerPrefs save.
		PlayerPrefs.SetString("CharaAlbum" + iBeforeNo.ToString(),
		                      PlayerPrefs.GetString("CharaAlbum" + iAfterNo.ToString()));
		
		if (bSave) PlayerPrefs.Save();//内部データを保存
	}

	//アルバムデータ取得
	public string[] getAlbumString(int iRecordNo)
	{
		string[] data = new string[0];
		
		// An absent or empty slot gives an empty array. Otherwise the result has five entries in
		// the order charaNo, recordMsg, Name, Gender, iPhotoNo, with an empty string for any key
		// the record lacks.
		if(!PlayerPrefs.HasKey("CharaAlbum"+iRecordNo) ||
		   PlayerPrefs.GetString("CharaAlbum"+iRecordNo) == string.Empty)
			return data;

		data = new string[5];

		getCharaAlbum(iRecordNo);
		data[0]	= CharaAlbumArr["charaNo"];
		data[1]	= CharaAlbumArr["recordMsg"];

		data[2]	= CharaAlbumArr["Name"];

		data[3]	= CharaAlbumArr["Gender"];
		data[4]	= CharaAlbumArr["iPhotoNo"];

		return data;
	}

		
	//アルバムデータの一つを取得
	public int getCharaAlbum(int iRecordNo ,string key)
	{
		// Reads CharaAlbumArr, not PlayerPrefs, so the value comes from the record last loaded. If
		// this slot is empty, the record is reset and the result is 0.
		if (PlayerPrefs.GetString("CharaAlbum" + iRecordNo.ToString ()).Length == 0)
			CharaAlbumArr = new CharaAlbum();

		int iNum;
		int.TryParse(CharaAlbumArr[key], out iNum);
		return iNum;
	}
	
	//アルバムデータの一つを取得
	public string getCharaAlbumString(int iRecordNo ,string key)
	{
		if (PlayerPrefs.GetString("CharaAlbum" + iRecordNo.ToString ()).Length == 0)
			CharaAlbumArr = new CharaAlbum();

		return CharaAlbumArr[key];
	}
	
	//引数に渡した記録データを削除
	public void delCharaAlbum(int iRecordNo){

		//同期管理に送る
		SyncExecMng.instance.deleteData("CharaAlbum" + iRecordNo.ToString ());

		//ゲームに反映
		PlayerPrefs.DeleteKey("CharaAlbum" + iRecordNo.ToString());
		
		PlayerPrefs.Save();
	}
	// ------------------------------------------------------------------
	
	private void OnDestroy()
	{
		Data = null;
	}

}
