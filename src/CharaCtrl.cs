/*
 * Drives one character sprite. Start waits for the interior manager, then startMove draws an
 * action index from iMoveRate through lotteryMove and runs it either as an iTween move ending in
 * moveEnd or as a frame-by-frame coroutine kept in the coroutine field; moveEnd updates parameters
 * and loops back to startMove. Shared boolean flags let startMove, moveEnd, moveToTapPoint and
 * tapChara refuse to act while eating, sleeping, on an interior, in the toilet or in a special
 * move. Food giving cuts in through discoverFood, chaseFoodHand and foodReach; taps lead to
 * makeCharaHappy, the sleeping-anger path or the wheel fall. isOp uses startMoveOp; isBook skips
 * the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects a UISprite, a UISpriteAnimation and a BoxCollider on the same GameObject, which Awake
/// fetches with GetComponent; the Animation used for the accessory jumps is fetched later, in Start
/// or on first use.
/// </summary>
public class CharaCtrl : MonoBehaviour {
	/// <summary>
	/// Every manager component comes from the single GameObject tagged Manager, read in Awake; om
	/// is fetched in Start and only when isOp is set.
	/// </summary>
	private GameObject		goManager;
	private GameMainManager gcGame;
	private InteriorManager	im;
	private NtpTimeManager	gcNT;
	private OpManager		om;
	private EvolutionManager em;
	private	AssetBundleDownlader	abd;

	/// <summary>
	/// Read from the PlayerPrefs key iNowChara in Awake, so the last stored value is used unless
	/// setCharaNO replaces it afterwards.
	/// </summary>
	[System.NonSerialized]
	public	int				iCharaNo = 0;				//Chara番号
	/// <summary>
	/// uisChara holds the frame currently shown, and uisaChara cycles frames whose names start with
	/// its namePrefix. Coroutines that set frames by hand disable uisaChara first, otherwise its
	/// next tick could replace the frame they set with changeSprite or spriteName.
	/// </summary>
	private UISprite 		uisChara;
	private UISpriteAnimation	uisaChara;
	/// <summary>
	/// Fetched in Start for the normal scene and again lazily in standardActionAccessory, which
	/// plays the jump clips on it.
	/// </summary>
	private Animation		CharaAm;
	private BoxCollider		boChara;
	/// <summary>
	/// Single effect slot: callEffect destroys whatever is here before creating the next effect.
	/// Several paths hand it to Destroy with a delay and then null the field, so a later callEffect
	/// does not remove that effect early.
	/// </summary>
	private	GameObject		goEffect;
	/// <summary>
	/// Coin left behind by the running wheel in moveONInterior4; destroyCoin removes it, invoked 7
	/// seconds after it appears or 1 second after getCoin, and OnDisable cancels a pending removal.
	/// </summary>
	private	GameObject		goCoin;

	[HideInInspector]
	public	bool			bEat = false;					//foood	食べた判定
	public	bool			isWelcome = false;				//同居する子の挙動判定フラグ true:挙動オン
	private	float			fMoveSpeed = 0.0075f;			//アニメーションスピード
	private	float			fMoveSpeedFast = 0.001f;		//アニメスピード（速い）
	private	float			fMoveSpeedFastItem = 0.0005f;	//アニメスピード、アイテム取得
	[HideInInspector]
	public	int				iFoodListNum = 0;				//Food番号(文字列 + 数字 iFoodNumはDBにない)
	/// <summary>
	/// Stroke counter and reward settings read by makeCharaHappy. With iNeedTap at 1, every counted
	/// stroke while the mood is below max resets iTapNum1 to 0 and passes iGiveNum, here 1, to
	/// iMoney; getCoin passes the same amount.
	/// </summary>
	private int				iTapNum1 = 0;					//撫でられた回数
	private int				iNeedTap = 1;					//撫でられ回数
	private int				iGiveNum = 1;					//取得コイン
	private int				iGetNum1 = 0;					//取得数1
	/// <summary>
	/// Holds the prefab loaded from Resources in specialMoveB3_2 and specialMoveB3_3 so several
	/// copies can be instantiated from it; both set it back to null at their end.
	/// </summary>
	private	GameObject		goTmp = null;					//TemporaryGameObject

	/// <summary>
	/// Set for the opening scene: Start then uses startMoveOp, startMove forwards there, and sprite
	/// names take their prefix from getSpritePrefix unless bUseDefaultPrefix is set.
	/// </summary>
	public	bool			isOp;
	/// <summary>
	/// Set for the book screen: Start returns at once, startMove and moveEnd return at their
	/// guards, and special moves parent their props under gcGame.BM.
	/// </summary>
	public	bool			isBook;
	/// <summary>
	/// When true, moveEnd runs the parameter checks before the next action. foodReach clears it
	/// when mood and Manpuku are both at max and sets it back itself when no special move follows.
	/// </summary>
	public	bool			isParaChk = true;
	private	float			fEatActWaitTime1 = 0.5f;
	private	float			fEatActWaitTime2 = 1f;

	[System.NonSerialized]
	public	bool			isPlayAnimation	= false;		//キャラ動作中判定

	[System.NonSerialized]
	public	bool			isSleeping		= false;		//眠っているかどうか　true:眠っている
	[System.NonSerialized]
	public	bool			isEating 	= false;			//foodを食べ中かどうか true:foodを食べ中
	[System.NonSerialized]
	public	bool			isDiscover	= false;			//次に食べ物を見つかっているかどうか   true:foodを見つかり中
	[System.NonSerialized]
	public	bool			isAngry		= false;			//おこり中か	true:おこり中
	[System.NonSerialized]
	public	bool			isHappy		= false;			//撫でられ中か	true:撫でられ中
	[System.NonSerialized]
	public	bool			inHouse		= false;			//インテリア移動中か	 true:インテリア移動中
	[System.NonSerialized]
	public	bool			onRunningWheel	= false;		//ランニングホイールの上か	true:乗ってる
	[System.NonSerialized]
	public	bool			onRunningWheelTap	= false;	//ランニングホイールの上でタップされたか	true:乗ってる
	[System.NonSerialized]
	public	bool			onRunningWheelTapOK	= false;	//ランニングホイールの上でタップされていいか	true:乗ってる
	[System.NonSerialized]
	public	bool			bActionAccessory = false;		//アクセサリーの場所で動いているか	true動いている
	[System.NonSerialized]
	public	bool			bAccessoryFirstEnter = false;	//アクセサリーのコライダーに入っいるか		
	[System.NonSerialized]
	public	bool			is2ndFloorWalking = false;		//2階を歩いているか true:歩ている
	[System.NonSerialized]
	public	bool			isDropFrom2nd = false;			//2階から落ちているか true:落ちている
	[System.NonSerialized]
	public	bool			isShit = false;					//トイレに入りっている　true:入っている
	[System.NonSerialized]
	public	bool			isSlide = false;				//滑り台処理中か　true:滑り台処理中
	[System.NonSerialized]
	public	bool			onRadder = false;				//はしごにのっているか	true:のっている
	[System.NonSerialized]
	public	bool			beDiscovering = false;			//食べ物を見つかったか	true:見つけられ中
	[System.NonSerialized]
	public	bool			isFoodCollierEnter = false;		//foodコライダーにはいっているか	true:はいっている
	/// <summary>
	/// Local y of gcGame.goTop, read once in Start; chkHandPosOver treats a food hand at or above
	/// this height as out of reach.
	/// </summary>
	private float			limitYPos;						//BGYLimitpos

	[System.NonSerialized]
	public	bool			bTapMove = false;				//タップして移動中か	true:移動中

	[System.NonSerialized]
	public	bool			bSpecialMoving = false;			//特殊行動中か true:特殊行動中
	[System.NonSerialized]
	public	bool			bSpecialMove = false;			//特殊行動か true:特殊行動
	
	//TYPE
	private MyLibrary.MyDataType.ObjCharaType tmpObjChara;
	private MyLibrary.MyDataType.EnumCharaState E_CharaState;

	//Coroutine 記録変数
	System.Collections.IEnumerator	coroutine = null;

	//Interior3動作再開の停止制御
	[System.NonSerialized]
	public		bool	bInterior3Stop = false;				//回転停止開始
	/// <summary>
	/// Update reads this pair every frame: while bInterior3Start is set the loop duration of
	/// trInterior3 shrinks toward 0.7 seconds, and while bInterior3Stop is set it grows until the
	/// rotation is switched to one final turn.
	/// </summary>
	[System.NonSerialized]
	public		bool	bInterior3Start	= false;			//回転開始
	//Interior3動作
	private		float	fInterior3MoveTime = 3.5f;			//回転時間
	private		float	stopTime = 0f;
	/// <summary>
	/// Loop duration the wheel starts at; Update ends the slow-down only once the duration passes
	/// oldDuration + 9, that is 13 seconds.
	/// </summary>
	private		float	oldDuration = 4f;

	//スタンダード動作
	private		float	fWaitTime;
	private		int		iMoveNumber = 0;
	/// <summary>
	/// Loop flag for the hipChange coroutine; clearing it ends the loop after the current hip3/hip4
	/// pair rather than at once.
	/// </summary>
	private		bool	bHipChange	= false;

	//動作比率
	private		Dictionary<int, int> iMoveRate;

	//Debug用抽選動作Num
	public		int		iDebugLotteryMove = 0;

	//移動処理用キャラ情報
	private		bool	bUseDefaultPrefix	= false;
	/// <summary>
	/// Prefix put before frame names by changeSprite and changeSpriteAndPrefix, built from the
	/// character No when this component is constructed; setSpritePrefix and bookCharaTap replace
	/// it. Outside the opening scene, for No A3_2, changeSprite("stand1") shows charaA3_2stand1.
	/// </summary>
	private		string	spriteNamePrefix	= "chara" + CharaDataManager.Data.charaParamData["No"];

	//キャラ情報
	private		string[,]		charaInfo;

	//キャラ情報
	private	Dictionary<string, TextAsset> dctCharaInfo;
	private bool bStoppable;	//キャラが停止可能かどうか
#region 変数
	/// <summary>
	/// fMoveTime is overwritten by whichever mover ran last, and each coroutine reads it right
	/// after setting it; specialMoveB3_4 also uses it as the step time for strokeHam.
	/// </summary>
	private	float	fMoveTime;
	private	float	movePosX;
	private	float	movePosY;
	/// <summary>
	/// Result of the 1 to 4 draw in moveEnd; only the value 1 adds a pause before the next action.
	/// </summary>
	private	int		iMoveEndType;

	//Interior3用特殊動作変数
	public	string			targetCharaNo;
	/// <summary>
	/// Lightning tween inside the B3_3 wheel prefab; Update and dashHamstar change its duration
	/// along with the wheel.
	/// </summary>
	private TweenRotation	trBLightning;
	/// <summary>
	/// goHand and goCorn are the props of specialMoveB3_4 and specialMoveC3_3; destroySpecialObj
	/// removes them if a special move is cut off.
	/// </summary>
	private	GameObject		goHand;
	private	GameObject		goCorn;
	/// <summary>
	/// Up to four objects spawned by specialMoveB3_2 and specialMoveB3_3, destroyed at the end of
	/// each or by destroySpecialObj.
	/// </summary>
	private	GameObject[]	goSpcialEffect	= new GameObject[4];
	/// <summary>
	/// Depth saved by foodReach before the character is drawn above the food hand, and restored
	/// when eating ends.
	/// </summary>
	private int		iBaseCharaDepth	= 5;

	//Interior7用特殊動作変数
	private	GameObject		goSpecialHappyTime;

	/// <summary>
	/// Loop flags: isSinging keeps singSong running, bMove keeps C3_3Move running and bMabataki
	/// keeps C3_3Mabataki running; each loop tests its flag once per cycle.
	/// </summary>
	private	bool			isSinging = false;
	private	bool			bMove = false;
	private	bool			bMabataki = false;

	private GameObject 		goUpText;
	/// <summary>
	/// Set by cancelEatBefore for the length of its pause and sink animation, and exposed through
	/// getCancelSink.
	/// </summary>
	private bool    bCancelSink = false; //FavoriteFoodで Charaの動きをキャンセル true:キャンセルしている

	/// <summary>
	/// Particle object of the current special move or of the wheel goods; allDelete and
	/// rotateFinishMethod destroy it.
	/// </summary>
	private GameObject goParticle;

	/// <summary>
	/// Rotation tween of the wheel body in use, taken from the B3_3 wheel or from interior 3;
	/// Update speeds it up and slows it down through its duration.
	/// </summary>
	private TweenRotation trInterior3;
	private float lastPos = 0f;
	[System.NonSerialized]
	public bool bOnWaterer;
	/// <summary>
	/// Targets for the interior, toilet, ladder and accessory moves, overwritten by each of them.
	/// </summary>
	private float newPosX;
	private float newPosY;
	/// <summary>
	/// Set when a slide starts with the surprised hip frames; OnTriggerEnter then stops that
	/// coroutine instead of showing the slide frame, and OnTriggerExit clears it.
	/// </summary>
	private bool bSurprise = false;
	/// <summary>
	/// Clip length of the wheel sound, used by playWheelSE to restart it 0.1 seconds before it
	/// ends.
	/// </summary>
	private	float fWhellSETime;
	/// <summary>
	/// Cleared when a slide starts so OnTriggerExit plays the happy reaction once, then set back
	/// there.
	/// </summary>
	private bool bHappyEffect = true;
	/// <summary>
	/// Candidate accessory indices collected by standardActionAccessory; only the first iSettingNum
	/// entries are filled.
	/// </summary>
	private int[]	iSettingObj;					//同居するインテリアオブジェクトの抽選
	private int		iSettingNum;
	public	string	tmpCharaNo = string.Empty;
	private float lastMoveX;
	/// <summary>
	/// Set while standardActionAccessory heads for an accessory, and cleared on withdrawal or when
	/// no accessory can be used.
	/// </summary>
	[System.NonSerialized]
	public bool bOnMultiple = false; //MultipleInteriorに乗っている	true:乗っている
	/// <summary>
	/// Index of the accessory chosen last; changeSpriteJumpFinish bumps that object.
	/// </summary>
	[System.NonSerialized]
	public int	 iTerget;
	/// <summary>
	/// Set while the character sleeps on an accessory, so tapChara takes the anger path there too.
	/// </summary>
	[System.NonSerialized]
	public bool bSleepOnMultiple = false; //MultipleInteriorに乗って眠くなる時に使用　false:MultipleInterior以外で抽選
	/// <summary>
	/// Set while riding the bike accessory; discoverFoodAfter uses it to switch the smoke off and
	/// stop the bike's shaking.
	/// </summary>
	[System.NonSerialized]
	public bool onBike = false;
	/// <summary>
	/// Taps counted while the character is on the wheel; fallChara acts on the third one and resets
	/// the count.
	/// </summary>
	private		int iTapOnRunningWheel = 0;
	private		GameObject	goCoinTap;
	#endregion

	#region 定数
	private		int iMaxCoin = 100;
	/// <summary>
	/// Gate for taps in tapChara; cleared while a tap reaction or the wheel fall plays and set
	/// again when it ends, by setTapOK or by initFlags.
	/// </summary>
	private		bool tapOK = true;
	#endregion

	/// <summary>
	/// Builds a fresh action table on each call, so earlier zeroing never carries over. Keys are
	/// the startMove case numbers and values their weights for lotteryMove, summing to 123. Entries
	/// 7, 8 and 9 are zeroed when interior slots 1, 2 and 3 are not set, leaving 88 if none are;
	/// without an InteriorManager nothing is zeroed. Entries 10 and 11 stay and are checked again
	/// when their coroutines start.
	/// </summary>
	public void setMoveRate() {
		Dictionary<int, int> moveRate = new Dictionary<int, int>() {
			{ 0,  20 },  //nomarlWalk   20
			{ 1,  20 },  //verticalWalk   20
			{ 2,  10 },  //kyoro   10
			{ 3,  7 },	 //run   7
			{ 4,  7 },	 //lookBack   7
			{ 5,  10 },  //side   10
			{ 6,  2 },	 //sleep   2
			{ 7,  15 },  //on2ndFloor   15
			{ 8,  10 },  //onInterior3   10
			{ 9,  10 },  //onInterior4   10
			{ 10, 10 },  //Accesarry   10
			{ 11,  2 }   //onWaterer     2
		};
		iMoveRate = moveRate;

		//初期部屋数によって移動する比率を変える
		if(im) {
			if(!im.bItnteriorSet[1]){
				iMoveRate[7] = 0;
			}
			if(!im.bItnteriorSet[2]){
				iMoveRate[8] = 0;
			}
			if(!im.bItnteriorSet[3]){
				iMoveRate[9] = 0;
			}
		}
	}

	/// <summary>
	/// Stops every coroutine of this component and drops the manager and prop references when the
	/// object is destroyed.
	/// </summary>
	void OnDestroy() {
		StopAllCoroutines();
		goManager = null;
		gcGame = null;
		fMoveSpeed = 0f;
		fMoveSpeedFast = 0f;
		bEat = false;
		iFoodListNum = 0; 
		fEatActWaitTime1 = 0f;
		fEatActWaitTime2 = 0f;
		goTmp = null;
	}

	/// <summary>
	/// Needs a GameObject tagged Manager in the scene; if none is found goManager is null and the
	/// first GetComponent call on it throws.
	/// </summary>
	void Awake() {
		iCharaNo = PlayerPrefs.GetInt("iNowChara");
		uisChara = GetComponent<UISprite>();
		uisaChara = GetComponent<UISpriteAnimation>();
		boChara = GetComponent<BoxCollider>();
		goManager = GameObject.FindGameObjectWithTag("Manager");
		gcGame = goManager.GetComponent<GameMainManager>();
		gcNT = goManager.GetComponent<NtpTimeManager>();
		em = goManager.GetComponent<EvolutionManager>();
		im = goManager.GetComponent<InteriorManager>();
		abd = goManager.GetComponent<AssetBundleDownlader>();
	}

	/// <summary>
	/// Runs as a coroutine because it may wait frames for im.getReady(); setMoveRate is called only
	/// after that wait, since it reads the interior slots.
	/// </summary>
	private IEnumerator Start() {
		if(isOp) {
			om = goManager.GetComponent<OpManager>();
			// In the opening scene a missing InteriorManager is allowed: the wait is skipped and
			// setMoveRate leaves every entry as built.
			if(im) {
				while(!im.getReady()){
					yield return 0;
				}
			}
			setMoveRate();
			startMoveOp();
		} else {
			if(isBook) {
				yield break;
			}
			// The hand limit is captured before the wait; this branch expects im to be present.
			limitYPos = gcGame.goTop.transform.localPosition.y;
			while(!im.getReady()){
				yield return 0;
			}
			setMoveRate();

			CharaAm = GetComponent<Animation>();

			// The first action is invoked 1.5 seconds later and goes through startMove's guards;
			// cancelStarMove or stopAllMove can still drop it.
			Invoke("startMove", 1.5f);
		}
	}

	/// <summary>
	/// Integer Random.Range excludes its upper bound, so iSelect is 1 to 4 and the default case is
	/// not reached. The pose's first frame is shown at once, then it animates at 10 frames per
	/// second for stand and 3 for the others.
	/// </summary>
	public void setSprite() {
		int iSelect = Random.Range(1, 5);
		string	strSprite	= string.Empty;
		int iRate = 10;
		switch(iSelect) {
		case 1:
			strSprite = "stand";
			iRate = 10;
			break;
		case 2:
			strSprite = "kyoro";
			iRate = 3;
			break;
		case 3:
			strSprite = "side";
			iRate = 3;
			break;
		case 4:
			strSprite = "shut";
			iRate = 3;
			break;
		default:
			break;
		}
		changeSprite(strSprite + "1");
		changeSpriteAndPrefix(strSprite, iRate);
	}

	//子のキャラ初期化用
	public void setCharaNO(int iParam) {
		iCharaNo = iParam;
	}

	//子のキャラだけの機能
	public void onOffCharaCollider(bool bOnOff) {
		// Fetches the collider if it has not been cached yet.
		if(boChara==null) {
			boChara = GetComponent<BoxCollider>();
		}
		boChara.enabled = bOnOff;
	}

	/// <summary>
	/// A shorter duration means a faster turn. Spinning up, the duration drops by the frame time
	/// each frame until it is at most 0.7. Slowing down, it grows by 1.5 times the frame time; once
	/// stopTime exceeds fInterior3MoveTime and the duration exceeds 13, the tween is switched to
	/// one final turn whose end calls rotateFinishMethod. From 0.7 the growth takes about (13 −
	/// 0.7) / 1.5 ≈ 8.2 seconds.
	/// </summary>
	private void Update() {
		//Interior3Start
		if(bInterior3Start){
			if(trInterior3.duration > 0.7f){
				trInterior3.duration -= Time.deltaTime;
			}
		} else if(bInterior3Stop) {
			trInterior3.duration += Time.deltaTime * 1.5f;
			stopTime += Time.deltaTime;
			if(stopTime > fInterior3MoveTime) {
				if(trInterior3.duration > oldDuration + 9) {
					bInterior3Stop = false;
					trInterior3.enabled = false;
					// Style.Once makes the next pass the last, so the onFinished callbacks set
					// here fire when the wheel and the lightning come to rest.
					trInterior3.style = UITweener.Style.Once;
					EventDelegate.Set(trInterior3.onFinished, rotateFinishMethod);
					trInterior3.enabled = true;
					trInterior3.PlayForward();
					if(trBLightning) {
						EventDelegate.Set(trBLightning.onFinished, rotateFinishMethodLightning);
						trBLightning.style = UITweener.Style.Once;
						trBLightning.enabled = true;
						trBLightning.PlayForward();
					}
				}
			}
		}

		// fWaitTime advances only during a special move; specialMoveA3_3 polls it.
		if(bSpecialMoving) {
			fWaitTime += Time.deltaTime;
		}
	}

#region トイレ時のキャラゲットとトイレ処理
	/// <summary>
	/// Reparents the character back to the main panel; used whenever it leaves an interior, the
	/// food hand or an accessory, and before new actions so their local coordinates refer to that
	/// panel.
	/// </summary>
	private void setCharaParent() {
		this.transform.parent = gcGame.goPanel3.transform;
	}

	public void cancelStarMove() {
		if(IsInvoking("startMove")) {
			CancelInvoke("startMove");
		}
	}

	#endregion

	#region キャラ動き
	//Foodを持つオブジェクトがY軸:0よりも上もしくしは、0の場合、スキップする
	private bool chkHandPosOver() {
		// Returns true only while food is being given, the hand exists, the character is not on
		// the second floor and the hand's local y is at or above limitYPos. Once the first three
		// tests pass it also arms the 10-second missFood timer if none is pending, even when it
		// then returns false.
		if(!gcGame.getGivingFood() || gcGame.goFoodHand==null || is2ndFloorWalking) {
			return false;
		}
		if(!IsInvoking("missFood")) {
			Invoke("missFood", 10f);
		}
		if(gcGame.goFoodHand.transform.localPosition.y >= limitYPos) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Gives up on the food: shows the sink frame at 2 frames per second, stops the tween, clears
	/// coroutine so moveEnd is not blocked later, stops every coroutine and pending startMove, and
	/// tries again in 3 seconds.
	/// </summary>
	private	void missFood() {
		changeSpriteAndPrefix("sink", 2);
		iTween.Stop(gameObject);
		if(coroutine != null) {
			StopCoroutine(coroutine);
			coroutine = null;
		}
		cancelStarMove();
		StopAllCoroutines();
		Invoke ("startMove", 3f);
	}

	/// <summary>
	/// Entry point of the action loop, reached from Start, moveEnd and many recovery paths. It does
	/// nothing while an evolution is shown, during eating, discovery, a tap reaction, a special
	/// move, a tap move, the toilet, the book screen, or before the tutorial has ended.
	/// </summary>
	public void startMove(){
		if(isOp) {
			startMoveOp();
			return;
		}
		if(em.getEvol() ||
			isEating ||
			beDiscovering ||
			isHappy ||
			bSpecialMoving ||
			bTapMove ||
			isShit ||
			isBook ||
			!gcGame.getTutorialEnd()) {

			return;
		}
		isHappy = false;
		if(goEffect) {
			Destroy(goEffect);
			goEffect = null;
		}

		// Every action starts facing the default direction; movers set their own facing after
		// this.
		transform.SetEulerAnglesY(0f);
		// When the food hand is out of reach the character just walks, vertically or horizontally
		// with equal chance, instead of drawing an action.
		if(chkHandPosOver()) {
			if(Random.Range(0, 2) == 0) {
				nomarlWalk();
			} else {
				verticalWalk();
			}
			return;
		}
		//食べ物投げて時間経過
		if(gcGame.getGivingFood() && gcGame.goFoodHand!=null && !IsInvoking("missFood")) {
			// While food is out and the hand exists, a 10-second missFood timer is armed if none
			// is pending; in every other case a pending timer is cancelled, so a second pass here
			// during food giving drops the timer the first pass armed.
			Invoke ("missFood", 10f);
		} else if(IsInvoking("missFood")) {
			CancelInvoke("missFood");
		}

		if(gcGame.getTutorialEnd()) {
			// setCharaParent runs before the action so every mover starts from the main panel's
			// coordinates.
			iMoveNumber = lotteryMove();
			setCharaParent();
			DebugLogger.Log("iMoveNumber :: "+iMoveNumber);
			// Cases 0, 1 and 3 are plain iTween moves whose onComplete calls moveEnd. The others
			// run as coroutines stored in coroutine; while it is non-null moveEnd will not start
			// the next action, so each coroutine clears it before calling or invoking moveEnd.
			// Cases 7 to 11 also set isPlayAnimation, which moveEnd clears.
			switch(iMoveNumber) {
			case 0:
				nomarlWalk();
				break;
			case 1:
				verticalWalk();
				break;
			case 2:
				coroutine = kyoroKyoro(5f, 0.2f, true);
				StartCoroutine(coroutine);
				break;
			case 3:
				run();
				break;
			case 4:
				coroutine = lookBack();
				StartCoroutine(coroutine);
				break;
			case 5:
				coroutine = sideStop();
				StartCoroutine(coroutine);
				break;
			case 6:
				coroutine = sleepAndWakeUp(true);
				StartCoroutine(coroutine);
				break;
			case 7:
				isPlayAnimation = true;
				coroutine = moveONInterior2();
				StartCoroutine(coroutine);
				break;
			case 8:
				isPlayAnimation = true;
				coroutine = moveONInterior3();
				StartCoroutine(coroutine);
				break;
			case 9:
				isPlayAnimation = true;
				coroutine = moveONInterior4();
				StartCoroutine(coroutine);
				break;
			case 10:
				isPlayAnimation = true;
				StopCoroutine("standardActionAccessory");
				coroutine = standardActionAccessory();
				StartCoroutine(coroutine);
				break;

			case 11:
				isPlayAnimation = true;
				coroutine = moveONInteriorWaterer();
				StartCoroutine(coroutine);
				break;
			default:
				nomarlWalk();
				break;
			}
		} else {
			changeSpriteAndPrefix("stand", 10);
			uisaChara.enabled = true;
		}
	}
	
	/// <summary>
	/// iDebugLotteryMove forces a case for testing; since 0 means off, case 0 cannot be forced this
	/// way.
	/// </summary>
	private int lotteryMove() {
		if(iDebugLotteryMove > 0) {
			return	iDebugLotteryMove;
		}
		return ProbabilityCalclator.DetermineFromDict<int>(iMoveRate);
	}

	/// <summary>
	/// Walks horizontally to a random x between gcGame.fXMin and fXMax at 100 units per second,
	/// keeping y: from x −100 to x 50 takes 150 / 100 = 1.5 seconds. The sprite is mirrored with Y
	/// rotation 180 when the target lies to the left.
	/// </summary>
	private void nomarlWalk() {
		changeSpriteAndPrefix("walk", 3);
		uisaChara.enabled = true;
		movePosX = Random.Range(gcGame.fXMin, gcGame.fXMax);
		fMoveTime = calcMoveTime(transform.localPosition, new Vector3(movePosX, transform.localPosition.y, 0), 100);
		iTween.MoveTo (gameObject, iTween.Hash("x", movePosX,
		                                       "easeType", "linear", "isLocal", true, "time", fMoveTime,
		                                       "onComplete", "moveEnd", "onCompletetarget", this.gameObject));
		if(movePosX < transform.localPosition.x) {
			transform.SetEulerAnglesY(180f);
		} else {
			transform.SetEulerAnglesY(0f);
		}
	}

	/// <summary>
	/// Walks to a random point in the move area. Downward targets use the frontwalk frames, upward
	/// ones the hip frames driven by hipChange, which moveEnd ends by clearing bHipChange. Facing
	/// is the reverse of nomarlWalk: Y rotation 0 when the target lies to the left.
	/// </summary>
	private void verticalWalk() {
		uisaChara.enabled = true;
		movePosX = Random.Range(gcGame.fXMin, gcGame.fXMax);
		movePosY = Random.Range(gcGame.fYMin, gcGame.fYMax);
		if(movePosX < transform.localPosition.x) {
			transform.SetEulerAnglesY(0f);
		} else {
			transform.SetEulerAnglesY(180f);
		}

		//手前に歩くなら
		if(movePosY < transform.localPosition.y) {
			changeSpriteAndPrefix("frontwalk", 3);
			// When |current y| − |target y| is below 15 the target is shifted by 15, up in this
			// branch and down in the other; the 100-units-per-second time below uses the shifted
			// target.
			if(Mathf.Abs(transform.localPosition.y) - Mathf.Abs(movePosY) < 15f) {
				movePosY += 15f;
			}

		} else {
			bHipChange = true;
			StartCoroutine("hipChange");
			if(Mathf.Abs(transform.localPosition.y) - Mathf.Abs(movePosY) < 15f) {
				movePosY -= 15f;
			}
		}

		fMoveTime = calcMoveTime(transform.localPosition, new Vector3(movePosX, movePosY, 0f), 100);

		iTween.MoveTo (gameObject, iTween.Hash("x", movePosX, "y", movePosY,
		                                       "easeType", "linear", "isLocal", true, "time", fMoveTime,
		                                       "onComplete", "moveEnd", "onCompletetarget", this.gameObject));
	}

	public	void	setHipChange(bool OnOff) {
		bHipChange = OnOff;
	}

	/// <summary>
	/// Alternates hip3 and hip4 every 0.2 seconds with the animator off until bHipChange is
	/// cleared. It is started by name, so StopCoroutine("hipChange") elsewhere ends it at once.
	/// </summary>
	IEnumerator hipChange() {
		uisaChara.enabled = false;
		while(bHipChange) {
			changeSprite("hip3");
			yield return new WaitForSeconds(0.2f);
			changeSprite("hip4");
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Shows kyoro1 for waitSec and kyoro2 for waitSec × keisu, keisu drawn from 3 to 7 each round,
	/// and subtracts that time from loopSec. With loopSec 5, waitSec 0.2 and keisu 5 each round
	/// takes 1.2 seconds and five rounds run, about 6 seconds. With bRestart false the caller
	/// carries on by itself.
	/// </summary>
	IEnumerator kyoroKyoro(float loopSec, float waitSec, bool	bRestart) {
		uisaChara.enabled = false;

		while(loopSec > 0f) {
			keisu = Random.Range(3, 8);
			changeSprite("kyoro1");
			yield return new WaitForSeconds(waitSec);
			changeSprite("kyoro2");
			yield return new WaitForSeconds(waitSec * keisu);
			loopSec -= waitSec * keisu + waitSec;
		}
		// coroutine is cleared first because moveEnd returns early while it is set.
		if(bRestart) {
			coroutine = null;
			moveEnd();
		}
	}
	
	/// <summary>
	/// Dashes at 5 frames per second toward a random x and y. The time is taken from the horizontal
	/// distance only at 300 units per second, so x 0 to x 150 takes 0.5 seconds whatever the
	/// vertical change.
	/// </summary>
	private void run() {
		changeSpriteAndPrefix("dash", 5);
		uisaChara.enabled = true;
		movePosX = Random.Range(gcGame.fXMin, gcGame.fXMax);
		movePosY = Random.Range(gcGame.fYMin, gcGame.fYMax);
		fMoveTime = calcMoveTime(transform.localPosition, new Vector3(movePosX, transform.localPosition.y, 0), 300f);
		iTween.MoveTo (gameObject, iTween.Hash("x", movePosX, "y", movePosY,
		                                       "easeType", "linear", "isLocal", true, "time", fMoveTime,
		                                       "onComplete", "moveEnd", "onCompletetarget", this.gameObject));
		if(movePosX < transform.localPosition.x) {
			transform.SetEulerAnglesY(180f);
		} else {
			transform.SetEulerAnglesY(0f);
		}
	}

	/// <summary>
	/// Turns away, shows back1/back2 for 3 seconds as 15 pairs of 0.1-second frames, turns back
	/// through back3, stands for 1.5 seconds and ends with moveEnd.
	/// </summary>
	IEnumerator lookBack() {
		uisaChara.enabled = false;

		//ここで後ろダッシュの表情を見せる
		yield return TurnAround();
		coroutine = backRepetition(3f, 0.1f);
		yield return StartCoroutine(coroutine);
		changeSprite("back3");
		yield return new WaitForSeconds(0.1f);
		changeSpriteAndPrefix("stand", 10);
		yield return new WaitForSeconds(1.5f);
		coroutine = null;
		moveEnd();
	}
	
	/// <summary>
	/// Inserts one transition frame when the current frame is a back or stand frame. coroutine is
	/// cleared before the delayed moveEnd so that call is not blocked.
	/// </summary>
	IEnumerator sideStop() {
		uisaChara.enabled = false;
		//状態が違う場合はここで修正
		if(uisChara.spriteName == spriteNamePrefix + "back1" ||
			uisChara.spriteName == spriteNamePrefix + "back2") {
			changeSprite("back3");
			yield return new WaitForSeconds(0.1f);
		} else if(uisChara.spriteName == spriteNamePrefix + "stand1" ||
			uisChara.spriteName == spriteNamePrefix + "stand2") {
			changeSprite("kyoro2");
			yield return new WaitForSeconds(0.1f);
		}
		changeSpriteAndPrefix("side", 10);
		coroutine = null;
		Invoke("moveEnd", 1.5f);
	}

	/// <summary>
	/// Sleep sequence: turn away, hip frames for 6 seconds under a Sleep effect, yawn under a
	/// WakeUp effect, shake for 2 seconds, then stand. A call while already sleeping returns at
	/// once. bRestart decides whether it ends by scheduling startMove; changeSpriteOnAccesarry
	/// passes false and continues itself.
	/// </summary>
	public IEnumerator sleepAndWakeUp(bool bRestart) {
		//眠っているかを判定
		if(isSleeping) {
			yield break; //すでに寝ているので強制的に動作を終わらせます
		} else {
			//眠る最初の動きを処理
			StopCoroutine("kyoroKyoro");
			// These name-based stops reach loops started by name, such as hipChange, so they
			// cannot overwrite the sleep frames.
			StopCoroutine("hipChange");
			this.transform.SetEulerAnglesY(0f);

			isSleeping = true;
			uisaChara.enabled = false;
			yield return StartCoroutine("TurnAround");
			yield return new WaitForSeconds(0.5f);
			changeSprite("hip1");
			yield return new WaitForSeconds(0.5f);

			callEffect("Sleep", new Vector3(67f, 130f, 0f));

			// 6 seconds at 0.5 seconds per frame gives six hip1/hip2 pairs.
			coroutine = hipRepetition(6f, 0.5f);
			yield return StartCoroutine(coroutine);
			yield return new WaitForSeconds(0.5f);
			Destroy(goEffect);
			goEffect = null;
			
			callEffect("WakeUp", new Vector3(45, 90f, 0f));
			// A frame rate of 0 shows the single yawn frame with the animator off.
			changeSpriteAndPrefix("yawn", 0);

			if(!isWelcome) {
				// && binds tighter than ||, so the effect is mirrored and placed at (80, 60) when
				// getSpecial() is false and iEvol is 2, and for C3_5 in every case; otherwise it
				// sits unmirrored at (−60, 45). The TweenRotation ends are set to the same angle
				// so its tween keeps that facing; with isWelcome set it is always unmirrored.
				if(!CharaDataManager.Data.getSpecial() && CharaDataManager.Data.getCharaData("iEvol") == 2 || CharaDataManager.Data.getCharaDataStr("No") == "C3_5") {
					this.goEffect.transform.SetEulerAnglesY(-180f);
					this.goEffect.GetComponent<TweenRotation> ().from.y = -180f;
					this.goEffect.GetComponent<TweenRotation> ().to.y = -180f;
					this.goEffect.transform.localPosition = new Vector3(80f, 60f, 0f);
				} else {
					this.goEffect.transform.SetEulerAnglesY(0f);
					this.goEffect.GetComponent<TweenRotation> ().from.y = 0f;
					this.goEffect.GetComponent<TweenRotation> ().to.y = 0f;
					this.goEffect.transform.localPosition = new Vector3(-60, 45f, 0f);
				}
			} else {
				this.goEffect.transform.SetEulerAnglesY(0f);
				this.goEffect.GetComponent<TweenRotation> ().from.y = 0f;
				this.goEffect.GetComponent<TweenRotation> ().to.y = 0f;
				this.goEffect.transform.localPosition = new Vector3(-60, 45f, 0f);
			}
			
			// A pingPong tween of 1 unit every 0.01 seconds shakes the character until the
			// iTween.Stop below.
			iTween.MoveTo (gameObject, iTween.Hash("x", transform.localPosition.x - 1f,
			                                       "easeType", "linear", "isLocal", true, "time", 0.01f, "loopType", iTween.LoopType.pingPong));

			yield return new WaitForSeconds(2.0f);
			changeSprite("shut1");
			yield return new WaitForSeconds(0.1f);
			Destroy(goEffect);
			goEffect = null;
			uisaChara.enabled = true;
			iTween.Stop(gameObject);
			changeSpriteAndPrefix("stand", 10);
			isSleeping = false;
			coroutine = null;

			// After waking, a character already inside the food collider goes to foodReach after a
			// 1-second surprise; otherwise pending food is chased through discoverFood.
			if(isFoodCollierEnter) {
				goEffect = MyLibrary.MyMethod.setInstantiate("Effect/EffectBikkuri");
				MyLibrary.MyMethod.setParrent(ref goEffect, ref gcGame.goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
				changeSpriteAndPrefix("stand", 10);
				yield return new WaitForSeconds(1f);
				StartCoroutine("foodReach");
			} else if(gcGame.getGivingFood()) {
				StartCoroutine("discoverFood");
			} else if(bRestart) {
				Invoke ("startMove", 1.5f);
			}
		}
	}

	/// <summary>
	/// End of every ordinary action. The per-action flags are cleared first, so even a refused call
	/// leaves them reset. It returns while a discovery, eating, tap, special, toilet or book state
	/// holds or a coroutine is still recorded, leaving the restart to that path.
	/// </summary>
	private void moveEnd() {
		bActionAccessory = false;
		is2ndFloorWalking = false;
		isPlayAnimation = false;
		bHipChange = false;

		if(beDiscovering || isEating || isHappy || bSpecialMoving || bTapMove || isShit || isBook || coroutine != null) {
			return;
		}

		if(gcGame.getTutorialEnd()) {
			if(isParaChk) {
				// When im.chkShitTime(true) returns true this call ends here without scheduling
				// the next action; otherwise the parameter decay, stress, evolution check and
				// footer update run once per finished action.
				if(im.chkShitTime(true)) {
					return;
				}
				im.addShit();
				CharaDataManager.Data.chkMoodDecrease();
				CharaDataManager.Data.chkManpukuDecrease();
				CharaDataManager.Data.chkStress();

				em.setShowFade(true);
				StartCoroutine(em.judgeEvolutuion());
				gcGame.setFotterDay();
			}
		}

		// Random.Range(1, 5) yields 1 to 4: with 1, one draw in four, the character stands for 1.5
		// seconds first; 2 to 4 reach the default branch and start the next action at once. A
		// pending startMove is cancelled beforehand so only one start happens.
		iMoveEndType = Random.Range(1, 5);
		if(IsInvoking("startMove")) {
			CancelInvoke("startMove");
		}
		switch(iMoveEndType) {
		case 1:
			transform.SetEulerAnglesY(0f);
			changeSpriteAndPrefix("stand", 10);
			uisaChara.enabled = true;
			Invoke ("startMove", 1.5f);
			break;
		case 2:
		default:
			startMove();
			break;
		}
	}

	/// <summary>
	/// back3, back2, back1 at 0.1-second steps; the loop body runs once.
	/// </summary>
	IEnumerator TurnAround() {
		for(int i = 0; i < 1; i++) {
			changeSprite("back3");
			yield return new WaitForSeconds(0.1f);
			changeSprite("back2");
			yield return new WaitForSeconds(0.1f);
			changeSprite("back1");
		}
	}

	/// <summary>
	/// Each round lasts 2 × waitSec, so the round count is loopSec / (2 × waitSec) rounded up: 3
	/// seconds at 0.1 gives 15.
	/// </summary>
	IEnumerator backRepetition(float loopSec, float waitSec) {
		uisaChara.enabled = false;
		while(loopSec > 0f) {
			changeSprite("back1");
			yield return new WaitForSeconds(waitSec);
			changeSprite("back2");
			yield return new WaitForSeconds(waitSec);
			loopSec -= waitSec * 2;
		}
	}
	
	/// <summary>
	/// Written by kyoroKyoro each round and kept as a field between calls.
	/// </summary>
	private int		keisu	= 1;
	/// <summary>
	/// Same timing as backRepetition with hip1/hip2: hipRepetition(6, 0.5) gives six rounds, and
	/// goToToilet passes the walk time so the frames last as long as the move.
	/// </summary>
	public IEnumerator hipRepetition(float loopSec, float waitSec) {
		uisaChara.enabled = false;
		while(loopSec > 0f) {
			changeSprite("hip1");
			yield return new WaitForSeconds(waitSec);
			changeSprite("hip2");
			yield return new WaitForSeconds(waitSec);
			loopSec -= waitSec * 2;
		}
	}

	#endregion

	#region ユーティリティ - 移動距離とスピードから移動時間を求める
	/// <summary>
	/// Time in seconds = straight-line distance / speed, in the units of the positions passed:
	/// local units for most callers, world units for moveToTapPoint with speed 1. 300 local units
	/// at speed 100 take 3 seconds, equal positions give 0, and every caller passes a positive
	/// constant speed.
	/// </summary>
	private float calcMoveTime(Vector3 oldPos, Vector3 newPos, float speed) {
		
		//現在地から移動場所までの直線（移動距離）
		float distance = Vector3.Distance(oldPos, newPos);
		
		//100 や 300は　スピード調整用の数値
		return distance / speed;
	}
	
	#endregion

	#region ユーティリティ - スプライトの変更(Prefix、Speedも含む)

	/// <summary>
	/// Shows the first frame of a pose and, for a positive frame rate, points the animator at that
	/// pose. yawn and sink are single frames with no 1 suffix. changeSpriteAndPrefix("walk", 3)
	/// shows &lt;prefix&gt;walk1 and cycles &lt;prefix&gt;walk frames at 3 per second; a rate of 0
	/// disables the animator and leaves the still frame.
	/// </summary>
	public void changeSpriteAndPrefix(string newSpriteName, int frameRate) {
		if(newSpriteName=="yawn" || newSpriteName=="sink") {
			changeSprite(newSpriteName);
		} else {
			changeSprite(newSpriteName + "1");
		}
		if(frameRate > 0) {
			// In the opening scene without bUseDefaultPrefix the prefix comes from the GameObject
			// name through getSpritePrefix.
			if(!isOp || bUseDefaultPrefix){
				uisaChara.namePrefix = spriteNamePrefix + newSpriteName;
			} else {
				uisaChara.namePrefix = getSpritePrefix() + newSpriteName;
			}
			uisaChara.framesPerSecond = frameRate;
			uisaChara.enabled = true;
		} else {
			uisaChara.enabled = false;
		}
	}
	
	/// <summary>
	/// Same prefix rule as changeSpriteAndPrefix; the animator is left as it is, so callers disable
	/// it first when the frame must stay.
	/// </summary>
	public void changeSprite(string newSpriteName) {
		if(!isOp || bUseDefaultPrefix){
			uisChara.spriteName = spriteNamePrefix + newSpriteName;
		} else {
			uisChara.spriteName = getSpritePrefix() + newSpriteName;
		}
	}

	public	void	setSpritePrefix(string strParam) {
		spriteNamePrefix = strParam;
	}

	public	void	setUseDefaultPrefix(bool OnOff) {
		bUseDefaultPrefix = OnOff;
	}

	#endregion

	#region エフェクト

	/// <summary>
	/// Replaces the single effect: the old one is destroyed and a copy of Effect/Effect&lt;name&gt;
	/// becomes a child of the character at v3Pos. Happy gets a fixed depth of 111, Sleep keeps its
	/// prefab depth, and every other effect is drawn one above the character.
	/// </summary>
	public void callEffect(string effectName, Vector3 v3Pos) {
		if(goEffect) {
			Destroy(goEffect);
			goEffect = null;
		}
		goEffect = MyLibrary.MyMethod.setInstantiate("Effect/Effect" + effectName);
		goEffect.transform.parent = gameObject.transform;
		MyLibrary.MyMethod.setLocalScale(ref goEffect, Vector3.one);
		MyLibrary.MyMethod.setLocalPosition(ref goEffect, v3Pos);
		if(effectName == "Happy") {
			goEffect.GetComponent<UISprite>().depth = 111;
		} else if(effectName != "Sleep") {
			goEffect.GetComponent<UISprite>().depth = uisChara.depth + 1;
		}
	}

	#endregion
	
	#region 怒り表現
	/// <summary>
	/// Plays the angry sound, shows the Angry effect at position 1 from CharaDataManager and cycles
	/// the angry frames at 3 per second.
	/// </summary>
	private	void charaAngry() {
		AudioController.Play("SE_chara_angry");

		callEffect("Angry", CharaDataManager.Data.getCharaPos(1));

		changeSpriteAndPrefix("angry", 3);
	}

	public void changeJumpSprite() {
		changeSprite("walk1");
	}

	#endregion

	#region トイレ処理
	/// <summary>
	/// Toilet visit: with collisions off it walks to a random x within 40 units of interior 5 at
	/// that interior's y, at 200 units per second, shakes on the spot for 3 seconds and leaves a
	/// Layout/Shit instance in im.goShit[im.iNowShit]. Afterwards the colliders come back and food
	/// handling resumes as after sleeping.
	/// </summary>
	private IEnumerator goToToilet() {
		cancelStarMove();
		isPlayAnimation = true;
		isShit = true;
		onOffCharaCollider(false);
		im.toiletColliderOnOff (false);
		setCharaParent();
		if(IsInvoking("missFood")) {
			CancelInvoke("missFood");
		}
		// Name-started loops are stopped so they cannot change frames during the visit.
		StopCoroutine("kyoroKyoro");
		StopCoroutine("changeSpriteOnAccesarry");
		StopCoroutine("withdrawalAccesarry");
		StopCoroutine("hipChange");

		newPosX = Random.Range(im.goInterior[5].transform.localPosition.x - 40f, im.goInterior[5].transform.localPosition.x + 40f);
		newPosY = im.goInterior[5].transform.localPosition.y;
		fMoveTime = calcMoveTime(transform.localPosition, new Vector3(newPosX, newPosY, 0f), 200);

		// Moving down uses the frontwalk frames; moving up runs hipRepetition for the length of
		// the walk at 0.1 seconds per frame. Facing depends on which side the target lies.
		if(transform.localPosition.x > newPosX) {
			if(gameObject.transform.localPosition.y > newPosY) {
				transform.SetEulerAnglesY(0f);
				changeSpriteAndPrefix("frontwalk", 5);
			} else {
				coroutine = hipRepetition(fMoveTime, 0.1f);
				StartCoroutine(coroutine);
				transform.SetEulerAnglesY(180f);
			}
		} else {
			if(gameObject.transform.localPosition.y > newPosY) {
				transform.SetEulerAnglesY(180f);
				changeSpriteAndPrefix("frontwalk", 5);
			} else {
				coroutine = hipRepetition(fMoveTime, 0.1f);
				StartCoroutine(coroutine);
				transform.SetEulerAnglesY(0f);
			}
		}
		iTween.MoveTo (gameObject, iTween.Hash("x", newPosX, "y", newPosY, "easeType", "linear", "isLocal", true, "time", fMoveTime));
		// Drawn one above the toilet sprite during the visit.
		uisChara.depth = im.goInterior[5].GetComponent<UISprite>().depth + 1;
		
		// 0.3 seconds of slack after the tween's end before the hip1 pose.
		yield return new WaitForSeconds(fMoveTime + 0.3f);
		coroutine = null;
		uisaChara.enabled = false;
		changeSprite("hip1");

		yield return new WaitForSeconds(0.3f);
		iTween.MoveTo (gameObject, iTween.Hash("x", gameObject.transform.localPosition.x + 1f,
		                                       "easeType", "linear", "isLocal", true, "time", 0.01f, "loopType", iTween.LoopType.pingPong));
		yield return new WaitForSeconds(3f);

		iTween.Stop(gameObject);
		// The new object starts 35 units up under gcGame.goChara and slides to y 0 in 0.5 seconds;
		// its BtnMng argument gets its slot index and im.jugdeRareShit is called for that slot.
		im.goShit[im.iNowShit] = MyLibrary.MyMethod.setInstantiate("Layout/Shit");
		MyLibrary.MyMethod.setParrent(ref im.goShit[im.iNowShit], ref gcGame.goChara, Vector3.one, new Vector3(0f, 35f, 0f), "None");
		im.goShit[im.iNowShit].GetComponent<UISprite>().depth = uisChara.depth + 1;
		im.goShit[im.iNowShit].GetComponent<BtnMng>().strArrArg[0] = im.iNowShit.ToString();
		im.jugdeRareShit(im.iNowShit);
		iTween.MoveTo(im.goShit[im.iNowShit], iTween.Hash("y", 0, "easeType", "linear", "isLocal", true, "time", 0.5f));

		yield return new WaitForSeconds(1.5f);

		// After 1.5 seconds it is moved under interior 5, if it has not been destroyed meanwhile,
		// so it stays with that interior.
		if(im.goShit[im.iNowShit]) {
			im.goShit[im.iNowShit].transform.parent = im.goInterior[5].transform;
		}

		isShit = false;

		im.toiletColliderOnOff(true);
		onOffCharaCollider(true);

		if(isFoodCollierEnter) {
			goEffect = MyLibrary.MyMethod.setInstantiate("Effect/EffectBikkuri");
			MyLibrary.MyMethod.setParrent(ref goEffect, ref gcGame.goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
			changeSpriteAndPrefix("stand", 10);
			yield return new WaitForSeconds(1f);
			StartCoroutine("foodReach");
		} else if(gcGame.getGivingFood()) {
			StartCoroutine("discoverFood");
		} else {
			startMove();
		}
	}
	#endregion

	#region タップで移動
	/// <summary>
	/// Walks to a tapped world position. It refuses in any busy state, including the wheel,
	/// waterer, accessory, ladder, second floor, sleep, toilet and anger. Otherwise the collider is
	/// off for the walk, the flags are reset, and moveToTapPointEnd resumes the loop.
	/// </summary>
	public void moveToTapPoint(Vector3 tapPoint) {
		if(em.getEvol() ||
			isEating ||
			beDiscovering ||
			isHappy ||
			bSpecialMoving ||
			is2ndFloorWalking ||
			onRunningWheel ||
			bOnWaterer ||
			bActionAccessory ||
			onRadder ||
			isSleeping ||
			isShit ||
			isDropFrom2nd ||
			isSlide ||
			isAngry
			) {
			return;
		}
		coroutine = null;
		GetComponent<BoxCollider>().enabled = false;
		initFlags(false);
		bTapMove = true;
		setCharaParent();
		// Effects, every running action, the tween and any pending start are dropped before the
		// new walk.
		delEffect();
		//タップする前の動き止める
		stopAllMove();
		
		//タップした場所へ移動する → 値と移動速度を求める
		fMoveTime = calcMoveTime(transform.position, tapPoint, 1);
		movePosX = tapPoint.x;
		movePosY = tapPoint.y;
		
		//手前に歩くなら
		if(movePosX < transform.position.x) {
			transform.SetEulerAnglesY(0f);
		} else {
			transform.SetEulerAnglesY(180f);
		}
		if(movePosY < transform.position.y) {
			changeSpriteAndPrefix("frontwalk", 3);
			if(Mathf.Abs(transform.position.y) - Mathf.Abs(movePosY) < 15f) {
				movePosY += 15f;
			}
		} else {
			bHipChange = true;
			StartCoroutine("hipChange");
			if(Mathf.Abs(transform.position.y) - Mathf.Abs(movePosY) < 15f) {
				movePosY -= 15f;
			}
		}
		//中心で地面に引っ付くようにする
		uisChara.pivot = UIWidget.Pivot.Center;

		// Unlike the other movers this tween runs in world space, and its time comes from
		// calcMoveTime with speed 1, so a tap 0.5 world units away takes 0.5 seconds. The pivot is
		// centred for the walk and set back to bottom in moveToTapPointEnd.
		iTween.MoveTo(gameObject, iTween.Hash("x", tapPoint.x, "y", tapPoint.y,
		                                      "easeType", "linear", "time", fMoveTime,
		                                      "onComplete", "moveToTapPointEnd",
		                                      "onCompletetarget", this.gameObject));
	}

	/// <summary>
	/// bTapMove is cleared before the 1.5-second startMove is invoked because startMove refuses
	/// while it is set; the collider is turned back on last.
	/// </summary>
	public	void	moveToTapPointEnd() {
		//エフェクト削除
		gcGame.delTapEffect();
		//初期相対位置に戻す
		uisChara.pivot = UIWidget.Pivot.Bottom;

		StopCoroutine("hipChange");

		//動作再開
		transform.SetEulerAnglesY(0f);
		changeSpriteAndPrefix("stand", 10);
		uisaChara.enabled = true;
		bTapMove = false;
		Invoke("startMove", 1.5f);

		GetComponent<BoxCollider>().enabled = true;
	}

	#endregion

	#region 全ての動作ストップメソッド
	/// <summary>
	/// Removes spawned objects and stops activity. With isFoodSituation false it also removes the
	/// effect and stops every coroutine. The recorded coroutine is stopped unless this is a food
	/// situation while sleeping, so a sleep in progress is not cut short by food. A pending
	/// startMove and the tween stop in every case.
	/// </summary>
	public void allDelete(bool isFoodSituation) {
		if(goParticle) {
			Destroy(goParticle);
			goParticle = null;
		}
		if(goCoin) {
			Destroy(goCoin);
			goCoin = null;
		}
		if(gcGame && gcGame.goFallText) {
			Destroy(gcGame.goFallText);
			gcGame.goFallText = null;
		}
		if(!isFoodSituation) {
			if(goEffect) {
				Destroy(goEffect);
				goEffect = null;
			}
			StopAllCoroutines();
		}
		//動作制限
		if(coroutine != null) {
			if(!isFoodSituation || !isSleeping) {
				StopCoroutine(coroutine);
				coroutine = null;
			}
		}
		bHipChange = false;
		cancelStarMove();
		iTween.Stop(gameObject);
	}

	public void delEffect() {
		if(goEffect) {
			Destroy(goEffect);
			goEffect = null;
		}
	}

	/// <summary>
	/// Disabling the component resets every flag, runs a full cleanup and cancels a pending coin
	/// removal.
	/// </summary>
	private	void	OnDisable() {
		initFlags(false);
		allDelete(false);
		if(IsInvoking("destroyCoin")) {
			CancelInvoke("destroyCoin");
		}
	}

	/// <summary>
	/// Resets the tap gate and state flags. With isFoodSituation true, eating, toilet, sleep and
	/// second-floor flags are kept so food handling can still see them; beDiscovering and the
	/// special-move flags are not touched here.
	/// </summary>
	public	void	initFlags(bool	isFoodSituation) {
		tapOK = true;
		isPlayAnimation	= false;
		if(!isFoodSituation) {
			isEating = false;
			isShit = false;
			isSleeping = false;
			is2ndFloorWalking = false;
		}
		bTapMove = false;
		isAngry = false;
		isHappy	= false;
		inHouse = false;
		onRunningWheel = false;
		onRunningWheelTap = false;
		onRunningWheelTapOK = false;
		bActionAccessory = false;
		bAccessoryFirstEnter = false;
	}
	#endregion

	#region  Opシーン用の処理
	/// <summary>
	/// Opening-scene version of startMove: fixed bounds and the same lottery, but only cases 0 to 6
	/// exist here, so a draw of 7 to 11 falls to nomarlWalk. The depth is reset to 5 first.
	/// </summary>
	public	void	startMoveOp() {
		uisChara.depth = 5;
		setMoveRange();
		iMoveNumber = lotteryMove();
		switch(iMoveNumber) {
		case 0:
			nomarlWalk();
			break;
		case 1:
			verticalWalk();
			break;
		case 2:
			coroutine = kyoroKyoro(5f, 0.2f, true);
			StartCoroutine(coroutine);
			break;
		case 3:
			run();
			break;
		case 4:
			coroutine = lookBack();
			StartCoroutine(coroutine);
			break;
		case 5:
			coroutine = sideStop();
			StartCoroutine(coroutine);
			break;
		case 6:
			coroutine = sleepAndWakeUp(true);
			StartCoroutine(coroutine);
			break;
		default:
			nomarlWalk();
			break;
		}
	}

	/// <summary>
	/// Overwrites the shared move bounds on gcGame with fixed values, x −190 to 190 and y −200 to
	/// 165.
	/// </summary>
	private void setMoveRange() {
			gcGame.fXMin = -190;
			gcGame.fXMax = 190;
			gcGame.fYMin = -200;
			gcGame.fYMax = 165;
	}

	/// <summary>
	/// Maps the GameObject names Ham1 to Ham6 to three sprite prefixes; any other name gives an
	/// empty prefix.
	/// </summary>
	private	string	getSpritePrefix() {
		string strChara = gameObject.name;
		string strSpritePrefix = string.Empty;
		switch(strChara) {
		case "Ham1":
		case "Ham2":
		case "Ham3":
			strSpritePrefix = "charaA1_1";
			break;
		case "Ham4":
		case "Ham5":
			strSpritePrefix = "charaB1_1";
			break;
		case "Ham6":
			strSpritePrefix = "charaC1_1";
			break;
		}
		return strSpritePrefix;
	}

	/// <summary>
	/// Opening-scene tap reaction: cancels pending starts, clears the effect and motion, then plays
	/// the happy frames with the depth raised to 10; stopAllMove puts the depth back to 5.
	/// </summary>
	public	void	tapOpChara() {
		if(IsInvoking("startMoveOp")) {
			CancelInvoke("startMoveOp");
		}
		if(IsInvoking("startMove")) {
			CancelInvoke("startMove");
		}
		if(goEffect) {
			Destroy(goEffect);
			goEffect = null;
		}
		iTween.Stop(gameObject);
		StopAllCoroutines();
		transform.SetEulerAnglesY(0f);
		AudioController.Play("SE_happy");
		changeSpriteAndPrefix("happy", 3);
		uisChara.depth = 10;
	}

	/// <summary>
	/// Stops the tween, every coroutine and both pending start calls, and resets the depth to 5.
	/// </summary>
	public	void	stopAllMove() {
		uisChara.depth = 5;
		iTween.Stop(gameObject);
		StopAllCoroutines();
		if(IsInvoking("startMoveOp")) {
			CancelInvoke("startMoveOp");
		}
		if(IsInvoking("startMove")) {
			CancelInvoke("startMove");
		}
	}
	#endregion

	#region 特殊行動実装
	/// <summary>
	/// Special move of the current character, guarded against re-entry by bSpecialMoving and with
	/// the collider off. After 2 seconds the SpecialHappyTime object is added under goPanel6 and
	/// destroyed 0.3 seconds after its TweenPosition ends. Then the coroutine named specialMove
	/// plus the No runs to completion, so No B3_3 runs specialMoveB3_3. Afterwards fWaitTime and
	/// the depth are reset and, outside the book, the loop restarts after 1 second with taps
	/// allowed.
	/// </summary>
	public	IEnumerator specialMove() {
		if(bSpecialMoving) {
			yield break;
		}
		boChara.enabled = false;

		bSpecialMoving = true;

		yield return new WaitForSeconds(2f);
		goSpecialHappyTime = MyLibrary.MyMethod.setInstantiate("Chara/SpecialHappyTime");
		MyLibrary.MyMethod.setParrent(ref goSpecialHappyTime, ref gcGame.goPanel6, Vector3.one, goSpecialHappyTime.transform.localPosition, "Under");
		Destroy(goSpecialHappyTime, goSpecialHappyTime.GetComponent<TweenPosition>().duration + 0.3f);
		goSpecialHappyTime = null;
		iTween.Stop(gameObject);
		if(IsInvoking("startMove")) {
			CancelInvoke("startMove");
		}
		gameObject.transform.SetLocalEulerAnglesY(0f);
		targetCharaNo = CharaDataManager.Data.getCharaDataStr("No");
		uisaChara.enabled = false;
		yield return StartCoroutine("specialMove" + targetCharaNo);
		bSpecialMoving = false;
		fWaitTime = 0f;
		uisChara.depth = 5;

		if(!isBook) {
			boChara.enabled = true;
			changeSpriteAndPrefix("stand", 10);
			Invoke ("startMove", 1f);
			tapOK = true;
			bSpecialMove = false;
		} else {
			changeSpriteAndPrefix("stand", 10);
			uisaChara.enabled = true;
		}
	}

	/// <summary>
	/// Book-screen version: the No comes from the caller and there is no 2-second lead-in. Inside
	/// the book the animator is then pointed straight at the chara&lt;No&gt;stand frames at 10 per
	/// second and the collider is enabled again.
	/// </summary>
	public	IEnumerator specialMoveBook(string charaNo) {
		if(bSpecialMoving) {
			yield break;
		}
		targetCharaNo = charaNo;
		this.bSpecialMoving = true;
		gameObject.transform.SetLocalEulerAnglesY(0f);

		uisaChara.enabled = false;

		yield return StartCoroutine("specialMove" + charaNo);
			
		bSpecialMoving = false;
		fWaitTime = 0f;

		if(!isBook) {
			startMove();
		} else {
			uisaChara.namePrefix = "chara" + charaNo + "stand";
			uisaChara.framesPerSecond = 10;
			uisaChara.enabled = true;
			this.GetComponent<BoxCollider>().enabled = true;
		}
	}

	#region 特殊行動A
	//A3_2
	public	IEnumerator specialMoveA3_2() {
		// Special frames are set on uisChara directly as chara<No>special<n>, bypassing the prefix
		// rules of changeSprite. Five waves of frames 1 to 3 at 0.3 seconds take 4.5 seconds, and
		// the whole sequence 8.6 seconds.
		int		iWaveNum = 0;

		while(iWaveNum < 5) {
			uisChara.spriteName = "chara" + targetCharaNo + "special1";
			yield return new WaitForSeconds(0.3f);
			uisChara.spriteName = "chara" + targetCharaNo + "special2";
			yield return new WaitForSeconds(0.3f);
			uisChara.spriteName = "chara" + targetCharaNo + "special3";
			yield return new WaitForSeconds(0.3f);
			iWaveNum++;
		}
		uisChara.spriteName = "chara" + targetCharaNo + "special4";
		yield return new WaitForSeconds(1f);

		uisChara.spriteName = "chara" + targetCharaNo + "special5";
		yield return new WaitForSeconds(0.1f);
		uisChara.spriteName = "chara" + targetCharaNo + "special6";
		yield return new WaitForSeconds(1f);

		uisChara.spriteName = "chara" + targetCharaNo + "special7";
		yield return new WaitForSeconds(2f);
	}

	//A3_3
	public	IEnumerator specialMoveA3_3() {
		uisChara.spriteName = "chara" + targetCharaNo + "special1";
		yield return new WaitForSeconds(0.7f);

		uisChara.spriteName = "chara" + targetCharaNo + "special2";
		yield return new WaitForSeconds(0.1f);
		uisChara.spriteName = "chara" + targetCharaNo + "special3";
		yield return new WaitForSeconds(1f);

		// fWaitTime counts from the start of the special move, so under specialMove, after its
		// 2-second lead-in and 1.8 seconds of frames here, the 1.2-second loop runs four times
		// before the 8-second limit ends it.
		while(fWaitTime < 8f) {
			uisChara.spriteName = "chara" + targetCharaNo + "special3";
			yield return new WaitForSeconds(0.1f);
			uisChara.spriteName = "chara" + targetCharaNo + "special4";
			yield return new WaitForSeconds(0.1f);
			uisChara.spriteName = "chara" + targetCharaNo + "special5";
			yield return new WaitForSeconds(1f);
		}

		uisChara.spriteName = "chara" + targetCharaNo + "special3";
		yield return new WaitForSeconds(1f);

		uisChara.spriteName = "chara" + targetCharaNo + "special2";
		yield return new WaitForSeconds(0.1f);
		uisChara.spriteName = "chara" + targetCharaNo + "special1";
		yield return new WaitForSeconds(0.7f);
	}

	//A3_4
	public	IEnumerator specialMoveA3_4() {
		uisChara.spriteName = "chara" + targetCharaNo + "special1";
		yield return new WaitForSeconds(0.5f);

		// Frames 2 to 10 at 0.15 seconds each take 1.35 seconds.
		for(int i = 2; i <= 10; i++) {
			uisChara.spriteName = "chara" + targetCharaNo + "special" + i;
			yield return new WaitForSeconds(0.15f);
		}

		uisChara.spriteName = "chara" + targetCharaNo + "special11";
		yield return new WaitForSeconds(2f);

		uisChara.spriteName = "chara" + targetCharaNo + "special12";
		yield return new WaitForSeconds(0.3f);
		uisChara.spriteName = "chara" + targetCharaNo + "special13";

		// Six pairs of frames 14 and 15 last 3.6 seconds; the happy animation with the Happy
		// effect follows for 2.5 seconds.
		for(int i = 1; i <= 6; i++) {
			uisChara.spriteName = "chara" + targetCharaNo + "special14";
			yield return new WaitForSeconds(0.3f);
			uisChara.spriteName = "chara" + targetCharaNo + "special15";
			yield return new WaitForSeconds(0.3f);
		}

		AudioController.Play("SE_happy");
		uisaChara.namePrefix = "chara" + targetCharaNo + "happy";
		uisaChara.framesPerSecond = 3;
		uisaChara.enabled = true;
		callEffect("Happy", CharaDataManager.Data.getCharaPos(1));
		yield return new WaitForSeconds(2.5f);
		Destroy(goEffect);
		goEffect = null;
	}

	//A3_5
	public	IEnumerator specialMoveA3_5() {
		uisChara.spriteName = "chara" + targetCharaNo + "special1";
		yield return new WaitForSeconds(0.1f);

		uisChara.spriteName = "chara" + targetCharaNo + "special2";
		yield return new WaitForSeconds(0.1f);

		uisChara.spriteName = "chara" + targetCharaNo + "special3";
		yield return new WaitForSeconds(0.5f);

		// Three rounds of frames 4, 5, 6 and back to 3, each 0.8 seconds.
		for(int i = 0; i < 3; i++ ) {
			uisChara.spriteName = "chara" + targetCharaNo + "special4";
			yield return new WaitForSeconds(0.1f);
			uisChara.spriteName = "chara" + targetCharaNo + "special5";
			yield return new WaitForSeconds(0.1f);
			uisChara.spriteName = "chara" + targetCharaNo + "special6";
			yield return new WaitForSeconds(0.1f);
			uisChara.spriteName = "chara" + targetCharaNo + "special3";
			yield return new WaitForSeconds(0.5f);
		}

		uisChara.spriteName = "chara" + targetCharaNo + "special1";
		yield return new WaitForSeconds(0.5f);
	}
	#endregion

	#region 特殊行動B
	//B3_2
	public	IEnumerator specialMoveB3_2() {
		// Smoke transition built from copies of Chara/B3_2Effect under goChara, or under
		// gcGame.BM.goChara in the book. Slots 0 to 2 cross-fade over fAlphaTime while the
		// character reappears and later disappears again, slot 3 carries the special_niko sprite
		// for 2 seconds, and all four are destroyed at the end.
		float	fAlphaTime = 0.3f;
		// A fresh array for each run, so the slots are filled from index 0 again.
		goSpcialEffect = new GameObject[4];

		goTmp = Resources.Load("Chara/B3_2Effect") as GameObject;
		goSpcialEffect[0] = Instantiate (goTmp);
		if(isBook) {
			goSpcialEffect[0].transform.parent = gcGame.BM.goChara.transform;
		} else {
			goSpcialEffect[0].transform.parent = gcGame.goChara.transform;
		}
		goSpcialEffect[0].transform.localPosition = Vector3.zero;
		goSpcialEffect[0].SetActive(true);
		goSpcialEffect[0].transform.localScale = Vector3.one;
		TweenAlpha.Begin(goSpcialEffect[0], fAlphaTime, 1f);
		yield return new WaitForSeconds(fAlphaTime);

		uisChara.spriteName = "chara" + targetCharaNo + "special1";
		yield return new WaitForSeconds(fAlphaTime);
		goSpcialEffect[1] = Instantiate (goTmp);
		if(isBook) {
			goSpcialEffect[1].transform.parent = gcGame.BM.goChara.transform;
		} else {
			goSpcialEffect[1].transform.parent = gcGame.goChara.transform;
		}
		goSpcialEffect[1].transform.localPosition = Vector3.zero;
		goSpcialEffect[1].transform.localScale = Vector3.one;

		// Slots 1 and 2 show the special_kemu2 and special_kemu3 sprites; slot 0 keeps the
		// prefab's own sprite.
		goSpcialEffect[1].GetComponent<UISprite>().spriteName = "chara" + targetCharaNo + "special_kemu2";
		TweenAlpha.Begin(goSpcialEffect[1], fAlphaTime, 1f);
		TweenAlpha.Begin(goSpcialEffect[0], fAlphaTime, 0f);

		goSpcialEffect[2] = Instantiate (goTmp);
		if(this.isBook) {
			goSpcialEffect[2].transform.parent = gcGame.BM.goChara.transform;
		} else {
			goSpcialEffect[2].transform.parent = gcGame.goChara.transform;
		}
		goSpcialEffect[2].transform.localPosition = Vector3.zero;
		goSpcialEffect[2].transform.localScale = Vector3.one;
		goSpcialEffect[2].GetComponent<UISprite>().spriteName = "chara" + targetCharaNo + "special_kemu3";
		TweenAlpha.Begin(goSpcialEffect[2], fAlphaTime, 1f);
		yield return new WaitForSeconds(fAlphaTime);
		uisChara.enabled = true;
		TweenAlpha.Begin(uisChara.gameObject, 0.35f, 1f);
		TweenAlpha.Begin(goSpcialEffect[1], fAlphaTime, 0f);
		TweenAlpha.Begin(goSpcialEffect[2], fAlphaTime, 0f);
		yield return new WaitForSeconds(0.5f);

		uisChara.spriteName = "chara" + targetCharaNo + "special2";
		yield return new WaitForSeconds(1f);
		for(int i = 3; i <= 9; i++) {
			uisChara.spriteName = "chara" + targetCharaNo + "special" + i;
			yield return new WaitForSeconds(0.15f);
		}
		yield return new WaitForSeconds(0.5f);

		uisChara.spriteName	= "chara" + targetCharaNo + "special10";
		goSpcialEffect[3] = Instantiate (goTmp);
		if(this.isBook) {
			goSpcialEffect[3].transform.parent = gcGame.BM.goChara.transform;
		} else {
			goSpcialEffect[3].transform.parent = gcGame.goChara.transform;
		}
		// Placed at (75, 140) under its parent, sized to its sprite and forced to full opacity.
		goSpcialEffect[3].transform.localPosition = new Vector3(75f, 140f, 0f);
		goSpcialEffect[3].transform.localScale = Vector3.one;
		goSpcialEffect[3].GetComponent<UISprite>().spriteName	= "chara" + targetCharaNo + "special_niko";
		goSpcialEffect[3].GetComponent<UISprite>().MakePixelPerfect();
		goSpcialEffect[3].GetComponent<UISprite>().color		= new Color32(255, 255, 255, 255);
		yield return new WaitForSeconds(2f);

		// Slot 0 fades in, then slots 1 and 2, reversing the opening while the stand1 frame is
		// shown.
		TweenAlpha.Begin(goSpcialEffect[0], fAlphaTime, 1f);
		yield return new WaitForSeconds(fAlphaTime);
		Destroy(goSpcialEffect[3]);
		goSpcialEffect[3] = null;

		uisChara.spriteName = "chara" + targetCharaNo + "stand1";
		TweenAlpha.Begin(goSpcialEffect[0], fAlphaTime, 0f);
		TweenAlpha.Begin(goSpcialEffect[1], fAlphaTime, 1f);
		TweenAlpha.Begin(goSpcialEffect[2], fAlphaTime, 1f);
		yield return new WaitForSeconds(fAlphaTime);

		TweenAlpha.Begin(goSpcialEffect[1], fAlphaTime, 0f);
		TweenAlpha.Begin(goSpcialEffect[2], fAlphaTime, 0f);
		yield return new WaitForSeconds(1f);

		goTmp = null;
		for(int i = 0; i < goSpcialEffect.Length; i++) {
			Destroy(goSpcialEffect[i]);
			goSpcialEffect[i] = null;
		}
	}

	//B3_3
	public	IEnumerator specialMoveB3_3() {
		// Wheel sequence: a copy of Chara/B3_3Wheel goes under goPanel3, or gcGame.BM.goBookDetail
		// in the book, at (−140, 85). The character walks right and back, boards the wheel as its
		// child, spins it for 3.5 seconds, lets Update slow it to the final turn, then steps off
		// and the wheel is destroyed. fInterior3MoveTime, read by Update's stop test, is set to
		// 3.5 here.
		fInterior3MoveTime	= 3.5f;
		goSpcialEffect = new GameObject[4];
		uisChara.spriteName = "chara" + targetCharaNo + "special1";
		// Fixed start position, drawn at depth 220 for the sequence.
		transform.localPosition = new Vector3(-127f, -118f, 0f);
		uisChara.depth = 220;

		goTmp = Resources.Load("Chara/B3_3Wheel") as GameObject;
		goSpcialEffect[0] = Instantiate(goTmp);
		if(isBook) {
			goSpcialEffect[0].transform.parent = gcGame.BM.goBookDetail.transform;
		} else {
			goSpcialEffect[0].transform.parent = gcGame.goPanel3.transform;
		}
		goSpcialEffect[0].transform.localPosition = new Vector3(-140f, 85f, 0f);
		goSpcialEffect[0].transform.localScale = Vector3.one;

		yield return new WaitForSeconds(1f);
		for(int i = 2; i <= 4; i++) {
			uisChara.spriteName = "chara" + targetCharaNo + "special" + i;
			yield return new WaitForSeconds(0.05f);
		}
		yield return new WaitForSeconds(1f);
		uisChara.spriteName = "chara" + targetCharaNo + "special5";
		yield return new WaitForSeconds(1f);

		iTween.MoveTo(gameObject, iTween.Hash("x", -55, "easeType", "linear", "isLocal", true, "time", 1f));
		// Polls the position every 0.1 seconds and swaps frames until the 1-second tween passes x
		// −56.
		while(gameObject.transform.localPosition.x < -56f) {
			uisChara.spriteName = "chara" + targetCharaNo + "special6";
			yield return new WaitForSeconds(0.05f);
			uisChara.spriteName = "chara" + targetCharaNo + "special7";
			yield return new WaitForSeconds(0.05f);
		}
		yield return new WaitForSeconds(1f);

		goSpcialEffect[0].transform.FindChild("B3_3Light").gameObject.SetActive(true);

		trBLightning = goSpcialEffect[0].transform.FindChild("B3_3Light/B3_3Lightning").gameObject.GetComponent<TweenRotation>();

		iTween.MoveTo(gameObject, iTween.Hash("x", -135, "easeType", "linear", "isLocal", true, "time", 1f));
		transform.SetLocalEulerAnglesY(180f);

		while(gameObject.transform.localPosition.x > -134f) {
			uisChara.spriteName = "chara" + targetCharaNo + "special8";
			yield return new WaitForSeconds(0.05f);
			uisChara.spriteName = "chara" + targetCharaNo + "special9";
			yield return new WaitForSeconds(0.05f);
		}
		// Reparented to the wheel, so the following positions are in wheel space and the character
		// moves with it.
		transform.parent = goSpcialEffect[0].transform;
		bInterior3Start = true;

		// The Body child's TweenRotation starts from z 0 with a 4-second loop, and the wheel's own
		// sprite is hidden while the rotating body is shown.
		trInterior3 = goSpcialEffect[0].transform.FindChild("Body").GetComponent<TweenRotation>();
		trInterior3.ResetToBeginning();
		trInterior3.duration = oldDuration;
		trInterior3.from.z = 0;
		trInterior3.style = UITweener.Style.Loop;
		goSpcialEffect[0].GetComponent<UISprite>().enabled = false;
		
		// This local fMoveTime shadows the field; the approach to (0, −148) at 100 units per
		// second and the later descent to y −208 both use it.
		float fMoveTime = calcMoveTime(transform.localPosition, new Vector3(0f, -148f, 0f), 100);
		transform.SetLocalEulerAnglesY (0f);
		iTween.MoveTo(gameObject, iTween.Hash("x", 0, "y", -148, "easeType", "linear", "isLocal", true, "time", fMoveTime));

		yield return new WaitForSeconds(fMoveTime);
		
		// Turn direction follows facing: Y rotation 0 turns toward −359, any other toward 359.
		if( transform.localEulerAngles.y == 0f) {
			trInterior3.to.z = -359f;
		} else {
			trInterior3.to.z = 359f;
		}
		bInterior3Start = true;
		trInterior3.enabled = true;
		StartCoroutine("dashHamstar");
		
		goSpcialEffect[0].transform.FindChild("B3_3Light/B3_3Lightning").gameObject.SetActive(true);
		
		yield return new WaitForSeconds(3.5f);
		
		// Hands over to Update's slow-down; the loop below waits until trInterior3 has been
		// disabled.
		bInterior3Stop = true;
		bInterior3Start = false;

		while(trInterior3.enabled) {
			yield return 0;
		}

		goSpcialEffect[0].transform.FindChild("B3_3Light/B3_3Lightning").gameObject.SetActive(false);

		// dashHamstar was started by name, so the name stops it.
		StopCoroutine("dashHamstar");

		iTween.MoveTo(gameObject, iTween.Hash("x", 0, "y", -208, "easeType", "linear", "isLocal", true, "time", fMoveTime));
		yield return new WaitForSeconds(fMoveTime);

		uisChara.spriteName = "chara" + targetCharaNo + "special9";
		yield return new WaitForSeconds(1f);

		for(int i = 0; i < 3; i++) {
			uisChara.spriteName = "chara" + targetCharaNo + "special10";
			yield return new WaitForSeconds(0.5f);
			uisChara.spriteName = "chara" + targetCharaNo + "special11";
			yield return new WaitForSeconds(0.5f);
		}

		// Back to the scene panel before the wheel and its children are destroyed, so the
		// character is not destroyed along with the wheel.
		if(isBook) {
			transform.parent = gcGame.BM.goBookDetail.transform;
		} else {
			transform.parent = gcGame.goPanel3.transform;
		}

		goTmp = null;
		for(int i = 0; i < goSpcialEffect.Length; i++) {
			Destroy(goSpcialEffect[i]);
			goSpcialEffect[i] = null;
		}
	}

	/// <summary>
	/// Callback for the last lightning turn: fades the lightning out over 1 second.
	/// </summary>
	private void rotateFinishMethodLightning() {
		TweenAlpha.Begin(trBLightning.gameObject, 1f, 0f);
	}

	/// <summary>
	/// Alternates frames 8 and 9 while the wheel tween runs. During the slow-down fKeisu and the
	/// lightning duration grow by 1.5 × Time.deltaTime per pair; inside a coroutine that is one
	/// frame's time, about 0.025 at 60 frames per second, so the frames slow gradually. While
	/// spinning up, the lightning duration shrinks until it is at most 0.7.
	/// </summary>
	private IEnumerator dashHamstar() {
		float		fKeisu = 1f;
		while(trInterior3.enabled) {
			uisChara.spriteName = "chara" + targetCharaNo + "special8";
			yield return new WaitForSeconds(0.05f * fKeisu);

			uisChara.spriteName = "chara" + targetCharaNo + "special9";
			yield return new WaitForSeconds(0.05f * fKeisu);

			if(bInterior3Stop) {
				fKeisu += Time.deltaTime * 1.5f;
				trBLightning.duration += Time.deltaTime * 1.5f;
			} else if(trBLightning.duration > 0.7f) {
				trBLightning.duration -= Time.deltaTime;
			}
		}
	}

	//B3_4
	public	IEnumerator specialMoveB3_4() {
		// Petting sequence: a Chara/B3_4Hand object fades in over its TweenAlpha duration and
		// makes four strokes of 2.4 seconds each, then fades out while the Sleep effect shows for
		// 3 seconds; a Bikkuri effect and a short shake end it.
		goHand = MyLibrary.MyMethod.setInstantiate("Chara/B3_4Hand");
		if(isBook) {
			MyLibrary.MyMethod.setParrent(ref goHand, ref gcGame.BM.goChara, Vector3.one, goHand.transform.localPosition, "Under");
		} else {
			MyLibrary.MyMethod.setParrent(ref goHand, ref gcGame.goChara, Vector3.one, goHand.transform.localPosition, "Under");
		}
		yield return new WaitForSeconds(goHand.GetComponent<TweenAlpha>().duration);
		// Step time read by strokeHam: four steps of 0.5 + 0.1 seconds make one 2.4-second stroke.
		fMoveTime = 0.5f;
		uisChara.spriteName = "chara" + targetCharaNo + "special1";

		float	fBaseX = 25f;
		float	fBaseY = 170f;

		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(strokeHam(new Vector2(fBaseX, fBaseY - 10f), fBaseY));
		uisChara.spriteName = "chara" + targetCharaNo + "special2";

		yield return StartCoroutine(strokeHam(new Vector2(fBaseX + 10f, fBaseY - 20f), fBaseY - 10f));
		uisChara.spriteName = "chara" + targetCharaNo + "special3";

		yield return StartCoroutine(strokeHam(new Vector2(fBaseX + 10f, fBaseY - 30f), fBaseY - 20f));
		uisChara.spriteName = "chara" + targetCharaNo + "special4";

		yield return StartCoroutine(strokeHam(new Vector2(fBaseX - 10f, fBaseY - 40f), fBaseY - 30f));
		uisChara.spriteName = "chara" + targetCharaNo + "special5";
		TweenAlpha.Begin(goHand, 1f, 0f);
		Destroy(goEffect);
		goEffect = null;

		// The Sleep effect's three children are raised to depth 117.
		callEffect("Sleep", new Vector3(67f, 130f, 0f));
		goEffect.transform.FindChild("Child1").gameObject.GetComponent<UISprite>().depth = 117;
		goEffect.transform.FindChild("Child2").gameObject.GetComponent<UISprite>().depth = 117;
		goEffect.transform.FindChild("Child3").gameObject.GetComponent<UISprite>().depth = 117;
		yield return new WaitForSeconds(3f);

		uisChara.spriteName = "chara" + targetCharaNo + "special6";
		yield return new WaitForSeconds(0.1f);

		callEffect("Bikkuri", CharaDataManager.Data.getCharaPos(1));
		iTween.ShakePosition(gameObject, iTween.Hash("x", -0.01f, "time", 1f));
		yield return new WaitForSeconds(2f);
		Destroy(goHand);
		goHand = null;
		Destroy(goEffect);
		goEffect = null;
	}

	/// <summary>
	/// One stroke: the hand goes to (−pos.x, pos.y), back to (20, fReturnPos), to (pos.x + 30,
	/// pos.y) and back again. The first stroke visits (−25, 160), (20, 170), (55, 160) and (20,
	/// 170). The loop body runs once.
	/// </summary>
	private IEnumerator strokeHam(Vector2 pos, float fReturnPos) {
		for(int i = 0; i < 1; i++) {
			iTween.MoveTo(goHand, iTween.Hash("x", -1 * pos.x, "y", pos.y,
			                                  "easeType", "linear", "isLocal", true, "time", fMoveTime));
			yield return new WaitForSeconds(fMoveTime + 0.1f);

			iTween.MoveTo(goHand, iTween.Hash("x", 20, "y", fReturnPos,
			                                  "easeType", "linear", "isLocal", true, "time", fMoveTime));
			yield return new WaitForSeconds(fMoveTime + 0.1f);

			iTween.MoveTo(goHand, iTween.Hash("x", pos.x + 30f, "y", pos.y,
			                                  "easeType", "linear", "isLocal", true, "time", fMoveTime));
			yield return new WaitForSeconds(fMoveTime + 0.1f);

			iTween.MoveTo(goHand, iTween.Hash("x", 20, "y", fReturnPos,
			                                   "easeType", "linear", "isLocal", true, "time", fMoveTime));
			yield return new WaitForSeconds(fMoveTime + 0.1f);
		}
	}

	//B3_5
	public	IEnumerator specialMoveB3_5() {
		// Frames 1 to 3, then frame 6 while a Chara/B3_5Particle plays and takeRhythm runs for 8
		// seconds; frames 3, 2, 1 close it.
		uisChara.spriteName = "chara" + targetCharaNo + "special1";
		yield return new WaitForSeconds(0.5f);

		for(int i = 2; i <= 3; i++) {
			uisChara.spriteName = "chara" + targetCharaNo + "special" + i;
			yield return new WaitForSeconds(0.05f);
		}

		uisChara.spriteName = "chara" + targetCharaNo + "special6";
		goParticle = MyLibrary.MyMethod.setInstantiate("Chara/B3_5Particle");
		if(isBook) {
			MyLibrary.MyMethod.setParrent(ref goParticle, ref gcGame.BM.goChara, goParticle.transform.localScale, goParticle.transform.localPosition, "Under");
		} else {
			MyLibrary.MyMethod.setParrent(ref goParticle, ref gcGame.goChara, goParticle.transform.localScale, goParticle.transform.localPosition, "Under");
		}
		yield return StartCoroutine("takeRhythm");
		Destroy(goParticle);
		goParticle = null;
		iTween.Stop(gameObject);

		for(int i = 0; i < 3; i++) {
			uisChara.spriteName = "chara" + targetCharaNo + "special" + (3 - i);
			yield return new WaitForSeconds (0.05f);
		}
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Ten rounds of frames 4, 5, 6 and 5 at 0.2 seconds, 8 seconds in all, ending on frame 4.
	/// </summary>
	private IEnumerator takeRhythm() {
		for(int j = 0; j < 10; j++) {
			for(int i = 4; i <= 7; i++) {
				if(i == 7) {
					uisChara.spriteName = "chara" + targetCharaNo + "special5";
				} else {
					uisChara.spriteName = "chara" + targetCharaNo + "special" + i;
				}
				yield return new WaitForSeconds(0.2f);
			}
		}
		uisChara.spriteName = "chara" + targetCharaNo + "special4";
	}
	#endregion

	#region	特殊行動C
	//C3_1
	public	IEnumerator specialMoveC3_1() {
		// Shows a Sweat effect that blinks on for 0.3, off 0.1, on 1 and off 1 second, then
		// removes it and plays frames 2 to 4.
		uisChara.spriteName = "chara" + targetCharaNo + "special1";
		callEffect("Sweat", new Vector3(-45f, 120f, 0f));
		for(int i = 0; i < 1; i++) {
			goEffect.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			goEffect.SetActive(false);
			yield return new WaitForSeconds(0.1f);
			goEffect.SetActive(true);
			yield return new WaitForSeconds(1f);
			goEffect.SetActive(false);
			yield return new WaitForSeconds(1f);
		}
		Destroy(goEffect);
		goEffect = null;

		uisChara.spriteName = "chara" + targetCharaNo + "special2";
		yield return new WaitForSeconds(0.1f);
		uisChara.spriteName = "chara" + targetCharaNo + "special3";
		yield return new WaitForSeconds(1f);
		uisChara.spriteName = "chara" + targetCharaNo + "special4";
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Blinks the effect through one 2.4-second cycle and starts itself again by name, so it
	/// repeats until stopped by name or by StopAllCoroutines.
	/// </summary>
	private IEnumerator sweatOnOff () {
		goEffect.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		goEffect.SetActive(false);
		yield return new WaitForSeconds(0.1f);
		goEffect.SetActive(true);
		yield return new WaitForSeconds(1f);
		goEffect.SetActive(false);
		yield return new WaitForSeconds(1f);

		StartCoroutine("sweatOnOff");
	}

	//C3_2
	public	IEnumerator specialMoveC3_2() {
		// Frames 1-2-1, then the B3_5Particle and 4 seconds of singSong, ended by name and by
		// clearing isSinging; the particle is removed 0.5 seconds later.
		uisChara.spriteName = "chara" + targetCharaNo + "special1";
		yield return new WaitForSeconds (0.5f);
		uisChara.spriteName = "chara" + targetCharaNo + "special2";
		yield return new WaitForSeconds (0.5f);
		uisChara.spriteName = "chara" + targetCharaNo + "special1";
		yield return new WaitForSeconds (0.5f);

		goParticle = MyLibrary.MyMethod.setInstantiate("Chara/B3_5Particle");
		if(isBook) {
			MyLibrary.MyMethod.setParrent(ref goParticle, ref gcGame.BM.goChara, goParticle.transform.localScale, goParticle.transform.localPosition, "Under");
		} else {
			MyLibrary.MyMethod.setParrent(ref goParticle, ref gcGame.goChara, goParticle.transform.localScale, goParticle.transform.localPosition, "Under");
		}
		isSinging = true;

		StartCoroutine("singSong");
		yield return new WaitForSeconds (4f);
		uisChara.spriteName = "chara" + targetCharaNo + "special1";
		StopCoroutine("singSong");
		isSinging = false;

		yield return new WaitForSeconds(0.5f);
		Destroy(goParticle);
		goParticle = null;
		uisChara.spriteName = "chara" + targetCharaNo + "special2";
		yield return new WaitForSeconds (1f);
	}

	/// <summary>
	/// Cycles frames 3, 1, 4, 1 at 0.3 seconds while isSinging is set.
	/// </summary>
	private IEnumerator singSong () {
		while(isSinging) {
			uisChara.spriteName = "chara" + targetCharaNo + "special3";
			yield return new WaitForSeconds(0.3f);
			uisChara.spriteName = "chara" + targetCharaNo + "special1";
			yield return new WaitForSeconds(0.3f);
			uisChara.spriteName = "chara" + targetCharaNo + "special4";
			yield return new WaitForSeconds(0.3f);
			uisChara.spriteName = "chara" + targetCharaNo + "special1";
			yield return new WaitForSeconds(0.3f);
		}
	}

	//C3_3
	public	IEnumerator specialMoveC3_3() {
		// Corn sequence at depth 220: the character walks out to x 245, or 200 in the book, with a
		// Chara/C3_3Corn object and back to its start at 100 units per second, then blinks for 2
		// seconds. From x 45 each leg takes (245 − 45) / 100 = 2 seconds.
		uisChara.depth = 220;
		float fBasePosX = gameObject.transform.localPosition.x;

		float fMoveLimitX;
		if (isBook) {
			fMoveLimitX = 200f;
		} else {
			fMoveLimitX = 245f;
		}

		for (int i = 1; i <= 6; i++) {
			uisChara.spriteName = "chara" + targetCharaNo + "special" + i;
			yield return new WaitForSeconds (0.1f);
		}
		yield return new WaitForSeconds (1f);
		uisChara.spriteName = "chara" + targetCharaNo + "special7";
		yield return new WaitForSeconds (0.1f);

		fMoveTime = calcMoveTime(transform.localPosition, new Vector3(fMoveLimitX, transform.localPosition.y, 0f), 100f);
		//もろこし移動開始
		goCorn = MyLibrary.MyMethod.setInstantiate("Chara/C3_3Corn");
		if(isBook) {
			MyLibrary.MyMethod.setParrent(ref goCorn, ref gcGame.BM.goChara, Vector3.one, goCorn.transform.localPosition, "Under");
		} else {
			MyLibrary.MyMethod.setParrent(ref goCorn, ref gcGame.goChara, Vector3.one, goCorn.transform.localPosition, "Under");
		}
		bMove = true;

		//キャラ移動開始
		iTween.MoveTo(gameObject, iTween.Hash("x", fMoveLimitX, "easeType", "linear", "isLocal", true, "time", fMoveTime));

		StartCoroutine("C3_3Move");
		yield return new WaitForSeconds (fMoveTime);

		StopCoroutine("C3_3Move");
		uisChara.spriteName = "chara" + targetCharaNo + "special7";
		yield return new WaitForSeconds(0.1f);

		// C3_3Move is restarted for the return leg while bMove is still set, and the corn's
		// rotation target becomes −359 for the way back.
		StartCoroutine("C3_3Move");
		transform.SetLocalEulerAnglesY(180f);

		goCorn.GetComponent<TweenRotation>().to = new Vector3(0f, 0f, -359f);

		iTween.MoveTo(gameObject, iTween.Hash("x", fBasePosX, "easeType", "linear", "isLocal", true, "time", fMoveTime));

		yield return new WaitForSeconds (fMoveTime);
		StopCoroutine("C3_3Move");

		bMove = false;
		goCorn.GetComponent<TweenRotation>().enabled = false;
		Destroy(goCorn);
		goCorn = null;

		uisChara.spriteName = "chara" + targetCharaNo + "special7";
		yield return new WaitForSeconds(0.1f);

		uisChara.spriteName = "chara" + targetCharaNo + "special12";
		transform.SetLocalEulerAnglesY(0f);

		// C3_3Mabataki runs while bMabataki is set; clearing it after 2 seconds lets it finish its
		// current pair.
		bMabataki = true;
		StartCoroutine("C3_3Mabataki");
		yield return new WaitForSeconds(2f);
		bMabataki = false;
	}

	private IEnumerator C3_3Move() {
		while(bMove) {
			uisChara.spriteName = "chara" + targetCharaNo + "special8";
			yield return new WaitForSeconds(0.3f);
			uisChara.spriteName = "chara" + targetCharaNo + "special9";
			yield return new WaitForSeconds(0.3f);
		}
	}

	private IEnumerator C3_3Mabataki() {
		while(bMabataki) {
			uisChara.spriteName = "chara" + targetCharaNo + "special12";
			yield return new WaitForSeconds(0.5f);
			uisChara.spriteName = "chara" + targetCharaNo + "special13";
			yield return new WaitForSeconds(0.5f);
		}
	}

	//C3_4
	public	IEnumerator specialMoveC3_4() {
		// About 5.8 seconds: a 1-second pause, two rounds of frames 1-2 each followed by 0.5
		// seconds, frame 1, frames 2 to 8 at 0.1 seconds, then 2 seconds.
		yield return new WaitForSeconds(1f);
		for(int i = 0; i < 2; i++) {
			for(int j = 1; j <= 2; j++) {
				uisChara.spriteName = "chara" + targetCharaNo + "special" + j;
				yield return new WaitForSeconds(0.15f);
			}
			yield return new WaitForSeconds(0.5f);
		}

		uisChara.spriteName = "chara" + targetCharaNo + "special1";
		yield return new WaitForSeconds(0.5f);

		for(int i = 2; i <= 8; i++) {
			uisChara.spriteName = "chara" + targetCharaNo + "special" + i;
			yield return new WaitForSeconds(0.1f);
		}

		yield return new WaitForSeconds(2f);
	}

	//C3_5
	public	IEnumerator specialMoveC3_5() {
		// About 10.6 seconds: three rounds of frames 1-2, then three rounds of three 3-4 pairs and
		// three 6-5 pairs at 0.15 seconds, then frames 1 and 2.
		for(int i = 0; i < 3; i++) {
			for(int j = 1; j <= 2; j++) {
				uisChara.spriteName = "chara" + targetCharaNo + "special" + j;
				yield return new WaitForSeconds(0.15f);
			}
			yield return new WaitForSeconds(0.5f);
		}
		yield return new WaitForSeconds(1f);

		for(int i = 0; i < 3; i++) {
			for(int j = 1; j <= 3; j++) {
				uisChara.spriteName = "chara" + targetCharaNo + "special3";
				yield return new WaitForSeconds(0.15f);
				uisChara.spriteName = "chara" + targetCharaNo + "special4";
				yield return new WaitForSeconds(0.15f);
			}
			for(int j = 1; j <= 3; j++) {
				uisChara.spriteName = "chara" + targetCharaNo + "special6";
				yield return new WaitForSeconds(0.15f);
				uisChara.spriteName = "chara" + targetCharaNo + "special5";
				yield return new WaitForSeconds(0.15f);
			}
		}
		yield return new WaitForSeconds(0.2f);

		uisChara.spriteName = "chara" + targetCharaNo + "special1";
		yield return new WaitForSeconds(0.1f);
		uisChara.spriteName = "chara" + targetCharaNo + "special2";
		yield return new WaitForSeconds(1.5f);
	}
	#endregion

	//Sceneが更新するときの特殊行動オブジェクト全削除
	public	void	destroySpecialObj() {
		// Removes every prop a special move may leave behind when it is cut off.
		if(goCorn) {
			Destroy(goCorn);
			goCorn = null;
		}
		if(goEffect) {
			Destroy(goEffect);
			goEffect = null;
		}
		if(goParticle) {
			Destroy(goParticle);
			goParticle = null;
		}
		if(goHand) {
			Destroy(goHand);
			goHand = null;
		}
		for(int i = 0; i < goSpcialEffect.Length; i++) {
			Destroy(goSpcialEffect[i]);
			goSpcialEffect[i] = null;
		}		
	}
	#endregion

	#region 食べ物見つけた時
	/// <summary>
	/// Entry for food being offered. It returns at once when no food is out, the hand is not shown,
	/// or the character is sleeping, eating, in the toilet, falling, sliding or on the ladder.
	/// StopAllCoroutines also ends this coroutine, but the rest of the current step still runs, so
	/// discoverFoodAfter starts after the stop and survives it.
	/// </summary>
	public IEnumerator discoverFood() {
		
		if(!gcGame.getGivingFood() || isSleeping || isEating || !gcGame.bHandApper || isShit || isDropFrom2nd || isSlide || onRadder) {
			yield break;
		}
		StopAllCoroutines();
		StartCoroutine("discoverFoodAfter");
	}
	
	/// <summary>
	/// Switches into discovery: allDelete(true) and initFlags(true) keep sleep and eating states,
	/// beDiscovering is set, the 10-second missFood timer is armed, and every other running action,
	/// the tween and any pending start are stopped.
	/// </summary>
	public IEnumerator discoverFoodAfter() {
		setCharaParent();
		allDelete(true);
		//動作制限
		initFlags(true);
		cancelStarMove();
		//戻る時にはイベント系も削除
		beDiscovering = true;
		if(!IsInvoking("missFood")) {
			Invoke ("missFood", 10f);
		}
		if(goEffect) {
			Destroy(goEffect);
			goEffect = null;
		}

		// Leaving the bike accessory: its smoke children are switched off and its shaking tween
		// stopped.
		if(onBike) {
			onBike = false;
			im.goInteriorMultiple[im.iBikeNo].transform.FindChild("Smoke1").gameObject.SetActive(false);
			im.goInteriorMultiple[im.iBikeNo].transform.FindChild("Smoke2").gameObject.SetActive(false);
			im.goInteriorMultiple[im.iBikeNo].transform.FindChild("Smoke3").gameObject.SetActive(false);
			iTween.Stop(im.goInteriorMultiple[im.iBikeNo]);
		}

		StopCoroutine("kyoroKyoro");
		StopCoroutine("sleepAndWakeUp");
		StopCoroutine("changeSpriteOnAccesarry");
		StopCoroutine("withdrawalAccesarry");
		StopCoroutine("hipChange");

		if(coroutine != null) {
			StopCoroutine(coroutine);
			coroutine = null;
		}
		iTween.Stop(gameObject);
		if(IsInvoking("startMove")) {
			CancelInvoke("startMove");
		}

		// On the second floor and off the ladder the food cannot be reached directly: after a
		// 1-second surprise the character walks back to the ladder through returnRadder, which
		// chases the food once down.
		if(is2ndFloorWalking && !onRadder) {
			Destroy(goEffect);
			goEffect = null;
			StopCoroutine ("OnTriggerEnter");
			iTween.Stop(gameObject);
			AudioController.Play("SE_surprise");
			goEffect = MyLibrary.MyMethod.setInstantiate("Effect/EffectBikkuri");
			MyLibrary.MyMethod.setParrent(ref goEffect, ref gcGame.goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
			changeSpriteAndPrefix("stand", 10);
			yield return new WaitForSeconds(1f);
			Destroy(goEffect);
			goEffect = null;
			changeSpriteAndPrefix("walk", 5);
			transform.SetEulerAnglesY(0f);
			StartCoroutine("returnRadder");
			Debug.Log("bbbbbbbbbbbb");
			yield break;
		}
		
		// On the ground it shows the surprise effect for 0.5 seconds and then chases the hand's
		// world position.
		setCharaParent();
		changeSpriteAndPrefix("stand", 10);
		AudioController.Play("SE_surprise");
		transform.SetEulerAnglesY(0f);
		//見つけたら「！」のエフェクトが出るようにします
		goEffect = MyLibrary.MyMethod.setInstantiate("Effect/EffectBikkuri");
		MyLibrary.MyMethod.setParrent(ref goEffect, ref gcGame.goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
		//お皿を指定した位置に移動させる
		yield return new WaitForSeconds(0.5f);
		Destroy(goEffect);
		goEffect = null;
		chaseFoodHand(gcGame.getFoodHandWorldPos(), false);
	}
	
	//お皿を指定した位置に移動させます
	public void chaseFoodHand(Vector3 newPos, bool isLocal) {
		// Moves toward the food hand. It refuses in every state where the character cannot walk
		// freely; newPos is local or world according to isLocal, the tween lasts 1 second either
		// way, and its end calls chaseFoodHandEnd.
		DebugLogger.Log("getGivingFood :: " + gcGame.getGivingFood());
		DebugLogger.Log("onRadder :: " + onRadder);
		//お皿動けるタイミング以外は動かない
		if(!gcGame.getGivingFood() || isSleeping || isEating || !gcGame.bHandApper || isShit || isSlide || onRadder || is2ndFloorWalking || isDropFrom2nd) {
			// When food is out but the hand is hidden, the loop is restarted instead of chasing.
			if(gcGame.getGivingFood() && !gcGame.bHandApper) {
				startMove();
			}
			return;
		}
		iTween.Stop(gameObject);
		if(goEffect) {
			Destroy(goEffect);
			goEffect = null;
		}
		//Foodを持つオブジェクトがY軸:0よりも上もしくしは、0の場合、スキップする
		if(chkHandPosOver()) {
			if(Random.Range(0, 2) == 0) {
				nomarlWalk();
			} else {
				verticalWalk();
			}
			return;
		}
		// Chasing replaces the give-up timer; foodReach or chaseFoodHandEnd decide what follows.
		if(IsInvoking("missFood")) {
			CancelInvoke("missFood");
		}
		// Downward targets use the frontwalk frames and upward ones the hip frames, with facing
		// chosen by side, compared in the same space as newPos.
		if(isLocal) {
			//手前に歩くなら
			if(newPos.x < transform.localPosition.x) {
				transform.SetEulerAnglesY(0f);
			} else {
				transform.SetEulerAnglesY(180f);
			}
			if(newPos.y < transform.localPosition.y) {
				changeSpriteAndPrefix("frontwalk", 3);
			} else {
				bHipChange = true;
				StartCoroutine("hipChange");
			}
		} else {
			//手前に歩くなら
			if(newPos.x < transform.position.x) {
				transform.SetEulerAnglesY(0f);
			} else {
				transform.SetEulerAnglesY(180f);
			}
			if(newPos.y < transform.position.y) {
				changeSpriteAndPrefix("frontwalk", 3);
			} else {
				bHipChange = true;
				StartCoroutine("hipChange");
			}
			fMoveTime = calcMoveTime(transform.localPosition, new Vector3(newPos.x, newPos.y, 0), 100);
		}

		//新しいポジション
		iTween.MoveTo(gameObject, iTween.Hash("position", newPos,
		                                      "easeType", "linear", "isLocal", isLocal, "time", 1f,
		                                      "onComplete", "chaseFoodHandEnd",
		                                      "onCompletetarget", this.gameObject));

		// If the character is already inside the food collider, no new trigger entry will come, so
		// eating starts here.
		if(isFoodCollierEnter) {
			StartCoroutine("foodReach");
		}
	}

	/// <summary>
	/// Runs when the chase tween ends; if discovery was dropped and the hand has gone, the
	/// character sinks for 1 second with its collider off and then restarts the loop.
	/// </summary>
	public void chaseFoodHandEnd() {
		if(!beDiscovering && !gcGame.bHandApper) {
			StartCoroutine("scChaseFoodHandEnd");
		}
	}
	
	public IEnumerator scChaseFoodHandEnd() {
		boChara.enabled = false;
		changeSpriteAndPrefix("sink", 2);
		yield return new WaitForSeconds(1f);
		boChara.enabled = true;
		startMove();
	}

	/// <summary>
	/// True when the character's local y is 75 or lower; at y 80 it returns false.
	/// </summary>
	public		bool	foodPos() {
		if(gameObject.transform.localPosition.y > 75f) {
			return false;
		}
		return true;
	}

	#region 食事処理
	/// <summary>
	/// Eating sequence. It refuses while sleeping, eating, in the toilet, falling, on the ladder or
	/// the second floor, without a shown hand, or when the hand's local y is above 90.
	/// </summary>
	IEnumerator foodReach() {
		if(isSleeping || isEating || !gcGame.bHandApper || isShit || isDropFrom2nd || onRadder || is2ndFloorWalking || gcGame.getFoodHandLocalPos().y > 90f) {
			yield break;
		}
		// Both the character and the hand stop moving so the character can ride the hand.
		iTween.Stop(gameObject);
		if(gcGame.bHandApper) {
			iTween.Stop(gcGame.goFoodHand);
		}
		isEating = true;
		bHipChange = false;
		//食べにムカってくる途中でタップされた時⇒タップスルーしなくなるから
		if(goEffect) {
			Destroy(goEffect);
			goEffect = null;
		}
		//食べ物来たけど食べられず失敗する事も
		if(IsInvoking("missFood")) {
			CancelInvoke("missFood");
		}
		// The food collider and cursor are switched off; the character is drawn one above the
		// hand, made its child, and moved to (0, 30) in the hand's space.
		gcGame.goFoodCollider.SetActive(false);
		gcGame.onOffCursor(false);
		iBaseCharaDepth = uisChara.depth;
		uisChara.depth = gcGame.goFoodHand.GetComponent<UISprite>().depth + 1;
		transform.parent = gcGame.goFoodHand.transform;

		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0f, 30f, 0f), "easeType", "linear", "isLocal", true, "time", 0.5f)); 
		yield return new WaitForSeconds(0.5f);
		transform.SetEulerAnglesY(0f);
		// ManpukuZero is reset and maDec gets the NtpTimeManager date as DateTime.ToBinary text.
		gcGame.updateCharaParamByFood();
		CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "ManpukuZero", string.Empty);	//最大値時に初期化スキップ用
		CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "maDec", gcNT.Date.ToBinary().ToString());
		// Food numbers below 5 pass 1 for iFood<n + 1>; from 5 on, −1 is passed for iS_Food<n − 4>
		// unless gcGame.doConfirm is set, so food 6 uses iS_Food2.
		if(gcGame.getGiveFoodNo() < 5) {
			CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iFood" + (gcGame.getGiveFoodNo() + 1), 1);
		} else {
			if(!gcGame.doConfirm) {
				UserDataManager.Data.updateUserData("iS_Food" + (gcGame.getGiveFoodNo() - 4), -1);			//Special食材減算
				gcGame.setSpecilaFoodNum();
			}
		}
		// With mood and Manpuku both at max a special move is queued for the end and moveEnd's
		// parameter check is suspended.
		if(CharaDataManager.Data.isMoodMax() && CharaDataManager.Data.isManpukuMax()) {
			isParaChk = false;
			bSpecialMove = true;
		} else {
			bSpecialMove = false;
		}

		gcGame.userAndCharaSync();
		AudioController.Play("SE_chara_gabu2");
		changeSpriteAndPrefix("eat", 3);
		gcGame.uisFood.spriteName = CharaDataManager.Data.getFoodPrefix() + "_" + TextChange.Instance.getTextDetail(gcGame.iFoodTextIndex, gcGame.getGiveFoodNo(), 6);
		yield return new WaitForSeconds(2f);
		// After 2 seconds of eating the hand's Food child fades out over 0.7 seconds, then the
		// character returns to the scene panel.
		TweenAlpha.Begin(gcGame.goFoodHand.transform.FindChild("Food").gameObject, 0.7f, 0f);
		yield return new WaitForSeconds(0.7f);
		AudioController.Stop("SE_chara_gabu2");
		gcGame.onOffFood(false);
		
		transform.SetEulerAnglesY(0f);
		transform.parent = gcGame.goPanel3.transform;
		//食べて幸せになるモーション
		changeSpriteAndPrefix("happy", 3);

		callEffect("Happy", CharaDataManager.Data.getCharaPos(1));
		
		AudioController.Play("SE_happy");
		// Picks the parameter image and amounts by food number: 1, 2 and 3 give power, interi and
		// love with 5 (second amount −111); 4 gives love with 1 and 0; 5, 6 and 7 give power,
		// interi and love with 3 and 0; any other number keeps an empty name and −111 for both.
		string imageName = string.Empty;
		int iUp1 = -111;
		int iUp2 = -111;
		if(gcGame.getGiveFoodNo() == 1) {
			imageName = "power";
			iUp1 = 5;
		} else if(gcGame.getGiveFoodNo() == 2) {
			imageName = "interi";
			iUp1 = 5;
		} else if(gcGame.getGiveFoodNo() == 3) {
			imageName = "love";
			iUp1 = 5;
		} else if(gcGame.getGiveFoodNo() == 4) {
			imageName = "love";
			iUp1 = 1;
			iUp2 = 0;
		} else if(gcGame.getGiveFoodNo() == 5) {
			imageName = "power";
			iUp1 = 3;
			iUp2 = 0;
		} else if(gcGame.getGiveFoodNo() == 6) {
			imageName = "interi";
			iUp1 = 3;
			iUp2 = 0;
		} else if(gcGame.getGiveFoodNo() == 7) {
			imageName = "love";
			iUp1 = 3;
			iUp2 = 0;
		}

		gcGame.setParamImage(imageName, iUp1, iUp2);
		// Waits for the heart fill run by gcGame, starting from one point below the current
		// iManpuku.
		yield return StartCoroutine(gcGame.fillFukidashiHeart(CharaDataManager.Data.getCharaData("iManpuku"), gcGame.iMaxManpuku, 
							(float)(CharaDataManager.Data.getCharaData("iManpuku") - 1) / (float)gcGame.iMaxManpuku, 0f, false));
		gcGame.uisFood.pivot = UIWidget.Pivot.Center;
		iTween.ScaleTo(gcGame.goFoodHand, iTween.Hash("scale", new Vector3(1.3f, 1.3f, 1.3f), "time", 0.5f));
		yield return new WaitForSeconds(0.5f);
		iTween.ScaleTo(gcGame.goFoodHand, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.6f));
		// The saved depth is restored before the hand is destroyed and every food flag is cleared,
		// ending the food round.
		uisChara.depth = iBaseCharaDepth;

		Destroy(gcGame.goFoodHand);
		gcGame.goFoodHand = null;

		gcGame.bHandApper = false;
		isEating = false;
		beDiscovering = false;
		gcGame.setGivingFood(false);
		gcGame.doConfirm = false;
		isFoodCollierEnter = false;
		// Before the tutorial ends it advances the tutorial. Afterwards a special move starts only
		// if text entry 12 for the character is non-empty; otherwise the loop restarts after 0.3
		// seconds.
		if(!gcGame.getTutorialEnd()) {
			gcGame.nextTutorial();
		} else {
			//キャラ毎話セリフが空なら特殊行動不可
			if(bSpecialMove && TextChange.Instance.getTextDetail(gcGame.iCharaInfoTextNo, gcGame.getNowCharaIndex(), 12).Length > 0) {
				if(goEffect) {
					Destroy(goEffect, 2f);
					goEffect = null;
				}
				gcGame.Invoke("delFukidashiHeart", 1.9f);
				gcGame.StartCoroutine("specialMove");
			} else {
				bSpecialMove = false;
				isParaChk = true;
				gcGame.Invoke ("delFukidashiHeart", 0.1f);
				Invoke ("startMove", 0.3f);
			}
			gcGame.chnageActiveBalloon(true);
		}
	}
	
	public	bool	getEating() {
		return isEating;
	}

	public	bool	getCancelSink() {
		return bCancelSink;
	}

	public	void	setCancelSink(bool bOnOff) {
		bCancelSink = bOnOff;
	}

	/// <summary>
	/// Cancels an approach to the food. bCancelSink stays set for the whole pause so getCancelSink
	/// reports it. After 0.2 seconds a discovering character that is free to move sinks for 1
	/// second.
	/// </summary>
	public IEnumerator cancelEatBefore() {
		if(goEffect) {
			Destroy(goEffect);
			goEffect = null;
		}
		//キャラのお皿に向かうメソッド止める
		DebugLogger.Log("beDiscovering :: "+beDiscovering);
		StopCoroutine("chaseFoodHand");
		StopCoroutine("discoverFood");
		if(IsInvoking("missFood")) {
			CancelInvoke("missFood");
		}
		if(beDiscovering && !onRadder) {
			iTween.Stop(gameObject);
		}
		bCancelSink = true;
		yield return new WaitForSeconds(0.2f);
		if(!isSleeping && !is2ndFloorWalking && !onRadder && !isDropFrom2nd && !isShit && beDiscovering) {
			StopCoroutine("kyoroKyoro");
			StopCoroutine("changeSpriteOnAccesarry");
			StopCoroutine("withdrawalAccesarry");
			StopCoroutine("hipChange");

			iTween.Stop(gameObject);
			changeSpriteAndPrefix("sink", 2);
			yield return new WaitForSeconds(1f);
		}
		// Restart rules: a discovering sleeper restarts after 1 second; one on the second floor
		// above y 320 walks back to the ladder; otherwise a discovering character off the ladder
		// restarts after 1 second, and one on the ladder only drops discovery and lets the ladder
		// path finish.
		bCancelSink = false;
		//ここで持っている動きを再開する動作を入れる
		if(beDiscovering && !is2ndFloorWalking && !isShit && isSleeping && !onRadder) {
			isEating = false;
			beDiscovering = false;
			Invoke ("startMove", 1f);
		} else {
			if(beDiscovering && is2ndFloorWalking && !onRadder) {
				if(gameObject.transform.localPosition.y > 320f) {
					beDiscovering = false;
					changeSpriteAndPrefix("walk", 5);
					transform.SetEulerAnglesY(0f);
					StartCoroutine("returnRadder");
					yield break;
				}
			}
			isEating = false;
			DebugLogger.Log("beDiscovering :: "+beDiscovering);
			if(beDiscovering && !onRadder) {
				if(IsInvoking("startMove")) {
					CancelInvoke("startMove");
				}
				beDiscovering = false;
				Invoke ("startMove", 1f);
			}
			if(onRadder) {
				beDiscovering = false;
			}
		}
	}
	#endregion
	#endregion

	#region 2ndのフロアに移動させる
	//charaMove

	//一回目
	private IEnumerator moveONInterior2() {
		// Second-floor trip, first stage, needing interior slot 1: walk to the ladder foot at
		// (250, 50) at 200 units per second, pause in hip1 and climb to y 320 at 150 per second,
		// 1.8 seconds from the foot. Reaching RadderCollier in OnTriggerEnter continues the trip.
		// coroutine still holds this coroutine, so moveEnd refuses another action until a later
		// stage clears it.
		if(!im.bItnteriorSet[1]) {
			coroutine = null;
			startMove();
			yield break;
		}
		is2ndFloorWalking = true;
		newPosX = 250f;
		newPosY = 50f;
		if(transform.localPosition.y < newPosY) {
			bHipChange = true;
			StartCoroutine("hipChange");
		} else {
			changeSpriteAndPrefix("walk", 5);
		}
		if(transform.localPosition.x > newPosX) {
			transform.SetEulerAnglesY(180f);
		} else {
			transform.SetEulerAnglesY(0f);
		}
		fMoveTime = calcMoveTime(transform.localPosition, new Vector3(newPosX, newPosY, 0f), 200);
		iTween.MoveTo (gameObject, iTween.Hash("x", newPosX, "y", newPosY, "easeType", "linear", "isLocal", true, "time", fMoveTime));
		
		yield return new WaitForSeconds (fMoveTime);
		bHipChange = false;
		changeSprite("hip1");
		yield return new WaitForSeconds (0.5f);
		onRadder = true;
		changeSpriteAndPrefix("clim", 5);
		Debug.Log("moveONInterior2");
		newPosY = 320f;
		fMoveTime = calcMoveTime(transform.localPosition, new Vector3(transform.localPosition.x, newPosY, 0f), 150f);
		iTween.MoveTo(gameObject, iTween.Hash("y", newPosY, "easeType", "linear", "isLocal", true, "time", fMoveTime));

	}

	/// <summary>
	/// Horizontal walk on the second floor at 150 units per second, waiting until it ends.
	/// </summary>
	private IEnumerator walkOn2nd(float ToPosX) {
		fMoveTime = calcMoveTime(transform.localPosition, new Vector3(ToPosX, transform.localPosition.y, 0), 150f);
		iTween.MoveTo(gameObject, iTween.Hash("x", ToPosX, "easeType", "linear", "isLocal", true, "time", fMoveTime));
		yield return new WaitForSeconds(fMoveTime);
	}

	/// <summary>
	/// Unity runs this trigger handler as a coroutine. It branches on what was entered: the ladder
	/// top, the slide, an accessory collider, the toilet or the food collider.
	/// </summary>
	private IEnumerator OnTriggerEnter(Collider collider) {
		if(collider.gameObject.name == "RadderCollier" && is2ndFloorWalking) {
			// At the ladder top: climb to y 445 in 0.7 seconds, look sideways for 1 second, then
			// one of four equally likely walks: straight to x −210, one to three back-and-forth
			// walks, back down the ladder, or a fall.
			newPosY = 445;
			fMoveTime = 0.7f;
			iTween.MoveTo (gameObject, iTween.Hash("y", newPosY, "easeType", "linear", "isLocal", true, "time", fMoveTime));
		
			yield return new WaitForSeconds (fMoveTime);
			onRadder = false;
			transform.SetEulerAnglesY(180f);
			changeSpriteAndPrefix("side", 5);
			yield return new WaitForSeconds (1f);
			changeSpriteAndPrefix("walk", 5);
			int iWalkType = Random.Range(0, 4);
			switch(iWalkType) {
			case 0:
				newPosX = -210;
				fMoveTime = calcMoveTime(transform.localPosition, new Vector3(newPosX, transform.localPosition.y, 0), 150f);
				iTween.MoveTo (gameObject, iTween.Hash("x", newPosX, "easeType", "linear", "isLocal", true, "time", fMoveTime));
				break;
			case 1:
				// Each round walks left to a random x between 30 left of the current x and −170,
				// then right to between 30 right of it and 210. Afterwards a draw of 0 to 3 picks
				// the ladder, the fall, or a walk to x −210.
				int iMoveNum = Random.Range(1, 4);
				for(int i = 1; i <= iMoveNum; i++) {
					transform.SetEulerAnglesY(180f);
					newPosX = Random.Range(transform.localPosition.x - 30f, -170f);
					yield return StartCoroutine("walkOn2nd", newPosX); 

					transform.SetEulerAnglesY(0f);
					newPosX = Random.Range(transform.localPosition.x + 30f, 210f);
					yield return StartCoroutine("walkOn2nd", newPosX); 
				}

				iWalkType = Random.Range(0, 4);
				if(iWalkType == 0) {
					StartCoroutine("returnRadder");
					Debug.Log("vvvvvvvvvvvv");
				} else if(iWalkType == 1) {
					StartCoroutine("fallFrom2nd");
				} else {
					transform.SetEulerAnglesY(180f);
					newPosX = -210;
					yield return StartCoroutine("walkOn2nd", newPosX);
				}
				break;
			case 2:
				StartCoroutine("returnRadder");
				Debug.Log("fffffffffffffff");
				break;
			case 3:
				StartCoroutine("fallFrom2nd");
				break;
			}
		} else if(collider.gameObject.name == "SlideCollier" && is2ndFloorWalking) {
			// Slide start after 0.2 seconds: one slide in three begins with surprised hip frames
			// while sinking 15 units, the rest stand. After 1 second the slide goes to (−150,
			// −20), or (−150, −80) for C3_5, at 300 units per second; bHappyEffect is cleared so
			// OnTriggerExit plays the happy reaction.
			yield return new WaitForSeconds(0.2f);
			int iRandomNo = Random.Range(0, 3);
			isSlide = true;
			if(iRandomNo == 0) {
				bSurprise = true;
				coroutine = hipRepetition(1f, 0.1f);
				StartCoroutine(coroutine);
				iTween.MoveTo(gameObject, iTween.Hash("y", transform.localPosition.y - 15f,
				                                      "easeType", "linear", "isLocal", true, "time", 1f));
			} else {
				changeSpriteAndPrefix("stand", 10);
			}
			

			yield return new WaitForSeconds(1f);
			if(bSurprise) {
				StopCoroutine(coroutine);
				coroutine = null;
			} else {
				transform.SetEulerAnglesY(0f);
				uisaChara.enabled = false;
				changeSprite("slide");
			}

			iTween.Stop(gameObject);
			newPosX = -150f;
			if(CharaDataManager.Data.getCharaDataStr("No") == "C3_5") {
				newPosY = -80f;
			} else {
				newPosY = -20f;
			}
			fMoveTime = calcMoveTime(transform.localPosition, new Vector3(newPosX, newPosY, 0), 300f);
			bHappyEffect = false;
			iTween.MoveTo(gameObject, iTween.Hash("x", newPosX, "y", newPosY, "easeType", "linear", "isLocal", true, "time", fMoveTime));

		} else if(collider.gameObject.CompareTag("AccesarryCollider") && !bAccessoryFirstEnter && bActionAccessory && !gcGame.getGivingFood()) {
			// First touch of an accessory's collider during an accessory action without food:
			// shows side1 and bumps the accessory down 2 units and back in 0.2 seconds;
			// bAccessoryFirstEnter keeps later touches from repeating it.
			uisaChara.enabled = false;
			bAccessoryFirstEnter = true;
			changeSprite("side1");
			iTween.MoveTo(collider.gameObject.transform.parent.gameObject, iTween.Hash("y", collider.gameObject.transform.parent.gameObject.transform.localPosition.y - 2f, "easeType", "linear", "isLocal", true, "time", 0.1f));
			yield return new WaitForSeconds(0.1f);
			iTween.MoveTo(collider.gameObject.transform.parent.gameObject, iTween.Hash("y", collider.gameObject.transform.parent.gameObject.transform.localPosition.y + 2f, "easeType", "linear", "isLocal", true, "time", 0.1f));
		} else if(gameObject.CompareTag("Chara") && isShit && collider.gameObject.name == "Interior6") {
			// During a toilet visit the character is drawn one above Interior6 when it touches it.
			gameObject.GetComponent<UISprite>().depth = collider.gameObject.GetComponent<UISprite>().depth + 1;
		} else if(collider.gameObject.CompareTag("FoodCollier") && gcGame.getGivingFood()) {
			// Entering the food collider while food is out marks it and starts eating, with
			// coroutine cleared first.
			coroutine = null;
			isFoodCollierEnter = true;
			StartCoroutine("foodReach");
		}
	}

	/// <summary>
	/// Fall from the second floor: walk to (100, 420), set y to 470, turn upside down with a
	/// centred pivot and drop to y 50 at 500 units per second, (470 − 50) / 500 = 0.84 seconds. The
	/// UI Root shakes, the character is placed at y 200 with a Shock effect, and the second-floor
	/// flags end.
	/// </summary>
	private IEnumerator fallFrom2nd() {
		isDropFrom2nd = true;
		newPosX = 100;
		newPosY = 420;
		
		if(newPosX < transform.localPosition.x) {
			transform.SetEulerAnglesY(180f);
		} else {
			transform.SetEulerAnglesY(0f);
		}
		fMoveTime = calcMoveTime(transform.localPosition, new Vector3(newPosX, newPosY, 0f), 150);
		iTween.MoveTo(gameObject, iTween.Hash("x", newPosX, "y", newPosY, "easeType", "linear", "isLocal", true, "time", fMoveTime));

		
		yield return new WaitForSeconds(fMoveTime);
		transform.SetLocalPositionY(470);
		Debug.Log("fallFrom2nd");
		changeSpriteAndPrefix("clim", 5);
		transform.SetEulerAnglesZ(180f);
		newPosY = 50;
		uisChara.pivot = UIWidget.Pivot.Center;
		fMoveTime = calcMoveTime(transform.localPosition, new Vector3(transform.localPosition.x, newPosY, 0f), 500f);
		iTween.MoveTo(gameObject, iTween.Hash("y", newPosY, "easeType", "linear", "isLocal", true, "time", fMoveTime));
		yield return new WaitForSeconds(fMoveTime);

		//Shake Effect
		GameObject UIRoot = GameObject.Find("UI Root");
		iTween.ShakePosition(UIRoot, iTween.Hash("x", -0.05f, "time", 1f));

		yield return new WaitForSeconds(0.7f);
		transform.SetEulerAnglesY(0f);
		transform.SetEulerAnglesZ(0f);
		transform.SetLocalPositionY(200);
		uisaChara.enabled = false;
		changeSprite("back3");
		yield return new WaitForSeconds(0.1f);
		changeSprite("shock1");
		callEffect("Shock", CharaDataManager.Data.getCharaPos(1));
		MyLibrary.MyMethod.setLocalPosition(ref this.goEffect, new Vector3(0f, goEffect.transform.localPosition.y, 0));
		uisChara.pivot = UIWidget.Pivot.Bottom;
		isDropFrom2nd = false;
		is2ndFloorWalking = false;
		// With food out it chases after 1.5 seconds; otherwise the Shock effect goes after 2
		// seconds and moveEnd follows after 2.5.
		if(gcGame.getGivingFood()) {
			yield return new WaitForSeconds(1.5f);
			Destroy(goEffect);
			goEffect = null;
			goEffect = MyLibrary.MyMethod.setInstantiate("Effect/EffectBikkuri");
			MyLibrary.MyMethod.setParrent(ref goEffect, ref gcGame.goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
			chaseFoodHand(gcGame.getFoodHandWorldPos(), false);
		} else {
			Destroy(goEffect, 2f);
			goEffect = null;
			coroutine = null;
			Invoke("moveEnd", 2.5f);
		}

	}

	/// <summary>
	/// Back down the ladder: walk to x 250 in 0.7 seconds and climb to y 50 at 150 units per
	/// second, about 2.6 seconds from y 445. It then chases food if any is out, otherwise clears
	/// coroutine and calls moveEnd.
	/// </summary>
	private IEnumerator returnRadder() {
		onRadder = true;
		newPosX = 250f;
		fMoveTime = 0.7f;
		iTween.MoveTo (gameObject, iTween.Hash("x", newPosX, "easeType", "linear", "isLocal", true, "time", fMoveTime));
		yield return new WaitForSeconds (fMoveTime);
		Debug.Log("returnRadder");
		changeSpriteAndPrefix("clim", 5);
		newPosY = 50;
		fMoveTime = calcMoveTime(transform.localPosition, new Vector3(transform.localPosition.x, newPosY, 0f), 150);
		iTween.MoveTo (gameObject, iTween.Hash("y", newPosY, "easeType", "linear", "isLocal", true, "time", fMoveTime));
		yield return new WaitForSeconds (fMoveTime);
		onRadder = false;
		is2ndFloorWalking = false;

		DebugLogger.Log("beDiscovering :: " + beDiscovering);
		DebugLogger.Log("getGivingFood :: " + gcGame.getGivingFood());

		if(gcGame.getGivingFood()) {
			chaseFoodHand(gcGame.getFoodHandWorldPos(), false);
		} else {
			coroutine = null;
			moveEnd();
		}
	}

	/// <summary>
	/// Leaving the slide, after 1.5 seconds: with food out it shows the surprise effect for 1
	/// second, then chases the hand or, if the hand is hidden, restarts the loop; without food the
	/// happy reaction plays once and moveEnd follows after 1.5 seconds. Leaving the food collider
	/// clears isFoodCollierEnter.
	/// </summary>
	private IEnumerator OnTriggerExit(Collider collider) {
		if(collider.gameObject.name == "SlideCollier") {
			DebugLogger.Log("is2ndFloorWalking :: "+is2ndFloorWalking);
		}
		if(collider.gameObject.name == "SlideCollier" && is2ndFloorWalking) {
			yield return new WaitForSeconds(1.5f);
			transform.SetEulerAnglesY(0f);
			bSurprise = false;
			isSlide = false;
			if(gcGame.getGivingFood()) {
				AudioController.Play("SE_surprise");
				goEffect = MyLibrary.MyMethod.setInstantiate("Effect/EffectBikkuri");
				MyLibrary.MyMethod.setParrent(ref goEffect, ref gcGame.goChara, Vector3.one, CharaDataManager.Data.getCharaPos(1), "Under");
				yield return new WaitForSeconds(1f);
				Destroy(goEffect);
				goEffect = null;
				is2ndFloorWalking = false;

				if(!gcGame.bHandApper) {
					stopAllMove();
					startMove();
					yield break;
				}
				chaseFoodHand(gcGame.getFoodHandWorldPos(), false);
			} else if(!bHappyEffect) {
				bHappyEffect = true;
				AudioController.Play("SE_happy");
				changeSpriteAndPrefix("happy", 3);
				callEffect("Happy", CharaDataManager.Data.getCharaPos(1));
				coroutine = null;
				Invoke("moveEnd", 1.5f);
			}
		} else if(collider.gameObject.CompareTag("FoodCollier") && gcGame.getGivingFood() && isFoodCollierEnter) {
			isFoodCollierEnter = false;
		}
	}
	#endregion

	#region 3のインテリアに移動させる
	//charaMove

	//一回目
	private IEnumerator moveONInterior3() {
		// House visit, needing interior slot 2 and no long tap on it. The character becomes the
		// interior's child, drawn one above it. From above y −140, when its local x lies more than
		// half the interior sprite's width from the interior's local x, it first walks down to y
		// −180, then walks to (27, −140) at 200 units per second and shows the shut frames at 7
		// per second.
		if(!im.bItnteriorSet[2] || im.DragComponent[2].getIsLongTap()) {
			coroutine = null;
			startMove();
			yield break;
		}
		inHouse = true;

		this.transform.parent = im.goInterior[2].transform;
		uisChara.depth = im.uisLInterior[2].depth + 1;
		if(this.transform.localPosition.y > -140) {
			if(this.transform.localPosition.x > im.goInterior[2].transform.localPosition.x + im.goInterior[2].GetComponent<UISprite>().width / 2 ||
			   this.transform.localPosition.x < im.goInterior[2].transform.localPosition.x - im.goInterior[2].GetComponent<UISprite>().width / 2) {
				changeSpriteAndPrefix("frontwalk", 5);
				fMoveTime = calcMoveTime(this.transform.localPosition, new Vector3(this.transform.localPosition.x, -180, 0),200);
				iTween.MoveTo (gameObject, iTween.Hash("y", -180, "easeType", "linear", "isLocal", true, "time", fMoveTime));
				yield return new WaitForSeconds(fMoveTime);
			}
		}
		if(this.transform.localPosition.x > 27) {
			transform.SetEulerAnglesY(180f);
		} else {
			transform.SetEulerAnglesY(0f);
		}
		changeSpriteAndPrefix("walk", 3);
		fMoveTime = calcMoveTime(this.transform.localPosition, new Vector3(27, -140, 0),200);
		iTween.MoveTo (gameObject, iTween.Hash("x", 27, "y", -140, "easeType", "linear", "isLocal", true, "time", fMoveTime));
		
		yield return new WaitForSeconds (fMoveTime);
		
		changeSpriteAndPrefix("shut", 7);
		// Integer Random.Range gives 6 to 9 whole seconds.
		yield return new WaitForSeconds (Random.Range(6, 10));
		coroutine = null;
		Invoke("moveEnd", 1.5f);
		inHouse = false;

		setCharaParent();
	}

	#region ランニングホイール実装
	//4Move
	private IEnumerator moveONInterior4() {
		// Running wheel, needing interior slot 3 and no long tap on it. The character becomes the
		// wheel's child, runs to (0, −135) at 100 units per second and starts the Body rotation in
		// the direction it faces; taps count from then on. After 8 to 11 seconds it jumps off,
		// Update slows the wheel, and a coin with its collider enabled appears for 7 seconds.
		if(!im.bItnteriorSet[3] || im.DragComponent[3].getIsLongTap()) {
			coroutine = null;
			startMove();
			yield break;
		}
		// The goods number of interior 4 selects extras: 2 and 4 add a particle, 3 swaps the
		// street sprites to their _2 versions, which rotateFinishMethod sets back when the
		// interior's design is 3.
		int iGoodNo = im.getGoodsNo(4);
		// stopTime restarts at 0 so Update's 3.5-second wait counts from this slow-down.
		stopTime = 0f;
		iTapOnRunningWheel = 0;
		onRunningWheel = true;
		this.transform.parent = im.goInterior[3].transform;
		bInterior3Start = true;
		Transform tr = im.goInterior[3].transform.FindChild("Body");
		trInterior3 = tr.GetComponent<TweenRotation>();
		trInterior3.ResetToBeginning();
		trInterior3.duration = oldDuration;
		trInterior3.from.z = 0;
		trInterior3.style = UITweener.Style.Loop;
		im.goInterior[3].GetComponent<UISprite>().enabled = false;

		float fMoveTime = calcMoveTime(transform.localPosition, new Vector3(0, -135, 0),100);
		if(this.transform.localPosition.x > 0) {
			this.transform.SetEulerAnglesY(180f);
		} else {
			this.transform.SetEulerAnglesY(0f);
		}

		if( transform.localEulerAngles.y == 0f) {
			trInterior3.to.z = -359f;
		} else {
			trInterior3.to.z = 359f;
		}

		uisChara.depth = im.uisLInterior[3].depth + 1;
		changeSpriteAndPrefix("dash", 5);

		iTween.MoveTo (gameObject, iTween.Hash("x", 0, "y", -135,
		                                       "easeType", "linear",  "isLocal", true, "time", fMoveTime));
		yield return new WaitForSeconds (fMoveTime);

		changeSpriteAndPrefix("side", 10);
		yield return new WaitForSeconds(0.5f);
		onRunningWheelTapOK = true;
		bInterior3Start = true;
		changeSpriteAndPrefix("dash", 15);
		// playWheelSE keeps the sound looping while bInterior3Start is set, if AudioController
		// returned an object.
		AudioObject adObj = AudioController.Play("SE_roll");
		if(adObj) {
			fWhellSETime = adObj.clipLength;
			StartCoroutine("playWheelSE");
		}
		trInterior3.enabled = true;
		if(iGoodNo == 2 || iGoodNo == 4) {
			goParticle = MyLibrary.MyMethod.setInstantiate("Layout/Interior4/Particle" + iGoodNo);
			MyLibrary.MyMethod.setParrent(ref goParticle, ref im.goInterior[3], Vector3.one, Vector3.zero, "None");
		} else if(iGoodNo == 3) {
			im.uisLInterior[3].spriteName = "doods4_street2_2";
			im.uisTable.spriteName = "doods4_street1_2";
			im.goInterior[3].transform.FindChild("Body").gameObject.GetComponent<UISprite>().spriteName = "doods4_street2_2";
		}

		// This is checked only once, before the long wait. A fall during the wait stops this
		// coroutine, so no coin is paid after it.
		if(!onRunningWheelTap) {
			yield return new WaitForSeconds(Random.Range(8, 12));
			changeSpriteAndPrefix("side", 10);
			// Jumps 70 units down in 0.3 seconds, returns to the scene panel and hands the wheel
			// to Update's slow-down.
			iTween.MoveTo (gameObject, iTween.Hash("x", 0, "y", transform.localPosition.y - 70,
			                                       "easeType", "linear", "isLocal", true, "time", 0.3f));
			yield return new WaitForSeconds (0.4f);

			setCharaParent();
			bInterior3Start = false;
			bInterior3Stop = true;

			AudioController.Stop("SE_roll");
			// One wheel coin at a time: a pending removal is cancelled before the new coin is
			// made, and while onRunningWheel is still set the character moves 100 units left when
			// the wheel is right of centre and right otherwise.
			if(goCoin==null) {
				if(IsInvoking("destroyCoin")) {
					CancelInvoke("destroyCoin");
				}
				goCoin = MyLibrary.MyMethod.setInstantiate("Common/Coin");
				MyLibrary.MyMethod.setParrent(ref goCoin, ref im.goInterior[3], Vector3.one, Vector3.zero, "None");
				goCoin.GetComponent<TweenAlpha>().enabled = false;
				goCoin.transform.FindChild("Text").gameObject.SetActive(false);
				goCoin.GetComponent<BoxCollider>().enabled = true;

				if(onRunningWheel) {
					if(im.goInterior[3].transform.localPosition.x > 0) {
						iTween.MoveTo(gameObject, iTween.Hash("x", gameObject.transform.localPosition.x - 100, "easeType", "linear", "isLocal", true, "time", 0.3f));
					} else {
						iTween.MoveTo(gameObject, iTween.Hash("x", gameObject.transform.localPosition.x + 100, "easeType", "linear", "isLocal", true, "time", 0.3f));
					}
				}
				Invoke("destroyCoin", 7f);
			}
		}
		onRunningWheel = false;
		onRunningWheelTapOK = false;
		coroutine = null;
	}

	/// <summary>
	/// Expects goCoin to exist: hides it, shows its ParticleKira child, passes iGiveNum to iMoney,
	/// refreshes the coin text and removes the coin after 1 second.
	/// </summary>
	public	void	getCoin() {
		goCoin.GetComponent<UISprite>().enabled = false;
		goCoin.transform.FindChild("ParticleKira").gameObject.SetActive(true);
		UserDataManager.Data.updateUserData("iMoney", iGiveNum);
		gcGame.updateCoinText();
		goCoin.GetComponent<UISprite>().enabled = false;
		Invoke("destroyCoin", 1f);
		gcGame.userSync();
	}

	/// <summary>
	/// Restarts the roll sound 0.1 seconds before its clip ends; with a 2-second clip that is every
	/// 1.9 seconds.
	/// </summary>
	private IEnumerator playWheelSE() {
		while(bInterior3Start) {
			yield return new WaitForSeconds (fWhellSETime - 0.1f);
			AudioController.Stop("SE_roll");
			AudioController.Play("SE_roll");
		}
	}

	private	void	destroyCoin() {
		if(goCoin) {
			Destroy(goCoin);
			goCoin = null;
		}
	}

	private	void	destroyCoinTap() {
		if(goCoinTap) {
			Destroy(goCoinTap);
			goCoinTap = null;
		}
	}

	/// <summary>
	/// Puts the rotation back into a linear 0.7-second loop and restarts it from the beginning.
	/// </summary>
	public void interiorRotateOnFinished() {
		trInterior3.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
		trInterior3.duration = 0.7f;
		trInterior3.style = UITweener.Style.Loop;
		trInterior3.enabled = true;
		trInterior3.PlayForward();
		trInterior3.ResetToBeginning();
	}

	/// <summary>
	/// Called when the final wheel turn ends. In the book it does nothing. Otherwise it removes the
	/// goods particle, restores the street sprites when interior 4's design is 3, disables the
	/// tween, shows the interior sprite again and schedules moveEnd after 1.5 seconds with
	/// coroutine cleared.
	/// </summary>
	public	void	rotateFinishMethod() {
		if(isBook) {
			return;
		}
		if(goParticle) {
			Destroy(goParticle);
			goParticle = null;
		}
		string strDesign = string.Empty;
		float fSizeX = 0f;
		float fSizeY = 0f;
		im.getSetInteriorInfo(4, ref strDesign, ref fSizeX, ref fSizeY);
		if(strDesign == "3") {
			im.uisLInterior[3].spriteName = "doods4_street2";
			im.uisTable.spriteName = "doods4_street1";
			im.goInterior[3].transform.FindChild("Body").gameObject.GetComponent<UISprite>().spriteName = "doods4_street2";
		}
		bInterior3Stop = false;
		trInterior3.enabled = false;
		coroutine = null;
		Invoke("moveEnd", 1.5f);
		if(im.goInterior[3]) {
			im.goInterior[3].GetComponent<UISprite>().enabled = true;
		}
		onRunningWheelTap = false;
	}
	#endregion

	#region 水飲み場の実装
	/// <summary>
	/// Waterer visit, needing interior 6 and no long tap on it. The character becomes its child,
	/// walks to position 2 from CharaDataManager in 0.7 seconds, shows the eat frames at 2 per
	/// second drawn behind it for 2 seconds, then comes in front with the happy reaction and
	/// leaves.
	/// </summary>
	private IEnumerator moveONInteriorWaterer() {
		if(!im.goInterior[6] || im.DragComponent[6].getIsLongTap()) {
			coroutine = null;
			startMove();
			yield break;
		}
		bOnWaterer = true;

		transform.parent = im.goInterior[6].transform;
		Vector3 pos = CharaDataManager.Data.getCharaPos(2);
		if(transform.localPosition.y > pos.y) {
			changeSpriteAndPrefix("frontwalk", 5);
			if(transform.localPosition.x < pos.x) {
				transform.SetEulerAnglesY(180);
			}
		}
		if(this.transform.localPosition.x > pos.x) {
			transform.SetEulerAnglesY(180);
		}

		iTween.MoveTo(gameObject, iTween.Hash("x", pos.x, "y", pos.y, "easeType", "linear", "isLocal", true, "time", 0.7f));
		yield return new WaitForSeconds(0.7f);

		transform.SetEulerAnglesY(0f);
		uisChara.depth = im.uisLInterior[6].depth - 1;
		changeSpriteAndPrefix("eat", 2);
		yield return new WaitForSeconds(2f);

		uisChara.depth = im.uisLInterior[6].depth + 1;
		AudioController.Play("SE_happy");
		changeSpriteAndPrefix("happy", 3);
		callEffect("Happy", CharaDataManager.Data.getCharaPos(1));
		
		coroutine = null;
		Invoke("moveEnd", 1.5f);
		setCharaParent();

		bOnWaterer = false;
	}
	#endregion 
	#endregion

	#region アクセサリーの場所	
	/// <summary>
	/// Accessory action, guarded against re-entry. Candidates are indices 1 to iMultiplNum whose
	/// accessory is placed and listed in im.iActionEnable; with accessories 3 and 11 qualifying,
	/// iSettingObj starts 3, 11 and iSettingNum is 2. With no candidate, a long-tapped pick, or a
	/// pick above its floor limit, the loop restarts instead.
	/// </summary>
	private IEnumerator standardActionAccessory() {
		if(bActionAccessory) {
			yield break;
		}

		bOnMultiple = true;
		bAccessoryFirstEnter = false;
		iSettingObj = new int[im.iMultiplNum + 2]; //1Origine
		iSettingNum = 0;
		for(int i = 1; i <= im.iMultiplNum; i++) {
			if (im.bItnteriorSetMultiple[i] && System.Array.IndexOf(im.iActionEnable, i) >= 0) {
				iSettingObj[iSettingNum] = i;
				++iSettingNum;
			}
		}

		if(iSettingNum == 0) {
			coroutine = null;
			bOnMultiple = false;
			startMove();
			yield break;
		}
		int iRandom = Random.Range(0, iSettingNum);
		int	iObjNo = iSettingObj[iRandom];
		if(im.DragComponentMultiple[iObjNo].getIsLongTap()) {
			coroutine = null;
			startMove();
			yield break;
		}
		// Remembered for changeSpriteJumpFinish.
		iTerget = iObjNo;

		//移動範囲を超えていたらスキップ
		if(im.goInteriorMultiple[iObjNo].transform.localPosition.y > im.floorMinMultiArr[iObjNo]) {
			coroutine = null;
			bOnMultiple = false;
			startMove();
			yield break;
		}

		gameObject.transform.parent = im.goInteriorMultiple[iObjNo].transform;
		StopCoroutine("kyoroKyoro");
		StopCoroutine("sleepAndWakeUp");
		StopCoroutine("hipChange");

		// The approach point in the accessory's space is (195, −62), or (252, −136) for index 11.
		// For an accessory right of centre x is mirrored to the left, except for the bike, which
		// uses −135.
		if(iObjNo == 11) {
			newPosY = -136;
			newPosX = 252;
		} else {
			newPosY = -62;
			newPosX = 195;
		}
		if(im.goInteriorMultiple[iObjNo].transform.localPosition.x > 0) {
			if(iObjNo == im.iBikeNo) {
				newPosX = -135;
			} else {
				newPosX = newPosX * -1;
			}
			if(gameObject.transform.localPosition.y > newPosY) {
				transform.SetEulerAnglesY(0f);
				changeSpriteAndPrefix("frontwalk", 5);
			} else {
				bHipChange = true;
				StartCoroutine("hipChange");
				transform.SetEulerAnglesY(180f);
			}
		} else if(im.goInteriorMultiple[iObjNo].transform.localPosition.x <= 0) {
			if(gameObject.transform.localPosition.y > newPosY) {
				transform.SetEulerAnglesY(180f);
				changeSpriteAndPrefix("frontwalk", 5);
			} else {
				bHipChange = true;
				StartCoroutine("hipChange");
				transform.SetEulerAnglesY(0f);
			}
		}

		// Walks there at 150 units per second, then faces the accessory and plays a jump clip on
		// the Animation component, chosen by side and by whether it is the low table.
		fMoveTime = calcMoveTime(transform.localPosition, new Vector3(newPosX, newPosY, 0f), 150);
		iTween.MoveTo (gameObject, iTween.Hash("x", newPosX, "y", newPosY, "easeType", "linear", "isLocal", true, "time", fMoveTime));

		yield return new WaitForSeconds(fMoveTime);
		bHipChange = false;
		if(gameObject.transform.localPosition.x >= 180f) {
			transform.SetEulerAnglesY(180f);
		} else {
			transform.SetEulerAnglesY(0f);
		}
		changeSpriteAndPrefix("side", 10);
		yield return new WaitForSeconds (0.5f);
		uisaChara.enabled = false;
		changeSprite("side2");
		yield return new WaitForSeconds (0.1f);
		changeSprite("dash2");
		// Drawn one above the accessory, except for the accessory at im.iHamTvNo.
		if(iObjNo != im.iHamTvNo) {
			uisChara.depth = im.uisLInteriorMultiple[iObjNo].depth + 1;
		}
		bActionAccessory = true;
		if(CharaAm == null) {
			CharaAm = GetComponent<Animation> ();
		}
		CharaAm.enabled = true;
		if(gameObject.transform.localPosition.x > 0) {
			if(iObjNo == im.iLowtableNo) {
				CharaAm.Play("JumpToAccesarryGoods11");
			} else {
				CharaAm.Play("JumpToAccesarry");
			}
		} else if(gameObject.transform.localPosition.x <= 0) {
			if(iObjNo == im.iLowtableNo) {
				CharaAm.Play("JumpToAccesarryReverseGoods11");
			} else {
				CharaAm.Play("JumpToAccesarryReverse");
			}
		}
		// The accessory's Collider child is active during the 1.5-second jump, so OnTriggerEnter
		// can bump the accessory when the character lands.
		im.goInteriorMultiple[iObjNo].transform.FindChild("Collider").gameObject.SetActive(true);
		yield return new WaitForSeconds(1.5f);

		// Follow-up by accessory: at im.iMagNo it walks to (−40, −17), at the cafe table to (0,
		// −30), and the bike is ridden for 3.5 seconds with smoke and a shaking tween before the
		// character leaves and moveEnd follows. Others go on to changeSpriteOnAccesarry.
		if(iObjNo == im.iMagNo) {
			newPosX = -40;
			newPosY = -17;
			transform.SetEulerAnglesY(0f);
			changeSpriteAndPrefix("frontwalk", 5);
			iTween.MoveTo (gameObject, iTween.Hash("x", newPosX, "y", newPosY, "easeType", "linear", "isLocal", true, "time", 0.3f));
			yield return new WaitForSeconds (0.6f);
			uisaChara.enabled = false;
		} else if(iObjNo == im.iCafeTableNo) {
			newPosX = 0;
			newPosY = -30;
			if(gameObject.transform.localPosition.x >= newPosX) {
				transform.SetEulerAnglesY(180f);
			} else {
				transform.SetEulerAnglesY(0f);
			}
			changeSpriteAndPrefix("frontwalk", 5);
			iTween.MoveTo (gameObject, iTween.Hash("x", newPosX, "y", newPosY, "easeType", "linear", "isLocal", true, "time", 0.3f));
			yield return new WaitForSeconds (0.3f);
			uisaChara.enabled = false;
		} else if(iObjNo == im.iBikeNo) {
			onBike = true;
			uisaChara.enabled = false;
			transform.SetEulerAnglesY(0f);
			changeSprite("frontwalk2");
			iTween.MoveTo (gameObject, iTween.Hash("x", 23, "y", 29, "easeType", "linear", "isLocal", true, "time", 0.1f));
			yield return new WaitForSeconds (0.5f);
			im.goInteriorMultiple[iObjNo].transform.FindChild("Smoke1").gameObject.SetActive(true);
			im.goInteriorMultiple[iObjNo].transform.FindChild("Smoke2").gameObject.SetActive(true);
			im.goInteriorMultiple[iObjNo].transform.FindChild("Smoke3").gameObject.SetActive(true);
			iTween.MoveTo (im.goInteriorMultiple[iObjNo], iTween.Hash("y", im.goInteriorMultiple[iObjNo].transform.localPosition.y - 1,
			                                      "easeType", "linear", "isLocal", true, "time", 0.01f, "loopType", iTween.LoopType.pingPong));
			yield return new WaitForSeconds (3.5f);
			yield return StartCoroutine("withdrawalAccesarry");
			im.goInteriorMultiple[iObjNo].transform.FindChild("Smoke1").gameObject.SetActive(false);
			im.goInteriorMultiple[iObjNo].transform.FindChild("Smoke2").gameObject.SetActive(false);
			im.goInteriorMultiple[iObjNo].transform.FindChild("Smoke3").gameObject.SetActive(false);
			iTween.Stop(im.goInteriorMultiple[iObjNo]);
			setCharaParent();
			coroutine = null;
			Invoke("moveEnd", 1f);
			onBike = false;
		}
		im.goInteriorMultiple[iObjNo].transform.FindChild("Collider").gameObject.SetActive(false);
		if(iObjNo != im.iBikeNo) {
			StartCoroutine("changeSpriteOnAccesarry");
		}
	}

	/// <summary>
	/// Shows side1 and bumps accessory iTerget down 3 units and back up after 0.1 seconds.
	/// </summary>
	public	void	changeSpriteJumpFinish() {
		changeSprite("side1");
		iTween.MoveTo (im.goInteriorMultiple [iTerget], iTween.Hash("y", im.goInteriorMultiple[iTerget].transform.localPosition.y - 3,
		                                  "easeType", "linear", "isLocal", true, "time", 0.1f));
		iTween.MoveTo (im.goInteriorMultiple [iTerget], iTween.Hash("y", im.goInteriorMultiple[iTerget].transform.localPosition.y + 3,
		                                  "easeType", "linear", "isLocal", true, "time", 0.1f, "delay", 0.1f));
	}

	/// <summary>
	/// Leaves the accessory: the flags are cleared, then the character jumps 190 units along x,
	/// left when the accessory is right of centre and right otherwise, to y −62 in 0.4 seconds,
	/// still as the accessory's child until the caller reparents it.
	/// </summary>
	private IEnumerator withdrawalAccesarry() {
		changeSprite("side1");
		yield return new WaitForSeconds (0.1f);
		changeSprite("side2");
		yield return new WaitForSeconds (0.1f);
		changeSprite("dash2");
		bActionAccessory = false;
		bOnMultiple = false;
		if(gameObject.transform.parent.transform.localPosition.x > 0) {
			lastMoveX = -190;
			transform.SetEulerAnglesY(180f);
		} else {
			transform.SetEulerAnglesY(0f);
			lastMoveX = 190;
		}
		iTween.MoveTo (gameObject, iTween.Hash("x", gameObject.transform.localPosition.x + lastMoveX, "y", -62,
		                                      "easeType", "linear", "isLocal", true, "time", 0.4f));
		yield return new WaitForSeconds (0.5f);
		changeSprite("side1");
	}

	/// <summary>
	/// Stay on the accessory, one of four equally likely: shut frames for 4 or 5 seconds, a sleep
	/// without restart, a kyoro round without restart, or hip frames for 6 seconds. Each branch
	/// clears coroutine, returns to the scene panel and calls moveEnd; the hip branch leaves
	/// through withdrawalAccesarry only when the accessory stands above gcGame.goTop, otherwise it
	/// hops up 70 and settles 10.
	/// </summary>
	private IEnumerator changeSpriteOnAccesarry() {
		StopCoroutine("sleepAndWakeUp");
		int iRandomNo = Random.Range(0,4);
		switch(iRandomNo) {
		case 0:
			changeSpriteAndPrefix("shut", 10);
			yield return new WaitForSeconds(Random.Range(4, 6));
			uisaChara.enabled = false;
			yield return StartCoroutine("withdrawalAccesarry");
			coroutine = null;
			setCharaParent();
			moveEnd();
			break;
		case 1:
			// bSleepOnMultiple lets tapChara treat a tap during this sleep like a tap on a
			// sleeping character.
			bSleepOnMultiple = true;
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine("sleepAndWakeUp", false);
			yield return new WaitForSeconds(1f);
			uisaChara.enabled = false;
			yield return StartCoroutine("withdrawalAccesarry");
			coroutine = null;
			setCharaParent();
			moveEnd();
			bSleepOnMultiple = false;
			break;
		case 2:
			coroutine = kyoroKyoro(5f, 0.2f, false);
			yield return StartCoroutine(coroutine);
			uisaChara.enabled = false;
			yield return StartCoroutine("withdrawalAccesarry");
			coroutine = null;
			setCharaParent();
			moveEnd();
			break;
		default:
			coroutine = hipRepetition(6f, 0.5f);
			yield return StartCoroutine(coroutine);
			if(gameObject.transform.parent.transform.localPosition.y > gcGame.goTop.transform.localPosition.y) {
				yield return StartCoroutine("withdrawalAccesarry");
			} else {
				newPosY = gameObject.transform.localPosition.y + 70f;
				iTween.MoveTo (gameObject, iTween.Hash("y", newPosY,
				                                       "easeType", "linear", "isLocal", true, "time", 0.3f));
				yield return new WaitForSeconds(0.3f);
				iTween.MoveTo (gameObject, iTween.Hash("y", gameObject.transform.localPosition.y - 10f,
				                                       "easeType", "linear", "isLocal", true, "time", 0.1f));
				yield return new WaitForSeconds(0.3f);
			}
			coroutine = null;
			setCharaParent();
			moveEnd();
			break;
		}
		bActionAccessory = false;
		bOnMultiple = false;
	}
	#endregion

	#region イベント処理

	#region タップで判定
	//イベント
	IEnumerator tapChara() {
		// Tap reaction, refused during anger, a tap reaction, a closed tap gate, an accessory
		// action other than sleeping there, the second floor, the waterer, or while bSpecialMove
		// is set. Before the tutorial ends only tutorial step 5 accepts taps.
		if(isAngry || isHappy || !tapOK || (bActionAccessory && !bSleepOnMultiple) || is2ndFloorWalking || bOnWaterer || bSpecialMove) {
			yield break;
		}

		if(!gcGame.getTutorialEnd() && gcGame.getTutorialStep() != 5) {
			yield break;
		}

		if(IsInvoking("startMove")) {
			CancelInvoke("startMove");
		}
		
		// Waking a sleeper makes it angry: sleep stops, it shakes with a Bikkuri effect for 1.5
		// seconds, then shows anger for 2.5 seconds, after which taps are allowed again and
		// moveEnd runs after 1 second.
		if(isSleeping && !isAngry || (bSleepOnMultiple && !isAngry)) {
			tapOK = false;
			//Sleep中にタップされたかどうか判定 ⇒ Sleep中かどうかで判定しています。
			isAngry = true;
			transform.SetEulerAnglesY(0f);
			isSleeping = false;
			bSleepOnMultiple = false;
			//寝てる判定をfalse
			iTween.Stop(gameObject);
			StopCoroutine("TurnAround");
			StopCoroutine(coroutine);
			coroutine = null;
			StopCoroutine("sleepAndWakeUp");
			uisaChara.enabled = false;
			iTween.MoveTo(gameObject, iTween.Hash("x", transform.localPosition.x - 1f,
			                                      "easeType", "linear", "isLocal", true, "time", 0.01f, "loopType", iTween.LoopType.pingPong));
			changeSprite("shock1");
			AudioController.Play("SE_surprise");
			callEffect("Bikkuri", CharaDataManager.Data.getCharaPos(1));
			yield return new WaitForSeconds (1.5f);
			iTween.Stop(gameObject);
			charaAngry();
			yield return new WaitForSeconds (2.5f);
			isAngry = false;
			coroutine = null;
			Invoke("moveEnd", 1f);
			Destroy(goEffect, 1f);
			goEffect = null;
			tapOK = true;
		} else {
			if(isEating) {
				yield break;
			}
			// On the wheel each tap is counted and passed to fallChara; elsewhere the tap strokes
			// the character.
			if(onRunningWheel && onRunningWheelTapOK) {
				iTapOnRunningWheel++;
				StartCoroutine("fallChara");
			} else {
				bHipChange = false;
				makeCharaHappy();
				setCharaParent();
			}
		}
	}

	/// <summary>
	/// Acts on the third tap only; the first two just count. It stops the wheel coroutine, passes
	/// −1 for iLove if it is positive, tilts the character and throws it to (75, −200) or (−75,
	/// −200) by facing, shakes the UI Root for 1 second, then shows anger for 4.5 seconds.
	/// </summary>
	private	IEnumerator fallChara() {
		if(iTapOnRunningWheel == 3) {
			isAngry = true;
			onRunningWheelTap = true;
			tapOK = false;
			iTapOnRunningWheel = 0;
			StopCoroutine("moveONInterior4");
			if(coroutine != null) {
				StopCoroutine(coroutine);
				coroutine = null;
			}
			if(CharaDataManager.Data.getCharaData ("iLove") > 0) {
				CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iLove", -1);
			}
			uisaChara.enabled = false;
			transform.SetEulerAnglesZ(-35);
			if(transform.localEulerAngles.y == 0f) {
				movePosX = 75f;
				movePosY = -200f;
			} else {
				movePosX = -75f;
				movePosY = -200f;
			}

			iTween.MoveTo(gameObject, iTween.Hash("x", movePosX, "y", movePosY,
			                              "easeType", "linear", "isLocal", true, "time", 0.5f));
			onRunningWheel = false;
			yield return new WaitForSeconds(0.5f);
			callEffect("Attack2", CharaDataManager.Data.getCharaPos(1));
			MyLibrary.MyMethod.setLocalPosition(ref this.goEffect, new Vector3(75f, 80f, 0f));
			this.goEffect.GetComponent<UISprite>().depth = this.GetComponent<UISprite>().depth + 1;

			GameObject UIRoot = GameObject.Find("UI Root");
			iTween.MoveTo(UIRoot, iTween.Hash("x", 0.01, "easeType", "linear", "isLocal", true, "time", 0.01f, "loopType", iTween.LoopType.pingPong));
			yield return new WaitForSeconds(1f);

			// stopTime at 3.5 meets Update's wait after one frame, so the wheel stops as soon as
			// its duration passes 13.
			stopTime = 3.5f;
			bInterior3Stop = true;
			bInterior3Start = false;
			transform.SetEulerAnglesY(0f);
			transform.SetEulerAnglesZ(0f);

			iTween.Stop(UIRoot);
			UIRoot = null;
			charaAngry();
			// Shows the love image with −1, and the fall text is destroyed after 2 seconds.
			gcGame.setParamImage("love", -1, -100);
			Destroy(gcGame.goFallText, 2f);
			gcGame.goFallText = null;
			yield return new WaitForSeconds(4.5f);
			isAngry = false;
			Destroy(goEffect);
			goEffect = null;
			tapOK = true;
			changeSpriteAndPrefix("stand", 10);
			uisaChara.enabled = true;
			setCharaParent();
			onRunningWheelTapOK = false;
		}
	}

	//Moveチェンジ→キャラHAPPYでも良いかもね
	private void makeCharaHappy() {
		// Stroke reaction; a call while already happy is ignored. It stops every coroutine and the
		// tween, plays the happy frames and effect, and fills the mood heart from one above the
		// current iMood unless mood is at max.
		if(isHappy) {
			return;
		}
		tapOK = false;
		setCharaParent();
		bSpecialMove = false;
		onRunningWheel = false;
		coroutine = null;
		bTapMove = false;
		AudioController.Play("SE_stroke");
		iTween.Stop(gameObject);
		isHappy = true;
		StopAllCoroutines();
		changeSpriteAndPrefix("happy", 3);
		callEffect("Happy", CharaDataManager.Data.getCharaPos(1));
		transform.SetEulerAnglesY(0f);
		AudioController.Play("SE_happy");
		if(!CharaDataManager.Data.isMoodMax()) {
			StartCoroutine(gcGame.fillFukidashiHeart(CharaDataManager.Data.getCharaData("iMood") + 1, gcGame.iMaxMood, 
			               (float)CharaDataManager.Data.getCharaData("iMood") / (float)gcGame.iMaxMood, 0f, true));
		}
		if(CharaDataManager.Data.isMoodMax()) {
			bSpecialMove = false;
		}

		//撫でられた回数
		iTapNum1++;
		// With iNeedTap at 1 the modulo test passes on every stroke, so each stroke below max mood
		// resets the count, passes iGiveNum to iMoney and 1 to iMood, stamps moDec and resets
		// MoodZero. Reaching max mood and Manpuku here queues a special move.
		if(iTapNum1 > 0 && iTapNum1 % iNeedTap == 0 && !CharaDataManager.Data.isMoodMax()) {
			//数値初期化
			iTapNum1 = 0;
			UserDataManager.Data.updateUserData("iMoney", iGiveNum);	//ゲーム通貨取得
			gcGame.updateCoinText();
			CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iMood", 1);
			CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "moDec", gcNT.Date.ToBinary().ToString());
			gcGame.setMoodHeart();
			CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "MoodZero", string.Empty);	//最大値時に初期化スキップ用
			if(CharaDataManager.Data.isMoodMax() && CharaDataManager.Data.isManpukuMax()) {
				bSpecialMove = true;
			}
			// A coin appears 180 units above the character without gravity, rises 10 units and is
			// removed after 2 seconds.
			goCoinTap = MyLibrary.MyMethod.setInstantiate("Common/Coin");
			goCoinTap.transform.parent = this.transform;
			AudioController.Play("SE_coin");
			MyLibrary.MyMethod.setLocalScale(ref goCoinTap, Vector3.one);
			MyLibrary.MyMethod.setLocalPosition(ref goCoinTap, new Vector3(0f, 180f, 0f));
			iTween.MoveTo(goCoinTap, iTween.Hash("y", goCoinTap.transform.localPosition.y + 10f, "easeType", "linear", "isLocal", true, "time", 1f));
			goCoinTap.GetComponent<Rigidbody>().useGravity = false;
			Invoke("destroyCoinTap", 2f);
			gcGame.userAndCharaSync();
		}

		// During the tutorial the next step follows in 3 seconds. Afterwards isHappy is cleared at
		// once so the startMove invoked after 1.3 seconds is not refused, and taps come back after
		// 1 second.
		if(!gcGame.getTutorialEnd()) {
			gcGame.changeTutorialFinger(false);
			gcGame.Invoke ("nextTutorial", 3f);
		} else {
			isHappy = false;
			gcGame.Invoke ("delFukidashiHeart", 1f);
			//キャラ毎話セリフが空なら特殊行動不可
			if(bSpecialMove && TextChange.Instance.getTextDetail(gcGame.iCharaInfoTextNo, gcGame.getNowCharaIndex(), 12).Length > 0) {
				if(goEffect) {
					Destroy(goEffect, 2f);
					goEffect = null;
				}
				gcGame.StartCoroutine("specialMove");
			} else {
				bSpecialMove = false;
				Invoke ("startMove", 1.3f);
				Invoke ("setTapOK", 1f);
			}
		}
	}

	private	void	setTapOK() {
		tapOK = true;
	}

	/// <summary>
	/// Spawns a coin at (75, 140) under the character, rising 10 units, and schedules destroyCoin
	/// after 2 seconds.
	/// </summary>
	private	void	coinApper() {
		goCoinTap = MyLibrary.MyMethod.setInstantiate("Common/Coin");
		goCoinTap.transform.parent = this.transform;
		MyLibrary.MyMethod.setLocalScale(ref goCoinTap, Vector3.one);
		MyLibrary.MyMethod.setLocalPosition(ref goCoinTap, new Vector3(75f, 140f, 0f));
		iTween.MoveTo(goCoinTap, iTween.Hash("y", goCoinTap.transform.localPosition.y + 10f, "easeType", "linear", "isLocal", true, "time", 1f));
		Invoke("destroyCoin", 2f);
	}
	#endregion

	#region 図鑑内でのキャラクリック
	/// <summary>
	/// Book tap: writes the tapped No into CharaDataManager's charaParamData and into the sprite
	/// prefix, plays one of six actions drawn from 0 to 5 to completion, then restores the collider
	/// and the stand frames. With isBook set, the moveEnd and startMove calls of those actions
	/// return at their guards.
	/// </summary>
	public IEnumerator bookCharaTap(string[] strParam) {
		gameObject.GetComponent<BoxCollider>().enabled = false;
		CharaDataManager.Data.charaParamData["No"] = strParam[0];
		spriteNamePrefix = "chara" + strParam[0];
		iMoveNumber = UnityEngine.Random.Range(0, 6);
		switch(iMoveNumber) {
		case 0:
			coroutine = sleepAndWakeUp(true);
			break;
		case 1:
			coroutine = kyoroKyoro(5f, 0.2f, true);
			break;
		case 2:
			coroutine = lookBack();
			break;
		case 3:
			coroutine = sideStop();
			break;
		case 4:
			coroutine = charaAngryForBook();
			break;
		case 5:
			coroutine = charaHappyForBook();
			break;
		default:
			coroutine = kyoroKyoro(5f, 0.2f, true);
			break;
		}

		yield return StartCoroutine(coroutine);
		gameObject.GetComponent<BoxCollider>().enabled = true;
		Destroy(goEffect);
		goEffect = null;
		changeSpriteAndPrefix("stand", 10);
	}

	/// <summary>
	/// Angry reaction for 2.5 seconds, after which its sound is stopped.
	/// </summary>
	private	IEnumerator	charaAngryForBook() {
		charaAngry();
		yield return new WaitForSeconds(2.5f);
		AudioController.Stop("SE_chara_angry");
	}

	private	IEnumerator	charaHappyForBook() {
		changeSpriteAndPrefix("happy", 3);
		callEffect("Happy", CharaDataManager.Data.getCharaPos(1));
		transform.SetEulerAnglesY(0f);
		AudioController.Play("SE_happy");
		yield return new WaitForSeconds(2.5f);
	}
	#endregion

	#endregion

	private	void	resetChara() {
	}

	#region 変数宣言
	public		static bool		bRotateFlg = false;
	#endregion
}
