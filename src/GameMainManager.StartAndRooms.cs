/*
 * Drives the main game screen of a pet-raising game: start-up, the title screen, feeding,
 * switching between the two rooms and the shop promo that sells the second room. Start waits for
 * the save data, caches footer and header UI objects, loads the text tables that feeding and
 * character lookup depend on, and only then sets isReady. showTitle and tapTitle run once the
 * title is shown or skipped, deciding between tutorial, completion ending, evolution checks and
 * the login bonus. switchRoom and returnMain share one sequence: record the room in the save data,
 * reload that room's character parameters and interior, then rebuild the character and footer. The
 * feeding methods share bGivingFood, goFoodHand and iGiveFoodNo with the rest of the class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MyLibrary;
using UnityEngine.Analytics;

using CompleteProject;

/// <summary>
/// ゲームメイン制御クラス
/// </summary>
public partial class GameMainManager : GameMainPropertyManager {

	/// <summary>
	/// あげるのキャンセル
	/// </summary>
	public void cancelGivingFood(){
		//食事中はキャンセル不可
		if( ccChara.getEating() ){
			// While the character is eating, nothing is undone, so the food hand and colliders
			// stay as they are.
			return;
		}
		goOverCollider.SetActive(false);
		goFoodCollider.SetActive(false);
		setGivingFood(false);
		// goFoodHand is destroyed and nulled here, so onOffCursor and onOffFood must not be called
		// after a cancel until a new hand exists.
		UnityEngine.Object.Destroy(goFoodHand);
		goFoodHand = null;
		ccChara.StartCoroutine("cancelEatBefore");
		bHandApper = false;
		//あげる手のキャンセル用変数
		doConfirm = false;
		//吹き出しOKに
		setBalloonOK(true);
		// Balloons are made allowed and shown again, because they are blocked for as long as the
		// food hand is out.
		apperBalloon();
		//吹き出し選択切替
		chnageActiveBalloon( true );
		//キャラのパラメータUPP可能
		ccChara.isParaChk = true;
	}

	/// <summary>
	/// あげる餌の選択を可能にする
	/// </summary>
	public void activeFoodCollider(){
		//選択中の餌は選択可能
		goFoodBg.transform.FindChild( "Food"+(iGiveFoodNo+1) ).gameObject.GetComponent<BoxCollider> ().enabled = true;
	}
	/// <summary>
	/// あげるの状態取得
	/// </summary>
	/// <returns><c>true</c> if this instance get giving food; otherwise, <c>false</c>.</returns>
	public bool getGivingFood(){
		return bGivingFood;
	}
	/// <summary>
	/// あげる状態
	/// </summary>
	/// <param name="onOff">If set to <c>true</c> on off.</param>
	public void setGivingFood(bool onOff){
		bGivingFood = onOff;
	}

	/// <summary>
	/// カーソルのONOFF
	/// </summary>
	/// <param name="OnOff">If set to <c>true</c> on off.</param>
	public void onOffCursor( bool OnOff ){
		goFoodHand.transform.FindChild("Cursor").gameObject.SetActive( OnOff );
	}

	/// <summary>
	/// 食べ物のONOFF
	/// </summary>
	/// <param name="OnOff">If set to <c>true</c> on off.</param>
	public void onOffFood( bool OnOff ){
		goFoodHand.transform.FindChild("Food").gameObject.SetActive( OnOff );
	}

	/// <summary>
	/// パラメータ更新
	/// </summary>
	public void updateCharaParamByFood(){
		//食べ物の数値を加算して上限を超える場合は上限とする
		for (int i = 0; i < 5; i++) {
			// Columns 0 to 4 of the food row hold the amounts added to hunger, physique,
			// cleverness, love and stress, in the order of getCharaArrKey. Zero or negative cells
			// are skipped, and every cell must be integer text or int.Parse throws.
			if ( int.Parse(TextChange.Instance.getTextDetail( iFoodTextIndex,iGiveFoodNo,i)) > 0 ) {
				// For example, a stored value of "90" plus a food value of 20 gives 110; with a
				// paramMax of 100 it is clamped to 100 before being saved back as text.
				int num = int.Parse (CharaDataManager.Data.charaParamData [getCharaArrKey (i)]) + int.Parse (TextChange.Instance.getTextDetail (iFoodTextIndex, iGiveFoodNo, i));
				if (num > paramMax) {
					num = paramMax;
				}
				// The new value is written for the character of the room currently saved as
				// active.
				CharaDataManager.Data.updateCharaParam (UserDataManager.Data.getNowChara (), getCharaArrKey (i), num.ToString ());
			}
		}
		//満腹度０のキャンセル
		pm.cancelLocalPush("ManpukuZero"+UserDataManager.Data.getNowChara().ToString());
		//満腹度０のプッシュ
		pm.manpukuZeroPush(UserDataManager.Data.getNowChara());
		//有料の餌なら残金計算
		if ( ( int.Parse (TextChange.Instance.getTextDetail (iFoodTextIndex, iGiveFoodNo, 5)) > 0 &&  iGiveFoodNo < 5) || doConfirm ) {
			UserDataManager.Data.updateUserData ("iMoney", -1 * int.Parse (TextChange.Instance.getTextDetail (iFoodTextIndex, iGiveFoodNo, 5)));
			updateCoinText ();

			// 餌を有料のもの（たい焼きからグラタン）をあげた直後に発火
			if (iGiveFoodNo >= 5) {
				// Event Id
				string customEvent = "iS_Food";
				// Parameter
				var param = new Dictionary<string, object>() { { "iS_Food", iGiveFoodNo } };
				// Event
				Analytics.CustomEvent(customEvent, param);
			}
		}
		//ハート再描画
		setManpukuHeart();
	}


	/// <summary>
	/// Maps a food table column (0 to 4) to the parameter key it changes. Any other index gives an
	/// empty key.
	/// </summary>
	private string getCharaArrKey( int index){
		switch (index) {
		case 0:
			return "iManpuku";
		case 1:
			return "iPhys";
		case 2:
			return "iClever";
		case 3:
			return "iLove";
		case 4:
			return "iStress";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// 選択している食べ物の番号を取得する
	/// </summary>
	/// <returns>The give food no.</returns>
	public int getGiveFoodNo(){
		// Returns the food number last selected; the same number picks the table row and the
		// "Food" child numbered one higher.
		return iGiveFoodNo;
	}
	/// <summary>
	/// 標準Awake
	/// </summary>
	void Awake (){
		//デバッグボタン作成（デバッグフラグが立っている場合のみ）
		if ( isDebug ) {
			// Only with isDebug: creates four debug button and panel pairs under goPanel5. Each
			// keeps the local position its prefab was made with.
			goDebugBtn = MyMethod.setInstantiate( "Btn_DebugOpen" );
			MyMethod.setParrent( ref goDebugBtn,ref goPanel5, Vector3.one ,goDebugBtn.transform.localPosition ,"Under" );
			goDebugObj = MyMethod.setInstantiate( "Debug" );
			MyMethod.setParrent( ref goDebugObj,ref goPanel5, Vector3.one ,goDebugObj.transform.localPosition ,"Under" );
			goEventDebugBtn = MyMethod.setInstantiate( "Btn_EventDebugOpen" ); 
			MyMethod.setParrent( ref goEventDebugBtn,ref goPanel5, Vector3.one ,goEventDebugBtn.transform.localPosition , "Under" );
			goEventDebugObj = MyMethod.setInstantiate( "EventDebug" );
			MyMethod.setParrent( ref goEventDebugObj,ref goPanel5, Vector3.one ,goEventDebugObj.transform.localPosition ,"Under" );
			goDebugStatusBtn = MyMethod.setInstantiate( "Btn_StatustDebugOpen" ); 
			MyMethod.setParrent( ref goDebugStatusBtn,ref goPanel5, Vector3.one ,goDebugStatusBtn.transform.localPosition , "Under" );
			goDebugStatusObj = MyMethod.setInstantiate( "StatusDebug" );
			MyMethod.setParrent( ref goDebugStatusObj,ref goPanel5, Vector3.one ,goDebugStatusObj.transform.localPosition ,"Under" );
			goDebugChangeBtn = MyMethod.setInstantiate( "Btn_ChangeOpen" ); 
			MyMethod.setParrent( ref goDebugChangeBtn,ref goPanel5, Vector3.one ,goDebugChangeBtn.transform.localPosition , "Under" );
			goDebugChangeObj = MyMethod.setInstantiate( "DebugChange" );
			MyMethod.setParrent( ref goDebugChangeObj,ref goPanel5, Vector3.one ,goDebugChangeObj.transform.localPosition ,"Under" );
		}
	}

	/// <summary>
	/// 部屋の名前
	/// </summary>
	public void setRoomName(){
		// Room 1's label always gets character 1's name. Room 2's label is filled only once the
		// room expansion is owned.
		uilRoom1Name.text = CharaDataManager.Data.getCharaParam (1) ["Name"];
		if ( UserDataManager.Data.isExpansion() ){
			uilRoom2Name.text = CharaDataManager.Data.getCharaParam (2) ["Name"];

		}
	}

	/// <summary>
	/// タイトルを表示しているかどうか
	/// </summary>
	/// <returns><c>true</c> if this instance get title show; otherwise, <c>false</c>.</returns>
	public bool getTitleShow(){
		return bTitleShow;
	}

	/// <summary>
	/// 起動時処理
	/// </summary>
	/// <returns>The start.</returns>
	IEnumerator Start () {

		//最終ログイン時間の呼び出し
		if( PlayerPrefs.HasKey("ApplicationQuitTime") ){
			// The quit time is stored as the text form of DateTime.ToBinary, so it is parsed to a
			// long and turned back. Without the key, lastLoginTime keeps its previous value.
			lastLoginTime = System.DateTime.FromBinary( long.Parse( PlayerPrefs.GetString("ApplicationQuitTime") ) );
		}
		//BGMを部屋のBGMにセットしておく
		UserDataManager.Data.setBGMChange(1);
		//フッターに見えるキャラとそのレイアウト関連を呼び出して非表示とする
		if ( goFotterBg ) {
			// Every footer lookup below assumes these child paths exist; a missing one gives a
			// null and throws on .gameObject.
			goFotterBgChara = goFotterBg.transform.FindChild("Chara").gameObject;
			goFotterBgRoom1 = goFotterBg.transform.FindChild("Room1").gameObject;
			goFotterBgRoom2 = goFotterBg.transform.FindChild("Room2").gameObject;
			uisRoom1 = goFotterBgRoom1.GetComponent<UISprite> ();
			uisRoom2 = goFotterBgRoom2.GetComponent<UISprite> ();
			uilRoom1Name = goFotterBgRoom1.transform.FindChild ("Name").gameObject.GetComponent<UILabel> ();
			uilRoom2Name = goFotterBgRoom2.transform.FindChild ("Name").gameObject.GetComponent<UILabel> ();
			uilFotterDay = goFotterBg.transform.FindChild ("Chara/DayBg/Day").gameObject.GetComponent<UILabel> ();
			goFooterFrame	= goFotterBg.transform.FindChild( "FooterFrame").gameObject;
			goStatusBtn		= goFotterBg.transform.FindChild( "Chara/StatusBtn").gameObject;
			goCharaDay		= goFotterBg.transform.FindChild( "Chara/DayBg").gameObject;
			goNoHam			= goFotterBg.transform.FindChild( "NoHam").gameObject;
			//うんちマーク
			goShitMark			= goFotterBg.transform.FindChild( "ShitMark").gameObject;

			//メインボタン
			goMainBtnArr = new GameObject[5];
			// Both arrays have five slots so buttons can be indexed by their 1-based number; slot
			// 0 stays null.
			uisMainBtnsArr = new UISprite[5];
			for(int i=1;i<=4;i++){
				goMainBtnArr [i] = goFotterBtns.transform.FindChild ("MainBtns/MainBtn"+i).gameObject;
				uisMainBtnsArr [i] = goMainBtnArr[i].GetComponent<UISprite> ();
			}
			goMoodHearts = goFotterBgChara.transform.FindChild ("Mood").gameObject;
			uisMoodHearts = goFotterBgChara.transform.FindChild ("Mood/Heart1/Heart2").gameObject.GetComponent<UISprite> ();
			goManpukuHearts = goFotterBgChara.transform.FindChild ("Manpuku").gameObject;
			uisManpukuHearts = goFotterBgChara.transform.FindChild ("Manpuku/Heart1/Heart2").gameObject.GetComponent<UISprite> ();
		}
		// The NTP and asset bundle components are fetched in every scene. The push, evolution and
		// interior managers are fetched only in the main game scene.
		gcNT = GetComponent< NtpTimeManager > ();
		abd = GetComponent< AssetBundleDownlader > ();
		if ( bMainGameScene ) {
			pm = GetComponent< PushManager > ();
			em = GetComponent< EvolutionManager > ();
			im = GetComponent< InteriorManager > ();

			// The loading display is switched on here and switched off only at the end of Start.
			ctrlAssetLoading( true );
			goCoinNum = goHeaderBtns.transform.FindChild ("Coin").gameObject;	//コインの数
			goLifeBg = goHeaderBtns.transform.FindChild ("LifeBg").gameObject;		//タイムリミット背景
			goLifeTime = goLifeBg.transform.FindChild ("Time").gameObject;	//タイムリミット残り
			uilLifeTime = goLifeTime.GetComponent<UILabel> ();					//タイムリミットラベル
			uilLifeItemNum = goLifeBg.transform.FindChild ("ItemNum/Bg/Text").gameObject.GetComponent<UILabel> ();	//ライフアイテム数
			goEventBtn = goHeaderBtns.transform.FindChild ("Event").gameObject;	//イベントボタン
			//ここは各キャラ修正で処理を入れない
			while( CharaDataManager.Data.charaParamData == null ){
				// Waits frame by frame until character parameters have been loaded, since the
				// room, footer and name setup below read them.
				yield return 0;
			}
			//セーブデータの取り出し用CharaDataManagerが作られるの待ち
			yield return UserDataManager.Data;
			//端末とシリアルとの紐づけ
			if( SyncExecMng.instance.haveID() ){
			}

			//コインを表示するかどうか
			if( !UserDataManager.Data.chkSNSBonusDate() ){
				goCamera.transform.FindChild ("CoinOK").gameObject.SetActive (false);			//コインマーク
			}
			//最後に表示した部屋
			iRoom = UserDataManager.Data.getNowChara();
			// The Room1 button always shows the active room's sprite and Room2 the other one, so
			// in room 2 the two sprites are swapped. switchRoom and returnMain follow the same
			// rule.
			if ( iRoom == 1 ) {
				uisRoom1.spriteName = "button_top_room1";
				uisRoom2.spriteName = "button_top_room2";
			} else {
				uisRoom1.spriteName = "button_top_room2";
				uisRoom2.spriteName = "button_top_room1";
			}
			setLifeItemNum ();

			//エリア移動の際の移動制限の値
			setMoveRange ();
			//フットーに表示するキャラの呼び出し
			callFooterChara();
			//部屋の名前
			setRoomName ();
			//フットーメニューの日数
			setFotterDay ();
			//オープニング未視聴の場合、オープニングへ
			if( UserDataManager.Data.getUserData ("iOpEnd") == 0 ){
				//移動
				StartCoroutine (MoveScene( new string[] { "OpScene" } ));
				//本体を破棄
				Destroy( goChara );
				// When the opening has not been watched, the scene is left here, so isReady stays
				// false and the loading display is not switched off by this method.
				goChara = null;
				yield break;
			}else{
				//ガチャコインの更新
				updateCoinText();
				//キャラのパラメータが無い場合ゲームスタート状態を表示
				if( CharaDataManager.Data.charaParamData["No"].Length > 0 ){
					//フッターのハートの表示
					StartCoroutine(  fillManpukuHeart( uisManpukuHearts, 0,0 ) );
					//フッターのハートの表示
					StartCoroutine(  fillMoodHeart( uisMoodHearts, 0,0 ) );
					//フッターの部屋に切り替え
					onOffFotterCharaObj(true);
				}else{
					//フッターの部屋に切り替え
					onOffFotterCharaObj(false);
					// An empty "No" means this room has no character yet, so the hearts, status
					// and day display are hidden along with the frame.
					goFooterFrame.SetActive(false);
				}
				//タイトル表示を非表示にしておく
				if( !bTitleShow ) {
					// Hides the footer and header through controlFotterHeader with "0" until the
					// title is dealt with; tapTitle later restarts it with "1".
					StartCoroutine( "controlFotterHeader",new string[]{"0"} );
					if( goFotterChara ) goFotterChara.SetActive(false);
				}
			}

			//設定ファイルの読み込み
			yield return StartCoroutine (TextChange.Instance.readCSV ());
			//チュートリアルテキスト番号のロード
			iTutorialTextIndex = abd.getAssetBundleIndex ("assets/text/tutorial.csv");
			//ガチャテキストのロード
			iGachaTextNo = abd.getAssetBundleIndex ("assets/text/gacha.csv");
			//食事テキストのロード
			iFoodTextIndex = abd.getAssetBundleIndex ("assets/text/food.csv");
			//キャラ詳細テキストのロード
			iCharaInfoTextNo = abd.getAssetBundleIndex ("assets/text/charainfo.csv");
			//ログインボーナステキストのロード
			iLoginBonusTextNo = abd.getAssetBundleIndex ("assets/text/loginbonus.csv");
			//キャラ名のロード
			iCharaNameTextNo = abd.getAssetBundleIndex ("assets/text/charaname.csv");
			//ロード中テキストのロード
			iLoadingTextNo = abd.getAssetBundleIndex ("assets/text/loading.csv");
			//イベント記録のロード
			iEventRecordTextNo = abd.getAssetBundleIndex ("assets/text/eventrecord.csv");

			//キャラ詳細テキストのNoNoの照合
			for (int i = 0; i < TextChange.Instance.getTextArrLength (iCharaInfoTextNo,0) -1; i++) {
				// Finds the current character's row in the character info table by matching column
				// 0 with its "No". The loop covers rows 0 to length minus 2. If nothing matches,
				// iNowCharaIndex keeps its earlier value.
				if( CharaDataManager.Data.getCharaDataStr("No") == TextChange.Instance.getTextDetail (iCharaInfoTextNo, i, 0) ){
					iNowCharaIndex = i;
					break;
				}
			}

			//ライフオブジェクトの取得
			//最大ライフ分アイテムを可視に
			uisLife = new UISprite[ UserDataManager.Data.getUserEventLifeMax() ];
			// Creates one sprite slot per possible life, up to the current maximum. Only slots
			// from index 3 on (Life4 onward) are switched on here.
			for (int i = 0; i < UserDataManager.Data.getUserEventLifeMax(); i++) {
				uisLife[i] = goHeaderBtns.transform.FindChild ("LifeBg/LifeGrid/Life"+(i+1).ToString()).gameObject.GetComponent<UISprite> ();
				if(i>=3){
					uisLife[i].gameObject.SetActive(true);
				}
			}
			//アイテムが４つ以上の場合リポジション掛ける
			if(UserDataManager.Data.getUserEventLifeMax()>3){
				//リポジション掛けてやる
				goLifeBg.transform.Find ("LifeGrid").gameObject.GetComponent<UIGrid> ().cellWidth = 22f;
				// With more than three lives the grid is narrowed to 22 units per cell and laid
				// out again.
				goLifeBg.transform.Find ("LifeGrid").gameObject.GetComponent<UIGrid> ().Reposition ();
			}

			//ライフアイコン
			StartCoroutine("setLifeImage");

		}else{
			//吹き出しは常にOKにしておく
			setBalloonOK( false );
			// Outside the main scene, balloons are set to not OK and none of the room setup runs,
			// but isReady is still set.
			yield return UserDataManager.Data;
		}
		isReady = true;
		ctrlAssetLoading( false );
	}

	/// <summary>
	/// タイトル表示
	/// </summary>
	/// <param name="fWait">F wait.</param>
	IEnumerator showTitle( float fWait = 0){
		// Only the main game scene has a title.
		if( !bMainGameScene ) yield break;
		//間の空いていない場合はスキップする
		if( bTitleShow ){
			// Once the title has been seen, it is skipped: the footer comes back and tapTitle runs
			// straight away as if the title were tapped.
			if( goFooterFrame ) goFooterFrame.SetActive(true);
			if( goFotterChara ) goFotterChara.SetActive(true);
			StartCoroutine("tapTitle");
			if( goChara ) ccChara.enabled = true;
			yield break;
		}

		//タイトル
		AudioController.StopMusic();
		// Title music replaces any room music. The optional fWait delays only the title itself,
		// not the music.
		AudioController.PlayMusic("BGM_title",1.0f, 0f, 0f);
		if( fWait > 0f ) yield return new WaitForSeconds(fWait);
		goTitle = MyMethod.setInstantiate( "Title" );
		MyMethod.setParrent( ref goTitle, ref goPanel6, Vector3.one, Vector3.zero, "Under");
		//広告スクロールを生成し、JSONのロードをする
		goAdsScrollView = goTitle.transform.FindChild ("AdsScrollView").gameObject;
		AdsScrollViewController	adsScroll = (AdsScrollViewController)goAdsScrollView.GetComponent(typeof(AdsScrollViewController));
		// The title carries an ad scroll view whose entries come from the "Ads/ads" JSON resource.
		adsScroll.LoadJSONWithFile ("Ads/ads");
	}
	/// <summary>
	/// 最初の移動着地
	/// </summary>
	/// <returns>The move end.</returns>
	void firstMoveEnd(){
		// Runs as the iTween onComplete of the entrance walk in tapTitle. It ends the scripted
		// move and hands motion back to the character.
		ccChara.bTapMove = false;
		ccChara.startMove();
	}
	/// <summary>
	/// タイトルをタップしたとき
	/// </summary>
	/// <returns>The title.</returns>
	IEnumerator tapTitle(){
		// Also entered from showTitle when the title is skipped, so every step below has to cope
		// with bTitleShow already being true.
		if( !bMainGameScene ) yield break;
		//フッターのみの表示
		StopCoroutine("controlFotterHeader");
		StartCoroutine( "controlFotterHeader" , new string[]{ "1" } );

		// The title object is removed before the character is created.
		Destroy( goTitle );
		goTitle = null;
		//本体を生成
		callChara();

		//チュートリアルが終了していない場合はチュートリアル開始
		if ( !getTutorialEnd() ) {
			// During the tutorial, life and event buttons are hidden and the method ends early
			// with bTitleShow set. Evolution, login bonus and the entrance walk are therefore
			// skipped.
			goLifeBg.SetActive(false);
			goEventBtn.SetActive(false);
			startTutorial();
			bTitleShow = true;
			goFooterFrame.SetActive(true);
			AudioController.PlayMusic(	im.getBgSoundName(),1.0f, 0f, 0f);
			yield break;
		}

		//コンプリートと終了確認の表示ができている場合は、コンプリーション終了マンの表示
		if( UserDataManager.Data.getBookNum() >= iCharaKind && UserDataManager.Data.getUserData("iComp") == 0 && UserDataManager.Data.getUserData("iCompEDRet") == 1 
		   && bMainGameScene ){
			//コンプリート時のメッセージを表示する
			StartCoroutine (MoveScene (new string[]{"CompEndScene"}));
			// All kinds collected, iComp at 0 and the one-time completion flag at 1 leads to the
			// completion ending scene. bTitleShow is set so later taps do not run the normal
			// start.
			goFooterFrame.SetActive(false);
			//タップごとの挙動があるので処理しないように
			bTitleShow = true;
			yield break;
		}
		//icomp = 0で全員成長完了の場合出る完了後演出は行わないように
		if( UserDataManager.Data.getBookNum() >= iCharaKind && UserDataManager.Data.getUserData("iCompEDRet") == 1 && bMainGameScene ){
			//BGMをONにしておく
			if( !im.bBGMOn ){
				// Reached when all kinds are collected and the completion flag is 1 while iComp is
				// not 0. The reward popup below is shown once, because iCompEDRet is reset to "0"
				// just after.
				AudioController.PlayMusic(	im.getBgSoundName(),1.0f, 0f, 0f);
			}
			//バナー表示
			onOffBanner( true );

			//１回限りのコンプリート後の終了確認をOFFにしておく
			UserDataManager.Data.updateUserData ("iCompEDRet","0");
			//アイテムのゲット
			controlItemGet(new string[]{"1"});
			// The popup's OK button calls delCompItemGet by name, which carries on with the login
			// bonus and evolution steps skipped here.
			uisItemGet.spriteName = "button_doods5_comp";				//スプライト
			uisItemGet.MakePixelPerfect();
			uilItemGetTitle.text = "金のハムスター像を\r\n手に入れた！";		//タイトル
			uilDescription.text = "ハムスター図鑑コンプリートおめでとう！！";				//説明テキスト
			bmItemGet.strFuncName = "delCompItemGet";									//OKを押下したときのメソッド
			bmItemGet.strArrArg = new string[]{string.Empty};
			//インテリア変更データの設定
			im.setInteriorParamHaveData( im.iMultipleNo.ToString(),"comp",true ) ;
			//ガチャと連動したアイテムを加味してUserデータを更新する
			userAndGachaSync();
		}else{
			//初回起動時はバナーによる表示
			if( bMainGameScene ){
				//バナー表示
				onOffBanner( true );
				//チュートリアル終了時に進化処理を実行する::再生成の場合実行
				if ( getTutorialEnd() && em && CharaDataManager.Data.getCharaDataStr("No").Length > 0 ) {
					//間にストレスのチェックが入り込まないように
					while( !im.getReady() || !CharaDataManager.Data.getStartChkStress() ){
						//InteriorManagerの準備待ち＋ストレスチェックの開始待ち
						yield return 0;
					}
					//進化処理
					em.setDeadPlay( true );
					// Evolution starts only after the interior is ready and the stress check has
					// begun, and it is awaited so the day count and the checks below see its
					// result.
					yield return StartCoroutine (em.judgeEvolutuion ());
					//フッターメニューの日数
					setFotterDay ();
				}
				//進化や起動ガチャを試してない場合にログインボーナスを試す
				if ( !em.getEvol() && !em.getDie() && getTutorialEnd() && !em.getStressDead() && !em.getTimeDead() ) {
					// The login bonus is offered only when no evolution, death, stress death or
					// time death is under way, so the two displays never overlap.
					showLoginBonusScratch();
				}
				//うんちが出ている場合はうんちマーク表示
				if( UserDataManager.Data.getUserData("iShit"+UserDataManager.Data.getNowChara() ) > 0 ){
					// Droppings are counted per room through the key "iShit" plus the room number,
					// for example "iShit2" in room 2.
					goShitMark.SetActive(true);
				}
				//進化等の演出を入れていない場合後に演出が入った際に待たせる
				if( !em.getEvol() && !em.getDie() && !im.bBGMOn && !em.getStressDead() && !em.getTimeDead() ){
					// Room music starts here only if no event is playing and the interior has not
					// already started it.
					AudioController.PlayMusic(	im.getBgSoundName(),1.0f, 0f, 0f);
				}
			}
			//広告ポップアップをいつでも表示できるように
			TimeManager.instance.startAdCount(0);
		}

		// The walk-in plays only on the first pass, while bTitleShow is still false. The character
		// walks to local x 0 over 2 seconds, then firstMoveEnd runs on this object.
		if( goChara && !bTitleShow ){
			ccChara.enabled = true;
			ccChara.changeSpriteAndPrefix("walk",5);
			ccChara.bTapMove = true;
			iTween.MoveTo( goChara, iTween.Hash("x",0,"easeType", "linear","isLocal",true,"time",2.0f
			                                    ,"onComplete","firstMoveEnd","onCompletetarget", gameObject));
		}
		//フッターを表示する。
		if( CharaDataManager.Data.getCharaDataStr("No").Length > 0 && bMainGameScene ) {
			goFooterFrame.SetActive(true);
		}

		//もし吹き出しが残ってたらカウントさせる（アセットロードが長くなるのとバナーを出すため）
		if( UserDataManager.Data.isBalloonExists() ){
			//吹き出しがあるにも関わらずスタートする間隔が無かった場合すぐに表示する
			fBalloonCountTime = fBalloonApperTime;
			// A balloon left over from earlier is shown at once by setting the counter to the
			// appear time; otherwise the counter coroutine starts from scratch.
			apperBalloon();
		}else{
			StartCoroutine("countBalloonTime");
		}


		//タイトルをみたフラグ
		bTitleShow = true;
		//フッターキャラを表示する
		if( goFotterChara ) {
			// The footer character appears half a second after everything else.
			yield return new WaitForSeconds(0.5f);
			goFotterChara.SetActive(true);
		}
	}

	/// <summary>
	/// うんちマークのONOFF
	/// </summary>
	public void setShitMark( bool OnOff){
		// Used from outside to show or hide the droppings mark.
		goShitMark.SetActive( OnOff );
	}
	
	/// <summary>
	/// バナー表示ON
	/// </summary>
	public void onOffBanner( bool OnOff ){
		//ダミーバナーの表示例動画NGの際に
		if( OnOff && goDummyBanner ){
			// Turning the banner on always hides the dummy banner first; the real ad banner is
			// shown or hidden only when AdsManager allows ads.
			goDummyBanner.SetActive( false );
		}

		if( AdsManager.instance.AdsViewFlg ) AdsManager.instance.ctrlShowBanner( 1,OnOff );
	}
	/// <summary>
	/// ストレス耐久値のMAX値
	/// </summary>
	public int getStressLimit(){
		// Two character numbers get iMaxStressSpecial; every other character, including a room
		// without one, gets iMaxStress.
		if( CharaDataManager.Data.charaParamData["No"] == "C3_2" || CharaDataManager.Data.charaParamData["No"] == "C3_5" ){
			return iMaxStressSpecial;
		}
		return iMaxStress;
	}

	/// <summary>
	/// コンプリート後のアイテム取得確認
	/// </summary>
	public void delCompItemGet(){
		//前画面を非表示にする
		controlItemGet(new string[]{"0"});
		//ログインボーナススクラッチの設定
		setLoginBonusScratch();
		//進化処理
		StartCoroutine (em.judgeEvolutuion ());
	}

	/// <summary>
	/// 特殊モーションの確認
	/// </summary>
	/// <returns>The move.</returns>
	public IEnumerator specialMove(){
		//機嫌と満腹度がMAXの場合に特別モーション
		//特別モーションが準備されていない種類の場合は除外
		if( CharaDataManager.Data.isMoodMax()
		   && CharaDataManager.Data.isManpukuMax()  && TextChange.Instance.getTextDetail (iCharaInfoTextNo, getNowCharaIndex(), 12) != string.Empty){

			//曲繋ぎ（必殺技）
			AudioController.StopMusic();
			// Runs only when both mood and hunger are full and column 12 of the character's info
			// row is not empty, since an empty cell means no special motion for that kind.
			AudioController.PlayMusic("BGM_gokigen",1.0f, 0f, 0f);

			//読込している場合はスルー
			if( !UserDataManager.Data.getSpecialMoveDataArr( getNowCharaIndex() ) ){
				//特別モーションデータを読み込みありに
				UserDataManager.Data.setSpecialMoveDataArr( getNowCharaIndex(), true );
			}
			//キャラのコリジョンを使用不可能にしてタップを行えないように
			goChara.GetComponent<BoxCollider>().enabled = false;
			//キャラの特別モーション
			yield return ccChara.StartCoroutine("specialMove");
			//曲繋ぎと終了処理
			AudioController.Stop("BGM_gokigen",1.0f);
			// The character's collider is switched off before the motion so taps cannot break in,
			// and this method does not turn it back on. Once the motion ends, the special music
			// fades out over one second before room music resumes.
			yield return new WaitForSeconds( 1.0f );
			AudioController.PlayMusic(	im.getBgSoundName(),1.0f, 0f, 0f);
		}
	}

	/// <summary>
	/// 全データのキー取得
	/// </summary>
	/// <returns>The now chara index.</returns>
	public int getNowCharaIndex(){
		// The index is recalculated on every call, so it follows room switches without a separate
		// refresh.
		setNowCharaIndex ();
		return iNowCharaIndex;
	}

	/// <summary>
	/// ショッププロモを削除する
	/// </summary>
	public void delShopPromo() {
		//キャラが見えている場合は動きをスタート
		//進化未実行の場合はタッチ可能に
		if ( goChara ) {
			//パラメータUPを可能に
			ccChara.isParaChk =  true;
		}

		//ショッププロモの削除
		if( goShopPromo ) {
			// The promo shrinks to zero over 0.2 seconds and is destroyed after 0.4, so the tween
			// finishes first. The reference is cleared at once so new promo calls create a fresh
			// one.
			iTween.ScaleTo( goShopPromo, iTween.Hash( "x", 0,"y", 0,"easeType", "linear","isLocal",true,"time",0.2f ) );
			Destroy( goShopPromo, 0.4f );
			goShopPromo = null;
		}
		// Trophies come back only when no item-get popup is open.
		if( !goItemGet ) im.onOffTrophy(true);
		controlOverlay( false );
		//4人目のおねえさん
		if ( goLadyMain && !UserDataManager.Data.getPackBuy()  && !UserDataManager.Data.isExpansion()) {
			// The shop lady gives her top talk only to players who own neither the pack nor the
			// room expansion.
			goLadyMain.GetComponent< LadyTalkManager >().topTalk();
		}
	}

	/// <summary>
	/// プレミアムパック購入の処理（部屋解放＋リラックスマシン＋アロマオイル）
	/// </summary>
	public void buyExpansionMain(){
		//演出用のイージングを無効にして大きさを０にしておく
		goShopPromo.GetComponent< TweenScale >().enabled = false;
		// The promo is shrunk to zero instead of destroyed because the purchase runs on its
		// ShopManager.
		goShopPromo.transform.localScale = Vector3.zero;
		PurchaseM.Instance.setShopM( "ItemDetail" );
		// Product "5" is the premium pack, matching the second price label that callShopPromo
		// fills from getPrice(5).
		goShopPromo.GetComponent< ShopManager>().purchase( new string[]{ "5" } );
		controlOverlay( false );
	}
	/// <summary>
	/// ショッププロモの情報
	/// </summary>
	/// <param name="goParam">Go parameter.</param>
	public void setShopPromo( GameObject goParam ){
		goShopPromo = goParam;
	}
	/// <summary>
	/// パック購入の処理（データルームパックとか）
	/// </summary>
	/// <param name="strParam">String parameter.</param>
	public void buyPackMain( string[] strParam ){
		PurchaseM.Instance.setShopM( "ItemDetail" );
		// Buys whichever product the button passed as its first argument; callShopPromo sets it to
		// "9" for the first product.
		goShopPromo.GetComponent< ShopManager> ().purchase (new string[]{ strParam [0] });
		//演出用のイージングを無効にして大きさを０にしておく
		goShopPromo.transform.localScale = Vector3.zero;
		controlOverlay( false );
	}

	/// <summary>
	/// ショッププロモを表示
	/// </summary>
	public void callShopPromo(){
		goShopPromo = MyMethod.setInstantiate( "Shop/PackList" );
		MyMethod.setParrent( ref goShopPromo, ref goPanel6, Vector3.one, Vector3.zero, "Under");
		goShopPromo.name = "ItemDetail";
		// The promo is named "ItemDetail", the same name given to setShopM before each purchase.
		// Its two price labels show products 9 and 5.
		goShopPromo.transform.FindChild ("ItemProduct/Price/Text").gameObject.GetComponent<UILabel> ().text = PurchaseM.Instance.getPrice (9);
		goShopPromo.transform.FindChild ("ItemProduct2/Price/Text").gameObject.GetComponent<UILabel> ().text = PurchaseM.Instance.getPrice (5);
		goShopPromo.transform.FindChild ("ItemProduct").gameObject.GetComponent<BtnMng> ().strArrArg[0] ="9";
		controlOverlay(true);
	}

	/// <summary>
	/// 部屋切り替え
	/// </summary>
	/// <returns>The room.</returns>
	/// <param name="strParam">String parameter.</param>
	public IEnumerator switchRoom(string[] strParam) {
		//常に表示してないと順番の関係で座標が狂う恐れあり
		if ( iRoom == int.Parse( strParam[0])  || !getTutorialEnd() ||  bGivingFood || em.getEvol() || bInholeCoin ) {
			// Nothing happens when the room is already shown, during the tutorial, while feeding,
			// while evolving, or while bInholeCoin is set.
			yield break;
		}
		iRoom = int.Parse( strParam[0]);
		//進化未実行の場合はタッチ不可に
		if ( goChara ) {
			//パラメータUPをキャンセル
			ccChara.isParaChk = false;
		}
		if ( iRoom == 1) {
			uisRoom1.spriteName = "button_top_room1";
			uisRoom2.spriteName = "button_top_room2";
		}else{
			//部屋が拡張されていない場合はプレミアムパックへ
			if( !UserDataManager.Data.isExpansion() ) {
				//オーバーレイの表示
				controlOverlay( true );
				//トロフィーOFF
				im.onOffTrophy( false );
				callShopPromo();
				// Room 2 needs the expansion. Without it the promo opens, and iRoom goes back to 1
				// since it was set before this check.
				iRoom = 1;
				yield break;
			}else{
				//画像差し替え
				uisRoom1.spriteName = "button_top_room2";
				uisRoom2.spriteName = "button_top_room1";
			}
		}
		//吹き出しとムービーのコリジョンを一時オフにしておく（移動中タップすると移動は終わるが画面は戻るため）
		onOffMovieBalloonCollider( false );
		chnageActiveBalloon( false );

		// The new room is saved as the current one before the parameters are swapped, so every
		// later lookup reads the new room's character.
		UserDataManager.Data.setNowChara( iRoom );
		//パラメータのチェンジ
		CharaDataManager.Data.changeCharaParam( iRoom );
		//トロフィーOFF
		im.onOffTrophy( false );


		//ネームキー取得
		setNowCharaIndex ();


		//マスクの表示
		goMaskBg = MyMethod.setInstantiate( "Common/MaskBg" );
		MyMethod.setParrent( ref goMaskBg,ref goPanel6, Vector3.one ,Vector3.zero ,"Under" );
		goMaskBg.GetComponent< UISprite>().color = new Color32(255, 255, 255, 0);
		// A white mask starting transparent fades in over one second; the character and footer are
		// rebuilt behind it, then it fades out over 1.2 seconds and is destroyed at 1.25.
		TweenAlpha.Begin( goMaskBg, 1f, 1 );
		//色が変わるまで待つ
		yield return new WaitForSeconds(1.0f);
		//フットーメニューの日数
		setFotterDay ();
		//ステータスマルの切り替え
		if( UserDataManager.Data.getUserData("iShit"+UserDataManager.Data.getNowChara() ) > 0 ){
			goShitMark.SetActive( true );
		}else{
			goShitMark.SetActive( false );
		}
		//常時動く場合もあるので必要
		im.resetShowShitNum();
		// The droppings counter is reset and checked again, since it can change over time while a
		// room is not shown.
		im.chkShitOnlyTime();


		delChara();
		// The character object is rebuilt for the new room. Whether one exists decides whether the
		// footer shows the character parts.
		callChara();

		if( goChara ) {
			//フッターの部屋に切り替え
			onOffFotterCharaObj(true);
			goFooterFrame.SetActive(true);
		}else{
			//フッターの部屋に切り替え
			onOffFotterCharaObj(false);
			goFooterFrame.SetActive(false);
		}
		TweenAlpha.Begin( goMaskBg, 1.2f, 0 );
		Destroy( goMaskBg,1.25f );
		goMaskBg = null;
		if ( CharaDataManager.Data.getCharaParam( iRoom )["No"] != string.Empty ) {
			//プレイ時時刻を現在に変更する
			CharaDataManager.Data.changeBeforePlayTime();

			// Play time is set to now before the decrease and stress checks run for the newly
			// shown room's character; rooms without a character skip both steps.
			CharaDataManager.Data.chkMoodDecrease ();
			CharaDataManager.Data.chkManpukuDecrease ();
			CharaDataManager.Data.chkStress ();
			em.setDeadPlay( true );
			// Evolution is started here without waiting; the footer frame is hidden at once if an
			// evolution is flagged.
			StartCoroutine (em.judgeEvolutuion ());
			if( em.getEvol() ) {
				goFooterFrame.SetActive(false);
			}
		}
		//フッターに見えるハートの描画
		//フッターのハートの表示
		StartCoroutine(  fillManpukuHeart( uisManpukuHearts, 0,0 ) );
		StartCoroutine(  fillMoodHeart( uisMoodHearts, 0,0 ) );
		//フッターに見えるキャラ切り替え
		callFooterChara();
		//インテリア切り替え処理
		im.setRoomNo( iRoom );
		im.getInteriorParam();
		if( !em.getEvol() ){
			// The interior layout is reset only when no evolution is running.
			im.resetLayout();
		}

		//使用していないファイルをアンロード
		Resources.UnloadUnusedAssets();

		chnageActiveBalloon( true );
		onOffMovieBalloonCollider( true );
		//進化未実行の場合はタッチ可能に
		if ( goChara ) {
			// Taps and parameter gains come back 1.5 seconds after the switch. They were blocked
			// at the start so the character could not be used mid-transition.
			yield return new WaitForSeconds( 1.5f );
			//ゲーム開始時に常時タップ状態を解除しておく
			ccChara.enabled =  true;
			//パラメータUPを可能に
			ccChara.isParaChk =  true;
		}
	}

	/// <summary>
	/// 進化済み時などの部屋への戻るボタン
	/// </summary>
	public void returnMain() {
		
		// Unlike switchRoom, the room comes from the saved value, not from a button argument, and
		// there is no fade, guard or expansion check.
		iRoom = UserDataManager.Data.getNowChara();
		if ( iRoom == 1) {
			uisRoom1.spriteName = "button_top_room1";
			uisRoom2.spriteName = "button_top_room2";
		}else{
			//画像差し替え
			uisRoom1.spriteName = "button_top_room2";
			uisRoom2.spriteName = "button_top_room1";
		}
		UserDataManager.Data.setNowChara( iRoom );
		//パラメータのチェンジ
		CharaDataManager.Data.changeCharaParam( iRoom );
		//フッターに見えるキャラの描画更新
		//フッターのハートの表示
		StartCoroutine(  fillManpukuHeart( uisManpukuHearts, 0,0 ) );
		StartCoroutine(  fillMoodHeart( uisMoodHearts, 0,0 ) );
		//フッターに見えるキャラ切り替え
		callFooterChara();

		//インテリア切り替え処理
		im.setRoomNo( iRoom );
		im.getInteriorParam();
		// The interior is reloaded and laid out before the character is rebuilt, and the mood,
		// hunger and stress checks run only for a room that has a character.
		im.resetLayout();
		if ( CharaDataManager.Data.getCharaParam( iRoom )["No"] != string.Empty ) {
			CharaDataManager.Data.chkMoodDecrease ();
			CharaDataManager.Data.chkManpukuDecrease ();
			CharaDataManager.Data.chkStress ();
		}
		//フットーメニューの日数
		setFotterDay ();

		//ログインボーナスフラグが２回ある＝起動されていない場合
		showLoginBonusScratch();

		delChara ();
		// The character is rebuilt after the login bonus has been offered.
		callChara ();
		//進化未実行の場合はタッチ可能に
		if ( goChara ) {
			//ゲーム開始時に常時タップ状態を解除しておく
			ccChara.enabled =  true;
		}
		// Music stops now and playBGM restarts room music half a second later through Invoke.
		AudioController.StopMusic();
		//少し開けてBGMを流す
		Invoke("playBGM",0.5f);
	}

	/// <summary>
	/// Called by name through Invoke from returnMain.
	/// </summary>
	public void playBGM(){
		//BGMの切替
		UserDataManager.Data.setBGMChange(1);
		//BGMを部屋のBGMにセットしておく
		AudioController.PlayMusic(	im.getBgSoundName(),1.0f, 0f, 0f);
	}

	/// <summary>
	/// Shows or hides the footer's hearts, status button and day display together.
	/// </summary>
	public void onOffFotterCharaObj( bool onOff ){
		//エサをもらえてないキャラの制御
		if(onOff){
			goNoHam.SetActive(false);
		}else if(goFotterBgRoom1.activeSelf){
			// When hiding, the no-character sign appears only if the Room1 footer object is
			// active; showing always hides it.
			goNoHam.SetActive(true);
		}else{
			goNoHam.SetActive(false);
		}

		goMoodHearts.SetActive( onOff );
		goManpukuHearts.SetActive( onOff );
		goStatusBtn.gameObject.SetActive( onOff );
		goCharaDay.gameObject.SetActive( onOff );
	}


}
