// Ad settings and per-network state held by AdsManager, AdsManagerBanner and AdsManagerInters.
using UnityEngine;
using NendUnityPlugin.AD;

/// <summary>
/// bottom is 1 and middle is 2, so a gadBanner left at its default 0 matches neither name.
/// </summary>
public enum gadBanner {
	bottom = 1,
	middle = 2,
}

/// <summary>
/// AdsDataClass has no members of its own and only groups the nested settings types.
/// [System.Serializable] on each lets Unity save their public fields with the component that holds
/// them.
/// </summary>
public class AdsDataClass {

	public enum enumLanguage {
		Japanese,
		English,
		Chinese,
		Korean,
		French,
		German,
		Italian,
		Spanish,
	}

	/// <summary>
	/// Banner is 0, so an unset E_BannerType means Banner. SceneHost gives its first slot Banner
	/// and its second Rectangle.
	/// </summary>
	public enum enumBannerType {
		Banner,
		BannerW,
		Rectangle,
	}

	public enum enumAdsPosH {
		BOTTOM,
		TOP,
	}

	[System.Serializable]
	public class AdsWWWInfo {
		public bool bUseWWW;
		public bool bModeDev;
		/// <summary>
		/// SceneHost fills URL with a folder URL that ends in '/'. It puts bare file names from
		/// that folder in Ver_Android and Setting_Android.
		/// </summary>
		public string URL;
		public string Ver;
		public string Ver_Android;
		public string Setting;
		public string Setting_Android;
		public float fTimeOut;
	}

	[System.Serializable]
	public class AdsDeviceInfo {
		public AdsDataClass.enumLanguage enumLanguage;
		public int iWDensity;
		public int iHDensity;
		public float fWDIP;
		public float fHDIP;
		/// <summary>
		/// This is the only field in these classes with a non-zero default; all the others start at
		/// 0, false or null.
		/// </summary>
		public float fRatioCalc = 1f;
		public double dInch;
	}

	[System.Serializable]
	public class AdsDataBanner {
		/// <summary>
		/// Each network gets one prefab. SceneHost builds them under an inactive holder, so none of
		/// them runs until it is copied.
		/// </summary>
		public GameObject goNend;
		public GameObject goZucks;
		public GameObject goAdfuri;
		public NendAdBanner gcNend;
		public ZucksAdStartShowRelativeBanner gcZucks;
		public AdfurikunUtility auAdfuri;

		public string NendApiKey;
		public string NendApiKey_Android;
		public string NendApiKey_iOS;
		public int NendSpotId;
		/// <summary>
		/// Banner spot IDs are ints, while AdsDataInters.NendSpotId_Android is a string. SceneHost
		/// therefore sets 1 here and a text ID there.
		/// </summary>
		public int NendSpotId_Android;
		public int NendSpotId_iOS;
		public string ZucksMediaID;
		public string ZucksMediaID_Android;
		public string AdfuriAppID;
		public string AdfuriAppID_Android;
		public string AdfuriAppID_iOS;

		public enumBannerType E_BannerType;
		public enumAdsPosH E_AdsPosH;
		public bool bAdjust;
		public int iMarginBottom;
		public int iMarginTop;
		public int iPinchNum;
		public float fSwitchTime;

		public bool bPreparaNend;
		public bool bPreparaZucks;
		public bool bPreparaAdfuri;
		public bool bUseNend;
		public bool bUseZucks;
		public bool bUseAdfuri;
		public int iRateNend;
		public int iRateZucks;
		public int iRateAdfuri;
		public int iDispNumNend;
		public int iDispNumZucks;
		public int iDispNumAdfuri;
		public string strNowAdn;
		public string strPrevAdn;
	}

	[System.Serializable]
	public class AdsDataInters {
		public GameObject goNend;
		public GameObject goZucks;
		public GameObject goAdfuri;
		public NendAdInterstitial gcNend;
		public ZucksAdStartShowInterstitial gcZucks;
		public AdfurikunUtility auAdfuri;

		public string NendApiKey;
		public string NendApiKey_Android;
		public string NendSpotId;
		public string NendSpotId_Android;
		public string ZucksMediaID;
		public string ZucksMediaID_Android;
		public string ImPublisherId;
		public string ImMediaId;
		public string ImMediaId_Android;
		public string ImSpotId;
		public string ImSpotId_Android;
		public string AdfuriAppID;
		public string AdfuriAppID_Android;
		public string AdfuriAppID_iOS;

		public int iFrequency;
		public int iCountFrequency;
		public float fInterval;
		public bool bOnDisp;

		public bool bUseNend;
		public bool bUseZucks;
		public bool bUseIm;
		public bool bUseAdfuri;
		public int iRateNend;
		public int iRateZucks;
		public int iRateIm;
		public int iRateAdfuri;
		public int iDispNumNend;
		public int iDispNumZucks;
		public int iDispNumIm;
		public int iDispNumAdfuri;
	}

	[System.Serializable]
	public class AdsPropertyBanner {
		/// <summary>
		/// SceneHost sets only goAdsBanner here and only goAdsInters below, and leaves the gc
		/// fields null.
		/// </summary>
		public GameObject goAdsBanner;
		public AdsManagerBanner gcAdsBanner;
	}

	[System.Serializable]
	public class AdsPropertyInters {
		public GameObject goAdsInters;
		public AdsManagerInters gcAdsInters;
	}
}
