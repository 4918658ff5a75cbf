/*
 * Chooses banner and icon ads for each scene and tracks pause state around interstitials.
 * Ads_Refresh waits half a second, picks flags by scene name and pushes them through InitadsView
 * and adsView to AdsManager. Awake registers the first instance and measures the screen aspect
 * once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AdsViewSeting : MonoBehaviour {
	/// <summary>
	/// Only the first instance to wake is stored here, and later instances never replace it.
	/// </summary>
	private static AdsViewSeting myInstance;

	[HideInInspector]	//	AdsApplicationPauseサンプル用（他のプロジェクトではいりません）
	public bool ShowIntersView;
	[HideInInspector]
	public bool AdsIconDisplaySizeViewFlg;
	private bool ApplicationPauseFLg;

	public bool ApplicationPauseAdView = true;
	private bool Banner_1;
	private bool Banner_2;
	private bool Banner_3;
	private bool Icon_1;

	public static AdsViewSeting Instance
	{
		get {
			return myInstance;
		}
	}
	
	void Awake ()
	{
		if (null == myInstance) {
			myInstance = this;
			AdsIconDisplaySizeRatio();
		}
	}

	void OnLevelWasLoaded(){
	}

	public void Ads_Refresh(){
		// Stopping by name first restarts the half-second delay on repeated calls, which works
		// because the coroutine is started by its string name.
		StopCoroutine ("LoadSceneAds");
		StartCoroutine ("LoadSceneAds");
	}

	IEnumerator LoadSceneAds()
	{
		yield return new WaitForSeconds(0.5F);
		// With ads off globally, every banner and the icon are hidden.
		if(!AdsManager.instance.AdsViewFlg)
		{
			Instance.InitadsView(false,false,false,false);
			yield break;
		}
		switch(Application.loadedLevelName){
		case "SceneTop":
			InitadsView(true,false,true,AdsIconDisplaySizeViewFlg);
			break;
		case "ScenePlay":
			
			InitadsView(true,false,false,AdsIconDisplaySizeViewFlg);
			// Banner 1 and the icon flag are applied first, then adsDontView turns all four off
			// again.
			adsDontView();
			break;
		case "SceneResults":
			
			InitadsView(true,false,false,AdsIconDisplaySizeViewFlg);
			break;
		default:
			break;
		}
	}
	
	public void InitadsView(bool mBanner_1,bool mBanner_2,bool mBanner_3,bool mIcon_1)
	{
		Banner_1 = mBanner_1;
		Banner_2 = mBanner_2;
		Banner_3 = mBanner_3;
		Icon_1 = mIcon_1;
		adsView();
	}

	public void adsView(){
		try{
			AdsManager.instance.NendAdNative_View(Icon_1);
			AdsManager.instance.ctrlShowBanner(1,Banner_1);
			AdsManager.instance.ctrlShowBanner(2,Banner_2);
			AdsManager.instance.ctrlShowBanner(3,Banner_3);
		}catch(NullReferenceException e){
			Debug.Log ("ERROR NullReferenceException >> "+e);
		}
	}

	public void adsDontView(){

		try{
			AdsManager.instance.NendAdNative_View(false);
			AdsManager.instance.ctrlShowBanner(1,false);
			AdsManager.instance.ctrlShowBanner(2,false);
			AdsManager.instance.ctrlShowBanner(3,false);
		}catch(NullReferenceException e){
			Debug.Log ("ERROR NullReferenceException >> "+e);
		}


	}
	
	void OnApplicationPause (bool pauseStatus)			//バックグラウンドになったら呼ばれます。
	{
		if (!ApplicationPauseAdView) {
			return;
		}
		if (pauseStatus) {
			ApplicationPauseFLg = true;
		} else {		//	バックグラウンドから復帰したら呼ばれます。
			try{
				// Both branches clear the pause flag, and ShowIntersView ends false either way, so
				// each resume resets both flags.
				if(ApplicationPauseFLg && !ShowIntersView){			//ホームボタンで戻ってきたとき
					ApplicationPauseFLg = false;
				}else{
					ApplicationPauseFLg = false;
					ShowIntersView = false;
				}
			}catch(NullReferenceException e){
				Debug.Log ("ERROR NullReferenceException >> "+e);
			}
		}
	}
	
	void AdsIconDisplaySizeRatio()
	{
		// For height 1920 and width 1080 the divisor is 120, giving 16:9, about 1.78, which sets
		// the flag. For 1024 by 768 the result is 4:3, about 1.33, which leaves it false.
		float IconRatioSum = GreatestCommonDivisor (Screen.height, Screen.width);
		float IconRatioHeight = Screen.height / IconRatioSum;
		float IconRatioWidth = Screen.width / IconRatioSum;
		AdsIconDisplaySizeViewFlg =	((IconRatioHeight/IconRatioWidth) >= 1.64F)?true:false;
	}

	float GreatestCommonDivisor(float DataA,float DataB)
	{
		// Euclid's method on floats with the larger value first: 1920 and 1080 give remainders
		// 840, 240, 120 and 0, so it returns 120.
		if (DataA < DataB) { float t = DataA; DataA = DataB; DataB = t; }
		
		for (float x; ((x = (DataA % DataB)) != 0); DataA = DataB, DataB = x) { }
		return DataB;
	}

}
