/*
 * Drives the creature encyclopedia screen. Once GameMainManager reports ready, it parses a CSV
 * table of creatures from an asset bundle, builds a scrolling grid of thumbnails, and opens a
 * detail page for whichever row index a thumbnail or arrow button passes in. Buttons reach its
 * public methods by name through BtnMng, passing string arguments such as "1" or "0" and a row
 * index. The detail page and the shown character are created on demand, cached in fields, reused
 * while paging between creatures, and destroyed on close or in OnDestroy. confirmHint stores a row
 * in iBuyHint, which buyHint and showHintResult then read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MyLibrary;
using MyLibrary_CSVLoad;

public class BookManager : MonoBehaviour
{	
	private GameMainManager gcGame;
	private AssetBundleDownlader abd;

	private GameObject goTmp;
	/// <summary>
	/// Indexed from 1 to iMaxLine; slot 0 is left empty.
	/// </summary>
	private GameObject[] goLine;
	private int iMaxLine=10;

	public GameObject goBookPageScroll;
	public GameObject goScrollObjs;
	public GameObject goScrollImg;
	public UIGrid uigScrollObjs;
	public GameObject goUpperrMask;
	public GameObject goUpperrArrow;
	public GameObject goUnderArrow;
	
	[NonSerialized]
	public GameObject goBookDetail;
	private BoxCollider boBookDetail;
	private BtnMng bmBookDetail;

	[NonSerialized]
	public GameObject goChara;
	private CharaCtrl ccChara;
	private UILabel uilName;
	private UILabel uilColor;
	private UILabel uilAge;
	private GameObject goCondition;
	private GameObject goCondition2;
	private UILabel uilCondition;
	private UILabel uilCondition2;
	private GameObject goLock;
	private BtnMng bmLock;
	private UILabel uilCharaDesc;
	
	/// <summary>
	/// Parsed creature table. The row index is the creature number used by buttons and
	/// UserDataManager lookups. Column 0 is the id built into sprite and prefab names; other
	/// columns hold the name, age code, colour, condition texts, description and special-move
	/// titles.
	/// </summary>
	private string[,] charaInfo;
	private Dictionary<string, TextAsset> dctCharaInfo;
	
	private GameObject goBackBtn;
	private UISprite uisRightArrow;
	private UISprite uisLeftArrow;
	private BtnMng bmRightArrow;
	private BtnMng bmLeftArrow;
	private BoxCollider boRightArrow;
	private BoxCollider boLeftArrow;

	private GameObject goSpecialMove;
	private UISprite uisSpecialMove;
	private BoxCollider boSpecialMoveBtn;
	private BtnMng bmSpecialMoveBtn;
	private UILabel uilSpecialMoveText;
	private UILabel uilSpecialMoveText2;
	private bool bSpecialMoving;
	
	private GameObject goEventFirstPopUp;

	private GameObject goHintConfirm;
	private GameObject goHintOK;
	private int iBuyHint;
	/// <summary>
	/// Stored negated, so the price checked against the user's money is -1 * -300 = 300 coins.
	/// </summary>
	private int iHintNeedCoin=-300;
	private const int iCharaInfoTextIndex = 2;

	private GameObject goFinger;
	
	/// <summary>
	/// Set to true only in setBookPage and back to false in OnDestroy. When it is false, the detail
	/// page hides the paging arrows and back button and adds no finger hint.
	/// </summary>
	private bool isRecord;
	private float ftmpPosY;
	/// <summary>
	/// Scroll Y thresholds that checkBGPos uses to choose which scroll arrows to show.
	/// </summary>
	private float fUpperPos=882f;
	private float fUnderPos=-240f;
	
	void Awake ()
	{
		gcGame = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		abd = GameObject.FindGameObjectWithTag("Manager").GetComponent<AssetBundleDownlader>();
	}
	
	IEnumerator Start()
	{
		// The table comes from an asset bundle, so loading waits frame by frame until the manager
		// reports ready. setBookPage and controlBookDetail assume charaInfo is already filled.
		while(!gcGame.getReady()) {
			yield return 0;
		}

		dctCharaInfo = abd.getABAssetDict<TextAsset>("charainfo");
		charaInfo = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dctCharaInfo["charaInfo"], false);
	}
	
	public void setBookPage()
	{
		isRecord = true;
		GameObject.FindGameObjectWithTag("BookPageTitle").GetComponent<UILabel>().text = "図鑑";
		
		// The last row of the table (END) is not a creature; the rest fill whole lines of up to
		// three thumbnails, rounded up: with 31 rows this gives (31+1)/3 = 10 lines.
		iMaxLine = (charaInfo.GetLength(0)+1)/3;
		goLine = new GameObject[iMaxLine+1];
		goTmp = Resources.Load("Record/Line") as GameObject;
		int countNum=0;
		
		GameObject goThumb;
		for(int i=1; i<=iMaxLine; i++) {
			goLine[i] = (GameObject)Instantiate(goTmp);
			goLine[i].name = "Line"+i;
			goLine[i].transform.parent = goScrollObjs.transform;
			goLine[i].transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			for(int j=1; j<=goLine[i].transform.childCount; j++) {
				// Once every creature row has a thumbnail, the remaining slots in the last line are
				// hidden.
				if(countNum>charaInfo.GetLength(0)-2) {
					goLine[i].transform.FindChild("Thumbnail"+j).gameObject.SetActive(false);
				} else {
					goThumb = goLine[i].transform.FindChild("Thumbnail"+j).gameObject;
						
					// Obtained creatures get the thumbnail1 sprite and the others get thumbnail2.
					// On a first visit, the bouncing finger goes on the first obtained thumbnail
					// only, because goFinger is no longer null after that.
					if(UserDataManager.Data.getBookDataArr(countNum)) {
						if(goFinger==null && UserDataManager.Data.getUserData("iBookVisit")==0) {
							goFinger = MyMethod.setInstantiate("Common/Finger");
							MyMethod.setParrent(ref goFinger, ref goThumb, Vector3.one, new Vector3(0.0f,75.0f,0.0f), "None");
							iTween.MoveTo(goFinger, iTween.Hash(
									"y",goFinger.transform.localPosition.y-10,
									"easeType","linear",
									"isLocal",true,
									"time",0.5f,
									"loopType",iTween.LoopType.pingPong)
								);
						}
						goThumb.GetComponent<UISprite>().spriteName = "chara"+charaInfo[countNum,0]+"thumbnail1";
					} else {
						goThumb.GetComponent<UISprite>().spriteName = "chara"+charaInfo[countNum,0]+"thumbnail2";
					}
					// Slot 1 of the thumbnail's button arguments carries the row index, which is
					// the slot controlBookDetail parses.
					goThumb.GetComponent<BtnMng>().strArrArg[1] = countNum.ToString();
					
					countNum+=1;
				}
			} //for j	
		} //for i
		goThumb = null;
		
		uigScrollObjs.Reposition();

		checkBGPos();

		// Passing "1" shows the first-visit pop-up; its OK button later calls back with "0" to
		// close it.
		StartCoroutine("showFirstPopUp", new string[]{"1"});
	}


	public IEnumerator showFirstPopUp(string[] strParam) {
		// With "1", the coroutine returns at once if iBookPopUp is already 1. Otherwise it turns
		// the overlay on, waits half a second, creates the pop-up once and sets the flag so it
		// never shows again. It then wires the OK button to call this coroutine on the object
		// named Book with "0".
		if(strParam[0]=="1") { //ブックの初回起動ポップアップ
			if(UserDataManager.Data.getUserData("iBookPopUp")==1) {
				yield break;
			}
			if(goEventFirstPopUp==null) {
				gcGame.controlOverlay(true);
				yield return new WaitForSeconds(0.5f);
				goEventFirstPopUp = MyMethod.setInstantiate("Event/EventFirstPopUp");
				MyMethod.setParrent(ref goEventFirstPopUp, ref gcGame.goPanel6, Vector3.one, Vector3.zero, "Under");
			}
			UserDataManager.Data.updateUserData("iBookPopUp","1");
							
			goEventFirstPopUp.transform.FindChild("Text").gameObject.transform.SetLocalPositionX(135.0f);
			goEventFirstPopUp.transform.FindChild("OK").gameObject.GetComponent<BtnMng>().strArrArg = new string[1]{"0"};
			goEventFirstPopUp.transform.FindChild("OK").gameObject.GetComponent<BtnMng>().strFuncName = "showFirstPopUp";
			goEventFirstPopUp.transform.FindChild("OK").gameObject.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
			goEventFirstPopUp.transform.FindChild("OK").gameObject.GetComponent<BtnMng>().strTOName = "Book";
			goEventFirstPopUp.transform.FindChild("Text").gameObject.GetComponent<UILabel>().text = 
				MyCSVLoad._TextReplacement("ハムBOOKでは@ハムスターの図鑑や@散歩の記録を見ることが@できるよ。@ヒントもあるから@チェックしてみよう。",'@');
		} else {
			// Any other value closes the pop-up. It shrinks to zero in 0.2 s, is destroyed at 0.3
			// s so the tween can finish, and the overlay is dropped after the shrink.
			iTween.ScaleTo(goEventFirstPopUp, iTween.Hash(
					"x",0,
					"y",0,
					"easeType","linear",
					"isLocal",true,
					"time",0.2f)
				);
			Destroy(goEventFirstPopUp, 0.3f);
			goEventFirstPopUp = null;
			yield return new WaitForSeconds(0.2f);
			gcGame.controlOverlay(false);
		}
	}


	/// <summary>
	/// Shows the upper arrow once scroll Y is above fUnderPos (-240) and hides the lower one only
	/// above fUpperPos (882). For example, Y = 500 shows both arrows and Y = -300 shows only the
	/// lower one. A Y of exactly -240 matches no branch, so the arrows stay as they were. Each run
	/// re-invokes itself after 0.5 s, so one call keeps polling.
	/// </summary>
	private void checkBGPos() {
		ftmpPosY = goBookPageScroll.transform.localPosition.y;
		if(ftmpPosY<fUnderPos) { //下しかないとき
			goUpperrArrow.SetActive(false);
			goUnderArrow.SetActive(true);
		} else if(ftmpPosY>fUnderPos && ftmpPosY<=fUpperPos) { //中
			goUpperrArrow.SetActive(true);
			goUnderArrow.SetActive(true);
		} else if(ftmpPosY>=fUpperPos) { //上しかないとき
			goUpperrArrow.SetActive(true);
			goUnderArrow.SetActive(false);
		} 
		Invoke("checkBGPos",0.5f);
	}
	
	public void controlBookDetail(string[] strParam)
	{
		// With "1", strParam[1] is the row to show. Any other value closes the detail page and
		// restores the scrolling index.
		if(strParam[0]=="1") {
			int iNo = int.Parse(strParam[1]);
			if(goBookPageScroll) {
				goBookPageScroll.SetActive(false);
			}
			if(goScrollObjs) {
				goScrollObjs.SetActive(false);
			}
			if(goScrollImg) {
				goScrollImg.SetActive(false);
			}
			if(goFinger) {
				Destroy(goFinger);
				goFinger = null;
			}
			gcGame.changeActiveRecordObjForBook(false);
			gcGame.tmpCharaNo = CharaDataManager.Data.charaParamData["No"];
			// The detail page is built once and its child components are cached; paging to another
			// creature with the arrows reuses it.
			if(goBookDetail==null) {
				goBookDetail = MyMethod.setInstantiate("Record/BookDetail");
				MyMethod.setParrent(ref goBookDetail, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
				boBookDetail = goBookDetail.GetComponent<BoxCollider>();
				bmBookDetail = goBookDetail.GetComponent<BtnMng>();;
				uilName = goBookDetail.transform.FindChild("PageBg/BookPageName/Text").gameObject.GetComponent<UILabel>();
				uilColor = goBookDetail.transform.FindChild("PageBg/CharaInfo/Color/ColorDesc").gameObject.GetComponent<UILabel>();
				uilAge = goBookDetail.transform.FindChild("PageBg/CharaInfo/Age/AgeDesc").gameObject.GetComponent<UILabel>();
				goCondition = goBookDetail.transform.FindChild("PageBg/CharaInfo/Condition/ConditionDesc").gameObject;
				uilCondition = goCondition.GetComponent<UILabel>();
				goCondition2 = goBookDetail.transform.FindChild("PageBg/CharaInfo/Condition/ConditionDesc2").gameObject;
				uilCondition2 = goCondition2.GetComponent<UILabel>();
				uilCharaDesc = goBookDetail.transform.FindChild("PageBg/CharaDesc").gameObject.GetComponent<UILabel>();
				goBackBtn = goBookDetail.transform.FindChild("BackBtn").gameObject;
				goLock = goBookDetail.transform.FindChild("PageBg/CharaInfo/Condition/Lock").gameObject;
				bmLock = goLock.GetComponent<BtnMng>();

				//必殺技説明も該当生物がゲット済みであれば表示する
				goSpecialMove = goBookDetail.transform.FindChild("PageBg/SpecialMove").gameObject;
				uisSpecialMove = goSpecialMove.GetComponent<UISprite>();
				uilSpecialMoveText = goSpecialMove.transform.FindChild("Title/Text").GetComponent<UILabel>();
				uilSpecialMoveText2 = goSpecialMove.transform.FindChild("Title/Text2").GetComponent<UILabel>();
				boSpecialMoveBtn = goSpecialMove.transform.FindChild("Button").GetComponent<BoxCollider>();
				bmSpecialMoveBtn = goSpecialMove.transform.FindChild("Button").GetComponent<BtnMng>();

				//SNSボーナスの日時経過チェック
				if(!UserDataManager.Data.chkSNSBonusDate()) {
					goBookDetail.transform.FindChild("SNSBtn/CoinOK").gameObject.SetActive(false);
				}

			} else {
				// On reuse, the lock is shown again at full opacity, because showHintResult fades
				// it to zero alpha and hides it.
				goLock.SetActive(true);
				goLock.GetComponent<UISprite>().color = new Color32(255,255,255,255);
			}
			// An unlocked special move is drawn opaque and clickable, with the creature id as the
			// button's argument. A locked one is half transparent (alpha 128) with its button off.
			if(UserDataManager.Data.getSpecialMoveDataArr(iNo)) {
				uisSpecialMove.color = new Color32(255,255,255,255);
				boSpecialMoveBtn.enabled = true;
				bmSpecialMoveBtn.strArrArg[0] = charaInfo[iNo,0];
			} else {
				uisSpecialMove.color = new Color32(255,255,255,128);
				boSpecialMoveBtn.enabled = false;
			}

			// Columns 12 and 13 hold up to two special-move title lines, and an empty column 12
			// hides the whole block. The replacement is written back into charaInfo, so a later
			// visit finds nothing left to replace.
			if(charaInfo[iNo,12].Length>0) {
				charaInfo[iNo,12] = charaInfo[iNo,12].Replace("ー","|"); //縦表示が向かなくなるので変換する
				uilSpecialMoveText.text = showVerticalText(charaInfo[iNo,12]);
				goSpecialMove.SetActive(true);
				if(charaInfo[iNo,13].Length>0) {
					charaInfo[iNo,13] = charaInfo[iNo,13].Replace("ー","|"); //縦表示が向かなくなるので変換する
					uilSpecialMoveText2.text = showVerticalText(charaInfo[iNo,13]);
					uilSpecialMoveText2.gameObject.SetActive(true);
				} else {
					uilSpecialMoveText2.gameObject.SetActive(false);
				}
				goSpecialMove.transform.FindChild("Title").GetComponent<UIGrid>().Reposition();
				uilSpecialMoveText.gameObject.transform.SetLocalPositionY(57.0f);
				if(uilSpecialMoveText2.gameObject.activeSelf) uilSpecialMoveText2.gameObject.transform.SetLocalPositionY(57.0f);
			} else {
				goSpecialMove.SetActive(false);
			}

			// The last table row has no creature page. The right arrow is dimmed and the method
			// returns before any character is created.
			if(iNo==charaInfo.GetLength(0)-1) {
				uisRightArrow.color = new Color32(255,255,255,128);
				boRightArrow.enabled = false;
				return;
			} else {
				//右フリックでブックに戻るのを防止するため、ランキングブックへの遷移時は矢印を非表示
				if(!isRecord) {
					goBackBtn.gameObject.SetActive(false);
					goBookDetail.transform.FindChild("RightArrow").gameObject.SetActive(false);
					goBookDetail.transform.FindChild("LeftArrow").gameObject.SetActive(false);
				} else {	
					uisRightArrow = goBookDetail.transform.FindChild("RightArrow").GetComponent<UISprite>();
					uisLeftArrow = goBookDetail.transform.FindChild("LeftArrow").GetComponent<UISprite>();
					bmRightArrow = goBookDetail.transform.FindChild("RightArrow").GetComponent<BtnMng>();
					bmLeftArrow = goBookDetail.transform.FindChild("LeftArrow").GetComponent<BtnMng>();
					boRightArrow = goBookDetail.transform.FindChild("RightArrow").GetComponent<BoxCollider>();
					boLeftArrow = goBookDetail.transform.FindChild("LeftArrow").GetComponent<BoxCollider>();
					
					// Neighbour rows go into slot 1 of each arrow's arguments. Row 0 disables the
					// left arrow, and the last creature row, GetLength(0)-2, disables the right
					// one. With 30 creatures, row 29 gets only a left arrow, pointing to 28.
					if(iNo==0) {
						uisLeftArrow.color = new Color32(255,255,255,128);
						boLeftArrow.enabled = false;
						uisRightArrow.color = new Color32(255,255,255,255);
						bmRightArrow.strArrArg[1] = (iNo+1).ToString();
						boRightArrow.enabled = true;
					} else if(iNo==charaInfo.GetLength(0)-2) {
						uisLeftArrow.color = new Color32(255,255,255,255);
						bmLeftArrow.strArrArg[1] = (iNo-1).ToString();
						boLeftArrow.enabled = true;
						uisRightArrow.color = new Color32(255,255,255,128);
						boRightArrow.enabled = false;
					} else {
						uisLeftArrow.color = new Color32(255,255,255,255);
						bmLeftArrow.strArrArg[1] = (iNo-1).ToString();
						boLeftArrow.enabled = true;
						uisRightArrow.color = new Color32(255,255,255,255);
						bmRightArrow.strArrArg[1] = (iNo+1).ToString();
						boRightArrow.enabled = true;
					}
				}
			}

			// The previous character's special-move objects are removed before the character
			// itself is destroyed.
			if(goChara!=null) {
				ccChara.destroySpecialObj();
				Destroy(goChara);
				goChara = null;
			}
			
			// The prefab Chara/Chara<id> is placed on the detail page at (-135, -75) with sprite
			// depth 115 and switched to book mode.
			goChara = MyMethod.setInstantiate("Chara/Chara"+charaInfo[iNo,0]);
			MyMethod.setParrent(ref goChara, ref goBookDetail, Vector3.one, new Vector3(-135.0f,-75.0f,0.0f), "Under");
			ccChara = goChara.GetComponent<CharaCtrl>();
			goChara.GetComponent<UISprite>().depth = 115;
			ccChara.isBook = true;
			ccChara.enabled = true;
				
			// An obtained creature shows its name (column 1), colour (7), age from code (6) and
			// description (11), plays its stand animation at 10 fps and becomes tappable. Others
			// show question marks and a black, still, untappable silhouette.
			if(UserDataManager.Data.getBookDataArr(iNo)) {
				uilName.text = MyCSVLoad._TextReplacement(charaInfo[iNo,1],'@');
				uilColor.text = MyCSVLoad._TextReplacement(charaInfo[iNo,7],'@');
				uilAge.text = getAgeText(charaInfo[iNo,6]);
				uilCharaDesc.text = MyCSVLoad._TextReplacement(charaInfo[iNo,11],'@');
				goChara.GetComponent<UISpriteAnimation>().namePrefix = "chara"+charaInfo[iNo,0]+"stand";
				goChara.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
				goChara.GetComponent<UISpriteAnimation>().enabled = true;

				// The first-visit finger moves here from the thumbnail. iBookVisit is set to 1
				// only here, so setBookPage stops adding the finger afterwards.
				if(goFinger==null && UserDataManager.Data.getUserData("iBookVisit")==0 && isRecord) {
					UserDataManager.Data.updateUserData("iBookVisit","1");
					goFinger = MyMethod.setInstantiate("Common/Finger");
					MyMethod.setParrent(ref goFinger, ref goChara, Vector3.one, new Vector3(0.0f,180.0f,0.0f), "None");
					iTween.MoveTo(goFinger, iTween.Hash(
							"y",goFinger.transform.localPosition.y-10,
							"easeType","linear",
							"isLocal",true,
							"time",0.5f,
							"loopType",iTween.LoopType.pingPong)
						);
				}
				goChara.GetComponent<BtnMng>().strFuncName = "bookCharaTap";
				goChara.GetComponent<BtnMng>().BtnTarget = MyLibrary.MyDataType.EnumBtnTarget.Other;
				goChara.GetComponent<BtnMng>().strTOName = "Book";
				goChara.GetComponent<BtnMng>().strArrArg = new string[]{charaInfo[iNo,0]};
				goChara.GetComponent<BoxCollider>().enabled = true;
			} else {
				uilName.text = "？？？";
				uilColor.text = "？？？";
				uilAge.text = "？？？";
				uilCharaDesc.text = "？？？";
				goChara.GetComponent<UISprite>().color = new Color32(0,0,0,255);
				goChara.GetComponent<UISpriteAnimation>().enabled = false;
				goChara.GetComponent<BoxCollider>().enabled = false;
			}

			//見つけかた、もしくはロックのOFFで表示分岐
			if(UserDataManager.Data.getHintDataArr(iNo) || UserDataManager.Data.getBookDataArr(iNo)) {
				goCondition.SetActive(true);
				goCondition2.SetActive(true);
				goLock.SetActive(false);
				// A non-empty column 8 is shown in orange-brown, with column 9 in the second
				// label. Otherwise column 9 takes the first label in dark brown and the second
				// label stays empty. showHintResult repeats this choice.
				if(charaInfo[iNo,8]!=string.Empty) {
					uilCondition.text = MyCSVLoad._TextReplacement(charaInfo[iNo,8],'@');
					uilCondition.color = new Color32(172,96,0,255);
					uilCondition2.text = MyCSVLoad._TextReplacement(charaInfo[iNo,9],'@');
				} else {
					uilCondition.text = MyCSVLoad._TextReplacement(charaInfo[iNo,9],'@');
					uilCondition.color = new Color32(67,57,45,255);
					uilCondition2.text = string.Empty;
				}
			} else {
				goCondition.SetActive(false);
				goCondition2.SetActive(false);
				goLock.SetActive(true);
				// The lock button's first argument gets the row index, which is the slot
				// confirmHint parses into iBuyHint.
				bmLock.strArrArg[0] = iNo.ToString();
			}
		} else {
			// Closing when no detail page exists does nothing.
			if(goBookDetail==null) return;
			if(goFinger) {
				Destroy(goFinger);
				goFinger = null;
			}
			ccChara.destroySpecialObj(); //必殺技用の生成オブジェクトがあったら消す
			if(goBookPageScroll) {
				goBookPageScroll.SetActive(true);
			}
			if(goScrollObjs) {
				goScrollObjs.SetActive(true);
			}
			if(goScrollImg) {
				goScrollImg.SetActive(true);
			}
			gcGame.changeActiveRecordObjForBook(true);
			Destroy(goBookDetail);
			goBookDetail = null;
			Destroy(goChara);
			goChara = null;
		}
	}

	public void setSNSButton(bool bOnOff)
	{
		// Needs an open detail page, since goBookDetail is null otherwise.
		goBookDetail.transform.FindChild("SNSBtn").gameObject.SetActive(bOnOff);
	}


	public IEnumerator bookCharaTap(string[] strParam) {
		// The special-move button is turned off while the character's own tap coroutine runs, then
		// restored to its earlier state. Yielding the returned Coroutine waits for that coroutine
		// to finish, and the finger hint is removed after the first tap.
		bool bSpecialMoveBtnOn = boSpecialMoveBtn.enabled;
		boSpecialMoveBtn.enabled = false;
		yield return ccChara.StartCoroutine("bookCharaTap", strParam);
		boSpecialMoveBtn.enabled = bSpecialMoveBtnOn;
		if(goFinger) {
			Destroy(goFinger);
			goFinger = null;
		}
	}

	/// <summary>
	/// Puts each character on its own line followed by CRLF, so "AB" gives "A\r\nB\r\n" and an
	/// empty string gives an empty string.
	/// </summary>
	public string showVerticalText(string showStr) //テキストを縦表示に整形する
	{
		string ret = string.Empty;
		for(int i=0; i<showStr.Length; i++) {
			ret = ret + showStr.Substring(i,1) + "\r\n";
		}
		
		return ret;
	}
	
	public void specialMove(string[] strParam) {
		// Tapping and the stand animation are switched off before the special move starts, and
		// this method does not turn them back on.
		goChara.GetComponent<BoxCollider>().enabled = false;
		goChara.GetComponent<UISpriteAnimation>().enabled = false;
		ccChara.StartCoroutine("specialMoveBook",strParam[0]);
	}


	public void confirmHint(string[] strParam) {
		// Opens the hint confirmation over panel 6 and remembers the row from strParam[0] for
		// buyHint and showHintResult. It also moves the coin display onto the same panel.
		goHintConfirm = MyMethod.setInstantiate("Record/HintConfirm");
		MyMethod.setParrent(ref goHintConfirm, ref gcGame.goPanel6, Vector3.one, Vector3.zero, "Under");
		iBuyHint = int.Parse(strParam[0]);
		gcGame.setCoinNumParent(gcGame.goPanel6);
	}
	

	public IEnumerator buyHint() {
		// An already bought hint skips the purchase but still sends the analytics event. Too few
		// coins shows a message, closes the confirmation and ends before analytics.
		if(!UserDataManager.Data.getHintDataArr(iBuyHint)) {
			if(UserDataManager.Data.getUserMoney()<(-1*iHintNeedCoin)) {
				gcGame.changeCommonText("ハムコインが不足しています。",true);
				delHintConfirm();
				yield break;
			}
			// With enough coins, the hint flag is set, 300 is passed to updateUserMoney, the user
			// data is synced, the coin text is refreshed and the HintOK pop-up is shown.
			UserDataManager.Data.setHintDataArr(iBuyHint,true);
			UserDataManager.Data.updateUserMoney((-1*iHintNeedCoin));
			gcGame.userSync();
			
			gcGame.updateCoinText();
			goHintOK = MyMethod.setInstantiate("Record/HintOK");
			MyMethod.setParrent(ref goHintOK, ref gcGame.goPanel6, Vector3.one, Vector3.zero, "Under");
		}

		//Analyticsのパラメータを設定して送信する
		string eventName = "BuyHint";
		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		// The event carries the creature id from column 0.
		eventParameters.Add("BuyHint", charaInfo[iBuyHint,0]);
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventParameters);
		
	}
	
	/// <summary>
	/// Runs for about 3 s with the dummy collider on throughout. The confirmation fades out over
	/// 0.5 s while the condition labels are activated at zero alpha. Then the lock fades out, and
	/// the condition texts are set with zero-alpha colours and fade in over 1.5 s. After 2.5 s
	/// more, the lock is hidden and the confirmation is destroyed.
	/// </summary>
	public IEnumerator showHintResult() {
		Destroy(goHintOK);
		goHintOK = null;

		float fWaitTime = 0.5f;
		goHintConfirm.transform.FindChild("Hint/ParticleKira").gameObject.SetActive(false);
		gcGame.controlDummyCollider(true);
		TweenAlpha.Begin(goHintConfirm,fWaitTime,0);
		goCondition.SetActive(true);
		goCondition2.SetActive(true);
		// The 0.01 s tweens make the just-activated labels invisible before they fade in.
		TweenAlpha.Begin(goCondition,0.01f,0);
		TweenAlpha.Begin(goCondition2,0.01f,0);
		yield return new WaitForSeconds(fWaitTime);
		TweenAlpha.Begin(goLock,fWaitTime,0);
		if(charaInfo[iBuyHint,8]!=string.Empty) {
			uilCondition.text = MyCSVLoad._TextReplacement(charaInfo[iBuyHint,8],'@');
			uilCondition.color = new Color32(172,96,0,0);
			uilCondition2.text = MyCSVLoad._TextReplacement(charaInfo[iBuyHint,9],'@');
		} else {
			uilCondition.text = MyCSVLoad._TextReplacement(charaInfo[iBuyHint,9],'@');
			uilCondition.color = new Color32(67,57,45,0);
			uilCondition2.text = string.Empty;
		}
		TweenAlpha.Begin(goCondition,fWaitTime*3,1);
		TweenAlpha.Begin(goCondition2,fWaitTime*3,1);
		yield return new WaitForSeconds(2.5f);
		goLock.SetActive(false);
		delHintConfirm();
		gcGame.controlDummyCollider(false);
	}
	
	
	public void delHintConfirm() {
		Destroy(goHintConfirm);
		goHintConfirm = null;
	}
	
	public void backIndex() {
		// Unlike closing through controlBookDetail, this does not reactivate the scroll objects or
		// call changeActiveRecordObjForBook.
		Destroy(goBookDetail);
		goBookDetail = null;
		Destroy(goChara);
		goChara = null;
	}
	
	public void onOffBookDetailCollider(bool onOff)
	{
		boBookDetail.enabled = onOff;
	}
	
	
	public void setBookDetailFunc(string funcName)
	{
		bmBookDetail.strFuncName = funcName;
	}
	
	
	private string getAgeText(string age)
	{
		string ret = string.Empty;
		// Age codes "1", "2" and "3" map to three age-stage labels; any other value gives an empty
		// string.
		switch(age) {
		case "1":
			ret = "赤ん坊";
			break;
		case "2":
			ret = "子供";
			break;
		case "3":
			ret = "大人";
			break;
		}
		return ret;
	}
	
	void OnDestroy()
	{
		// The detail page sits on gcGame.goPanel5 rather than under this object, so it and its
		// character are destroyed here explicitly.
		isRecord = false;
		if(goBookDetail) {
			Destroy(goBookDetail);
			goBookDetail = null;
		}
		
		if(goChara) {
			Destroy(goChara);
			goChara = null;
		}
	}
	
}
