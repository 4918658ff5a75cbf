/*
 * Builds the walk-event record pages of a book UI: an index of four regions, each showing
 * discovered and total counts plus an overall percentage, and a detail view for one region listing
 * up to four entries, each with three event rows of one or two branches. Totals come from rows of
 * TextChange text tables, and discovery and "seen" state come from keys such as "3_2_1_1" checked
 * in UserDataManager.Data. Start caches UI references and calls setIxdexInfo; showEventRecord
 * opens a region and calls changePlaceInfo, then showEventSelectList, for its first entry;
 * changeEventRecord repeats that pair for another entry; delEventRecord returns to the index and
 * rebuilds it. changePlaceInfo must run before showEventSelectList, because it sets iEventChildNo,
 * which every key built there uses. "New" marks are instantiated prefabs held in three arrays, and
 * each array is destroyed and cleared before it is rebuilt.
 */
using UnityEngine;
using System.Collections;
using MyLibrary;


public class EventRecordManager : MonoBehaviour {							// 散歩イベント記録コントロールクラス
	private GameMainManager gcGame;

	public GameObject 			goVerticalGrid;								// 散歩イベント記録グリッド配置オブジェクト
	public GameObject 			goEventList;								// 散歩イベント記録リスト配置オブジェクト
	private GameObject 			goEventPlaceStar;							// 散歩イベントの★

	/// <summary>
	/// Slots 0 and 1 sit in the first horizontal grid row and slots 2 and 3 in the second, as
	/// located in Start.
	/// </summary>
	private GameObject[] 		goEventIndex = new GameObject[4];		// 地域別の散歩イベント達成率コントロールオブジェクト
	private UILabel[] 			uilTopIndexComp = new UILabel[4];			// 地域別の散歩イベント達成率達成率表示ラベル
	private UILabel[] 			uilTopIndexLocation = new UILabel[4];		// 地域別の散歩イベント達成率地域表示ラベル
	/// <summary>
	/// Per-region target and discovered counts are written by setIxdexInfo and read again by
	/// showEventRecord, so the index must be built before a region is opened.
	/// </summary>
	private int[] 				iCompTargetTotalArr = new int[4];			// 地域別の散歩イベント達成限度数計算用配列
	private int[] 				iShowNumTotalArr = new int[4];				// 地域別の散歩イベント達成限度数計算用配列

	public GameObject 			goPageTurnOver;								// 本のページ捲りエフェクト表示オブジェクト
	private ShaderManager 		sm;											// 本のページ捲りエフェクト制御クラス

	public GameObject 			goEventRecordDetail;						// 散歩イベント記録詳細配置オブジェクト
	public UILabel 				uilLocation;								// 散歩イベント記録詳細地域表示ラベル

	private GameObject[] 		goEventPlace = new GameObject[4];			// 各地域の散歩イベント配置オブジェクト
	private UISprite[] 			uisEventPlace = new UISprite[4];			// 各地域の散歩イベント配置オブジェクト表示用スプライト
	private UnityEngine.BoxCollider[] 	bcEventPlace = new UnityEngine.BoxCollider[4];		// 各地域の散歩イベント配置オブジェクトコライダー
	private BtnMng[] 			bmEventPlace = new BtnMng[4];				// 各地域の散歩イベント配置オブジェクトボタンマネージャ
	private UILabel[] 			uilEventPlaceName = new UILabel[4];			// 各地域の散歩イベント配置オブジェクト表示ラベル
	private UILabel 			uilEventComp;								// 各地域の散歩イベント達成率表示ラベル
	private UILabel 			uilEventCompTotal;							// 地域別の散歩イベント達成率表示ラベル
	private UILabel 			uilBookPageComp;							// 全体の散歩イベント達成率表示ラベル



	/// <summary>
	/// Marks for the detail view's event rows are stored at the row number, 1 to 3, so each row has
	/// at most one mark.
	/// </summary>
	private GameObject[] 		goNewMark = new GameObject[6];				// 散歩イベント記録「New」マーク配置オブジェクト

	/// <summary>
	/// Holds one mark per entry slot in the detail view, filled by changePlaceInfo and cleared by
	/// delNewMarkPlace.
	/// </summary>
	private GameObject[] 		goNewMarkPlace = new GameObject[4];			// 散歩イベント記録「New」マーク配置オブジェクト(Place表示時)配置オブジェクト

	/// <summary>
	/// Holds one mark per region on the index, filled by setIxdexInfo and removed by
	/// showEventSelectList once a branch there is recorded as seen.
	/// </summary>
	private GameObject[] 		goNewMarkIndex = new GameObject[4];			// 散歩イベント記録「New」マーク配置オブジェクト(Index表示時)配置オブジェクト

	public GameObject 			goUpperrMask;								// 散歩イベント記録子どもページ上ページマスク表示オブジェクト
	public GameObject 			goUpperrArrow;								// 散歩イベント記録子どもページ上ページ矢印表示オブジェクト
	public GameObject 			goUnderArrow;								// 散歩イベント記録子どもページ下ページ矢印表示オブジェクト

	private string[,] 			sEventText;									// 散歩イベント記録表示用テキスト
	private GameObject 			goEventManager;
	private EventManager 		em;

	/// <summary>
	/// Index 0 to 3 into locations; the region number written into keys and table cells is this
	/// value plus one.
	/// </summary>
	private int 				iLocationNo;								// 散歩イベントの地域
	/// <summary>
	/// 1-based position of the selected entry among its region's rows, set by changePlaceInfo.
	/// </summary>
	private int 				iEventChildNo;								// 地域ごとの散歩イベント番号
	/// <summary>
	/// Target and discovered counts for the selected entry, built by changePlaceInfo and
	/// showEventSelectList and shown together on uilEventComp.
	/// </summary>
	private int 				iCompTarget;
	private int 				iCompTargetTotal;							// 地域別の散歩イベント達成限度数
	private int 				iShowNum;
	private int 				iShowNumTotal;								// 地域別の散歩イベント達成数
	/// <summary>
	/// Only entries 1 to 3 are filled, lazily, by showEventSelectList, matching its row loop.
	/// </summary>
	private EventIndex[] 		structEventIndex = new EventIndex[4];		// 散歩イベント記録地名表示用オブジェクト
	/// <summary>
	/// Position i matches region number i+1 in column 0 of text table 0, and the name itself is
	/// matched against column 0 of the record table.
	/// </summary>
	private string[] 			locations = {"部屋", "庭", "森", "海"};
	public CanvasGroup 			cgComponent;

	/// <summary>
	/// Caches the objects, labels, sprites, colliders and button managers of one event row with its
	/// two branch buttons.
	/// </summary>
	public struct EventIndex {											// 散歩イベント記録地名表示用オブジェクト
		public GameObject 		goEventIndex;							// 散歩イベント記録地名表示用オブジェクト
		public GameObject 		goEventBranch1;							// 散歩イベント記録地名表示用オブジェクト
		public GameObject 		goEventBranch2;							// 散歩イベント記録地名表示用オブジェクト
		public UILabel			uilEventTitle;							// 散歩イベント記録地名表示用オブジェクト
		public UILabel			uilBranchName1;							// 散歩イベント記録地名表示用オブジェクト
		public UILabel			uilBranchName2;							// 散歩イベント記録地名表示用オブジェクト
		public UILabel			uilBranchCondition1;					// 散歩イベント記録地名表示用オブジェクト
		public UILabel			uilBranchCondition2;					// 散歩イベント記録地名表示用オブジェクト
		public UISprite 		uisBranch1;								// 散歩イベント記録地名表示用オブジェクト
		public UISprite 		uisBranch2;								// 散歩イベント記録地名表示用オブジェクト
		public UnityEngine.BoxCollider 	bcBranch1;							// 散歩イベント記録地名表示用オブジェクト
		public UnityEngine.BoxCollider 	bcBranch2;							// 散歩イベント記録地名表示用オブジェクト
		public BtnMng 			bmBranch1;								// 散歩イベント記録地名表示用オブジェクト
		public BtnMng 			bmBranch2;								// 散歩イベント記録地名表示用オブジェクト
	};

	// Use this for initialization
	void Start () {

		// The shared game manager is looked up by tag, and its iEventRecordTextNo selects which
		// text table the detail view reads.
		gcGame = GameObject.FindGameObjectWithTag ("Manager").GetComponent<GameMainManager> ();	// Static値初期化
		GameObject.FindGameObjectWithTag ("BookPageTitle").GetComponent<UILabel> ().text = "散歩イベント";	// 本タイトル設定

		// Each pass caches one detail entry slot and one index tile, and both are addressed by
		// region or slot number i+1 in the hierarchy paths.
		for (int i = 0; i < 4; i ++) {															// Indexリスト初期化
			goEventPlace[i] = goEventRecordDetail.transform.FindChild("PlaceList/Place" + (i + 1)).gameObject;
			uisEventPlace[i] = goEventPlace[i].GetComponent<UISprite>();
			bcEventPlace[i] = goEventPlace[i].GetComponent<UnityEngine.BoxCollider>();
			bmEventPlace[i] = goEventPlace[i].GetComponent<BtnMng>();
			uilEventPlaceName[i] = goEventPlace[i].transform.FindChild("PlaceName").GetComponent<UILabel>();
			if(i == 0 || i == 1){
				goEventIndex[i] = this.gameObject.transform.FindChild("TopIndex/VerticalGrid/HorizonalGrid1/Event" + (i + 1)).gameObject;
				uilTopIndexComp[i] = this.gameObject.transform.FindChild("TopIndex/VerticalGrid/HorizonalGrid1/Event" + (i + 1) + "/Comp").GetComponent<UILabel>();
				uilTopIndexLocation[i] = this.gameObject.transform.FindChild("TopIndex/VerticalGrid/HorizonalGrid1/Event" + (i + 1) + "/Location").GetComponent<UILabel>();
			}else{
				goEventIndex[i] = this.gameObject.transform.FindChild("TopIndex/VerticalGrid/HorizonalGrid2/Event" + (i + 1)).gameObject;
				uilTopIndexComp[i] = this.gameObject.transform.FindChild("TopIndex/VerticalGrid/HorizonalGrid2/Event" + (i + 1) + "/Comp").GetComponent<UILabel>();
				uilTopIndexLocation[i] = this.gameObject.transform.FindChild("TopIndex/VerticalGrid/HorizonalGrid2/Event" + (i + 1) + "/Location").GetComponent<UILabel>();
			}
		}

		// The completion label and the star start under Place1, and changePlaceInfo later
		// reparents both onto whichever slot is selected.
		uilEventComp = goEventRecordDetail.transform.FindChild("PlaceList/Place1/Comp").gameObject.GetComponent<UILabel>();
		goEventPlaceStar = goEventPlace[0].transform.FindChild("Star").gameObject;
		uilEventCompTotal = goEventRecordDetail.transform.FindChild("EventImage/Comp").gameObject.GetComponent<UILabel>();

		uilBookPageComp = GameObject.FindGameObjectWithTag ("BookPageComp").GetComponent<UILabel> ();

		// The page-turn object is found as a sibling of the detail root, so this reference
		// overrides whatever was assigned in the inspector.
		goPageTurnOver = goEventRecordDetail.transform.parent.gameObject.transform.FindChild("PageTurnOver").gameObject;
		sm = goPageTurnOver.GetComponent<ShaderManager> ();										// ShaderManagerコントロールクラス初期化
		sm.setFlip (-1f);																	// ShaderManager反転フラグ初期化
	
		// Runs last because it writes into the index labels and the book completion label cached
		// above.
		setIxdexInfo ();																		// Index情報表示

	}

	/// <summary>
	/// Rebuilds the index in one pass per region: removes old index marks, counts targets from text
	/// table 0, counts discovered branches from saved flags, places at most one New mark per region
	/// tile, and finally writes the overall percentage.
	/// </summary>
	void setIxdexInfo(){																// 散歩イベント記録Index設定
		for(int j = 0; j < goNewMarkIndex.Length; j ++){											// Newマークチェック
			if(goNewMarkIndex[j]){																	// nullの場合は判定しない
				Destroy( goNewMarkIndex[j] );
				goNewMarkIndex[j] = null;
			}
		}
		int sum01 = 0;
		int sum02 = 0;
		// Every pass starts its two counters from zero, so calling this again after viewing gives
		// fresh totals rather than adding to old ones.
		for(int i = 0; i < 4; i++){															// 地名の数ループ
			iCompTargetTotalArr[i] = 0;
			iShowNumTotalArr[i] = 0;
			// The row loop stops one short of the reported length, so the final row is never read;
			// rows count only when column 0 holds the region number as text, e.g. "3" for i = 2.
			for(int k = 0; k < TextChange.Instance.getTextArrLength(0) - 1; k ++){			// 散歩イベントテキスト数ループ
				if(TextChange.Instance.getTextDetail(k, 0) == (i + 1).ToString()){
					// Each non-empty cell among columns 9, 11, 16, 18, 23 and 25 adds one target;
					// a row with four of them filled adds 4.
					if( TextChange.Instance.getTextDetail(k, 9) != string.Empty ){				// ディレクトリ有無チェック
						iCompTargetTotalArr[i] ++;
					}
					if( TextChange.Instance.getTextDetail(k, 11) != string.Empty ){				// ディレクトリ有無チェック
						iCompTargetTotalArr[i] ++;
					}
					if( TextChange.Instance.getTextDetail(k, 16) != string.Empty ){				// ディレクトリ有無チェック
						iCompTargetTotalArr[i] ++;
					}
					if( TextChange.Instance.getTextDetail(k, 18) != string.Empty ){				// ディレクトリ有無チェック
						iCompTargetTotalArr[i] ++;
					}
					if( TextChange.Instance.getTextDetail(k, 23) != string.Empty ){				// ディレクトリ有無チェック
						iCompTargetTotalArr[i] ++;
					}
					if( TextChange.Instance.getTextDetail(k, 25) != string.Empty ){				// ディレクトリ有無チェック
						iCompTargetTotalArr[i] ++;
					}
					// Column 1 holds the entry id used as the key prefix; for id "3_2" this pass
					// checks "3_2_1_1", "3_2_1_1C", "3_2_1_2" and so on up to "3_2_6_2", and each
					// flag found adds one discovered count.
					for(int j = 1; j <= 6; j ++){												// それぞれの地域ごとに枝ループ
						if( UserDataManager.Data.chkEventShow( TextChange.Instance.getTextDetail(k, 1) + "_" + j + "_1" ) ){	// 枝に遷移したフラグ確認
							iShowNumTotalArr[i] ++;
						}
						if( UserDataManager.Data.chkEventShow( TextChange.Instance.getTextDetail(k, 1) + "_" + j + "_1C" ) ){	// 枝に遷移したフラグ確認
							iShowNumTotalArr[i] ++;
						}
						if( UserDataManager.Data.chkEventShow( TextChange.Instance.getTextDetail(k, 1) + "_" + j + "_2" ) ){	// 枝に遷移したフラグ確認
							iShowNumTotalArr[i] ++;
						}
					}
					// This check covers branch numbers 1 to 3 only, fewer than the count loop
					// above covers.
					for(int j = 1; j <= 3; j ++){												// それぞれの地域ごとに枝ループ
						string getStr01 = "";
						getStr01 = UserDataManager.Data.getEventShowArr( TextChange.Instance.getTextDetail(k, 1) + "_" + j.ToString() + "_1" );	// 錆に遷移したフラグ取得(Placeから直接の)
						if (getStr01.Length > 0) {
							// The stored string's last character being "0" marks an unseen
							// discovery; the null check below keeps a single mark per region tile,
							// however many unseen keys match.
							if( getStr01.Substring( getStr01.Length - 1,1 ) == "0"){			// 未確認フラグで1.になっているかどうか確認
								if( !goNewMarkIndex[i] ){
									goNewMarkIndex[i] = MyMethod.setInstantiate("Record/New");									// on Index New Mark表示
									MyMethod.setParrent(ref goNewMarkIndex[i], ref goEventIndex[i], Vector3.one, new UnityEngine.Vector3(35, -20, 0), "Under");
								}
							}
						}
						getStr01 = UserDataManager.Data.getEventShowArr( TextChange.Instance.getTextDetail(k, 1) + "_" + j.ToString() + "_1C" );	// 錆に遷移したフラグ取得(Placeから直接の)
						if (getStr01.Length > 0) {
							if( getStr01.Substring( getStr01.Length - 1,1 ) == "0"){			// 未確認フラグで1.になっているかどうか確認
								if( !goNewMarkIndex[i] ){
									goNewMarkIndex[i] = MyMethod.setInstantiate("Record/New");									// on Index New Mark表示
									MyMethod.setParrent(ref goNewMarkIndex[i], ref goEventIndex[i], Vector3.one, new UnityEngine.Vector3(35, -20, 0), "Under");
								}
							}
						}
						getStr01 = UserDataManager.Data.getEventShowArr( TextChange.Instance.getTextDetail(k, 1) + "_" + j.ToString() + "_2" );	// 錆に遷移したフラグ取得(Placeから直接の)
						if (getStr01.Length > 0) {
							if( getStr01.Substring( getStr01.Length - 1,1 ) == "0"){			// 未確認フラグで1.になっているかどうか確認
								if( !goNewMarkIndex[i] ){
									goNewMarkIndex[i] = MyMethod.setInstantiate("Record/New");									// on Index New Mark表示
									MyMethod.setParrent(ref goNewMarkIndex[i], ref goEventIndex[i], Vector3.one, new UnityEngine.Vector3(35, -20, 0), "Under");
								}
							}
						}
					}
				}
			}
			// Region index 2 always receives one extra target beyond the counted cells.
			if(i == 2){																			// 森専用のサブイベント対応
				iCompTargetTotalArr[i] ++;
			}
			// The label reads discovered/target in full-width digits, e.g. 5 of 12 becomes "５/１２".
			uilTopIndexComp[i].text = StringWidthConverter.ConvertToFullWidth( iShowNumTotalArr[i].ToString() + "/" + iCompTargetTotalArr[i].ToString() );	// 枝に遷移したフラグ確認
			uilTopIndexLocation[i].text = locations[i];															// 散歩イベントの地域名
			sum01 = sum01 + iCompTargetTotalArr[i];
			sum02 = sum02 + iShowNumTotalArr[i];
		}
		// The percentage is floored, e.g. 7 discovered of 30 targets gives 23.33 and is shown as
		// 23.
		float getFloat = Mathf.Floor( (float)sum02/ (float)sum01 * 100 );													
		uilBookPageComp.text = "達成率 : " + StringWidthConverter.ConvertToFullWidth( getFloat.ToString() ) + "％"; 
	}

	/// <summary>
	/// strArg[0] is the region index 0 to 3; this switches from the index grid to the detail view
	/// and fills one entry slot for every record-table row whose column 0 names that region.
	/// </summary>
	void showEventRecord(string[] strArg){													// 散歩イベント記録表示
		iCompTargetTotal = 0;
		iShowNumTotal = 0;
		
		int index = 0;
		// Reset to 1 before changePlaceInfo assigns the real slot number for the first matching
		// row.
		iEventChildNo = 1;

		iLocationNo = int.Parse (strArg[0]);												// 地名の番号
		uilLocation.text = locations[iLocationNo];											// 地名の表示
		goVerticalGrid.SetActive (false);													// GridListを非表示
		goEventRecordDetail.SetActive(true);												// 詳細を表示

		goEventRecordDetail.transform.FindChild("EventImage").gameObject.GetComponent<UISprite> ().spriteName = "button_walking_title" + (iLocationNo + 1);
		// Reuses the region totals computed by setIxdexInfo instead of counting again.
		uilEventCompTotal.text = StringWidthConverter.ConvertToFullWidth( iShowNumTotalArr[iLocationNo].ToString() + "/" + iCompTargetTotalArr[iLocationNo].ToString() );	// 枝に遷移したフラグ確認
		// At most four rows may name one region, since each match takes the next of the four
		// slots; the button argument stores the row number so changeEventRecord can reload that
		// entry.
		for (int j = 0; j < TextChange.Instance.getTextArrLength(gcGame.iEventRecordTextNo, 0) - 1; j++) {	// 地名に紐づくイベントテキストの数ループ
			if ( TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, j, 0 ) == locations[iLocationNo] ) {	// 地名に紐づくイベント表示Array
				goEventPlace[index].SetActive(true);
				bmEventPlace[index].strArrArg[0] = j.ToString();
				uilEventPlaceName[index].text = TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, j, 1 );	// 地名Indexに表示するイベントの枝の名前表示
				// Only the first matching row is opened at once; the other slots just receive
				// their names here and are styled by changePlaceInfo.
				if(index == 0){
					changePlaceInfo(j);															// 子ども達が表示するページの初期化
					showEventSelectList(j);														// 子ども達が表示するページの子どもの画像設定
				}
				index ++;	
			}
		}
		// Slots left over when a region has fewer than four rows are hidden.
		for(int i = index; i < 4; i ++){
			goEventPlace[i].SetActive(false);
		}
	}

	/// <summary>
	/// strArg[0] is a record-table row number, as stored in the slot's button by showEventRecord,
	/// and the two calls run in the order that sets iEventChildNo before it is read.
	/// </summary>
	void changeEventRecord(string[] strArg){												// 子ども達表示ページ変更
		changePlaceInfo(int.Parse (strArg[0]));
		showEventSelectList(int.Parse (strArg[0]));											// 子ども達が表示するページの子どもの画像設定
	}

	/// <summary>
	/// index is a record-table row; among this region's rows, the one equal to it becomes the
	/// highlighted selected slot and the rest become normal clickable slots, while New marks are
	/// placed per slot.
	/// </summary>
	void changePlaceInfo(int index){														// 子ども達が表示するページの初期化
		delNewMarkPlace ();																	// New Markの削除
		iCompTarget = 0;
		// j counts matching rows only, so it is the slot number, while i is the row number in the
		// table.
		int j = 0;
		for (int i = 0; i < TextChange.Instance.getTextArrLength(gcGame.iEventRecordTextNo, 0) - 1; i++) {	// 地名に紐づくイベントテキストの数ループ
			if ( TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, i, 0 ) == locations [iLocationNo] ) {	// 地名に紐づくイベント表示Array
				float getHosei;
				// The selected slot is widened to 260, loses its collider so it cannot be chosen
				// again, and takes over the star and completion label.
				if( i == index ){															// 表示している子どもは強調表示
					iEventChildNo = j + 1;
					getHosei = -20.0f;
					uisEventPlace[j].spriteName = "button_walking1";
					uisEventPlace[j].width = 260;
					bcEventPlace[j].enabled = false;
					goEventPlaceStar.transform.parent = goEventPlace[j].transform;
					goEventPlaceStar.transform.SetLocalPositionY( 0.0f );
					uilEventComp.gameObject.transform.parent = goEventPlace[j].transform;
					uilEventComp.gameObject.transform.SetLocalPositionY( 0.0f );
					uilEventPlaceName[j].alignment = NGUIText.Alignment.Left;
					uilEventPlaceName[j].gameObject.transform.SetLocalPositionX( 15f );		// 子ども名を左寄せ表示
					for (int k = 0; k < TextChange.Instance.getTextArrLength(0) - 1; k++) {	// 散歩イベント子どもページ読み込み
						// Target counting for the selected entry matches column 1 of table 0
						// against "<region+1>_<slot>", e.g. "3_2" for region index 2 and second
						// slot, and uses the same six columns as the index totals.
						if( TextChange.Instance.getTextDetail ( k, 1 ) == (iLocationNo + 1) + "_" + (iEventChildNo) ){	// 現在表示して要る子どもの記録を表示
							if( TextChange.Instance.getTextDetail ( k, 9 ) != string.Empty ){	// ディレクトリ有無チェック
								iCompTarget ++;
							}
							if( TextChange.Instance.getTextDetail ( k, 11 ) != string.Empty ){	// ディレクトリ有無チェック
								iCompTarget ++;
							}
							if( TextChange.Instance.getTextDetail ( k, 16 ) != string.Empty ){	// ディレクトリ有無チェック
								iCompTarget ++;
							}
							if( TextChange.Instance.getTextDetail ( k, 18 ) != string.Empty ){	// ディレクトリ有無チェック
								iCompTarget ++;
							}
							if( TextChange.Instance.getTextDetail ( k, 23 ) != string.Empty ){	// ディレクトリ有無チェック
								iCompTarget ++;
							}
							if( TextChange.Instance.getTextDetail ( k, 25 ) != string.Empty ){	// ディレクトリ有無チェック
								iCompTarget ++;
							}
						}
					}
				}else{
					// Non-selected slots return to width 212 with the collider on and a centered
					// name, which undoes any earlier highlight when the selection changes.
					getHosei = -20.0f;
					uisEventPlace[j].spriteName = "button_walking2";
					uisEventPlace[j].width = 212;
					bcEventPlace[j].enabled = true;
					uilEventPlaceName[j].alignment = NGUIText.Alignment.Center;
					uilEventPlaceName[j].gameObject.transform.SetLocalPositionX( 0.0f );		// 子ども名を中央寄せ表示
				}
				// delNewMarkPlace emptied every slot at the start, so each visible slot is checked
				// once per call.
				if( !goNewMarkPlace[j] ){
					for(int l = 1; l <= 3; l ++){
						string getStr01 = "";
						// Keys here are built from the slot position, e.g. "3_2_1_1", covering
						// event rows 1 to 3 and the _1, _1C and _2 variants.
						getStr01 = UserDataManager.Data.getEventShowArr( (iLocationNo + 1) + "_" + (j + 1) + "_" + l.ToString() + "_1" );	// 子どもに遷移したフラグ取得
						if (getStr01.Length > 0) {
							if( getStr01.Substring( getStr01.Length - 1,1 ) == "0"){			// 未確認フラグで1.になっているかどうか確認
								if( !goNewMarkPlace[j] ){
									goNewMarkPlace[j] = MyMethod.setInstantiate("Record/New");									// on Index New Mark表示
									MyMethod.setParrent(ref goNewMarkPlace[j], ref goEventPlace[j], Vector3.one, new UnityEngine.Vector3(getHosei, 20, 0), "Under");
								}
							}
						}
						getStr01 = UserDataManager.Data.getEventShowArr( (iLocationNo + 1) + "_" + (j + 1) + "_" + l.ToString() + "_1C" );	// 子どもに遷移したフラグ取得
						if (getStr01.Length > 0) {
							if( getStr01.Substring( getStr01.Length - 1,1 ) == "0"){			// 未確認フラグで1.になっているかどうか確認
								if( !goNewMarkPlace[j] ){
									goNewMarkPlace[j] = MyMethod.setInstantiate("Record/New");									// on Index New Mark表示
									MyMethod.setParrent(ref goNewMarkPlace[j], ref goEventPlace[j], Vector3.one, new UnityEngine.Vector3(getHosei, 20, 0), "Under");
								}
							}
						}
						getStr01 = UserDataManager.Data.getEventShowArr( (iLocationNo + 1) + "_" + (j + 1) + "_" + l.ToString() + "_2" );	// 子どもに遷移したフラグ取得
						if (getStr01.Length > 0) {
							if( getStr01.Substring( getStr01.Length - 1,1 ) == "0"){			// 未確認フラグで1.になっているかどうか確認
								if( !goNewMarkPlace[j] ){
									goNewMarkPlace[j] = MyMethod.setInstantiate("Record/New");									// on Index New Mark表示
									MyMethod.setParrent(ref goNewMarkPlace[j], ref goEventPlace[j], Vector3.one, new UnityEngine.Vector3(getHosei, 20, 0), "Under");
								}
							}
						}
					}
				}
				j ++;																		// Placeのオブジェクト名用インデックス
			}
		}
		// Slots past the last matching row are hidden as well.
		for(int i = j; i < 4; i ++){
			goEventPlace[i].SetActive(false);
		}
	}

	/// <summary>
	/// index is the record-table row of the selected entry; for each event row 1 to 3 it fills the
	/// title, two branch buttons and their condition labels, counts discovered branches, and marks
	/// the first unseen one as seen.
	/// </summary>
	void showEventSelectList(int index) {
		delNewMark ();																		// New Markの削除
		iShowNum = 0;
		// Event row i reads a block of seven columns starting at (i-1)*7+2: title, branch 1 name,
		// branch 1 condition type, then branch 2 name at +6 and its condition type at +7; for i =
		// 2 these are columns 9, 10, 11, 13 and 14.
		for (int i = 1; i <= 3; i++) {
			string getStr;
			
			// UI references are looked up only on first use, and later calls reuse the cached
			// struct entry.
			if (!structEventIndex[i].goEventIndex) {											// gameObjectがnullの場合表示中のページから参照
				structEventIndex[i].goEventIndex = goEventRecordDetail.transform.FindChild("EventList/ScrollObjs/EventIndex" + i).gameObject;
				structEventIndex[i].goEventBranch1 = structEventIndex[i].goEventIndex.transform.FindChild("BranchGrid1/EventBranch1").gameObject;
				structEventIndex[i].goEventBranch2 = structEventIndex[i].goEventIndex.transform.FindChild("BranchGrid1/EventBranch2").gameObject;
				structEventIndex[i].uilEventTitle = structEventIndex[i].goEventIndex.transform.FindChild("EventTitle").gameObject.GetComponent<UILabel>();
				structEventIndex[i].uilBranchName1 = structEventIndex[i].goEventIndex.transform.FindChild("BranchGrid1/EventBranch1/BranchName").gameObject.GetComponent<UILabel>();
				structEventIndex[i].uilBranchName2 = structEventIndex[i].goEventIndex.transform.FindChild("BranchGrid1/EventBranch2/BranchName").gameObject.GetComponent<UILabel>();
				structEventIndex[i].uisBranch1 = structEventIndex[i].goEventIndex.transform.FindChild("BranchGrid1/EventBranch1").gameObject.GetComponent<UISprite>();
				structEventIndex[i].uisBranch2 = structEventIndex[i].goEventIndex.transform.FindChild("BranchGrid1/EventBranch2").gameObject.GetComponent<UISprite>();
				structEventIndex[i].bcBranch1 = structEventIndex[i].goEventIndex.transform.FindChild("BranchGrid1/EventBranch1").gameObject.GetComponent<UnityEngine.BoxCollider>();
				structEventIndex[i].bcBranch2 = structEventIndex[i].goEventIndex.transform.FindChild("BranchGrid1/EventBranch2").gameObject.GetComponent<UnityEngine.BoxCollider>();
				structEventIndex[i].bmBranch1 = structEventIndex[i].goEventIndex.transform.FindChild("BranchGrid1/EventBranch1").gameObject.GetComponent<BtnMng>();
				structEventIndex[i].bmBranch2 = structEventIndex[i].goEventIndex.transform.FindChild("BranchGrid1/EventBranch2").gameObject.GetComponent<BtnMng>();
				structEventIndex[i].uilBranchCondition1 = structEventIndex[i].goEventIndex.transform.FindChild("BranchGrid1/EventBranch1/Condition").gameObject.GetComponent<UILabel>();
				structEventIndex[i].uilBranchCondition2 = structEventIndex[i].goEventIndex.transform.FindChild("BranchGrid1/EventBranch2/Condition").gameObject.GetComponent<UILabel>();
			}
			structEventIndex[i].uilEventTitle.text = TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, index, ( i - 1) * 7 + 2 );
			// "99" in a condition column means there is no condition. The label is turned on when
			// there is a condition and turned off otherwise.
			if( TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, index, ( i - 1) * 7 + 4 ) != "99" ){
				if( UserDataManager.Data.chkEventShow( (iLocationNo + 1) + "_" + (iEventChildNo) + "_" + i + "_1" ) ){	// 枝に遷移したフラグ確認
					// Passing true reveals the required number once the branch has been reached;
					// otherwise it is shown as "？？？".
					structEventIndex[i].uilBranchCondition1.text = setCondition( index, (i -1) * 7 + 4, true );
				}else{
					structEventIndex[i].uilBranchCondition1.text = setCondition( index, (i -1) * 7 + 4, false );
				}
				structEventIndex[i].uilBranchCondition1.gameObject.SetActive( true );
			}else{
				structEventIndex[i].uilBranchCondition1.gameObject.SetActive( false );
			}
			// Key example: region index 2, slot 2, row 1 gives "3_2_1_1", and the same string
			// becomes the button argument later passed to playEvent.
			if( UserDataManager.Data.chkEventShow( (iLocationNo + 1) + "_" + (iEventChildNo) + "_" + i + "_1" ) ){	// 枝に遷移したフラグ確認
				structEventIndex[i].uilBranchName1.text = TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, index, ( i - 1) * 7 + 3 );
				structEventIndex[i].bcBranch1.enabled = true;
				structEventIndex[i].bmBranch1.strArrArg[0] = (iLocationNo + 1) + "_" + (iEventChildNo) + "_" + i + "_1";
				structEventIndex[i].uisBranch1.spriteName = "button_walking3";					// 該当イベントのページがBornする前と後で絵が違う
				iShowNum ++;
				getStr = UserDataManager.Data.getEventShowArr( (iLocationNo + 1) + "_" + (iEventChildNo) + "_" + i + "_1" );	// 枝に遷移したフラグ取得
				// Reading the stored string this way requires it to be non-empty whenever
				// chkEventShow is true.
				if (getStr.Substring( getStr.Length - 1,1 ) == "0") {								// 未確認フラグで1.になっているかどうか確認
					// goNewMark[i] is shared by both branches of a row, so only the first unseen
					// branch gets the mark and is recorded as seen, while an unseen second branch
					// waits for a later view.
					if( !goNewMark[i] ){																						// New Markしが表示されていなければ表示
						goNewMark[i] = MyMethod.setInstantiate("Record/New");													// on New Mark表示
						MyMethod.setParrent(ref goNewMark[i], ref structEventIndex[i].goEventBranch1, Vector3.one, new UnityEngine.Vector3(-17, 20, 0), "Under");
						// Recording the branch as seen here means the next setIxdexInfo or
						// changePlaceInfo no longer marks it.
						UserDataManager.Data.setEventShowEnd((iLocationNo + 1) + "_" + (iEventChildNo) + "_" + i + "_1");		// 確認の記録
						Destroy( goNewMarkIndex[iLocationNo] );																	// 地域名のNewマークが残っている場合は削除
						goNewMarkIndex[iLocationNo] = null;
					}
				}
			}else{
				structEventIndex[i].uilBranchName1.text = "？？？";
				structEventIndex[i].uilBranchName1.alignment = NGUIText.Alignment.Center;
				structEventIndex[i].bcBranch1.enabled = false;
				structEventIndex[i].uisBranch1.spriteName = "button_walking4";					// 該当イベントのページがBornする前と後で絵が違う
			}

			// The second branch button exists when its name column is non-empty, or in the single
			// case of region index 2, slot 2, row 2, which has a flag-based alternative below.
			if( TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, index, ( i - 1) * 7 + 6 ).Length > 0 || (iLocationNo == 2 && iEventChildNo == 2 && i == 2)){																	// ブランチが存在しているかチェック
				structEventIndex[i].uilBranchName2.gameObject.transform.parent.gameObject.SetActive(true);
				if( UserDataManager.Data.chkEventShow ( (iLocationNo + 1) + "_" + (iEventChildNo) + "_" + i + "_2" ) ){	// 枝に遷移したフラグ確認
					structEventIndex[i].uilBranchName2.text = TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, index, ( i - 1) * 7 + 6 );
					structEventIndex[i].bcBranch2.enabled = true;
					structEventIndex[i].bmBranch2.strArrArg[0] = (iLocationNo + 1) + "_" + (iEventChildNo) + "_" + i + "_2";
					structEventIndex[i].uisBranch2.spriteName = "button_walking3";				// 該当イベントのページがBornする前と後で絵が違う
					iShowNum ++;
					getStr = UserDataManager.Data.getEventShowArr( (iLocationNo + 1) + "_" + (iEventChildNo) + "_" + i + "_2" );	// 枝に遷移したフラグ取得
					if (getStr.Substring( getStr.Length - 1,1 ) == "0") {								// 未確認フラグで1.になっているかどうか確認
						if( !goNewMark[i] ){																								// New Markしが表示されていなければ表示
							goNewMark[i] = MyMethod.setInstantiate("Record/New");															// on New Mark表示
							MyMethod.setParrent(ref goNewMark[i], ref structEventIndex[i].goEventBranch2, Vector3.one, new UnityEngine.Vector3(-17, 20, 0), "Under");
							UserDataManager.Data.setEventShowEnd((iLocationNo + 1) + "_" + (iEventChildNo) + "_" + i + "_2");				// 確認の記録
							Destroy( goNewMarkIndex[iLocationNo] );																	// 地域名のNewマークが残っている場合は削除
							goNewMarkIndex[iLocationNo] = null;
						}
					}
				}else if(iLocationNo == 2 && iEventChildNo == 2 && i == 2 && UserDataManager.Data.chkEventShow ( (iLocationNo + 1) + "_" + (iEventChildNo) + "_" + i + "_1C" ) ){	// 枝に遷移したフラグ確認
					structEventIndex[i].uilBranchName2.text = "大好物どんぐり";
					structEventIndex[i].bcBranch2.enabled = true;
					structEventIndex[i].bmBranch2.strArrArg[0] = (iLocationNo + 1) + "_" + (iEventChildNo) + "_" + i + "_1_1C";
					structEventIndex[i].uisBranch2.spriteName = "button_walking3";				// 該当イベントのページがBornする前と後で絵が違う
					iShowNum ++;
					getStr = UserDataManager.Data.getEventShowArr( (iLocationNo + 1) + "_" + (iEventChildNo) + "_" + i + "_1C" );	// 枝に遷移したフラグ取得
					if (getStr.Substring( getStr.Length - 1,1 ) == "0") {								// 未確認フラグで1.になっているかどうか確認
						if( !goNewMark[i] ){																								// New Markしが表示されていなければ表示
							goNewMark[i] = MyMethod.setInstantiate("Record/New");															// on New Mark表示
							MyMethod.setParrent(ref goNewMark[i], ref structEventIndex[i].goEventBranch2, Vector3.one, new UnityEngine.Vector3(-17, 20, 0), "Under");
							UserDataManager.Data.setEventShowEnd((iLocationNo + 1) + "_" + (iEventChildNo) + "_" + i + "_1C");				// 確認の記録
							Destroy( goNewMarkIndex[iLocationNo] );																	// 地域名のNewマークが残っている場合は削除
							goNewMarkIndex[iLocationNo] = null;
						}
					}
				}else{
					structEventIndex[i].uilBranchName2.text = "？？？";
					structEventIndex[i].uilBranchName2.alignment = NGUIText.Alignment.Center;
					structEventIndex[i].bcBranch2.enabled = false;
					structEventIndex[i].uisBranch2.spriteName = "button_walking4";				// 該当イベントのページがBornする前と後で絵が違う
				}
			}else{
				structEventIndex[i].uilBranchName2.gameObject.transform.parent.gameObject.SetActive(false);
			}
			// Branch 2's condition is shown only when its type column is not "99", and the number
			// is revealed only after the "_2" key is reached.
			if( TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, index, ( i - 1) * 7 + 7 ) != "99" ){
				if( UserDataManager.Data.chkEventShow ( (iLocationNo + 1) + "_" + (iEventChildNo) + "_" + i + "_2" ) ){	// 枝に遷移したフラグ確認
					structEventIndex[i].uilBranchCondition2.text = setCondition( index, (i -1) * 7 + 7, true );
				}else{
					structEventIndex[i].uilBranchCondition2.text = setCondition( index, (i -1) * 7 + 7, false );
				}
				structEventIndex[i].uilBranchCondition2.gameObject.SetActive( true );
			}else{
				structEventIndex[i].uilBranchCondition2.gameObject.SetActive( false );
			}
		}
		// Record row 8 gets one extra target here, just as region index 2 does in setIxdexInfo.
		if (index == 8) {
			iCompTarget ++;
		}
		// iCompTarget was set by changePlaceInfo before this call, so the label is this entry's
		// discovered/target count.
		uilEventComp.text = StringWidthConverter.ConvertToFullWidth( iShowNum.ToString() + "/" + iCompTarget.ToString() );	// 枝に遷移したフラグ確認
	}

	/// <summary>
	/// Builds a condition text from a type cell at index_2 and a value cell at index_2+1 of record
	/// row index_1; a value of "0" yields an empty string.
	/// </summary>
	string setCondition(int index_1, int index_2, bool bNumShow){
		if (TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, index_1, index_2 + 1) == "0") {
			return string.Empty;
		}
		string sRet = string.Empty;
		if (TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, index_1, index_2 ).Length != 99) {
			// Types "1", "2" and "3" choose one of three stat words; any other type adds no word
			// but the suffix is still appended.
			switch( TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, index_1, index_2 ) ){
			case "1":
				sRet +="(体力";
				break;
			case "2":
				sRet +="(かしこさ";
				break;
			case "3":
				sRet +="(なつき度";
				break;
			}
			if (TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, index_1, index_2 + 1) == "0") {
				sRet += "が低い)";
			}else if (TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, index_1, index_2 + 1).Length > 0 && int.Parse (TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, index_1, index_2 + 1 )) > 0 ){
				if(bNumShow){
					sRet = sRet + StringWidthConverter.ConvertToFullWidth(TextChange.Instance.getTextDetail ( gcGame.iEventRecordTextNo, index_1, index_2 + 1 )) + "以上)";
				}else{
					sRet += "？？？以上)";
				}
			}
		}

		return sRet;
	}


	/// <summary>
	/// Waits one frame before switching back to the index, then clears both mark sets and rebuilds
	/// the index so it reflects flags recorded as seen while the detail was open.
	/// </summary>
	IEnumerator delEventRecord(){															// 子どもリストを削除
		yield return 0;
		goVerticalGrid.SetActive(true);
		goEventRecordDetail.SetActive (false);
		delNewMarkPlace();																	// 地名のNew Markを削除
		delNewMark ();																		// 子どもページ内のNew Markを削除
		setIxdexInfo();
	}

	/// <summary>
	/// Clears every slot of goNewMark, including slots this class never fills.
	/// </summary>
	void delNewMark(){																		// 新規イベントの赤い「New」マークが残っていると、今閲覧したのちにも表示の可能性あるため削除する。
		for (int i = 0; i < goNewMark.Length; i ++) {
			if( goNewMark[i] ){
				Destroy( goNewMark[i] );
				goNewMark[i] = null;
			}
		}
	}

	/// <summary>
	/// Runs at the start of every changePlaceInfo, so slot marks are always rebuilt from the
	/// current flags.
	/// </summary>
	void delNewMarkPlace(){																	// ScrollView内子名表示内の新規イベントの赤い「New」マークが残っていると、今閲覧したのちにも表示の可能性あるため削除する。
		for (int i = 0; i < goNewMarkPlace.Length; i ++) {
			if( goNewMarkPlace[i] ){
				Destroy( goNewMarkPlace[i] );
				goNewMarkPlace[i] = null;
			}
		}
	}

	/// <summary>
	/// Toggles only the direct children, which leaves the detail root's own active state as it is.
	/// </summary>
	public void eventRecordDetailOnOff(bool onOff){											// 地名indexの表示非表示切り替え(主にScrollViewの可動に合わせ)
		foreach (Transform child in goEventRecordDetail.transform) {
			child.gameObject.SetActive(onOff);
		}
	}
	
	/// <summary>
	/// strArg[0] is a branch key stored in a branch button, such as "3_2_1_1" or the special one
	/// ending "_1_1C", which is handed to EventManager.reserveForRecord as a coroutine after the
	/// EvolutionManager component is removed.
	/// </summary>
	void playEvent(string[] strArg){
		Destroy( GameObject.FindGameObjectWithTag ("Manager").GetComponent<EvolutionManager> () );
		em = GameObject.FindGameObjectWithTag ("Manager").GetComponent<EventManager> ();
		StartCoroutine( em.reserveForRecord( strArg[0] ) );
		gcGame.setEventRecordParent( gcGame.goPanel5 );
		gcGame.changeActiveRecord (false);
		// Hides the detail children while leaving the detail root active, so the view can be
		// restored through eventRecordDetailOnOff(true).
		eventRecordDetailOnOff(false);
		gcGame.changeActiveMainObj (false);
		TextChange.Instance.goTextBg.GetComponent<UIAnchor> ().enabled = false;					// テキストの自動調整を解除
		// The anchor was disabled on the line before, which lets this fixed local Y of 122 stay in
		// place.
		TextChange.Instance.goTextBg.transform.SetLocalPositionY(122.0f);
	}


	
}
