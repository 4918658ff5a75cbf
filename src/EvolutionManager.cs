/*
 * Runs a pet character's growth-stage changes and its death endings, with each step timed by
 * coroutines. judgeEvolutuion waits for character data and runs the stress and lifetime checks. It
 * then raises the stored stage "iEvol" from 0 to 1 to 2 once the saved "evol" time has passed,
 * picks the new form through setEvoChara and judgEvoParam from the charainfo table, and starts
 * playEvolution. If timeDeadChk set bDie, it starts playDead instead, which hands over to a
 * tap-driven dialogue: preManageTalkED starts manageTalkED, which shows one EDMaster row per call
 * and treats column 3 as a command. The shared row cursor index, the isPlay guard and button
 * handlers given as method-name strings in BtnMng.strFuncName tie these methods together, so those
 * names must match the strings.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using MyLibrary_CSVLoad;
using MyLibrary;
using System;
using System.Collections.Generic;
using MyLibrary_CSVLoad.StringExtensions;

/// <summary>
/// Many fields used here, such as gcGame, gcNT, abd, index, bDie, parentNo, parentName and
/// goCallYesNo, are not declared in this class and come from LadyTalkManager, as do helpers like
/// callYesNo, preManageTalk and saveParam.
/// </summary>
public class EvolutionManager : LadyTalkManager
{
	/// <summary>
	/// Fetched in Awake from the same GameObject; bookMng instead comes from the evolution prefab
	/// in playEvolution, and pm is looked up again by the "Manager" tag in saveParamED when it is
	/// missing.
	/// </summary>
	private CharaDataManager cdm;
	private InteriorManager im;
	private BookManager bookMng;

	private PushManager pm;

	/// <summary>
	/// True from the moment judgeEvolutuion raises a stage until the sequence is torn down in
	/// skipPlayEvolution, endPlayEvolution or the known-form branch of playEvolution; getEvol
	/// exposes it.
	/// </summary>
	private bool bEvol = false;
	/// <summary>
	/// Set by setEvoChara when the new form's encyclopedia slot was still locked; it makes
	/// playEvolution show the second message and the book detail page.
	/// </summary>
	private bool bNewFlg = false;
	
	/// <summary>
	/// Asset bundle index of a text table: setEvoChara points it at charainfo.csv before
	/// judgEvoParam reads rows through it, and endItemGet switches it to the sister table.
	/// </summary>
	private int iTextIndex = 2;
	
	/// <summary>
	/// Kept so a running breathing loop can be stopped; playDead stops coroutine before it sets the
	/// sprite frames by hand.
	/// </summary>
	private IEnumerator coroutine = null;
	private IEnumerator coroutineAfter = null;

	private GameObject goEvolutionMain;
	private GameObject goBeforeChara;
	private UISprite uisBeforeChara;
	private UISpriteAnimation uisaBeforeChara;
	private CharaCtrl ccBeforeChara;

	private GameObject goAfterChara;
	private CharaCtrl ccAfterChara;

	private GameObject goRoom;
	private UISprite uisRoom;

	private GameObject goParticle;
	private GameObject goShine;
	private GameObject goEffect;
	private GameObject goEffectChild1;
	private GameObject goEffectChild2;
	private GameObject goEffectChild3;

	/// <summary>
	/// Character numbers build both prefab paths ("Chara/Chara" + No) and sprite names ("chara" +
	/// No + "hip1").
	/// </summary>
	private string beforeCharaNo = null;
	private string afterCharaNo = null;
	private string afterCharaKind = null;

	private GameObject goNewMark;

	#region DeadParam

	/// <summary>
	/// Hours counted from the saved "start" time. [NonSerialized] keeps Unity from serializing
	/// these public fields, so the initial values here are the ones used; getEvolTime truncates
	/// each to int, so 24f becomes a 24-hour TimeSpan.
	/// </summary>
	[NonSerialized]
	public float firstEvoTime = 24f;
	[NonSerialized]
	public float secondEvoTime = 72f;
	[NonSerialized]
	public float normalDeathTime = 120f;
	[NonSerialized]
	public float specialDeathTime = 312f;

	/// <summary>
	/// Scratch values for getEvolTime; refilling_time keeps its previous offset when "iEvol"
	/// matches none of that method's branches.
	/// </summary>
	private TimeSpan refilling_time = new TimeSpan(0,0,0);
	private DateTime next_evo_time = new DateTime();
	/// <summary>
	/// 999999 marks that no charainfo row has been chosen; setEvoChara tests for it before falling
	/// back to the chosen row's column 0.
	/// </summary>
	private int iEvoChara = 999999;
	/// <summary>
	/// Read by skipTextED to decide whether the text background is switched back on after a skip.
	/// </summary>
	private bool bTextCollider = true;

	private GameObject goDeadEDPanel;
	private GameObject goDeadEDPanelBg;
	private UISprite uisDeadEDPanelBg;
	private UISprite uisTopBlack;
	private UISprite uisUnderBlack;
	/// <summary>
	/// Timings for sleepOnOff, which adds 0.1 to both on every cycle.
	/// </summary>
	private float firstWait = 0.2f;
	private float secondWait = 0.5f;
	
	/// <summary>
	/// EDMaster is the dialogue table: column 0 is the speaker name (empty hides the name plate), 1
	/// the text, 2 a face sprite name for the lady figure, and 3 a command keyword matched in
	/// manageTalkED.
	/// </summary>
	private Dictionary<string,TextAsset> dctED;
	private string[,] EDMaster;

	/// <summary>
	/// evolNo is the chosen form number; tmpEvolNo is judgEvoParam's per-call result for rows that
	/// are not decided at once.
	/// </summary>
	private string evolNo = string.Empty;
	private string tmpEvolNo = string.Empty;

	private GameObject goTalkBg;
	private GameObject goBaby;
	private GameObject goLadyImg;

	/// <summary>
	/// bCtype is true when the dying character's number starts with "C"; it picks the first
	/// dialogue row and steers several command branches.
	/// </summary>
	private bool bCtype;
	private int iGetMoney = 0;
	/// <summary>
	/// Decided in judgeEvolutuion: true when the encyclopedia count has reached gcGame.iCharaKind
	/// while "iComp" is 0, which sends both ending paths of the evolution to CompEndScene.
	/// </summary>
	private bool bComp;

	/// <summary>
	/// Gate for stressDeadChk and timeDeadChk. judgeEvolutuion sets it back to false when it runs
	/// to its end, so the death checks only act when a caller set it true before that call.
	/// </summary>
	private bool bDeadPlay = false;
	/// <summary>
	/// Hours after "PlayTime" at which a stage-0 character dies; timeDeadChk uses it to show the
	/// death, and judgeEvolutuion uses it to refuse evolving such a character.
	/// </summary>
	public int iBabyDeadTime = 47;
	[NonSerialized]
	public int iDeadTime = 120;
	[NonSerialized]
	public int iCTypeDeadTime = 312;
	/// <summary>
	/// bStressDead blocks playEvolution and ends judgeEvolutuion early; bTimeDead does the same for
	/// the stage-0 lifetime death. Both are cleared in nonSaveAlbum and endPlayStressDead.
	/// </summary>
	[NonSerialized]
	public bool bStressDead = false;
	[NonSerialized]
	public bool bTimeDead = false;

	protected GameObject goDeadObj;
	private bool bShowFade = false;

	/// <summary>
	/// Set when judgeEvolutuion takes the death path; the "backMain" dialogue row then calls
	/// gcGame.controlReview once and clears it.
	/// </summary>
	private bool bJugdeReview = false;

	/// <summary>
	/// isPlay keeps playEvolution and playDead from running twice at once; isSkipping keeps
	/// skipPlayEvolution from starting again during its fade.
	/// </summary>
	private bool isPlay = false;
	private bool isSkipping = false;
	
	/// <summary>
	/// Counts the item screens shown by playItemGet, 1 to 3; endItemGet resets it to 0.
	/// </summary>
	private int iSeedStep = 0;
	
	/// <summary>
	/// Remember, across the judgEvoParam calls of one setEvoChara scan, which single-stat rows
	/// already qualified, so a later row has to beat the earlier stat value to replace it.
	/// </summary>
	private bool bPhys;
	private bool bClever;
	private bool bLove;
	
	/// <summary>
	/// Copied from the character data before that data is deleted, so the album entry and death
	/// messages can still use them.
	/// </summary>
	private string deadCharaNo = null;
	private string deadCharaName = null;
	private string deadGender = null;

	private GameObject goDelAlbumPopUp;
	/// <summary>
	/// False while the album is full and nothing was saved; stressDeadChk then does not start
	/// playStressDead and endPlayStressDead only removes its text.
	/// </summary>
	private bool bDelOK = true;
	private GameObject goAlbumMain;
	
	/// <summary>
	/// Scratch times shared by judgeEvolutuion and timeDeadChk.
	/// </summary>
	private DateTime NowDateTime;
	private DateTime JudgeTime;
	#endregion
	#region Unity標準関数

	void Awake()
	{
		// Every component fetched here must sit on the same GameObject as this manager.
		gcGame = base.gameObject.GetComponent<GameMainManager>();
		gcNT = base.GetComponent<NtpTimeManager>();
		cdm = base.GetComponent<CharaDataManager>();
		im = base.GetComponent<InteriorManager>();
		abd = base.GetComponent<AssetBundleDownlader>();
		pm = base.GetComponent<PushManager>();
	}

	void Start()
	{
	}

	void Update()
	{
	}
	#endregion
	#region 独自関数
	/// <summary>
	/// When set, the next playEvolution or playDead opens with a 0.5 s white fade, waits 0.25 s for
	/// its midpoint and clears the flag again.
	/// </summary>
	public void setShowFade(bool OnOff)
	{
		bShowFade = OnOff;
	}

	public void cntrolDeadObj(string[] strParam)
	{
		// "1" creates the DeadObj prefab under panel 5; any other first value destroys it and
		// clears the reference.
		if( strParam[0] == "1")
		{
			goDeadObj = MyLibrary.MyMethod.setInstantiate("Common/DeadObj");
			MyLibrary.MyMethod.setParrent(ref goDeadObj, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
			
		}else
		{
			Destroy(goDeadObj);
			goDeadObj = null;
		}
	}
	
	public void setDeadPlay(bool bFlg)
	{
		bDeadPlay = bFlg;
	}
	
	public bool getEvol()
	{
		return bEvol;
	}

	public bool getDie()
	{
		return bDie;
	}

	#region 進化関係
	
	public void changeSprite(UISprite uisChara, string newSpriteName)
	{
		uisChara.spriteName = newSpriteName;
	}
	
	/// <summary>
	/// Shows hip1 and hip2 in turn, each for waitSec, and subtracts 2 × waitSec from loopSec per
	/// cycle: loopSec 2 with waitSec 0.5 gives two cycles, about 2 s, ending on hip2. The sprite
	/// names come from beforeCharaNo, not from uisChara's own name.
	/// </summary>
	public IEnumerator hipRepetition(UISprite uisChara, float loopSec, float waitSec)
	{
		// The sprite animation must be off, or it would overwrite the frames set here.
		goBeforeChara.GetComponent<UISpriteAnimation>().enabled = false;
		while(loopSec>0)
		{
			changeSprite(uisChara,"chara" + beforeCharaNo + "hip1");
			yield return new WaitForSeconds(waitSec);
			changeSprite(uisChara,"chara" + beforeCharaNo + "hip2");
			yield return new WaitForSeconds(waitSec);
			loopSec -= waitSec * 2;
		}
	}
	
	/// <summary>
	/// Skip path for playEvolution, which it stops by name; that only works because judgeEvolutuion
	/// started playEvolution with the string overload.
	/// </summary>
	IEnumerator skipPlayEvolution()
	{
		if(isSkipping)
		{
			yield break;
		}
		isPlay = false;
		UserDataManager.Data.setBGMChange(1);
		isSkipping = true;
		//タップ操作のイベントストップ
		base.StopCoroutine("playEvolution");
		
		setShowFade(false);
		
		// The objects are destroyed 0.6 s in, the middle of the 1.2 s white fade, so they vanish
		// while the screen is white.
		gcGame.startFadeInOutWhite(1.2f);
		yield return new WaitForSeconds(0.6f);
		
		// NEWマークを消す
		if(goNewMark)
		{
			Destroy(goNewMark);
			goNewMark = null;
		}
		
		// 進化時画像を消す
		if(goAfterChara)
		{
			Destroy(goAfterChara);
			goAfterChara = null;
		}
		// 進化元画像を消す
		if(goBeforeChara)
		{
			Destroy(goBeforeChara);
			goBeforeChara = null;
		}
		
		// 白フェード時に消す関係でここで
		if(goEffect)
		{
			Destroy(goEffect);
			goEffect = null;
		}
		
		// The completion case loads CompEndScene and does not turn the care screen back on.
		if(bComp)
		{
			StartCoroutine(gcGame.MoveScene(new string[]{"CompEndScene"}));	// 完成を表示して完成時用エンディングを再生
			// 図鑑オフ
			bookMng.controlBookDetail(new string[]{"0"});
			// ハムコロ消去
			gcGame.delChara();
		}
		else
		{
			// 図鑑オフ
			bookMng.controlBookDetail(new string[]{"0"});
			// ハムコロ消去
			gcGame.delChara();
			
			// かわいがり画面オン
			gcGame.cultivateSceneOnOff(true);
			
			// 図鑑オフ、フッターオンしていたら確認ポップアップを出す
			StartCoroutine(gcGame.contrloEvoPopUp(new string[]{"1"}));
			
			// フッターオン
			if(gcGame.goFooterFrame.activeSelf)
			{
				gcGame.callFooterChara();
			}
		}
		
		// The text bar goes back to panel 6, since playEvolution moved it under goEvolutionMain,
		// which is destroyed next.
		TextChange.Instance.changeNomarlText(string.Empty);
		TextChange.Instance.setUnderBgParent(gcGame.goPanel6);
		TextChange.Instance.onOffUnderBg(false);
		
		Destroy(goEvolutionMain);
		goEvolutionMain = null;
		
		bEvol = false;
		
		// Frees the textures of the destroyed prefabs; isSkipping is only cleared after that.
		Resources.UnloadUnusedAssets();
		isSkipping = false;
	}
	
	// 進化
	private IEnumerator playEvolution()
	{
		// Refuses to start while another sequence is playing or once a stress or lifetime death
		// has been flagged.
		if(isPlay || getStressDead() || getTimeDead())
		{
			yield break;
		}
		isPlay = true;
		
		gcGame.chnageActiveBalloon(false);
		TextChange.Instance.setBoTextBg(false);
		TextChange.Instance.setEndColliderOff(true);
		UserDataManager.Data.setBGMChange(0);
		
		AudioController.StopAll();
		DebugLogger.Log("bShowFade :: " + bShowFade);
		if(bShowFade)
		{
			gcGame.startFadeInOutWhite(0.5f);
			yield return new WaitForSeconds(0.25f);
			setShowFade(false);
		}
		
		// ハムコロ消去
		gcGame.cultivateSceneOnOff(false);
		
		AudioController.PlayMusic("BGM_illusion",1,0,0);	// 進化時BGM
		
		// Every object of the sequence is placed under this prefab, so destroying goEvolutionMain
		// at the end removes the rest with it.
		goEvolutionMain = MyLibrary.MyMethod.setInstantiate("Record/EvolutionMain");
		goEvolutionMain.name = "EvolutionMain";
		MyLibrary.MyMethod.setParrent(ref goEvolutionMain, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
		
		goParticle = goEvolutionMain.transform.FindChild ("ParticleKira").gameObject;
		goShine = goEvolutionMain.transform.FindChild("Shine").gameObject;
		goRoom = goEvolutionMain.transform.FindChild("Room").gameObject;
		uisRoom = goRoom.GetComponent<UISprite>();
		// The room background matches the interior returned by im.getSetInterior(1).
		uisRoom.spriteName = "box_back" + im.getSetInterior(1);		// インテリア読み込み
		
		TextChange.Instance.changeNomarlText(string.Empty);
		TextChange.Instance.setUnderBgParent(goEvolutionMain);
		TextChange.Instance.setBoTextBg(false);
		TextChange.Instance.onOffNameBg(false);
		
		if(bComp)
		{
			// 完成のとき図鑑詳細スキップボタンをオフにする
			goEvolutionMain.transform.FindChild("Skip").gameObject.SetActive(false);
		}
		
		if(SyncExecMng.instance.haveID())
		{
			SyncExecMng.instance.StartCoroutine("goAllSync");
		}
		
		// bookMng is only set here, so skipPlayEvolution and endPlayEvolution depend on this
		// method having reached this line.
		bookMng = goEvolutionMain.GetComponent<BookManager>();
		
		// Both figures sit at the same offset (0,-140,0) in the room, so switching their active
		// states reads as one figure changing; the new one starts hidden, and neither reacts to
		// taps.
		goBeforeChara = MyLibrary.MyMethod.setInstantiate("Chara/Chara" + beforeCharaNo);					// 進化前
		MyLibrary.MyMethod.setParrent(ref goBeforeChara, ref goRoom, Vector3.one, new Vector3(0,-140,0), "Under");
		ccBeforeChara = goBeforeChara.GetComponent<CharaCtrl>();
		uisBeforeChara = goBeforeChara.GetComponent<UISprite>();
		goBeforeChara.GetComponent<BoxCollider>().enabled = false;

		goAfterChara = MyLibrary.MyMethod.setInstantiate("Chara/Chara" + afterCharaNo);				// 進化後
		MyLibrary.MyMethod.setParrent(ref goAfterChara, ref goRoom, Vector3.one, new Vector3(0,-140,0), "Under");
		ccAfterChara = goAfterChara.GetComponent<CharaCtrl>();
		
		goAfterChara.SetActive(false);												// 非表示
		ccAfterChara.changeSprite ("hip1");
		goAfterChara.GetComponent<BoxCollider>().enabled = false;
		
		changeSprite(uisBeforeChara, "chara" + beforeCharaNo + "hip1");
		yield return new WaitForSeconds(0.5f);
		// エフェクト
		goEffect = MyLibrary.MyMethod.setInstantiate("Effect/EffectSleep");
		goEffect.transform.parent = goRoom.transform;
		MyLibrary.MyMethod.setLocalScale(ref goEffect, Vector3.one);
		MyLibrary.MyMethod.setLocalPosition(ref goEffect, new Vector3(50,5,0));	
	
		// Runs alongside the 2 s wait below; with loopSec 2 and waitSec 0.5 the breathing ends
		// about when the text appears.
		coroutine = hipRepetition(uisBeforeChara, 2f, 0.5f);	// 呼吸
		StartCoroutine(coroutine);
	
		yield return new WaitForSeconds(2f);
		TextChange.Instance.changeText("おや…？");
		
		yield return new WaitForSeconds(0.5f);
		coroutineAfter = ccAfterChara.hipRepetition(2,0.5f);			// 呼吸
		StartCoroutine(coroutineAfter);
		
		// ためます
		goBeforeChara.SetActive(false);
		// Flicker between the two figures: holds of 0.3, 0.3, 0.2 and 0.2 s, then seven pairs of
		// 0.1 s, 2.4 s in all, before the new figure stays.
		goAfterChara.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		goBeforeChara.SetActive(true);
		goAfterChara.SetActive(false);
		yield return new WaitForSeconds(0.3f);
		goBeforeChara.SetActive(false);
		goAfterChara.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		goBeforeChara.SetActive(true);
		goAfterChara.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		for(int i=0;i<7;i++)
		{
			goBeforeChara.SetActive(false);
			goAfterChara.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			goBeforeChara.SetActive(true);
			goAfterChara.SetActive(false);
			yield return new WaitForSeconds(0.1f);
		}
		
		goBeforeChara.SetActive(false);
		goAfterChara.SetActive(true);
		// The final swap and the effect change happen 0.5 s into the 1.0 s white fade.
		gcGame.startFadeInOutWhite(1.0f);
		yield return new WaitForSeconds(0.5f);
		
		
		Destroy(goEffect);
		goEffect = null;
		
		ccAfterChara.changeSpriteAndPrefix("yawn",0);
		// A 1-unit ping-pong over 0.01 s makes the new figure shake until iTween.Stop ends it
		// further down.
		iTween.MoveTo(goAfterChara, iTween.Hash("x", (goAfterChara.transform.localPosition.x - 1), "easeType", "linear", "isLocal", true, "time", 0.01f,"loopType",iTween.LoopType.pingPong));
		
		goEffect = MyLibrary.MyMethod.setInstantiate("Effect/EffectWakeUp");
		goEffect.transform.parent = goAfterChara.transform;
		MyLibrary.MyMethod.setLocalScale(ref goEffect, Vector3.one);
		MyLibrary.MyMethod.setLocalRotate(ref goEffect, Vector3.zero);
		MyLibrary.MyMethod.setLocalPosition(ref goEffect, new Vector3(-70,-65,0));
		
		// The wake-up effect faces forward unless the test below mirrors it.
		goEffect.GetComponent<TweenRotation>().from.y = 0;
		goEffect.GetComponent<TweenRotation>().to.y = 0;
		// 可変種に変化するかの判定
		if((CharaDataManager.Data.getSpecial()== false && CharaDataManager.Data.getCharaData("iEvol") == 2) || CharaDataManager.Data.getCharaDataStr("No") == "C3_5" )
		{
			
			// judgeEvolutuion has already written the new "iEvol" and setEvoChara the new "No", so
			// this test sees post-change values: the second stage change of a non-special
			// character, or a change into C3_5, mirrors the effect and moves it to (80,60).
			goEffect.transform.SetEulerAnglesY(-180);
			goEffect.GetComponent<TweenRotation>().from.y = -180;
			goEffect.GetComponent<TweenRotation>().to.y = -180;
			goEffect.transform.localPosition = new Vector3(80,60,0);
		}else
		{
		
			goEffect.transform.SetEulerAnglesY(0);
			goEffect.GetComponent<TweenRotation>().from.y = 0;
			goEffect.GetComponent<TweenRotation>().to.y = 0;
			goEffect.transform.localPosition = new Vector3(-60,45,0);
		}
		yield return new WaitForSeconds(3f);
		
		Destroy(goEffect);
		goEffect = null;
		
		ccAfterChara.changeSprite ("shut1");			// 寝てる顔
		yield return new WaitForSeconds(0.1f);
		
		// The old figure is destroyed only now, after the white fade has hidden the swap.
		Destroy(goBeforeChara);		// 消す
		goBeforeChara = null;

		Resources.UnloadUnusedAssets();
		iTween.Stop(goAfterChara);
		ccAfterChara.changeSpriteAndPrefix("stand",10);
		
		yield return new WaitForSeconds(0.5f);
		
		AudioController.Play("SE_Illusion");
		
		// afterCharaKind was set by judgEvoParam while the new form was chosen.
		string evolText = CharaDataManager.Data.charaParamData["Name"] + "が「" + afterCharaKind + "」に\r\n成長しました！";
		TextChange.Instance.changeText(evolText);
		
		goParticle.SetActive(true);
		goShine.SetActive(true);
		
		// A new form gets 8 s of text (two 4 s messages), an already known form 4 s.
		if(bNewFlg)
		{
			yield return new WaitForSeconds(4f);
			
			evolText = "この種類は初めて見る種類です！\r\nハムスター図鑑に登録されます。";
			TextChange.Instance.changeText(evolText);
			yield return new WaitForSeconds(4f);
			
		}else
		{
			yield return new WaitForSeconds(4f);
		}
		gcGame.startFadeInOutWhite(1.0f);
		yield return new WaitForSeconds(0.5f);
		goParticle.SetActive(false);
		goShine.SetActive(false);
		
		UserDataManager.Data.setBGMChange(1);
	
		// A new form stays on the book detail page with isPlay and bEvol still set; the page calls
		// endPlayEvolution by name to finish. A known form is torn down right here.
		if (bNewFlg) 
		{
			// iEvoChara is the charainfo row chosen by setEvoChara, used as the book entry to
			// show.
			bookMng.controlBookDetail(new string[]{"1",iEvoChara.ToString()});
			
			
			bookMng.setSNSButton(false);										// sns非表示
			TextChange.Instance.onOffUnderBg(false);							// 下のバー消す
			Destroy(goAfterChara);
			goAfterChara = null;
			
			yield return new WaitForSeconds(0.7f);
			goNewMark = MyLibrary.MyMethod.setInstantiate("Record/BookNewMark");
			MyLibrary.MyMethod.setParrent(ref goNewMark, ref gcGame.goPanel6, Vector3.one, new Vector3(0,-400,0), "Under");
			yield return new WaitForSeconds(1.3f);
			// Taps on the detail page are only accepted after the NEW mark has been up for 1.3 s.
			bookMng.onOffBookDetailCollider(true);
			bookMng.setBookDetailFunc("endPlayEvolution");
			
		} else 
		{
			// Same teardown as endPlayEvolution, without the book page and without the completion
			// check.
			TextChange.Instance.changeNomarlText(string.Empty);
			TextChange.Instance.setUnderBgParent(gcGame.goPanel6);
			TextChange.Instance.onOffUnderBg(false);
			
			// 進化後の画像を破壊
			Destroy(goAfterChara);
			goAfterChara = null;
			
			
			// かわいがり画面へ戻る
			gcGame.delChara();
			gcGame.cultivateSceneOnOff(true);
			
			// 進化演出用のプレファブを破壊
			Destroy(goEvolutionMain);
			goEvolutionMain = null;
			bEvol = false;
			Resources.UnloadUnusedAssets();
			isPlay = false;
			// 図鑑表示(進化後、フッター表示時)
			StartCoroutine(gcGame.contrloEvoPopUp(new string[]{"1"}));
			
		}
	}
	
	/// <summary>
	/// Finishes the new-form path once the book detail page calls it by the name registered in
	/// playEvolution.
	/// </summary>
	IEnumerator endPlayEvolution()
	{
		// The registered callback name is cleared before the fades start.
		bookMng.setBookDetailFunc(string.Empty);
		
		if(goNewMark)
		{
			// The NEW mark shrinks to zero over 1 s before the white fade begins.
			iTween.ScaleTo(goNewMark, iTween.Hash("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 1f));
			yield return new WaitForSeconds(1f);
		}
		
		gcGame.startFadeInOutWhite(1.2f);
		yield return new WaitForSeconds(0.6f);
		
		// NEWマークを消す
		if(goNewMark)
		{
			Destroy(goNewMark);
			goNewMark = null;
		}
		
		if(bComp)
		{
			StartCoroutine(gcGame.MoveScene(new string[]{"CompEndScene"}));	// 完成を表示して完成時用エンディングを再生
			// 図鑑オフ
			bookMng.controlBookDetail(new string[]{"0"});
			// ハムコロ消去
			gcGame.delChara();
		}
		else
		{
			// 図鑑オフ
			bookMng.controlBookDetail(new string[]{"0"});
			// ハムコロ消去
			gcGame.delChara();
			
			// かわいがり画面オン
			gcGame.cultivateSceneOnOff(true);
			
			// フッターオン
			if(gcGame.goFooterFrame.activeSelf)
			{
				gcGame.callFooterChara();
			}
		}
		
		TextChange.Instance.changeNomarlText(string.Empty);
		TextChange.Instance.setUnderBgParent(gcGame.goPanel6);
		TextChange.Instance.onOffUnderBg(false);
		
		Destroy(goEvolutionMain);
		goEvolutionMain = null;
		
		// On the new-form path both flags are cleared only here, so playEvolution stays blocked
		// until the detail page has been closed.
		bEvol = false;
		isPlay = false;
		
		Resources.UnloadUnusedAssets();
		
		// 図鑑表示
		StartCoroutine(gcGame.contrloEvoPopUp(new string[]{"1"}));
	}
	public IEnumerator judgeEvolutuion()
	{
		// Waits one frame at a time until the character data has loaded.
		while( CharaDataManager.Data.charaParamData == null )
		{
			yield return 0;
		}
		
		bCtypeRoot = false;
		// May start playStressDead and set bStressDead; an empty "No" means no character is
		// present.
		stressDeadChk();
		if(CharaDataManager.Data.charaParamData["No"].Length == 0 || bStressDead)
		{
			yield break;
		}
		
		// At stage 0 this may start playStressDead and set bTimeDead; at later stages it only sets
		// bDie, handled below.
		timeDeadChk();
		yield return new WaitForSeconds (0.1f);
		if(bTimeDead)
		{
			yield break;
		}
		
		// A stress level at or over the limit ends the check even when bDeadPlay was false and no
		// death was shown.
		if(CharaDataManager.Data.getCharaData("iStress") >= gcGame.getStressLimit())
		{
			yield break;
		}
		
		Debug.Log("LiveSystemRoutine judgeEvolutuion gcNT.Date :: " + gcNT.Date);
		//寿命が72時間生きて赤ちゃんで死んだ時の対策
		if(CharaDataManager.Data.getCharaDataStr("iEvol") == "0")
		{
			// With iBabyDeadTime 47, a stage-0 character whose PlayTime is 48 hours back never
			// evolves here, even when timeDeadChk did nothing because bDeadPlay was false.
			NowDateTime = gcNT.Date;
			JudgeTime = DateTime.FromBinary(long.Parse(CharaDataManager.Data.getCharaDataStr("PlayTime")));
			if((NowDateTime - JudgeTime).TotalHours >= iBabyDeadTime)
			{
				yield break;
			}
		}
		// An empty "evol" is filled with the next deadline from getEvolTime; it is stored with
		// DateTime.ToString() and read back with DateTime.Parse.
		if(CharaDataManager.Data.charaParamData["evol"] == string.Empty)
		{
			CharaDataManager.Data.charaParamData["evol"] = getEvolTime().ToString();
		}
		DateTime evolDate = DateTime.Parse(CharaDataManager.Data.charaParamData["evol"]);
		if(CharaDataManager.Data.charaParamData["iEvol"] == "0" && !bDie)
		{
			if(evolDate <= gcNT.Date)
			{
				// "iEvol" is raised before getEvolTime runs, because getEvolTime picks its offset
				// from the stage: with start T, stage 0 waits for T+24h, and once that has passed
				// the new deadline becomes T+72h.
				CharaDataManager.Data.charaParamData["iEvol"] = "1";
				CharaDataManager.Data.charaParamData["evol"] = getEvolTime().ToString();
				
				// 進化生物を決める
				setEvoChara(1);
				bEvol = true;	// 第一段階進化

				//LocalPush処理
				pm.cancelLocalPush("evol" + UserDataManager.Data.getNowChara().ToString());
				pm.evoPush();
			}


		}else if(CharaDataManager.Data.charaParamData["iEvol"] == "1" && !bDie )
		{
			// At stage 1 the deadline is start + 72h; the deadline written for stage 2 is start +
			// 120h or 312h, as chosen in getEvolTime.
			if(evolDate <= gcNT.Date)
			{
				CharaDataManager.Data.charaParamData["iEvol"] = "2";
				CharaDataManager.Data.charaParamData["evol"] = getEvolTime().ToString();

				// 進化生物を決める
				setEvoChara(1);

				bEvol = true;	// 第二段階進化
			}
			
		}
		// Passes the parameters to CharaDataManager for the current slot whether or not a stage
		// changed.
		CharaDataManager.Data.setCharaParam(UserDataManager.Data.getNowChara());
		
		if(!bDie && bEvol)
		{
			
				// Checked after setEvoChara has unlocked the new form, so a just-unlocked last
				// entry counts toward completion.
				if(UserDataManager.Data.getBookNum() >= gcGame.iCharaKind && UserDataManager.Data.getUserData ("iComp") == 0)
				{
					bComp = true;
				}
				else
				{
					bComp = false;
				}
			// Started by name so skipPlayEvolution can stop it with
			// StopCoroutine("playEvolution").
			StartCoroutine("playEvolution");

				
		}
		else if( bDie )
		{
			// Death path: records the dying character as parent data for the ending dialogue and
			// starts playDead by name so skipPlayDead can stop it.
			bJugdeReview = true;
			
			parentNo = (CharaDataManager.Data.getCharaParam(UserDataManager.Data.getNowChara()))["No"];
			iMatchMakingHum = UserDataManager.Data.getNowChara();
			iEDPlace = 2;
			if(parentNo.Substring(0,1) == "C")
			{
				bCtype = true;
			}else
			{
				bCtype = false;
			}
			
			StartCoroutine("playDead");
		}
		// Each yield break above skips this, leaving bDeadPlay unchanged.
		setDeadPlay(false);
	}
	
	
	/// <summary>
	/// Shows three effect children 0.2 s apart, hides them, then restarts itself by name, so it
	/// loops until stopped by name; the first cycle takes 1.4 s and each later one 0.4 s more,
	/// because all four waits grow by 0.1.
	/// </summary>
	IEnumerator sleepOnOff()
	{
		goEffectChild1.SetActive(true);
		yield return new WaitForSeconds(firstWait);
		goEffectChild2.SetActive(true);
		yield return new WaitForSeconds(firstWait);
		goEffectChild3.SetActive(true);
		yield return new WaitForSeconds(secondWait);
		
		goEffectChild1.SetActive(false);
		goEffectChild2.SetActive(false);
		goEffectChild3.SetActive(false);
		yield return new WaitForSeconds(secondWait);
		firstWait += 0.1f;
		secondWait += 0.1f;
		StartCoroutine("sleepOnOff");

	}
	#endregion
	#region ここから死亡演出関係

	/// <summary>
	/// Reloads EDMaster from the textName entry of the "sister" asset dictionary; the fresh table
	/// also drops the name substitutions manageTalkED wrote into its rows.
	/// </summary>
	public void setMasterText(string textName)
	{
		dctED = abd.getABAssetDict<TextAsset>("sister");
		EDMaster = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dctED[textName], bWait:false); 
	}
	
	
	/// <summary>
	/// Death sequence: shows the character in its room, narrows black bars, slows its breathing,
	/// widens the bars again and starts the ending dialogue.
	/// </summary>
	IEnumerator playDead()
	{
		if(isPlay)
		{
			yield break;
		}
		isPlay = true;
		
		gcGame.chnageActiveBalloon(false);
		
		UserDataManager.Data.setBGMChange(0);
		AudioController.StopAll();
		if(bShowFade)
		{
			gcGame.startFadeInOutWhite(0.5f);
			yield return new WaitForSeconds(0.25f);
			setShowFade(false);
		}
		
		AudioController.PlayMusic("BGM_dead_bye",1,0,0);
		
		// EDMaster is the "ED" entry, while TopTalkTextArr below is the "sister" entry of the same
		// dictionary.
		dctED = abd.getABAssetDict<TextAsset>("sister");
		EDMaster = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dctED["ED"], bWait:false);
		
		// From here beforeCharaNo names the dying character, for its prefab and sprite names.
		beforeCharaNo = CharaDataManager.Data.charaParamData["No"];
		
		// These CSV indices go into base-class fields that the dialogue and saveParamED read
		// later.
		iSisterTextIndex = abd.getAssetBundleIndex("assets/text/sister.csv");
		iPersonalityTextIndex = abd.getAssetBundleIndex("assets/text/personality.csv");
		iPersonalityCsvIndex = iPersonalityTextIndex;
		iCharaNameCsvIndex = abd.getAssetBundleIndex("assets/text/charaname.csv");
		
		gcGame.cultivateSceneOnOff(false);
		dTalkText = abd.getABAssetDict<TextAsset> ("sister");
		TopTalkTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dTalkText["sister"],false);
		iCharaInfoCsvIndex = abd.getAssetBundleIndex("assets/text/charainfo.csv");
		TextChange.Instance.setDeadEnd(true);
		
		goDeadEDPanel = MyLibrary.MyMethod.setInstantiate("ED/DeadEDPanel");
		MyLibrary.MyMethod.setParrent(ref goDeadEDPanel, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
		
		goDeadEDPanelBg = goDeadEDPanel.transform.FindChild("Bg").gameObject;
		uisDeadEDPanelBg = goDeadEDPanelBg.GetComponent<UISprite>();
		uisDeadEDPanelBg.spriteName = "box_back" + im.getSetInterior(1);		// インテリア読み込み
		
		uisTopBlack = goDeadEDPanel.transform.FindChild("Bg/Top").gameObject.GetComponent<UISprite>();
		uisUnderBlack = goDeadEDPanel.transform.FindChild("Bg/Under").gameObject.GetComponent<UISprite>();
		
		goBeforeChara = MyLibrary.MyMethod.setInstantiate("Chara/Chara" + beforeCharaNo);
		MyLibrary.MyMethod.setParrent(ref goBeforeChara, ref goDeadEDPanel, Vector3.one, new Vector3(0,-100,0), "Under");
		uisBeforeChara = goBeforeChara.GetComponent<UISprite>();
		uisBeforeChara.depth = 9;
		uisaBeforeChara = goBeforeChara.GetComponent<UISpriteAnimation>();
		ccBeforeChara = goBeforeChara.GetComponent<CharaCtrl>();
		// The figure stays hidden for the first 0.5 s and does not react to taps.
		goBeforeChara.SetActive(false);
		ccBeforeChara.changeSprite("hip1");
		goBeforeChara.GetComponent<BoxCollider>().enabled = false;
		
		yield return new WaitForSeconds(0.5f);

		goBeforeChara.SetActive(true);
		
		coroutine = hipRepetition(uisBeforeChara, 3f, 0.5f);	// 呼吸
		StartCoroutine(coroutine);
		
		// The bars narrow one unit per step, each step waiting at least 0.01 s: a height of 100
		// takes 100 steps, at least a second, and the same count widens them again below.
		int iBaseHeight = uisTopBlack.height;
		for(int i=0;i<iBaseHeight;i++)
		{
			uisTopBlack.height--;
			uisUnderBlack.height--;
			yield return new WaitForSeconds(0.01f);
		}
		if( SyncExecMng.instance.haveID() )
		{
			
		}
		
		yield return new WaitForSeconds(0.5f);
		// The 3 s breathing loop is stopped and the sprite animation turned off before the frames
		// are set by hand.
		StopCoroutine (coroutine);
		coroutine = null;
		uisaBeforeChara.enabled = false;
		
		// Slowing breaths: each frame is held 0.1 + fKeisu × 1.2 s with fKeisu rising from 0.2 to
		// 0.8, giving 0.34, 0.46, 0.58, 0.70, 0.82, 0.94 and 1.06 s, each used twice, 9.8 s in
		// all.
		float waitSec = 0.1f;
		float loopSec = 5f;
		float fKeisu = 0.2f;
		for(int i = 0; i < 7; i++)
		{
			changeSprite(uisBeforeChara,"chara" + beforeCharaNo + "hip1");
			yield return new WaitForSeconds((float)(waitSec + fKeisu * 1.2f));
			changeSprite(uisBeforeChara,"chara" + beforeCharaNo + "hip2");
			yield return new WaitForSeconds((float)(waitSec + fKeisu * 1.2f));
			loopSec -= waitSec * 2;
			fKeisu += 0.1f;
		}
		
		// The last frame is held 3.5 s before the bars widen.
		changeSprite(uisBeforeChara,"chara" + beforeCharaNo + "hip1");
		yield return new WaitForSeconds(3.5f);
		
		for(int i=0;i<iBaseHeight;i++)
		{
			uisTopBlack.height++;
			uisUnderBlack.height++;
			yield return new WaitForSeconds(0.01f);
		}
		yield return new WaitForSeconds(2.5f);
		// The room background and figure are hidden, not destroyed: for a non-"C" character the
		// "baby" row later moves and shows goDeadEDPanelBg.
		goDeadEDPanelBg.SetActive(false);
		goBeforeChara.SetActive(false);
		goDeadEDPanel.transform.FindChild("SkipBtn").gameObject.SetActive(false);
		// From here a tap on the text bar calls preManageTalkED on this manager.
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalkED";
		TextChange.Instance.onOffUnderBg(true);
		goTalkBg = MyLibrary.MyMethod.setInstantiate("Common/TalkBg");
		MyLibrary.MyMethod.setParrent(ref goTalkBg, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
		TweenAlpha.Begin(goDeadEDPanel, 1, 0);
		TextChange.Instance.onOffNameBg(false);
		yield return new WaitForSeconds(1.5f);
		TextChange.Instance.setUnderBgParent(gcGame.goPanel5);
		TextChange.Instance.onOffUnderBg(false);
		TextChange.Instance.onOffUnderBg(true);
		TextChange.Instance.setBoTextBg(true);
		TextChange.Instance.setEndColliderOff(false);
		bTextCollider = true;
		isPlay = false;
		UserDataManager.Data.setBGMChange(1);
		// First row of the ending table: 24 for "C" characters, 0 for the others.
		if(bCtype)
		{
			index = 24;
		}else
		{
			index = 0;
		}
		
		// "0" means the first row starts without delay.
		preManageTalkED(new string[]{"0"});
	}
	
	/// <summary>
	/// Jumps straight to the state playDead reaches at its end and starts the dialogue.
	/// </summary>
	void skipPlayDead()
	{
		setShowFade(false);
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
		TextChange.Instance.setUnderBgParent(gcGame.goPanel5);
		goDeadEDPanel.transform.FindChild("SkipBtn").gameObject.SetActive(false);
		// Works because judgeEvolutuion started playDead with the string overload.
		base.StopCoroutine("playDead");
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalkED";
		TextChange.Instance.onOffUnderBg(true);
		goTalkBg = MyLibrary.MyMethod.setInstantiate("Common/TalkBg");
		MyLibrary.MyMethod.setParrent(ref goTalkBg, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
		
		bTextCollider = true;
		TextChange.Instance.setEndColliderOff(false);
		TextChange.Instance.setBoTextBg(true);
		TextChange.Instance.onOffNameBg(false);

		parentNo = (CharaDataManager.Data.getCharaParam(UserDataManager.Data.getNowChara()))["No"];
		isPlay = false;
		UserDataManager.Data.setBGMChange(1);
		// A "C" character's panel and figure are destroyed, since the "baby" row, which uses the
		// panel background and bars, redirects to row 26 when bCtype is set; other characters only
		// have them hidden.
		if(bCtype)
		{
			index = 24;
			Destroy(goDeadEDPanel);
			goDeadEDPanel = null;
			
			Destroy(goBeforeChara);
			goBeforeChara = null;
			
		}else
		{
			index = 0;
			goDeadEDPanelBg.SetActive(false);
			goBeforeChara.SetActive(false);
		}
		
		preManageTalkED(new string[]{"0"});
	}
	
	/// <summary>
	/// A tap while a row is typing: stops the row coroutine and the typewriter and shows the whole
	/// text at once.
	/// </summary>
	public void skipTextED()
	{
		base.StopCoroutine("manageTalkED");
		
		TextChange.Instance.StopCoroutine("textWriter");
		TextChange.Instance.onOffEndMark(true);
		if(!bTextCollider)
		{
			TextChange.Instance.setBoTextBg(false);
		}else
		{
			TextChange.Instance.setBoTextBg(true);
		}
		// manageTalkED has already moved index past the shown row when it finished, hence index-1;
		// '@' handling is left to _TextReplacement.
		TextChange.Instance.uilTextObj.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(EDMaster[index-1,1],'@');
		// The next tap goes back to preManageTalkED with no delay.
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalkED";
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{"0"};

	}
	

	// 文字送りのボタンを押したとき
	public void preManageTalkED(string[] strArrArg)
	{
		// While the row runs, a tap goes to skipTextED instead of starting another row.
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "skipTextED";
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{iTextIndex.ToString(),index.ToString(),"1"};
		// Started by name so skipTextED can stop it; strArrArg[0] is the delay in seconds, so "0"
		// starts the row at once.
		StartCoroutine("manageTalkED",float.Parse(strArrArg[0]));
	}
	
	/// <summary>
	/// Shows one dialogue row and acts on its command in column 3. Branches that jump elsewhere
	/// restart this coroutine or another one and yield break, which skips the shared tail. All
	/// others fall through to the tail, which fills placeholders, types the text while bTextChange
	/// is still true, sets the face and moves index on by one.
	/// </summary>
	public IEnumerator manageTalkED(float textDelay = 0)
	{
		// Rows that put their text up themselves set bTextChange to false so the tail does not
		// type it again.
		bTextChange = true;
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "skipTextED";
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{iTextIndex.ToString(),index.ToString(),"1"};
		
		// At row 50 a dead character off the C route goes on to row 51 instead.
		if( bDie && index == 50 && !bCtypeRoot )
		{
			index = index + 1;
		}
		
		DebugLogger.Log("index :: " + index);
		TextChange.Instance.uilTextObj.text = string.Empty;
		yield return new WaitForSeconds(textDelay);
		
		if(EDMaster[index,0] != string.Empty)
		{
			TextChange.Instance.onOffNameBg(true);
			TextChange.Instance.setName(EDMaster[index,0]);
		} else
		{
			TextChange.Instance.onOffNameBg(false);
		}
		
		if(!TextChange.Instance.goText.activeSelf)
		{
			TextChange.Instance.goText.SetActive(true);
		}
		
		// 確認ポップアップ
		if(goCallYesNo)
		{
			// A yes/no popup left from the previous row is removed before the next row is handled.
			Destroy(goCallYesNo);
			goCallYesNo = null;
		}
		
		// 赤ちゃんのときに画面を切り替えて
		if(EDMaster[index,3] == "baby" )
		{
			// "C" characters and characters not at stage "2" jump to row 26 with no delay.
			if( bCtype || CharaDataManager.Data.charaParamData["iEvol"] != "2")
			{
				index = 26;
				StartCoroutine("manageTalkED",0f);
				yield break;
			}
			
			AudioController.StopAll();
			AudioController.PlayMusic("BGM_dead_bye_born",1,0,0);
			
			goBaby = MyLibrary.MyMethod.setInstantiate("ED/Baby");
			MyLibrary.MyMethod.setParrent(ref goBaby, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
			uisUnderBlack.gameObject.SetActive(false);
			uisTopBlack.gameObject.SetActive(false);
			
			// Moving the background to panel 5 takes it out from under goDeadEDPanel, which
			// playDead faded out with TweenAlpha, and the hidden bars let the full room show.
			goDeadEDPanelBg.transform.parent = gcGame.goPanel5.transform;
			goDeadEDPanelBg.SetActive(true);
		}else if(EDMaster[index,3] == "fade" )
		{
			// This row is never typed: a 2.4 s white fade starts and the next row follows after a
			// 1.4 s delay.
			gcGame.startFadeInOutWhite(2.4f);
			index += 1;
			StartCoroutine("manageTalkED",1.4f);
			yield break;
		}else if(EDMaster[index,3] == "babyHide")
		{
			// Leaving the baby scene: the music and the lady figure come back, and uisLadyFace is
			// set again for the tail's face column.
			AudioController.StopAll();
			AudioController.PlayMusic("BGM_dead_bye",1,0,0);
			
			
			Destroy(goBaby);
			goBaby = null;
			
			goDeadEDPanelBg.SetActive(false);
			goLady = MyLibrary.MyMethod.setInstantiate("ED/Lady");
			MyLibrary.MyMethod.setParrent(ref goLady, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
			uisLadyFace = goLady.transform.FindChild("Face").gameObject.GetComponent<UISprite>();
			goHam1 = goLady.transform.FindChild("Hum1").gameObject;
		}else if(EDMaster[index,3] == "BabyConfirm" )
		{
			// Yes goes to callCase, No to depositConfirm. The previous row's text is shown at once
			// and, with bTextChange false, the tail does not type this row, though index still
			// advances.
			callYesNo();
			goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "callCase";
			goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strFuncName = "depositConfirm";
			
			tmpStr = EDMaster[index-1,1];
			TextChange.Instance.changeNomarlText(tmpStr);
			bTextChange = false;
			TextChange.Instance.setBoTextBg(true);
		}else if(EDMaster[index,3] == "DepositConfirm" )
		{
			// Yes goes to execDepositED, No to callCase.
			callYesNo();
			goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "execDepositED";
			goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strFuncName = "callCase";
			tmpStr = EDMaster[index-1,1];
			TextChange.Instance.changeNomarlText(tmpStr);
			bTextChange = false;
			// CancelBtn is only retargeted when a case object exists.
			if( goCase )
			{
				goCancelBtn = goCase.transform.FindChild("CancelBtn").gameObject;
				goCancelBtn.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			}

		}else if(EDMaster[index,3] == "CTypeConfirm")
		{
			// The text bar stops taking taps so only the two buttons can move on: Yes calls
			// startGetBaby with "0", No calls cCypeGet with "1".
			TextChange.Instance.setEndColliderOff(true);
			TextChange.Instance.setBoTextBg(false);
			
			callYesNo();
			BtnMng btnMngYes = goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>();
			goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<UISprite>().spriteName = "button_baby";
			goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<UISprite>().MakePixelPerfect();
			
			
			BtnMng btnMngNo = goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>();
			btnMngNo.strSEName = "SE_button2";
			goCallYesNo.transform.FindChild("No").gameObject.GetComponent<UISprite>().spriteName = "button_mysterykid";
			goCallYesNo.transform.FindChild("No").gameObject.GetComponent<UISprite>().MakePixelPerfect();
			
			btnMngYes.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			btnMngYes.strFuncName = "startGetBaby";
			btnMngYes.strArrArg = new string[]{"0"};
			
			btnMngNo.strFuncName = "cCypeGet";
			btnMngNo.strArrArg = new string[]{"1"};
			btnMngNo.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			
		}
		else if(EDMaster[index,3] == "CaseMatchMaking" )
		{
			// For "C" characters this row does nothing beyond the shared tail.
			if(bCtype)
			{
				
			}else
			{
				dOpText = abd.getABAssetDict<TextAsset> ("opcsv");
				OPTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dOpText["Op"],bWait:false);
				PersonalityTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dOpText["Personality"],bWait:false);
				
				// setHamSelectMatchMaking must have created goCase, which is read just below.
				setHamSelectMatchMaking();
				
				goCancelBtn = goCase.transform.FindChild("CancelBtn").gameObject;
				goCancelBtn.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			}
			
		}else if(EDMaster[index,3] == "itemGet")
		{
			dCharaInfoText = abd.getABAssetDict<TextAsset> ("charainfo");
			CharaInfoTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dCharaInfoText["charaInfo"],bWait:false);
			
			// parentNo is taken from the current slot if it is still empty.
			if(parentNo == string.Empty)
			{
				parentNo = (CharaDataManager.Data.getCharaParam(UserDataManager.Data.getNowChara()))["No"];
			}
			// Coins are counted before the item screens; playItemGet shows the first of three, and
			// each screen's button calls the next.
			iGetMoney = chkCoinGetNum();
			
			playItemGet();	// ハムコインの前に処理を挟むので
			
		}else if(EDMaster[index,3] == "CoinGet")
		{
			// Coin row: when coins are due they are granted and the text is shown at once; the
			// shared tail is skipped, so this branch substitutes the placeholders and advances
			// index itself.
			TextChange.Instance.StopCoroutine("textWriter");
			
			dCharaInfoText = abd.getABAssetDict<TextAsset> ("charainfo");
			CharaInfoTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dCharaInfoText["charaInfo"],bWait:false);
			if(parentNo == string.Empty)
			{
				parentNo = (CharaDataManager.Data.getCharaParam(UserDataManager.Data.getNowChara()))["No"];
			}
			// 可変種に指定で戻ったコインだった場合、ここで0になってる
			iGetMoney = chkCoinGetNum();
			
			DebugLogger.Log("iGetMoneyiGetMoneyiGetMoneyiGetMoney() :: " + iGetMoney);
			if(iGetMoney > 0)
			{	
				// coinGet sets iGetMoney back to 0 after paying.
				coinGet();
				
				EDMaster[index,1] = EDMaster[index,1].Replace("□□",CharaDataManager.Data.charaParamData["Name"]);
				if(parentName != string.Empty)
				{
					EDMaster[index,1] = EDMaster[index,1].Replace("■■",parentName);
				}
				if(parentNameTmp != string.Empty)
				{
					EDMaster[index,1] = EDMaster[index,1].Replace("■■",parentNameTmp);
				}
			}else
			{
				// With no coins the row is skipped: index moves on and the next row starts through
				// preManageTalkED without a tap.
				index += 1;
				preManageTalkED(new string[]{"0"});
				yield break;
			}
			TextChange.Instance.changeNomarlText(EDMaster[index,1]);
			index += 1;
			yield break;
		}else if(EDMaster[index,3] == "Welcome")
		{
			// Shows the previous row's text at once and leaves only the two buttons to continue.
			callYesNo();
			goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			tmpStr = EDMaster[index-1,1];
			TextChange.Instance.StopCoroutine("textWriter");
			TextChange.Instance.changeNomarlText(tmpStr);
			bTextChange = false;
			TextChange.Instance.setEndColliderOff(true);
			TextChange.Instance.setBoTextBg(false);
			
			// For a dead character Yes goes to preSetHamSelectWelcome and No to notSelectBaby;
			// otherwise Yes goes to setHamSelectWelcome and No to the base class's preManageTalk.
			if(bDie)
			{
				goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "preSetHamSelectWelcome";
				goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strFuncName = "notSelectBaby";
				goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strArrArg = new string[]{string.Empty};
			}else
			{
				goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "setHamSelectWelcome";
				goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strFuncName = "preManageTalk";
				goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strArrArg = new string[]{"0"};
			}
		}else if(EDMaster[index,3] == "name")
		{
			callNamePlate();
			
			goNamePlate.transform.FindChild("Btns/Random").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			goNamePlate.transform.FindChild("Btns/OK").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			goNamePlate.transform.FindChild("Btns/Cancel").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			
		}else if(EDMaster[index,3] == "confirm")
		{	
			// The placeholder in this row is replaced with the name typed on the name plate; Yes
			// saves through saveParamED, while No only gets its target set here.
			TextChange.Instance.StopCoroutine("textWriter");
			tmpStr = EDMaster[index,1];
			
			tmpStr = tmpStr.Replace("【ハムスター名】",uilInputName.text);
			TextChange.Instance.changeText(tmpStr);
			callYesNo();
			goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "saveParamED";
			goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			bTextChange = false;
			
			// On the C route index jumps to 64, so the tail reads row 64's columns and leaves
			// index at 65.
			if(bCtypeRoot)
			{
				index = 64;
			}
		}else if(EDMaster[index,3] == "backMain")
		{
			// 初のホームに戻る場合の処理
			gcGame.startFadeInOutWhite(1.0f);
			// Back to the main screen: the teardown runs 0.5 s into a 1.0 s white fade.
			yield return new WaitForSeconds(0.5f);
			
			if(SyncExecMng.instance.haveID())
			{
				SyncExecMng.instance.StartCoroutine("goAllSync");
			}
			
			TextChange.Instance.StopCoroutine("textWriter");
			TextChange.Instance.changeNomarlText(string.Empty);
			TextChange.Instance.setUnderBgParent(gcGame.goPanel3);
			TextChange.Instance.onOffUnderBg(false);
			gcGame.setCoinNumParent(gcGame.goHeaderBtns);
			gcGame.setRoomName();
			
			Destroy(goTalkBg);
			goTalkBg = null;
			
			Destroy(goLady);
			goLady = null;
			
			// ハムコロ消去
			gcGame.delChara();
			
			// かわいがり画面オン
			gcGame.cultivateSceneOnOff(true);
			
			// The footer character is shown only when the current slot still holds a character
			// number.
			if(CharaDataManager.Data.getCharaParam(UserDataManager.Data.getNowChara())["No"].Length > 0)
			{
				gcGame.onOffFotterCharaObj(true);
			}else
			{		
				gcGame.onOffFotterCharaObj(false);
				gcGame.goFooterFrame.SetActive(false);
			}
			
			gcGame.returnMain();
			
			Destroy(goDeadEDPanel);
			goDeadEDPanel = null;
			Destroy(goBeforeChara);
			goBeforeChara = null;
			
			// The ending flags are reset so the next death or evolution starts from its initial
			// state.
			bCtypeRoot = false;
			bDie = false;
			bBaby = false;
			bWelcome = false;
			TextChange.Instance.setDeadEnd(false);
			TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalk";
			CharaDataManager.Data.changeCharaParam(UserDataManager.Data.getNowChara());
			
			parentName = string.Empty;
			Resources.UnloadUnusedAssets();
			// The review call happens once per death path and the flag is cleared.
			if(bJugdeReview)
			{
				gcGame.controlReview(new string[]{"1"});
			}
			bJugdeReview = false;
			yield break;
			
		}else if(EDMaster[index,3] == "CTypeBranch")
		{
			// chkCtypeGet decides; otherwise the next row continues in the base class's manageTalk
			// rather than manageTalkED.
			if(chkCtypeGet())
			{
				startCtypeGetMatchMakeing();
			}else
			{
				index += 1;
				StartCoroutine("manageTalk", 0);
			}
			yield break;
		}else if(EDMaster[index,3] == "DeleteSelect")
		{
			// Yes goes to callAlubum, No to deleteConfirm.
			if(!goCallYesNo)
			{
				callYesNo();
			}
			
			BtnMng goCallYesBtn = goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>();
			BtnMng goCallNoBtn = goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>();
			goCallYesBtn.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			goCallYesBtn.strFuncName = "callAlubum";
			goCallYesBtn.strArrArg = new string[]{};
			goCallNoBtn.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			goCallNoBtn.strFuncName = "deleteConfirm";
			goCallNoBtn.strArrArg = new string[]{};
		}else if(EDMaster[index,3] == "DeleteConfirm")
		{
			// Yes goes to noSaveAlbum, No to backDeleteSelect.
			if(!goCallYesNo)
			{
				callYesNo();
			}
			
			BtnMng goCallYesBtn = goCallYesNo.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>();
			BtnMng goCallNoBtn = goCallYesNo.transform.FindChild("No").gameObject.GetComponent<BtnMng>();
			goCallYesBtn.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			goCallYesBtn.strFuncName = "noSaveAlbum";
			goCallYesBtn.strArrArg = new string[]{};
			goCallNoBtn.BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			goCallNoBtn.strFuncName = "backDeleteSelect";
			goCallNoBtn.strArrArg = new string[]{};
		}
		else if(EDMaster[index,3] == "restart")
		{
			// The dialogue continues at row 21 in the base class's manageTalk.
			index = 21;
			StartCoroutine("manageTalk", 0);
			yield break;
		}else if(EDMaster[index,3] == "execMatchmaking")
		{
			// Continues at row 30 for "C" characters and 8 otherwise; the table is reloaded so the
			// tail works on a fresh copy of that row.
			if(bCtype)
			{
				index = 30;
			}else
			{
				index = 8;
			}
			setMasterText("ED");
		}else if(EDMaster[index,3] == "Juduge")
		{
			// Off the C route three rows are skipped: from row r the tail shows row r+3 and leaves
			// index at r+4.
			if(!bCtypeRoot)
			{
				index += 3;
			}
		}
		
		// Placeholders are written into EDMaster itself, so a row seen again keeps the first names
		// until setMasterText reloads the table. Replace swaps every occurrence, so once
		// parentName has filled "■■", the parentNameTmp step finds none left.
		EDMaster[index,1] = EDMaster[index,1].Replace("□□",CharaDataManager.Data.charaParamData["Name"]);
		if(parentName != string.Empty)
		{
			EDMaster[index,1] = EDMaster[index,1].Replace("■■",parentName);
		}
		if(parentNameTmp != string.Empty)
		{
			EDMaster[index,1] = EDMaster[index,1].Replace("■■",parentNameTmp);
		}

		if(bTextChange)
		{
			TextChange.Instance.changeText(EDMaster[index,1]);
		}
		
		// An empty face column leaves the lady figure as it is; otherwise the figure is created on
		// first use and its face set.
		if(EDMaster[index,2] != string.Empty)
		{
			if(!uisLadyFace)
			{
				goLady = MyLibrary.MyMethod.setInstantiate("ED/Lady");
				MyLibrary.MyMethod.setParrent(ref goLady, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
				uisLadyFace = goLady.transform.FindChild("Face").gameObject.GetComponent<UISprite>();
				goHam1 = goLady.transform.FindChild("Hum1").gameObject;
				
			}
			uisLadyFace.spriteName = EDMaster[index,2];
		}
		// Leaves index on the next row, which skipTextED relies on when it shows index-1.
		index += 1;
	}
	
	// 赤ちゃんで死んだ!
	public void startGetBaby()
	{
		// Bound to Yes on the "CTypeConfirm" popup. The ED entry is loaded again into EDTextArr
		// for the base talk loop, and the dialogue continues at row 13 through the base class's
		// preManageTalk instead of preManageTalkED.
		DebugLogger.Log("startGetBaby :: " + iCoiceChara);
		bCtypeRoot = false;
		TextChange.Instance.setEndColliderOff(false);
		TextChange.Instance.setBoTextBg(true);
		UserDataManager.Data.updateUserData("iCTypeEvent","1");
		dTalkText = abd.getABAssetDict<TextAsset> ("sister");
		EDTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dTalkText["ED"],bWait:false);
		setTextArr(EDTextArr);
		bTextCollider = true;
		index = 13;
		setMasterText("ED");
		preManageTalk(new string[]{"0"});
	}

	public void notSelectBaby()
	{
		// Bound to No on the "Welcome" popup when bDie is set: the slot's "iShit" and "nextShit"
		// entries are cleared, its parameters deleted, and the dialogue goes on without a tap.
		UserDataManager.Data.updateUserData("iShit"+UserDataManager.Data.getNowChara().ToString(),"0");
		UserDataManager.Data.updateUserData("nextShit"+UserDataManager.Data.getNowChara().ToString(),string.Empty);
		
		GameObject.FindGameObjectWithTag("Manager").GetComponent<InteriorManager>().destroyShit();
		
		gcGame.setShitMark(false);
		CharaDataManager.Data.delCharaParam(UserDataManager.Data.getNowChara());
		CharaDataManager.Data.clearCharaParam();
		
		// If coins were still pending, iGetMoney is zeroed and passed as the "iMoney" value before
		// the coin text refreshes.
		if(iGetMoney > 0)
		{
			iGetMoney = 0;
			UserDataManager.Data.updateUserData("iMoney",iGetMoney);
			gcGame.updateCoinText();
		}
		
		bTextCollider = true;
		TextChange.Instance.setEndColliderOff(false);
		TextChange.Instance.setBoTextBg(true);
		preManageTalkED(new string[]{"0"});
	}
	
	public void saveParamED()
	{
		
		// The welcome path continues at row 54 and saves through the base class's saveParam, with
		// no parent data.
		if(bWelcome)
		{
			MatchMakingFlg = false;
			index = 54;
			
			saveParam();	// 両親無しで確認
			
			return;
		}
		
		// Saves the newly named character into slot iMatchMakingHum, which is the current slot
		// here, and continues at the row for the current route.
		iMatchMakingHum = UserDataManager.Data.getNowChara();
		
		// parentName falls back to the dying character's name.
		if(parentName == string.Empty)
		{
			parentName = CharaDataManager.Data.getCharaDataStr("Name");
		}
		if(bCtypeRoot)
		{
			// The C route uses choice 6 with no inherited stats.
			iCoiceChara = 6;
			iParentClever = 0;
			iParentPhys = 0;
			iParentLove = 0;
			newCharaNo = getCharaType();
		}
		if(newCharaNo == string.Empty)
		{
			newCharaNo = getCharaType();
		}
		CharaDataManager.Data.setInitParam(iMatchMakingHum);
		int iPhysTmp;
		int iCleverTmp;
		int iLoveTmp;
		
		DebugLogger.Log("iParentPhys :: " + iParentPhys);
		DebugLogger.Log("iParentClever :: " + iParentClever);
		DebugLogger.Log("iParentLove :: " + iParentLove);
		
		// Each stat is the chosen personality's base value (columns 2 to 4) plus the parent's stat
		// divided by gcGame.fTakeOver, rounded: base 10, parent 30, fTakeOver 3 gives 10 + 10 =
		// 20. Mathf.RoundToInt sends halves to the even number, so parent 25 with fTakeOver 2 adds
		// 12. iCoiceChara is 1-based, so choice 6 reads element 5.
		iPhysTmp = int.Parse(TextChange.Instance.getTextDetail(iPersonalityCsvIndex,iTmpPersonality[iCoiceChara-1],2)) + (int)Mathf.RoundToInt((float)iParentPhys/gcGame.fTakeOver);
		iCleverTmp = int.Parse(TextChange.Instance.getTextDetail(iPersonalityCsvIndex,iTmpPersonality[iCoiceChara-1],3)) + (int)Mathf.RoundToInt((float)iParentClever/gcGame.fTakeOver);
		iLoveTmp = int.Parse(TextChange.Instance.getTextDetail(iPersonalityCsvIndex,iTmpPersonality[iCoiceChara-1],4)) + (int)Mathf.RoundToInt((float)iParentLove/gcGame.fTakeOver);
		string[] strAryKey =  { "No", "Name", "iPhys", "iClever", "iLove", "Parent", "iGender" ,"Perso", "Parent"};
		string[] strAryValue = { newCharaNo
			,uilInputName.text
			,iPhysTmp.ToString()
			,iCleverTmp.ToString()
			,iLoveTmp.ToString()
			,string.Empty
			,iGender.ToString()
			,iTmpPersonality[iCoiceChara-1].ToString()
			,parentName
		};
		CharaDataManager.Data.updateCharaParamMulti(iMatchMakingHum,strAryKey,strAryValue);
		UserDataManager.Data.setNowChara(iMatchMakingHum);

		// The new character's "nextShit" timer starts at the current server time, and "evol" gets
		// the stage-0 deadline from getEvolTime.
		UserDataManager.Data.updateUserData("nextShit"+iMatchMakingHum.ToString(),gcNT.Date.ToBinary().ToString());
		UserDataManager.Data.updateUserData("iShit"+iMatchMakingHum.ToString(),"0");
		CharaDataManager.Data.charaParamData["evol"] = getEvolTime().ToString();
		
		gcGame.cancelCharaLocalPush(iMatchMakingHum);
		//LocalPush処理
		if(!pm)
		{
			pm =  GameObject.FindGameObjectWithTag("Manager").GetComponent<PushManager>();
		}
		pm.evoPush(iMatchMakingHum);
		pm.manpukuZeroPush(iMatchMakingHum);
		pm.babyTimeDeadPush(iMatchMakingHum);
		DebugLogger.Log("iCoiceChara :: " + iCoiceChara);
		
		// The charge is tested before the flag below is set, so the first time choice 6 yields
		// C1_1 nothing is taken; later ones cost iCTypeMoney.
		if(iCoiceChara == 6 && UserDataManager.Data.getUserData("iCTypeGetFlg") == 1)
		{
			UserDataManager.Data.updateUserMoney(-1 * iCTypeMoney);
			gcGame.updateCoinText();
			goMoveText = MyLibrary.MyMethod.setInstantiate("Common/MoveText");
			MyLibrary.MyMethod.setParrent(ref goMoveText, ref gcGame.goCoinNum, Vector3.one, goMoveText.transform.localPosition, "Under");
			// The floating amount text is destroyed after 3 s, while the field is cleared at once.
			StartCoroutine(waitForAddTapMob(goMoveText,StringWidthConverter.ConvertToFullWidth(iCTypeMoney.ToString())));
			Destroy(goMoveText,3);
			goMoveText = null;
		}
		
		if(iCoiceChara == 6 && newCharaNo == "C1_1")
		{
			UserDataManager.Data.updateUserData("iCTypeGetFlg","1");
		}
		
		// Finds the charainfo row whose column 0 matches the new number; with no match, entry 0 is
		// the one unlocked.
		int bookNo = 0;
		for(int i=0;i<TextChange.Instance.getTextArrLength(iCharaInfoCsvIndex,0);i++)
		{
			if(newCharaNo == TextChange.Instance.getTextDetail(iCharaInfoCsvIndex,i,0))
			{
				bookNo = i;
				break;
			}
		}
		
		if(!UserDataManager.Data.getBookDataArr(bookNo))
		{
			UserDataManager.Data.setBookDataArr(bookNo,true);
		}
		
		Destroy(goCase);
		goCase = null;
		
		Destroy(goNamePlate);
		goNamePlate = null;
		
		TextChange.Instance.setEndColliderOff(false);
		TextChange.Instance.setBoTextBg(true);
		// Next row: 64 on the C route, 58 after a death, 17 otherwise.
		if(bCtypeRoot)
		{
			index = 64;
		}else if(bDie)
		{
			index = 58;
		}else
		{
			index = 17;
		}
		
		TextChange.Instance.StopCoroutine("textWriter");
		preManageTalkED(new string[]{"0"});
		isChoicing = false;

		if( goCase )
		{
			Destroy(goCase);
			goCase = null;
		}
		
		if(goCallYesNo)
		{
			Destroy(goCallYesNo);
			goCallYesNo = null;
		}
		
		if( goNamePlate )
		{
			Destroy(goNamePlate);
			goNamePlate = null;
		}
	}
	
	public void preSetHamSelectWelcome()
	{
		// Opens the character selection for the welcome case at row 40; setHamSelectWelcome must
		// create goCase, which is read right after.
		dOpText = abd.getABAssetDict<TextAsset> ("opcsv");
		OPTextArr = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dOpText["Op"],bWait:false);
		
		index = 40;
		isChoicing = false;
		setHamSelectWelcome();
		goCancelBtn = goCase.transform.FindChild("CancelBtn").gameObject;
		goCancelBtn.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
		Destroy(goCallYesNo);
		goCallYesNo = null;
		StartCoroutine("manageTalkED", 0);
	}
	
	void callCase(){
		// Bound to Yes on "BabyConfirm" and No on "DepositConfirm": sets bBaby and starts row 13
		// at once.
		TextChange.Instance.setEndColliderOff(false);
		bTextCollider = true;
		bBaby = true;
		TextChange.Instance.setBoTextBg(true);
		index = 13;
		StartCoroutine("manageTalkED", 0);
	}
	
	void depositConfirm()
	{
		TextChange.Instance.setEndColliderOff(false);
		TextChange.Instance.setBoTextBg(true);
		// Bound to No on "BabyConfirm": starts row 15 at once.
		index = 15;
		StartCoroutine("manageTalkED", 0);
	}
	
	public void execDepositED()
	{
		// Bound to Yes on "DepositConfirm". preManageTalkED is called first, but manageTalkED
		// reads the row only after its first wait, so the data changes below are done by then.
		DepogitFlg = true;
		index = 17;
		bTextCollider = true;
		TextChange.Instance.setEndColliderOff(false);
		TextChange.Instance.setBoTextBg(true);
		preManageTalkED(new string[]{"0"});
		
		// Coins are counted before delCharaParam removes the current character's parameters.
		iGetMoney = chkCoinGetNum();
		DebugLogger.Log("iGetMoney() :: " + iGetMoney);
		
		iParentPhys = 0;
		iParentClever = 0;
		iParentLove = 0;
		
		if(parentName == string.Empty)
		{
			parentName = CharaDataManager.Data.getCharaDataStr("Name");
		}
		
		iMatchMakingHum = UserDataManager.Data.getNowChara();
		
		UserDataManager.Data.updateUserData("iShit"+UserDataManager.Data.getNowChara().ToString(),"0");
		UserDataManager.Data.updateUserData("nextShit"+UserDataManager.Data.getNowChara().ToString(),string.Empty);
		
		gcGame.setShitMark(false);
		CharaDataManager.Data.delCharaParam(UserDataManager.Data.getNowChara());
		CharaDataManager.Data.clearCharaParam();
		
		// The album is saved only when the "charaParam_" key for this slot still exists after the
		// deletion above.
		if(PlayerPrefs.HasKey("charaParam_" + iMatchMakingHum))
		{
			saveAlbum();
			
		}
	}
	
	private void playItemGet()
	{
		// Each call shows the next of three seed screens with sprite "special_food" + step; the
		// button calls playItemGet again until step 3, then endItemGet.
		string[] wordArr = {"\r\n", ":"};
		
		iSeedStep += 1;
		
		gcGame.controlItemGet(new string[]{"1"});
		
		gcGame.uisItemGet.spriteName = "special_food" + iSeedStep;
		gcGame.uisItemGet.MakePixelPerfect ();
		
		// わかりやすく一旦
		((TweenScale)gcGame.uisItemGet.gameObject.GetComponent<TweenScale>()).enabled = true;
		// The scale tween is enabled and rewound so it plays on every screen.
		gcGame.uisItemGet.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		
		if(iSeedStep == 1)
		{
			gcGame.uilItemGetTitle.text = "体力";
		}else if(iSeedStep == 2){
			gcGame.uilItemGetTitle.text = "かしこさ";
		}else if(iSeedStep == 3){
			gcGame.uilItemGetTitle.text = "なつかせ";
		}
		// wordArr[0] puts a line break into the title.
		gcGame.uilItemGetTitle.text += "の種を" + wordArr[0] + "手に入れた！";
		
		gcGame.uilDescription.gameObject.transform.parent.gameObject.SetActive(false);
		
		if(iSeedStep >= 3)
		{
			gcGame.bmItemGet.strFuncName = "endItemGet";
			gcGame.bmItemGet.strArrArg = new string[]{string.Empty};
		}else
		{
			gcGame.bmItemGet.strFuncName = "playItemGet";
			gcGame.bmItemGet.strArrArg = new string[]{string.Empty};
		}
		TextChange.Instance.setBoTextBg(true);
		bTextCollider = true;
		TextChange.Instance.setEndColliderOff(false);
	}
	
	public void endItemGet()
	{
		// Closes the item screen, resets the step count, switches EDMaster to the "sister" entry
		// and the base text array to TopTalkTextArr, then hands over to albumChk with the sister
		// text index.
		gcGame.controlItemGet(new string[]{"0"});
		iSeedStep = 0;
		
		TextChange.Instance.setBoTextBg(true);
		bTextCollider = true;
		TextChange.Instance.setEndColliderOff(false);
		setMasterText("sister");
		setTextArr(TopTalkTextArr);
		
		// evolEnd文を呼ぶために止める
		TextChange.Instance.StopCoroutine("textWriter");
		
		iTextIndex = iSisterTextIndex;
		albumChk();
	}
		
	
	//---------- コイン　獲得　--------
	
	public void coinGet()
	{
		
		// Pays iGetMoney through updateUserData("iMoney", ...), shows the coin screen bound to
		// delCoinGet and zeroes iGetMoney, so a second call pays nothing.
		DebugLogger.Log("iGetMoney() :: " + iGetMoney);
		
		if(iGetMoney > 0)
		{
			UserDataManager.Data.updateUserData("iMoney",iGetMoney);
			gcGame.updateCoinText();
			gcGame.controlItemGet(new string[]{"1"});
			
			gcGame.uisItemGet.spriteName = "item_money";
			gcGame.uisItemGet.MakePixelPerfect();
			
			gcGame.uilItemGetTitle.text = "ハムコイン×" + StringWidthConverter.ConvertToFullWidth(
					iGetMoney.ToString()) + "を\r\n手に入れた！";
			gcGame.uilDescription.gameObject.transform.parent.gameObject.SetActive(false);
			
			gcGame.bmItemGet.strFuncName = "delCoinGet";
			gcGame.bmItemGet.strArrArg = new string[]{string.Empty};
			
			TextChange.Instance.setBoTextBg(true);
			bTextCollider = true;
			TextChange.Instance.setEndColliderOff(false);
			iGetMoney = 0;
		}
		// After a death the three "iS_Food" entries are set to 1 even when no coins were paid.
		if(bDie)
		{
			UserDataManager.Data.updateUserData("iS_Food1",1);
			UserDataManager.Data.updateUserData("iS_Food2",1);
			UserDataManager.Data.updateUserData("iS_Food3",1);
		}
	}
	//-------------------
	
	
	
	public void delCoinGet()
	{
		// The CoinGet row already advanced index, so the next tap starts the following row.
		gcGame.controlItemGet(new string[]{"0"});
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalkED";
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{"0"};
	}
	
	#endregion
	/// <summary>
	/// Chooses the new form by scanning charainfo rows, then writes it to "No", sets afterCharaNo
	/// and unlocks its encyclopedia slot.
	/// </summary>
	void setEvoChara(int iCharaNo) 
	{
		string[] tmpArr;
		// judgeEvolutuion has already written the new stage, so the first change (stored "1")
		// looks for rows whose column 6 is "2", and the second ("2") for "3".
		int iEvol = int.Parse(CharaDataManager.Data.charaParamData["iEvol"]);
		iEvol++;
		
		beforeCharaNo = CharaDataManager.Data.charaParamData["No"];
		
		DebugLogger.Log("evolNo :: " + iEvol);
		int iNeedPhys;
		int iNeedClever;
		int iNeedLove;
		string result = string.Empty;

		iTextIndex = abd.getAssetBundleIndex("assets/text/charainfo.csv");
		// The last row is left out of the scan. A row is tested when its column 2 names the
		// current form, directly or in a ':'-separated list, and its column 6 matches; a later
		// qualifying row replaces an earlier one.
		for (int index = 0; index < TextChange.Instance.getTextArrLength(iTextIndex,0)-1; index++)
		{
			iNeedPhys = int.Parse(TextChange.Instance.getTextDetail(iTextIndex, index, 3));
			iNeedClever = int.Parse(TextChange.Instance.getTextDetail(iTextIndex, index, 4));
			iNeedLove = int.Parse(TextChange.Instance.getTextDetail(iTextIndex, index, 5));

			DebugLogger.Log("index :: " + index);
			DebugLogger.Log("iNeedPhys :: " + iNeedPhys);
			DebugLogger.Log("iNeedClever :: " + iNeedClever);
			DebugLogger.Log("iNeedLove :: " + iNeedLove);
			DebugLogger.Log("CharaDataManager.Data.charaParamData :: " + CharaDataManager.Data.charaParamData["No"]);
			DebugLogger.Log("iEvol :: " + iEvol);
			// 進化元のNoかどうかを抽出
			if (TextChange.Instance.getTextDetail(iTextIndex, index, 2) == CharaDataManager.Data.charaParamData["No"] && TextChange.Instance.getTextDetail(iTextIndex, index, 6) == iEvol.ToString())
			{
				result = judgEvoParam(index, iNeedPhys, iNeedClever, iNeedLove);
				if (result.Length > 0) 
				{
					evolNo = result;
					DebugLogger.Log("evolNo :: " + evolNo);
					//進化対象の画像は
					iEvoChara = index;
				}
			} else 
			{
				// 進化後のパターンに1種類以上の進化元が混ざっているもの
				tmpArr = TextChange.Instance.getTextDetail (iTextIndex, index, 2).Split (":" [0]);
				for (int j = 0; j < tmpArr.Length; j++) 
				{
					if (tmpArr [j] == CharaDataManager.Data.charaParamData ["No"] && TextChange.Instance.getTextDetail (iTextIndex, index, 6) == iEvol.ToString ()) 
					{
						//進化パターンが揃ったか判定
						// ここで進化できるものが一つ見つかればok
						evolNo = judgEvoParam (index, iNeedPhys, iNeedClever, iNeedLove);
						DebugLogger.Log("evolNo ::::::::: " + evolNo);
						if (evolNo.Length > 0) 
						{
							iEvoChara = index;
						}
					}
				}
			}
		}
		
		// If a row was chosen but evolNo is empty, that row's column 0 becomes the new form.
		if( iEvoChara != 999999 && evolNo == string.Empty)
		{
			evolNo = TextChange.Instance.getTextDetail (iTextIndex, iEvoChara, 0);
			DebugLogger.Log("evolNo ::::::::: " + evolNo);
		}
		
		// Analytics event keyed by the new form number.
		var EvolutionAnalicsRecord = new Dictionary<string, object> {{evolNo, 1}};
		Analytics.CustomEvent ("Evolution", EvolutionAnalicsRecord);
		
		// From here "No" holds the new form, which playEvolution's effect test and later
		// getEvolTime calls see.
		CharaDataManager.Data.charaParamData["No"] = evolNo;
		afterCharaNo = CharaDataManager.Data.charaParamData["No"];
		DebugLogger.Log("iEvoChara :: " + iEvoChara);
		// The encyclopedia slot is the row index in the info table, and bNewFlg only switches on
		// the first time that slot is unlocked. It is cleared before each check.
		bNewFlg = false;
		if(!UserDataManager.Data.getBookDataArr(iEvoChara))
		{
			UserDataManager.Data.setBookDataArr(iEvoChara, true);
			bNewFlg = true;
		}
	}

	// 進化対象かどうかを判定
	public string judgEvoParam(int index,int iNeedPhys,int iNeedClever,int iNeedLove)
	{
		// Returns column 0 of row index when the character qualifies, else an empty string. Every
		// needed stat must be reached. A row needing all three returns at once. Otherwise the
		// first nonzero need, in phys, clever, love order, decides: the row wins unless an earlier
		// single-stat row qualified with a higher stat, and a tie is a coin flip. Example: phys
		// 30, clever 30, a clever row already qualified; a phys row then ties. A row needing
		// nothing also qualifies.
		int iPhys = int.Parse(CharaDataManager.Data.charaParamData["iPhys"]);
		int iClever = int.Parse(CharaDataManager.Data.charaParamData["iClever"]);
		int iLove = int.Parse(CharaDataManager.Data.charaParamData["iLove"]);
		
		DebugLogger.Log("index :: " + index);
		DebugLogger.Log("iNeedPhys :: " + iNeedPhys);
		DebugLogger.Log("iNeedClever :: " + iNeedClever);
		DebugLogger.Log("iNeedLove :: " + iNeedLove);
		
		DebugLogger.Log("iPhys :: " + iPhys);
		DebugLogger.Log("iClever :: " + iClever);
		DebugLogger.Log("iLove :: " + iLove);
		tmpEvolNo = string.Empty;
		
		if (iNeedPhys <= iPhys && iNeedClever <= iClever && iNeedLove <= iLove)
		{
			// This case also sets the evolNo and afterCharaKind fields.
			if (iNeedPhys > 0 && iNeedClever > 0 && iNeedLove > 0) 
			{
				evolNo = TextChange.Instance.getTextDetail (iTextIndex, index, 0);
				DebugLogger.Log("evolNo :: " + evolNo);
				afterCharaKind = TextChange.Instance.getTextDetail (iTextIndex, index, 1);

				// 最終的にはここに来る
				return evolNo;
				
			} else if (iNeedPhys > 0) 
			{
				bPhys = true;
				if ((bClever && iPhys > iClever) || (bLove && iPhys > iLove) || (! bClever && ! bLove)) 
				{
					tmpEvolNo = TextChange.Instance.getTextDetail (iTextIndex, index, 0);
					afterCharaKind = TextChange.Instance.getTextDetail (iTextIndex, index, 1);

				// 同値判定
				} else if ((bClever && iPhys == iClever) || (bLove && iPhys == iLove)) 
				{
					// Random.Range with int bounds excludes the upper one, so this is 0 or 1 with
					// equal chance.
					if (UnityEngine.Random.Range (0, 2) == 1) 
					{
						tmpEvolNo = TextChange.Instance.getTextDetail (iTextIndex, index, 0);
						afterCharaKind = TextChange.Instance.getTextDetail (iTextIndex, index, 1);
						
					}
				}

				//--------------------------------
			} else if (iNeedClever > 0) 
			{
				bClever = true;
				if ((bPhys && iClever > iPhys) || (bLove && iClever > iLove) || (! bPhys && ! bLove)) 
				{
					tmpEvolNo = TextChange.Instance.getTextDetail (iTextIndex, index, 0);
					afterCharaKind = TextChange.Instance.getTextDetail (iTextIndex, index, 1);
				} else if ((bPhys && iPhys == iClever) || (bLove && iClever == iLove)) 
				{
					if (UnityEngine.Random.Range (0, 2) == 1) 
					{
						tmpEvolNo = TextChange.Instance.getTextDetail (iTextIndex, index, 0);
						afterCharaKind = TextChange.Instance.getTextDetail (iTextIndex, index, 1);
					}
				}
			} else if (iNeedLove > 0) 
			{
				bLove = true;
				if ((bPhys && iLove > iPhys) || (bClever && iLove > iClever) || (! bClever && ! bPhys)) 
				{
					tmpEvolNo = TextChange.Instance.getTextDetail (iTextIndex, index, 0);
					afterCharaKind = TextChange.Instance.getTextDetail (iTextIndex, index, 1);
				} else if ((bPhys && iPhys == iLove) || (bClever && iClever == iLove)) 
				{
					if (UnityEngine.Random.Range (0, 2) == 1) 
					{
						tmpEvolNo = TextChange.Instance.getTextDetail (iTextIndex, index, 0);
						afterCharaKind = TextChange.Instance.getTextDetail (iTextIndex, index, 1);
					}
				}
			} else if (iNeedPhys == 0 && iNeedClever == 0 && iNeedLove == 0 && tmpEvolNo.Length == 0) 
			{
				// 進化値が全部null
				tmpEvolNo = TextChange.Instance.getTextDetail (iTextIndex, index, 0);
				afterCharaKind = TextChange.Instance.getTextDetail (iTextIndex, index, 1);
			}
		}
		
		DebugLogger.Log("tmpEvolNo :: " + tmpEvolNo);
		DebugLogger.Log("afterCharaKind :: " + afterCharaKind);
		return tmpEvolNo;
	}
	
	/// <summary>
	/// Deadline = "start" + an offset by stage: 24h at "0", 72h at "1"; at "2", 120h for non-"C"
	/// forms and for evolNo C3_1, C3_3 or C3_4, 312h for other "C" forms. With start T at stage "1"
	/// it returns T+72h, an absolute time.
	/// </summary>
	public DateTime getEvolTime()
	{
		if(CharaDataManager.Data.charaParamData["iEvol"] == "0")
		{
			 refilling_time = new TimeSpan((int)firstEvoTime,0,0);
		}else if(CharaDataManager.Data.charaParamData["iEvol"] == "1")
		{
			 refilling_time = new TimeSpan((int)secondEvoTime,0,0);
		}else if(CharaDataManager.Data.charaParamData["iEvol"] == "2")
		{
			if(CharaDataManager.Data.charaParamData["No"].Substring(0,1) == "C")
			{
				// evolNo here is whatever the last setEvoChara or judgEvoParam left, since
				// judgeEvolutuion calls this before setEvoChara.
				if(evolNo == "C3_1" || evolNo == "C3_3" ||evolNo == "C3_4")
				{
					refilling_time = new TimeSpan((int)normalDeathTime,0,0);
				}else
				{
					refilling_time = new TimeSpan((int)specialDeathTime,0,0);
				}
			}else 
			{
				refilling_time = new TimeSpan((int)normalDeathTime,0,0);
			}
		}
		
		// "start" holds a DateTime.ToBinary value as a string.
		next_evo_time = DateTime.FromBinary(long.Parse(CharaDataManager.Data.getCharaDataStr("start"))) + refilling_time;
		DebugLogger.Log("next_evo_time :: " + next_evo_time);
		
		return next_evo_time;
	}
	
	public void stressDeadChk()
	{
		// Acts only when bDeadPlay is set and stress is at or over the limit; the snapshot is
		// taken while the character data still exists.
		if( CharaDataManager.Data.getCharaData("iStress") >= gcGame.getStressLimit() && bDeadPlay)
		{
			bStressDead = true;
			gcGame.cancelCharaLocalPush(UserDataManager.Data.getNowChara());
			deadCharaNo = CharaDataManager.Data.getCharaDataStr("No");
			deadCharaName = CharaDataManager.Data.getCharaDataStr("Name");
			deadGender = CharaDataManager.Data.getCharaDataStr("iGender");
			// While the album is full and unsaved, no second death sequence is started.
			if( bDelOK )
			{
				StartCoroutine("playStressDead");
			}
		}
	}
	
	public bool getStressDead()
	{
		return bStressDead;
	}
	private void callDelAlbumPopUp()
	{
		
		MyLibrary.MyMethod.FadeOnOff(true);
		// The first call creates the popup with the prefab's own text and buttons; later calls
		// restore the album-full text and bind Yes to callAlubumEnd and No to nonSaveAlbumConfirm,
		// undoing nonSaveAlbumConfirm's changes.
		if(!goDelAlbumPopUp)
		{
			goDelAlbumPopUp = MyLibrary.MyMethod.setInstantiate("Record/AlbumDel");
			MyLibrary.MyMethod.setParrent(ref goDelAlbumPopUp, ref gcGame.goPanel6, Vector3.one, new Vector3 (0, 0, 0), "Under");
			
		}else
		{
			goDelAlbumPopUp.transform.FindChild("Mng").gameObject.GetComponent<UILabel>().text = "思い出アルバムがいっぱいです。\r\n過去のアルバムをどれか消しますか？";
			goDelAlbumPopUp.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "callAlubumEnd";
			goDelAlbumPopUp.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strFuncName = "nonSaveAlbumConfirm";
		}
	}

	public IEnumerator callAlubumEnd()
	{
		// The popup is removed as a 1.2 s white fade starts, the album opens 0.6 s later at its
		// midpoint, and the delete buttons turn on after another 0.6 s.
		gcGame.startFadeInOutWhite(1.2f);
		
		Destroy(goDelAlbumPopUp);
		goDelAlbumPopUp = null;
		gcGame.controlDummyCollider(false);
		yield return new WaitForSeconds(0.6f);
		
		MyLibrary.MyMethod.FadeOnOff(false);
		
		gcGame.changeCommonText("アルバムを一つ以上削除してください。",true);
		goAlbumMain = MyLibrary.MyMethod.setInstantiate("Record/AlbumMain");
		
		MyLibrary.MyMethod.setParrent(ref goAlbumMain, ref gcGame.goPanel5, Vector3.one, new Vector3(0, 0, 0), "Under");
		goAlbumMain.name = "Album";
		goAlbumMain.transform.FindChild("PageTurnOver").gameObject.SetActive(false);
		
		goAlbumMain.transform.FindChild("BackBtn").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
		// Leaving the album calls delAlbumEnd.
		goAlbumMain.transform.FindChild("BackBtn").gameObject.GetComponent<BtnMng>().strFuncName = "delAlbumEnd";
		goAlbumMain.transform.FindChild("DeleteBtn").gameObject.SetActive(false);
		
		yield return new WaitForSeconds(0.6f);
		goAlbumMain.GetComponent<AlbumManager>().controlDelBtn(new string[]{"1"});
	}

	public void delAlbumEnd()
	{
		Destroy(goAlbumMain);
		goAlbumMain = null;
		// If the album is still full the popup returns; otherwise the save is tried again.
		if(CharaAlbumManager.Data.isMax())
		{
			callDelAlbumPopUp();
		}else
		{
			saveAlbumForDead();
		}
	}
	
	public void nonSaveAlbumConfirm()
	{
		// Asks to confirm losing the record; No goes back to callDelAlbumPopUp.
		goDelAlbumPopUp.transform.FindChild("Mng").gameObject.GetComponent<UILabel>().text = deadCharaName + "の思い出は残りません。\r\nよろしいですか？";
		goDelAlbumPopUp.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strFuncName = "nonSaveAlbum";
		goDelAlbumPopUp.transform.FindChild("No").gameObject.GetComponent<BtnMng>().strFuncName = "callDelAlbumPopUp";
	}

	public void nonSaveAlbum()
	{
		// Discards the record and runs the same cleanup as endPlayStressDead, without the delayed
		// sync and the footer character.
		bDelOK = true;
		Destroy(goDelAlbumPopUp);
		goDelAlbumPopUp = null;
		UserDataManager.Data.updateUserData("iShit"+UserDataManager.Data.getNowChara().ToString(),"0");
		UserDataManager.Data.updateUserData("nextShit"+UserDataManager.Data.getNowChara().ToString(),string.Empty);
		
		gcGame.setShitMark(false);

		goAnalitics();
		
		CharaDataManager.Data.delCharaParam(UserDataManager.Data.getNowChara());
		CharaDataManager.Data.clearCharaParam();
		MyLibrary.MyMethod.startFadeIn(ref gcGame.goPanel5, 0.5f);
		gcGame.showLoginBonusScratch();
		gcGame.setRoomName();
		gcGame.cultivateSceneOnOff(true);
		gcGame.controlDummyCollider(false);
		bTimeDead = false;
		bStressDead = false;
	}
	
	
	public void saveAlbumForDead()
	{
		// A full album sets bDelOK false and shows the popup, so endPlayStressDead does nothing
		// until the album path calls this again.
		if(CharaAlbumManager.Data.isMax())
		{
			bDelOK = false;
			callDelAlbumPopUp();
			gcGame.destroyCommonText();
			return;
		}
		
		bDelOK = true;		// ひとまず保存できる異状況
		int albumIndex = CharaAlbumManager.Data.getAlbumIndex();
		
		// DeadObj's LadyTalkManager composes the record message for the current slot.
		cntrolDeadObj(new string[]{"1"});

		goDeadObj.GetComponent<LadyTalkManager>().setMatchMakingHum(UserDataManager.Data.getNowChara());
		goDeadObj.GetComponent<LadyTalkManager>().setParentData();
		goDeadObj.GetComponent<LadyTalkManager>().setEDPlace(3);	
			
		int iPhotoNo = 1;
		// Photo 1 to 3 at stage 2 (the int upper bound is excluded), otherwise 1; the current
		// character data is still present because endPlayStressDead deletes it later.
		if(CharaDataManager.Data.getCharaData("iEvol") == 2)
		{
			iPhotoNo = UnityEngine.Random.Range(1,4);
		}
		
		string[] saveParam = {
			"charaNo",
			"recordMsg",
			"Name",
			"Gender",
			"iPhotoNo"
		};
		
		string[] saveVal = {
			deadCharaNo,
			goDeadObj.GetComponent<LadyTalkManager>().setRecordMsg(),
			deadCharaName
			,deadGender
			,iPhotoNo.ToString()
		};
		CharaAlbumManager.Data.updateCharaAlbumMulti(albumIndex,saveParam,saveVal);
		
		gcGame.changeCommonText(deadCharaName + "の思い出は\r\nおもいでアルバムに刻まれました。",false);
		// The button on this message calls endPlayStressDead.
		gcGame.changeCommentTextFunc("endPlayStressDead",MyLibrary.MyDataType.EnumBtnTarget.Manager,string.Empty);
	}

	#region ストレス死亡
	/// <summary>
	/// Used for stress deaths and for the stage-0 lifetime death in timeDeadChk: shows a still
	/// figure of deadCharaNo for 2.5 s, fades panel 4 out and shows the death message, whose button
	/// calls saveAlbumForDead.
	/// </summary>
	public IEnumerator playStressDead()
	{
		UserDataManager.Data.setBGMChange(0);
		AudioController.StopAll();
		AudioController.PlayMusic("BGM_die",1,0,0);

		gcGame.delChara();
		// The dummy collider turned on here is turned off again in nonSaveAlbum and
		// endPlayStressDead.
		gcGame.controlDummyCollider(true);
		
		goAfterChara = MyLibrary.MyMethod.setInstantiate("Chara/Chara" + deadCharaNo);
		MyLibrary.MyMethod.setParrent(ref goAfterChara, ref gcGame.goPanel5, Vector3.one, new Vector3(0,-140,0), "Under");
		ccAfterChara = goAfterChara.GetComponent<CharaCtrl>();
		// The animation is off so the figure stays on its hip1 frame.
		goAfterChara.GetComponent<UISpriteAnimation>().enabled = false;
		goAfterChara.GetComponent<UISprite>().spriteName = "chara" + deadCharaNo + "hip1";
		goAfterChara.GetComponent<BoxCollider>().enabled = false;
		gcGame.delChara();
		yield return new WaitForSeconds(2.5f);
		MyLibrary.MyMethod.startFadeOut(ref gcGame.goPanel4, 0.5f, false);
		yield return new WaitForSeconds(0.25f);
		
		Destroy(goAfterChara);
		goAfterChara = null;
		gcGame.cultivateSceneOnOff(false);

		gcGame.changeCommonText(deadCharaName + "はなんらかの病気により\r\n死亡していました…。",false);
		gcGame.changeCommentTextFunc("saveAlbumForDead",MyLibrary.MyDataType.EnumBtnTarget.Manager,string.Empty);
		UserDataManager.Data.setBGMChange(1);
	}
	
	public void endPlayStressDead()
	{
		gcGame.destroyCommonText();
		// With bDelOK false only the text is removed.
		if(bDelOK)
		{
			UserDataManager.Data.updateUserData("iShit"+UserDataManager.Data.getNowChara().ToString(),"0");
			UserDataManager.Data.updateUserData("nextShit"+UserDataManager.Data.getNowChara().ToString(),string.Empty);
			
			gcGame.setShitMark(false);
			
			// goAnalitics runs before delCharaParam because it reads the dying character's
			// "iEvol".
			goAnalitics();
			
			CharaDataManager.Data.delCharaParam(UserDataManager.Data.getNowChara());
			CharaDataManager.Data.clearCharaParam();
			MyLibrary.MyMethod.startFadeIn(ref gcGame.goPanel5, 0.5f);
			
			// allSync runs 0.15 s later through Invoke.
			Invoke("allSync", 0.15f);
			
			gcGame.showLoginBonusScratch();
			gcGame.setRoomName();
			
			gcGame.callFooterChara();
			gcGame.cultivateSceneOnOff(true);
			gcGame.controlDummyCollider(false);
			// Clearing both flags lets judgeEvolutuion and playEvolution proceed for the next
			// character.
			bTimeDead = false;
			bStressDead = false;
		}
	}
	
	private void goAnalitics()
	{
		// Stage-0 deaths are reported as "StressDeadBaby" and all others as "StressDead",
		// including the stage-0 lifetime death.
		if(CharaDataManager.Data.getCharaDataStr("iEvol") == "0")
		{
			var EvolutionAnalicsRecord = new Dictionary<string, object> {{"StressDead","StressDeadBaby"}};
			Analytics.CustomEvent ("StressDead", EvolutionAnalicsRecord);
		}else
		{
			var EvolutionAnalicsRecord = new Dictionary<string, object> {{"StressDead","StressDead"}};
			Analytics.CustomEvent ("StressDead", EvolutionAnalicsRecord);
		}
	}
	private void allSync()
	{
		SyncExecMng.instance.StartCoroutine("goAllSync");
	}
	#endregion

	private void skipPlayStressDead()
	{
	}
	
	public int getLifeSpan()
	{
		// Hours of life for the current form, iCTypeDeadTime for C3_2 and C3_5, else iDeadTime, as
		// last refreshed by timeDeadChk (312 and 120 by default).
		if(CharaDataManager.Data.charaParamData["No"] == "C3_2" || CharaDataManager.Data.charaParamData["No"] == "C3_5")
		{
			return iCTypeDeadTime;
		}else
		{
			return iDeadTime;
		}
	}
	
	public void timeDeadChk()
	{
		// Does nothing unless bDeadPlay is set; stage 0 is timed from "PlayTime", later stages
		// from "start".
		if(!bDeadPlay)
		{
			return;
		}
		
		iDeadTime = (int)normalDeathTime;
		iCTypeDeadTime = (int)specialDeathTime;
		
		//時間判定
		NowDateTime = gcNT.Date;
		if(CharaDataManager.Data.getCharaDataStr("iEvol") == "0")
		{
			JudgeTime = (DateTime.FromBinary(long.Parse(CharaDataManager.Data.getCharaDataStr("PlayTime"))));
			
			TimeSpan sabun = NowDateTime-JudgeTime;
			DebugLogger.Log("NowDateTime :: " + NowDateTime);
			DebugLogger.Log("PlayTime :: " + JudgeTime);
			DebugLogger.Log("TotalHours.Hours :: " + (int)sabun.TotalHours);
			// Stage 0 at iBabyDeadTime hours or more (47 by default) shows the death at once
			// through playStressDead.
			if(sabun.TotalHours >= iBabyDeadTime)
			{
				//死ぬ赤ん坊
				bTimeDead = true;
				deadCharaNo = CharaDataManager.Data.getCharaDataStr("No");
				deadCharaName = CharaDataManager.Data.getCharaDataStr("Name");
				deadGender = CharaDataManager.Data.getCharaDataStr("iGender");
				
				gcGame.cancelCharaLocalPush(UserDataManager.Data.getNowChara());
				StartCoroutine("playStressDead");
			}
		}else
		{
			// Later stages only set bDie, and judgeEvolutuion then starts playDead: with start T
			// and now T+121h a normal form dies (120h), while C3_2 waits until T+312h.
			JudgeTime = (DateTime.FromBinary(long.Parse(CharaDataManager.Data.getCharaDataStr("start"))));
			
			TimeSpan sabun = NowDateTime-JudgeTime;
			DebugLogger.Log("NowDateTime :: " + NowDateTime);
			DebugLogger.Log("JudgeTime :: " + JudgeTime);
			DebugLogger.Log("TotalHours.Hours :: " + (int)sabun.TotalHours);
			if(CharaDataManager.Data.charaParamData["No"] == "C3_2" || CharaDataManager.Data.charaParamData["No"] == "C3_5")
			{
				if(sabun.TotalHours >= iCTypeDeadTime && bDeadPlay)
				{
					bDie = true;
					gcGame.cancelCharaLocalPush(UserDataManager.Data.getNowChara());
				}
			}
			else if(sabun.TotalHours >= iDeadTime && bDeadPlay)
			{
				bDie = true;
				gcGame.cancelCharaLocalPush(UserDataManager.Data.getNowChara());
			}
		}
	}
	public bool getTimeDead()
	{
		return bTimeDead;
	}
	
	public IEnumerator playTimeDead()
	{
		// Only waits 0.5 s; the stage-0 lifetime death runs through playStressDead and adult
		// deaths through playDead.
		yield return new WaitForSeconds(0.5f);
	}
	#endregion
}
