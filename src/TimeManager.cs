/*
 * Keeps one instance that persists across scenes, and counts seconds between ads.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour {
	private static TimeManager TimeManagerInstance=null;
	
	public static TimeManager instance{
		get{ return TimeManagerInstance;}
	}
	private GameMainManager gcGame;

	private int iCountTime;
	private int iADTime=60;

	public bool bShowAd;

	void Awake(){
		if (TimeManagerInstance != null) {
			Destroy(this.gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
		TimeManagerInstance = this;
		gcGame = GameObject.FindGameObjectWithTag ("Manager").GetComponent<GameMainManager>();
	}

	/// <summary>
	/// If counting is already running, only the counter resets. Counting starts only when iTime is
	/// 0.
	/// </summary>
	public void startAdCount(int iTime){
		iCountTime = iTime;
		bShowAd = false;
		if(IsInvoking("countTime")){
			return;
		}
		if (iCountTime == 0) {
			countTime ();
		}
	}

	/// <summary>
	/// This runs once a second. Starting from 0, it reaches 60 after a minute, resets, and calls
	/// setAdRec only if AdsViewFlg is set.
	/// </summary>
	private void countTime(){
		iCountTime ++;
		if (iCountTime == iADTime && !bShowAd) {
			iCountTime = 0;
			if(AdsManager.instance.AdsViewFlg){
				gcGame.setAdRec();
			}
			bShowAd = true;
		}
		Invoke ("countTime", 1);
	}
}
