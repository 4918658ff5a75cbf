using UnityEngine;
using System.Collections;

public class WWWAdsData {
	public string adType;
	public int number;
	public double switchTime;
	public int rateNend;
	public int rateZucks;
	public int rateAdfuri;
	public int rateUnity;
	public int rateIm;
	public int rateAP;
	public int frequency;
	public double interval;
	public string wallAdn;
}

public class AdsWWW : MonoBehaviour {
	public bool bDebugLog =false;

	private IEnumerator ResponceCheckForTimeOutWWW(WWW www, float fTimeOut)
	{
		float fRequestTime = Time.time;

		while(! www.isDone){

			if( Time.time - fRequestTime < fTimeOut ){
				yield return null;
			}else{
				break;
			}     
		}
		yield return null;
	}

	public void WWWConnectStart(){
		if(bDebugLog){
			Debug.Log("WWWConnectStart");
			PlayerPrefs.DeleteKey("AdsVer_AndroidDev");
			PlayerPrefs.DeleteKey("AdsVer_iOSDev");
			PlayerPrefs.DeleteKey("AdsVer_AndroidPub");
			PlayerPrefs.DeleteKey("AdsVer_iOSPub");
		}	
		StartCoroutine("scWWWConnectStart");
	}

    private IEnumerator scWWWConnectStart(){

		string strAdsParse = null;
		WWW www;

		System.Collections.Generic.List<WWWAdsData> adsList = new System.Collections.Generic.List<WWWAdsData>();

		if(bDebugLog){
			Debug.Log("Ver ConnectURL => "+(AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Ver));
		}
		WWW wwwVer = new WWW(AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Ver);

		int iFileVer = 0;
		if(AdsManager.instance.C_AdsWWWInfo.bModeDev){
#if UNITY_ANDROID
			iFileVer = PlayerPrefs.GetInt("AdsVer_AndroidDev",0);
#elif UNITY_IPHONE
			iFileVer = PlayerPrefs.GetInt("AdsVer_iOSDev",0);
#endif
		}else{
#if UNITY_ANDROID
			iFileVer = PlayerPrefs.GetInt("AdsVer_AndroidPub",0);
#elif UNITY_IPHONE
			iFileVer = PlayerPrefs.GetInt("AdsVer_iOSPub",0);
#endif
		}
		if(bDebugLog){
			Debug.Log("iFileVer => "+iFileVer);
		}

		bool bChkLocal = false;
		bool bFileLoad = false;
		
		yield return StartCoroutine(ResponceCheckForTimeOutWWW(wwwVer, AdsManager.instance.C_AdsWWWInfo.fTimeOut));
		if(!wwwVer.isDone || null != wwwVer.error) {
			if(bDebugLog){
				Debug.Log("Ver Connect Failded");
			}
			if(0 == iFileVer){
				AdsManager.instance.AdAwake();
				yield break;
			}
			bChkLocal = true;
		}else{
			if(bDebugLog){
				Debug.Log("Ver Connect Success");
			}
			if(int.Parse(wwwVer.text) <= iFileVer){
				if(bDebugLog){
					Debug.Log("Local Success Start");
				}
				bChkLocal = true;
			}
		}
		
		
		if(bChkLocal){
			if(bDebugLog){
				Debug.Log("Local FilePath => file://"+ Application.temporaryCachePath + "/"+AdsManager.instance.C_AdsWWWInfo.Setting);
			}
			www = new WWW("file://" + Application.temporaryCachePath + "/"+AdsManager.instance.C_AdsWWWInfo.Setting);
			yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, AdsManager.instance.C_AdsWWWInfo.fTimeOut));
			if(!www.isDone || null != www.error) {
				if(bDebugLog){
					Debug.Log("Local Connect Failed");
				}
				bFileLoad = false;
			} else {
				if(bDebugLog){
					Debug.Log("Local Connect Success");
				}
				bFileLoad = true;
				strAdsParse = www.text;
				if(bDebugLog){
					Debug.Log(strAdsParse);
				}
			}
		}
		
		if(!bFileLoad){
			if(bDebugLog){
				Debug.Log("Json ConnectURL => "+(AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Setting));
			}
			www = new WWW(AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Setting);
			yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, AdsManager.instance.C_AdsWWWInfo.fTimeOut));
			if(!www.isDone || null != www.error) {
				if(bDebugLog){
					Debug.Log("Json Connect Failed");
				}
				AdsManager.instance.AdAwake();
				yield break;
			} else {
				if(bDebugLog){
					Debug.Log("Json Connect Success");
				}
				System.IO.File.WriteAllBytes(Application.temporaryCachePath + "/"+System.IO.Path.GetFileName(www.url), www.bytes);
				strAdsParse = www.text;
				if(bDebugLog){
					Debug.Log(strAdsParse);
				}
				if(wwwVer.isDone && null == wwwVer.error){
					if(AdsManager.instance.C_AdsWWWInfo.bModeDev){
#if UNITY_ANDROID
						PlayerPrefs.SetInt("AdsVer_AndroidDev",int.Parse(wwwVer.text));
						#elif UNITY_IPHONE
						PlayerPrefs.SetInt("AdsVer_iOSDev",int.Parse(wwwVer.text));
#endif
					}else{
#if UNITY_ANDROID
						PlayerPrefs.SetInt("AdsVer_AndroidPub",int.Parse(wwwVer.text));
						#elif UNITY_IPHONE
						PlayerPrefs.SetInt("AdsVer_iOSPub",int.Parse(wwwVer.text));
#endif
					}
					PlayerPrefs.Save();
				}

			}
		}

		WWWAdsData[] json_data = LitJson.JsonMapper.ToObject<WWWAdsData[]> (strAdsParse);
		adsList.AddRange (json_data);
		int iNum = 0;
		for(int i =0 ; i < adsList.Count;i++){
			switch (adsList[i].adType) {
			case "banner":
				iNum = adsList[i].number;
				if(iNum <= AdsManager.instance.iBannerNumInspector){
					Debug.Log ("C_adsData.iRateNend:: "+adsList[i].rateNend);
					Debug.Log ("C_adsData.iRateZucks:: "+adsList[i].rateZucks);
					Debug.Log ("C_adsData.rateAdfuri:: "+adsList[i].rateAdfuri);
					AdsManager.instance.CArr_AdsBanner[iNum-1].gcAdsBanner.C_AdsDataBanner.fSwitchTime = (float)adsList[i].switchTime;
					AdsManager.instance.CArr_AdsBanner[iNum-1].gcAdsBanner.C_AdsDataBanner.iRateNend = adsList[i].rateNend;
					AdsManager.instance.CArr_AdsBanner[iNum-1].gcAdsBanner.C_AdsDataBanner.iRateZucks = adsList[i].rateZucks;
					AdsManager.instance.CArr_AdsBanner[iNum-1].gcAdsBanner.C_AdsDataBanner.iRateAdfuri = adsList[i].rateAdfuri;
				}
				break;
			case "inters":
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iFrequency = adsList[i].frequency;
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.fInterval = (float)adsList[i].interval;
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iRateNend = adsList[i].rateNend;
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iRateZucks = adsList[i].rateZucks;
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iRateIm = adsList[i].rateIm;
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iRateAdfuri = adsList[i].rateAdfuri;
				break;
			default:
				break;
			}
		}
		
		AdsManager.instance.AdAwake ();

	}
}
