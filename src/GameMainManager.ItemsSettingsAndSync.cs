/*
 * Drives the popups for the life-recovery item, the reward-movie offer and the recovery result,
 * along with the settings, data-inheriting, connecting and lady screens. Most open when the first
 * argument is "1" and close on any other value. Opening instantiates a prefab under goPanel6 and
 * stores it in a go field. Closing shrinks it, schedules Destroy, nulls the field and often
 * unloads unused assets, so a null field is read as closed. The life gauge goLifeBg is reparented
 * into whichever popup is showing and returned under goHeaderBtns on close. Recovery writes
 * iEventLife, redraws the gauge and ends with userSync, and the sync methods act only when
 * SyncExecMng.instance.haveID() is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public partial class GameMainManager : GameMainPropertyManager
{

	//----------------------------------
	//アイテム関連
	//----------------------------------
	public void showItemPopUp(string[] strParam)
	{
		// Only strParam[0] is read: "1" opens the item popup and any other value closes it.
		if(strParam[0] == "1")
		{
			// Until the tutorial has ended the popup is never opened.
			if(!getTutorialEnd())
			{
				return;
			}

			goItemPopUp = MyLibrary.MyMethod.setInstantiate("Event/ItemPopUp");
			MyLibrary.MyMethod.setParrent(ref goItemPopUp, ref goPanel6, Vector3.one, Vector3.zero, "None");
			goItemPopUp.name = "ItemPopUp";
			// A visible life-lack popup shrinks over 0.2s and is destroyed at 0.3s, so its
			// animation finishes before removal.
			if(goLifeLack != null)
			{
				iTween.ScaleTo(goLifeLack,iTween.Hash("x",0,"y",0,"easeType","linear","isLocal",true,"time",0.2f));
				Destroy(goLifeLack, 0.3f);
				goLifeLack = null;
				Resources.UnloadUnusedAssets();
			}

			// In the main game the gauge goes back under the header buttons. Toggling it off and
			// on and re-enabling its UIAnchor re-applies the anchored position.
			if(bMainGameScene)
			{
				goLifeBg.transform.parent = goHeaderBtns.transform;
				goLifeBg.SetActive(false);
				goLifeBg.SetActive(true);
				goLifeBg.GetComponent<UIAnchor>().enabled = true;
				goLifeBg.transform.FindChild("ItemNum").gameObject.SetActive(true);
				im.onOffTrophy(false);
			}
			// The overlay is created only when none exists, so it is not stacked twice.
			if(goOverlay == null)
			{
				controlOverlay(true);
			}

			// In EventScene the gauge is moved under goPanel6 and hidden, overriding the header
			// placement above when both branches run.
			if(SceneManager.GetActiveScene().name == "EventScene")
			{
				goLifeBg.transform.parent = goPanel6.transform;
				goLifeBg.SetActive(false);
			}

			// With zero items the Yes button is rewired to purchaseFromLackPopUp with argument "6"
			// and the count shows a full-width zero. Otherwise the stored count is shown in
			// full-width digits.
			if(UserDataManager.Data.getUserData("iLifeRecNum") == 0)
			{
				goItemPopUp.transform.FindChild("Title/Text").gameObject.GetComponent<UILabel>().text = "ハムスター印の３色だんご\r\nがありません！";
				goItemPopUp.transform.FindChild("Msg/Text").gameObject.GetComponent<UILabel>().text = "購入しますか？";
				goItemPopUp.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "purchaseFromLackPopUp";
				goItemPopUp.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strArrArg = new string[]{"6"};
				goItemPopUp.transform.FindChild("ItemImage/ItemNum/Text").gameObject.GetComponent<UILabel>().text = "０";
			}
			else
			{
				goItemPopUp.transform.FindChild("ItemImage/ItemNum/Text").gameObject.GetComponent<UILabel>().text = StringWidthConverter.ConvertToFullWidth(UserDataManager.Data.getUserDataString("iLifeRecNum"));
			}
		}
		else
		{
			// The popup shrinks in 0.1s and is destroyed at 0.3s. The field is cleared at once so
			// later checks treat it as closed.
			iTween.ScaleTo(goItemPopUp,iTween.Hash("x",0,"y",0,"easeType","linear","isLocal",true,"time",0.1f));

			if(goLifeBg != null && goHeaderBtns != null)
			{
				goLifeBg.transform.parent = goHeaderBtns.transform;
				goLifeBg.GetComponent<UIAnchor>().enabled = true;
				goLifeBg.transform.FindChild("ItemNum").gameObject.SetActive(true);
			}
			// Trophies return only when no result or warning popup is still up and the scene is
			// the main game.
			if(goResultPopUp == null && goWarning == null && bMainGameScene)
			{
				im.onOffTrophy(true);
			}
			controlOverlay(false);
			Destroy(goItemPopUp, 0.3f);
			goItemPopUp = null;
			Resources.UnloadUnusedAssets();
		}
	}

	public void execItemRecover()
	{
		// An item can't be used while any walk gauge remains, so a message is shown and the popup
		// is closed instead.
		if(UserDataManager.Data.getUserData("iEventLife") != 0)
		{
			changeCommonText("まだ散歩ゲージが残っています。", true);
			showItemPopUp(new string[]{"0"});
			return;
		}

		// With no items the popup becomes a single Yes button: message and No are hidden and Yes
		// moves to local (0, -115).
		if(UserDataManager.Data.getUserData("iLifeRecNum") == 0)
		{
			goItemPopUp.transform.FindChild("Title/Text").gameObject.GetComponent<UILabel>().text = "ハムスター印の３色だんご\r\nがありません！";
			goItemPopUp.transform.FindChild("Msg").gameObject.SetActive(false);
			goItemPopUp.transform.FindChild("No").gameObject.SetActive(false);
			goItemPopUp.transform.FindChild("Yes").gameObject.GetComponent<UISprite>().spriteName = "button_yes";
			goItemPopUp.transform.FindChild("Yes").gameObject.transform.SetLocalPositionX(0f);
			goItemPopUp.transform.FindChild("Yes").gameObject.transform.SetLocalPositionY(-115f);
			// In MainScene Yes leads to the shop, and elsewhere it just closes the popup through
			// showItemPopUp("0").
			if(SceneManager.GetActiveScene().name == "MainScene")
			{
				goItemPopUp.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "showShopFromRecover";
				goItemPopUp.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strArrArg = new string[]{string.Empty};
			}
			else
			{
				goItemPopUp.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "showItemPopUp";
				goItemPopUp.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strArrArg = new string[]{"0"};
			}
		}
		else
		{
			// With items the gauge refills to the maximum. recoverEventLife treats a refill equal
			// to the maximum as item use and deducts one.
			recoverEventLife(UserDataManager.Data.getUserEventLifeMax());
		}
	}

	/// <summary>
	/// Closes the item popup and footer, then opens the shop. showShopList("2") is called right
	/// after StartCoroutine returns, which is once controlShopMain has run up to its first yield.
	/// </summary>
	public IEnumerator showShopFromRecover()
	{
		Destroy(goItemPopUp, 0.2f);
		goItemPopUp = null;
		controlOverlay(false);
		delFotterChara();
		goFooterFrame.SetActive(false);
		StartCoroutine(controlShopMain(new string[]{"1"}));
		goShopMain.GetComponent<ShopManager>().showShopList(new string[]{"2"});
		yield return new WaitForSeconds(0.5f);
	}

	//----------------------------------
	//動画視聴
	//----------------------------------
	public void showMoviePopUp(string[] strParam)
	{
		// While movie viewing isn't allowed, the remaining wait from getMovieOKTime is shown as
		// hh:mm:ss in full-width digits and no popup opens. For example, 1 h 5 min 9 s is shown as
		// 01:05:09.
		if(strParam[0] == "1")
		{
			if(!UserDataManager.Data.chkLifeRecoverByMovie())
			{
				changeCommonText("もう少し時間をおいて動画視聴をしてください。\r\n視聴可能まであと\r\n" + StringWidthConverter.ConvertToFullWidth(string.Format("{0:00}:{1:00}:{2:00}",UserDataManager.Data.getMovieOKTime().Hours,UserDataManager.Data.getMovieOKTime().Minutes,UserDataManager.Data.getMovieOKTime().Seconds)), true);
				return;
			}

			goMoviePopUp = MyLibrary.MyMethod.setInstantiate("Event/MoviePopUp");
			MyLibrary.MyMethod.setParrent(ref goMoviePopUp, ref goPanel6, Vector3.one, Vector3.zero, "None");
			// The life-lack popup shrinks and is destroyed at 0.3s, and the gauge moves into the
			// movie popup at local (80, 15).
			iTween.ScaleTo(goLifeLack,iTween.Hash("x",0,"y",0,"easeType","linear","isLocal",true,"time",0.2f));
			if(goLifeBg != null)
			{
				goLifeBg.transform.parent = goMoviePopUp.transform;
				goLifeBg.transform.localPosition = new Vector3(80,15,0);
			}
			Destroy(goLifeLack, 0.3f);
			goLifeLack = null;
			Resources.UnloadUnusedAssets();
		}
		else
		{
			// Reverses the open path: the movie popup shrinks, the gauge returns under the header,
			// the overlay is removed and the popup is destroyed at 0.3s.
			iTween.ScaleTo(goMoviePopUp,iTween.Hash("x",0,"y",0,"easeType","linear","isLocal",true,"time",0.1f));

			if(goLifeBg != null && goHeaderBtns != null)
			{
				goLifeBg.transform.parent = goHeaderBtns.transform;
				goLifeBg.GetComponent<UIAnchor>().enabled = true;
				goLifeBg.transform.FindChild("ItemNum").gameObject.SetActive(true);
			}
			if(bMainGameScene)
			{
				im.onOffTrophy(true);
			}
			controlOverlay(false);
			Destroy(goMoviePopUp, 0.3f);
			goMoviePopUp = null;
		}
	}

	/// <summary>
	/// Records a pending reward of 1 and stops all audio before the movie plays. The reward utility
	/// is found by object name only on the first call and cached in aur.
	/// </summary>
	public void showMovieEventLife()
	{
		UserDataManager.Data.setEventLifeReward(1);
		AudioController.StopAll();
		if(aur == null)
		{
			aur = GameObject.Find("AdfurikunMovieRewardUtility").GetComponent<AdfurikunMovieRewardUtility>();
		}
		aur.playMovieReward();
	}

	public void recoverEventLife(int iRecoverNum)
	{
		// Any open movie or item popup is shrunk and destroyed after 1.3s. The fields are cleared
		// so the result popup takes their place.
		if(goMoviePopUp != null)
		{
			iTween.ScaleTo(goMoviePopUp,iTween.Hash("x",0,"y",0,"easeType","linear","isLocal",true,"time",0.1f));
			Destroy(goMoviePopUp, 1.3f);
			goMoviePopUp = null;
		}

		if(goItemPopUp != null)
		{
			iTween.ScaleTo(goItemPopUp,iTween.Hash("x",0,"y",0,"easeType","linear","isLocal",true,"time",0.1f));
			Destroy(goItemPopUp, 1.3f);
			goItemPopUp = null;
		}

		// iRecoverNum is 1 for a movie reward, or getUserEventLifeMax() when called from
		// execItemRecover, and it also selects the branch further down.
		UserDataManager.Data.updateUserData("iEventLife", iRecoverNum);

		goResultPopUp = MyLibrary.MyMethod.setInstantiate("Event/ResultPopUp");
		MyLibrary.MyMethod.setParrent(ref goResultPopUp, ref goPanel6, Vector3.one, Vector3.zero, "None");

		if(goLifeBg != null)
		{
			goLifeBg.transform.parent = goResultPopUp.transform;
			goLifeBg.SetActive(true);
			if(SceneManager.GetActiveScene().name == "EventScene")
			{
				goLifeBg.transform.SetLocalPositionY(0f);
			}
		}

		// uisLife is rebuilt to the current maximum. This first pass gives every slot the stock
		// sprite and activates slots from the fourth (index 3) on. If goLifeBg is null, the slots
		// stay null.
		uisLife = new UISprite[UserDataManager.Data.getUserEventLifeMax()];
		for(int i = 0; i < UserDataManager.Data.getUserEventLifeMax(); i++)
		{
			if(goLifeBg != null)
			{
				uisLife[i] = goLifeBg.transform.FindChild("LifeGrid/Life" + (i + 1).ToString()).gameObject.GetComponent<UISprite>();
				if(i >= 3)
				{
					uisLife[i].gameObject.SetActive(true);
				}
				uisLife[i].spriteName = "button_top_eventstock";
			}
		}
		// The second pass gives the stock2 sprite to indices from the current iEventLife up to the
		// maximum. For example, life 1 of max 5 sets indices 1 to 4, and index 0 keeps the first
		// sprite.
		for(int i = UserDataManager.Data.getUserData("iEventLife"); i < UserDataManager.Data.getUserEventLifeMax(); i++)
		{
			if((uisLife[i] == null))
			{
				uisLife[i] = goLifeBg.transform.FindChild("LifeGrid/Life" + (i + 1).ToString()).gameObject.GetComponent<UISprite>();
			}
			uisLife[i].gameObject.SetActive(true);
			uisLife[i].spriteName = "button_top_eventstock2";
		}

		// The movie mark on the event button is hidden after any recovery.
		if(goEventBtn != null && goEventBtn.transform.FindChild("MovieMark").gameObject.activeSelf)
		{
			goEventBtn.transform.FindChild("MovieMark").gameObject.SetActive(false);
		}

		// A movie recovery logs an analytics event, records the viewing time, hides the item image
		// and restarts the BGM stopped by showMovieEventLife.
		if(iRecoverNum == 1)
		{
			Analytics.CustomEvent("MovieRecoverEventLife", new Dictionary<string, object>
				{
					{ "MovieRecoverEventLife", 1 },
				});
			UserDataManager.Data.setMovieShowTime();
			goResultPopUp.transform.FindChild("Msg/Text").gameObject.GetComponent<UILabel>().text = "散歩ゲージが１回復しました！";
			goLifeBg.transform.localPosition = new Vector3(80,35,0);
			goResultPopUp.transform.FindChild("ItemImage").gameObject.SetActive(false);
			if(bMainGameScene)
			{
				playBGM();
			}
		}
		else if(iRecoverNum == UserDataManager.Data.getUserEventLifeMax())
		{
			// A full refill from an item places the gauge at (80, 10). Toggling its active state
			// refreshes it, and in the main game its item counter is hidden.
			if(goLifeBg != null)
			{
				goLifeBg.transform.localPosition = new Vector3(80,10,0);
				goLifeBg.SetActive(false);
				goLifeBg.SetActive(true);
				if(bMainGameScene)
				{
					goLifeBg.transform.FindChild("ItemNum").gameObject.SetActive(false);
				}
			}
			// One item is consumed here. The popup label and the header counter in setLifeItemNum
			// are then both refreshed from the stored count.
			UserDataManager.Data.updateUserData("iLifeRecNum",-1);
			goResultPopUp.transform.FindChild("ItemImage/ItemNum/Text").gameObject.GetComponent<UILabel>().text = StringWidthConverter.ConvertToFullWidth(UserDataManager.Data.getUserDataString("iLifeRecNum"));
			setLifeItemNum();
			goLifeBg.transform.FindChild("Time").gameObject.SetActive(false);
		}

		// Outside the main game, the result popup's EventGo button calls retryEvent.
		if(!bMainGameScene)
		{
			goResultPopUp.transform.FindChild("EventGo").gameObject.GetComponent<BtnMng>().strFuncName = "retryEvent";
		}

		// Pushes the changed user data, or does nothing when no sync ID exists.
		userSync();
	}

	//----------------------------------
	//散歩ライフ関連
	//----------------------------------
	public void setLifeBg(GameObject goObj)
	{
		goLifeBg = goObj;
	}

	public void setLifeItemNum()
	{
		// The label is updated only when the header item label exists.
		if(uilLifeItemNum != null)
		{
			uilLifeItemNum.text = StringWidthConverter.ConvertToFullWidth(UserDataManager.Data.getUserDataString("iLifeRecNum"));
		}
	}

	public IEnumerator deloResultPopUp()
	{
		// Nothing is done when no result popup is open.
		if(goResultPopUp == null)
		{
			yield break;
		}
		iTween.ScaleTo(goResultPopUp, iTween.Hash("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.1f));
		Destroy(goResultPopUp, 0.3f);
		goResultPopUp = null;
		// The gauge returns to the header only when the header buttons exist, and the overlay and
		// trophies are restored after the 0.3s wait.
		if(goHeaderBtns != null)
		{
			goLifeBg.transform.parent = goHeaderBtns.transform;
			goLifeBg.GetComponent<UIAnchor>().enabled = true;
			goLifeBg.transform.FindChild("ItemNum").gameObject.SetActive(true);
		}
		yield return new WaitForSeconds(0.3f);
		controlOverlay(false);
		Destroy(goResultPopUp);
		goResultPopUp = null;
		if(bMainGameScene)
		{
			im.onOffTrophy(true);
		}
	}

	//----------------------------------
	//------ミニゲーム　開始-----------
	//----------------------------------
	//移動して開始
	private IEnumerator moveToMiniGame()
	{
		// An empty character No stops the move with a message, and no scene change happens.
		if(CharaDataManager.Data.getCharaDataStr("No").Length == 0)
		{
			changeCommonText("小屋にハムスターがいません。", true);
			yield break;
		}
		// Plays the transition sound, resets the character to a stand pose and turns off ads and
		// mask. After a 1.5s wait it starts a full sync when an ID exists, then loads the mini
		// game.
		AudioController.Play("SE_scenechange");
		ccChara.allDelete(false);
		ccChara.changeSpriteAndPrefix("stand", 10);
		setNativeAD(false);
		cotrolMask(false);
		yield return new WaitForSeconds(1.5f);
		if((SyncExecMng.instance != null) && SyncExecMng.instance.haveID())
		{
			SyncExecMng.instance.StartCoroutine("goAllSync");
		}
		StartCoroutine(MoveScene(new string[]{"MiniGame"}));
	}
	/// <summary>
	/// strArrArg[0] is the scene name. The 0.7s wait matches the fade-out of goPanel5, so loading
	/// starts after the screen has faded.
	/// </summary>
	public IEnumerator MoveScene(string[] strArrArg)
	{
		if(im != null)
		{
			im.cancalNativeReflesh();
		}
		MyLibrary.MyMethod.startFadeOut(ref goPanel5,0.7f, true);
		yield return new WaitForSeconds(0.7f);
		SceneManager.LoadScene(strArrArg[0]);
	}
	//ミニゲーム終了　ここまで

	public IEnumerator controlSetting(string[] strArg)
	{
		if(strArg[0] == "1")
		{
			// The screen won't open when it is already open or while food is being given.
			if(goSetting != null || bGivingFood)
			{
				yield break;
			}

			controlOverlay(true);
			setBalloonOK(false);
			chnageActiveBalloon(false);
			if(goChara != null)
			{
				ccChara.isParaChk = false;
			}
			goSetting = MyLibrary.MyMethod.setInstantiate(strCommonResPath + "Setting");
			MyLibrary.MyMethod.setParrent(ref goSetting, ref goPanel6, Vector3.one, Vector3.zero, "None");
			// The sound and push button sprites are cached so that changeSoundSpite and
			// changePushSpite can redraw them later.
			uisSound = goSetting.transform.FindChild("Sound").gameObject.GetComponent<UISprite>();
			changeSoundSpite();
			bmSound = goSetting.transform.FindChild("Sound").gameObject.GetComponent<BtnMng>();
			uisPush = goSetting.transform.FindChild("Push").gameObject.GetComponent<UISprite>();
			changePushSpite();
			bmPush = goSetting.transform.FindChild("Push").gameObject.GetComponent<BtnMng>();
			im.onOffTrophy(false);

			// The ad list scroll view loads its entries from the Ads/ads resource.
			goAdsScrollView = goSetting.transform.FindChild("AdsScrollView").gameObject;
			AdsScrollViewController adssvc = goAdsScrollView.GetComponent(typeof(AdsScrollViewController)) as AdsScrollViewController;
			adssvc.LoadJSONWithFile("Ads/ads");
		}
		else
		{
			if(goSetting == null)
			{
				yield break;
			}

			// Settings shrink over 0.2s, and after 0.3s the login-bonus scratch is offered before
			// the window is destroyed.
			iTween.ScaleTo(goSetting, iTween.Hash("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.2f));
			yield return new WaitForSeconds(0.3f);
			showLoginBonusScratch();
			controlOverlay(false);
			Destroy(goSetting);
			goSetting = null;
			Resources.UnloadUnusedAssets();
			// When the scratch popup is now showing, balloons, character checks and trophies stay
			// off.
			if(goLoginBonusScratch != null)
			{
				yield break;
			}
			setBalloonOK(true);
			apperBalloon();
			chnageActiveBalloon(true);
			if(goChara != null)
			{
				ccChara.isParaChk = true;
			}
			im.onOffTrophy(true);
		}
	}

	//----------------------------------
	//データ引き継ぎ
	//----------------------------------
	public IEnumerator controlDataInheritingMain(string[] strArg)
	{
		if(strArg[0] == "1")
		{
			// The screen won't open while it or the connecting screen is already up.
			if(goDataInheritingMain != null || goConnecting != null)
			{
				yield break;
			}
			setBalloonOK(false);
			chnageActiveBalloon(false);
			goDataInheritingMain = MyLibrary.MyMethod.setInstantiate("Common/DataInheritingMain");
			MyLibrary.MyMethod.setParrent(ref goDataInheritingMain, ref goPanel6, Vector3.one, Vector3.zero, "Under");
			goDataInheritingMain.name = "DataInheritingMain";
			// goSetting must be open here. It shrinks and after 0.5s is deactivated rather than
			// destroyed, so closing can reactivate it and grow it back to scale 1.
			iTween.ScaleTo(goSetting, iTween.Hash("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.2f));
			yield return new WaitForSeconds(0.5f);
			goSetting.SetActive(false);
		}
		else
		{
			iTween.ScaleTo(goDataInheritingMain, iTween.Hash("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.2f));
			goSetting.SetActive(true);
			iTween.ScaleTo(goSetting, iTween.Hash("x", 1, "y", 1, "easeType", "linear", "isLocal", true, "time", 0.2f));
			Destroy(goDataInheritingMain,0.5f);
			goDataInheritingMain = null;
			Resources.UnloadUnusedAssets();
			setBalloonOK(true);
			apperBalloon();
			chnageActiveBalloon(true);
		}
	}

	public IEnumerator simpleDataLoadMain()
	{
		// The expansion flag, item count and toll money are saved before loading so that positive
		// local values survive the loaded data.
		if(UserDataManager.Data.isExpansion())
		{
			iTempIsExpansion = 1;
		}
		else
		{
			iTempIsExpansion = 0;
		}
		iTempILifeRecNum = UserDataManager.Data.getUserData("iLifeRecNum");
		iTempTollMoney = UserDataManager.Data.getUserData("iTollMoney");
		yield return SyncExecMng.instance.simpleDataLoad();
		// osName is compared with the loaded OldOS value. Platforms other than the three named map
		// to Other.
		string osName = string.Empty;
		if(Application.platform == RuntimePlatform.Android)
		{
			osName = "Android";
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			osName = "iOS";
		}
		else if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			osName = "Windows";
		}
		else
		{
			osName = "Other";
		}

		// Runs only when the load succeeded. If the loaded OldOS is missing or differs from this
		// device, toll money, expansion and items are reset first. Local parameters are then
		// reinitialised and the saved positive values written back. For example, 3 local items and
		// 5 loaded from another OS give 0, then 3.
		if(SyncExecMng.instance.getSimpleLoad())
		{
			if(SyncExecMng.instance.getDataString("OldOS", string.Empty) != osName)
			{
				UserDataManager.Data.updateUserData("iTollMoney", "0");
				UserDataManager.Data.returnExpansion();
				UserDataManager.Data.updateUserData("iLifeRecNum", "0");
			}
			im.setInteriorParamData();
			UserDataManager.Data.setInitParam();
			UserDataManager.Data.setInitMiniGameParam();
			CharaDataManager.Data.changeCharaParam(UserDataManager.Data.getNowChara());
			if(iTempIsExpansion > 0)
			{
				UserDataManager.Data.setExpansion();
			}
			if(iTempILifeRecNum > 0)
			{
				UserDataManager.Data.updateUserData("iLifeRecNum", iTempILifeRecNum.ToString());
			}
			if(iTempTollMoney > 0)
			{
				UserDataManager.Data.updateUserData("iTollMoney", iTempTollMoney.ToString());
			}
		}
	}

	public void controlConnecting(string[] strArg)
	{
		// "1" shrinks the settings window when open and shows the connecting indicator. Any other
		// value destroys the indicator immediately.
		if(strArg[0] == "1")
		{
			if(goSetting != null)
			{
				iTween.ScaleTo(goSetting, iTween.Hash("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.2f));
			}
			goConnecting = MyLibrary.MyMethod.setInstantiate("Common/Connecting");
			MyLibrary.MyMethod.setParrent(ref goConnecting, ref goPanel6, Vector3.one, Vector3.zero, "Under");
		}
		else
		{
			Destroy(goConnecting);
			goConnecting = null;
			Resources.UnloadUnusedAssets();
		}
	}

	public IEnumerator goSync()
	{
		// Shows the connecting indicator and waits 1s, then waits for goAllSync to finish before
		// swapping the indicator for the finish dialog.
		controlConnecting(new string[]{"1"});
		yield return new WaitForSeconds(1f);
		yield return SyncExecMng.instance.StartCoroutine("goAllSync");
		controlConnecting(new string[]{"0"});
		goDataFinish = MyLibrary.MyMethod.setInstantiate("Common/DataFinish");
		MyLibrary.MyMethod.setParrent(ref goDataFinish, ref goPanel6, Vector3.one, Vector3.zero, "None");
	}

	private void closeDataFinish()
	{
		// goSetting must exist, because it is reactivated and grown back. The data-inheriting
		// screen is removed too.
		iTween.ScaleTo(goDataFinish, iTween.Hash("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.2f));
		goSetting.SetActive(true);
		iTween.ScaleTo(goSetting, iTween.Hash("x", 1, "y", 1, "easeType", "linear", "isLocal", true, "time", 0.2f));
		if(goDataInheritingMain != null)
		{
			Destroy(goDataInheritingMain);
			goDataInheritingMain = null;
		}
		Destroy(goDataFinish,0.5f);
		goDataFinish = null;
		Resources.UnloadUnusedAssets();
	}

	public void invokeSync()
	{
		// A pending goSync is cancelled and rescheduled fSyncWait seconds later, so repeated calls
		// leave only the latest schedule pending.
		if(IsInvoking("goSync"))
		{
			CancelInvoke("goSync");
		}
		Invoke("goSync", fSyncWait);
	}
	//----------------------------------
	//リモート処理
	//----------------------------------

	public void charaSync()
	{
		if(!SyncExecMng.instance.haveID())
		{
			return;
		}
		// Only the current character's parameters are sent, under charaParam_ plus its index.
		StartCoroutine(SyncExecMng.instance.goSync("charaParam_" + UserDataManager.Data.getNowChara(), CharaDataManager.Data.getCharaParamPrefs(UserDataManager.Data.getNowChara())));
	}

	public void userSync()
	{
		if(!SyncExecMng.instance.haveID())
		{
			return;
		}
		StartCoroutine(SyncExecMng.instance.goSync("userData", UserDataManager.Data.getUserDataPrefs()));
	}

	public void userAndCharaSync()
	{
		if(!SyncExecMng.instance.haveID())
		{
			return;
		}

		// Both entries are staged with saveData and the version is bumped once, so one sync run
		// carries both.
		SyncExecMng.instance.saveData("userData", UserDataManager.Data.getUserDataPrefs());
		SyncExecMng.instance.saveData("charaParam_" + UserDataManager.Data.getNowChara(), CharaDataManager.Data.getCharaParamPrefs(UserDataManager.Data.getNowChara()));
		SyncExecMng.instance.addVersion();
		SyncExecMng.instance.StartCoroutine("sync");
	}

	public void userAndGachaSync()
	{
		if(!SyncExecMng.instance.haveID())
		{
			return;
		}

		SyncExecMng.instance.saveData("userData", UserDataManager.Data.getUserDataPrefs());
		// The owned-interior string is staged with user data for the gacha result.
		SyncExecMng.instance.saveData("sinteriorParamHave", im.getInteriorParamHaveString());
		SyncExecMng.instance.addVersion();
		SyncExecMng.instance.StartCoroutine("sync");
	}

	public void syncEvent()
	{
		if(SyncExecMng.instance.haveID())
		{
			SyncExecMng.instance.saveData("userData", UserDataManager.Data.getUserDataPrefs());
			SyncExecMng.instance.saveData("charaParam_" + UserDataManager.Data.getNowChara(), CharaDataManager.Data.getCharaParamPrefs(UserDataManager.Data.getNowChara()));
			// Event display data from PlayerPrefs is sent alongside the user and character data.
			SyncExecMng.instance.saveData("EventShowData", PlayerPrefs.GetString("EventShowData"));
			SyncExecMng.instance.saveData("EventShow", PlayerPrefs.GetString("EventShow"));
			SyncExecMng.instance.addVersion();
			SyncExecMng.instance.StartCoroutine("sync");
		}
	}

	//----------------------------------
	//------お姉さん-------------
	//----------------------------------

	public IEnumerator controlLadyMain(string[] strArg)
	{
		if(strArg[0] == "1")
		{
			// The lady screen won't open while food is being given.
			if(bGivingFood)
			{
				yield break;
			}

			// Halfway into the 1s white fade, the text handler, BGM and lady prefab are swapped
			// in. initSet is invoked 0.1s later, after setParrent has placed the prefab.
			startFadeInOutWhite(1f);
			yield return new WaitForSeconds(0.5f);
			TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalk";
			AudioController.Stop(im.getBgSoundName());
			AudioController.PlayMusic("BGM_ham_sister", 1.0f, 0.0f, 0.0f);
			goLadyMain = MyLibrary.MyMethod.setInstantiate(strCommonResPath + "LadyMain");
			goLadyMain.name = "LadyMain";
			goLadyMain.GetComponent<LadyTalkManager>().Invoke("initSet",0.1f);
			MyLibrary.MyMethod.setParrent(ref goLadyMain, ref goPanel5, Vector3.one, Vector3.zero, "None");
			cultivateSceneOnOff(false);
		}
		else
		{
			//結果画面で部屋の名前が変わっているかもしれないのでここで変更
			uilRoom1Name.text = CharaDataManager.Data.getCharaParam(1)["Name"];
			// Room 2's name is refreshed only when the expansion is owned.
			if(UserDataManager.Data.isExpansion())
			{
				uilRoom2Name.text = CharaDataManager.Data.getCharaParam(2)["Name"];
			}
			Destroy(goLadyMain);
			goLadyMain = null;
			Resources.UnloadUnusedAssets();
			cultivateSceneOnOff(true);
			showLoginBonusScratch();
		}
	}
	//----------------------------------
	//設定
	//----------------------------------
	public void getRunningWheelCoin()
	{
		ccChara.getCoin();
	}

	private void changeSoundSpite()
	{
		// An iAudio value of 1 shows the sound1 sprite, and any other value shows sound2.
		if(UserDataManager.Data.getUserData("iAudio") == 1)
		{
			uisSound.spriteName = "button_sound1";
		}
		else
		{
			uisSound.spriteName = "button_sound2";
		}
	}

	private void changeSound()
	{
		// Toggles iAudio between 1 and 0. Switching to 0 stops all audio and switching to 1
		// restarts the room BGM, after which the button is redrawn.
		if(UserDataManager.Data.getUserData("iAudio") == 1)
		{
			UserDataManager.Data.updateUserData("iAudio", "0");
			AudioController.StopAll();
		}
		else
		{
			UserDataManager.Data.updateUserData("iAudio", "1");
			AudioController.PlayMusic(im.getBgSoundName(), 1.0f, 0.0f, 0.0f);
		}
		changeSoundSpite();
	}

	//----------------------------------
	//プッシュ通知
	//----------------------------------
	private void changePushSpite()
	{
		// Push uses the same two sprites as the sound button.
		if(UserDataManager.Data.getUserData("iPush") == 1)
		{
			uisPush.spriteName = "button_sound1";
		}
		else
		{
			uisPush.spriteName = "button_sound2";
		}
	}

	private void changePush()
	{
		// Turning push off also cancels local notifications for 1 and 2. Turning it on schedules
		// nothing here.
		if(UserDataManager.Data.getUserData("iPush") == 1)
		{
			UserDataManager.Data.updateUserData("iPush", "0");
			cancelCharaLocalPush(1);
			cancelCharaLocalPush(2);
		}
		else
		{
			UserDataManager.Data.updateUserData("iPush", "1");
		}
		changePushSpite();
	}

	//----------------------------------
	//個人情報
	//----------------------------------
	public IEnumerator confirmMail(string[] strArg)
	{
		if(strArg[0] == "1")
		{
			// A second open is ignored while the screen exists. The settings window is destroyed
			// outright, not hidden, and the overlay stays until close.
			if(goPrivacyPolicy == null)
			{
				setBalloonOK(false);
				chnageActiveBalloon(false);
				if(goChara != null)
				{
					ccChara.isParaChk = false;
				}
				Destroy(goSetting);
				goSetting = null;
				goPrivacyPolicy = MyLibrary.MyMethod.setInstantiate(strCommonResPath + "PrivacyPolicy");
				MyLibrary.MyMethod.setParrent(ref goPrivacyPolicy, ref goPanel6, Vector3.one, Vector3.zero, "None");

				im.onOffTrophy(false);
			}
		}
		else
		{
			if(goPrivacyPolicy == null)
			{
				yield break;
			}
			// Only the Window child shrinks, and the whole prefab is destroyed after 0.3s.
			iTween.ScaleTo(goPrivacyPolicy.transform.FindChild("Window").gameObject, iTween.Hash("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.2f));
			yield return new WaitForSeconds(0.3f);
			Destroy(goPrivacyPolicy);
			goPrivacyPolicy = null;
			Resources.UnloadUnusedAssets();
			controlOverlay(false);
		}
	}

	private void upMailer()
	{
		// Closes the privacy screen, then opens a mail composer with a URL-escaped subject and a
		// body holding the app version and platform.
		StartCoroutine(confirmMail(new string[]{"0"}));
		string strSubject = Uri.EscapeDataString("「ハムスターストーリー」お問い合わせ");
		Application.OpenURL("mailto:support@mailhost.example" + "?subject=" + strSubject + "&" + "body=" + "アプリのバージョン::" +  Application.version + "  " + "OS::" + Application.platform);
	}
}
