/*
 * Keeps the current character's stats as string key/value pairs and stores each character slot in
 * PlayerPrefs under "charaParam_" plus the slot number. Start waits for user data and seeds slot 1
 * before the tutorial ends. It then loads the current character into charaParamData, drops empty
 * records and, in the main scene, schedules the fullness, mood and stress checks. Those checks
 * compare the NTP clock with stored binary timestamps and lower fullness and mood by elapsed hours
 * minus a nightly exclusion window. Stress is raised from the times those values reached zero.
 * Every update method reloads the slot from PlayerPrefs, edits one key and saves, so each call
 * replaces charaParamData. Switch tables map the character "No" code to screen positions, food
 * prefix and footer layout.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;

public class CharaDataManager : MonoBehaviour {
	public enum CHARACTER { TORIKO = 10 }	//立ち絵アニメのフレームレート
	/// <summary>
	/// Minimum whole hours since moDec before chkMoodDecrease lowers mood; iManpukuDesreseTime
	/// plays the same role for fullness and maDec.
	/// </summary>
	int iMoodDesreseTime = 1;
	int iManpukuDesreseTime = 1;
	/// <summary>
	/// Hours of day bounding the window excluded from decreases; Start greater than End means the
	/// window wraps past midnight, here 23:00 to 06:00.
	/// </summary>
	int iExclusionStart = 23;
	int iExclusionEnd = 6;
	GameMainManager gcGame;
	NtpTimeManager gcNT;
	/// <summary>
	/// Singleton set in Awake and cleared in OnDestroy; chkLifeSpan reads through it.
	/// </summary>
	public static CharaDataManager Data;
	/// <summary>
	/// In-memory copy of one character record; the update methods overwrite it with the slot they
	/// edit, so after them it holds that slot.
	/// </summary>
	public charaParam charaParamData;

	/// <summary>
	/// A character record, which this class reads and writes only through the string indexer backed
	/// by paramerters.
	/// </summary>
	public class charaParam{
		public string No;
		public string Name;
		public string iManpuku;
		public string iMood;
		public string iStress;
		public string iPhys;
		public string iClever;
		public string iLove;
		public string start;
		public string evolTime;
		public string iAge;
		public string iEvol;
		public string Perso;
		public string iGender;
		public string Parent;
		public string iFoodEat1;
		public string iFoodEat2;
		public string iFoodEat3;
		public string iFoodEat4;
		public string LastEvent;

		public string evol;
		public string maDec;
		public string moDec;
		public string MoodZero;
		public string ManpukuZero;
		public string PlayTime;
		public string ShitStressTime;

		public Dictionary<string,string> paramerters = new Dictionary<string, string>();

		/// <summary>
		/// A missing key reads as an empty string instead of throwing, so getCharaData treats
		/// absent keys as 0; a write adds the key first if needed.
		/// </summary>
		public string this[string index]{
			get{
				if(paramerters.ContainsKey(index)){
					return paramerters[index];
				}else{
					return string.Empty;
				}
			}

			set{
				if(!paramerters.ContainsKey(index)){
					paramerters.Add(index,string.Empty);
				}
				paramerters[index] = value;
			}
		}
	}



	EvolutionManager em;
	InteriorManager im;
	PushManager pm;
	bool isSepcial;

	float fDiffHours;
	int iDiffDays;

	/// <summary>
	/// PlayTime value captured just before setPlayTime overwrites it.
	/// </summary>
	string beforePlayTime;

	bool bStartChkStress;

	/// <summary>
	/// Mood and fullness as they were before the latest decrease checks; chkStress subtracts them
	/// in its evolved-lifespan case.
	/// </summary>
	int iBaseMood;

	/// <summary>
	/// Shared scratch clock value, overwritten by several methods including getExclusionHour.
	/// </summary>
	DateTime NowDateTime;
	int iBaseManpuku;
	DateTime lastDecTime;

	/// <summary>
	/// Registers the singleton and caches sibling components, which must sit on the same
	/// GameObject.
	/// </summary>
	void Awake()
	{
		Data = this;
		gcNT = GetComponent<NtpTimeManager>();
		em = GetComponent<EvolutionManager> ();
		gcGame = GetComponent<GameMainManager>();
		im = GetComponent<InteriorManager>();
		pm = GetComponent<PushManager> ();
	}
	
	IEnumerator Start () {

		// Polls once per frame until UserDataManager has loaded its data.
		while (UserDataManager.Data.UserDataArr == null) {
			yield return 0;
		}

		// setInitParam returns at once if slot 1 already exists, so this only seeds a missing
		// record.
		if (UserDataManager.Data.getUserData("iTutorialEnd") == 0) {
				setInitParam(1);
		}

		charaParamData = getCharaParam(UserDataManager.Data.getNowChara());

		beforePlayTime = charaParamData["PlayTime"];

		// May delete a record and reset charaParamData to an empty record.
		chkCharaParam ();

		// Decrease checks run only after the tutorial, in the main game scene, with a character
		// code loaded.
		if ((UserDataManager.Data.getUserData("iTutorialEnd") == 1) && (gcGame.bMainGameScene) && (charaParamData["No"].Length > 0)) {
			while (im.goInterior [5] == null) {
				yield return 0;
			}
				
				// chkStress reads iBaseMood and iBaseManpuku, which the two decrease checks set.
				Invoke ("chkManpukuDecrease", 0.3f);
				Invoke ("chkMoodDecrease", 0.3f);
				Invoke ("chkStress", 0.3f); //ストレス超える前に登録しよう

		}
		
	}

	//おかしなデータがあったら削除する
	public void chkCharaParam(){

		//二人ともnoが登録されていない場合は削除する
		if (getCharaParam (1)["No"].Length == 0 && getCharaParam (1)["Name"].Length == 0 && PlayerPrefs.HasKey("charaParam_1")) {

			// A slot whose saved record has neither No nor Name is deleted; delCharaParam also
			// clears charaParamData.
			delCharaParam (1);

		}

		if (getCharaParam (2)["No"].Length == 0 && getCharaParam (2)["Name"].Length == 0 && PlayerPrefs.HasKey("charaParam_2")) {

			delCharaParam (2);

		}

	}

	/// <summary>
	/// beforePlayTime comes from the in-memory record, which may belong to a different slot than
	/// iCharaNo; the write then reloads iCharaNo into charaParamData.
	/// </summary>
	public void setPlayTime(int iCharaNo){

		Debug.Log ("iCharaNo ::: " + iCharaNo);

		beforePlayTime = charaParamData["PlayTime"];

		// Timestamps are stored as DateTime.ToBinary longs in decimal text and read back with
		// DateTime.FromBinary(long.Parse).
		updateCharaParam (iCharaNo, "PlayTime",gcNT.Date.ToBinary().ToString());
	}

	public void changeBeforePlayTime(){
		beforePlayTime = charaParamData["PlayTime"];
	}

	public bool getSpecial(){

		// No must be non-empty, since Substring(0,1) on an empty string throws
		// ArgumentOutOfRangeException.
		if(charaParamData["No"].Substring(0,1) == "C"){
			isSepcial = true;
		}else{
			isSepcial = false;
		}

		return isSepcial;
	}

	//データをクリアする
	public void clearCharaParam(){
		charaParamData = new charaParam();
	}

	//重要、ここで初期設定されます。
	public void setInitParam(int iCharaNo){

		// An existing slot is left untouched, so repeated calls never reset a character.
		if (PlayerPrefs.HasKey ("charaParam_" + iCharaNo.ToString ())) {
				return;
		}

		charaParamData = new charaParam();

		charaParamData["No"] = "A1_1";
		charaParamData["Name"] = string.Empty;
		charaParamData["iManpuku"] = "1";
		charaParamData["iMood"] = "1";
		charaParamData["iStress"] = "0";
		charaParamData["iPhys"] = "0";
		charaParamData["iClever"] = "0";
		charaParamData["iLove"] = "0";
		charaParamData["iEvol"] = "0";
		charaParamData["iAge"] = "0";
		charaParamData["Perso"] = "0";
		// Random.Range on ints excludes the upper bound, giving "1" or "2", the two values
		// getGenderLabel labels.
		charaParamData["iGender"] = UnityEngine.Random.Range (1, 3).ToString (); //どっちか。
		charaParamData["Parent"] = string.Empty;
		charaParamData["iFood1"] = "0";
		charaParamData["iFood2"] = "0";
		charaParamData["iFood3"] = "0";
		charaParamData["iFood4"] = "0";
		charaParamData["iFood5"] = "0";
		charaParamData["LastEvent"] = string.Empty;
		charaParamData["start"] = gcNT.Date.ToBinary().ToString();

		if(!em){
			//ここまで来たら。
			em = GetComponent<EvolutionManager> ();
		}

		if(em){
			// Without an EvolutionManager the evol key is never written and later reads return an
			// empty string.
			charaParamData["evol"] = em.getEvolTime().ToString();
		}

		//マイナスのための時間
		charaParamData["maDec"] = gcNT.Date.ToBinary().ToString();
		// Both decrease clocks start at creation time, so the first decrease is counted from here.
		charaParamData["moDec"] = gcNT.Date.ToBinary().ToString();

		//ゼロになった時間を選択し初期化する。
		charaParamData["ManpukuZero"] = string.Empty;
		// Empty zero-times mean the value has not reached zero; chkStress only counts from a
		// non-empty one.
		charaParamData["MoodZero"] = string.Empty;

		//プレイした時間
		charaParamData["PlayTime"] = gcNT.Date.ToBinary().ToString();

		charaParamData["ShitStressTime"] = gcNT.Date.ToBinary().ToString();

		// Nothing reaches PlayerPrefs until this call.
		setCharaParam(iCharaNo);
	}

	public void setCharaParam(int iCharaNo){
		// Entries become "key$value" joined by ";", e.g. No=A1_1 and iMood=1 give
		// "No$A1_1;iMood$1"; keys and values must not contain ';' or '$' or they split differently
		// on load.
		string strJson =
			string.Join (";", charaParamData.paramerters.Select (p => string.Format ("{0}${1}", p.Key, p.Value.ToString ())).ToArray ());

		PlayerPrefs.SetString ("charaParam_" + iCharaNo.ToString (), strJson);
		// Save writes the prefs to disk immediately rather than at application quit.
		PlayerPrefs.Save();

	}

	public charaParam getCharaParam(int iCharaNo){
		// A missing key or empty string yields an empty record whose indexer returns "" for every
		// key.
		charaParam tmp = new charaParam ();

		if (PlayerPrefs.HasKey ("charaParam_" + iCharaNo.ToString ())) {
			string strJson = PlayerPrefs.GetString ("charaParam_" + iCharaNo.ToString ());

			if (strJson.Length > 0) {
				// Each segment needs a '$' and keys must be unique, since p[1] and ToDictionary
				// throw otherwise.
				tmp.paramerters = strJson.Split(';')
					.Select(s => s.Split('$')).ToDictionary(p => p[0], p=>p[1]);
			}
		}

		return(tmp);
	}

	public string getCharaParamPrefs(int iCharaNo){
		return PlayerPrefs.GetString ("charaParam_" + iCharaNo.ToString ());
	}

	public void changeCharaParam(int iCharaNo){
		charaParamData = getCharaParam (iCharaNo);
	}

	/// <summary>
	/// Removes the slot, saves, empties charaParamData and asks SyncExecMng to delete the same key.
	/// </summary>
	public void delCharaParam(int iCharaNo){
		PlayerPrefs.DeleteKey ("charaParam_" + iCharaNo.ToString ());
		PlayerPrefs.Save();

		//クリアする。
		clearCharaParam ();

		//Android用の処理
		SyncExecMng.instance.deleteData ("charaParam_" + iCharaNo.ToString ());
	}

	public bool isMoodMax(){
		// Parses iMood directly, so an empty value throws; at or above gcGame.iMaxMood counts as
		// full.
		if (int.Parse (charaParamData["iMood"]) < gcGame.iMaxMood) {
			return false;
		} 
		return true;
	}

	public bool isManpukuMax(){
		if (int.Parse (charaParamData["iManpuku"]) < gcGame.iMaxManpuku) {
			return false;
		} 

		return true;
	}


	/*
	 * ここからバックグラウンド処理で極力使うように・・・！
	 * */
	public void updateCharaParam(int iCharNO,string key,int iUpdateNum){
		// Reloads the slot, adds the delta to the stored integer and saves; iMood "3" with 2
		// becomes "5"; an empty or non-numeric value throws FormatException.
		charaParamData = getCharaParam (iCharNO);

		charaParamData [key] = (int.Parse (charaParamData [key]) + iUpdateNum).ToString ();

		setCharaParam (iCharNO);

		getCharaParam (iCharNO);

		return;
	}

	/// <summary>
	/// Same reload-and-save as above but stores the given number instead of adding it.
	/// </summary>
	public void updateCharaParamAny(int iCharNO,string key,int iAfterNum){
		charaParamData = getCharaParam (iCharNO);

		charaParamData [key] = iAfterNum.ToString ();

		setCharaParam (iCharNO);

		getCharaParam (iCharNO);

		return;
	}

	public void updateCharaParam(int iCharNO,string key,string strParam){
		charaParamData = getCharaParam (iCharNO);

		charaParamData [key] = strParam;

		setCharaParam (iCharNO);

		getCharaParam (iCharNO);

		return;
	}

	/// <summary>
	/// Keys and values pair by index with one save at the end; strParam needs at least as many
	/// entries as key.
	/// </summary>
	public void updateCharaParamMulti(int iCharNO,string[] key,string[] strParam){
		charaParamData = getCharaParam (iCharNO);

		for (int i = 0; i < key.Length; i++) {
			charaParamData [key [i]] = strParam [i];
		}

		setCharaParam (iCharNO);

		getCharaParam (iCharNO);
	}

	public int getCharaData(string key){
		// Empty means 0; any other non-numeric text still throws in int.Parse.
		if (charaParamData [key].Length == 0) {
			return 0;
		}

		return int.Parse(charaParamData [key]);
	}
		
	public string getCharaDataStr(string key){
		return charaParamData [key];
	}

	/// <summary>
	/// Lowers mood by whole hours since moDec, e.g. mood 5, moDec 20:00, now 22:30 the same day: 2
	/// hours, no excluded hours, mood 3. The leftover 30 minutes are dropped because moDec is reset
	/// to now.
	/// </summary>
	public void chkMoodDecrease(){
		if (charaParamData["moDec"] == string.Empty) return;
		//moDec
		NowDateTime = gcNT.Date;
		lastDecTime = DateTime.FromBinary (long.Parse (charaParamData["moDec"]));
		TimeSpan div = NowDateTime - lastDecTime;

		int iNow = getCharaData("iMood");

		iBaseMood = iNow;

		if ((int)div.TotalHours >= iMoodDesreseTime && iNow > 0) {

			int iExclusionCnt = getExclusionHour(lastDecTime);

			// Once elapsed hours reach the gauge maximum plus the full exclusion span (7 by
			// default), the whole maximum is removed and the exclusion count is ignored.
			if ((int)div.TotalHours >= gcGame.iMaxMood + getExclusionHourRange()) {
				//ゲージの最大値＋除外時間の差分のときマックス
				//総経過時間よりも減らした時間が多いとき
				iNow -= gcGame.iMaxMood;
			} else {
				iNow -= (int)div.TotalHours - iExclusionCnt;
			}

			if (iNow <= 0) {
				// The argument is evaluated before the reload, so getCharaData still gives the old
				// mood; zero-time is moDec plus old-mood hours, e.g. mood 3 after 5 hours gives
				// two hours ago.
				updateCharaParam (UserDataManager.Data.getNowChara(), "MoodZero", (NowDateTime + new TimeSpan (-1 * (int)div.TotalHours + getCharaData("iMood"), 0, 0)).ToBinary ().ToString ());
				iNow = 0;
			}

			// Each call reloads and saves separately; iMood is stored before moDec moves to now.
			updateCharaParamAny (UserDataManager.Data.getNowChara(), "iMood", iNow);
			updateCharaParam (UserDataManager.Data.getNowChara(), "moDec", NowDateTime.ToBinary ().ToString ());

			gcGame.setMoodHeart ();
		}

	}

	//総除外時間差分を取得する
	public int getExclusionHourRange(){

		// Two fixed days one apart are used only to measure the window; with 23 and 6 it returns
		// 7, otherwise it measures from End on one day to Start on the next.
		int iReturn = 0;

		if(iExclusionStart > iExclusionEnd){
			TimeSpan diff = new DateTime(2009,8,2,iExclusionEnd,34,56) - new DateTime(2009,8,1,iExclusionStart,34,56);
			iReturn = diff.Hours;

		}else{
			TimeSpan diff = new DateTime(2009,8,2,iExclusionStart,34,56) - new DateTime(2009,8,1,iExclusionEnd,34,56);
			iReturn = diff.Hours;

		}

		return iReturn;
	}


	//除外時間差分を取得する
	public int getExclusionHour(DateTime lastTime){


		// Returns how many whole hours of the window lie between lastTime and now; days are
		// compared by day-of-month only.
		int iReturn = 0;

		NowDateTime = gcNT.Date;

		if(iExclusionStart > iExclusionEnd){

			//23-6の場合
			if(NowDateTime.Hour >= iExclusionStart){
				//iExclusionStart以上の場合
				TimeSpan diff = NowDateTime - new DateTime(NowDateTime.Year,NowDateTime.Month,NowDateTime.Day,iExclusionStart,0,0);


				// Now inside the evening part: hours since today's Start, e.g. 23:40 gives 0.
				iReturn = diff.Hours;


			}else if(lastTime.Day < NowDateTime.Day && iExclusionEnd >= NowDateTime.Hour){
				//日付をまたいで、iExlusionStart〜iExlusionEndの間も差分となる場合。
				DateTime lastDay = NowDateTime.AddDays(-1);

				// Now in the morning part after a day change: hours since yesterday's Start, e.g.
				// 02:15 gives 3.
				TimeSpan diff = NowDateTime - new DateTime(lastDay.Year,lastDay.Month,lastDay.Day,iExclusionStart,0,0);

				iReturn = diff.Hours;

			}else if(lastTime.Day == NowDateTime.Day && iExclusionEnd >= NowDateTime.Hour){

				// Both in the same morning: hours since lastTime's whole hour.
				TimeSpan diff = NowDateTime - new DateTime(NowDateTime.Year,NowDateTime.Month,NowDateTime.Day,lastTime.Hour,0,0);

				iReturn = diff.Hours;

			}else if(lastTime.Day == NowDateTime.Day && iExclusionEnd < NowDateTime.Hour && lastTime.Hour < iExclusionEnd ){


				// Last check in the morning window, now after it on the same day: End minus
				// lastTime's hour, e.g. 04:xx to 09:00 gives 2.
				TimeSpan diff = new DateTime(NowDateTime.Year,NowDateTime.Month,NowDateTime.Day,iExclusionEnd,0,0) - new DateTime(NowDateTime.Year,NowDateTime.Month,NowDateTime.Day,lastTime.Hour,0,0);
				iReturn = diff.Hours;

			}else if(lastTime.Day < NowDateTime.Day && iExclusionEnd < NowDateTime.Hour){
				// A whole window passed between an earlier day and now after End.
				iReturn = getExclusionHourRange();
			}

		}else{

			// Non-wrapping window where Start is not greater than End; before Start nothing is
			// excluded.
			if(NowDateTime.Hour >= iExclusionStart && iExclusionEnd >= NowDateTime.Hour){
				//iExclusionStart以上の場合
				TimeSpan diff = NowDateTime - new DateTime(NowDateTime.Year,NowDateTime.Month,NowDateTime.Day,iExclusionStart,0,0);
				iReturn = diff.Hours;

			}else if(NowDateTime.Hour < iExclusionStart){

			}else if(lastTime.Day < NowDateTime.Day && iExclusionEnd < NowDateTime.Hour) {


				iReturn = getExclusionHourRange();
			}


		}


		return iReturn;
	}

	/// <summary>
	/// Same rules as chkMoodDecrease, applied to iManpuku, maDec, iMaxManpuku and ManpukuZero,
	/// ending with setManpukuHeart.
	/// </summary>
	public void chkManpukuDecrease(){

		if (charaParamData["maDec"] == string.Empty) return;

		NowDateTime = gcNT.Date;
		lastDecTime = DateTime.FromBinary (long.Parse (charaParamData["maDec"]));

		TimeSpan div = NowDateTime-lastDecTime;
		int iNow = getCharaData("iManpuku");

		iBaseManpuku = iNow;

		if ((int)div.TotalHours >= iManpukuDesreseTime && iNow > 0) {

			//起動間隔が大きいとき
			int iExclusionCnt = getExclusionHour(lastDecTime);

			if((int)div.TotalHours >= gcGame.iMaxManpuku + getExclusionHourRange()){
				//ゲージの最大値＋除外時間の差分のときマックス
				//総経過時間よりも減らした時間が多いとき
				iNow -= gcGame.iMaxManpuku;
			}else{
				iNow -= (int)div.TotalHours - iExclusionCnt;
			}


			if(iNow <= 0){
				// As with mood, the old fullness from the in-memory record dates the zero-time.
				updateCharaParam(UserDataManager.Data.getNowChara(),"ManpukuZero",(NowDateTime + new TimeSpan(-1*(int)div.TotalHours + getCharaData("iManpuku"),0,0)).ToBinary().ToString());
				iNow = 0;
			}

			updateCharaParamAny(UserDataManager.Data.getNowChara(),"iManpuku",iNow);
			updateCharaParam(UserDataManager.Data.getNowChara(),"maDec",NowDateTime.ToBinary().ToString());

			gcGame.setManpukuHeart();
		}

	}

	bool chkExclusionTime()
	{
		if (NowDateTime.Hour >= iExclusionStart && NowDateTime.Hour <= iExclusionEnd) return true;
		return false;
		
	}

	//キャラの位置情報
	public Vector3 getCharaPos(int iPosNo){
		// Per-code offsets chosen by iPosNo 1, 2 or 3; an unknown code or position falls through
		// to (70,195,0).
		switch(charaParamData["No"]){
		case "A1_1":
		case "B1_1":
			if(iPosNo == 1){
				return new Vector3(70f,135f,0f);
			}else if(iPosNo == 2){
				return new Vector3(-55f,-215f,0f);
			}else if(iPosNo == 3){
				return new Vector3(0f,0f,0f);
			}
			break;
		case "A2_1":
		case "A2_2":
		case "A2_3":
		case "B2_1":
		case "B2_2":
		case "B2_3":
		case "C3_1":
		case "C3_3":
			if(iPosNo == 1){
				return new Vector3(70f,142f,0f);
			}else if(iPosNo == 2){
				return new Vector3(-55f,-215f,0f);
			}else if(iPosNo == 3){
				return new Vector3(0f,0f,0f);
			}
			break;
		case "A3_1":
		case "A3_2":
		case "A3_3":
		case "A3_4":
		case "A3_5":
			if(iPosNo == 1){
				return new Vector3(70f,170f,0f);
			}else if(iPosNo == 2){
				return new Vector3(-57f,-244f,0f);
			}else if(iPosNo == 3){
				return new Vector3(0f,0f,0f);
			}
			break;
		case "B3_1":
		case "B3_2":
		case "B3_3":
		case "B3_4":
		case "B3_5":
		case "C2_2":
			if(iPosNo == 1){
				return new Vector3(67f,152f,0f);
			}else if(iPosNo == 2){
				return new Vector3(-57f,-223f,0f);
			}else if(iPosNo == 3){
				return new Vector3(0f,0f,0f);
			}
			break;
		case "C1_1":
		case "C2_1":
			if(iPosNo == 1){
				return new Vector3(67f,131f,0f);
			}else if(iPosNo == 2){
				return new Vector3(-55f,-205f,0f);
			}else if(iPosNo == 3){
				return new Vector3(0f,0f,0f);
			}
			break;
		case "C3_2":
			if(iPosNo == 1){
				return new Vector3(65f,235f,0f);
			}else if(iPosNo == 2){
				return new Vector3(-57f,-281f,0f);
			}else if(iPosNo == 3){
				return new Vector3(0f,0f,0f);
			}
			break;
		case "C3_4":
			if(iPosNo == 1){
				return new Vector3(65f,175f,0f);
			}else if(iPosNo == 2){
				return new Vector3(-44f,-237f,0f);
			}else if(iPosNo == 3){
				return new Vector3(0f,0f,0f);
			}
			break;
		case "C3_5":
			if(iPosNo == 1){
				return new Vector3(70f,210f,0f);
			}else if(iPosNo == 2){
				return new Vector3(-44f,-261f,0f);
			}else if(iPosNo == 3){
				// The only position 3 here with a non-zero offset.
				return new Vector3(0f,20f,0f);
			}
			break;
		}

		return new Vector3 (70f, 195f, 0f);
	}

	public string getFoodPrefix(){
		string iReturn = string.Empty;

		// Same code groups as getCharaPos; an unknown code returns an empty prefix.
		switch (charaParamData["No"]) {
		case "A1_1":
		case "B1_1":

			iReturn = "food1";
			break;
		case "A2_1":
		case "A2_2":
		case "A2_3":
		case "B2_1":
		case "B2_2":
		case "B2_3":
		case "C3_1":
		case "C3_3":
			iReturn = "food2";
			break;
		case "A3_1":
		case "A3_2":
		case "A3_3":
		case "A3_4":
		case "A3_5":
			iReturn = "food3";
			break;
		case "B3_1":
		case "B3_2":
		case "B3_3":
		case "B3_4":
		case "B3_5":
		case "C2_2":
			iReturn = "food4";
			break;
		case "C1_1":
		case "C2_1":

			iReturn = "food5";
			break;
		case "C3_2":
			iReturn = "food6";
			break;
		case "C3_4":
			iReturn = "food7";
			break;
		case "C3_5":
			iReturn = "food8";
			break;
		}

		return iReturn;

	}
	public float getFotterPos(){

		float fReturn = 0f;

		// An unknown code returns 0.
		switch (charaParamData["No"]) {
		case "A1_1":
		case "B1_1":
			fReturn = -500f;
			break;
		case "A2_1":
		case "A2_2":
		case "A2_3":
		case "B2_1":
		case "B2_2":
		case "B2_3":
		case "C3_1":
		case "C3_3":
			fReturn = -500f;
			break;
		case "A3_1":
		case "A3_2":
		case "A3_3":
		case "A3_4":
		case "A3_5":
			fReturn = -520f;
			break;
		case "B3_1":
		case "B3_2":
		case "B3_3":
		case "B3_4":
		case "B3_5":
		case "C2_2":
			fReturn = -540f;
			break;
		case "C1_1":
		case "C2_1":
			fReturn = -500f;
			break;
		case "C3_2":
			fReturn = -540f;
			break;
		case "C3_4":
			fReturn = -517f;
			break;
		case "C3_5":
			fReturn = -535f;
			break;
		}

		return fReturn;
	}

	public UnityEngine.Vector3 getFooterPosVector3(){

		Vector3 fResult = Vector3.zero;

		// An unknown code returns Vector3.zero.
		switch (charaParamData["No"]) {
		case "A1_1":
		case "B1_1":
			fResult = new Vector3(-232f,-483f,0f);
			break;
		case "A2_1":
		case "A2_2":
		case "A2_3":
		case "B2_1":
		case "B2_2":
		case "B2_3":
		case "C3_1":
		case "C3_3":
			fResult = new Vector3(-232f,-483f,0f);
			break;
		case "A3_1":
		case "A3_2":
		case "A3_3":
		case "A3_4":
		case "A3_5":
			fResult = new Vector3(-232f,-486f,0f);
			break;
		case "B3_1":
		case "B3_2":
		case "B3_3":
		case "B3_4":
		case "B3_5":
		case "C2_2":
			fResult = new Vector3(-232f,-480f,0f);
			break;
		case "C1_1":
		case "C2_1":
			fResult = new Vector3(-232f,-486f,0f);
			break;
		case "C3_2":
			fResult = new Vector3(-230f,-521f,0f);
			break;
		case "C3_4":
			fResult = new Vector3(-222f,-491f,0f);
			break;
		case "C3_5":
			fResult = new Vector3(-224f,-503f,0f);
			break;
		}

		return fResult;

	}

	public Vector2 getFooterPosSize(){

		Vector2 vec2Return = Vector2.zero;

		// Square sizes; an unknown code returns Vector2.zero.
		switch (charaParamData["No"]) {
		case "A1_1":
		case "B1_1":
			vec2Return = new Vector2(200f,200f);
			break;
		case "A2_1":
		case "A2_2":
		case "A2_3":
		case "B2_1":
		case "B2_2":
		case "B2_3":
		case "C3_1":
		case "C3_3":
			vec2Return = new Vector2(180f,180f);
			break;
		case "A3_1":
		case "A3_2":
		case "A3_3":
		case "A3_4":
		case "A3_5":
			vec2Return = new Vector2(150f,150f);
			break;
		case "B3_1":
		case "B3_2":
		case "B3_3":
		case "B3_4":
		case "B3_5":
		case "C2_2":
			vec2Return = new Vector2(160f,160f);
			break;
		case "C1_1":
		case "C2_1":
			vec2Return = new Vector2(200f,200f);
			break;
		case "C3_2":
			vec2Return = new Vector2(157f,157f);
			break;
		case "C3_4":
			vec2Return = new Vector2(170f,170f);
			break;
		case "C3_5":
			vec2Return = new Vector2(153f,153f);
			break;
		}

		return vec2Return;

	}

	//寿命が過ぎているかどうか。
	public bool chkLifeSpan(){
		 
		// Reads through the singleton; start must be non-empty or long.Parse throws. True once
		// whole elapsed hours reach em.getLifeSpan().
		System.DateTime fwStartTime = DateTime.FromBinary (long.Parse (Data.getCharaDataStr ("start")));

		//寿命以上だったらtrueを返します。
		if ((gcNT.Date - fwStartTime).TotalHours >= em.getLifeSpan ()) {
			return true;
		}

		return false;
	}

	//ストレスをチェックします。
	public void chkStress(){

		// Stops early, with the flag set, when the slot has no saved record or stress is already
		// at the limit.
		int iJudge = getCharaData("iStress");

		if (PlayerPrefs.HasKey ("charaParam_" + UserDataManager.Data.getNowChara().ToString()) && iJudge < gcGame.getStressLimit()) {
			bStartChkStress = false;
		} else {
			bStartChkStress = true;
			return;
		}

		NowDateTime = gcNT.Date;

		int iMoodNow = getCharaData("iMood");

		// iBaseStress becomes the stored value; iStressCnt is the raw total used to test the
		// limit.
		int iBaseStress = getCharaData("iStress");

		int iStressCnt = getCharaData("iStress");

		bool bChkPush = false;

		//お腹いっぱいがゼロになった時と、気分がゼロになった時を選択して、そこからストレスをふやす。

		if (charaParamData["MoodZero"].Length > 0 && iMoodNow == 0) {
			//起動間隔が大きいとき
			lastDecTime = DateTime.FromBinary (long.Parse (charaParamData["MoodZero"]));

			TimeSpan div = NowDateTime-lastDecTime;

			if ((int)div.TotalHours >= 1) {
				bChkPush = true;
				iStressCnt += (int)div.TotalHours;

				if ((int)div.TotalHours >= gcGame.getStressLimit ()) {
					iBaseStress = gcGame.getStressLimit ();

				} else {
					iBaseStress += (int)div.TotalHours;

				}
				updateCharaParam (UserDataManager.Data.getNowChara(), "MoodZero", NowDateTime.ToBinary().ToString());

			}

		}


		int iManpukuNow = getCharaData("iManpuku");

		// Same counting for fullness at zero from ManpukuZero.
		if (charaParamData["ManpukuZero"].Length > 0 && iManpukuNow == 0) {
			//起動間隔が大きいとき
			lastDecTime = DateTime.FromBinary (long.Parse (charaParamData["ManpukuZero"]));

			TimeSpan div = NowDateTime-lastDecTime;

			if ((int)div.TotalHours >= 1) {
				bChkPush = true;
				iStressCnt += (int)div.TotalHours;

				if ((int)div.TotalHours >= gcGame.getStressLimit ()) {
					iBaseStress = gcGame.getStressLimit ();

				} else {
					iBaseStress += (int)div.TotalHours;

				}
				updateCharaParam (UserDataManager.Data.getNowChara(), "ManpukuZero", NowDateTime.ToBinary().ToString());
			}

		}


		// Fullness is zero with no recorded zero-time, so the clock starts now and counts from the
		// next check.
		if (iBaseStress <= gcGame.getStressLimit() && iManpukuNow == 0 && charaParamData["ManpukuZero"].Length == 0) { 
			updateCharaParam(UserDataManager.Data.getNowChara(),"ManpukuZero",NowDateTime.ToBinary().ToString());
		}

		// The value read before im.chkShitOnlyTime chooses the one-hour shift; the value read
		// after decides whether to count.
		int iShitJudge = UserDataManager.Data.getUserData ("iShit" + UserDataManager.Data.getNowChara ());

		//出したりしていなかったら1時間ズラす
		int iShiftHour = 0;
		if(iShitJudge == 0){
			iShiftHour = 1;
		}

		im.chkShitOnlyTime ();

		if(UserDataManager.Data.getUserData("iShit" + UserDataManager.Data.getNowChara().ToString()) > 0){

			lastDecTime = DateTime.FromBinary (long.Parse (charaParamData["ShitStressTime"]));

			TimeSpan div = NowDateTime-lastDecTime;

			// The shift lowers only the test and iBaseStress; iStressCnt still gets the full
			// hours.
			if ((int)div.TotalHours - iShiftHour>= 1) {
				bChkPush = true;
				iStressCnt += (int)div.TotalHours;

				if ((int)div.TotalHours - iShiftHour>= gcGame.getStressLimit()) {
					iBaseStress = gcGame.getStressLimit ();

				} else {
					iBaseStress += (int)div.TotalHours - iShiftHour;

				}

				updateCharaParam (UserDataManager.Data.getNowChara(), "ShitStressTime", NowDateTime.ToBinary().ToString());
			}

		}

		DebugLogger.Log ("iJudgeStress :: " + iStressCnt);

		if(iStressCnt >= gcGame.getStressLimit ()){

			if (chkLifeSpan () && charaParamData["iEvol"] == "2") {

				// Overflow past the limit divided by 3, minus the pre-decrease mood and fullness,
				// e.g. 9 over with mood 1 gives 2 hours back from now.
				int iMaxJudge = Mathf.CeilToInt( (float)((iStressCnt - gcGame.getStressLimit ()) / 3));

				iMaxJudge = iMaxJudge - iBaseMood - iBaseManpuku;


				DateTime fwTime = NowDateTime + new TimeSpan (-1*iMaxJudge, 0, 0);

				// evol is read with DateTime.Parse, not FromBinary, so it must hold date text.
				lastDecTime = DateTime.Parse (Data.charaParamData["evol"]);

				TimeSpan div = fwTime - lastDecTime;

				DebugLogger.Log("iMaxDiff :: " + iMaxJudge);
				DebugLogger.Log("maxTime :: " + fwTime);
				DebugLogger.Log("lastDecTime :: " + lastDecTime);
				DebugLogger.Log("TotalSeconds :: " + (int)div.TotalSeconds);

				// If that moment is after evol, stress keeps the value read at the start and no
				// notification is sent; otherwise it is set to the limit.
				if ((int)div.TotalSeconds > 0) {
					iBaseStress = iJudge;
					bChkPush = false;

				} else {
					iBaseStress = gcGame.getStressLimit ();
				}

			} else {
				iBaseStress = gcGame.getStressLimit ();
			}

		}


		// Saves the stress value and marks the check finished.
		updateCharaParamAny (UserDataManager.Data.getNowChara(), "iStress", iBaseStress);
		bStartChkStress = true;

		// A notification is sent only when some span was counted and not cancelled above.
		if(bChkPush) {
			pm.stressPush (UserDataManager.Data.getNowChara());
		}

	}

	public bool getStartChkStress(){
		return bStartChkStress;
	}

	public string getPersonalityLabel(string PersonalityNo){
		
		string strReturn = string.Empty;

		// Codes "0" to "5" map to personality labels; anything else returns empty.
		switch (PersonalityNo) {
		case "0":
			strReturn = "なまいき";
			break;
		case "1":
			strReturn = "元気";
			break;
		case "2":
			strReturn = "ボーっとしてる";
			break;
		case "3":
			strReturn = "かしこい";
			break;
		case "4":
			strReturn = "優しい";
			break;
		case "5":
			strReturn = "くいしんぼう";
			break;
		}

		return strReturn;

	}

	public string getGenderLabel(string GenderNo){

		string strReturn = string.Empty;

		// Anything other than "1" or "2" returns empty.
		switch (GenderNo) {
		case "1":	
			strReturn = "♂";
			break;
		case "2":
			strReturn = "♀";
			break;
		}

		return strReturn;

	}

	//何日目なのかを教えてくれるヤツです
	public int getGrowingDays(){
		// No start returns 1, while a start earlier today returns 0.
		if (charaParamData["start"] == string.Empty)
			return 1;

		NowDateTime = gcNT.Date;
		
		//4月1日で登録、4月2日だったら1を返すよ
		DateTime fwStartTime = DateTime.FromBinary (long.Parse (charaParamData["start"]));

		// Rebuilding both values drops milliseconds and Kind before subtracting.
		DateTime fwStartNowDateTime = new DateTime (NowDateTime.Year, NowDateTime.Month, NowDateTime.Day, NowDateTime.Hour, NowDateTime.Minute, NowDateTime.Second);
		DateTime fwStartTimeDateTime = new DateTime (fwStartTime.Year, fwStartTime.Month, fwStartTime.Day, fwStartTime.Hour, fwStartTime.Minute, fwStartTime.Second);

		// Whole elapsed days, not calendar days: start 10:00, now 09:00 next day gives 0; at 10:00
		// it gives 1.
		TimeSpan diff = fwStartNowDateTime - fwStartTimeDateTime;

		fDiffHours = diff.Hours;

		iDiffDays = diff.Days;

		return diff.Days;
	}

	//何歳なのかを教えてくれるよ
	//0.5歳単位
	public string getAgeLabel(){


		string strReturn = string.Empty;

		// Reads iDiffDays from the last getGrowingDays call, so that must run first; each day adds
		// half a year, and days over 14 or below 0 return empty.
		switch (iDiffDays) {
		case 0:
			strReturn = "０歳";
			break;
		case 1:
			strReturn = "０歳半"; //0.5歳
			break;
		case 2:
			strReturn = "１歳"; //1歳
			break;
		case 3:
			strReturn = "１歳半";
			break;
		case 4:
			strReturn = "２歳";
			break;
		case 5:
			strReturn = "２歳半";
			break;
		case 6:
			strReturn = "３歳";
			break;
		case 7:
			strReturn = "３歳半";
			break;
		case 8:
			strReturn = "４歳";
			break;
		case 9:
			strReturn = "４歳半";
			break;
		case 10:
			strReturn = "５歳";
			break;
		case 11:
			strReturn = "５歳半";
			break;
		case 12:
			strReturn = "６歳";
			break;
		case 13:
			strReturn = "６歳半";
			break;
		case 14:
			strReturn = "７歳";
			break;
		}

		return strReturn;

	}

	/// <summary>
	/// Hours component of the last getGrowingDays span, 0 to 23, not total hours.
	/// </summary>
	public float getDiffHours(){

		return fDiffHours;
	}

	void OnDestroy(){
		// Clears the singleton so nothing reaches a destroyed component through Data.
		Data = null;
	}
}
