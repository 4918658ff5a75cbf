/*
 * Schedules local notifications through the FelloPush component on the object tagged "Fello", but
 * only when the user data allows pushes. Each method derives a time from character parameters and
 * passes it through chkPushTime before scheduling it under a label. Evolution and baby death share
 * the "evol" label, so one cancelLocalPush call covers both.
 */
using UnityEngine;
using System;

public class PushManager : MonoBehaviour {

	private FelloPush felloComponent;
	private NtpTimeManager gcNT;

	int iUsePushStress;
	int iPushExclusionMin;

	int iPushStress= 190;
	int iPushStress_C= 580;
	int iPushExclusionMax= 8;

	void Awake () {
		felloComponent = GameObject.FindGameObjectWithTag("Fello").gameObject.GetComponent<FelloPush>();	
		gcNT = this.GetComponent<NtpTimeManager>();
	}

	// Use this for initialization
	void Start () {




	}

	// プッシュOKか確認
	bool getPush(){
		return UserDataManager.Data.getPushOK();
	}

	/// <summary>
	/// Hours iPushExclusionMin..iPushExclusionMax inclusive move to iPushExclusionMax:00:00 the
	/// same day. With the default minimum 0 and maximum 8, 03:25:10 becomes 08:00:00, and 08:40
	/// also becomes 08:00.
	/// </summary>
	void chkPushTime (ref DateTime pushTime)
	{
		if (pushTime.Hour >= this.iPushExclusionMin && pushTime.Hour <= this.iPushExclusionMax) {  		//対象時間の場合のみチェック
			TimeSpan duration=new TimeSpan(this.iPushExclusionMax - pushTime.Hour, -1*pushTime.Minute, -1*pushTime.Second);	//プッシュ日時を対象時間の終了時間に補正
			pushTime = pushTime + duration;	//プッシュ日時を対象時間の終了時間に補正
		}
	}


	public void evoPush(){
		if(getPush()){
        		DateTime evolDate = DateTime.Parse(CharaDataManager.Data.charaParamData["evol"]);
				DebugLogger.Log("evoPush EndTime :: " + evolDate);
				chkPushTime (ref evolDate);
				DebugLogger.Log("evoPush EndTime after :: " + evolDate);
				felloComponent.ScheduleLocalNotification("なんだかからだが…？", evolDate, "evol" + UserDataManager.Data.getNowChara());
		}
	}
	public void evoPush(int iCharaNo){
        if(getPush()){
        	DateTime evolDate = DateTime.Parse(CharaDataManager.Data.getCharaParam(iCharaNo)["evol"]);
			DebugLogger.Log("evoPush EndTime :: " + evolDate);
			chkPushTime (ref evolDate);
			DebugLogger.Log("evoPush EndTime after :: " + evolDate);
        		felloComponent.ScheduleLocalNotification("なんだかからだが…？", evolDate, "evol" + iCharaNo);
		}
	}

	public void manpukuZeroPush(int iCharaNo){
		if(getPush()){
			// Fires iManpuku + 9 hours after the NTP time; for example, iManpuku 15 gives 24
			// hours.
			TimeSpan span = new TimeSpan(int.Parse(CharaDataManager.Data.getCharaParam(iCharaNo)["iManpuku"]) + 9,0,0);
			DateTime nowTime = gcNT.Date + span;
			DebugLogger.Log("manpukuZeroPush EndTime :: " + nowTime);
			chkPushTime (ref nowTime);
			DebugLogger.Log("manpukuZeroPush EndTime after :: " + nowTime);
			felloComponent.ScheduleLocalNotification("おなかすいたよ！", nowTime, "ManpukuZero" + iCharaNo);
		}
	}
	public void babyTimeDeadPush(int iCharaNo){
		if(getPush()){
			// 赤ちゃんのまま iBabyDeadTime 時間たつと死んでしまう。進化すると "evol" と一緒に取り消される。
			DateTime deadTime = DateTime.FromBinary(long.Parse(CharaDataManager.Data.getCharaParam(iCharaNo)["PlayTime"])) + new TimeSpan(GetComponent<EvolutionManager>().iBabyDeadTime, 0, 0);
			chkPushTime (ref deadTime);
			felloComponent.ScheduleLocalNotification("げんきがないみたい…", deadTime, "evol" + iCharaNo);
		}
	}

	public void stressPush(int iCharaNo){
		if(getPush()){
			// うんちのストレスが iUsePushStress に届く時刻 (1時間に1ずつ増える)
			string strNo = CharaDataManager.Data.getCharaParam(iCharaNo)["No"];
			// The threshold is 580 for C3_2 and C3_5, otherwise 190. The push comes threshold
			// minus iStress hours from now; for example, 190 - 40 gives 150 hours.
			iUsePushStress = (strNo == "C3_2" || strNo == "C3_5") ? iPushStress_C : iPushStress;
			DateTime stressTime = gcNT.Date + new TimeSpan(iUsePushStress - int.Parse(CharaDataManager.Data.getCharaParam(iCharaNo)["iStress"]), 0, 0);
			chkPushTime (ref stressTime);
			felloComponent.ScheduleLocalNotification("うんちがたまってるよ！", stressTime, "Stress" + iCharaNo);
		}
	}

	public void cancelLocalPush(string label){
        felloComponent.CancelLocalNotification(label);
    }

}
