using UnityEngine;
using System.Collections;
using NendUnityPlugin.AD;			// nend

public class AdsManagerInters : MonoBehaviour
{
	private GameObject goTmp = null; 		// ゲームオブジェクトの一時変数

	public AdsDataClass.AdsDataInters C_AdsDataInters = new AdsDataClass.AdsDataInters();

	void Awake()
	{
		DontDestroyOnLoad (this);
	}

	public void AwakeInters()
	{
		C_AdsDataInters.NendApiKey   = C_AdsDataInters.NendApiKey_Android;		// nend
		C_AdsDataInters.NendSpotId   = C_AdsDataInters.NendSpotId_Android;		// nend
		C_AdsDataInters.ZucksMediaID = C_AdsDataInters.ZucksMediaID_Android;	// Zucks
		C_AdsDataInters.ImMediaId    = C_AdsDataInters.ImMediaId_Android;		// im
		C_AdsDataInters.ImSpotId     = C_AdsDataInters.ImSpotId_Android;		// im
		C_AdsDataInters.AdfuriAppID  = C_AdsDataInters.AdfuriAppID_Android;		// Adfuri

		// nend
		if (C_AdsDataInters.goNend != null && C_AdsDataInters.NendApiKey != null && C_AdsDataInters.NendApiKey != string.Empty &&
			C_AdsDataInters.NendSpotId != null && C_AdsDataInters.NendSpotId != string.Empty) {
			NendPrepara();
		} else {
			C_AdsDataInters.bUseNend    = false;
			C_AdsDataInters.iRateNend   = 0;
		}

		// Zucks
		if (C_AdsDataInters.goZucks != null && C_AdsDataInters.ZucksMediaID != null && C_AdsDataInters.ZucksMediaID != string.Empty) {
			ZucksPrepara();
		} else {
			C_AdsDataInters.bUseZucks    = false;
			C_AdsDataInters.iRateZucks   = 0;
		}

		// im
		if (C_AdsDataInters.ImPublisherId != null && C_AdsDataInters.ImMediaId != null && C_AdsDataInters.ImSpotId != null) {
			ImPrepara();
		} else {
			C_AdsDataInters.bUseIm      = false;
			C_AdsDataInters.iRateIm     = 0;
		}

		// Adfuri
		if (C_AdsDataInters.goAdfuri != null && C_AdsDataInters.AdfuriAppID != null) {
			AdfuriPrepara();
		}
		goTmp = null;
	}

	// nend
	private void NendPrepara()
	{
		goTmp = Instantiate (C_AdsDataInters.goNend) as GameObject;
		goTmp.name = "NendAdInterstitial";
		C_AdsDataInters.gcNend = goTmp.GetComponent<NendAdInterstitial>();
		goTmp = null;
		if (C_AdsDataInters.gcNend == null) {
			C_AdsDataInters.bUseNend    = false;
			C_AdsDataInters.iRateNend   = 0;
			return;
		}

		NendAdInterstitial.Instance.AdLoaded += OnFinishLoadInterstitialAdNend;			// nend
		NendAdInterstitial.Instance.AdShown += OnShowInterstitialAdNend;				// nend
		NendAdInterstitial.Instance.AdClicked += OnClickInterstitialAdNend;				// nend

		C_AdsDataInters.gcNend.Load(C_AdsDataInters.NendApiKey, C_AdsDataInters.NendSpotId);
		C_AdsDataInters.bUseNend = true;
	}


	// Zucks
	private void ZucksPrepara()
	{
		C_AdsDataInters.gcZucks = C_AdsDataInters.goZucks.GetComponent<ZucksAdStartShowInterstitial>();
		C_AdsDataInters.gcZucks.MediaId = C_AdsDataInters.ZucksMediaID;

		goTmp = Instantiate (C_AdsDataInters.goZucks) as GameObject;
		goTmp.name = "ZucksAdInters";
		C_AdsDataInters.gcZucks = goTmp.GetComponent<ZucksAdStartShowInterstitial>();
		goTmp = null;
		if (C_AdsDataInters.gcZucks == null) {
			C_AdsDataInters.bUseZucks   = false;
			C_AdsDataInters.iRateZucks  = 0;
			return;
		}
		C_AdsDataInters.bUseZucks    = true;
	}

	// im
	private void ImPrepara()
	{
		IMobileSdkAdsUnityPlugin.registerFullScreen(C_AdsDataInters.ImPublisherId, C_AdsDataInters.ImMediaId, C_AdsDataInters.ImSpotId);
		IMobileSdkAdsUnityPlugin.start(C_AdsDataInters.ImSpotId);
		C_AdsDataInters.bUseIm       = true;
	}

	// Adfuri
	private void AdfuriPrepara()
	{
		goTmp = Instantiate (C_AdsDataInters.goAdfuri) as GameObject;
		goTmp.name = "AdfurikunUtility";
		DontDestroyOnLoad (goTmp);
		C_AdsDataInters.auAdfuri = goTmp.GetComponent<AdfurikunUtility>();
		goTmp = null;

		if (C_AdsDataInters.auAdfuri == null) {
			C_AdsDataInters.iRateAdfuri = 0;
			C_AdsDataInters.bUseAdfuri  = false;
			return;
		}

		C_AdsDataInters.auAdfuri.setIntersID(C_AdsDataInters.AdfuriAppID_Android,C_AdsDataInters.AdfuriAppID_iOS);
		C_AdsDataInters.auAdfuri.StartAdfuri("inters");
		if (0 < C_AdsDataInters.iRateAdfuri) {
			C_AdsDataInters.bUseAdfuri   = true;
		}
	}
	
	//　広告をランダムに表示する。　true:インターバル調整を行ってから、falseは即表示
	public void setDispersion(bool bFrequency = true, float fInterval = 9999f)
	{
		if (C_AdsDataInters.bOnDisp || ( !C_AdsDataInters.bUseNend && !C_AdsDataInters.bUseZucks && !C_AdsDataInters.bUseIm && !C_AdsDataInters.bUseAdfuri )) {
			return;
		} else {
			C_AdsDataInters.bOnDisp = true;								// 表示中判定フラグ
		}
		if (bFrequency) {
			C_AdsDataInters.iCountFrequency = C_AdsDataInters.iCountFrequency + 1;
			if (C_AdsDataInters.iCountFrequency < C_AdsDataInters.iFrequency) {
				C_AdsDataInters.bOnDisp = false;						// 表示中判定フラグ
				return;
			}
			C_AdsDataInters.iCountFrequency = 0;
		}
		if (fInterval == 9999f) {
			fInterval = C_AdsDataInters.fInterval;
		}

		string strNowAdn = null;										// 現在表示する広告タグ
		int iIvlNum = C_AdsDataInters.iRateNend + C_AdsDataInters.iRateZucks + C_AdsDataInters.iRateIm + C_AdsDataInters.iRateAdfuri;
		int iDispNum = C_AdsDataInters.iDispNumNend + C_AdsDataInters.iDispNumZucks + C_AdsDataInters.iDispNumIm+ C_AdsDataInters.iDispNumAdfuri;
		int iIvlDispNum = iIvlNum - iDispNum;
		if (iIvlDispNum <= 0) {
			C_AdsDataInters.iDispNumNend = 0;
			C_AdsDataInters.iDispNumZucks = 0;
			C_AdsDataInters.iDispNumIm = 0;
			C_AdsDataInters.iDispNumAdfuri = 0;
			iIvlDispNum = iIvlNum;
		}
		int iSlct = Random.Range (1, iIvlDispNum + 1);
		if (iSlct <= (C_AdsDataInters.iRateNend - C_AdsDataInters.iDispNumNend)) {
			strNowAdn = "Nend";
			C_AdsDataInters.iDispNumNend++;
		} else if (iSlct <= (C_AdsDataInters.iRateNend + C_AdsDataInters.iRateIm - (C_AdsDataInters.iDispNumNend + C_AdsDataInters.iDispNumIm))) {
			strNowAdn = "imobile";
			C_AdsDataInters.iDispNumIm++;
		} else if (iSlct <= (C_AdsDataInters.iRateNend + C_AdsDataInters.iRateIm + C_AdsDataInters.iRateAdfuri - (C_AdsDataInters.iDispNumNend + C_AdsDataInters.iDispNumIm + C_AdsDataInters.iDispNumAdfuri))) {
			strNowAdn = "Adfuri";
			C_AdsDataInters.iDispNumAdfuri++;
		} else if (iSlct <= iIvlDispNum) {
			strNowAdn = "Zucks";
			C_AdsDataInters.iDispNumZucks++;
		}
		else if (C_AdsDataInters.bUseNend) {
			strNowAdn = "Nend";
			C_AdsDataInters.iDispNumNend++;
		}
		else if (C_AdsDataInters.bUseAdfuri) {
			strNowAdn = "Adfuri";
			C_AdsDataInters.iDispNumAdfuri++;
		}
		else if (C_AdsDataInters.bUseIm) {
			strNowAdn = "imobile";
			C_AdsDataInters.iDispNumIm++;
		}
		else if (C_AdsDataInters.bUseZucks) {
			strNowAdn = "Zucks";
			C_AdsDataInters.iDispNumZucks++;
		}

		Debug.Log ("strNowAdn  ::: " + strNowAdn + "");
		if (strNowAdn != null) {
			setShow (strNowAdn, fInterval);
		} else {
			C_AdsDataInters.bOnDisp = false;							// 表示中判定フラグ
		}
	}


	// 表示処理
	public void setShow(string strAdn, float fInterval)
	{
		if (strAdn == "Nend" || strAdn == "Zucks" || strAdn == "imobile" || strAdn == "Adfuri") {
			StartCoroutine(scSetShow(strAdn, fInterval));
		}
	}

	IEnumerator scSetShow(string strAdn, float fInterVal)
	{
		yield return new WaitForSeconds(fInterVal);
		C_AdsDataInters.bOnDisp = false;							// 表示中判定フラグ
		if (strAdn == "Nend") {
#if !NEND_AD
			if (C_AdsDataInters.bUseNend) {					// nend
				NendAdInterstitial.Instance.Show(C_AdsDataInters.NendSpotId);
			} else {
				setDispersion (false, 0f);
			}
#endif
		} else if (strAdn == "imobile") {
			if (C_AdsDataInters.bUseIm) {						// im
				IMobileSdkAdsUnityPlugin.show(C_AdsDataInters.ImSpotId);
			} else {
				setDispersion (false, 0f);
			}
		} else if (strAdn == "Adfuri") {
			if (C_AdsDataInters.bUseAdfuri) {					// Adfuri
				C_AdsDataInters.auAdfuri.showIntersAd(AdsManager.instance.gameObject, 0);			// 第二引数はspotID
				if (Application.platform == RuntimePlatform.Android)
				{
					AdsManager.instance.SetBoxCollider(true);
				}
			} else {
				setDispersion (false, 0f);
			}
		} else if (strAdn == "Zucks") {
			if (C_AdsDataInters.bUseZucks) {					// Zucks
				AdsViewSeting.Instance.ShowIntersView = true;
				C_AdsDataInters.gcZucks.ShowInterstitial(C_AdsDataInters.gcZucks.MediaId, null);
			} else {
				setDispersion (false, 0f);
			}
		}
	}

	#region nend

	public void OnFinishLoadInterstitialAdNend(object sender, NendAdInterstitialLoadEventArgs args){}
	
	public void OnClickInterstitialAdNend(object sender, NendAdInterstitialClickEventArgs args){}
	
	public void OnShowInterstitialAdNend(object sender, NendAdInterstitialShowEventArgs args){}

	#endregion

}
