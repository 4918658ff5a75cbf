/*
 * Holds the dialogue tables and types lines into an NGUI label one character at a time. readCSV
 * fills sLoadText from asset bundles with one parsed CSV table per text asset. The getters read
 * cells from the table chosen by gcGm.iEventTextNo or by an explicit index. changeText starts
 * textWriter; while it types, the text background's BtnMng holds skipText as its strFuncName, set
 * by setPreManageTalk. When the line is finished or skipped, that name switches to preManageTalk,
 * preManageTalkED or callYesNo. Instance gives other scripts the component registered in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using MyLibrary;
using static MyLibrary.MyDataType;
using MyLibrary_CSVLoad;
using SceneScript;
using UnityEngine.SceneManagement;

public class TextChange : MonoBehaviour
{
	[System.NonSerialized]
	TextKind textKind;
	[System.NonSerialized]
	public UILabel 	uilNameObj, uilTextObj;
	[System.NonSerialized]
	public BoxCollider boTextBg;

	AssetBundleDownlader abd;
	BtnMng Bm;
	GameMainManager gcGm;
	CharaDataManager cdm;
	NtpTimeManager gcNT;

	GameObject goClose;

	//テキストロード
	TextAsset LoadTextAsset;
	/// <summary>
	/// Parsed CSV tables indexed as [table][row, column]; getters without a table argument read
	/// gcGm.iEventTextNo.
	/// </summary>
	string[][, ]sLoadText;
	string[,] sLoadText_2;
	[System.NonSerialized]
	public bool bTalkingFlg;
	[System.NonSerialized]
	public string[] textArray;
	/// <summary>
	/// When true, skipText restores the line from textArray instead of from the sLoadText tables.
	/// </summary>
	bool bSetTextArray;

	//検索用テキストロード
	string[,] sCharaInfoText;


	//キャラ名前テキストロード
	TextAsset LoadCharaNameTextAsset;
	string[, ] sLoadCharaNameText;
	//ヘルプロード
	string[, ] sLoadHelp;

	[System.NonSerialized]
	public int iHelpDetailMaxPage;

	//ヒントロード
	string[, ] sLoadHintText;
	//エンディングロード
	string[, ] sLoadEndingText;
	//キャラ詳細ロード
	TextAsset LoadCharaDetailTextAsset;
	[System.NonSerialized]
	public string[, ] sLoadCharaDetailText;

	/// <summary>
	/// When false, neither readCSV overload loads any bundle text.
	/// </summary>
	public bool bWebFlg = true;

	public GameObject goUnderBg;
	public GameObject goTextBg;
	public GameObject goText;
	public GameObject goEndMark;
	GameObject goName;
	UILabel uilName;
	GameObject goRectangle;
	bool bGallerySelectFlg;

	bool isTalking;
	bool isEndColliderOff;
	bool isDeadEnd;

	//シングルトン化
	static TextChange myInstance;

	int iLoadTextIndex;
	bool isSkipping;

	/// <summary>
	/// Index of the line being spoken; -1 until setTextIndex() advances it, and the confirm checks
	/// read row iTextIndex.
	/// </summary>
	int iTextIndex = -1;
	/// <summary>
	/// Seconds waited before each character in textWriter; each character also waits one extra
	/// frame.
	/// </summary>
	float fTextInterval = 0.015f;
	public static TextChange Instance
	{
		get
		{
			// Falls back to a scene search when Awake has not run yet or the stored instance was
			// destroyed.
			if(myInstance == null)
			{
				myInstance = FindObjectOfType(typeof(TextChange)) as TextChange;
			}
			return myInstance; 
		}
	}
	
	void Awake()
	{
		myInstance = this;
	}

	void Start ()
	{
		Bm = gameObject.GetComponent<BtnMng>();
		gcGm = GameObject.FindWithTag("Manager").GetComponent<GameMainManager>();
		gcNT = gameObject.GetComponent<NtpTimeManager>();
		abd = gameObject.GetComponent<AssetBundleDownlader>();
		// Without inspector references the bubble is built from the Record/UnderBg prefab; its
		// children TextBg, Text, Arrow and NameBg/Name must exist, since a null Find result would
		// make .gameObject throw.
		if(!goUnderBg){
			goUnderBg = MyMethod.setInstantiate("Record/UnderBg");
			MyMethod.setParrent(ref goUnderBg,ref gcGm.goPanel5,Vector3.one,Vector3.zero,"Under");
			goTextBg = goUnderBg.transform.Find("TextBg").gameObject;
			goText = goTextBg.transform.Find("Text").gameObject;
			goEndMark = goTextBg.transform.Find("Arrow").gameObject;
			boTextBg = goTextBg.GetComponent<BoxCollider>();
			goName =  goTextBg.transform.Find("NameBg").gameObject;
			uilName = goName.transform.Find("Name").gameObject.GetComponent<UILabel>();
		}
		if(goText)
		{
			uilTextObj = goText.GetComponent<UILabel>();
			boTextBg = goTextBg.GetComponent<BoxCollider>();
		}
	}

	public void setDeadEnd(bool OnOff){
		isDeadEnd = OnOff;
	}
	
	//一番最後のセンテンスとして実行した場合falseにしてくれ
	public void setEndColliderOff(bool exec){
		isEndColliderOff = exec;
	}

	public bool getTalking(){
		return isTalking;
	}

	//メインシーン開始時引数で遷移するセリフ設定
	public void setLoadTextLength(int length)
	{
		sLoadText = new string[length][, ];
	}

	public string[,] getLoadText(int index = 1)
	{
		return sLoadText[index];
	}

	//無名ボタン操作
	public void onOffUnderBg(bool activeFlg){
		goUnderBg.SetActive(activeFlg);
	}
	
	public void onOffNameBg(bool activeFlg){
		goName.SetActive(activeFlg);
	}
	
	public void setName(string nameStr){
		uilName.text = nameStr;
	}
	
	public void onOffTextBg(bool activeFlg){
		goTextBg.SetActive(activeFlg);
	}
	
	public void onOffEndMark(bool activeFlg){
		goEndMark.SetActive(activeFlg);
	}

	public string[,] getCSVContent(TextAsset readTextAsset)
	{
		return MyCSVLoad.CSVLoad (readTextAsset, false);
	}

	//引数付テキストロード
	public int getTextArrLength(int index_1,int index_2){
		return sLoadText[index_1].GetLength (index_2);
	}

	//引数付テキストロード
	public int getTextArrLength(int index)
	{
		return sLoadText[gcGm.iEventTextNo].GetLength (index);
	}

	public int getTextArrLength(string[,] strArr, int index)
	{
		return strArr.GetLength (index);
	}

	public void setTextArray(string strParam){
		// Each ':'-separated segment becomes one line, e.g. "Hi:Bye" gives textArray[0] "Hi" and
		// textArray[1] "Bye".
		textArray = strParam.Split(':');
		bSetTextArray = true;
	}

	public bool getSetTextArray(){
		return bSetTextArray;
	}


	//音声CSVのテキスト番号返却
	public int getTextIndex(){
		return iTextIndex;
	}

	public void setTextIndex(){
		iTextIndex++;
	}
	
	public void setTextIndex(int index){
		iTextIndex = index;
	}
	
	//引数付テキスト番号指定ロード
	public IEnumerator readCSV(int index)
	{
		yield return abd;
		if(bWebFlg)
		{	
			// Waits for the bundle download coroutine to finish before reading its text assets.
			yield return abd.StartCoroutine("getAssetBundle");
			TextAsset[] tmpText = abd.getABAssetArr<TextAsset> (index);
			// Allocates a new table list sized to this bundle's asset count, dropping tables from
			// earlier loads.
			setLoadTextLength(tmpText.Length);
			for (int a=0; a<tmpText.Length; a++) {
				sLoadText [a] = getCSVContent (tmpText [a]);
			}
		}
	}
	
	//全テキストロード
	public IEnumerator readCSV()
	{
		yield return abd;
		if(bWebFlg){
			yield return abd.StartCoroutine("getAssetBundle");
		}
		setLoadTextLength(abd.assetBundleInfoList.Count);
		
		int iLoopNum = sLoadText.Length;
		
		for(int a = 0;a<iLoopNum;a++){
			if(bWebFlg){
				TextAsset[] tmpText = abd.getABAssetArr<TextAsset> (a);
				for (int b=0; b<tmpText.Length; b++) {
					// On a first call, each asset grows the array by one and is stored at the
					// running iLoadTextIndex, so tables fill from slot 0 in bundle order. The
					// array ends with assetBundleInfoList.Count null slots: 2 bundles holding 3
					// and 2 assets give length 7, slots 0–4 filled.
					System.Array.Resize<string[,]>(ref sLoadText, sLoadText.Length + 1);
					sLoadText[iLoadTextIndex] = getCSVContent (tmpText [b]);
					iLoadTextIndex ++;
				}
			}
		}
	}

	//メインシーン開始時引数で遷移するセリフ読み込み
	public int getIndex()
	{
		return UnityEngine.Random.Range (0, sLoadText[gcGm.iEventTextNo].GetLength (0) - 1);
	}

	public int getIndex(string[,] strArr)
	{
		return UnityEngine.Random.Range (0, strArr.GetLength (0) - 1);
	}
	
	public string getTextDetail (int index_1,int index_2){
		// Every getTextDetail overload passes the raw cell through MyCSVLoad._TextReplacement with
		// '@'; this one reads the current event table.
		return MyCSVLoad._TextReplacement(sLoadText[gcGm.iEventTextNo][index_1,index_2] ,'@');
	}

	public string getTextDetail (string[,] strArr, int index_1,int index_2){
		return MyCSVLoad._TextReplacement(strArr[index_1,index_2] ,'@');
	}
	
	public string getTextDetail (int index_0,int index_1,int index_2){
		return MyCSVLoad._TextReplacement(sLoadText[index_0][index_1,index_2] ,'@');
	}

	public TextKind getTextKind (){
		return textKind;
	}
	
	public void setTextKind(TextKind textKindParam){
		textKind = textKindParam;
	}

	public int getDetailMaxPage(){
		return iHelpDetailMaxPage;
	}

	public string[,] getHelpDetailByID(int ID)
	{
		// Matching rows are packed from row 0 in file order, so at most five matches and five
		// columns fit. For example, ID 3 on rows 4 and 7 yields rows 0–1 and a page count of 2.
		string[,] retStr = new string[5,5];

		int index = 0;
		
		iHelpDetailMaxPage = 0;

		for(int a=0;a<getHelpRength();a++)
		{
			if(sLoadHelp[a,0] == ID.ToString())
			{
				for(int i = 0;i<sLoadHelp.GetLength (1);i++)
				{
					retStr[index,i] = sLoadHelp[a,i];
				}
				index ++;
				iHelpDetailMaxPage ++;
			}
		}
		return retStr;

	}

	//ヘルプテキストロード
	public int getHelpRength(){
		return sLoadHelp.GetLength (0);
	}
	
	/// <summary>
	/// index is 1-based: 1 reads row 0, and only columns 0–3 are returned.
	/// </summary>
	public string[] getHelpDetail(int index){
	return new string[]{
		MyCSVLoad._TextReplacement (sLoadHelp[index-1,0],'@'),
		MyCSVLoad._TextReplacement (sLoadHelp[index-1,1],'@'),
		MyCSVLoad._TextReplacement (sLoadHelp[index-1,2],'@'),
		MyCSVLoad._TextReplacement (sLoadHelp[index-1,3],'@')
		};
	}
	
	public string getHintDetail (int index_1,int index_2){
		return MyCSVLoad._TextReplacement(sLoadHintText[index_1,index_2] ,'@');
	}
	
	public string getRandomCharaName()
	{
		int iRandom = (UnityEngine.Random.Range (0, sLoadCharaNameText.GetLength (0) - 2));
		return sLoadCharaNameText[iRandom,0];
	}

	//発言すべてのお膳立てを行う
	public void startTalking(){
		iTextIndex = -1;
		uilTextObj = goText.GetComponent<UILabel>();
		// Started by method name, so StopCoroutine with the same name can stop it.
		StartCoroutine("manageTalk",1.5f);
	}
	
	//発言終了準備に移行
	public void endTalking(){
	}

	//発言するラベルを引数でもらう
	public void setTextUILabel(UILabel uiLabelObj){
		uilTextObj = uiLabelObj;
	}
	//発言の最後に表示するクールマークを引数でもらう
	public void setEndMark(GameObject goEndMarkObj){
		goEndMark = goEndMarkObj;
	}
	
	public void setBoTextBg(bool OnOff){
		boTextBg.enabled = OnOff;
	}
	
	public void setUnderBgParent(GameObject goParent){
		goUnderBg.transform.parent = goParent.transform;
		goUnderBg.SetActive(true);
	}
	
	public void delText(){
		if(LoadTextAsset)
		{
			Resources.UnloadAsset (LoadTextAsset);
			LoadTextAsset = null;
			sLoadText = null;
		}
		if(LoadCharaNameTextAsset)
		{
			Resources.UnloadAsset(LoadCharaNameTextAsset);
			LoadCharaNameTextAsset = null;
			sLoadCharaNameText = null;
		}
	}

	//普通に文章切り替えtext
	public void changeNomarlText(string strParam){
		uilTextObj.text = MyCSVLoad._TextReplacement(strParam ,'@');
		// Both placeholder spellings become the character name from CharaDataManager; nothing is
		// typed out and the end mark is left as is.
		uilTextObj.text = uilTextObj.text.Replace("【ハムスター名】",CharaDataManager.Data.charaParamData["Name"]);
		uilTextObj.text = uilTextObj.text.Replace("【□□",CharaDataManager.Data.charaParamData["Name"]);
	}

	//文章切り替え
	public void changeText(int index){
		// Indexes past the end return silently; a negative index throws.
		if(index > (textArray.Length - 1))return;
		uilTextObj.text = MyCSVLoad._TextReplacement(textArray[index] ,'@');
		uilTextObj.text = uilTextObj.text.Replace("【ハムスター名】",CharaDataManager.Data.charaParamData["Name"]);
		uilTextObj.text = uilTextObj.text.Replace("【□□",CharaDataManager.Data.charaParamData["Name"]);
		goEndMark.SetActive(false);
		// The label already holds the full text here; textWriter clears it and retypes it from the
		// argument.
		StartCoroutine("textWriter",uilTextObj.text);
	}
	
	//すぐ切り替え
	public void changeTextSoon(int index){
		if(index > (textArray.Length - 1))return;
		uilTextObj.text = MyCSVLoad._TextReplacement(textArray[index] ,'@');
		uilTextObj.text = uilTextObj.text.Replace("【ハムスター名】",CharaDataManager.Data.charaParamData["Name"]);
		uilTextObj.text = uilTextObj.text.Replace("【□□",CharaDataManager.Data.charaParamData["Name"]);
		goEndMark.SetActive(true);
	}
	
	//VS画面用文章切り替え
	public void replaceText(string oldStrings,string newStrings){
		uilTextObj.text = uilTextObj.text.Replace (oldStrings, newStrings);
	}
	
	//txtファイルを使って発言
	public void changeText(string strParam){
		uilTextObj.text = MyCSVLoad._TextReplacement(strParam ,'@');
		goEndMark.SetActive(false);
		StartCoroutine("textWriter",uilTextObj.text);
	}
	
	//新規textWriter
	public IEnumerator textWriter(string text) {
		// isTalking stays true until the whole line is written; skipText clears it early.
		isTalking = true;
		int len = 0;
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			uilTextObj.text = sb.ToString();
			{
				// NGUI colour tags such as [ff0000] and the closing [-] are appended whole, so the
				// label never shows a partial tag.
				Regex r = new Regex(@"^\[[0-9A-Fa-f]{6}\]$");
				yield return null;
				while(len < text.Length){
					yield return new WaitForSeconds(fTextInterval);
					string txt = text.Substring(len, 1);
					// 記号確認
					if(txt == "["){
						// []で囲まれた文字列を一気に追加する
						if(len + 3 < text.Length){
							txt = text.Substring(len, 3);
							if(txt == "[-]"){
								sb.Append(txt);
								len += 3;
							}
							else if(len + 8 < text.Length)
							{
								txt = text.Substring(len, 8);
								if(r.IsMatch(txt)){
									sb.Append(txt);
									len += 8;
								}
							}
						}
						if(len >= text.Length)break;
					}
					// 一文字追加
					sb.Append(text.Substring(len, 1));
					uilTextObj.text = sb.ToString();

					len++;
					// Yields a frame after each character, so typing speed also depends on frame
					// rate.
					yield return null;
				}
			}
		}
		yield return null;
		// End mark and tap handler are set only while the text object is active; the collider rule
		// below runs either way.
		if(goText.activeSelf)
		{
			goEndMark.SetActive(true);
			if (SceneManager.GetActiveScene().name == "OpScene") {
				// In OpScene, "confirm" in column 4 of row iTextIndex in table 1 switches the tap
				// handler to callYesNo with an empty argument.
				if(Instance.getTextDetail(1,iTextIndex,4) == "confirm")
				{	
					goTextBg.GetComponent<BtnMng>().strFuncName = "callYesNo";
					goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{""};
				}else{
					goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalk";
					goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{"0"};
				}
			} else {
			// isDeadEnd, set through setDeadEnd, routes the next tap to preManageTalkED instead.
			if(isDeadEnd)
			{
				goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalkED";
			}else{
				goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalk";
			}
			goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{"0"};
			}
		}
		// isEndColliderOff disables the background collider so it no longer receives taps.
		if(isEndColliderOff)
		{
			boTextBg.enabled = false;
		}else{
			boTextBg.enabled = true;
		}
		isTalking = false;
	}
	
	//スキップ時処理
	public void skipText(string[] strParam = null)
	{
		// Repeated calls are ignored until setPreManageTalk clears isSkipping for the next line.
		if(isSkipping)return;
		Debug.Log("skipText skipText skipText");
		isTalking = false;
		isSkipping = true;
		// Works because textWriter was started by name; only coroutines started by name stop this
		// way.
		StopCoroutine("textWriter");
		goEndMark.SetActive(true);
		goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalk";
		goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{"0"};
		
		// iTextIndex must point at the line being typed, otherwise the restored text belongs to
		// another line.
		if(bSetTextArray)
		{
			textArray[iTextIndex] = textArray[iTextIndex].Replace("【ハムスター名】",CharaDataManager.Data.charaParamData["Name"]).Replace("【□□",CharaDataManager.Data.charaParamData["Name"]);
			if(uilTextObj.text != MyCSVLoad._TextReplacement(textArray[iTextIndex] ,'@'))
				uilTextObj.text = MyCSVLoad._TextReplacement(textArray[iTextIndex] ,'@');
		}else{
			// Here strParam must hold three integer strings (table, row, column); null or
			// non-numeric entries throw.
			if(uilTextObj.text != MyCSVLoad._TextReplacement(Instance.getTextDetail (int.Parse(strParam[0]),int.Parse(strParam[1]),int.Parse(strParam[2])) ,'@'))
				uilTextObj.text = MyCSVLoad._TextReplacement(Instance.getTextDetail (int.Parse(strParam[0]),int.Parse(strParam[1]),int.Parse(strParam[2])) ,'@');
			// The confirm check reads column 4 of row iTextIndex in the table given by
			// strParam[0].
			if(Instance.getTextDetail(int.Parse(strParam[0]),iTextIndex,4) == "confirm")
			{	
				goTextBg.GetComponent<BtnMng>().strFuncName = "callYesNo";
				goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{""};
			}
		}
		
		if(isEndColliderOff)
		{
			boTextBg.enabled = false;
		}else{
			boTextBg.enabled = true;
		}
	}
	
	/// <summary>
	/// Re-arms the background for the next line: taps now call skipText and a new skip is allowed.
	/// </summary>
	public void setPreManageTalk(){
		boTextBg.enabled = true;
		isSkipping = false;
		goTextBg.GetComponent<BtnMng>().strFuncName = "skipText";
		goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{""};
		
	}

	//rectangleを表示する
	IEnumerator callRectangle(){
		// The Rectangle prefab is created 1 s in, and its SaveScene component is enabled 2.2 s
		// after the call.
		gcGm.startFadeInOut(2.4f);
		yield return new WaitForSeconds(1f);
		goRectangle = MyMethod.setInstantiate(gcGm.strCommonResPath + "Rectangle");
		MyMethod.setParrent(ref goRectangle,ref gcGm.goPanel5,Vector3.one,Vector3.zero,"Under");
		yield return new WaitForSeconds(1.2f);
		goRectangle.GetComponent<SaveScene>().enabled = true;
	}
	
	//rectangleを削除する
	void delRectangle(){
	}

	IEnumerator goNextSituation(){
		yield return new WaitForSeconds (0.1f);
		switch (getTextKind()) {
			case TextKind.Nomal:
				break;
			case TextKind.BonusStage:
				break;
			default:
				break;
		}
	}

	//何もしない。処理落ち用。
	void fakeMethod(){
	}
	
	void OnDestroy(){
		// Unloads text assets loaded through Resources and clears their tables.
		delText ();
		endTalking();
	}

}
