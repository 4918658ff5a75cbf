/*
 * Keeps a single persistent ad controller. It reads a saved ads-on flag, instantiates the banner
 * and interstitial prefabs set in the inspector, records the language and Android screen metrics,
 * and routes show and hide requests to those ads. Awake does the setup and then either calls
 * AdAwake at once or hands off to the AdsWWW component. Until AdAwake runs, banner requests are
 * only stored in bAwakeLastShowBanner and are replayed afterwards. AdsViewFlg is checked by the
 * banner, interstitial and native-ad entry points and turns them off when false. The class also
 * drives reward video playback and a native ad canvas loaded from Resources.
 */
using UnityEngine;
using NendUnityPlugin.AD;
using NendUnityPlugin.Common;
using NendUnityPlugin.Platform;
using NendUnityPlugin.Platform.Android;
using NendUnityPlugin.Platform.iOS;
using NendUnityPlugin.Platform.Unsupported;
using ZucksAd;
using System;

public class AdsManager : MonoBehaviour {
	//AdsDataable
	[HideInInspector]
	public bool AdsViewFlg= true;

	/// <summary>
	/// When true, OnGUI draws an empty text field at recOnGui on every GUI pass.
	/// </summary>
	public bool bOnGui;
	public GameObject goFelloPush;
	private GameObject goTmp;
	/// <summary>
	/// Set by AdAwake. Before that, ctrlShowBanner only stores requests and ctrlShowInters ignores
	/// Japanese-language requests.
	/// </summary>
	private bool bAdAwake;
	public int iBannerNumInspector;
	[HideInInspector]
	public bool bBannerFit;
	private Rect recOnGui;

	/// <summary>
	/// Holds the first AdsManager to run Awake; any later copy destroys itself.
	/// </summary>
	private static AdsManager AdsManagerInstance = null;

	public AdsDataClass.AdsWWWInfo C_AdsWWWInfo = new AdsDataClass.AdsWWWInfo();
	[HideInInspector]
	public AdsDataClass.AdsDeviceInfo C_AdsDeviceInfo = new AdsDataClass.AdsDeviceInfo();
	[HideInInspector]
	public bool[] bAwakeLastShowBanner = new bool[0];
	public AdsDataClass.AdsPropertyBanner[] CArr_AdsBanner = new AdsDataClass.AdsPropertyBanner[0];
    public AdsDataClass.AdsPropertyInters C_AdsInters = new AdsDataClass.AdsPropertyInters();

    //ムービー関連 AdfuriMovie
    [HideInInspector]
    public AdfurikunMovieRewardUtility AdfuriMovie;

    /// <summary>
    /// Video_Init and ctrlShowVideo_OnReward set this to true and ctrlShowVideo sets it to false,
    /// so it records whether the latest playback was started as the reward variant.
    /// </summary>
    public bool MoviReward = false;
    /// <summary>
    /// Video_Init fills this from the Android app ID in AdfuriMovie's config on every platform;
    /// CheckShowVideo and both play methods pass it back.
    /// </summary>
    private string VideoID;


    [HideInInspector]
    public bool Task = true;
    public void Get_AdsView()
    {
        // The default of 1 means ads are on when nothing has been saved yet.
        if (PlayerPrefs.GetInt("AdsViewFlg", 1) == 1)
        {
            AdsViewFlg = true;
        }
        else
        {
            AdsViewFlg = false;
        }

    }
    
    /// <summary>
    /// Any nonzero View turns ads on now, but Get_AdsView reads back only a stored 1 as on, so
    /// callers pass 0 or 1.
    /// </summary>
    public void Set_AdsView(int View)
    {
        if (View == 0)
        {
            AdsViewFlg = false;
        }
        else
        {
            AdsViewFlg = true;
        }
        // Save writes the preference to disk now instead of waiting for the application to quit.
        PlayerPrefs.SetInt("AdsViewFlg", View);
        PlayerPrefs.Save();
    }


    void OnGUI()
	{
		if(bOnGui){
			GUI.TextField(recOnGui, string.Empty);
		}
	}

	/// <summary>
	/// Returns null until some AdsManager has finished Awake. AdsManagerBanner reads it while
	/// preparing its networks.
	/// </summary>
	public static AdsManager instance { 
			get{
				return AdsManagerInstance;
			}
	}

	void Awake()
	{
		
		// A later copy, for example from reloading the scene that holds one, destroys its own
		// GameObject so only the first instance survives.
		if (AdsManagerInstance != null)
		{
			Destroy(gameObject);
			return;
		}

        Screen.fullScreen = true;

        // The flag is loaded before any ad is created so that early requests already respect it.
        Get_AdsView();

        AdsManagerInstance = this;
		DontDestroyOnLoad(gameObject);

		// One slot per banner for show requests that arrive before AdAwake; its size comes from
		// CArr_AdsBanner.
		bAwakeLastShowBanner = new bool[CArr_AdsBanner.Length];

		//フェローのプッシュ通知インスタンス化
		if(goFelloPush != null){
			goTmp = Instantiate(goFelloPush) as GameObject;
		}

		//端末解像度からそれぞれの端末情報を出来るだけ取得しておく。
		setDeviceInfo();


		//バナー広告ごとのインスタンス化
		if(0 < CArr_AdsBanner.Length){
			for(int ii = 0; ii < CArr_AdsBanner.Length; ii++){
				if(CArr_AdsBanner[ii].goAdsBanner != null){
					// This lookup on the prefab is replaced three lines later by the component on
					// the clone, and the clone's component is the one later calls reach.
					CArr_AdsBanner[ii].gcAdsBanner = CArr_AdsBanner[ii].goAdsBanner.GetComponent<AdsManagerBanner>();
					goTmp = Instantiate(CArr_AdsBanner[ii].goAdsBanner) as GameObject;
					// Instantiate appends (Clone) to the name; copying the prefab name keeps the
					// original name on the instance.
					goTmp.name = CArr_AdsBanner[ii].goAdsBanner.name;
					CArr_AdsBanner[ii].gcAdsBanner = goTmp.GetComponent<AdsManagerBanner>();
				}
			}
		}


		//インタースティシャル広告インスタンス化
		if(C_AdsInters.goAdsInters != null){
			goTmp = Instantiate(C_AdsInters.goAdsInters) as GameObject;
			goTmp.name = C_AdsInters.goAdsInters.name;
			C_AdsInters.gcAdsInters = goTmp.GetComponent<AdsManagerInters>();
		}

		//WWW使うか使わないかで、Awakeメソッドを開始するタイミングを変える。
		if(!C_AdsWWWInfo.bUseWWW){
			// Without WWW, ad setup runs right away in the same frame.
			AdAwake();
		}else{
			if(C_AdsWWWInfo.bModeDev){
				// On this path only the URL suffix and the version and setting values are
				// prepared, and AdAwake is not called here.
				C_AdsWWWInfo.URL += "Dev/";
			}else{
				C_AdsWWWInfo.URL += "Pub/";
			}
			
			// The Android values are copied on every platform.
			C_AdsWWWInfo.Ver = C_AdsWWWInfo.Ver_Android;
			C_AdsWWWInfo.Setting = C_AdsWWWInfo.Setting_Android;
			gameObject.GetComponent<AdsWWW>().WWWConnectStart();

		}

		goTmp = null;

	}

    void Start()
    {
        Video_Init();
    }


    public void AdAwake(){

		//Banner
		if(0 < CArr_AdsBanner.Length){
			for(int ii = 0; ii < CArr_AdsBanner.Length; ii++){
				// Awake sets gcAdsBanner only for entries whose goAdsBanner is not null; the rest
				// are skipped.
				if(CArr_AdsBanner[ii].gcAdsBanner != null){
					CArr_AdsBanner[ii].gcAdsBanner.AwakeBanner();
				}
			}
		}

		//Inters
		if(C_AdsInters.gcAdsInters != null){
			C_AdsInters.gcAdsInters.AwakeInters();
		}

		// Set before the replay loop so that ctrlShowBanner acts on the banners instead of storing
		// the requests again.
		bAdAwake = true;
		//ここまでに、ShowBannerが呼ばれていたものは、ここで表示する。
		for(int ii = 0; ii < bAwakeLastShowBanner.Length; ii++){
			// Slot ii belongs to banner ii + 1 because ctrlShowBanner takes a 1-based number.
			// Slots never requested stay false, so their banners are hidden.
			ctrlShowBanner(ii + 1, bAwakeLastShowBanner[ii]);
		}
	}

	/// <summary>
	/// 指定したバナー広告に対して、表示か非表示のメソッドを叩く。
	/// </summary>
	/// <param name="iTarget">広告の種類を指定する。</param>
	/// <param name="bShow">表示か非表示のどちらにしたいか。</param>
	public void ctrlShowBanner(int iTarget, bool bShow){
        // With ads off the request becomes a hide, so it still stops a banner that is already
        // showing.
        if (!AdsViewFlg)//AdsView_Mode
        {
            bShow = false;
        }

        // iTarget is 1-based: with two banners, 2 uses index 1 and 3 returns here.
        if (CArr_AdsBanner.Length < iTarget){
			return;
		}

		//広告が初期化されてなかったら、一旦溜めておく（ステージをロードした直後はAwakeが呼ばれてないので）
		if(bAdAwake){
			// Entries whose prefab was missing have no component and are ignored.
			if(CArr_AdsBanner[iTarget - 1].gcAdsBanner == null){
				return;
			}
			if(bShow){
				// On Japanese-language devices the banner rotates among networks through
				// setDispersion; on other devices the Adfuri banner is shown directly.
				if(Application.systemLanguage == SystemLanguage.Japanese){
					CArr_AdsBanner[iTarget - 1].gcAdsBanner.setDispersion();
				}else{
					CArr_AdsBanner[iTarget - 1].gcAdsBanner.setShow("Adfuri", true);
				}
			}else{
				CArr_AdsBanner[iTarget - 1].gcAdsBanner.setHide();
			}
		}else{
			// Only the last request for each banner is kept; AdAwake replays it.
			bAwakeLastShowBanner[iTarget - 1] = bShow;
		}
	}

	public void ctrlShowInters(bool bFrequency = true, float fInterval = 9999){
        // With ads off nothing is shown. Unlike banner requests, interstitial requests made before
        // AdAwake are never stored.
        if (!AdsViewFlg)//AdsView_Mode
        {
            return;
        }

        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            // Japanese-language requests made before AdAwake are dropped, but the non-Japanese
            // branch below does not wait for AdAwake.
            if (bAdAwake){
                if (C_AdsInters.gcAdsInters != null)
                {
                    C_AdsInters.gcAdsInters.setDispersion(bFrequency, fInterval);
                }
            }
        }
        else
        {
            // Only fInterval reaches setShow here; bFrequency is used only on the Japanese path.
            if (C_AdsInters.gcAdsInters != null)
            {
                C_AdsInters.gcAdsInters.setShow("Adfuri", fInterval);
            }
        }
	}


    private void Video_Init()
    {
        // Without an assigned AdfuriMovie this returns before VideoID is set, so CheckShowVideo
        // and the play methods rely on an earlier call that got past this check.
        if (!AdfuriMovie)
        {
            return;
        }
        VideoID = AdfuriMovie.config.androidAppID;
        MoviReward = true;
        AdfuriMovie.initializeMovieReward(VideoID);
        AdfuriMovie.setMovieRewardSrcObject(gameObject);
    }

    public void ReloadMovie()
    {
        Video_Init();
    }


    public bool CheckShowVideo()
    {
        return AdfuriMovie.isPreparedMovieReward(VideoID);
    }
    public void ctrlShowVideo()
    {
        if (CheckShowVideo())
        {
            // No video is played and no flag is changed unless a video is already prepared.
            AdsViewSeting.Instance.ShowIntersView = true;
            MoviReward = false;
            AdfuriMovie.playMovieReward(VideoID);
        }
    }

    public void ctrlShowVideo_OnReward()
    {
        if (CheckShowVideo())
        {
            AdsViewSeting.Instance.ShowIntersView = true;
            MoviReward = true;
            AdfuriMovie.playMovieReward(VideoID);
        }
    }
 
    //ネイティブ広告のタグに表示フラグを送る
    [HideInInspector]
    public GameObject goNendAdNative;
    public int iNendAdNativeRefleshRate;
    private GameObject goTmpNendAdNative;      //インスタンシェート用の仮作成ゲームオブジェクト
    /// <summary>
    /// Shows or hides the native ad canvas, creating it first if needed: a scene object tagged
    /// NendNative is reused, otherwise the prefab is loaded from Resources.
    /// </summary>
    public void NendAdNative_View(bool mView)
    {
        if (!AdsViewFlg)
        {
            mView = false;
        }

        // Hiding stops any pending NendAdNative_Reflesh call before the canvas is touched.
        if ((mView == false)&& IsInvoking("NendAdNative_Reflesh"))
        {
            CancelInvoke("NendAdNative_Reflesh");
        }

        if ( goNendAdNative == null ) {
			goNendAdNative = GameObject.FindGameObjectWithTag("NendNative");
		}
		if ( goNendAdNative == null ) {
			goTmpNendAdNative = Resources.Load("Ads/NativeAd/NendAdNative_Canvas") as GameObject;
			goNendAdNative = Instantiate( goTmpNendAdNative );
			goTmpNendAdNative = null;
		}


		// The whole canvas is toggled; when showing, the NendAdNative child is also switched on in
		// case it was inactive.
		goNendAdNative.SetActive(mView);

		// 非表示の設定の時はAPIを叩いて広告を表示しないようにする
		if(mView){
			goNendAdNative.transform.FindChild("NendAdNative").gameObject.SetActive(true);
		}else{
            if (IsInvoking("NendAdNative_Reflesh")) {
                CancelInvoke("NendAdNative_Reflesh");
            }
        }
		
	}

	//背景広告画像を再度ロードして表示する
	public void NendAdNative_Reflesh(){
        // Recreates the canvas from the Resources prefab, and does nothing while ads are off.
        if (!AdsViewFlg)//AdsView_Mode
        {
            return;
        }

        // Destroy takes effect at the end of the frame, so for the rest of that frame the old
        // canvas and the new one both exist.
        Destroy(goNendAdNative);
		goNendAdNative = null;
		Resources.UnloadUnusedAssets();
		// The new canvas is always active, whatever NendAdNative_View last set.
		goNendAdNative = Instantiate(Resources.Load("Ads/NativeAd/NendAdNative_Canvas")) as GameObject;
		goNendAdNative.SetActive(true);

	}


	//端末解像度からそれぞれの端末情報を出来るだけ取得しておく
	private void setDeviceInfo(){
		// Any language not listed falls back to English.
		switch (Application.systemLanguage) {
		case SystemLanguage.Japanese:
			C_AdsDeviceInfo.enumLanguage = AdsDataClass.enumLanguage.Japanese;
			break;

		case SystemLanguage.English:
			C_AdsDeviceInfo.enumLanguage = AdsDataClass.enumLanguage.English;
			break;

		case SystemLanguage.Chinese:
			C_AdsDeviceInfo.enumLanguage = AdsDataClass.enumLanguage.Chinese;
			break;

		case SystemLanguage.Korean:
			C_AdsDeviceInfo.enumLanguage = AdsDataClass.enumLanguage.Korean;
			break;

		case SystemLanguage.French:
			C_AdsDeviceInfo.enumLanguage = AdsDataClass.enumLanguage.French;
			break;

		case SystemLanguage.German:
			C_AdsDeviceInfo.enumLanguage = AdsDataClass.enumLanguage.German;
			break;

		case SystemLanguage.Italian:
			C_AdsDeviceInfo.enumLanguage = AdsDataClass.enumLanguage.Italian;
			break;

		case SystemLanguage.Spanish:
			C_AdsDeviceInfo.enumLanguage = AdsDataClass.enumLanguage.Spanish;
			break;

		default:
			C_AdsDeviceInfo.enumLanguage = AdsDataClass.enumLanguage.English;
			break;

		}




		// On other platforms only the language is recorded; the density, ratio and inch fields
		// keep whatever they already held.
		if(Application.platform != RuntimePlatform.Android){
			return;
		}

		// Screen size in density-independent pixels, rounded: a width of 1080 pixels at density 3
		// gives 360.
		C_AdsDeviceInfo.iWDensity = getDensitySizePub(Screen.width);
		C_AdsDeviceInfo.iHDensity = getDensitySizePub(Screen.height);

		C_AdsDeviceInfo.fWDIP = getDIP(Screen.width);
		C_AdsDeviceInfo.fHDIP = getDIP(Screen.height);

		// Only screens wider than 320 dp get a ratio here: 360 dp gives 360 / 320 = 1.125, which
		// AdsManagerBanner uses to scale banner margins.
		if(320 < C_AdsDeviceInfo.iWDensity){
			C_AdsDeviceInfo.fRatioCalc = C_AdsDeviceInfo.iWDensity / 320f;
		}


		double dTmpWidth = Screen.width / C_AdsDeviceInfo.fWDIP;
		double dTmpHeight = Screen.height / C_AdsDeviceInfo.fHDIP;
		C_AdsDeviceInfo.dInch = getInch();

	}

	private static int getDensitySizePub(int size){
		AndroidJavaObject displayMetrics = new AndroidJavaObject("android.util.DisplayMetrics");
		
		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		
		AndroidJavaObject windowManager = activity.Call<AndroidJavaObject>("getWindowManager");
		AndroidJavaObject display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay");
		display.Call("getMetrics", displayMetrics);
		
		float density = displayMetrics.Get<float>("density");
		
		// Adding 0.5 before the int cast rounds positive sizes to the nearest integer: 1080 /
		// 2.625 = 411.43 becomes 411.
		return (int)(size / density + 0.5f);
	}


	private static float getDIP(int size){
		AndroidJavaObject displayMetrics = new AndroidJavaObject("android.util.DisplayMetrics");
		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject windowManager = activity.Call<AndroidJavaObject>("getWindowManager");
		AndroidJavaObject display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay");
		display.Call("getMetrics", displayMetrics);
		float density = displayMetrics.Get<float>("density");
		
		return density;
	}

	private static double getInch(){
		AndroidJavaObject displayMetrics = new AndroidJavaObject("android.util.DisplayMetrics");
		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject windowManager = activity.Call<AndroidJavaObject>("getWindowManager");
		AndroidJavaObject display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay");
		display.Call("getMetrics", displayMetrics);
		
		float xdpi = displayMetrics.Get<float>("xdpi");
		float ydpi = displayMetrics.Get<float>("ydpi");
		int width = displayMetrics.Get<int>("widthPixels");
		int height = displayMetrics.Get<int>("heightPixels");

		float widthInch = width / xdpi;
		float heightInch = height / ydpi;
		// Diagonal from the physical width and height: 1080 x 1920 pixels at 480 dpi gives 2.25
		// and 4 inches, so about 4.59 inches.
		double result = Math.Sqrt (widthInch * widthInch + heightInch * heightInch);

		return result;
	}

    private BoxCollider AdBoxC;
    public void SetBoxCollider(bool Enable)
    {
        if (!AdBoxC)
        {
            AdBoxC = gameObject.GetComponent<BoxCollider>();
        }
        AdBoxC.enabled = Enable;
    }

    public void AdfurikunIntersAdClose(int index)
    {
        // The collider is switched off only on iOS when an Adfurikun interstitial closes.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SetBoxCollider(false);
        }
    }


    // テスト用
    public void testMoveScene(string[] strArrArg)
	{
        Application.LoadLevel("Extension" + strArrArg[0]);
	}

	//ここはテストだけ。
	public void testCtrlBanner(string[] strArr){
		bool bShow = false;
		if(strArr[0] == "Show"){
			bShow = true;
		}
		// The second argument is the 1-based banner number; int.Parse throws if it is not an
		// integer.
		ctrlShowBanner(int.Parse(strArr[1]), bShow);
	}

	public void testIntersFrequencyOn(){
		ctrlShowInters();
	}

	public void testIntersFrequencyOff(){
		ctrlShowInters(false);
	}

	//Web_View広告
	public void testCtrlWV(string[] strArr){
	}

}//class AdsManager.
