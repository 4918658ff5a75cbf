/*
 * Holds the shared settings and scene references for the main game screen as one MonoBehaviour:
 * inspector-assigned panels and screen-edge objects, handles to other managers, NGUI widgets for
 * the footer, food, life, status and popups, and tuning numbers for food, stress, gacha and movie
 * rewards. Public fields without NonSerialized take their values from the inspector. Public fields
 * marked NonSerialized are hidden from the inspector and start from their initializers, so other
 * components read or overwrite them at runtime. Protected fields are reachable only from this
 * class and classes derived from it. Its only behaviour is reporting isReady, setting the life
 * background's draw depth, and running execSaveData when the application quits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using LitJson;
using Amazon.CognitoIdentity;
using Amazon.CognitoSync.SyncManager;
using Amazon;

public class GameMainPropertyManager : MonoBehaviour {

	/// <summary>
	/// Serialized public field, so a value saved in the scene or prefab replaces the false
	/// initializer.
	/// </summary>
	public bool isDebug = false;
	protected GameObject goDebugBtn;
	protected GameObject goDebugObj;
	[NonSerialized]
	public GameObject goEventDebugBtn;
	[NonSerialized]
	public GameObject goEventDebugObj;
	protected GameObject goDebugStatusBtn;
	protected GameObject goDebugStatusObj;
	protected GameObject goDebugChangeBtn;
	protected GameObject goDebugChangeObj;
	
	public GameObject goDummyBanner; //Nendバナー用ダミー
	protected EvolutionManager em;
	protected InteriorManager im;
	protected NtpTimeManager gcNT;
	protected ShaderManager sm;
	protected AssetBundleDownlader abd;
	protected PushManager pm;
	
	/// <summary>
	/// Holds default(DateTime), that is DateTime.MinValue, until something assigns it.
	/// </summary>
	protected DateTime lastLoginTime;

	
	/// <summary>
	/// NonSerialized keeps these text indexes out of scene data, so every run starts from 1 or 2
	/// here, whatever the inspector once held.
	/// </summary>
	[NonSerialized]
	public int iEventTextNo = 1;
	[NonSerialized]
	public int iEventRecordTextNo = 2;
	[NonSerialized]
	public int iCharaInfoTextNo = 2;
	[NonSerialized]
	public int iGachaTextNo = 2;
	[NonSerialized]
	public int iLoginBonusTextNo = 2;
	[NonSerialized]
	public int iCharaNameTextNo = 2;
	[NonSerialized]
	public int iLoadingTextNo;
	[NonSerialized]
	public string strCommonResPath = "Common/";
	/// <summary>
	/// Starts false and is exposed read-only through getReady.
	/// </summary>
	protected bool isReady = false;
	protected int iRoom = 1;
	/// <summary>
	/// Starts as a 0×0 array rather than null, so GetLength(0) and GetLength(1) both return 0 and a
	/// loop over it does nothing until it is replaced.
	/// </summary>
	protected string[,] loadingText = new string[0, 0];
	
	/// <summary>
	/// Six inspector-assigned parent objects that other UI is attached under.
	/// </summary>
	public GameObject goPanel1;
	public GameObject goPanel2;
	public GameObject goPanel3;
	public GameObject goPanel4;
	public GameObject goPanel5;
	public GameObject goPanel6;
	protected GameObject goFadeInOut;
	protected TweenAlpha twaFadeInOut;
	[NonSerialized]
	public GameObject goLayout;
	[NonSerialized]
	public GameObject goLayoutTitle;
	[NonSerialized]
	public GameObject goHand;
	[NonSerialized]
	public GameObject goFallText;
	[NonSerialized]
	public GameObject goWarning;
	[NonSerialized]
	public UILabel uilWarning;
	/// <summary>
	/// Inspector-assigned objects at the top, bottom, left and right of the screen; the
	/// NonSerialized fXMin to fYMax below start at 0 until set at runtime.
	/// </summary>
	public GameObject goTop;
	public GameObject goUnder;
	public GameObject goLeft;
	public GameObject goRight;
	[NonSerialized]
	public float fXMin;
	[NonSerialized]
	public float fXMax;
	[NonSerialized]
	public float fYMin;
	[NonSerialized]
	public float fYMax;
	protected GameObject goMask;
	protected GameObject goMaskBg;
	protected GameObject goDummyCollider;
	[NonSerialized]
	public GameObject goOverlay;
	protected GameObject goTitle;
	protected GameObject goAdsScrollView;
	public GameObject goFotterBg;
	protected GameObject goFotterBgChara;
	protected GameObject goFotterBgRoom1;
	protected GameObject goFotterBgRoom2;
	protected UISprite uisRoom1;
	protected UISprite uisRoom2;
	protected UILabel uilRoom1Name;
	protected UILabel uilRoom2Name;
	public GameObject goFotterBtns;
	public GameObject goHeaderBtns;
	[NonSerialized]
	public GameObject goCoinNum;
	protected UILabel uilCoinText;
	/// <summary>
	/// Array fields start null and must be created before they are indexed.
	/// </summary>
	protected GameObject[] goMainBtnArr;
	protected UISprite[] uisMainBtnsArr;
	protected GameObject goFotterMenu;
	protected GameObject goFotterChara;
	protected UISprite uisFotterChara;
	protected Vector3 posFotterChara;
	protected Vector2 sizeFotterChara;
	protected GameObject goCloseBtn;
	protected GameObject goRightArrow;
	protected GameObject goLeftArrow;
	protected GameObject goFoodBg;
	protected GameObject goOverCollider;
	protected GameObject goDownBtn;
	protected GameObject goUpBtn;
	protected UILabel uilS_Food1Text;
	protected UILabel uilS_Food2Text;
	protected UILabel uilS_Food3Text;
	protected GameObject goLifeBg;
	protected UISprite[] uisLife;
	protected GameObject goLifeTime;
	protected UILabel uilLifeTime;
	protected UILabel uilLifeItemNum;
	protected GameObject goEventBtn;
	protected GameObject goAssetLoading;
	[NonSerialized]
	public GameObject goFooterFrame;
	protected UILabel uilFotterDay;
	protected GameObject goStatusBtn;
	protected GameObject goCharaDay;
	protected GameObject goNoHam;
	protected GameObject goShitMark;
	public GameObject goCamera;
	protected GameObject goRecord;
	protected UILabel uilBookPageComp;
	protected GameObject goBook;
	[NonSerialized]
	public BookManager BM;
	protected GameObject goEventRecord;
	protected GameObject goBookOn;
	protected GameObject goEventOn;
	protected UILabel uilTotalComp;
	protected GameObject goAlbumMain;
	protected GameObject goItemGet;
	[NonSerialized]
	public UISprite uisItemGet;
	[NonSerialized]
	public UILabel uilItemGetTitle;
	[NonSerialized]
	public UILabel uilDescription;
	[NonSerialized]
	public BtnMng bmItemGet;
	[NonSerialized]
	public BoxCollider boItemGet;
	/// <summary>
	/// Inspector-assigned reward-movie component; it stays null if the scene leaves it empty.
	/// </summary>
	public AdfurikunMovieRewardUtility aur;
	protected GameObject goGachaMain;
	protected GameObject goLoginBonus;
	
	/******** 進化用変数 ********/
	[NonSerialized]
	public int iCTypeGetNum = 8;
	/****************************/
	
	/******** 襲撃用変数 ********/
	[NonSerialized]
	public int iSealMax = 5;
	[NonSerialized]
	public int paramMax = 300;
	[NonSerialized]
	public int paramMin;
	/// <summary>
	/// Protected defaults of 7 and 13 that derived classes can read but the inspector cannot
	/// change.
	/// </summary>
	protected int iNomarlLivingDays = 7;
	protected int iSpecialLivingDays = 13;
	[NonSerialized]
	public GameObject goChara;
	[NonSerialized]
	public CharaCtrl ccChara;
	[NonSerialized]
	public GameObject goTapEffect;
	/****************************/
	
	/******** SNS情報 ********/
	[NonSerialized]
	public string tmpCharaNo;
	[NonSerialized]
	public float fSyncWait = 5.0f;
	/*************************/
	
	/******** 動画情報 ********/
	protected float fBalloonApperTime = 180.0f;
	protected float fBallonSaveTime = 10.0f;
	[NonSerialized]
	public bool bBalloonOK = true;
	
	protected int iMovieBaseCoin = 10;
	protected int iMovieAddCoin = 100;
	
	[NonSerialized]
	public float fTakeOver = 2.0f;

	
	//進化情報
	protected GameObject goEvoPopUp;
	
	/**お仕事画面 ****/
	public bool bMainGameScene;
	/****************/
	
	protected GameObject goMoodHearts;
	protected GameObject goManpukuHearts;
	protected UISprite uisMoodHearts;
	protected UISprite uisManpukuHearts;
	protected int iNowCharaIndex;
	protected GameObject goHeartFukidashi;
	protected UISprite uisHeartFukidashi;
	protected GameObject goCharaStatus;
	protected UISprite uisStatusPhysical;
	protected UISprite uisStatusCleverness;
	protected UISprite uisStatusLove;
	protected UILabel uilStatusPhysical;
	protected UILabel uilStatusCleverness;
	protected UILabel uilStatusLove;
	protected GameObject goStatusCharaImg;
	protected UISprite uisStressHeart;
	protected GameObject goNamePlate;
	protected UILabel uilInputName;
	protected GameObject goNamePlateChara;
	protected GameObject goShopMain;
	[NonSerialized]
	public GameObject goShopPromo;
	protected GameObject goDataInheritingMain;
	protected GameObject goDataFinish;
	protected GameObject goConnecting;
	protected GameObject goMovieBalloon;
	protected BoxCollider boMovieBalloon;
	protected float fBalloonCountTime;
	protected float fBallonnCountSaveTime;
	protected GameObject goMoveText;
	protected GameObject[] goMovieCoins;
	protected int iBeforeCoin;
	protected int iGetCoin;
	protected bool bMovieCoinGet;
	protected GameObject goHeaderKirakira;
	protected bool bInholeCoin;
	protected int iGiveFoodNo;
	[NonSerialized]
	public GameObject goFoodHand;
	[NonSerialized]
	public UISprite uisFood;
	[NonSerialized]
	public GameObject goFoodCollider;
	[NonSerialized]
	public bool bGivingFood;
	[NonSerialized]
	public bool bHandApper;
	[NonSerialized]
	public int iStressLimit;
	[NonSerialized]
	public GameObject goFoodConfirm;
	protected UILabel uilFoodConfirmTitle;
	protected UISprite uisFoodConfirmImage;
	protected bool isTutorialEnd;
	public string Android_URL;
	public string iOS_URL;
	protected GameObject goSetting;
	protected UISprite uisSound;
	protected BtnMng bmSound;
	protected UISprite uisPush;
	protected BtnMng bmPush;
	[NonSerialized]
	public GameObject goLadyMain;
	protected GameObject goPrivacyPolicy;
	protected GameObject[] goScratch;
	protected GameObject goLoginBonusScratch;
	protected bool bExecScratch;
	protected GameObject goLifeLack;
	protected GameObject goMoviePopUp;
	protected GameObject goItemPopUp;
	protected GameObject goResultPopUp;
	protected int iTempIsExpansion;
	protected int iTempBuyNoAD;
	protected int iTempILifeRecNum;
	protected int iTempTollMoney;
	protected GameObject goParamImage;
	protected UISprite uisParamName;
	protected UISprite uisUp1;
	protected UISprite uisUp2;
	protected UISprite uisPlus;
	protected TweenAlpha taParamImage;
	protected TweenPosition tpParamImage;
	protected GameObject goSNSConfirm;
	protected GameObject goSNSResult;
	protected GameObject goGoBackDummy;
	protected GameObject goPopUpAD;
	
	/**ごはん情報 *****/
	protected string[] foodEffect = new string[] {
		"1,0,0,0,0,0",
		"1,3,0,0,0,10",
		"1,0,3,0,0,10",
		"1,0,0,3,0,10",
		"1,0,0,5,10,10",
		"1,10,0,0,0,0",
		"1,0,10,0,0,0",
		"1,0,0,10,0,0"
	};
	protected string[] foodEffectTmp = new string[6];
	[NonSerialized]
	public int iFoodTextIndex = 3;
	/// <summary>
	/// These limits are NonSerialized, so 3, 3, 210 and 650 hold at every start unless code changes
	/// them.
	/// </summary>
	[NonSerialized]
	public int iMaxManpuku = 3;
	[NonSerialized]
	public int iMaxMood = 3;
	[NonSerialized]
	public int iMaxStress = 210;
	[NonSerialized]
	public int iMaxStressSpecial = 650;
	[NonSerialized]
	public int iPurchaseItem = 3;
	/******************/
	
	/************* 購入用 *************/
	[NonSerialized]
	public int iCharaKind = 24;
	/// <summary>
	/// A static field holds one value for the whole application, shared by all instances and kept
	/// across scene loads; Unity does not serialize it.
	/// </summary>
	public static bool bTitleShow = false;
	/**********************************/
	
	/************* ガチャ用 ***********/
	[NonSerialized]
	public int iEventKind = 42;
	[NonSerialized]
	public int iBuyItem = 3;//ギフトは固定で3アイテム
	[NonSerialized]
	public int iTicketMax = 3;
	/**********************************/

	
	[NonSerialized]
	public int decreaseInterval = 3;
	[NonSerialized]
	public int fDtiryTime = 3;
	
	/// <summary>
	/// Created empty here so Add and Count work without a null check.
	/// </summary>
	protected List<string> loginBonusImgList = new List<string>();
	
	
	protected int iSNSCoin = 86;
	
	
	/// <summary>
	/// Returns isReady, which is false until other code sets it.
	/// </summary>
	public bool getReady () {
		return isReady;
	}
	/// <summary>
	/// NGUI draws widgets with a higher depth above lower ones in the same panel. GetComponent
	/// returns null when goLifeBg has no UISprite, and the call then throws, so goLifeBg must be
	/// assigned and carry one.
	/// </summary>
	public void setLifeBgDepth(int iDepth){
		goLifeBg.GetComponent<UISprite>().depth = iDepth;
	}
	
	#region データ保存
	/// <summary>
	/// Unity sends this message to active MonoBehaviours before the application quits; it forwards
	/// to execSaveData.
	/// </summary>
	private void OnApplicationQuit() {
		execSaveData ();
	}
	
	/// <summary>
	/// In this class the method only writes a log line; nothing is stored.
	/// </summary>
	private void execSaveData () {
		Debug.Log("OnApplicationQuit execSaveData");
	}
	#endregion
}
