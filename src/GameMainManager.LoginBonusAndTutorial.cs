/*
 * Runs the daily login-bonus scratch card and the first-run tutorial for the game screen.
 * setLoginBonusRate loads bonus rows from an asset-bundle CSV into a weight table and an image
 * pool. chooseScratch rolls a winning row for the tapped card, grants its seal and coin rewards,
 * and animates the covers. It then fills the other cards from the pool via setLoginBonusScratch
 * and hands off to getLoginBonus, with delLoginBonus removing the popup later. The tutorial is a
 * step counter: startTutorial restores the saved step, setTextIndex maps it to a text index, and
 * each nextTutorial call saves, advances and applies one step, ending at step 14, which seeds
 * character timers and calls showLoginBonusScratch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GameMainManager : GameMainPropertyManager {
	/// <summary>
	/// ログインボーナスの確率をセットする
	/// </summary>
	void setLoginBonusRate() {
		// The weight table and image pool are built only once per bonus round; chooseScratch
		// clears bSetRate so the next round reloads them.
		if(bSetRate) {
			return;
		} else {
			dctLoginBonus = abd.getABAssetDict<TextAsset>("loginbonus");
		}
		loginBonusCSV = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dctLoginBonus["loginBonus"], false);
		// The loop stops one short of GetLength(0), so the last parsed row is never read. Only
		// rows with a non-empty column 3 join the draw, keyed by row index, with column 3 as the
		// weight and column 4 as the sprite name.
		for(int i = 0; i < loginBonusCSV.GetLength(0) - 1; i++) {
			if(loginBonusCSV[i, 3].Length > 0) {
				iLoginBonusRate.Add(i, int.Parse(loginBonusCSV[i, 3]));
				loginBonusImgList.Add(loginBonusCSV[i, 4]);
			}
		}
		bSetRate = true;
	}

	/// <summary>
	/// おみくじボーナスをセットする
	/// </summary>
	void setLoginBonusScratch() { 
		LineName = string.Empty;
		// Fills every card except the tapped one (iObjNo) with a sprite drawn at random from the
		// remaining pool; removing each pick keeps two cards from sharing an image.
		for(int i = 0; i < iBonusNum; i++) {
			if(i == iObjNo) {
				continue;
			} else {
				// Random.Range with int arguments excludes the upper bound, so selectNum indexes
				// the current, shrinking list.
				int selectNum = UnityEngine.Random.Range(0, loginBonusImgList.Count);
				if(i <= 2) {
					LineName = "Line1";
				} else {
					LineName = "Line2";
				}
				goScratch[i].transform.FindChild("Image").gameObject.GetComponent<UISprite>().spriteName = loginBonusImgList[selectNum];
				goScratch[i].transform.FindChild("Image").gameObject.GetComponent<UISprite>().MakePixelPerfect();
				loginBonusImgList.RemoveAt(selectNum);
			}
		}
	}

	/// <summary>
	/// スクラッチが選択された場合の処理
	/// </summary>
	/// <param name="strParam"></param>
	public IEnumerator chooseScratch(string[] strParam) {
		// Any tap after the first exits at once. The flag is set below before the first yield, and
		// a coroutine runs synchronously up to its first yield, so no second tap can get in
		// between.
		if(bExecScratch) {
			yield break;
		}
		//押したスクラッチのインスタンス番号を保管しておく
		iObjNo = int.Parse(strParam[0]);
		// Picks one key of iLoginBonusRate, that is a CSV row index. The prize is fixed here,
		// before any animation, and iScratchNo is read again later by getLoginBonus.
		iScratchNo = ProbabilityCalclator.DetermineFromDict<int>(iLoginBonusRate);
		//当たり判定のスプライトを設定
		goScratch[iObjNo].transform.FindChild("Image").gameObject.GetComponent<UISprite>().spriteName = loginBonusCSV[iScratchNo, 4];
		goScratch[iObjNo].transform.FindChild("Image").gameObject.GetComponent<UISprite>().MakePixelPerfect();
		// The winning row's image is removed by value, so it cannot appear on another card.
		loginBonusImgList.Remove(loginBonusCSV[iScratchNo, 4]);

		// Stores the date as year padded to four digits followed by month and day padded to two,
		// an eight-digit string.
		UserDataManager.Data.updateUserData("iLoginDate", gcNT.Date.Year.ToString("0000") + gcNT.Date.Month.ToString("00") + gcNT.Date.Day.ToString("00")); 
		UserDataManager.Data.updateUserData("iLoginDayCnt", 1);
		//ログインボーナス関連初期化
		bSetRate = false;
		// A fresh dictionary is needed because setLoginBonusRate fills it with Add, which throws
		// on a row index that is already a key.
		iLoginBonusRate = new Dictionary<int, int>();

		//シールはオーバーフローしないように０にしたら何もしない
		if(loginBonusCSV[iScratchNo, 1] != "0" && iSealMax > UserDataManager.Data.getUserData("iSeal")) {
			// Column 1 is compared as text, so only the exact string "0" means no seal; a seal is
			// added only while iSeal is below iSealMax.
			UserDataManager.Data.updateUserData("iSeal", 1);
		}
		// Column 2 holds the coin amount, parsed as int; "0" skips both the grant and the coin
		// label refresh.
		if(loginBonusCSV[iScratchNo, 2] != "0") {
			UserDataManager.Data.updateUserData("iMoney", int.Parse(loginBonusCSV[iScratchNo, 2]));
			updateCoinText();
		}
		AudioController.Play("SE_scrape");
		//ここから演出
		bExecScratch = true;
		// Three covers crossfade in turn, each over fChangeTime: Cover1 out and Cover2 in, then
		// the prize image appears as Cover2 gives way to Cover3, then Cover3 fades. Each wait
		// matches its tween so the steps don't overlap.
		TweenAlpha.Begin(goScratch[iObjNo].transform.FindChild("Cover1").gameObject, fChangeTime, 0.0f);
		TweenAlpha.Begin(goScratch[iObjNo].transform.FindChild("Cover2").gameObject, fChangeTime, 1.0f);
		yield return new WaitForSeconds(fChangeTime);
		goScratch[iObjNo].transform.FindChild("Image").gameObject.SetActive(true);
		TweenAlpha.Begin(goScratch[iObjNo].transform.FindChild("Cover2").gameObject, fChangeTime, 0.0f);
		TweenAlpha.Begin(goScratch[iObjNo].transform.FindChild("Cover3").gameObject, fChangeTime, 1.0f);
		yield return new WaitForSeconds(fChangeTime);
		//同じ演出を残りも行う
		TweenAlpha.Begin(goScratch[iObjNo].transform.FindChild("Cover3").gameObject, fChangeTime, 0.0f);
		yield return new WaitForSeconds(fChangeTime * 2);
		// Runs only after the winning image was removed from the pool, so the other cards show the
		// remaining images.
		setLoginBonusScratch();
		LineName = string.Empty;
		// Fades every card's Cover1 and shows its image, including the tapped card, whose covers
		// are already gone.
		for(int i = 0; i < iBonusNum; i++) {
			if(i <= 2) {
				LineName = "Line1";
			} else {
				LineName = "Line2";
			}
			TweenAlpha.Begin(goScratch[i].transform.FindChild("Cover1").gameObject, fChangeTime, 0.0f);
			goScratch[i].transform.FindChild("Image").gameObject.SetActive(true);
		}
		yield return new WaitForSeconds(fChangeTime * 2);
		// The whole scratch panel fades over 0.5 s and is destroyed at 0.7 s, so the fade finishes
		// first; the field is cleared at once so nothing else uses the object.
		TweenAlpha.Begin(goLoginBonusScratch, 0.5f, 0);
		Destroy(goLoginBonusScratch, 0.7f);
		goLoginBonusScratch = null;
		//ここから報酬一覧の演出
		Invoke("getLoginBonus", 0.4f);
	}

	/// <summary>
	/// スクラッチによって獲得したボーナスを表示する演出
	/// </summary>
	void getLoginBonus() {
		// Shows the row won in chooseScratch, so it depends on iScratchNo and loginBonusCSV still
		// holding that roll when invoked 0.4 s later.
		goLoginBonus = MyLibrary.MyMethod.setInstantiate("Common/LoginBonus");
		MyLibrary.MyMethod.setParrent(ref goLoginBonus, ref goPanel6, Vector3.one, Vector3.zero, "Under");
		goLoginBonus.transform.FindChild("Image").gameObject.GetComponent<UISprite>().spriteName = loginBonusCSV[iScratchNo, 4];
		goLoginBonus.transform.FindChild("Image").gameObject.GetComponent<UISprite>().MakePixelPerfect();
		AudioController.Play("SE_item");
	}

	/// <summary>
	/// 表示しているログインボーナスを削除する
	/// </summary>
	void delLoginBonus() {
		// Shrinks the popup to zero over 0.2 s and destroys it at 0.5 s, after the tween ends.
		iTween.ScaleTo(goLoginBonus, iTween.Hash("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.2f));
		Destroy(goLoginBonus, 0.5f);
		goLoginBonus = null;
		// If im reports the bonus item as held, iInitNum grows by one, which lowers the count used
		// in the test below.
		if(im.chkInteriorHaving(im.iMultipleNo, im.iBonusItem1.ToString())) {
			im.iInitNum++;
		}
		// The gacha prompt appears only when seals are at or above iSealMax and the held
		// interiors, less iInitNum, are fewer than the entries in text array iGachaTextNo;
		// otherwise the balloon timer starts and the balloon is shown.
		if(UserDataManager.Data.getUserData("iSeal") >= iSealMax && im.getHaveInteriotNum() - im.iInitNum < TextChange.Instance.getTextArrLength(iGachaTextNo, 0)) {
			changeCommonText("シールがいっぱいになりました。\r\nガチャをひきに行きましょう！", false);
			changeCommentTextFunc("goToGacha", MyLibrary.MyDataType.EnumBtnTarget.Manager, string.Empty);
		} else {
			StartCoroutine("countBalloonTime");
			chnageActiveBalloon(true);
		}
	}

	/// <summary>
	/// 今のチュートリアルの番号を返す
	/// </summary>
	/// <returns></returns>
	public int getTutorialStep() {
		return iTutorialStep;
	}

	/// <summary>
	/// チュートリアルを開始する
	/// </summary>
	void startTutorial() {
		// The panel and its labels are set up before the saved step is read, so this first
		// setTutorialText uses whatever iTextIndex holds at that moment.
		goTutorialPanel = MyLibrary.MyMethod.setInstantiate("Common/TutorialPanel");
		MyLibrary.MyMethod.setParrent(ref goTutorialPanel, ref goPanel5, Vector3.one, goTutorialPanel.transform.localPosition, "Under");
		uilTutorialTitle = goTutorialPanel.transform.FindChild("Title/Text").gameObject.GetComponent<UILabel>();
		uilTutorialDescription = goTutorialPanel.transform.FindChild("Description/Text").gameObject.GetComponent<UILabel>();
		setTutorialText();
		iTutorialStep = UserDataManager.Data.getUserData("iTutorialStep");
		// Step 0 or 1 is a fresh start: user parameters are reset, the text index comes from
		// TextChange, and the panel stays visible. Any later step resumes: the step is mapped to
		// its text index, a hidden finger is made, and nextTutorial advances into the following
		// step.
		if(iTutorialStep <= 1) {
			UserDataManager.Data.setInitParam();
			TextChange.Instance.setTextIndex();
			iTextIndex = TextChange.Instance.getTextIndex();
		} else {
			setTextIndex();
			goTutorialFinger = MyLibrary.MyMethod.setInstantiate("Common/Finger");
			MyLibrary.MyMethod.setParrent(ref goTutorialFinger, ref goPanel5, Vector3.one, Vector3.zero, "Under");
			goTutorialFinger.SetActive(false);
			goTutorialPanel.SetActive(false);
			nextTutorial();
		}
	}

	/// <summary>
	/// チュートリアルのタイトルと詳細をセットする
	/// </summary>
	void setTutorialText() {
		uilTutorialTitle.text = getTextContent((int)MyLibrary.MyDataType.EnumTutorial.Title);
		uilTutorialDescription.text = getTextContent((int)MyLibrary.MyDataType.EnumTutorial.Description);
	}

	/// <summary>
	/// テキストを取得する
	/// </summary>
	/// <param name="iRow">チュートリアルのタイトルを取得するなら０、詳細を取得するなら１</param>
	/// <returns>チュートリアルに使うテキスト</returns>
	string getTextContent(int iRow) {
		return TextChange.Instance.getTextDetail(iTutorialTextIndex, iTextIndex, iRow);
	}
	/// <summary>
	/// 指の表示をON・OFFする
	/// </summary>
	/// <param name="OnOff"></param>
	public void changeTutorialFinger(bool OnOff) {
		goTutorialFinger.SetActive(OnOff);
	}

	/// <summary>
	/// 今回使用するテキストの番号を取得する
	/// </summary>
	void setTextIndex() {
		// The stored step is the one last left, because nextTutorial saves before it increments,
		// so each value here is the index that nextTutorial's iTextIndex++ steps from. Example:
		// saved 6 maps to 3, nextTutorial enters step 7 and raises it to 4, the value 7 maps to.
		// Steps outside 1 to 14 leave iTextIndex unchanged.
		switch(iTutorialStep) {
			case 1:
			case 2:
			case 3:
				iTextIndex = 1;
				break;
			case 4:
			case 5:
				iTextIndex = 2;
				break;
			case 6:
				iTextIndex = 3;
				break;
			case 7:
			case 8:
				iTextIndex = 4;
				break;
			case 9:
				iTextIndex = 5;
				break;
			case 10:
				iTextIndex = 6;
				break;
			case 11:
				iTextIndex = 7;
				break;
			case 12:
				iTextIndex = 8;
				break;
			case 13:
			case 14:
				iTextIndex = 9;
				break;
		}
	}

	/// <summary>
	/// チュートリアル文章の変更、指の移動を行う
	/// </summary>
	public void nextTutorial() {
		// Saves the step before incrementing, so storage lags one behind the step now shown, and a
		// restart resumes by re-entering that step.
		UserDataManager.Data.updateUserData("iTutorialStep", iTutorialStep.ToString());
		iTutorialStep++;
		switch(iTutorialStep) {
			case 1:
				UserDataManager.Data.setNowChara((int)MyLibrary.MyDataType.EnumCharaType.Greepa);
				goTutorialPanel.SetActive(false);
				callFinger(true, goPanel6, new Vector3(-255, -155, 0));
				break;
			case 2:
				callFinger(true, goPanel6, new Vector3(-255, -300, 0));
				break;
			// Text steps clear any heart bubble, hide the finger, advance to the next text and
			// show the panel.
			case 3:
			case 4:
			case 6:
			case 7:
			case 9:
			case 10:
			case 12:
			case 13:
				delFukidashiHeart();
				goTutorialFinger.SetActive(false);
				iTextIndex++;
				setTutorialText();
				goTutorialPanel.SetActive(true);
				break;
			case 5:
				goTutorialPanel.SetActive(false);
				// Points the finger 190 units above the character and switches the character to
				// the stand sprite.
				callFinger(true, goChara, new Vector3(0, 190, 0));
				ccChara.changeSpriteAndPrefix("stand", (int)CharaDataManager.CHARACTER.TORIKO);
				ccChara.allDelete(false);
				break;
			case 8:
				ccChara.changeSpriteAndPrefix("stand", (int)CharaDataManager.CHARACTER.TORIKO);
				goTutorialPanel.SetActive(false);
				ccChara.allDelete(false);
				// Makes sure there is an object to point at: sets the current character's iShit
				// value to 1 if it is 0, and spawns one if slot 0 is empty or destroyed, since a
				// destroyed Unity object tests false.
				if(UserDataManager.Data.getUserData("iShit" + UserDataManager.Data.getNowChara()) == 0) {
					UserDataManager.Data.updateUserData("iShit" + UserDataManager.Data.getNowChara(), "1");
					im.setShit();
				}
				if(!im.goShit[0]) {
					im.setShit();
				}
				callFinger(true, im.goShit[0], new Vector3(0, 95, 0));
				break;
			case 11:
				StartCoroutine("setLifeImage");
				// Moves the life background and event button under goPanel6 for this step;
				// switching each off and on after the move reruns its disable and enable handling
				// under the new parent. Step 14 moves them back to goHeaderBtns.
				goLifeBg.transform.parent = goPanel6.transform;
				goEventBtn.transform.parent = goPanel6.transform;
				goLifeBg.SetActive(false);
				goLifeBg.SetActive(true);
				goEventBtn.SetActive(false);
				goEventBtn.SetActive(true);
				iTextIndex++;
				setTutorialText();
				goTutorialPanel.SetActive(true);
				break;
			case 14:
				goLifeBg.transform.parent = goHeaderBtns.transform;
				goLifeBg.SetActive(false);
				goLifeBg.SetActive(true);
				goEventBtn.transform.parent = goHeaderBtns.transform;
				goEventBtn.SetActive(false);
				goEventBtn.SetActive(true);
				// Destroys and nulls the tutorial objects, then Resources.UnloadUnusedAssets frees
				// what they used.
				Destroy(goTutorialFinger);
				goTutorialFinger = null;
				Destroy(goTutorialPanel);
				goTutorialPanel = null;
				Resources.UnloadUnusedAssets();
				//ここからはチュートリアル以外でも必要な情報
				CharaDataManager.Data.updateCharaParam((int)MyLibrary.MyDataType.EnumCharaType.Greepa, "start", gcNT.Date.ToBinary().ToString()); //現在時刻を保存して保存した瞬間から変化したように見せる。
				// The other timers for the same character get the same ToBinary timestamp, so each
				// one measures from this moment; only evol takes its value from em.getEvolTime.
				CharaDataManager.Data.updateCharaParam((int)MyLibrary.MyDataType.EnumCharaType.Greepa, MyLibrary.MyDataType.EnumBornTimeParam.maDec.ToString(), gcNT.Date.ToBinary().ToString());
				CharaDataManager.Data.updateCharaParam((int)MyLibrary.MyDataType.EnumCharaType.Greepa, MyLibrary.MyDataType.EnumBornTimeParam.moDec.ToString(), gcNT.Date.ToBinary().ToString());
				CharaDataManager.Data.updateCharaParam((int)MyLibrary.MyDataType.EnumCharaType.Greepa, MyLibrary.MyDataType.EnumBornTimeParam.PlayTime.ToString(), gcNT.Date.ToBinary().ToString());
				CharaDataManager.Data.updateCharaParam((int)MyLibrary.MyDataType.EnumCharaType.Greepa, MyLibrary.MyDataType.EnumBornTimeParam.ShitStressTime.ToString(), gcNT.Date.ToBinary().ToString());
				CharaDataManager.Data.updateCharaParam((int)MyLibrary.MyDataType.EnumCharaType.Greepa, MyLibrary.MyDataType.EnumBornTimeParam.ManpukuZero.ToString(), gcNT.Date.ToBinary().ToString());
				CharaDataManager.Data.updateCharaParam((int)MyLibrary.MyDataType.EnumCharaType.Greepa, MyLibrary.MyDataType.EnumBornTimeParam.MoodZero.ToString(), gcNT.Date.ToBinary().ToString());
				CharaDataManager.Data.updateCharaParam((int)MyLibrary.MyDataType.EnumCharaType.Greepa, "evol", em.getEvolTime().ToString());
				pm.evoPush((int)MyLibrary.MyDataType.EnumCharaType.Greepa);
				pm.manpukuZeroPush((int)MyLibrary.MyDataType.EnumCharaType.Greepa);
				pm.babyTimeDeadPush((int)MyLibrary.MyDataType.EnumCharaType.Greepa);

				im.goInterior[(int)MyLibrary.MyDataType.EnumInterior.AMS].SetActive(true);
				im.goInterior[(int)MyLibrary.MyDataType.EnumInterior.BeamItem1].SetActive(true);
				//チュートリアルは終わったのでデータを反映・保存。ログインボーナス演出もここで行う。
				UserDataManager.Data.setUserDataMulti(new string[]{"iTutorialEnd", "iTutorialStep", "nextShit1"}, new string[] { "1", iTutorialStep.ToString(), gcNT.Date.ToBinary().ToString() });
				showLoginBonusScratch();
				ccChara.setMoveRate();
				ccChara.isHappy = false;
				ccChara.startMove();
				// Grants 100 coins, then refreshes the label.
				UserDataManager.Data.updateUserData("iMoney", 100);
				updateCoinText();
				break;
		}
	}

	/// <summary>
	/// 指を表示する演出
	/// </summary>
	public void callFinger(bool bMove, GameObject goParent, Vector3 pos) {
		// Reuses an existing finger; iTween.Stop halts the old ping-pong so it stops driving the
		// finger before it is reparented and placed at pos.
		if(!goTutorialFinger) {
			goTutorialFinger = MyLibrary.MyMethod.setInstantiate("Common/Finger");
		} else {
			iTween.Stop(goTutorialFinger);
			goTutorialFinger.SetActive(true);
		}
		MyLibrary.MyMethod.setParrent(ref goTutorialFinger, ref goParent, Vector3.one, pos, "Under");
		if(bMove) {
			// With bMove the finger bobs 10 units down and back every 0.5 s; placed at y -155, it
			// moves between -155 and -165.
			iTween.MoveTo(goTutorialFinger, iTween.Hash("y", goTutorialFinger.transform.localPosition.y - 10, "easeType", "linear", "isLocal", true, "time", 0.5f, "loopType", iTween.LoopType.pingPong));
		}
	}
}
