/*
 * Defines the game's shared data shapes as types nested in one MonoBehaviour. There are structs
 * that bundle the NGUI components of one screen element (a character, a food item, each popup, the
 * header and the footer), structs for character records and placement limits, and enums for button
 * targets, character states, text kinds and index keys. None of these types carries behavior.
 * Where a constructor exists, it fills each field from the single argument of that field's type.
 * All types are value types, so changing a copy taken from a List leaves the stored entry
 * untouched until it is written back, as MyMethod.addListLastFood does.
 */
using UnityEngine;

#region ■===================○ 　全体データ構造体　○===================■
namespace MyLibrary{
	/// <summary>
	/// Acts only as a container: it declares no fields or methods of its own, so other code names
	/// these types as MyDataType.ObjFoodType, MyDataType.EnumCharaState and so on.
	/// </summary>
	public class MyDataType : MonoBehaviour {
		#region　■○====== 　共通データ　 ======○■
		//======================================UI用　構造体======================================
		//キャラのGameObject宣言(衣装,表情別)
		public struct ObjCharaType{
			/// <summary>
			/// One on-screen character: a root object with its position tween, the body image with
			/// collider, sprite, animation and atlas, the mouth image with its own sprite,
			/// animation and atlas, a speech sprite and a number object.
			/// </summary>
			public CharaCtrl CharaScript	;	// キャラクターの動作スクリプト
			public GameObject goObj			;	// キャラクター
			public TweenPosition twpObj		;	// キャラクターの座標
			public GameObject goObjImgChara	;	// キャラクターの1衣装分
			public BoxCollider bcObjImgChara;	// キャラクターのタッチ範囲
			public TweenPosition twpObjImgChara;//キャラのTween座標
			public UISprite uisObjImgChara	;	//キャラのSprite
			public UISpriteAnimation uisaObjImgChara;//キャラのアニメーション
			public GameObject goObjImgMouth	;	//キャラの口の1口分
			public UISprite uisObjImgMouth	;	//キャラの口のスプライト
			public UISprite uisObjImgSerif	;	//セリフ表示
			public UIAtlas uiaImgChara   ;//キャラのatlas
			public UIAtlas uiaImgMouth   ;//口のatlas
			public UISpriteAnimation uisaObjImgMouth;//口のスプライト
			public GameObject goNumber		;	// キャラクターの番号
			//構造体初期化
			public ObjCharaType(CharaCtrl scriptinit=null
								,int iInit=0
								,GameObject goInit=null
								,BoxCollider bcInit=null
								,UIWidget uiwInit=null
								,UISprite uisInit=null
								,UISpriteAnimation uisaInit=null
								,UILabel uilInit=null
								,TweenPosition twpInit=null
								,TweenScale twsInit=null
								,TweenAlpha twaInit=null
								,BtnMng bmInit=null
								,UIAtlas uiaInit=null)
			{
			// A struct constructor must assign every field before it returns, which is why each
			// field takes an argument. Fields of one type share that argument, so goObj,
			// goObjImgChara, goObjImgMouth and goNumber start as the same object, and all three
			// sprite fields start as the same sprite. With the defaults, every reference is null.
			CharaScript			=scriptinit	;
			goObj				=goInit		;
			twpObj				=twpInit	;
			goObjImgChara		=goInit		;
			bcObjImgChara		=bcInit		;
			twpObjImgChara		=twpInit	;
			uisObjImgChara		=uisInit	;
			uisaObjImgChara     =uisaInit	;
			goObjImgMouth		=goInit		;
			uisObjImgMouth		=uisInit	;
			uisObjImgSerif		=uisInit	;
			uiaImgChara			=uiaInit	;
			uiaImgMouth			=uiaInit	;
			uisaObjImgMouth		=uisaInit	;
			goNumber			=goInit		;
			}
		}
		//食べ物のGameObject宣言(1食毎)
		public struct ObjFoodType{
			/// <summary>
			/// Key that MyMethod.getFoodTargetNum searches for; it names the item independently of
			/// where the item sits in the list.
			/// </summary>
			public int iNum					;	//エサの番号
			public int iFoodType			;	//バナナの種類
			public GameObject goObj			;	//食べ物オブジェクト
			public BtnMng bmObj				;
			public BoxCollider bcObj		;
			public UIWidget uiwObj			;
			public UISprite uisObj			;	//食べ物テクスチャ
			public UISpriteAnimation uisaObj;	//食べ物アニメーション
			public TweenPosition twpObj		;	//食べ物Tween座標
			public TweenColor twcObj		;
			public TweenScale twsObj		;
			//構造体初期化
			public ObjFoodType(int iInit=0
								,GameObject goInit=null
								,BoxCollider bcInit=null
								,UIWidget uiwInit=null
								,UISprite uisInit=null
								,UISpriteAnimation uisaInit=null
								,UILabel uilInit=null
								,TweenPosition twpInit=null
								,TweenColor twcInit=null
								,TweenScale twsInit=null
								,TweenAlpha twaInit=null
								,BtnMng bmInit=null)
			{
			// Both ints take iInit, so a constructed item starts with equal number and kind;
			// addListLastFood sets them separately.
			iNum				=iInit	;
			iFoodType			=iInit	;
			goObj				=goInit	;
			bmObj				=bmInit	;
			bcObj				=bcInit	;
			uiwObj				=uiwInit;
			uisObj				=uisInit;
			uisaObj				=uisaInit;
			twpObj				=twpInit;
			twcObj				=twcInit;
			twsObj				=twsInit;
			}
		}
		//ポップアップ用　構造体
		//図鑑インデックス
		public struct ObjPopUpGalleryIndex{
			/// <summary>
			/// Root of the gallery index popup; the struct holds nothing else.
			/// </summary>
			public GameObject goObj			;	//ポップアップ本体
			public ObjPopUpGalleryIndex(GameObject goInit=null){
				//ポップアップ本体
				goObj				=goInit;	//ポップアップ本体
			}
		}
		//図鑑チャプター(左側部分)
		public struct ObjPopUpGallery{
			public GameObject goObj;			//Popupペアレント
			public GameObject goObjLeft;		//紙芝居ボタン
			public GameObject goObjRight;		//終わるボタン
			public GameObject goObjPageNum;		//ページ番号
			//構造体初期化
			public ObjPopUpGallery(GameObject goInit=null){
			// The four references start as the same object, null by default, and each needs its
			// own assignment afterwards to point at a distinct child.
			goObj=goInit;
			goObjLeft=goInit;
			goObjRight=goInit;
			goObjPageNum=goInit;
			}
		}
		//図鑑チャプターページ(右側部分)
		public struct ObjPopUpGalleryPage{
			public GameObject goObj;		//Popupペアレント
			public GameObject goObjDetail1;//図鑑の1ページ目
			public GameObject goObjDetail2;//図鑑の2ページ目
			public GameObject goObjDetail3;//図鑑の3ページ目
			public GameObject goObjDetail4;//図鑑の4ページ目
			//構造体初期化
			public ObjPopUpGalleryPage(GameObject goInit=null){
			// The four detail fields hold gallery pages one to four. Like the parent, they all
			// start as the one argument.
			goObj=goInit;
			goObjDetail1=goInit;
			goObjDetail2=goInit;
			goObjDetail3=goInit;
			goObjDetail4=goInit;
			}
		}
		//図鑑チャプター背景
		public struct ObjPopUpGalleryDetailBg{
			public GameObject goObj		;	//Popupペアレント
			public GameObject goClose	;	//Popupを閉じる
			public GameObject goVoice	;	//台詞を喋らせる
			//構造体初期化
			public ObjPopUpGalleryDetailBg(GameObject goInit=null){
			// The root, close button and voice button all begin as goInit.
			goObj=goInit;
			goClose=goInit;
			goVoice=goInit;
			}
		}
		//図鑑チャプターキャラ部分
		public struct ObjPopUpGalleryDetailChara{
			public GameObject goObj		;	//Popupペアレント
			public GameObject goChara	;	//キャラ画像
			public GameObject goSerif	;	//セリフ
			//構造体初期化
			public ObjPopUpGalleryDetailChara(GameObject goInit=null){
			goObj=goInit;
			goChara=goInit;
			goSerif=goInit;
			}
		}
		//設定　付属クレジット
		public struct ObjPopUpSetting{
			/// <summary>
			/// Groups the settings view (with its sound and staff sections) and the credits view,
			/// which has its own back button, under one popup root.
			/// </summary>
			public GameObject goObj;			//Popupペアレント
			public GameObject goObjSetting;		//設定部分
			public GameObject goObjSettingSound;//サウンド設定部分
			public GameObject goObjSettingStaff;//スタッフ設定部分
			public GameObject goObjStaff;		//付属クレジット部分
			public GameObject goObjStaffBack;	//付属クレジットから戻るボタン
			//構造体初期化
			public ObjPopUpSetting(GameObject goInit=null){
			goObj=goInit;
			goObjSetting=goInit;
			goObjSettingSound=goInit;
			goObjSettingStaff=goInit;
			goObjStaff=goInit;
			goObjStaffBack=goInit;
			}
					
		}
		//ヘルプ
		public struct ObjPopUpHelp{
			/// <summary>
			/// Help popup: a title and description, each as an object plus a label, with two pairs
			/// of left and right buttons. Each button is held as a sprite plus a collider, one pair
			/// for the main view and one for the detail view.
			/// </summary>
			public GameObject goObj			;	//Popupペアレント
			public GameObject goDetail		;	//詳細
			public GameObject goTitle		;
			public UILabel uilTitle			;
			public GameObject goDescription	;
			public UILabel uilDescription	;
			public UISprite uisLeftBtn		;
			public BoxCollider bcLeftBtn	;
			public UISprite uisRightBtn		;
			public BoxCollider bcRightBtn	;
			public UISprite uisDetailLeftBtn;
			public BoxCollider bcDetailLeftBtn	;
			public UISprite uisDetailRightBtn	;
			public BoxCollider bcDetailRightBtn  ;


			//構造体初期化
			public ObjPopUpHelp(GameObject goInit=null,UILabel uilInit=null,UISprite uisInit=null
								,BoxCollider boInit=null)
			{
			// One label argument fills both labels, one sprite argument fills all four button
			// sprites and one collider argument fills all four colliders.
			goObj					=goInit;
			goTitle					=goInit;
			goDetail				=goInit;
			uilTitle				=uilInit;
			goDescription			=goInit;
			uilDescription			=uilInit;
			uisLeftBtn				=uisInit;
			bcLeftBtn				=boInit;
			uisRightBtn				=uisInit;
			bcRightBtn				=boInit;
			uisDetailLeftBtn		=uisInit;
			bcDetailLeftBtn			=boInit;
			uisDetailRightBtn		=uisInit;
			bcDetailRightBtn		=boInit;

			}
		}
		
		//ショップ
		public struct ObjPopUpItemAndShop{
			/// <summary>
			/// Shop popup. The item, price, left, right and use buttons each keep the object and
			/// the components that code addresses directly, such as a sprite, BtnMng, collider or
			/// label for the remaining-time text.
			/// </summary>
			public GameObject goObj			;	//Popupペアレント
			public GameObject goItem		;
			public UISprite uisItem			;	//商品画像
			public GameObject goPrice		;
			public UISprite uisPrice		;
			public BtnMng bmPrice			;
			public BoxCollider bcPrice		;
			public UISprite uisShopTitle	;
			public GameObject goLeftBtn		;
			public BtnMng bmLeftBtn			;
			public UISprite uisLeftBtn		;
			public BoxCollider bcLeftBtn	;
			public GameObject goRightBtn	;
			public BtnMng bmRightBtn		;
			public UISprite uisRightBtn		;
			public BoxCollider bcRightBtn	;
			public GameObject goBuy			;
			public UISprite uisBuy			;
			public GameObject goUseBtn		;
			public BtnMng bmUseBtn			;
			public GameObject goCheck		;
			public GameObject goRamainTime	;
			public UILabel uilRamainTime	;
			public GameObject goMaintenance	;
			public GameObject goDebugbtn	;

			//構造体初期化
			public ObjPopUpItemAndShop(GameObject goInit=null
								,UISprite uisInit=null
								,BtnMng bmInit=null
								,BoxCollider bcInit=null
								,UILabel uilInit=null
								,UIWidget uiwInit=null)
			{
			// Every GameObject field takes goInit, every sprite uisInit, every BtnMng bmInit and
			// every collider bcInit. Each needs its own assignment before use.
			goObj					=goInit	;
			goItem					=goInit	;
			uisItem					=uisInit;
			goPrice					=goInit	;
			uisPrice				=uisInit;
			bmPrice					=bmInit	;
			bcPrice					=bcInit	;
			uisShopTitle			=uisInit;
			goLeftBtn				=goInit	;
			bmLeftBtn				=bmInit	;
			uisLeftBtn				=uisInit;
			bcLeftBtn				=bcInit	;
			goRightBtn				=goInit	;
			bmRightBtn				=bmInit	;
			uisRightBtn				=uisInit;
			bcRightBtn				=bcInit	;
			goBuy					=goInit	;
			uisBuy					=uisInit;
			goUseBtn				=goInit	;
			bmUseBtn				=bmInit	;
			goCheck					=goInit	;
			goRamainTime			=goInit	;
			uilRamainTime			=uilInit;
			goMaintenance			=goInit	;
			goDebugbtn				=goInit	;
			}								
								
		}
		
		//ショップ購入後
		public struct ObjPopUpItemBuyEnd{
			/// <summary>
			/// Popup shown after a purchase; only its root and the label for the bought count are
			/// stored.
			/// </summary>
			public GameObject goObj			;	//Popupペアレント
			public UILabel uilBuyNumTxt		;	//購入個数
			//構造体初期化
			public ObjPopUpItemBuyEnd(GameObject goInit=null
								,UISprite uisInit=null
								,BtnMng bmInit=null
								,BoxCollider bcInit=null
								,UILabel uilInit=null
								,UIWidget uiwInit=null)
			{
			// The sprite, button, collider and widget arguments have no matching field here.
			goObj					=goInit	;
			uilBuyNumTxt			=uilInit;
			}								
								
		}				
		
		//エンディング
		public struct ObjEnding{
			/// <summary>
			/// Ending popup with yes, no, next and reset choices, the opening text and the epilogue
			/// object.
			/// </summary>
			public GameObject goObj			;	//Popupペアレント
			public GameObject goObjYes		;
			public GameObject goObjNo		;
			public GameObject goObjNext		;
			public GameObject goObjReset	;
			public GameObject goEndStartText	;
			public GameObject goEpilogue;
			//構造体初期化
			public ObjEnding(GameObject goInit=null){
			// The fields are assigned out of declaration order; this is harmless because every
			// field is still assigned once.
			goObj					=goInit	;
			goObjYes				=goInit	;
			goObjNo					=goInit	;
			goObjNext				=goInit	;
			goEndStartText			=goInit	;
			goEpilogue				=goInit	;
			goObjReset				=goInit	;
			}
					
		}
		
		//最初からにもどる
		public struct ObjReset{
			/// <summary>
			/// Confirmation popup for starting over: a root and its yes and no buttons.
			/// </summary>
			public GameObject goObj			;	//Popupペアレント
			public GameObject goObjYes		;
			public GameObject goObjNo		;
			//構造体初期化
			public ObjReset(GameObject goInit=null){
			goObj					=goInit	;
			goObjYes				=goInit	;
			goObjNo					=goInit	;
			}
					
		}
		//======================================データ用　構造体======================================
		//キャラデータ宣言
		public struct CharaData{
			/// <summary>
			/// Running state of one character. fManpuku is a float that decreases over time. The
			/// two times are stored as strings, and growID counts growth-stage updates.
			/// </summary>
			public int ID				;	//キャラID
			public float fManpuku		;	//減っていく満腹度
			public string Name			;	//キャラ名
			public string startTime		;	//スタート時間
		    public string foodTime      ;    //ごはんあげた時間
		    public bool growingFlg      ;    //成長タイミングのフラグ.
			public int growID       ;    //成長段階の更新回数.
		}
		//プレイヤーデータ？宣言
		public struct CharaParam{
			/// <summary>
			/// Full saved parameters of one character. iSick takes 0, 1 or 2, LastEvent stays null
			/// until a touch is recorded, and the four iFoodEat fields keep separate counts per
			/// food kind.
			/// </summary>
			public string CharaNo		;	//固有の番号
			public string Name			;	//生まれた時に付けられる名前
			public float fManpuku		;	//ここ着て15分休止予定
			public float fMood			;	//ここ着て15分休止予定
			public float fStress		;	//ここ着て15分休止予定
			public int iPhysical		;	//ここ着て15分休止予定
			public int iCleverness		;	//ここ着て15分休止予定
			public int iLove			;	//ここ着て15分休止予定
			public string startTime		;	//生まれた時間
			public int iAge				;	//年
			public string Personality	;	//性格
			public int iGender			;	//性別
			public string Parent		;	//親ID
			public int iFoodEat1		;	//食べた餌種類毎のカウント
			public int iFoodEat2		;	//食べた餌種類毎のカウント
			public int iFoodEat3		;	//食べた餌種類毎のカウント
			public int iFoodEat4		;	//食べた餌種類毎のカウント
			public string LastEvent		;	//タッチ位置 タッチしないとNull
			public int iSick			;	//体調 0:正常 1:小病気 2:大病気
		}
		
		//キャラクタの座標データ
		public struct CharaPosDataType{
			/// <summary>
			/// Placement numbers for a character: X and Y limits, offsets applied while eating, a Y
			/// correction used only with bottom-left or bottom-right pivots, a starting depth and
			/// the position used for evolution.
			/// </summary>
			public float fXposMin		;	//キャラクターのX座標最小
			public float fXposMax		;	//キャラクターのX座標最大
			public float fYposMin		;	//キャラクターのY座標最小
			public float fYposMax		;	//キャラクターのY座標最大
            public float fXPosEatDiff   ;   //食べる時のキャラの補正値
            public float fYPosEatDiff   ;   //食べる時のキャラの補正値
            public float fYPosPivotDiff ;   //キャラが回転する時のX補正値(Pivot.LeftBottom & RightBottom専用)
			public float fYPosDepth		;	//キャラの初期Depth
			public Vector3 v3LvUpPos	;	//進化時の座標を操作
		}
		
		//BtnMngターゲット
		public enum EnumBtnTarget{
			/// <summary>
			/// Stored in BtnMng.BtnTarget by MyMethod.setBmExec together with the function name.
			/// MyMethod.setBm uses MainPanel when no target is given.
			/// </summary>
			Manager	,		//MainManager
			Chara	,		//CharaCtrl
			MainPanel,		//UI_Panel_FaceOneParrent
			Other	,		//それ以外
			Self	,		//引数は戻り値
			Parrent			//引数はObjの親
		}
		
		//キャラの状態を管理
		public enum EnumCharaState{
			/// <summary>
			/// Members take 0 to 6 in declaration order, so inserting a member shifts the numbers
			/// of those after it.
			/// </summary>
			Idol	,		//アイドル状態
			Idoling	,		//アイドル動作終了後にちょっと待機
			Move	,		//キャラの移動 ご飯指定用
			MoveEat	,		//ご飯が食べれる場所に到着
			Eat		,		//食事中
			Serif	,		//セリフ再生中
			LvUp			//進化イベント
		}
		
		//フッターのボタン
		public struct ObjFooterBtn{
			/// <summary>
			/// One footer button: its object, its BtnMng, a TweenScale used to enlarge it, and its
			/// collider.
			/// </summary>
			public GameObject goObj;			//ボタン本体
			public BtnMng bmObj;				//ボタン用スクリプト
			public TweenScale twsObj;			//ボタン拡大用Tweenスケール
			public BoxCollider bObj;			//ボタンBoxCollider
		}
		
		//フッターのステータス
		public struct ObjFooterStatus{
			/// <summary>
			/// Footer status area holding the object and label that show the count of marbles held.
			/// </summary>
			public GameObject goObj;			//フッターボタン集合オブジェクト
			public GameObject goStockMobNo;		//所持ビー玉
			public UILabel uilStockMobNo;		//ビー玉数表示用テキスト
		}
		
		//フッターオブジェクト
		public struct ObjFooterType{
			/// <summary>
			/// Holds its nine button records by value, so assigning an ObjFooterType copies every
			/// nested ObjFooterBtn. Editing a button through such a copy leaves the original
			/// unchanged.
			/// </summary>
			public GameObject goObj;			//フッター集合オブジェクト
			public ObjFooterBtn S_Food;			//選択中のフード
			public ObjFooterBtn S_Food1;		//フード種類１
			public ObjFooterBtn S_Food2;		//フード種類２
			public ObjFooterBtn S_Food3;		//フード種類３
			public ObjFooterBtn S_Food4;		//フード種類４
			public ObjFooterBtn S_Food5;		//フード種類５
			public ObjFooterBtn S_Help;			//ヘルプボタン
			public ObjFooterBtn S_PictureBook;	//図鑑ボタン
			public ObjFooterBtn S_Shop;			//ショップボタン
		}
		
		//ヘッダーボタン
		public struct ObjHeaderBtn{
			/// <summary>
			/// Like ObjFooterBtn but without a collider.
			/// </summary>
			public GameObject goObj;			//ボタン本体
			public BtnMng bmObj;				//ボタン用スクリプト
			public TweenScale twsObj;			//ボタン拡大用Tweenスケール
		}
		
		//ヘッダーのステータス
		public struct ObjHeaderStatus{
			/// <summary>
			/// Header status area: environment level, money, login-day count and the clear-mode
			/// display, which has separate on and off button objects plus the BtnMng that switches
			/// between them.
			/// </summary>
			public GameObject goObj;			//ヘッダーステータス集合オブジェクト
			public GameObject goQualityText;	//現在の環境レベルを表示するオブジェクト
			public UILabel uilQualityText;		//現在の環境レベルを表示用のテキストを管理
			public GameObject goMoneyBg;		//所持金額を表示するオブジェクト
			public GameObject goMoneyText;		//現在の金額を表示するオブジェクト
			public UILabel uilMoneyText;		//現在の金額を表示用のテキストを管理
			public GameObject goLoginDay;		//ログイン日表示
			public GameObject goLoginDayTxt;	//ログイン日数
			public UILabel uilLoginDayTxt;		//ログイン日数テキスト
			public GameObject goClearMode;		//クリアモード状態表示
			public GameObject goClearModeBtnOn;	//クリアモードボタンオン状態
			public GameObject goClearModeBtnOff;//クリアモードボタンオフ状態
			public BtnMng bmClearModeBg;		//クリアモードオンオフボタン
		}
		
		//ヘッダーオブジェクト
		public struct ObjHeaderType{
			/// <summary>
			/// Nests two buttons and the status block by value, with the same copy behavior as
			/// ObjFooterType.
			/// </summary>
			public GameObject goObj;			//ヘッダー集合オブジェクト
			public ObjHeaderBtn S_Help;			//ヘルプボタン
			public ObjHeaderBtn S_Review;		//レビュー依頼ボタン
			public ObjHeaderStatus S_Status;	//ヘッダー上部のステータス
		}
		
		//キャラ詳細Popup
		public struct ObjPopUpCharaDetail{
			/// <summary>
			/// Character detail popup, showing the child and evolved images, rarity, a belly gauge
			/// and image, name, creation time, mood name, a mark, and a return button with its
			/// sprite, collider and BtnMng.
			/// </summary>
			public GameObject goObj;			//Popupペアレント
			public GameObject goCharaimgKid;	//キャラの姿
			public UISprite uisCharaimgKid;		//キャラの姿
			public GameObject goCharaimgEvo;	//進化キャラの姿
			public UISprite uisCharaimgEvo;		//進化キャラの姿
			public UISprite uisRare;			//レアリティ表示
			public UISprite uisGuage2;			//おなかゲージ
			public UISprite uisOnaka;			//おなか画像
			public UILabel uilName;				//キャラの名前
			public UILabel uilTime;				//キャラ生成時刻
			public UILabel uilKind;				//機嫌名
			public GameObject goCharaDetailMark;//マーク集合体
			public UISprite uisCharaDetailMark;	//キャラ詳細のマーク種類
			public GameObject goReturnBtn;		//戻るボタン 画像
			public UISprite uisReturnBtn;		//戻るボタン スプライト
			public BoxCollider bcReturnBtn;		//戻るボタン やられ判定
			public BtnMng bmReturnBtn;			//戻るボタン バトン
		}
		
		//Foodパネル
		public struct ObjPopUpFoodPanel{
			/// <summary>
			/// Food panel with one image object and its sprite.
			/// </summary>
			public GameObject goObj;			//Popupペアレント
			public GameObject goObjFoodImg;		//キャラの姿
			public UISprite uisFoodImg;			//キャラの姿
		}
				
		//テキストデータの管理
		public enum TextKind{
			/// <summary>
			/// Members take 0, 1 and 2 in the order listed.
			/// </summary>
			Event	,	// 文章・吹き出し
			Nomal	,	// 通常
			BonusStage	// ボーナスステージ
		}
		
		//キャラのセーブ枠
		public enum EnumCharaType{
			/// <summary>
			/// The explicit value 1 leaves 0, the value of an unset enum field, without a name, so
			/// a zeroed EnumCharaType does not equal Greepa.
			/// </summary>
			Greepa = 1		// 最初のキャラ (iNowChara の初期値)
		}
		
		//キャラパラメータの時刻キー (名前をキーとして使う)
		public enum EnumBornTimeParam{
			/// <summary>
			/// Renaming a member changes the key string it produces, so values stored under the old
			/// name would no longer be found.
			/// </summary>
			maDec, moDec, PlayTime, ShitStressTime, ManpukuZero, MoodZero
		}
		
		//InteriorManager.goInterior の添字 (チュートリアル中は隠す枠)
		public enum EnumInterior{
			/// <summary>
			/// The explicit numbers are array positions. Indices 0 and 1 have no member here, so
			/// these values must follow the array's layout.
			/// </summary>
			AMS = 2,
			BeamItem1 = 3
		}
		
		//tutorial.csv の列
		public enum EnumTutorial{
			/// <summary>
			/// These are zero-based column positions, so reordering the CSV columns means changing
			/// these numbers.
			/// </summary>
			Title = 0,
			Description = 1
		}
		#endregion
		
	}
}
#endregion
