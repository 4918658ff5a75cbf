/*
 * Runs the screen and popup changes around the main raising scene: the layout editor, gacha, shop,
 * evolution popup, warning and item-get popups, iris mask, white or plain fades, and the move to
 * the event scene. Most controllers take a string array whose first entry "1" opens the screen and
 * any other value closes it. Every screen is held in a GameObject field that is set to null after
 * Destroy, and open paths check that field so a screen is never built twice. iTween onComplete
 * callbacks (changeChara, moveEnd, returnEnd) are called by name on this.gameObject, so those
 * methods must keep their names. cultivateSceneOnOff tears down or rebuilds the raising scene when
 * a full-screen page opens or closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyLibrary;
using UnityEngine.SceneManagement;

/**
  * GameMainスクリプト内に記載する処理をここから書きます。
  */
public partial class GameMainManager : GameMainPropertyManager
{

	/**
	 * レイアウト画面へ遷移するコントロールをする
	 */
	public IEnumerator controlLayout( string[] strArg )
	{
		// Base slide time. The header and footer tweens start after a 0.4 s delay, so they end at
		// moveTime + 0.4 = 1.1 s, which matches the wait below.
		float moveTime = 0.7f;
		if( strArg[0]=="1" )
		{
			// The layout screen cannot open while food is being given. The coroutine ends before
			// anything has changed.
			if( bGivingFood ){				//ごはんあげてたら
				yield break;
			}
			setBalloonOK(false);			//吹き出し非表示
			chnageActiveBalloon(false);
			// A leftover layout object from an earlier open is removed before a new one is built.
			if(goLayout){
				Destroy(goLayout);
				goLayout=null;
			}
			if(goChara){
				// The glove is created only when a character exists. The close path touches goHand
				// only under the same check.
				goHand = MyMethod.setInstantiate("Common/Hand");		//共通：手袋
				MyMethod.setParrent( ref goHand, ref goFotterBg, Vector3.one, new Vector3( -228f, 406f, 0f ), "Under" );
				goChara.transform.parent =goPanel3.transform;
				goChara.transform.SetEulerAnglesY(180);					//回転
				goChara.transform.SetEulerAnglesZ(0);					//角度戻し
				goChara.GetComponent<UISprite>().pivot = UIWidget.Pivot.Bottom;
				goChara.GetComponent<UISprite>().spriteName = "chara" + CharaDataManager.Data.charaParamData["No"] + "dash1";		//キャラ画像差し替え
				goChara.GetComponent<UISpriteAnimation>().namePrefix = "chara" + CharaDataManager.Data.charaParamData["No"] + "dash";	//アニメーションのプレフィックス
				goChara.GetComponent<CharaCtrl>().StopAllCoroutines();
				goChara.GetComponent<CharaCtrl>().enabled = false;
				iTween.Stop(goChara);
				// Runs the character to (-255, -190) in 0.3 s. changeChara then moves it under the
				// footer background and shows the side sprite.
				iTween.MoveTo( goChara, iTween.Hash( "x", -255, "y", -190, "easeType", "linear", "isLocal", true, "time", 0.3f , "onComplete", "changeChara", "onCompletetarget", this.gameObject ));	//キャラ移動
				// Clears the position flags so the character is not treated as on the wheel, in
				// the house or on the ladder while the layout screen is open.
				ccChara.bOnMultiple	=false;
				ccChara.onRunningWheel = false;
				ccChara.inHouse = false;
				ccChara.onRadder = false;
			}
			if(goFotterChara){
				goFotterChara.SetActive(false);
			}
			//レイアウト
			goLayout	=	MyMethod.setInstantiate( "Layout/LayoutUI" );
			MyMethod.setParrent( ref goLayout, ref goPanel4, Vector3.one, new Vector3( 0f, -460f, 0f ), "Under" );
			goLayout.name = "LayoutUI";

			goLayoutTitle	=	MyMethod.setInstantiate( "Layout/Title" );
			MyMethod.setParrent( ref goLayoutTitle, ref goPanel4, Vector3.one, new Vector3( 0f, 840f, 0f ), "Under" );

			AudioController.Play("SE_slide");
			//移動
			iTween.MoveTo( goHeaderBtns, iTween.Hash( "y", 400, "easeType", "linear", "isLocal", true, "time", moveTime , "delay" , 0.4f ));
			// When this tween ends, moveEnd hides the character.
			iTween.MoveTo( goFotterBtns, iTween.Hash( "y", -460, "easeType", "linear", "isLocal", true, "time", moveTime , "delay" , 0.4f , "onComplete", "moveEnd", "onCompletetarget", this.gameObject  ));
			goCamera.SetActive(false);
			if(goFotterChara){
				iTween.MoveTo( goFotterChara, iTween.Hash( "y", -725, "easeType", "linear", "isLocal", true, "time", moveTime , "delay" , 0.2f ));
			}
			// The fade lasts (0.7 + 0.4) * 2 = 2.2 s. The wait below is half of that, so the
			// objects are swapped at the midpoint of the fade.
			startFadeInOutWhite( ( moveTime + 0.4f )*2 );				//フェードイン・アウト
			yield return new WaitForSeconds( moveTime+0.4f );
			im.resetLayout();
			if(goChara){
				goChara.SetActive(false);
				goHand.SetActive(false);
			}
			// Slides the layout UI up from -460 to 40 and the title down from 840 to 565, into
			// view.
			iTween.MoveTo( goLayout, iTween.Hash( "y", 40, "easeType", "linear", "isLocal", true, "time", 0.7f ));
			iTween.MoveTo( goLayoutTitle, iTween.Hash( "y", 565, "easeType", "linear", "isLocal", true, "time", moveTime*0.9f ));
			changeActiveMainObj(false);
			im.switchLayout(new string[]{"1"});

		}else{
			// Closing reverses the slide: the layout drops to -470 and the title rises to 870, off
			// screen.
			iTween.MoveTo( goLayout, iTween.Hash( "y", -470, "easeType", "linear", "isLocal", true, "time", 0.7f ));
			iTween.MoveTo( goLayoutTitle, iTween.Hash( "y", 870, "easeType", "linear", "isLocal", true, "time", moveTime *0.7f ));

			AudioController.Play("SE_slide");
			changeActiveMainObj(true);
			// Fade of 1.4 s with a 0.7 s wait, so the teardown again happens at the midpoint of
			// the fade.
			startFadeInOutWhite( moveTime*2 );				//フェードイン・アウト
			yield return new WaitForSeconds( moveTime );

			im.delLayoutUIBtns();
			Destroy(goLayout);
			goLayout = null;
			Destroy(goLayoutTitle);
			goLayoutTitle=null;

			iTween.MoveTo( goHeaderBtns, iTween.Hash( "y", 0, "easeType", "linear", "isLocal", true, "time", 0.7f ));
			// returnEnd runs when the footer buttons reach y = 0. It turns CharaCtrl back on and
			// restarts movement.
			iTween.MoveTo( goFotterBtns, iTween.Hash( "y", 0, "easeType", "linear", "isLocal", true, "time", 0.7f, "onComplete", "returnEnd", "onCompletetarget", this.gameObject  ));

			goCamera.SetActive(true);
			//インベントリ同期
			im.interiorSync(UserDataManager.Data.getNowChara());
			//キャラ同期
			if(goFotterChara){
				iTween.MoveTo( goFotterChara, iTween.Hash( "y", CharaDataManager.Data.getFooterPosVector3().y, "easeType", "linear", "isLocal", true, "time", moveTime ));
			}
			if(goChara){
				goChara.SetActive(true);
				goHand.SetActive(true);
				// The field is cleared at once while Destroy is scheduled for 0.8 s. A later open
				// then builds a fresh glove.
				iTween.FadeTo(goHand, iTween.Hash("alpha", 0, "time", 0.8f, "delay",0.8f));
				Destroy( goHand ,0.8f);
				goHand=null;
				ccChara.setMoveRate();
			}
			// Waits for the 0.7 s slide tweens to finish before the footer character and balloons
			// come back.
			yield return new WaitForSeconds( 0.7f );
			if(goFotterChara){
				goFotterChara.SetActive(true);
			}
			
			setBalloonOK(true);			//吹き出し表示
			apperBalloon();				//吹き出し
			chnageActiveBalloon(true);
			showLoginBonusScratch();	//スクラッチチェック
		}
	}
	/**
	 * ガチャメインへ遷移するコントロールをする
	 */
	public IEnumerator controlGachaMain( string[] strArg )
	{
		if( strArg[0]=="1" )
		{
			// Stops if gacha is already open or food is being given.
			if( goGachaMain || bGivingFood ){				//なかったら
				yield break;
			}

			chnageActiveBalloon(false);
			im.onOffTrophy(false);
			AudioController.Stop( im.getBgSoundName() );
			AudioController.PlayMusic("BGM_gacha" , 1.0f , 0.0f , 0.0f);

			goGachaMain	=	MyMethod.setInstantiate( "Gacha/GachaMain" );
			MyMethod.setParrent( ref goGachaMain, ref goPanel5, Vector3.one, Vector3.zero, "Under" );
			goGachaMain.name = "GachaMain";

			// A depth-0 collider on panel 5 blocks input to the header buttons while gacha is
			// open.
			goDummyCollider = MyMethod.setInstantiate( "Common/DummyCollider" );		//ヘッダーボタン無効認識
			MyMethod.setParrent( ref goDummyCollider, ref goPanel5, Vector3.one, Vector3.zero, "Under" );
			goDummyCollider.GetComponent<UISprite>().depth=0;

			yield return new WaitForSeconds( 0.5f );	//少し待つ
			// The coin counter moves onto the gacha panel. Turning it off and on again re-runs its
			// components' disable/enable handling under the new parent.
			goCoinNum.transform.parent = goPanel5.transform;		//ガチャ画面へ移動
			goCoinNum.SetActive(false);
			goCoinNum.SetActive(true);
			cultivateSceneOnOff( false );
		}else{
			// Shrinks to zero in 0.2 s. Destroy is delayed 0.5 s so the tween can finish, but the
			// fields are cleared now, so gacha can be opened again at once.
			iTween.ScaleTo(goGachaMain, iTween.Hash("x",0,"y",0, "easeType", "linear", "isLocal", true, "time", 0.2f));
			chnageActiveBalloon(true);
			goCoinNum.transform.parent = goHeaderBtns.transform;		//元に戻す
			goCoinNum.SetActive(false);
			goCoinNum.SetActive(true);
			cultivateSceneOnOff( true );
			Destroy( goDummyCollider , 0.5f );
			goDummyCollider=null;
			Destroy( goGachaMain , 0.5f );
			goGachaMain=null;
		}
	}
	/**
	 * ガチャメインを消滅
	 */
	public void hideGachaMain(){
		// Same teardown as the close branch of controlGachaMain, without restoring the coin
		// counter or the raising scene.
		iTween.ScaleTo(goGachaMain, iTween.Hash("x",0,"y",0, "easeType", "linear", "isLocal", true, "time", 0.2f));
		Destroy( goDummyCollider , 0.5f );
		goDummyCollider=null;
		Destroy( goGachaMain , 0.5f );
		goGachaMain=null;
	}
	/**
	 * ショップへ遷移するコントロールをする
	 */
	public IEnumerator controlShopMain( string[] strArg )
	{
		// The shop opens and closes only after the tutorial is finished.
		if( !getTutorialEnd() ){
			yield break;
		}
		if( strArg[0]=="1" )
		{
			if( goShopMain || bGivingFood ){				//なかったら
				yield break;
			}
			chnageActiveBalloon( false );
			if(im){
				AudioController.Stop( im.getBgSoundName() );
			}
			AudioController.PlayMusic("BGM_shop" , 1.0f , 0.0f , 0.0f);
			im.onOffTrophy(false);
			goShopMain	=	MyMethod.setInstantiate( "Shop/ShopMain" );
			MyMethod.setParrent( ref goShopMain, ref goPanel5, Vector3.one, Vector3.zero, "Under" );
			goShopMain.name = "ShopMain";

			goShopMain.GetComponent<ShopManager>().setShop();

			//フッターキャラ削除
			delFotterChara();
			goFooterFrame.SetActive(false);

			// Waits 0.7 s before moving the coin counter and tearing down the raising scene behind
			// the shop.
			yield return new WaitForSeconds( 0.7f );

			goCoinNum.transform.parent = goPanel5.transform;		//ショップ画面へ移動
			goCoinNum.SetActive(false);
			goCoinNum.SetActive(true);
			cultivateSceneOnOff( false );
		}else{
			
			// The raising scene is rebuilt first. The shop then shrinks on top of it for 0.3 s
			// before it is destroyed.
			cultivateSceneOnOff( true );
			if(goShopMain){
				iTween.ScaleTo(goShopMain, iTween.Hash("x",0,"y",0, "easeType", "linear", "isLocal", true, "time", 0.2f));
				yield return new WaitForSeconds( 0.3f );
			}
			goCoinNum.transform.parent = goHeaderBtns.transform;		//元に戻す
			goCoinNum.SetActive(false);
			goCoinNum.SetActive(true);
			Destroy( goShopMain );
			goShopMain=null;
			//お問い合わせから帰ってきたとき用
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Moves the coin counter under any parent. Callers must restore it later.
	/// </summary>
	public void setCoinNumParent( GameObject goParent ){
		goCoinNum.transform.parent = goParent.transform;
	}

	/**
	* [キャラ情報] 表示キャラのステータスをチェック、インデックスを記録
	*/
	public void setNowCharaIndex()
	{
		// Only runs when the current character has a non-empty "No". It looks for the row in the
		// character info text table whose column 0 matches that value. If no row matches,
		// iNowCharaIndex keeps its old value. The loop stops one entry short of the row count.
		if( CharaDataManager.Data.getCharaParam(UserDataManager.Data.getNowChara() )["No"].Length > 0 ){
			//現在選択しているキャラクターの状態を確認する
			for( int i = 0; i < TextChange.Instance.getTextArrLength( iCharaInfoTextNo, 0 )-1; i++){
				if( CharaDataManager.Data.getCharaParam(UserDataManager.Data.getNowChara() )["No"] == TextChange.Instance.getTextDetail( iCharaInfoTextNo, i, 0)){
					iNowCharaIndex = i;
					break;
				}
			}
		}
	}
	

	/**
	* [キャラ横移動] もどる
	*/
	public void backCharaInfo()
	{
		DebugLogger.Log("tmpCharaNo :: "+ tmpCharaNo);

		// An empty saved number means there is nothing to restore, so the current value is kept.
		if(tmpCharaNo.Length==0){
			return;
		}

		CharaDataManager.Data.charaParamData["No"] = tmpCharaNo;
	}
	

	/**
	* [メターシーン] 育成メイン画面へ戻る用
	*/
	public void cultivateSceneOnOff( bool OnOff )
	{
		// The header and footer buttons follow OnOff. An existing character is always stopped
		// first.
		goHeaderBtns.SetActive( OnOff );
		goFotterBtns.SetActive( OnOff );
		if(goChara){
			ccChara.stopAllMove();
		}

		if(OnOff){
			setBalloonOK(true);			//吹き出し表示
			apperBalloon();				//吹き出し
			chnageActiveBalloon(true);

			// The character is always destroyed and rebuilt. Its index, hearts and parameters are
			// refreshed before callChara.
			delChara();
			//一旦キャラ関連を削除して生成する
			if( CharaDataManager.Data.getCharaParam(UserDataManager.Data.getNowChara() )["No"].Length > 0 ){
				//現在選択しているキャラクターの状態を確認する
				for( int i = 0; i < TextChange.Instance.getTextArrLength( iCharaInfoTextNo, 0 )-1; i++){
					if( CharaDataManager.Data.getCharaParam(UserDataManager.Data.getNowChara() )["No"] == TextChange.Instance.getTextDetail( iCharaInfoTextNo, i, 0)){
						iNowCharaIndex = i;
						break;
					}
				}
				setManpukuHeart();		//満福度ハート関連
				setMoodHeart();			//気分ハート
				CharaDataManager.Data.changeCharaParam( UserDataManager.Data.getNowChara() );
				callChara();
				if(goChara){
					ccChara.enabled = true;
					ccChara.isParaChk=true;
				}
				//表示
				onOffFotterCharaObj(true);
				// The footer frame comes back only when no main-contents page is open.
				if(!isMainContentsOpen){
					goFooterFrame.SetActive(true);
				}
			}else{
				onOffFotterCharaObj(false);
				goFooterFrame.SetActive(false);
			}
			DebugLogger.Log("localPositionlocalPositionlocalPositionlocalPositionlocalPosition :: "+goFotterBtns.transform.localPosition.y);
			// The footer buttons sit at y = 0 when at rest and at -460 during layout. The footer
			// character is created only when they are in the rest position.
			if(goFotterBtns.transform.localPosition.y > -1){
				callFooterChara();
			}

			//ライフ数が四つ以上の時は、grid間隔を詰める
			if( UserDataManager.Data.getUserEventLifeMax() > 3 ){
				goLifeBg.transform.Find("LifeGrid").gameObject.GetComponent<UIGrid>().cellWidth = 22;
				goLifeBg.transform.Find("LifeGrid").gameObject.GetComponent<UIGrid>().Reposition();
			}
		}else{
			// Closing path: stops the native refresh, hides the balloons, clears the character's
			// flags and destroys it.
			im.cancalNativeReflesh();
			//吹き出しを消す
			setBalloonOK(false);			//吹き出し非表示
			chnageActiveBalloon(false);

			//キャラ部分
			if(goChara){
				//フラグをおるす
				ccChara.bOnMultiple	=false;
				ccChara.onRunningWheel = false;
				ccChara.inHouse = false;

				//動きも止める
				ccChara.stopAllMove();
				//キャラ削除
				ccChara.allDelete(false);

				Destroy( goChara );
				goChara=null;
			}
		}
		if(goFotterChara){
			goFotterChara.SetActive( OnOff );
		}

		// On close the layout is deleted. On open the inventory is placed again, then the multiple
		// placement, then the character animation is switched back on.
		if( !OnOff )
		{
			im.delLayout();
		}else{
			//インベントリの配置をしなおす
			im.initPlacement();
			im.initPlacementForMultiple();
			//キャラのアニメーション復活
			if(goChara){
				goChara.GetComponent<UISpriteAnimation>().enabled = true;
			}
		}
	}

	/**
	* [育成メイン] 育成シーン消滅
	*/
	public void delChara()
	{
		// Removes the parameter change images and resets the hip state before destroying the
		// character. ccChara stays null until it is assigned again.
		if(goChara){
			delParamImage();		//パラメータ増減画像削除
			ccChara.setHipChange( false );
			ccChara = null;
			Destroy( goChara );
			goChara=null;
		}
	}
	/**
	* [レイアウト] レイアウト画面でキャラが移動するように
	*/
	private void changeChara()		//tweenから呼び出し
	{
		// Called by the iTween onComplete after the 0.3 s run. It faces the character forward,
		// moves it under the footer background, shows the side sprite and stops its animation.
		if(goChara){
			goChara.transform.SetEulerAnglesY(0);			//回転
			goChara.transform.parent = goFotterBg.transform;
			//画像
			goChara.GetComponent<UISprite>().spriteName = "chara" + CharaDataManager.Data.charaParamData["No"] + "side1";
			//アニメーション停止
			goChara.GetComponent<UISpriteAnimation>().enabled = false;
		}
	}
	/**
	 * [育成メイン] 進化ポップアップを出したい場合の制御
	 */
	public IEnumerator contrloEvoPopUp(string[] strParam)
	{
		if(strParam[0]=="1"){
			// && binds tighter than ||. The popup is skipped if the tutorial is unfinished, if one
			// is already shown, or if both first-child and first-adult flags are 1. In that case
			// only the scratch check runs.
			if(!getTutorialEnd() || goEvoPopUp || UserDataManager.Data.getUserData("iFirstChild")==1 && UserDataManager.Data.getUserData("iFirstAdult")==1){
				showLoginBonusScratch();
				yield break;
			}

			goEvoPopUp	=	MyMethod.setInstantiate( "Chara/EvoPopUp" );
			MyMethod.setParrent( ref goEvoPopUp, ref goPanel6, Vector3.one, Vector3.zero, "Under" );
			controlOverlay(true);

			//タイトルとメッセージ
			if(CharaDataManager.Data.getCharaData("iEvol")==2){
				UserDataManager.Data.updateUserData("iFirstAdult","1");
				goEvoPopUp.transform.FindChild("Title/Text").gameObject.GetComponent<UILabel>().text ="ハムスターが\r\n大人に成長！";
				goEvoPopUp.transform.FindChild("Msg").gameObject.GetComponent<UILabel>().text ="子供から大人に成長したよ！\r\n大人になるとお見合いが\r\nできるようになるぞ。\r\nハムお姉さんに話しかけてみよう。";
			}else{
				UserDataManager.Data.updateUserData("iFirstChild","1");
			}
		}else{
			// Shrinks for 0.2 s and waits 0.3 s before destroying, then removes the overlay and
			// runs the scratch check.
			iTween.ScaleTo(goEvoPopUp, iTween.Hash("x",0,"y",0, "easeType", "linear", "isLocal", true, "time", 0.2f));
			yield return new WaitForSeconds( 0.3f );
			Destroy( goEvoPopUp );
			goEvoPopUp = null;
			controlOverlay(false);
			showLoginBonusScratch();
		}
	}
	/**
	 * [レイアウト] moveing用
	 */
	void  moveEnd()	//tweenから呼び出し
	{
		// Called when the footer buttons finish sliding out. It hides the character, which could
		// otherwise still show under the layout.
		if( goChara )
			goChara.SetActive( false );
	}
	/**
	 * [レイアウト] moveing用
	 */
	void  returnEnd()	//tweenから呼び出し
	{
		if( goChara )
		{
			goChara.GetComponent<CharaCtrl>().enabled = true;
			goChara.transform.parent = goPanel3.transform;
			goChara.GetComponent<CharaCtrl>().startMove();
		}
	}
	/**
	 * 警告ポップアップを出す関数
	 */
	public void changeCommonText( string mng, bool autoDestroy )
	{
		// An existing warning is reactivated and its text replaced. Otherwise one is built on
		// panel 6 and its label is cached in uilWarning.
		if( goWarning ){
			goWarning.SetActive( true );
		}else{
			goWarning = MyMethod.setInstantiate( strCommonResPath + "CommonText" );
			MyMethod.setParrent( ref goWarning, ref goPanel6, Vector3.one, Vector3.zero, "Under" );
			uilWarning=goWarning.transform.FindChild("Text").gameObject.GetComponent<UILabel>();
		}
		uilWarning.text = mng;
		if( im ){
			im.onOffTrophy(false);
		}
		if( autoDestroy ){
			// Auto close after 3 s. destroyCommonText cancels this timer if the popup is closed by
			// hand first.
			Invoke("destroyCommonText",3);
		}
	}
	/**
	 * []警告ポップアップの機能を付け加える
	 */
	public void changeCommentTextFunc(string strFunc ,MyDataType.EnumBtnTarget target,string targetObj=""){
		// Needs goWarning, so call this after changeCommonText. targetObj is applied only when the
		// target is Other and the name is not empty.
		goWarning.GetComponent<BtnMng>().BtnTarget = target;
		goWarning.GetComponent<BtnMng>().strFuncName = strFunc;
		if(target==MyDataType.EnumBtnTarget.Other && targetObj!=string.Empty){
			goWarning.GetComponent<BtnMng>().strTOName = targetObj;
		}
	}
	/**
	 * 警告ポップアップを消す関数
	 */
	public void destroyCommonText()
	{
		// Cancels a pending auto close so a timer from an earlier warning cannot destroy a later
		// one.
		if( IsInvoking( "destroyCommonText" ) )										//メソッドリセット
			CancelInvoke( "destroyCommonText" );

		Destroy( goWarning );
		goWarning=null;
		// The trophy is shown again only in the main scene and only when no life-lack popup is
		// open.
		if( !goLifeLack && bMainGameScene ){
			im.onOffTrophy(true);		//トロフィー表示
		}
	}
	/**
	 * アイテムゲットポップの制御
	 */
	public void controlItemGet( string[] strArg )
	{
		if( strArg[ 0 ] == "1" )
		{
			// Only one item-get popup at a time. Its image, button, collider and labels are cached
			// for other code to fill in.
			if( goItemGet ){
				return;
			}
			AudioController.Play("SE_item");

			goItemGet = MyMethod.setInstantiate("Common/ItemGet");
			uisItemGet = goItemGet.transform.FindChild("Image").gameObject.GetComponent<UISprite>();
			bmItemGet = goItemGet.GetComponent<BtnMng>() ;
			boItemGet = goItemGet.GetComponent<BoxCollider>();
			uilItemGetTitle = goItemGet.transform.FindChild("Title/Text").gameObject.GetComponent<UILabel>();
			
			uilDescription = goItemGet.transform.FindChild("Description/Text").gameObject.GetComponent<UILabel>();

			MyMethod.setParrent( ref goItemGet, ref goPanel6, Vector3.one, Vector3.zero, "Under" );

		}else{
			//消費アイテム購入ポップアップ
			delShopPromo();
			Destroy( goItemGet );
			goItemGet = null;
			//掃除機コインゲット
			if(bMovieCoinGet){
				// When coins were earned from a movie, the coin inhale coroutine starts after the
				// popup closes.
				StartCoroutine("inhaleCoin");
			}
		}
	}

	/**
	 * アイテム画像をクリック出来ないようにする
	 */
	public void itemGetColliderOnOff(bool OnOff){
		// Needs an open item-get popup, because boItemGet is set only when it is built.
		boItemGet.enabled=OnOff;
	}

	/**
	 * マスクの制御
	 */
	public void cotrolMask( bool OnOff )
	{
		// Every call builds a new mask and background. The mask is centred 140 above the
		// character, e.g. a character at (100, -200) gives a mask at (100, -60, -1). Without a
		// character it is centred at the origin.
		goMask = MyMethod.setInstantiate( "Common/Mask" );
		if(goChara){
			goChara.transform.parent = goPanel3.transform;
			MyMethod.setParrent( ref goMask, ref goPanel6, Vector3.one, new Vector3( goChara.transform.localPosition.x, goChara.transform.localPosition.y + 140f, -1 ), "Under" );
		}else{
			MyMethod.setParrent( ref goMask, ref goPanel6, Vector3.one, new Vector3( 0f, 0f, -1 ), "Under" );
		}


		goMaskBg = MyMethod.setInstantiate( "Common/MaskBg" );
		MyMethod.setParrent( ref goMaskBg, ref goPanel6, Vector3.one, Vector3.zero, "Under" );

		goMask.transform.SetLocalPositionZ( -1 );
		float time = 1.0f;
		float size = 2.5f;
		// true grows the mask from 0 to 2.5 in 1 s. false shrinks it from 2.5 to 0 in 1 s.
		if( OnOff )
		{
			AudioController.Play("SE_scenechange2");
			goMask.transform.localScale = new Vector3( 0, 0, 0 );
			iTween.ScaleTo( goMask, iTween.Hash( "x", ( size * 1 ), "y", ( size * 1 ), "z", ( size * 1 ), "easeType", "linear", "isLocal", true, "time", time ) );
		}

		else
		{
			AudioController.Play("SE_scenechange");
			goMask.transform.localScale = new Vector3( size, size, size );
			iTween.ScaleTo( goMask, iTween.Hash( "x", 0, "y", 0, "z", 0, "easeType", "linear", "isLocal", true, "time", time ) );
		}
	}

	/**
	 * マスクを削除する
	 */
	public void destroyMask()
	{
		// The background is destroyed only when goMask is set, since both are always built
		// together.
		if( goMask )
		{
			Destroy( goMask );
			goMask=null;
			Destroy( goMaskBg );
			goMaskBg=null;
		}
	}

	/**
	 * ターゲット部分のっコライダー切れ目を作る
	 */
	public void controlDummyCollider( bool OnOff )
	{
		// Shares goDummyCollider with gacha but is placed on panel 6.
		if( OnOff )
		{
			goDummyCollider = MyMethod.setInstantiate( "Common/DummyCollider" );
			MyMethod.setParrent( ref goDummyCollider, ref goPanel6, Vector3.one, Vector3.zero, "Under" );
		}else
		{
			Destroy( goDummyCollider );
			goDummyCollider = null;
		}
	}
	/**
	 * フェードインアウトを開始する
	 */
	public void startFadeInOutWhite( float time = 2.4f )
	{
		// The white fade goes on panel 6 and the plain fade on panel 5. Both use the same fields,
		// so a second fade replaces the first one's references. EventDelegate.Set replaces any
		// earlier finish handler with endFadeInOut.
		goFadeInOut = MyMethod.setInstantiate( strCommonResPath + "FadeInOutWhite" );
		MyMethod.setParrent( ref goFadeInOut, ref goPanel6, Vector3.one, Vector3.zero, "None" );
		twaFadeInOut = goFadeInOut.GetComponent<TweenAlpha>();
		twaFadeInOut.duration = time;
		EventDelegate.Set( twaFadeInOut.onFinished, this.endFadeInOut );
	}
	public void startFadeInOut( float time = 2.4f )
	{
		goFadeInOut = MyMethod.setInstantiate( strCommonResPath + "FadeInOut" );
		MyMethod.setParrent( ref goFadeInOut, ref goPanel5, Vector3.one, Vector3.zero, "None" );
		twaFadeInOut = goFadeInOut.GetComponent<TweenAlpha>();
		twaFadeInOut.duration = time;
		EventDelegate.Set( twaFadeInOut.onFinished, this.endFadeInOut );
	}
	/**
	 * フェードインアウトを削除
	 */
	public void endFadeInOut()
	{
		// Runs when the TweenAlpha finishes. It removes the fade and unloads unused resources.
		Destroy( goFadeInOut );	
		goFadeInOut = null;
		twaFadeInOut = null;
		//リソースアンロード
		Resources.UnloadUnusedAssets();
	}

	#region イベント関係
	//イベントシーンへ遷移
	IEnumerator moveToEvent()
	{
		//電池リザルト削除
		if( goResultPopUp ){
			// The battery result popup is removed before any checks, so it is gone even if the
			// move stops.
			Destroy( goResultPopUp );
			goResultPopUp = null;
		}

		//チュートリアル
		if( !getTutorialEnd() )
		{	
			yield break;
		}
		//	イベントライフ関係
		//ライフが０の場合
		if( UserDataManager.Data.getUserData("iEventLife") <= 0  ){
			showLifeLack();					//ライフ不足ポップアップ
			yield break;
		}
		
		//キャラがいないとメッセージを表示
		if( !goChara  )
		{
			//メインシーンのみ
			if( bMainGameScene ){
				// In the main scene a missing character stops the walk and shows a 3 s message.
				// Other scenes skip this check.
				changeCommonText("育てているハムスターがいないときは\r\n散歩に行くことができません。",true);
				yield break;
			}
		}
		//お散歩部分のコード　キャラ・ボタンを消す等

		if( bMainGameScene ){
			//ネイティブ広告消す
			setNativeAD( false );
			goFooterFrame.SetActive(false);
			
			//キャラ動きとめる
			ccChara.allDelete( false );
			// Stops the character, sets its standing sprite and closes the mask. The 1 s mask
			// shrink fits inside the 1.5 s wait below.
			ccChara.changeSpriteAndPrefix( "stand",10);
			//マスク表示
			cotrolMask( false );
		}

		//散歩するモーション
		yield return new WaitForSeconds(1.5f);
		
		//バックアップ
		if ( SyncExecMng.instance && SyncExecMng.instance.haveID() )
		{
			// The full sync runs on the sync manager's own object, only when it exists and has an
			// ID, and is not awaited before the scene moves.
			SyncExecMng.instance.StartCoroutine( "goAllSync" );
		}
		
		//次のシーンへ移行
		StartCoroutine(this.MoveScene( new string[] {"EventScene"} ));
	}

	//イベントライフ不足警告の表示・消去
	public void showLifeLack(  )
	{
		//オーバーレイを制御
		controlOverlay(true);
		//ライフ不足ポップアップ生成
		goLifeLack 	= MyMethod.setInstantiate( "Event/LifeLack" );
		// The life display moves into the popup at (80, -25). Toggling it off and on re-runs its
		// enable handling under the new parent.
		MyMethod.setParrent( ref goLifeLack, ref goPanel6, Vector3.one, Vector3.zero, "None" );
		
		if(goLifeBg){
			//ライフ表示を移動
			goLifeBg.transform.parent = goLifeLack.transform;
			goLifeBg.SetActive(false);
			goLifeBg.SetActive(true);
			
			goLifeBg.transform.localPosition = new Vector3(80, -25, 0);
		}

		//メインシーンのみ
		if(bMainGameScene){
			//アイテム表示を消去
			goLifeBg.transform.FindChild("ItemNum").gameObject.SetActive(false);
			im.onOffTrophy(false);						//トロフィーを消す
		}
	}
	/// <summary>
	/// In the main scene the life display goes back under the header and its anchor is turned on
	/// again. The popup is destroyed after 0.3 s so its 0.2 s shrink can finish.
	/// </summary>
	public void closeLifeLack( )
	{
		//メインシーンのみ
		if(bMainGameScene){
			//ライフ表示を元に戻す
			goLifeBg.transform.parent = goHeaderBtns.transform;
			goLifeBg.SetActive(false);
			goLifeBg.SetActive(true);
			goLifeBg.GetComponent<UIAnchor>().enabled = true;
			
			//アイテム表示も戻す
			goLifeBg.transform.FindChild("ItemNum").gameObject.SetActive(true);
			im.onOffTrophy(true);						//トロフィーを表示
		}

		if( goLifeLack )
		{
			iTween.ScaleTo(goLifeLack, iTween.Hash("x",0,"y",0, "easeType", "linear", "isLocal", true, "time", 0.2f));
			Destroy( goLifeLack , 0.3f);
			//ライフ不足ポップアップ削除
			goLifeLack = null;

			Resources.UnloadUnusedAssets();
		}
		if( goOverlay ){
			controlOverlay(false);
		}
		//背景ライフ戻し
		if( SceneManager.GetActiveScene().name == "EventScene" ){
			goLifeBg.transform.parent = goPanel6.transform;		//元に戻す
			goLifeBg.SetActive(false);
		}
	}
	//ライフ不足時から遷移　phpとの処理が違うので独自にモーダルウィンドウ制御
	public void purchaseFromLackPopUp( string[] strParam )
	{
		// Buys through the item popup's ShopManager, closes it with "0", then stores "ItemPopUp"
		// under "strObjName" and saves PlayerPrefs.
		goItemPopUp.GetComponent<ShopManager>().purchase( strParam );
		showItemPopUp( new string[ 1 ]{ "0" } );
		//購入後、コイン設置部分を元に戻す表示を元に戻す
		PlayerPrefs.SetString("strObjName", "ItemPopUp");
		PlayerPrefs.Save();
	}
	#endregion
}
