/*
 * Drives the main screen's character and header UI: heart gauges, life stock icons, the coin
 * label, the loading screen, the dim overlay and the status and name-edit panels. Panels are
 * prefabs created with setInstantiate and parented with setParrent, and are tracked in shared
 * GameObject fields. Each close path destroys the panel and sets its field back to null, and the
 * open paths check that field, so a null field means the panel can be shown again. The heart and
 * gauge values are read from CharaDataManager and UserDataManager and divided by the matching
 * maximum to get a 0-1 fill. The fill animations are coroutines that add a fixed step to the fill
 * every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using MyLibrary;
using MyLibrary_CSVLoad;
using UnityEngine.SceneManagement;

public partial class GameMainManager : GameMainPropertyManager {
	//ショップ選択画面から画面遷移
	private void goToGacha(){
		// Clears every popup that can sit over the shop screen before the gacha opens. Each panel
		// field is nulled after Destroy so that later open calls, which test these fields, see the
		// panel as closed.
		destroyCommonText ();		//テキスト削除
		StartCoroutine( controlGachaMain(new string[]{"1"}) );
		if (goShopMain) {
			Destroy (goShopMain);
			goShopMain = null;
		}
		if (goAlbumMain) {
			Destroy (goAlbumMain);
			goAlbumMain = null;
		}
		if (goRecord) {
			Destroy (goRecord);
			goRecord = null;
		}
		if (goLadyMain) {
			Destroy (goLadyMain);
			goLadyMain = null;
		}
		if (goCharaStatus) {
			Destroy (goCharaStatus);
			goCharaStatus = null;
		}
		if (goEventRecord) {
			Destroy (goEventRecord);
			goEventRecord = null;
		}
		if (goItemGet) {
			Destroy (goItemGet);
			goItemGet = null;
		}
		if (goMoviePopUp) {
			Destroy (goMoviePopUp);
			goMoviePopUp = null;
		}
		if (goShopPromo) {
			Destroy (goShopPromo);
			goShopPromo = null;
		}
		if (goSNSConfirm) {
			Destroy (goSNSConfirm);
			goSNSConfirm = null;
		}
		if (goMovieBalloon) {
			// The movie balloon stays alive; its collider is only turned back on.
			onOffMovieBalloonCollider (true);
		}
		if (goLifeLack) {
			closeLifeLack ();
		}
		if (goItemPopUp) {
			// While the item popup is open the life display is moved out of the header. It is put
			// back under goHeaderBtns with its anchor and item count re-enabled before the popup
			// is destroyed, so it is not destroyed along with it.
			if (goLifeBg && goHeaderBtns) {
				goLifeBg.transform.parent = goHeaderBtns.transform;
				goLifeBg.GetComponent<UIAnchor> ().enabled = true;
				goLifeBg.transform.FindChild ("ItemNum").gameObject.SetActive (true);
			}
			Destroy (goItemPopUp);
			goItemPopUp = null;
		}
		controlOverlay (false);
		if (goBook) {
			BM.controlBookDetail(new string[]{ "0" });
		}

        // Runs after all the Destroy calls so that textures used only by the removed panels can be
        // freed.
        Resources.UnloadUnusedAssets(); //ItemGetとかくわしくアラームで使った画像データアンロード
    }
	#region チュートリアルフラグ
	//現在のフラグ数を取得（ローカル）
	public bool getTutorialEnd(){
		//まだ読み込めて無かったら
		if (UserDataManager.Data.UserDataArr == null) {
			// Treated as not finished while user data has not been loaded yet, so tutorial-gated
			// callers such as controlStatus stay blocked until the data arrives.
			isTutorialEnd = false;
			return false;
		}
		// Only the exact string "1" counts as finished. The result is also cached in isTutorialEnd
		// as a side effect.
		if (UserDataManager.Data.UserDataArr ["iTutorialEnd"] == "1") {
			isTutorialEnd = true;
		} else {
			isTutorialEnd = false;
		}

		return isTutorialEnd;
	}
	#endregion チュートリアルフラグ
	//最終ログイン日を取得
	public DateTime getLastLoginTime() {
		return lastLoginTime;
	}
	//ロード画面
	public void ctrlAssetLoading (bool OnOff) {
		if (OnOff) {
			// Shown on goPanel6, the same panel the overlay and status screens use.
			goAssetLoading = MyLibrary.MyMethod.setInstantiate ("Common/AssetLoading");
			MyLibrary.MyMethod.setParrent (ref goAssetLoading, ref goPanel6, Vector3.one, Vector3.zero, "Under");
			goAssetLoading.name = "AssetLoading";
			//テキスト抽選
			TextAsset ta;
			// The loading tips are parsed from the "loading" CSV only on the first call and kept
			// in loadingText for later calls.
			if (loadingText.GetLength (0) == 0) {
				ta = Resources.Load ("loading") as TextAsset;
				loadingText = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad (ta, false);
			}
			int temp = UnityEngine.Random.Range (0, loadingText.GetLength (0) - 1);
			// Column 0 of a random row becomes the balloon text, with '@' passed to
			// _TextReplacement.
			goAssetLoading.transform.FindChild ("Fukidashi/Mng").gameObject.GetComponent<UILabel> ().text = MyCSVLoad._TextReplacement (loadingText [temp, 0], '@');
			ta = null;
		} else {
			if (goAssetLoading) {
				// Fades over 0.6s and destroys after 0.7s, so the fade can finish before the
				// object is removed. The field is cleared at once, so a new show call during the
				// fade creates a fresh screen.
				TweenAlpha.Begin (goAssetLoading, 0.6f, 0f);
				Destroy (goAssetLoading, 0.7f);
				goAssetLoading = null;
                Resources.UnloadUnusedAssets(); //残ってる可能性があるのでここでアンロードする

                //ロード画面終了後少し待ってから表紙画像表示
                StartCoroutine("showTitle", 0.2f);
			}
		}
	}

	#region マンプク
	/// <summary>
	/// Animates a heart sprite up to the stored fullness ratio, iManpuku / iMaxManpuku. It starts
	/// at fStartNum after an optional delay and adds 0.05 per frame. For example, 30 out of 100
	/// from 0 takes about six frames. A stored value of 0 sets the fill to 0 at once with no delay.
	/// </summary>
	public IEnumerator fillManpukuHeart(UISprite uisTarget, float fStartNum, float fWait = 0f) {
		if (CharaDataManager.Data.getCharaData("iManpuku") == 0) {
			uisTarget.fillAmount = 0f;
			yield break;
		}
		if (fWait > 0f) {
			yield return new WaitForSeconds (fWait);
		}
		uisTarget.fillAmount = fStartNum;
		// The target is read again from CharaDataManager on every frame, so a change in the stored
		// value while the animation runs moves the stopping point.
		while (uisTarget.fillAmount < (float)CharaDataManager.Data.getCharaData("iManpuku") / (float)iMaxManpuku) {
			uisTarget.fillAmount += 0.05f;
			yield return 0;
		}
	}
	/// <summary>
	/// Sets the header fullness heart without animation.
	/// </summary>
	public void setManpukuHeart() {
		//原状復帰パッチ
		int iMan = CharaDataManager.Data.getCharaData ("iManpuku");
		// A stored value above the maximum is clamped and written back to the current character,
		// so the gauge never shows more than full. For example, 120 with a maximum of 100 is saved
		// as 100.
		if (iMan > iMaxManpuku) {
			iMan = iMaxManpuku;
			CharaDataManager.Data.updateCharaParamAny (UserDataManager.Data.getNowChara (), "iManpuku", iMan);
		}
		uisManpukuHearts.fillAmount = (float)iMan / (float)iMaxManpuku;
	}
	#endregion マンプク

	#region ごきげん
	/// <summary>
	/// Works like fillManpukuHeart but for iMood against iMaxMood.
	/// </summary>
	public IEnumerator fillMoodHeart(UISprite uisTarget, float fStartNum, float fWait = 0f) {
		if (CharaDataManager.Data.getCharaData("iMood") == 0) {
			uisTarget.fillAmount = 0f;
			yield break; 
		}
		if (fWait > 0f) {
			yield return new WaitForSeconds (fWait);
		}
		uisTarget.fillAmount = fStartNum;
		while (uisTarget.fillAmount < (float)CharaDataManager.Data.getCharaData("iMood") / (float)iMaxMood) {
			uisTarget.fillAmount += 0.05f;
			yield return 0;
		}
	}


    /// <summary>
    /// Animates the heart balloon above the character to iToNum / iMaxNum, with the values passed
    /// in rather than read from saved data. The step is 0.01 per frame, so a fill from 0 to 0.5
    /// takes about 50 frames. The balloon is created under goChara on first use and reused while it
    /// exists.
    /// </summary>
    public IEnumerator fillFukidashiHeart(int iToNum, int iMaxNum, float fStartNum, float fWait = 0f, bool bMngChange = false) {
		//ハート吹き出しなければ生成
		if (!goHeartFukidashi) {
			goHeartFukidashi = MyLibrary.MyMethod.setInstantiate ("Chara/HeartFukidashi");
			MyLibrary.MyMethod.setParrent (ref goHeartFukidashi, ref goChara, Vector3.one, new Vector3(-85,180,0), "Under");
			// The inner Heart2 sprite is cached only when the balloon is created, so it stays tied
			// to the current balloon until delFukidashiHeart clears it.
			uisHeartFukidashi = goHeartFukidashi.transform.FindChild ("Heart1/Heart2").gameObject.GetComponent<UISprite> ();
		}
		//全部クリアしてなかったらメッセージ変わる
		if (bMngChange) {
			// Only the kind label changes here. Nothing else about the balloon depends on
			// bMngChange.
			goHeartFukidashi.transform.FindChild ("Kind").gameObject.GetComponent<UILabel> ().text = "ごきげん";
		}
		if (fWait > 0f) {
			yield return new WaitForSeconds (fWait);
		}
		uisHeartFukidashi.fillAmount = fStartNum;
        while (uisHeartFukidashi.fillAmount < (float)iToNum/ (float)iMaxNum)
        {
            uisHeartFukidashi.fillAmount += 0.01f;
            yield return 0;
        }
	}
	/// <summary>
	/// Does nothing if no balloon exists. Otherwise it fades the balloon for 0.3s and destroys it,
	/// and nulls the field so the next fillFukidashiHeart builds a new one.
	/// </summary>
	public void delFukidashiHeart() {
		if (!goHeartFukidashi) {
			return;
		}
		TweenAlpha.Begin (goHeartFukidashi, 0.3f, 0f);
		Destroy (goHeartFukidashi, 0.3f);
		goHeartFukidashi = null;
	}
	public void setMoodHeart() {
		int iMood = CharaDataManager.Data.getCharaData ("iMood");
		uisMoodHearts.fillAmount = (float)iMood / (float)iMaxMood; 
	}
	#endregion

	#region フッター日数
	//フッターの日数表示
	public void setFotterDay() {
		// An empty character number means no character is loaded, so the footer label is left
		// unchanged.
		if(CharaDataManager.Data.getCharaDataStr("No") == string.Empty) {
			return;
		}

        int iGrowingDays = CharaDataManager.Data.getGrowingDays ();
		uilFotterDay.text = CharaDataManager.Data.getAgeLabel();	
	}
	#endregion フッター日数

	#region ライフ
	//ライフの画像設定
	//起動時 ファイルから
	public IEnumerator setLifeImage() {
		// Polls once per frame until user data is loaded, because both the stock count and its
		// maximum come from it.
		while (UserDataManager.Data.UserDataArr == null) {
			yield return 0;
		}
		// The slot array is sized to the current maximum stock, and slots are looked up by the
		// names Life1, Life2 and so on under the header grid.
		uisLife = new UISprite[UserDataManager.Data.getUserEventLifeMax()];
		// Filled stock icons for each remaining life, capped at the maximum. For example, with a
		// maximum of 5 and 2 lives, slots 0-1 get the filled sprite.
		for (int i = 0; i < UserDataManager.Data.getUserData ("iEventLife"); i++) {
			if (i >= UserDataManager.Data.getUserEventLifeMax()) {
				break;
			}
			if (!uisLife [i]) {
				uisLife[i] = goHeaderBtns.transform.FindChild ("LifeBg/LifeGrid/Life"+(i+1)).gameObject.GetComponent<UISprite> ();
			}
			uisLife[i].gameObject.SetActive(true);
			uisLife [i].spriteName = "button_top_eventstock";
		}
		// With more than three slots the grid cells are narrowed to 22 and repositioned so the
		// extra icons fit.
		if (UserDataManager.Data.getUserEventLifeMax() > 3) {
			goLifeBg.transform.Find ("LifeGrid").gameObject.GetComponent<UIGrid> ().cellWidth = 22;
			goLifeBg.transform.Find ("LifeGrid").gameObject.GetComponent<UIGrid> ().Reposition ();
		}
		// The remaining slots, from the current count up to the maximum, get the empty sprite. In
		// the 5 and 2 example these are slots 2-4. A count at or above the maximum skips this
		// loop.
		for (int i = UserDataManager.Data.getUserData ("iEventLife"); i < UserDataManager.Data.getUserEventLifeMax (); i++) {
			if (!uisLife [i]) {
				uisLife [i] = goHeaderBtns.transform.FindChild ("LifeBg/LifeGrid/Life" + (i + 1)).gameObject.GetComponent<UISprite> ();
			}
			uisLife [i].gameObject.SetActive(true);
			uisLife [i].spriteName = "button_top_eventstock2";
		}
		if (SceneManager.GetActiveScene().name == "MainScene") {
			// In MainScene the event button's movie mark is shown only when no lives are left and
			// hidden once any life exists. The activeSelf checks avoid redundant SetActive calls.
			if (UserDataManager.Data.getUserData ("iEventLife") == 0 && !goEventBtn.transform.FindChild ("MovieMark").gameObject.activeSelf) {
				goEventBtn.transform.FindChild ("MovieMark").gameObject.SetActive (true);
			} else if (UserDataManager.Data.getUserData ("iEventLife") > 0 && goEventBtn.transform.FindChild ("MovieMark").gameObject.activeSelf) {
				goEventBtn.transform.FindChild ("MovieMark").gameObject.SetActive (false);
			}
		}
	}
	//途中経過 lifeSync()から
	//起動時や受信時
	public void setUisLife() {
		//小さい方に合わせる
		uisLife = new UISprite[UserDataManager.Data.getUserEventLifeMax ()];
		// Rebuilds the slot references for the whole maximum without changing sprites. Only slots
		// from the fourth onward (index 3 and up) are activated here.
		for(int i = 0 ; i < UserDataManager.Data.getUserEventLifeMax (); i++) {
			uisLife[i] = goHeaderBtns.transform.FindChild ("LifeBg/LifeGrid/Life"+(i+1)).gameObject.GetComponent<UISprite> ();
			if (i >= 3) {
				uisLife [i].gameObject.SetActive (true);
			}

		}
		if (UserDataManager.Data.getUserEventLifeMax() > 3) {
			goLifeBg.transform.Find ("LifeGrid").gameObject.GetComponent<UIGrid> ().cellWidth = 22;
			goLifeBg.transform.Find ("LifeGrid").gameObject.GetComponent<UIGrid> ().Reposition ();
		}
	}

	//ライフの時計設定
	public void setLifeTime() {
		// The life clock exists only in MainScene, so the method returns at once in any other
		// scene.
		if (SceneManager.GetActiveScene().name != "MainScene") {
			return;
		}
		//01時間制に切り替え
		TimeSpan ts = UserDataManager.Data.getEventLifeTimeSpan();
		// At full stock there is nothing to wait for, so the clock is hidden.
		if (UserDataManager.Data.getUserData ("iEventLife") >= UserDataManager.Data.getUserEventLifeMax()) {
			goLifeTime.SetActive (false);
		} else {
			goLifeTime.SetActive (true);
			// Shows hours, minutes and seconds as two-digit full-width text, and the Days part of
			// the span is left out. For example, 1h 5m 9s shows as 01:05:09 in full-width digits.
			uilLifeTime.text = StringWidthConverter.ConvertToFullWidth( string.Format ("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds));
		}
	}
	#endregion ライフ

	#region チャラ関連
	public void callChara() {
		//なかったらor取得できてなかったら読み込み
		if(!goChara && CharaDataManager.Data.charaParamData ["No"].Length > 0) {
			goChara = MyLibrary.MyMethod.setInstantiate ("Chara/Chara" + CharaDataManager.Data.charaParamData ["No"]);
			if (getTutorialEnd()) {
				// After the tutorial the character is placed at a random spot (x from -250, y from
				// -240 to -30) when the title screen is shown, and otherwise at x -400. During the
				// tutorial it is fixed at (0, 65).
				if (GameMainPropertyManager.bTitleShow) {
					MyLibrary.MyMethod.setParrent (ref goChara, ref goPanel3, Vector3.one, new Vector3 (UnityEngine.Random.Range (-250, 250), UnityEngine.Random.Range (-240, -30), 0), "Under");
				} else {
					MyLibrary.MyMethod.setParrent (ref goChara, ref goPanel3, Vector3.one, new Vector3 (-400, 0, 0), "Under");
				}
			} else {
				//チュートリアル中
				MyLibrary.MyMethod.setParrent (ref goChara, ref goPanel3, Vector3.one, new Vector3 (0, 65, 0), "Under");
			}
			ccChara = goChara.GetComponent<CharaCtrl> ();
            // The CharaCtrl is cached in ccChara, which controlStatus uses to turn the character's
            // parameter check off and on.
            ccChara.setSprite();            //チャラ画像設定
		}
    }
	#endregion チャラ関連

	#region アートボード上の半透明背景
	//薄暗くなる背景open
	public void controlOverlay(bool OnOff) {
		if (OnOff) {
			// Opening is skipped if an overlay already exists, so repeated calls never stack dim
			// layers.
			if (goOverlay) {
				return;
			}
			goOverlay = MyLibrary.MyMethod.setInstantiate ("Common/Overlay");
			MyLibrary.MyMethod.setParrent (ref goOverlay, ref goPanel6, Vector3.one, Vector3.zero, "Under");
		} else {
			Destroy (goOverlay);
			goOverlay = null;
		}
	}
	#endregion アートボード上の半透明背景

	#region 制御周り

	#region ステータス
	/// <summary>
	/// strArg[0] == "1" opens the status panel and any other value closes it. Both are blocked
	/// before the tutorial ends and while food is being given. Opening is also skipped if the panel
	/// is already open or no character exists.
	/// </summary>
	public IEnumerator controlStatus(string[] strArg) {
		if (!getTutorialEnd () || bGivingFood) {
			yield break;
		}
		if (strArg [0] == "1") {
			if (goCharaStatus || CharaDataManager.Data.charaParamData ["No"].Length == 0) {
				yield break;
			}
			controlOverlay (true);
			// The parameter check and the balloons are turned off while the panel is open, and the
			// close branch turns them back on.
			ccChara.isParaChk = false;
			setBalloonOK (false);
			chnageActiveBalloon (false);
			//生成
			goCharaStatus = MyLibrary.MyMethod.setInstantiate ("Chara/CharaStatus");
			MyLibrary.MyMethod.setParrent (ref goCharaStatus, ref goPanel6, Vector3.one, Vector3.zero, "Under");
			uisStatusPhysical = goCharaStatus.transform.FindChild ("Status/Physical/PhysicalGuage").gameObject.GetComponent<UISprite> ();
			uisStatusCleverness = goCharaStatus.transform.FindChild ("Status/Cleverness/ClevernessGuage").gameObject.GetComponent<UISprite> ();
			uisStatusLove = goCharaStatus.transform.FindChild ("Status/Love/LoveGuage").gameObject.GetComponent<UISprite> ();
			uilStatusPhysical = goCharaStatus.transform.FindChild ("Status/Physical/PhysicalNum").gameObject.GetComponent<UILabel> ();
			uilStatusCleverness = goCharaStatus.transform.FindChild ("Status/Cleverness/ClevernessNum").gameObject.GetComponent<UILabel> ();
			uilStatusLove = goCharaStatus.transform.FindChild ("Status/Love/LoveNum").gameObject.GetComponent<UILabel> ();
			uisStressHeart = goCharaStatus.transform.FindChild ("Status/StressHeart/Heart1/Heart2").gameObject.GetComponent<UISprite> ();
			//文言
			goCharaStatus.transform.FindChild ("Status/KindBg/Kind").gameObject.GetComponent<UILabel> ().text = MyCSVLoad._TextReplacement (TextChange.Instance.getTextDetail (iCharaInfoTextNo, iNowCharaIndex, 14), '@');
			goCharaStatus.transform.FindChild ("Status/Name").gameObject.GetComponent<UILabel> ().text = CharaDataManager.Data.charaParamData ["Name"];

			goCharaStatus.transform.FindChild ("Status/Personaliry").gameObject.GetComponent<UILabel> ().text = CharaDataManager.Data.getPersonalityLabel (CharaDataManager.Data.getCharaDataStr ("Perso"));
			goCharaStatus.transform.FindChild ("Status/Gender").gameObject.GetComponent<UILabel> ().text = CharaDataManager.Data.getGenderLabel (CharaDataManager.Data.getCharaDataStr ("iGender"));
			int iGrowingDays = CharaDataManager.Data.getGrowingDays ();
			goCharaStatus.transform.FindChild ("Status/Day").gameObject.GetComponent<UILabel> ().text = CharaDataManager.Data.getAgeLabel ();
			if (isDebug) {
				goCharaStatus.transform.FindChild ("Status/StartDate").gameObject.SetActive (true);

				// Debug only: the start field is parsed as a long and read with
				// DateTime.FromBinary, and the stress value is shown as raw text.
				goCharaStatus.transform.FindChild ("Status/StartDate").gameObject.GetComponent<UILabel> ().text = "開始日時\r\n" + DateTime.FromBinary(long.Parse (CharaDataManager.Data.getCharaDataStr ("start"))).ToString ();
				goCharaStatus.transform.FindChild ("Status/Stress").gameObject.SetActive (true);
				goCharaStatus.transform.FindChild ("Status/Stress").gameObject.GetComponent<UILabel> ().text = "ストレス\r\n" + CharaDataManager.Data.getCharaDataStr ("iStress");
			}
			int iMaxGrowNum;
			//デレ菜は24時間固定
			if (CharaDataManager.Data.charaParamData ["No"] == "C3_2" || CharaDataManager.Data.charaParamData ["No"] == "C3_5") {
				iMaxGrowNum = em.iCTypeDeadTime / 24;
			} else {
				iMaxGrowNum = em.iDeadTime / 24;
			}
			for (int i = 1; i <= iMaxGrowNum; i++) {
				//成長の記録 ストレス対応
				//今日の分
				if (i == iGrowingDays + 1) {
					goCharaStatus.transform.FindChild ("Status/Grow/GrowMark"+i).gameObject.SetActive (true);
					goCharaStatus.transform.FindChild ("Status/Grow/GrowMark" + i + "/Star").gameObject.SetActive (true);
					goCharaStatus.transform.FindChild ("Status/Grow/GrowMark" + i + "/Star").gameObject.GetComponent<UISprite> ().fillAmount = CharaDataManager.Data.getDiffHours () / 24f;
				//過去分
				} else if (i <= iGrowingDays) {
					goCharaStatus.transform.FindChild ("Status/Grow/GrowMark" + i).gameObject.SetActive (true);
					goCharaStatus.transform.FindChild ("Status/Grow/GrowMark" + i + "/Star").gameObject.SetActive (true);
					goCharaStatus.transform.FindChild ("Status/Grow/GrowMark" + i + "/Star").gameObject.GetComponent<UISprite> ().fillAmount = 1;
				//未来分
				} else {
					//ストレス病院行ったら分からないヨ
					if (CharaDataManager.Data.getSpecial() && CharaDataManager.Data.getCharaData("iEvol") != 2) {
						//四日目のみ表示
						if (i == 4) {
							//未来分、不安定中・・・分からないマーク表示
							goCharaStatus.transform.FindChild ("Status/Grow/Question").gameObject.SetActive (true);
							//小学生編以降・・・非表示
						} else if (i >= 5) {
							if (goCharaStatus.transform.FindChild ("Status/Grow/GrowMark" + i).gameObject.activeSelf) {
								goCharaStatus.transform.FindChild ("Status/Grow/GrowMark" + i).gameObject.SetActive (false);
							}
							//0,1,2日目は表示
						} else {
							goCharaStatus.transform.FindChild ("Status/Grow/GrowMark" + i).gameObject.SetActive (true);
						}
					} else {
						if (!goCharaStatus.transform.FindChild ("Status/Grow/GrowMark" + i).gameObject.activeSelf) {
							goCharaStatus.transform.FindChild ("Status/Grow/GrowMark" + i).gameObject.SetActive (true);//都合上 表示
						}
					}
				}
			}
			//アニメーション表示
			StartCoroutine (fillManpukuHeart (goCharaStatus.transform.FindChild ("Status/Manpuku/Heart1/Heart2").gameObject.GetComponent<UISprite> (), 0, 0.5f));
			StartCoroutine (fillMoodHeart (goCharaStatus.transform.FindChild ("Status/Mood/Heart1/Heart2").gameObject.GetComponent<UISprite> (), 0, 0.5f));
			int iPhys = CharaDataManager.Data.getCharaData ("iPhys");
			int iClever = CharaDataManager.Data.getCharaData ("iClever");
			int iLove = CharaDataManager.Data.getCharaData ("iLove");
			int iStress = CharaDataManager.Data.getCharaData ("iStress");
			uisStatusPhysical.fillAmount = (float)iPhys / (float)paramMax;
			uisStatusCleverness.fillAmount = (float)iClever / (float)paramMax;
			uisStatusLove.fillAmount = (float)iLove / (float)paramMax;
			// Stress fills against getStressLimit(), while physical, cleverness and love use
			// paramMax. Each label reads "value/max" in full-width text.
			uisStressHeart.fillAmount = (float)iStress / (float)getStressLimit ();
			uilStatusPhysical.text = StringWidthConverter.ConvertToFullWidth (iPhys.ToString () + "/" + paramMax.ToString ());
			uilStatusCleverness.text = StringWidthConverter.ConvertToFullWidth(iClever.ToString () + "/" + paramMax.ToString ());
			uilStatusLove.text = StringWidthConverter.ConvertToFullWidth(iLove.ToString () + "/" + paramMax.ToString ());
			// A separate copy of the character prefab is shown in the panel. Its collider is
			// disabled so taps pass through, its depth is set to 110, and its standing animation
			// plays at 10 fps.
			goStatusCharaImg = MyLibrary.MyMethod.setInstantiate ("Chara/Chara" + CharaDataManager.Data.charaParamData ["No"]);
			MyLibrary.MyMethod.setParrent (ref goStatusCharaImg, ref goCharaStatus, Vector3.one, new Vector3 (0, 0, 0), "Under");
			goStatusCharaImg.GetComponent<BoxCollider> ().enabled = false;
			goStatusCharaImg.GetComponent<UISprite>().depth = 110;
			UISpriteAnimation sa = goStatusCharaImg.GetComponent<UISpriteAnimation> ();
			sa.enabled = true;
			sa.namePrefix = "chara" + CharaDataManager.Data.charaParamData ["No"] + "stand";
			sa.framesPerSecond = 10;
			im.onOffTrophy (false);
		} else {
			// Closing scales the panel to zero over 0.2s and waits 0.3s so the tween can finish
			// before the panel is destroyed.
			iTween.ScaleTo (goCharaStatus, iTween.Hash ("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.2f));
			yield return new WaitForSeconds (0.3f);
			// The balloons come back only if no name plate is open. nameEdit starts this close and
			// then builds its plate in the same frame, so by the time the wait ends the plate
			// exists and the balloons stay off.
			if (!goNamePlate) {
				setBalloonOK (true);
				apperBalloon ();
				chnageActiveBalloon (true);
			}
			controlOverlay (false);
			Destroy (goCharaStatus);
			goCharaStatus = null;
			ccChara.isParaChk = true;
			im.onOffTrophy (true);
		}
	}
	#endregion ステータス

	/// <summary>
	/// strArg[0] == "1" swaps the status panel for the name editor on goPanel5, with its own
	/// non-clickable standing character placed 200 units up. Any other value destroys the editor
	/// and turns the cultivate scene and balloons back on.
	/// </summary>
	public void nameEdit(string[] strArg) {
		if (strArg [0] == "1") {
			//ステータス画面を閉じるとともに
			StartCoroutine (controlStatus (new string[]{ "0" }));
			goNamePlate = MyLibrary.MyMethod.setInstantiate ("Common/NameEdit");
			MyLibrary.MyMethod.setParrent (ref goNamePlate, ref goPanel5, Vector3.one, Vector3.zero, "Under");
			uilInputName = goNamePlate.transform.FindChild ("Name").gameObject.GetComponent<UILabel> ();
			goNamePlate.transform.FindChild ("Info/Name").gameObject.GetComponent<UILabel> ().text = CharaDataManager.Data.getCharaDataStr("Name");
			goNamePlate.transform.FindChild ("Info/Personaliry").gameObject.GetComponent<UILabel> ().text = CharaDataManager.Data.getPersonalityLabel(CharaDataManager.Data.getCharaDataStr ("Perso"));
			goNamePlate.transform.FindChild ("Info/GenderImg/Gender").gameObject.GetComponent<UILabel> ().text = CharaDataManager.Data.getGenderLabel(CharaDataManager.Data.getCharaDataStr ("iGender"));
			//ステータス上のキャラ生成
			goNamePlateChara = MyLibrary.MyMethod.setInstantiate ("Chara/Chara"+CharaDataManager.Data.charaParamData ["No"]);
			MyLibrary.MyMethod.setParrent (ref goNamePlateChara, ref goNamePlate, Vector3.one, new Vector3 (0, 200, 0), "Under");
			goNamePlateChara.GetComponent<BoxCollider> ().enabled = false;
			UISpriteAnimation sa = goNamePlateChara.GetComponent<UISpriteAnimation> ();
			sa.enabled = true;
			sa.namePrefix = "chara" + CharaDataManager.Data.charaParamData ["No"] + "stand";
			sa.framesPerSecond = 10;
			cultivateSceneOnOff (false);
			setBalloonOK (false);
			chnageActiveBalloon (false);
		} else {
			Destroy (goNamePlate);
			goNamePlate = null;
			cultivateSceneOnOff (true);
			setBalloonOK (true);
			im.onOffTrophy (true);
		}
	}
	//キャラの名前生成
	public void generateName() {
		// Picks a random row of column 0 in the name table and writes it into the input label.
		// Nothing is saved until saveName runs.
		int iNum = UnityEngine.Random.Range (0, TextChange.Instance.getTextArrLength(iCharaNameTextNo,0) - 1);
		uilInputName.text = TextChange.Instance.getTextDetail (iCharaNameTextNo, iNum, 0);
	}
	//キャラの名前変更
	public void saveName() {
		// Runs in a set order: show the message, update the Name parameter, send it with
		// charaSync, refresh the room name, and then close the editor.
		changeCommonText (uilInputName.text + "\r\nに変更しました。",true);
		//変えるのはチャラパラのみ
		CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(),"Name", uilInputName.text);
		//送信
		charaSync ();
		//ルーム名反映
		setRoomName();
		nameEdit (new string[]{ "0" });
	}
	#endregion 制御周り

	//表示ゲーム内通貨を備蓄量に同期をかける
	public void updateCoinText() {
		// Returns outside the main game scene. The label is looked up once and then reused from
		// uilCoinText.
		if (!bMainGameScene) {
			return;
		}
		if (!uilCoinText) {
			uilCoinText = goHeaderBtns.transform.FindChild ("Coin/Text").gameObject.GetComponent<UILabel> ();
		}
		uilCoinText.text = StringWidthConverter.ConvertToFullWidth (UserDataManager.Data.getUserMoney().ToString ());
	}
	//表示ゲーム内通貨を引数分加算したものに同期をかける
	public void updateCoinText(int iUpNum) {
		if (!uilCoinText) {
			uilCoinText = goHeaderBtns.transform.FindChild ("Coin/Text").gameObject.GetComponent<UILabel> ();
		}
		uilCoinText.text = StringWidthConverter.ConvertToFullWidth ((getBeforCoin () + iUpNum).ToString ());
	}

	//チャラの移動範囲セットヨ
	private void setMoveRange() {
		// The character's movement bounds come from the local positions of four marker objects:
		// left and right give the x limits, and under and top give the y limits.
		fXMin = goLeft.transform.localPosition.x;
		fXMax = goRight.transform.localPosition.x;
		fYMin = goUnder.transform.localPosition.y;
		fYMax = goTop.transform.localPosition.y;
	}
}
