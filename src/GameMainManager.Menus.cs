/*
 * Opens and closes the main screen's overlays: the numbered footer menus, the header and footer
 * slide, the layout screen, the record screen with its book and event pages, and the album. Each
 * overlay is a prefab created and parented under a panel when it opens, and destroyed on close
 * with its field set back to null. Those fields (goFotterMenu, goLayout, goRecord, goBook,
 * goEventRecord, goAlbumMain) also serve as "is open" flags that later calls check. The food menu
 * starts a checkBGPos loop that repeats every 0.5 seconds, and both the open and close paths
 * cancel it. Each handler reads strArg[0] to choose open or close; controlFotterHeader opens on
 * "0", the others on "1".
 */
using UnityEngine;
using System.Collections;
using MyLibrary;

public partial class GameMainManager : GameMainPropertyManager {

	/// <summary>
	/// Holds the record screen's page-flip coroutine so the close branch of controlRecord can stop
	/// that same instance; null means none is running.
	/// </summary>
	private IEnumerator ieRecordFlip;
	/// <summary>
	/// Holds the album's page-flip coroutine in the same way, for controlAlbum's close branch.
	/// </summary>
	private IEnumerator ieAlbumFlip;
	
	// 各コンテンツの呼び出し
	void callMainContents( string[] strArg )
	{
		// goChara is tested first, so when there is no character the menus still open.
		if( goChara && ccChara.getEating() ){ return; }			// 食事中はすべて無反応なダミー

		// フードをあげている最中なら終了させておく
		if( goFoodHand ){ cancelGivingFood(); }

		// BG移動中なら終了させる
		if( IsInvoking( "checkBGPos" ) ){ CancelInvoke( "checkBGPos" ); }

		// targetNo is kept in a field because closeMainContents parses it again to restore the
		// same button; strArg[0] must be a decimal string or int.Parse throws.
		targetNo		= strArg[0];
		iTargetNo		= int.Parse( targetNo );
		// Tutorial gate: at step 1 only button 1 passes, and before the tutorial ends any other
		// step rejects every button. Example: step 1 with button 2 returns here, and step 3 with
		// the tutorial unfinished also returns.
		if ( (iTutorialStep == 1 && iTargetNo != 1) || (!getTutorialEnd() && iTutorialStep != 1))
		{
			return;
		}

		// These are hidden while a menu is open; closeMainContents decides which of them to show
		// again.
		goFooterFrame.SetActive( false );
		goNoHam.SetActive( false );
		goShitMark.SetActive( false );

		AudioController.Play( "button" );

		if( targetNo != string.Empty ){
			uisMainBtnsArr[iTargetNo].spriteName	= "button_top" + targetNo + "_1";
			uisMainBtnsArr[iTargetNo].depth			= 102;
		}
		
		isMainContentsOpen = true;

		//キャラクター、背景の表示設定をオフ
		goFotterBgChara.SetActive(false);
		goFotterBgRoom1.SetActive(false);
		goFotterBgRoom2.SetActive(false);

		// ボタン前出し
		if( !goCloseBtn ){ goCloseBtn = goFotterBtns.transform.FindChild( "Close" ).gameObject; goCloseBtn.SetActive( true ); }

		// If no menu is open, the close button slides up to y -281 over 0.3 s. When switching from
		// one menu to another it is already there, so only the old menu prefab is destroyed.
		if( !goFotterMenu ){ 
			// 位置を調整した位置へ移動
			iTween.MoveTo( goCloseBtn, iTween.Hash( "y", -281, "easeType", "linear", "isLocal", true, "time", 0.3f ) );
		} else {
			Destroy( goFotterMenu );
			goFotterMenu = null;
		}

		// Only buttons 1 to 4 are touched, so both arrays need at least five entries. Example:
		// tapping 3 puts buttons 1, 2 and 4 at y -20 and raises button 3 to y 0.
		for( int i = 1; i <= 4; i++ ){
			if( i != iTargetNo ){
				goMainBtnArr[i].transform.SetLocalPositionY( -20 );
				uisMainBtnsArr[i].depth			= 102;
				uisMainBtnsArr[i].spriteName	= "button_top" + i + "_1";
			}else{
				goMainBtnArr[i].transform.localPosition = new Vector3( goMainBtnArr[i].transform.localPosition.x , 0 , 0 );
			}
		}

		// The prefab path is built from the button number, e.g. "2" gives
		// "Common/FotterMenu/FotterMenu2".
		goFotterMenu = MyMethod.setInstantiate( "Common/FotterMenu/FotterMenu" + targetNo );
		MyMethod.setParrent( ref goFotterMenu, ref goFotterBg, Vector3.one, goFotterMenu.transform.localPosition, "Under" );

		if ( targetNo == "1" )
		{// タップ画面時の設定
			goFooterFrame.SetActive( false );
			// The arrows and goFoodBg must be assigned before checkBGPos runs, because it reads
			// all three.
			goRightArrow = goFotterMenu.transform.FindChild( "Arrow/RightArrow" ).gameObject;
			goLeftArrow = goFotterMenu.transform.FindChild( "Arrow/LeftArrow" ).gameObject;
			goFoodBg = goFotterMenu.transform.FindChild( "FoodBg" ).gameObject;
			goOverCollider = goFoodBg.transform.FindChild( "OverCollider" ).gameObject;
			// This first call starts checkBGPos, which then reschedules itself every 0.5 s until
			// it is cancelled.
			checkBGPos();
			setSpecilaFoodNum();

			if (!getTutorialEnd())
			{
				nextTutorial();
			}

			//フードのすべての値段を取得して表示を変える
			for (int i = 0; i < 5; i++)
			{
				// Prices of the five normal foods come from columns 0 to 4 of text row
				// iFoodTextIndex, and label FoodN is 1-based, so i = 0 fills Food1. Only a
				// positive price overwrites the prefab's text, and each value must parse as an
				// int.
				if (int.Parse(TextChange.Instance.getTextDetail(iFoodTextIndex,i,5)) > 0)
				{
					goFoodBg.transform.FindChild("Food" + (i + 1) + "/Num/NumText").gameObject.GetComponent<UILabel>().text = StringWidthConverter.ConvertToFullWidth(TextChange.Instance.getTextDetail(iFoodTextIndex,i, 5));
				}
			}
		}else if( targetNo == "2" ){
			// Shows the best and current combo from the mini-game data as full-width text.
			goFotterMenu.transform.FindChild( "ComboMax/Text" ).gameObject.GetComponent<UILabel>().text = StringWidthConverter.ConvertToFullWidth( UserDataManager.Data.getMiniGameData("iMaxCombo").ToString() );
			goFotterMenu.transform.FindChild( "NowCombo/Text" ).gameObject.GetComponent<UILabel>().text = StringWidthConverter.ConvertToFullWidth( UserDataManager.Data.getMiniGameData("iCombo").ToString() );
		}else if ( targetNo == "4" )
		{
			// Shows the total completion rate followed by a full-width percent sign.
			goFotterMenu.transform.FindChild( "Complete/CompleteText" ).gameObject.GetComponent<UILabel>().text = StringWidthConverter.ConvertToFullWidth( UserDataManager.Data.getTotalCompPer().ToString() ) + "％";
		}
	}

	/// <summary>
	/// 特殊フードの個数を設定します。
	/// </summary>
	public void setSpecilaFoodNum(){
		// The labels are looked up only when the first one is missing. A label destroyed with an
		// old menu prefab tests false in Unity, so they are looked up again after the menu is
		// rebuilt.
		if(!uilS_Food1Text){
			uilS_Food1Text = goFoodBg.transform.FindChild("Food6/Num/NumText").gameObject.GetComponent<UILabel>();
			uilS_Food2Text = goFoodBg.transform.FindChild("Food7/Num/NumText").gameObject.GetComponent<UILabel>();
			uilS_Food3Text = goFoodBg.transform.FindChild("Food8/Num/NumText").gameObject.GetComponent<UILabel>();
		}
		// Special food counts are stored as strings in UserDataArr and shown full-width as they
		// are.
		uilS_Food1Text.text = StringWidthConverter.ConvertToFullWidth( UserDataManager.Data.UserDataArr["iS_Food1"]);
		uilS_Food2Text.text = StringWidthConverter.ConvertToFullWidth( UserDataManager.Data.UserDataArr["iS_Food2"]);
		uilS_Food3Text.text = StringWidthConverter.ConvertToFullWidth( UserDataManager.Data.UserDataArr["iS_Food3"]);

		// A count above zero shows the count and hides the price. Otherwise the price is shown,
		// read from column 5 for Food6, 6 for Food7 and 7 for Food8, which continues after the
		// normal foods' columns 0 to 4.
		if(int.Parse(UserDataManager.Data.UserDataArr["iS_Food1"])>0){
			goFoodBg.transform.FindChild("Food6/Price").gameObject.SetActive(false);
			goFoodBg.transform.FindChild("Food6/Num").gameObject.SetActive(true);
		}else{
			goFoodBg.transform.FindChild("Food6/Price").gameObject.SetActive(true);
			goFoodBg.transform.FindChild("Food6/Num").gameObject.SetActive(false);
            goFoodBg.transform.FindChild("Food6/Price/NumText").gameObject.GetComponent<UILabel>().text = StringWidthConverter.ConvertToFullWidth(TextChange.Instance.getTextDetail(iFoodTextIndex, 5, 5));
		}

		// Same rule for the second special food, with price column 6.
		if(int.Parse(UserDataManager.Data.UserDataArr["iS_Food2"])>0){
			goFoodBg.transform.FindChild("Food7/Price").gameObject.SetActive(false);
			goFoodBg.transform.FindChild("Food7/Num").gameObject.SetActive(true);
		}else{
			goFoodBg.transform.FindChild("Food7/Price").gameObject.SetActive(true);
			goFoodBg.transform.FindChild("Food7/Num").gameObject.SetActive(false);
            goFoodBg.transform.FindChild("Food7/Price/NumText").gameObject.GetComponent<UILabel>().text = StringWidthConverter.ConvertToFullWidth(TextChange.Instance.getTextDetail(iFoodTextIndex, 6, 5));
		}

		// Same rule for the third special food, with price column 7.
		if(int.Parse(UserDataManager.Data.UserDataArr["iS_Food3"])>0){
			goFoodBg.transform.FindChild("Food8/Price").gameObject.SetActive(false);
			goFoodBg.transform.FindChild("Food8/Num").gameObject.SetActive(true);
		}else{
			goFoodBg.transform.FindChild("Food8/Price").gameObject.SetActive(true);
			goFoodBg.transform.FindChild("Food8/Num").gameObject.SetActive(false);
            goFoodBg.transform.FindChild("Food8/Price/NumText").gameObject.GetComponent<UILabel>().text = StringWidthConverter.ConvertToFullWidth(TextChange.Instance.getTextDetail(iFoodTextIndex, 7, 5));
		}
	}
	
	// BGの位置による矢印の表示非表示制御
	void checkBGPos(){
		// Sets the arrows from goFoodBg's x: above fLeftPos only the right arrow shows, up to
		// fLeftPos and above fRightPos both show, and below fRightPos only the left arrow shows.
		// An x exactly equal to fRightPos matches no branch and leaves the arrows as they were.
		ftmpPosX = goFoodBg.transform.localPosition.x;
		if( ftmpPosX > fLeftPos ){
			goRightArrow.SetActive( true );
			goLeftArrow.SetActive( false );
		}else if( ftmpPosX <= fLeftPos && ftmpPosX > fRightPos ){
			goRightArrow.SetActive( true );
			goLeftArrow.SetActive( true );
		}else if( ftmpPosX < fRightPos ){
			goRightArrow.SetActive( false );
			goLeftArrow.SetActive( true );
		}
		// Reschedules itself, so the loop runs until callMainContents or closeMainContents cancels
		// it.
		Invoke( "checkBGPos" , 0.5f );
	}
	
	// close
	void closeMainContents()
	{
		// During the tutorial, or while food is being given, the menu stays open and nothing
		// changes.
		if (!getTutorialEnd() || bGivingFood) { return; }

		isMainContentsOpen = false;

		// タッチ画面の場合は背景スクロールのチェックを止める
		if( IsInvoking( "checkBGPos" ) ){ CancelInvoke( "checkBGPos" ); }
		AudioController.Play( "button" );

		// プレハブ削除
		Destroy( goFotterMenu );
		// Clearing the field lets the next callMainContents take the "no menu open" path and slide
		// the close button up again.
		goFotterMenu				= null;
		
		goFotterBgChara.SetActive( true );
		goFotterBgRoom1.SetActive( true );
		goFotterBgRoom2.SetActive( true );

		uisMainBtnsArr[int.Parse(targetNo)].spriteName	= "button_top" + targetNo + "_1";
		uisMainBtnsArr[int.Parse(targetNo)].depth		= 102;
		// All four buttons go back to y -20, including the one that was raised.
		for( int i = 1 ; i <= 4 ; i++ ){
			goMainBtnArr[i].transform.localPosition = new Vector3( goMainBtnArr[i].transform.localPosition.x , -20 , 0 );
		}

		// 位置を調整した位置へ移動
		iTween.MoveTo( goCloseBtn, iTween.Hash( "y", -350, "easeType", "linear", "isLocal", true, "time", 0.3f ) );

		// An empty "No" for the current character makes goNoHam show and turns the footer
		// character objects off; otherwise the footer frame comes back.
		if( CharaDataManager.Data.getCharaParam( UserDataManager.Data.getNowChara() )["No"].Length > 0 ){
			goNoHam.SetActive( false );
			goFooterFrame.SetActive( true );
		}else{
			goNoHam.SetActive( true );
			onOffFotterCharaObj( false );
		}
		// The mark's state is read from the user data key "iShit" plus the current character, and
		// it shows when that value is above zero.
		if( UserDataManager.Data.getUserData( "iShit" + UserDataManager.Data.getNowChara() ) > 0 ){
			goShitMark.SetActive( true );
		}else{
			goShitMark.SetActive( false );
		}
	}
	// //////////////////////////////////////////////////////
	// フット部分のアニメーション
	// //////////////////////////////////////////////////////
	IEnumerator controlFotterHeader( string[] strArg )
	{
		// Does nothing while the tutorial is unfinished and the title is showing.
		if (!getTutorialEnd() && bTitleShow) { yield break; }

		float moveTime = 0.7f;
		// On "0", the header moves to y 400 and the footer to y -460 over 0.7 s after a 0.2 s
		// delay. The routine then waits 0.9 s and another 0.7 s, so the Up button appears about
		// 1.6 s after the call.
		if( strArg[0] == "0" ){ // 前出し
			if( goFotterChara ){ goFotterChara.SetActive( false ); }

			onOffBanner( false );
			if( bTitleShow ){ AudioController.Play( "button" ); AudioController.Play( "SE_slide" ); }
			iTween.MoveTo( goHeaderBtns, iTween.Hash("y", 400, "easeType", "linear", "isLocal", true, "time", moveTime, "delay", 0.2f ) );
			iTween.MoveTo( goFotterBtns, iTween.Hash("y", -460, "easeType", "linear", "isLocal", true, "time", moveTime, "delay", 0.2f ) );
			if( goFotterChara ){ iTween.MoveTo( goFotterChara, iTween.Hash("y", -725, "easeType", "linear", "isLocal", true, "time", moveTime, "delay", 0.2f ) ); }
			yield return new WaitForSeconds( moveTime + 0.20f );

			if( !goDownBtn ){ goDownBtn = goFotterBtns.transform.FindChild( "Down" ).gameObject; }
			if( !goUpBtn ){ goUpBtn = goFotterBtns.transform.FindChild( "Up" ).gameObject; }
			yield return new WaitForSeconds( moveTime );

			goUpBtn.SetActive( true );
			goDownBtn.SetActive( false );
		}else{ // 引き下げる
			if( bTitleShow ){ AudioController.Play( "SE_slide" ); }
			if( !goDownBtn ){ goDownBtn = goFotterBtns.transform.FindChild( "Down" ).gameObject; }
			if( !goUpBtn ){ goUpBtn = goFotterBtns.transform.FindChild( "Up" ).gameObject; }
			goUpBtn.SetActive( false );
			iTween.MoveTo( goHeaderBtns	, iTween.Hash("y", 0, "easeType", "linear", "isLocal", true, "time", 0.7f));
			iTween.MoveTo( goFotterBtns	, iTween.Hash("y", 0, "easeType", "linear", "isLocal", true, "time", 0.7f));
			goDownBtn.SetActive( true );
			onOffBanner( true );
			yield return new WaitForSeconds( 0.7f );
			if( goFotterChara ){
				goFotterChara.SetActive( true );
				iTween.Stop( goFotterChara );
				posFotterChara = CharaDataManager.Data.getFooterPosVector3();
				iTween.MoveTo( goFotterChara, iTween.Hash("y", posFotterChara.y, "easeType", "linear", "isLocal", true, "time", moveTime));
			}
		}
	}
	
	// FotterメニューのOpenClose
	IEnumerator controlFotterBtns( string[] strArg )
	{
		float moveTime = 0.7f;

		// On "1", any leftover layout is destroyed so only one exists, and a hand prefab is placed
		// at (-228, 406).
		if( strArg[0] == "1" ){ // 前出し
			if( goLayout ){ Destroy( goLayout ); goLayout = null; }

			goHand = MyMethod.setInstantiate( "Common/Hand" );
			MyMethod.setParrent( ref goHand, ref goFotterBg, Vector3.one, new Vector3( -228 , 406 , 0 ), "Under" );
			
			// The character is moved to goPanel3, turned 180° on Y and given the dash sprites, and
			// its CharaCtrl is stopped and disabled. It then runs to (-255, -190), and changeChara
			// is called on this object when the move ends.
			if( goChara ){
				ccChara.onRadder				= false;
				goChara.transform.parent		= goPanel3.transform;
				goChara.transform.SetEulerAnglesY( 180 );
				goChara.GetComponent<UISprite>().spriteName					= "chara" + CharaDataManager.Data.charaParamData["No"] + "dash1";
				goChara.GetComponent<UISpriteAnimation>().namePrefix		= "chara" + CharaDataManager.Data.charaParamData["No"] + "dash";
				goChara.GetComponent<CharaCtrl>().StopAllCoroutines();
				goChara.GetComponent<CharaCtrl>().initFlags( false );
				goChara.GetComponent<CharaCtrl>().enabled			= false;
				iTween.Stop( goChara );
				iTween.MoveTo( goChara, iTween.Hash( "x" , -255, "y", -190, "easeType", "linear", "isLocal", true, "time", 0.3f, "onComplete", "changeChara", "onCompletetarget", this.gameObject) );
			}			
			
			goLayout				= MyMethod.setInstantiate( "Layout/LayoutUI" );
			MyMethod.setParrent( ref goLayout, ref goPanel4, Vector3.one, new Vector3(0, -460, 0) , "Under" );
			goLayout.name			= "LayoutUI";
			
			goLayoutTitle			= MyMethod.setInstantiate( "Layout/Title" );
			MyMethod.setParrent( ref goLayoutTitle, ref goPanel4, Vector3.one, new Vector3(0, 840, 0) , "Under" );
			
			iTween.MoveTo( goHeaderBtns, iTween.Hash("y", 400, "easeType", "linear", "isLocal", true, "time", moveTime, "delay", 0.4f ) );
			// moveEnd is called on this object when the footer finishes sliding away.
			iTween.MoveTo( goFotterBtns, iTween.Hash("y", -460, "easeType", "linear", "isLocal", true, "time", moveTime, "delay", 0.4f, "onComplete", "moveEnd", "onCompletetarget", this.gameObject ) );

			if( goFotterChara ){ iTween.MoveTo( goFotterChara, iTween.Hash("y", -725, "easeType", "linear", "isLocal", true, "time", moveTime, "delay", 0.4f ) ); }
			// Waits 0.7 + 0.4 = 1.1 s so the header and footer are off screen before the layout
			// slides from y -460 to 0 and the title from y 840 to 565 (over 0.63 s).
			yield return new WaitForSeconds( moveTime + 0.4f );
			
			im.resetLayout();
			if( goChara ){ goChara.SetActive( false ); }
			goHand.SetActive( false );
			iTween.MoveTo( goLayout, iTween.Hash("y", 0 , "easeType", "linear", "isLocal", true, "time", 0.7f ) );
			iTween.MoveTo( goLayoutTitle, iTween.Hash("y", 565 , "easeType", "linear", "isLocal", true, "time", moveTime*0.9f ) );

			changeActiveMainObj( false );
			im.switchLayout( new string[]{"1"} );
		}else{ // 引き下げ
			// The layout slides to y -470 and the title to y 870 (over 0.49 s). After 0.7 s both
			// are destroyed, and the header and footer return, with returnEnd called when they
			// finish.
			iTween.MoveTo( goLayout		, iTween.Hash("y", -470, "easeType", "linear", "isLocal", true, "time", 0.7f));
			iTween.MoveTo( goLayoutTitle, iTween.Hash("y", 870 , "easeType", "linear", "isLocal", true, "time", moveTime*0.7f ));
			changeActiveMainObj( true );
			yield return new WaitForSeconds( moveTime );			

			Destroy( goLayout );
			goLayout = null;
			Destroy( goLayoutTitle );
			goLayoutTitle = null;
			iTween.MoveTo( goHeaderBtns	, iTween.Hash("y", 0, "easeType", "linear", "isLocal", true, "time", 0.7f));
			iTween.MoveTo( goFotterBtns	, iTween.Hash("y", 0, "easeType", "linear", "isLocal", true, "time", 0.7f, "onComplete", "returnEnd", "onCompletetarget", this.gameObject ) );

			if( goFotterChara ){ iTween.MoveTo( goFotterChara, iTween.Hash("y", posFotterChara.y, "easeType", "linear", "isLocal", true, "time", 0.7f ) ); }

			if( goChara ){ goChara.SetActive( true ); }
			goHand.SetActive( true );
			iTween.FadeTo( goHand, iTween.Hash("alpha", 0, "time", 0.8f, "delay", 0.8f ) );
			Destroy( goHand, 0.8f );
			// The field is cleared at once; the Destroy call with a delay still removes the hand
			// object later.
			goHand = null;
		}		
	}
	// //////////////////////////////////////////////////////
	// 戦歴のアニメーション
	// //////////////////////////////////////////////////////
	IEnumerator controlRecord( string[] strArg )
	{
		if( strArg[0] == "1" ){ // 前出し
			// Opening does nothing if the record screen already exists or food is being given.
			if( goRecord || bGivingFood ){ yield break; }

			// Stops the background track named by im and starts the record music.
			AudioController.Stop( im.getBgSoundName() );
			AudioController.PlayMusic( "BGM_record" , 1.0f, 0.0f, 0.0f );
			
			goRecord					= MyMethod.setInstantiate( "Record/RecordMain" );
			MyMethod.setParrent( ref goRecord, ref goPanel5, Vector3.one, Vector3.zero , "Under" );
			
			goBookOn					= goRecord.transform.FindChild("BookOn").gameObject;
			goEventOn					= goRecord.transform.FindChild("EventOn").gameObject;

			uilBookPageComp				= goRecord.transform.FindChild("PageBg/BookPageComp").gameObject.GetComponent<UILabel>();
			uilBookPageComp.text		= "達成率 : " + StringWidthConverter.ConvertToFullWidth( UserDataManager.Data.getBookComp().ToString() ) + "％";

			uilTotalComp				= goRecord.transform.FindChild("TotalComplete/TotalCompleteText").gameObject.GetComponent<UILabel>();
			uilTotalComp.text			= StringWidthConverter.ConvertToFullWidth( UserDataManager.Data.getTotalCompPer().ToString() ) + "％";

			sm							= goRecord.transform.FindChild("PageTurnOver").gameObject.GetComponent<ShaderManager>();
			// The enumerator is kept so the close branch can stop this exact coroutine.
			ieRecordFlip				= sm.chnageShaderFlip();
			StartCoroutine( ieRecordFlip );
			
			cultivateSceneOnOff( false );

			// The coin badge on the SNS button is hidden when chkSNSBonusDate returns false.
			if( !UserDataManager.Data.chkSNSBonusDate() ){ goRecord.transform.FindChild("SNSBtn/CoinOK").gameObject.SetActive( false ); }
		}else{ // 引き下げる
			callGoBackDummy( 0.5f );
			if( ieRecordFlip != null ){ StopCoroutine( ieRecordFlip ); ieRecordFlip = null; }
			
			cultivateSceneOnOff( true );
			
			Destroy( goRecord );
			goRecord					= null;
			// The book and event fields are cleared with the record so that controlBook and
			// controlEventRecord see them as closed.
			if( goBook ){ Destroy( goBook ); goBook = null; }
			if( goEventRecord ){ Destroy( goEventRecord ); goEventRecord = null; }
		}
	}
	// フッター左下の表示キャラを作成
	public void callFooterChara(){
		// Any existing footer character is removed first, so only one exists; an empty "No" leaves
		// none.
		delFotterChara();
		if( CharaDataManager.Data.charaParamData["No"].Length == 0 ){ return; }

		goFotterChara				= MyMethod.setInstantiate( "Chara/Chara" + CharaDataManager.Data.getCharaDataStr( "No" ) );
		posFotterChara				= CharaDataManager.Data.getFooterPosVector3();
		sizeFotterChara				= CharaDataManager.Data.getFooterPosSize();
		// Placed 70 units below its target y, then after 2 s it slides up to the target over 0.5
		// s.
		MyMethod.setParrent( ref goFotterChara, ref goPanel1, Vector3.one, new Vector3( posFotterChara.x, posFotterChara.y - 70 , 0 ), "Under" );

		// The collider is turned off so this copy of the character gets no touch hits.
		goFotterChara.GetComponent<BoxCollider>().enabled	= false;
		uisFotterChara				= goFotterChara.GetComponent<UISprite>();
		uisFotterChara.depth		= 110;
		// Width and height are rounded up to whole units, e.g. 120.2 becomes 121.
		uisFotterChara.width		= Mathf.CeilToInt( sizeFotterChara.x );
		uisFotterChara.height		= Mathf.CeilToInt( sizeFotterChara.y );
		iTween.MoveTo( goFotterChara, iTween.Hash("y", posFotterChara.y, "easeType", "linear", "isLocal", true, "time", 0.5f, "delay", 2.0f) );
	}
	public void delFotterChara(){
		if( goFotterChara ){ Destroy( goFotterChara ); goFotterChara = null; }
	}

	// ///////////////////////////////////////////////////
	// 戦歴のスイッチ系
	// ///////////////////////////////////////////////////
	public void changeActiveRecordObj( bool OnOff ){
		if( goRecord ){ goRecord.SetActive( OnOff ); }
	}
	public void changeActiveRecordObjForBook( bool OnOff ){
		if( goRecord ){
			goRecord.transform.FindChild( "PageBg" ).gameObject.SetActive( OnOff );
			goRecord.transform.FindChild( "BookOn" ).gameObject.SetActive( OnOff );
		}
	}
	/// <summary>
	/// Unlike the two methods above, this one has no null check, so goRecord must exist.
	/// </summary>
	public void changeActiveRecord( bool OnOff ){
		foreach( Transform child in goRecord.transform ){
			child.gameObject.SetActive( OnOff );
		}
		goRecord.GetComponent<UISprite>().enabled			= OnOff;
	}
	
	void controlBook( string[] strArg )
	{
		if( strArg[0] == "1" ){ // 前出し
			// The book does not open if it is already open or food is being given.
			if( goBook || bGivingFood ){ return; }

			// The book and the event record share the record screen, so only one of them exists at
			// a time.
			if( goEventRecord ){
				Destroy( goEventRecord );
				goEventRecord					= null;
			}

			// controlRecord contains no yield that waits, so StartCoroutine runs it to the end
			// here. That creates goRecord and its labels if needed before the book is parented
			// under them, and returns at once if they already exist.
			StartCoroutine( controlRecord( new string[]{"1"} ) );
			goBook								= MyMethod.setInstantiate( "Record/Book" );
			MyMethod.setParrent( ref goBook, ref goRecord, Vector3.one, Vector3.zero, "Under" );
			goBook.name							= "Book";
			uilBookPageComp.text				= "達成率 : " + StringWidthConverter.ConvertToFullWidth( UserDataManager.Data.getBookComp().ToString() ) + "％";
			BM									= goBook.GetComponent<BookManager>();
			// setBookPage runs 0.1 s later on the new book.
			BM.Invoke( "setBookPage", 0.1f );

			goBookOn.SetActive( true );
			goEventOn.SetActive( false );
			
			setBalloonOK( false );
			chnageActiveBalloon( false );
		}else{
			Destroy( goBook );
			goBook								= null;
		}
	}
	
	/// <summary>
	/// Unlike controlBook, opening here has no bGivingFood check, and an existing event record is
	/// reused instead of being created again.
	/// </summary>
	public void controlEventRecord( string[] strArg )
	{
		if( strArg[0] == "1" ){ // 前出し
			if( goBook ){
				Destroy( goBook );
				goBook							= null;
			}

			StartCoroutine( controlRecord( new string[]{"1"} ));

			if( !goEventRecord ){
				goEventRecord					= MyMethod.setInstantiate( "Record/EventRecord" );
			}
			MyMethod.setParrent( ref goEventRecord, ref goRecord, Vector3.one, Vector3.zero, "Under" );
			goEventRecord.name					= "EventRecord";

			goBookOn.SetActive( false );
			goEventOn.SetActive( true );
			
			setBalloonOK( false );
			chnageActiveBalloon( false );
		}else{
			Destroy( goEventRecord );
			goEventRecord						= null;
		}
	}

	/// <summary>
	/// Moves the event record under the given parent.
	/// </summary>
	public void setEventRecordParent( GameObject goParent ){
		MyMethod.setParrent( ref goEventRecord, ref goParent, "Under" );
	}
	
	/// <summary>
	/// Shows or hides the header and footer button groups together.
	/// </summary>
	public void changeActiveMainObj( bool onOff ){
		goFotterBtns.SetActive( onOff );
		goHeaderBtns.SetActive( onOff );
	}
	
	//-----------------------------
	// やっつけアルバム周り
	//-----------------------------
	
	/// <summary>
	/// やっつけアルバムの表示・非表示
	/// </summary>
	/// <param name="strArg">
	/// str arg  1 表示  0 非表示
	/// </param>
	public IEnumerator controlAlbum( string[] strArg )
	{
		if( strArg[0] == "1" ){ // 前出し
			// Same guard as the record screen; the album is parented under goPanel4 and uses the
			// shared sm field for its page flip.
			if( goAlbumMain || bGivingFood ){ yield break; }
			AudioController.Stop( im.getBgSoundName() );
			AudioController.PlayMusic( "BGM_album_book" , 1.0f, 0.0f, 0.0f );

			goAlbumMain					= MyMethod.setInstantiate( "Record/AlbumMain" );
			MyMethod.setParrent( ref goAlbumMain, ref goPanel4, Vector3.one, Vector3.zero , "Under" );
			goAlbumMain.name			= "Album";

			sm							= goAlbumMain.transform.FindChild("PageTurnOver").gameObject.GetComponent<ShaderManager>();
			ieAlbumFlip					= sm.chnageShaderFlip();
			StartCoroutine( ieAlbumFlip );
			cultivateSceneOnOff( false );

			if( !UserDataManager.Data.chkSNSBonusDate() ){ goAlbumMain.transform.FindChild("SNSBtn/CoinOK").gameObject.SetActive( false ); }
		}else{ // 引き下げる
			// The page-flip coroutine is stopped before the album that owns its ShaderManager is
			// destroyed.
			if( ieAlbumFlip != null ){ StopCoroutine( ieAlbumFlip ); ieAlbumFlip = null; }
			callGoBackDummy( 0.5f );
			cultivateSceneOnOff( true );
			
			Destroy( goAlbumMain );
			goAlbumMain					= null;
		}
	}
	
}
