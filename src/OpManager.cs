/*
 * Runs the opening scene: the scripted talk, picking a starter hamster, naming it and saving it as
 * the first character. Start waits for user data and leaves for MainScene if the opening was
 * already finished. Otherwise it reads the text CSV and starts manageTalk, which takes each row of
 * the op CSV and uses column 4 as a command that picks a branch. The selection and naming handlers
 * share iCoiceChara, iTmpPersonality and tmpStr. They also rewire the BtnMng on TextChange's text
 * background, so its strFuncName and strArrArg decide which method the next tap on the text calls.
 */
using UnityEngine;
using System.Collections;

using MyLibrary;

public class OpManager : MonoBehaviour {

	// ----------------------------------------------------------------------
	//UnityEngine.GameObject
	// ----------------------------------------------------------------------
	[System.NonSerialized] public GameMainManager gcGame;
	/// <summary>
	/// Op CSV row currently shown, copied from TextChange in manageTalk and passed as the middle
	/// argument of skipText.
	/// </summary>
	[System.NonSerialized] public int index;

	public GameObject goLady;
	[System.NonSerialized]	public UISprite uisLadyFace;
	public GameObject goName;
	[System.NonSerialized]	public UILabel uilName;
	public GameObject goHam1;
	[System.NonSerialized]	public UISprite uisHam1;
	/// <summary>
	/// Starting local position taken in Start; hamAttack tweens goHam1 back here after its jump.
	/// </summary>
	[System.NonSerialized]	public Vector3 ham1Pos;
	
	[System.NonSerialized] public GameObject goEffect;
	[System.NonSerialized] public GameObject goCase;
	[System.NonSerialized] public GameObject goFinger;
	/// <summary>
	/// Slots 0..5 hold the case children Ham1..Ham6, so a 1-based choice n lives at goNewHam[n -
	/// 1].
	/// </summary>
	[System.NonSerialized] public GameObject[] goNewHam = new GameObject[6];
	[System.NonSerialized] public GameObject goBtns;
	[System.NonSerialized] public GameObject goNamePlate;
	[System.NonSerialized] public UILabel uilInputName;
	[System.NonSerialized] public GameObject goCallYesNo;
	[System.NonSerialized] public GameObject goBook;
	[System.NonSerialized] public GameObject goDataInheritingMain;
	public GameObject goInheritingBtn;
	public GameObject goDataDelBtn;
	
	// ----------------------------------------------------------------------
	//System.Int
	// ----------------------------------------------------------------------
	[System.NonSerialized] public int iCoiceChara = 9999;
	/// <summary>
	/// One personality-CSV row per candidate slot, rolled independently, so two candidates may
	/// share a personality.
	/// </summary>
	[System.NonSerialized] public int[] iTmpPersonality = new int[6];
	/// <summary>
	/// CSV indices handed to TextChange lookups; reselectChara and saveParam re-resolve the op and
	/// charainfo ones from the asset bundle paths.
	/// </summary>
	[System.NonSerialized] public int iOpCsvINdex = 1;
	[System.NonSerialized] public int iPersonalityCsvIndex = 2;
	[System.NonSerialized] public int iCharaInfoCsvIndex = 3;

	// ----------------------------------------------------------------------
	//System.Boolean
	// ----------------------------------------------------------------------
	[System.NonSerialized] public bool isSelecting = false;
	/// <summary>
	/// Set while a tapped candidate's description is up; tapOpChara ignores further taps until
	/// reselectChara or returnCase clears it.
	/// </summary>
	[System.NonSerialized] public bool isChoicing = false;
	
	// ----------------------------------------------------------------------
	//System.Int
	// ----------------------------------------------------------------------
	[System.NonSerialized] public int iGender;
	[System.NonSerialized] public int iCharaNameCsvIndex;
	
	// ----------------------------------------------------------------------
	//System.String
	// ----------------------------------------------------------------------
	[System.NonSerialized] public string tmpStr;
	
	public GameObject goSkipBtn;
	protected AssetBundleDownlader	qo;
	protected PushManager qp;
	
	void Awake(){
		gcGame = gameObject.GetComponent<GameMainManager>();
		qo = gameObject.GetComponent<AssetBundleDownlader>();
		qp = gameObject.GetComponent<PushManager>();
		if (gcGame.isDebug) {
		}
	}

	/// <summary>
	/// Deletes saved data and reloads OpScene, so Start runs again without the iOpEnd flag.
	/// </summary>
	public void delData()
	{
		SyncExecMng.instance.deleteData();
		UnityEngine.SceneManagement.SceneManager.LoadScene("OpScene");
	}
	
	//	インスタンス生成時の読みこみ
	IEnumerator Start () {
		yield return UserDataManager.Data;
		// iOpEnd is set to 1 by saveParam and by the "end" command, so a returning player skips
		// the opening.
		if(UserDataManager.Data.getUserData("iOpEnd") == 1){
			StartCoroutine(gcGame.MoveScene(new string[]{"MainScene"}));
			yield break;
		}
		AudioController.PlayMusic("BGM_OP");
		// The CSV must be loaded before any getTextDetail call below or in manageTalk.
		yield return StartCoroutine(TextChange.Instance.readCSV());
		uisLadyFace = goLady.transform.FindChild("Face").gameObject.GetComponent<UISprite>();
		uilName = goName.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
		uisHam1 = goHam1.GetComponent<UISprite>();
		ham1Pos = goHam1.transform.localPosition;
		yield return new WaitForSeconds(1.5f);
		// Talk begins 1.5 s after loading plus the 1 s text delay passed to manageTalk.
		if(gcGame.isDebug)goSkipBtn.SetActive(true);
		TextChange.Instance.setBoTextBg(true);
		StartCoroutine("manageTalk",1.0f);
		for(int i = 0; i < iTmpPersonality.Length; i++){
			iTmpPersonality[i] = getParsonality();
		}
	}
	
	/// <summary>
	/// Tap handler; strArrArg[0] is parsed as the delay in seconds before the next row's text, e.g.
	/// "0" shows it at once.
	/// </summary>
	public void preManageTalk(string[] strArrArg)
	{
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "skipText";
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[] {"1", this.index.ToString(), "2"};
		TextChange.Instance.setPreManageTalk();
		StartCoroutine("manageTalk",float.Parse(strArrArg[0]));
	}
	
	/// <summary>
	/// TextChange's row counter is advanced and copied into index. Callers that jump, such as
	/// decisionChara (12) and confirmName (14), call setTextIndex(n) first. The background is then
	/// rewired to skipText with this row, so a tap during typing finishes this row only. Column 4
	/// picks a command, and columns 1, 2 and 3 give speaker, text and face.
	/// </summary>
	public IEnumerator manageTalk(float textDelay = 0.0f){
		

		TextChange.Instance.setTextIndex();
		index = TextChange.Instance.getTextIndex();
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "skipText";
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[] {"1", this.index.ToString(), "2"};
		
		// Yes/no buttons left from the previous row are removed before the new row is shown.
		if(goCallYesNo){
			Destroy(goCallYesNo); goCallYesNo = null;
			Resources.UnloadUnusedAssets();
		}

		// "next" opens the hamster case. Text taps are turned off so only the case handles input.
		if(TextChange.Instance.getTextDetail(iOpCsvINdex, index, 4) == "next"){
			isSelecting = true;
			TextChange.Instance.setBoTextBg(false);
			goInheritingBtn.SetActive(false);
			setHamSelect();
		}else if(TextChange.Instance.getTextDetail(iOpCsvINdex, index, 4) == "attack"){
			// The row's text is held back until the attack animation has finished.
			yield return StartCoroutine("hamAttack");
		}else if(TextChange.Instance.getTextDetail(iOpCsvINdex, index, 4) == "name"){
			callNamePlate();
			TextChange.Instance.setBoTextBg(false);
		}else if(TextChange.Instance.getTextDetail(iOpCsvINdex, index, 4) == "confirm"){
			TextChange.Instance.setBoTextBg(true);
			tmpStr = TextChange.Instance.getTextDetail(iOpCsvINdex, index, 2);
			tmpStr = tmpStr.Replace("【ハムスター名】", uilInputName.text);
			TextChange.Instance.changeText(tmpStr);
			TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = string.Empty;
			TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new []{string.Empty};
		}else if(TextChange.Instance.getTextDetail(iOpCsvINdex, index, 4) == "book"){
			// The collider is re-enabled 2 s later by changeBookCollider. Lady, hamster and text
			// box stay hidden until row 23 restores them.
			gcGame.controlItemGet(new string[] {"1"});
			gcGame.itemGetColliderOnOff(false);
			Invoke("changeBookCollider",2.0f);
			goLady.SetActive(false);
			goHam1.SetActive(false);
			TextChange.Instance.goTextBg.SetActive(false);
		}else if(TextChange.Instance.getTextDetail(iOpCsvINdex, index, 4) == "end"){
			// Marks the opening finished and leaves; yield break skips the text display below.
			TextChange.Instance.goTextBg.SetActive(false);
			UserDataManager.Data.updateUserData("iOpEnd","1");
			gcGame.StartCoroutine("MoveScene",new string[]{"MainScene"});
			yield break;
		}

		// Row 23 undoes the "book" branch and cancels the collider re-enable if it has not fired
		// yet.
		if(index == 23){
			goLady.SetActive(true);
			goHam1.SetActive(true);
			TextChange.Instance.goTextBg.SetActive(true);
			gcGame.controlItemGet(new string[] {"0"});
			CancelInvoke("changeBookCollider");
		}

		// Cleared before the delay so the previous row's text is not visible while waiting.
		TextChange.Instance.uilTextObj.text = string.Empty;
		yield return new WaitForSeconds(textDelay);
		
		if(!TextChange.Instance.goText.activeSelf) TextChange.Instance.goText.SetActive(true);
		
		// Empty column 1 means narration, so the name plate is hidden.
		if(TextChange.Instance.getTextDetail(iOpCsvINdex, index, 1) != string.Empty){
			goName.SetActive(true);
			uilName.text = TextChange.Instance.getTextDetail(iOpCsvINdex, index, 1);
		}else{
			goName.SetActive(false);
		}
		
		if(TextChange.Instance.getTextDetail(iOpCsvINdex, index, 4) != "confirm"){
			TextChange.Instance.changeText(TextChange.Instance.getTextDetail(iOpCsvINdex, index, 2));
		}
		
		// Empty column 3 keeps the current face.
		if(TextChange.Instance.getTextDetail(iOpCsvINdex, index, 3) != string.Empty){
			uisLadyFace.spriteName = TextChange.Instance.getTextDetail(iOpCsvINdex, index, 3);
		}
	}
	
	public void changeBookCollider(){
		gcGame.itemGetColliderOnOff(true);
	}
	
	/// <summary>
	/// Text taps are disabled while the spawned Op/YesNoBtns is up; manageTalk destroys it when the
	/// next row starts.
	/// </summary>
	public void callYesNo(){
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = string.Empty;
		TextChange.Instance.setBoTextBg(false);
		if(!gcGame){
			gcGame = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		}
		goCallYesNo = MyMethod.setInstantiate("Op/YesNoBtns");
		MyMethod.setParrent(ref goCallYesNo, ref gcGame.goPanel5, Vector3.one, goCallYesNo.transform.localPosition, "Under");
	}
	
	/// <summary>
	/// Jump to (145,-135) in 0.2 s, spawn the hit effect at (190,-80), jump back, then shake the
	/// lady up 5 and down 5 over 0.1 s each. It ends 0.4 s later, about 0.8 s in all. The second
	/// lady tween reads y after the first has run, which returns her to her start. The sprite
	/// animation is off so the jump sprite stays visible.
	/// </summary>
	public IEnumerator hamAttack(){
		float fJumpTime = 0.2f;
		
		goHam1.GetComponent<UISpriteAnimation>().enabled = false;
		uisHam1.spriteName = "ham_sister_ham_jump";
		uisHam1.MakePixelPerfect();
		iTween.MoveTo(goHam1,iTween.Hash("position",new Vector3(145,-135), "easeType", "linear", "isLocal", true, "time", fJumpTime));
		yield return new WaitForSeconds(fJumpTime);
		// エフェクト再生
		goEffect = MyMethod.setInstantiate("Effect/EffectAttack2");
		MyMethod.setParrent(ref goEffect, ref gcGame.goPanel2, Vector3.one, new Vector3(190f,  -80f), "Under");
		iTween.MoveTo(goHam1,iTween.Hash("position",ham1Pos, "easeType", "linear", "isLocal", true, "time", fJumpTime));
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(goLady,iTween.Hash("y",goLady.transform.localPosition.y + 5, "easeType", "linear", "isLocal", true, "time", 0.1f));
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(goLady,iTween.Hash("y",goLady.transform.localPosition.y -5 , "easeType", "linear", "isLocal", true, "time", 0.1f));
		yield return new WaitForSeconds(fJumpTime+0.2f);
		goHam1.GetComponent<UISpriteAnimation>().enabled = true;
		uisHam1.MakePixelPerfect();
		Destroy(goEffect); goEffect = null;
		
	}
	
	/// <summary>
	/// The case is rebuilt each time; any earlier one is destroyed first so its children are not
	/// found twice.
	/// </summary>
	public void setHamSelect(){
		TextChange.Instance.setEndColliderOff(true);
		TextChange.Instance.setBoTextBg(false);
		goLady.SetActive(false);
		
		// caseが残ってたら
		if(goCase){
			Destroy(goCase); goCase = null;
			Resources.UnloadUnusedAssets();
		}

		if(!gcGame){
			gcGame = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		}
		
		if(goCallYesNo){
			Destroy(goCallYesNo); goCallYesNo = null;
		}

		goCase = MyMethod.setInstantiate("Op/Case");
		MyMethod.setParrent(ref goCase, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
		
		//取っておく
		goFinger = goCase.transform.FindChild("Finger").gameObject;
		
		for(int i = 0; i < goNewHam.Length; i++){
			goNewHam[i] = goCase.transform.FindChild("Ham"  + (i+1)).gameObject;
			goNewHam[i].GetComponent<CharaCtrl>().isWelcome = true;
		}
		goBtns = goCase.transform.FindChild("Btns").gameObject;
	}
	
	/// <summary>
	/// iTapCharaNo is 1-based. The finger sits at (13,170) above the chosen hamster and bobs
	/// between y 170 and 175 every second.
	/// </summary>
	public void setFinger(int iTapCharaNo){
		goFinger.SetActive(true);
		goFinger.transform.parent = goNewHam[iTapCharaNo - 1].transform;
		goFinger.transform.localPosition = new Vector3(13f, 170f, 0f);
		iTween.MoveTo(goFinger,iTween.Hash("y",175, "easeType", "linear", "isLocal", true, "time", 1.0f, "loopType", iTween.LoopType.pingPong));
	}
	
	// ハムスター選択
	public void tapOpChara(string[] strArg){
		if(isChoicing) return;
		
		TextChange.Instance.setPreManageTalk();
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "skipTextOp";
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[0];
		TextChange.Instance.StopCoroutine("textWriter");
		
		isChoicing = true;
		iCoiceChara = int.Parse(strArg[0]);
		goNewHam[iCoiceChara - 1].GetComponent<CharaCtrl>().tapOpChara();
		afterTapChara(iCoiceChara);
	}
	
	/// <summary>
	/// Slots 1–3 use op row 10, 4–5 row 11 and 6 row 12. In each, the placeholder sentence is
	/// replaced with column 1 of that slot's personality row. For example, slot 4 uses row 11 and
	/// iTmpPersonality[3]. Slot 6 shows no buttons and returns to selection after 4.5 s via
	/// autoCancel.
	/// </summary>
	public void afterTapChara(int iTapCharaNo){
		setFinger(iTapCharaNo);
		if(iCoiceChara <= 3){
			tmpStr = TextChange.Instance.getTextDetail(iOpCsvINdex, 10, 2);
			tmpStr = tmpStr.Replace("ああなコよ。", TextChange.Instance.getTextDetail(iPersonalityCsvIndex, iTmpPersonality[iCoiceChara - 1], 1));
			TextChange.Instance.changeText(tmpStr);
			
			goBtns.SetActive(true);
		}else if(iCoiceChara <= 5){
			tmpStr = TextChange.Instance.getTextDetail(iOpCsvINdex, 11, 2);
			tmpStr = tmpStr.Replace("ああなコよ。", TextChange.Instance.getTextDetail(iPersonalityCsvIndex, iTmpPersonality[iCoiceChara - 1], 1));
			TextChange.Instance.changeText(tmpStr);

			goBtns.SetActive(true);
		}else{
			tmpStr = TextChange.Instance.getTextDetail(iOpCsvINdex, 12, 2);
			tmpStr = tmpStr.Replace("ああなコよ。", TextChange.Instance.getTextDetail(iPersonalityCsvIndex, iTmpPersonality[iCoiceChara - 1], 1));
			TextChange.Instance.changeText(tmpStr);
			Invoke("autoCancel",4.5f);
		}
	}

	/// <summary>
	/// Stops the typewriter and shows the whole tmpStr built by afterTapChara, with the end mark.
	/// </summary>
	public void skipTextOp(){

		TextChange.Instance.StopCoroutine("textWriter");
		TextChange.Instance.goEndMark.SetActive(true);
		
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = string.Empty;
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{ "0" };
		
		TextChange.Instance.changeNomarlText(tmpStr);
	}

	/// <summary>
	/// Random.Range with ints excludes the maximum, so with N rows the result is 0..N-2; for
	/// example, N = 10 gives 0..8.
	/// </summary>
	public int getParsonality(){
		return Random.Range(0,TextChange.Instance.getTextArrLength(iPersonalityCsvIndex,0)-1);
	}
	
	public void autoCancel(){
		reselectChara();
	}
	
	// ハムスター決定
	public void decisionChara(){
		TextChange.Instance.setBoTextBg(false);
		TextChange.Instance.setEndColliderOff(false);
		
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalk";
		TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{ "0" };
		tmpStr = null;
		TextChange.Instance.StopCoroutine("textWriter");
		goBtns.SetActive(false);
		isSelecting = false;

		TextChange.Instance.setTextIndex(12);
		TextChange.Instance.goTextBg.SetActive(true);
		StartCoroutine("manageTalk",0f);
	}
	
	
	/// <summary>
	/// Expects iCoiceChara in 1..6 because it indexes goNewHam. Row 9 of the op CSV is shown again,
	/// and the chosen hamster resumes moving.
	/// </summary>
	public void reselectChara(){
		if(!qo){
			qo = GameObject.FindGameObjectWithTag("Manager").GetComponent<AssetBundleDownlader>();
		}
		
		iOpCsvINdex = qo.getAssetBundleIndex("assets/text/op.csv");
		
		TextChange.Instance.setEndColliderOff(true);
		TextChange.Instance.setBoTextBg(false);
		TextChange.Instance.StopCoroutine("textWriter");
		TextChange.Instance.goTextBg.SetActive(true);
		isChoicing = false;
		
		if(goFinger) goFinger.SetActive(false);
		if(goBtns) goBtns.SetActive(false);

		TextChange.Instance.changeText(TextChange.Instance.getTextDetail(iOpCsvINdex, 9, 2));
		if(goNewHam[iCoiceChara -1]){
			goNewHam[iCoiceChara -1].GetComponent<CharaCtrl>().startMoveOp();
		}
		
	}
	
	/// <summary>
	/// Going back from the name plate to the case. If the case still exists, it is reused and the
	/// chosen hamster is moved from the plate back into it at the origin. The cancel button appears
	/// only when the opening was already finished.
	/// </summary>
	public void returnCase(){
		TextChange.Instance.setEndColliderOff(true);
		TextChange.Instance.setBoTextBg(false);
		TextChange.Instance.StopCoroutine("textWriter");
		TextChange.Instance.goTextBg.SetActive(true);
		isSelecting = true;
		isChoicing = false;

		if(goNamePlate){
			goNamePlate.SetActive(false);
		}

		// すでに残ってたら座標変えるだけ
		if(goCase && goHam1){
			goFinger.SetActive(false);
			goBtns.SetActive(false);
			TextChange.Instance.changeText("タップして選んでね！");

			if(UserDataManager.Data.getUserData("iOpEnd") == 1){
				goCase.transform.FindChild("CancelBtn").gameObject.SetActive(true);
			}
			goCase.SetActive(true);
			goNewHam[iCoiceChara -1].transform.parent = goCase.transform;
			goNewHam[iCoiceChara -1].transform.localPosition = new Vector3(0f,  0f);
			for(int i = 0; i < goNewHam.Length; i++){
				goNewHam[i].GetComponent<CharaCtrl>().startMoveOp();
			}
			
		}else{ // CタイプConfirmから戻ってきた時用
			returnCTypeConfirm();
		}
	}
	
	/// <summary>
	/// Path for when no case exists. The chosen hamster, if any, is destroyed, and talk restarts
	/// from the index set to 62.
	/// </summary>
	public void returnCTypeConfirm(){
		if(goLady) goLady.SetActive(true);
		DebugLogger.Log("iCoiceChara :: " + iCoiceChara);
		if(iCoiceChara > 0 && iCoiceChara != 9999){
			Destroy(goNewHam[iCoiceChara -1]); goNewHam[iCoiceChara -1] = null;
		}
		GameObject.FindWithTag("Manager").GetComponent<EvolutionManager>().setMasterText("sister");
		index = 63;
		TextChange.Instance.setTextIndex(62);
		TextChange.Instance.setEndColliderOff(true);
		TextChange.Instance.setBoTextBg(false);
		StartCoroutine("manageTalk",0);
	}
	
	/// <summary>
	/// Stops every candidate, then shows or creates the name plate. With no choice made,
	/// personalities are re-rolled and slot 6 is used, which getCharaType maps to C1_1. Gender is 1
	/// or 2, since the int maximum is excluded. The chosen hamster is moved onto the plate at y
	/// 240, or Chara/CharaC1_1 is spawned if the slot is empty.
	/// </summary>
	public void callNamePlate(){
		
		for(int i = 0; i < goNewHam.Length; i++){
			if(goNewHam[i]){
				iTween.Stop(goNewHam[i]);
				goNewHam[i].GetComponent<CharaCtrl>().stopAllMove();
			}
		}

		
		if(goFinger) goFinger.SetActive(false);
		// 名前入力
		if(goNamePlate){
			goNamePlate.SetActive(true);

		}else{
			if(!gcGame){
				gcGame = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
			}
			
			goNamePlate = MyMethod.setInstantiate("Common/NamePlate");
			MyMethod.setParrent(ref goNamePlate, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
		}

		if(iCoiceChara == 9999){
			for(int i = 0; i < iTmpPersonality.Length; i++){
				iTmpPersonality[i] = getParsonality();
			}
			
			iCoiceChara = iTmpPersonality.Length;
		}

		DebugLogger.Log("iTmpPersonality[iCoiceChara - 1] :: " + iTmpPersonality[iCoiceChara - 1]);
		goNamePlate.transform.FindChild("Info/Personaliry").gameObject.GetComponent<UILabel>().text = CharaDataManager.Data.getPersonalityLabel(iTmpPersonality[iCoiceChara - 1].ToString());
		iGender = Random.Range(1,3);
		goNamePlate.transform.FindChild("Info/GenderImg/Gender").gameObject.GetComponent<UILabel>().text = CharaDataManager.Data.getGenderLabel(iGender.ToString());

		uilInputName = goNamePlate.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
		if(goNewHam[iCoiceChara -1]){
			goNewHam[iCoiceChara -1].transform.parent = goNamePlate.transform;
		}else{
			goNewHam[iCoiceChara -1] = MyMethod.setInstantiate("Chara/CharaC1_1");
			MyMethod.setParrent(ref goNewHam[iCoiceChara -1], ref goNamePlate, Vector3.one, Vector3.zero, "None");
		}

		goNewHam[iCoiceChara -1].transform.localPosition = new Vector3(0f, 240f - 0f, 0f);
		
		if(goCase) {
			goCase.SetActive(false);
			goHam1.SetActive(false);
		}

		if(goLady) goLady.SetActive(false);
		
		TextChange.Instance.goTextBg.SetActive(false);
	}
	
	/// <summary>
	/// Expects goNamePlate and goCallYesNo to both exist.
	/// </summary>
	public void returnNamePlate(){
		goNamePlate.SetActive(true);
		goLady.SetActive(false);
		if(goCase) goCase.SetActive(false);
		goHam1.SetActive(false);
		goCallYesNo.SetActive(false);
		TextChange.Instance.goTextBg.SetActive(false);
	}
	
	public void confirmName(){
		// An empty name is ignored, so the plate stays open.
		if(uilInputName.text.Length == 0) return;
		goNamePlate.SetActive(false);
		goLady.SetActive(true);
		goHam1.SetActive(true);
		TextChange.Instance.setBoTextBg(false);
		TextChange.Instance.goTextBg.SetActive(true);
		
		TextChange.Instance.setTextIndex(14);
		StartCoroutine("manageTalk",0f);
	}
	
	/// <summary>
	/// Phys, clever and love come from columns 2–4 of the chosen personality row. They are written
	/// to character 1 with type, name, gender and personality.
	/// </summary>
	public void saveParam(){
		TextChange.Instance.StopCoroutine("textWriter");
		string iPhysStrucIndex = TextChange.Instance.getTextDetail(iPersonalityCsvIndex ,iTmpPersonality[iCoiceChara -1], 2);
		string iClever = TextChange.Instance.getTextDetail(iPersonalityCsvIndex ,iTmpPersonality[iCoiceChara -1], 3);
		string iLove = TextChange.Instance.getTextDetail(iPersonalityCsvIndex ,iTmpPersonality[iCoiceChara -1], 4);
		
		string[] key = new string[]{"No" , "Name","iPhys","iClever","iLove","iGender","Perso"};
		string[] value = new string[]{getCharaType() , uilInputName.text , iPhysStrucIndex, iClever, iLove,iGender.ToString(),iTmpPersonality[iCoiceChara -1].ToString()};
		CharaDataManager.Data.updateCharaParamMulti(1,key,value);
		
		
		iCharaInfoCsvIndex = qo.getAssetBundleIndex("assets/text/charainfo.csv");
		int tmpCharaIndex = 0;
		// Finds the charainfo row whose column 0 equals the type; row 0 is used if none matches.
		for(int i = 0; i < TextChange.Instance.getTextArrLength(iCharaInfoCsvIndex,0); i++){
			if(getCharaType() == TextChange.Instance.getTextDetail(iCharaInfoCsvIndex,i,0)){
				tmpCharaIndex = i;
				break;
			}
		}
		
		if(!UserDataManager.Data.getBookDataArr(tmpCharaIndex)){
			UserDataManager.Data.setBookDataArr(tmpCharaIndex,true);
		}
		UserDataManager.Data.updateUserData("iOpEnd","1");
		TextChange.Instance.setBoTextBg(false);
		TextChange.Instance.setEndColliderOff(false);
		
		// Advances the script immediately with no delay before the case, yes/no buttons and plate
		// are destroyed.
		preManageTalk(new string[]{"0"});
		
		if(goCase){
			Destroy(goCase);goCase = null;
		}

		if(goCallYesNo){
			Destroy(goCallYesNo); goCallYesNo = null;
		}
		
		if(goNamePlate){
			Destroy(goNamePlate); goNamePlate = null;
		}
	}
	
	public string getCharaType(){
		DebugLogger.Log("getCharaType iCoiceChara :: " + iCoiceChara);
		switch(iCoiceChara){
		case 1 :
		case 2 :
		case 3 :
		// default shares the A1_1 result, so 0 or the 9999 sentinel also give A1_1.
		default:
			return "A1_1";
		case 4 :
		case 5 :
			return "B1_1";
		case 6 :
			return "C1_1";
		}
	}
 
	public void generateRandomName(){

		// Same exclusive upper bound as getParsonality, so the last name row is never picked.
		int rand = UnityEngine.Random.Range(0,TextChange.Instance.getTextArrLength(iCharaNameCsvIndex,0)-1);
		uilInputName.text = TextChange.Instance.getTextDetail(iCharaNameCsvIndex,rand,0);
	
	}
	
	public void changeFace(){
		uisLadyFace.spriteName = TextChange.Instance.getTextDetail(iOpCsvINdex, index, 3);
	}
	
	// 引継ぎするかどうかを選択するメソッド
	public void controlInheriting(string[] strParam){
		// "1" opens the inheriting panel once, and a second call returns while it exists. Its
		// Close button is wired to call this method with "0". The panel starts at zero scale with
		// TweenScale off, and InheritingManager's controlForm runs with 1 and 2.
		if(strParam[0] == "1"){
			if(goDataInheritingMain) return;
			
			PlayerPrefs.SetInt("isOP", 1);
			
			gcGame.controlOverlay(true);
			goDataInheritingMain = MyMethod.setInstantiate("Common/DataInheritingMain");
			goDataInheritingMain.GetComponent<TweenScale>().enabled = false;
			MyMethod.setParrent(ref goDataInheritingMain, ref gcGame.goPanel6, Vector3.one, Vector3.zero, "Under");
			goDataInheritingMain.name = "DataInheritingMain";
			goDataInheritingMain.transform.FindChild("Close").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Manager;
			goDataInheritingMain.transform.FindChild("Close").gameObject.GetComponent<BtnMng>().strFuncName = "controlInheriting";
			goDataInheritingMain.transform.FindChild("Close").gameObject.GetComponent<BtnMng>().strArrArg[0] = "0";
			
			goDataInheritingMain.transform.localScale = new Vector3(0f,0f,0f);
			goDataInheritingMain.GetComponent<InheritingManager>().StartCoroutine("controlForm",new string[]{"1","2"});
			 
		}else{
			// Shrinks over 0.2 s and destroys after 0.5 s so the tween can finish. The field is
			// cleared at once so the panel can be reopened.
			iTween.ScaleTo(goDataInheritingMain,iTween.Hash("x",0, "y",0, "easeType", "linear", "isLocal", true, "time", 0.2f));
			PlayerPrefs.SetInt("isOP", 0);
			gcGame.controlOverlay(false);
			Destroy(goDataInheritingMain, 0.5f);
			goDataInheritingMain = null;
			Resources.UnloadUnusedAssets();
		}
	}
	
	/// <summary>
	/// Skips straight to slot 1. A temporary name plate only supplies the UILabel that holds the
	/// random name saveParam reads, and is destroyed afterwards.
	/// </summary>
	public void skipOP(){
		iCoiceChara = 1;
		goNamePlate = MyMethod.setInstantiate("Common/NamePlate");
		MyMethod.setParrent(ref goNamePlate, ref gcGame.goPanel1, Vector3.one, Vector3.zero, "Under");
		uilInputName = goNamePlate.transform.FindChild("Name").gameObject.GetComponent<UILabel>();
		generateRandomName();
		iGender = Random.Range(1,3);
		saveParam();
		Destroy(goNamePlate); goNamePlate = null;
		gcGame.StartCoroutine("MoveScene",new string[]{"MainScene"});
	}
	
	/// <summary>
	/// Objects spawned under other panels would outlive this component, so they are destroyed with
	/// it.
	/// </summary>
	void OnDestroy(){
		if(goCase){
			Destroy(goCase);goCase = null;
		}
		
		if(goCallYesNo){
			Destroy(goCallYesNo); goCallYesNo = null;
		}
		
		if(goNamePlate){
			Destroy(goNamePlate); goNamePlate = null;
		}
		Resources.UnloadUnusedAssets();
	}
}
