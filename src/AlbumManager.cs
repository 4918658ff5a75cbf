/*
 * Drives the album screen: it builds a scrolling list of saved character photos from
 * CharaAlbumManager, two per row, and handles the detail view, deleting a photo and a paid
 * expansion of capacity. Start waits for CharaAlbumManager.Data, then setBookPage instantiates the
 * rows into goLine and collects each photo's delete button into goDelBtn. destroyLine tears these
 * down, and every rebuild (after buying capacity or deleting) runs destroyLine and then
 * setBookPage again. Button handlers receive string arrays from BtnMng, where element 0 usually
 * picks open ("1") or close, and a later element carries a 1-based album index. The confirm and
 * detail windows are single instances held in fields and parented under panels of GameMainManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 *  AlbumManager
 *  アルバム画面を管理．
 */
public class AlbumManager : MonoBehaviour
{
    /// <summary>
    /// Provides the panels (goPanel3, goPanel5, goPanel6), the overlay, the coin display and the
    /// shared item-get popup used by the windows below.
    /// </summary>
    private GameMainManager gcGame;             //メインマネージャ
    private AssetBundleDownlader abd;           //アセットバンドルダウンローダー
    private GameObject goTmp;                   //ゲームオブジェクトオブジェクト管理用
    public GameObject goPageBg;                 //ページ背景
    public GameObject goPageScroll;             //ページスクロール
    public GameObject goScrollObjs;             //画像格納スペース
    public GameObject goScrollImg;              //スクロールの両端
    public UIGrid uigScrollObjs;                //UIGrid
    public GameObject goUpperrMask;             //開閉の上側の折り部
    public GameObject goRightArrow;             //右矢印
    public GameObject goLeftArrow;              //左矢印
    /// <summary>
    /// Both purchase paths below use the literal 500 rather than this constant.
    /// </summary>
    private const int iAlbumExpansionCoin = -500;
    /// <summary>
    /// Reassigned for each expansion button setBookPage places; only the most recent one is
    /// referenced here.
    /// </summary>
    private GameObject goExAlbumBtn;            //アルバム拡張ボタンプレハブ
    /// <summary>
    /// Non-null while the expansion confirm window is open; addAlbumConfirm uses it to refuse
    /// opening a second window.
    /// </summary>
    private GameObject goAddAlbumConfirm;       //アルバム拡張確認ウィンドウプレハブ

    /// <summary>
    /// Created lazily by controlAlbumDetail and destroyed on close, backIndex or OnDestroy, so the
    /// cached references below point into whichever instance is current.
    /// </summary>
    private GameObject goAlbumDetail;           //アルバム詳細
    private BoxCollider boAlbumDetail;          //上記のコライダー
    private BtnMng bmAlbumDetail;               //上記のボタン管理スクリプト
    private UILabel uilName;                    //画像キャラクター名
    private UILabel uilGender;                  //画像キャラクター性別
    private UILabel uilDesc;                    //説明文
    private GameObject goBackBtn;               //戻るボタン
    private UISprite uisRightArrow;             //右矢印
    private UISprite uisLeftArrow;              //左矢印
    private BtnMng bmRightArrow;                //右矢印ボタン管理スクリプト
    private BtnMng bmLeftArrow;                 //左矢印ボタン管理スクリプト
    private BoxCollider boRightArrow;           //右矢印のコライダー
    private BoxCollider boLeftArrow;            //左矢印のコライダー

    private UISprite uisDelBtn;                 //削除ボタン
    private BtnMng bmDelBtn;                    //削除ボタン管理スクリプト
    private UILabel uilAlbumNum;                //アルバム枚数
    /// <summary>
    /// Non-null while the delete confirm window is open, which blocks a second window.
    /// </summary>
    private GameObject goAlbumDelConfirm;       //アルバム削除ウィンドウプレハブ
    private int iNowPage = 1;                   //現在のページ数
    private const int iCharaInfoTextIndex = 2;  //キャラクター情報文章が格納されているCSVの行数

    private GameObject[] goLine;                //情報格納用ゲームオブジェクトの配列
    /// <summary>
    /// The initial 4 is replaced in Awake by the row count needed for the current capacity.
    /// </summary>
    private int iMaxLine = 4;                   //最大行数
    /// <summary>
    /// Divides capacity into rows; destroyLine assumes each row has Thumbnail1 and Thumbnail2
    /// children.
    /// </summary>
    private int iNumPerPage = 2;               //1行あたりの表示数
    /// <summary>
    /// Indexed by album index minus one; starts with room for one entry and grows one slot at a
    /// time in setBookPage.
    /// </summary>
    private GameObject[] goDelBtn = new GameObject[1];  //削除ボタン格納用ゲームオブジェクト   

    /// <summary>
    /// Running 1-based album index while setBookPage fills rows; reset to 1 at the start of every
    /// build.
    /// </summary>
    private int iAlbumIndex = 1;                 //呼び出すインデックス
    private bool isRecord;                       //イベント図鑑か調べます
    private float ftmpPosY;                      //一時保存用スクロールポジション    
    /// <summary>
    /// Scroll Y above which only the left arrow shows.
    /// </summary>
    private float fUpperPos = 1128; //スクロール上限
    /// <summary>
    /// Scroll Y below which only the right arrow shows; the list starts at -342, so it opens with
    /// just the right arrow.
    /// </summary>
    private float fUnderPos = -340; //スクロール下限


    private void Awake()
    {
        // Expects an object tagged "Manager" that carries both GameMainManager and
        // AssetBundleDownlader.
        gcGame = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
        abd = GameObject.FindGameObjectWithTag("Manager").GetComponent<AssetBundleDownlader>();
        // Rows needed to hold every slot, rounding up. For example, a capacity of 7 at two per row
        // gives ceil(3.5) = 4 rows, with the last row half filled.
        iMaxLine = Mathf.CeilToInt((float)CharaAlbumManager.Data.iRecordMax / (float)iNumPerPage);
        goLine = new GameObject[iMaxLine];
    }

    /// <summary>
    /// Running as a coroutine lets Start yield once per frame until CharaAlbumManager.Data exists,
    /// and only then build the first page with delete buttons hidden.
    /// </summary>
    private IEnumerator Start()
    {
        while (!CharaAlbumManager.Data) yield return 0;
        setBookPage(false);
    }

    /// <summary>
    /// Builds every row of the list from scratch, so callers must first call destroyLine and size
    /// goLine for the current iMaxLine. bDelBtnShow decides whether each filled photo's delete
    /// button starts visible, which lets delAlbumExec rebuild while staying in delete mode.
    /// </summary>
    public void setBookPage(bool bDelBtnShow)
    {
        iAlbumIndex = 1;
        uisDelBtn = transform.FindChild("DeleteBtn").gameObject.GetComponent<UISprite>();
        bmDelBtn = transform.FindChild("DeleteBtn").gameObject.GetComponent<BtnMng>();
        uilAlbumNum = transform.FindChild("AlbumNum").gameObject.GetComponent<UILabel>();
        // Shows "saved count／capacity" in full-width digits.
        uilAlbumNum.text = StringWidthConverter.ConvertToFullWidth(CharaAlbumManager.Data.getAlbumNum().ToString())
                                            + "／" +
                                            StringWidthConverter.ConvertToFullWidth(CharaAlbumManager.Data.iRecordMax.ToString());
        isRecord = true;
        goTmp = Resources.Load("Record/AlbumLine1") as GameObject;
        // Resets the scroll view to the top of the list; checkBGPos reads this position for the
        // arrow state.
        goPageScroll.transform.SetLocalPositionY(-342);
        goPageScroll.GetComponent<UIPanel>().clipOffset = new Vector2(0, 20);

        //アルバム拡張ボタンを制御
        if (UserDataManager.Data.isAlubumExpansion()) transform.FindChild("PlusBtn").gameObject.SetActive(false);

        // Slots are filled row by row and left to right, so album index n lands in row (n-1)/2,
        // column (n-1)%2+1.
        for (int iLine = 0; iLine < iMaxLine; iLine++)
        {
            goLine[iLine] = (GameObject)Instantiate(goTmp);
            goLine[iLine].name = "AlbumPage" + iLine;
            goLine[iLine].transform.parent = goScrollObjs.transform;
            goLine[iLine].transform.localScale = new Vector3(1, 1, 1);
            // childCount is read on each pass, and the expansion button added below becomes an
            // extra child, but the break right after it ends the loop first.
            for (int iCol = 1; iCol <= goLine[iLine].transform.childCount; iCol++)
            {
                // Only reached when capacity is odd and the last row has a spare cell. For
                // example, with capacity 7 the cell for index 8 is hidden, and the expansion
                // button takes its place unless expansion is already bought.
                if (iAlbumIndex > CharaAlbumManager.Data.iRecordMax)
                {
                    goLine[iLine].transform.FindChild("Thumbnail" + iCol).gameObject.SetActive(false);
                    if (!UserDataManager.Data.isAlubumExpansion())
                    {
                        goExAlbumBtn = MyLibrary.MyMethod.setInstantiate("Record/ExAlbumBtn");
                        MyLibrary.MyMethod.setParrent(ref goExAlbumBtn, ref goLine[iLine], Vector3.one, new Vector3(140, 15, 0), "Under");
                    }
                    break;
                }
                // An empty array means slot iAlbumIndex holds no saved photo. Otherwise field 0
                // and field 4 form the sprite name, 2 is the name, 3 the gender, and 1 the
                // description used by the detail view.
                string[] strVal = CharaAlbumManager.Data.getAlbumString(iAlbumIndex);
                if (strVal.Length == 0)//Resourceから画像呼び出し
                {
                    goLine[iLine].transform.FindChild("Thumbnail" + iCol).gameObject.GetComponent<UISprite>().spriteName = "noimage";
                    goLine[iLine].transform.FindChild("Thumbnail" + iCol).gameObject.GetComponent<UISprite>().MakePixelPerfect();
                    // With its collider off, an empty slot cannot be tapped to open the detail
                    // view.
                    goLine[iLine].transform.FindChild("Thumbnail" + iCol).gameObject.GetComponent<BoxCollider>().enabled = false;
                    goLine[iLine].transform.FindChild("Thumbnail" + iCol + "/Name").gameObject.SetActive(false);
                    goLine[iLine].transform.FindChild("Thumbnail" + iCol + "/Gender").gameObject.SetActive(false);
                    iAlbumIndex++;
                    continue;
                }
                else
                {
                    goLine[iLine].transform.FindChild("Thumbnail" + iCol).gameObject.GetComponent<UISprite>().spriteName = "chara" + strVal[0] + "_photo" + strVal[4];
                    goLine[iLine].transform.FindChild("Thumbnail" + iCol).gameObject.GetComponent<UISprite>().MakePixelPerfect();
                    // Element 1 of the thumbnail's arguments is the album index that
                    // controlAlbumDetail reads when the photo is tapped.
                    goLine[iLine].transform.FindChild("Thumbnail" + iCol).gameObject.GetComponent<BtnMng>().strArrArg[1] = iAlbumIndex.ToString();
                    goLine[iLine].transform.FindChild("Thumbnail" + iCol + "/Name").gameObject.GetComponent<UILabel>().text = strVal[2];
                    // Gender code "1" shows ♂; any other value shows ♀.
                    goLine[iLine].transform.FindChild("Thumbnail" + iCol + "/Gender").gameObject.GetComponent<UILabel>().text = strVal[3] == "1" ? "♂" : "♀";

                    //削除ボタンの処理
                    if (iAlbumIndex - 1 >= goDelBtn.Length)
                        System.Array.Resize(ref goDelBtn, goDelBtn.Length + 1);
                    // Empty slots get no entry here, because the branch above continues before
                    // reaching this point.
                    goDelBtn[iAlbumIndex - 1] = goLine[iLine].transform.FindChild("Thumbnail" + iCol + "/Del").gameObject;
                    // The arguments {"1", index} make delAlbumConfirm open its window for this
                    // album index.
                    goDelBtn[iAlbumIndex - 1].GetComponent<BtnMng>().strArrArg = new string[] { "1", iAlbumIndex.ToString() };
                    goDelBtn[iAlbumIndex - 1].SetActive(bDelBtnShow);


                    iAlbumIndex++;
                }
            }
        }
        int ilastline = 1;
        if (UserDataManager.Data.isAlubumExpansion()) ilastline = 2;
        // The background is one row taller than the rows, or two rows once expanded. For example,
        // 4 rows without expansion gives 230 × 5 = 1150.
        goPageScroll.transform.FindChild("BgCol").gameObject.GetComponent<UISprite>().height = 230 * (iMaxLine + ilastline);
        uigScrollObjs.Reposition();
        // Starts the self-rescheduling arrow check.
        checkBGPos();
        // Drops the reference to the loaded row prefab once every row is instantiated.
        goTmp = null;
    }

    /// <summary>
    /// Delete buttons are destroyed at once. Each row fades its two thumbnails to alpha 0 over 0.5
    /// s and is destroyed after the same delay, so rows stay in the hierarchy for about half a
    /// second. The array keeps its length with null entries, so a caller that changes iMaxLine must
    /// allocate a new goLine.
    /// </summary>
    private void destroyLine()
    {
        if (goDelBtn.Length > 0)
        {
            for (int i = 0; i < goDelBtn.Length; i++)
            {
                if (goDelBtn[i])
                {
                    Destroy(goDelBtn[i]);
                    goDelBtn[i] = null;
                }
            }
        }
        if (goLine.Length > 0)
        {
            for (int i = 0; i < goLine.Length; i++)
            {
                if (goLine[i])
                {
                    TweenAlpha.Begin(goLine[i].transform.FindChild("Thumbnail1").gameObject, 0.5f, 0);
                    TweenAlpha.Begin(goLine[i].transform.FindChild("Thumbnail2").gameObject, 0.5f, 0);
                    Destroy(goLine[i], 0.5f);
                    goLine[i] = null;
                }
            }
        }
    }

    //スクロールの位置チェック
    private void checkBGPos()
    {
        // Positions equal to exactly fUnderPos match none of the branches below, so the arrows
        // keep their previous state there.
        ftmpPosY = goPageScroll.transform.localPosition.y;
        if (ftmpPosY < fUnderPos)//下限以下のとき
        {
            goRightArrow.SetActive(true);
            goLeftArrow.SetActive(false);
        }
        else if (ftmpPosY > fUnderPos && ftmpPosY <= fUpperPos)//範囲内
        {
            goRightArrow.SetActive(true);
            goLeftArrow.SetActive(true);
        }
        else if (ftmpPosY >= fUpperPos)//上限以上
        {
            goRightArrow.SetActive(false);
            goLeftArrow.SetActive(true);
        }
        // Invoke makes this method poll the scroll position every 0.5 s for as long as the
        // component is enabled.
        this.Invoke("checkBGPos", 0.5f);
    }

    //アルバム拡張の確認ウィンドウ
    public IEnumerator addAlbumConfirm(string[] strParam)
    {
        // "1" opens the window; any other value animates the open window closed and destroys it.
        if (strParam[0] == "1")
        {
            // Does nothing if the window is already open or expansion has already been bought.
            if (goAddAlbumConfirm) yield break;
            if (UserDataManager.Data.isAlubumExpansion()) yield break;
            // Moves the coin display under goPanel6, the same panel as the window, so it shows
            // with the confirm window; buyAddAlbum moves it back to goPanel3.
            gcGame.setCoinNumParent(gcGame.goPanel6);
            gcGame.controlOverlay(true);
            goAddAlbumConfirm = MyLibrary.MyMethod.setInstantiate("Record/AddAlbumConfirm");
            MyLibrary.MyMethod.setParrent(ref goAddAlbumConfirm, ref gcGame.goPanel6, Vector3.one, Vector3.zero, "Under");
            // Shows the current capacity and the capacity after adding iRecordAddNum. For example,
            // with 10 saved slots and an add count of 10, the text reads "10枚→20枚" in full-width
            // digits.
            goAddAlbumConfirm.transform.FindChild("Msg/Text").gameObject.GetComponent<UILabel>().text =
                StringWidthConverter.ConvertToFullWidth(UserDataManager.Data.getUserDataString("iRecordNum"))
                + "枚→" +
                StringWidthConverter.ConvertToFullWidth((UserDataManager.Data.getUserData("iRecordNum") + CharaAlbumManager.Data.iRecordAddNum).ToString())
                + "枚";
        }
        else
        {
            // Shrinks the window to zero scale over 0.2 s; the 0.3 s wait lets the tween finish
            // before the object is destroyed.
            iTween.ScaleTo(goAddAlbumConfirm, iTween.Hash("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.2f));
            yield return new WaitForSeconds(0.3f);
            gcGame.controlOverlay(false);
            Destroy(goAddAlbumConfirm);
            goAddAlbumConfirm = null;
            Resources.UnloadUnusedAssets();
        }
    }

    //アルバム拡張
    public IEnumerator buyAddAlbum()
    {
        //コインが足りるかどうか
        if (UserDataManager.Data.getUserMoney() < 500)
        {
            // Below 500 coins the purchase is refused and the confirm window is closed.
            gcGame.changeCommonText("ハムコインが不足しています。", true);
            StartCoroutine(addAlbumConfirm(new string[] { "0" }));
        }
        else
        {
            // Repeats the expansion check so a second tap cannot buy twice.
            if (UserDataManager.Data.isAlubumExpansion()) yield break;
            int coin = 500;
            UserDataManager.Data.updateUserMoney(coin);
            gcGame.updateCoinText();
            gcGame.userSync();
            // The order matters: the user's record count is increased first, then capacity in
            // CharaAlbumManager is set from that new count, which the row count below depends on.
            UserDataManager.Data.addAlubumNum();
            CharaAlbumManager.Data.setRecordMax(UserDataManager.Data.getUserData("iRecordNum"));
            //アナリティクス
            var baseEvt = "AlubumNum";
            // The event uses the new capacity as its key, with 1 as the value.
            var analiticsParam = new Dictionary<string, object>()
            {
                { UserDataManager.Data.getUserDataString("iRecordNum"), 1 }
            };
            UnityEngine.Analytics.Analytics.CustomEvent(baseEvt, analiticsParam);
            // Reuses the shared item-get popup for the expansion notice and hides its description
            // block; its button is set to call controlItemGet with "0".
            gcGame.controlItemGet(new string[] { "1" });
            gcGame.uisItemGet.spriteName = "album_item";
            gcGame.uisItemGet.MakePixelPerfect();
            gcGame.uilItemGetTitle.text = "アルバム写真の保存枚数が\r\n増えました！";
            gcGame.uilDescription.gameObject.transform.parent.gameObject.SetActive(false);
            gcGame.bmItemGet.strFuncName = "controlItemGet";
            gcGame.bmItemGet.strArrArg = new string[] { "0" };
            StartCoroutine(addAlbumConfirm(new string[] { "0" }));
            gcGame.setCoinNumParent(gcGame.goPanel3);
            // Rebuilds the list for the new capacity: old rows are torn down, iMaxLine is
            // recomputed from the new iRecordMax, and goLine is reallocated before setBookPage
            // fills it.
            destroyLine();
            iMaxLine = Mathf.CeilToInt((float)CharaAlbumManager.Data.iRecordMax / (float)iNumPerPage);
            goLine = new GameObject[iMaxLine];
            setBookPage(false);
            // The old rows are destroyed only after 0.5 s, so the grid is laid out again once they
            // are gone.
            yield return new WaitForSeconds(0.5f);
            uigScrollObjs.Reposition();
        }
    }

    //削除ボタンの表示切替
    public void controlDelBtn(string[] strParam)
    {
        // "1" shows every delete button and makes the eraser button send "0" next time; any other
        // value hides them and makes it send "1", so one button toggles the mode.
        bool show = false;
        // Looks the eraser button up again if it is not yet cached.
        if (!uisDelBtn)
        {
            uisDelBtn = transform.FindChild("DeleteBtn").gameObject.GetComponent<UISprite>();
            bmDelBtn = transform.FindChild("DeleteBtn").gameObject.GetComponent<BtnMng>();
        }
        if (strParam[0] == "1")
        {
            show = true;
            uisDelBtn.spriteName = "eraser_off";
            bmDelBtn.strArrArg[0] = "0";
        }
        else
        {
            show = false;
            uisDelBtn.spriteName = "eraser_on";
            bmDelBtn.strArrArg[0] = "1";
        }
        // Walks goDelBtn for the first getAlbumNum() entries, which relies on saved photos filling
        // album indices from 1 without gaps.
        for (int i = 0; i < CharaAlbumManager.Data.getAlbumNum(); i++)
        {
            goDelBtn[i].SetActive(show);
        }
    }

    //削除の確認ウィンドウ
    public IEnumerator delAlbumConfirm(string[] strParam)
    {
        // strParam[1] is the album index; passing it to the Yes button's argument 0 is what
        // delAlbumExec later parses.
        if (strParam[0] == "1")
        {
            // Does nothing if a delete confirm window is already open.
            if (goAlbumDelConfirm) yield break;
            gcGame.controlOverlay(true);
            goAlbumDelConfirm = MyLibrary.MyMethod.setInstantiate("Record/AlbumDelConfirm");
            MyLibrary.MyMethod.setParrent(ref goAlbumDelConfirm, ref gcGame.goPanel6, Vector3.one, Vector3.zero, "Under");
            goAlbumDelConfirm.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>().strArrArg[0] = strParam[1];
            string[] strVal = CharaAlbumManager.Data.getAlbumString(int.Parse(strParam[1]));
            goAlbumDelConfirm.transform.FindChild("Image").gameObject.GetComponent<UISprite>().spriteName = "chara" + strVal[0] + "_photo" + strVal[4];
            goAlbumDelConfirm.transform.FindChild("Image").gameObject.GetComponent<UISprite>().MakePixelPerfect();
            goAlbumDelConfirm.transform.FindChild("Name").gameObject.GetComponent<UILabel>().text = strVal[2];
        }
        else
        {
            // Shrinks the window over 0.2 s, then waits 0.3 s for the tween to finish before it is
            // destroyed.
            iTween.ScaleTo(goAlbumDelConfirm, iTween.Hash("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.2f));
            yield return new WaitForSeconds(0.3f);
            gcGame.controlOverlay(false);
            Destroy(goAlbumDelConfirm);
            goAlbumDelConfirm = null;
            Resources.UnloadUnusedAssets();
        }
    }

    //アルバムの削除
    public IEnumerator delAlbumExec(string[] strParam)
    {
        // Removes a photo by shifting each later saved record down one slot, then deleting the
        // slot numbered by getAlbumNum(). For example, with photos 1–5 and iDelNo 2, records 3, 4
        // and 5 move to 2, 3 and 4.
        int iDelNo = int.Parse(strParam[0]);
        for (int i = iDelNo + 1; i <= CharaAlbumManager.Data.iRecordMax; i++)
        {
            if (PlayerPrefs.HasKey("CharaAlbum" + i))
                CharaAlbumManager.Data.overwriteAlbum(i - 1, i, false);
        }
        CharaAlbumManager.Data.delCharaAlbum(CharaAlbumManager.Data.getAlbumNum());
        iAlbumIndex--;

        // The steps are spaced by 0.5 s waits: the confirm window closes, the rows fade and are
        // destroyed, and then the list is rebuilt. The rebuild keeps delete buttons visible
        // because the user is still in delete mode.
        gcGame.changeCommonText("削除が完了しました。", true);
        StartCoroutine(delAlbumConfirm(new string[] { "0" }));
        yield return new WaitForSeconds(0.5f);
        destroyLine();
        yield return new WaitForSeconds(0.5f);
        setBookPage(true);
        yield return new WaitForSeconds(0.5f);
        // Lays the grid out again after the rebuild has had time to settle.
        uigScrollObjs.Reposition();
    }

    //アルバム詳細の開閉
    public IEnumerator controlAlbumDetail(string[] strParam)
    {
        // "1" opens or refreshes the detail view for album index strParam[1]; any other value
        // closes it and restores the list.
        if (strParam[0] == "1")
        {
            transform.FindChild("PlusBtn").gameObject.SetActive(false);
            int iIndex = int.Parse(strParam[1]);
            string[] strVal = CharaAlbumManager.Data.getAlbumString(iIndex);
            // Hides the list's own objects while the detail view is up; closing the view shows
            // them again.
            if (goPageBg) goPageBg.SetActive(false);
            if (goPageScroll) goPageScroll.SetActive(false);
            if (goScrollObjs) goScrollObjs.SetActive(false);
            if (goScrollImg) goScrollImg.SetActive(false);
            // The window and its label references are created only once, so tapping the arrows
            // reuses the open window and refreshes its content.
            if (!goAlbumDetail)
            {
                goAlbumDetail = MyLibrary.MyMethod.setInstantiate("Record/AlbumDetail");
                MyLibrary.MyMethod.setParrent(ref goAlbumDetail, ref gcGame.goPanel5, Vector3.one, Vector3.zero, "Under");
                boAlbumDetail = goAlbumDetail.GetComponent<BoxCollider>();
                bmAlbumDetail = goAlbumDetail.GetComponent<BtnMng>();
                uilName = goAlbumDetail.transform.FindChild("PageBg/CharaInfo/Name").gameObject.GetComponent<UILabel>();
                uilGender = goAlbumDetail.transform.FindChild("PageBg/CharaInfo/Gender").gameObject.GetComponent<UILabel>();
                uilDesc = goAlbumDetail.transform.FindChild("PageBg/CharaInfo/Desc").gameObject.GetComponent<UILabel>();
                goBackBtn = goAlbumDetail.transform.FindChild("BackBtn").gameObject;
            }
            goAlbumDetail.transform.FindChild("PageBg/CharaInfo/Image").gameObject.GetComponent<UISprite>().spriteName = "chara" + strVal[0] + "_photo" + strVal[4];
            goAlbumDetail.transform.FindChild("PageBg/CharaInfo/Image").gameObject.GetComponent<UISprite>().MakePixelPerfect();
            uilName.text = strVal[2];
            uilGender.text = strVal[3] == "1" ? "♂" : "♀";
            // The description field is passed through _TextReplacement with '@' before display.
            uilDesc.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(strVal[1], '@');
            uisRightArrow = goAlbumDetail.transform.FindChild("RightArrow").GetComponent<UISprite>();
            uisLeftArrow = goAlbumDetail.transform.FindChild("LeftArrow").GetComponent<UISprite>();
            bmRightArrow = goAlbumDetail.transform.FindChild("RightArrow").GetComponent<BtnMng>();
            bmLeftArrow = goAlbumDetail.transform.FindChild("LeftArrow").GetComponent<BtnMng>();
            boRightArrow = goAlbumDetail.transform.FindChild("RightArrow").GetComponent<BoxCollider>();
            boLeftArrow = goAlbumDetail.transform.FindChild("LeftArrow").GetComponent<BoxCollider>();

            //矢印表示処理
            if (iIndex == 1)
            {
                uisLeftArrow.color = new Color32(255, 255, 255, 128);
                boLeftArrow.enabled = false;
                if (CharaAlbumManager.Data.isSaved(iIndex + 1))
                {
                    uisRightArrow.color = new Color32(255, 255, 255, 255);
                    bmRightArrow.strArrArg[1] = (iIndex + 1).ToString();
                    boRightArrow.enabled = true;
                }
                else
                {
                    uisRightArrow.color = new Color32(255, 255, 255, 128);
                    boRightArrow.enabled = false;
                }
            }
            else if (iIndex == CharaAlbumManager.Data.iRecordMax)
            {
                uisLeftArrow.color = new Color32(255, 255, 255, 255);
                bmLeftArrow.strArrArg[1] = (iIndex - 1).ToString();
                boLeftArrow.enabled = true;
                uisRightArrow.color = new Color32(255, 255, 255, 128);
                boRightArrow.enabled = false;
            }
            else
            {
                uisLeftArrow.color = new Color32(255, 255, 255, 255);
                bmLeftArrow.strArrArg[1] = (iIndex - 1).ToString();
                boLeftArrow.enabled = true;
                if (CharaAlbumManager.Data.isSaved(iIndex + 1))
                {
                    uisRightArrow.color = new Color32(255, 255, 255, 255);
                    bmRightArrow.strArrArg[1] = (iIndex + 1).ToString();
                    boRightArrow.enabled = true;
                }
                else
                {
                    uisRightArrow.color = new Color32(255, 255, 255, 128);
                    boRightArrow.enabled = false;
                }
            }
            //SNSボーナスをすでに取得済みならコインOKを表示しない
            if (!UserDataManager.Data.chkSNSBonusDate())
                goAlbumDetail.transform.FindChild("SNSBtn/CoinOK").gameObject.SetActive(false);
        }
        else
        {
            iTween.ScaleTo(goAlbumDetail, iTween.Hash("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.2f));
            yield return new WaitForSeconds(0.3f);
            // The expansion button comes back only if expansion has not been bought, matching the
            // check in setBookPage.
            if (!UserDataManager.Data.isAlubumExpansion()) transform.FindChild("PlusBtn").gameObject.SetActive(true);
            if (goPageBg) goPageBg.SetActive(true);
            if (goPageScroll) goPageScroll.SetActive(true);
            if (goScrollObjs) goScrollObjs.SetActive(true);
            if (goScrollImg) goScrollImg.SetActive(true);
            Destroy(goAlbumDetail);
            goAlbumDetail = null;
        }
    }

    //アルバム詳細を削除
    public void backIndex()
    {
        // Unlike closing through controlAlbumDetail, this does not show the list objects again.
        Destroy(goAlbumDetail);
        goAlbumDetail = null;
    }

    //アルバム詳細コライダーのオンオフ
    public void onOffAlbumDetailCollider(bool onOff)
    {
        // boAlbumDetail is set when the detail window is created, so this only affects a window
        // that is currently open.
        boAlbumDetail.enabled = onOff;
    }

    //アルバム詳細ボタンに処理を割り当て
    public void setAlbumDetailFunc(string funcName)
    {
        // Sets which method the detail window's BtnMng will call.
        bmAlbumDetail.strFuncName = funcName;
    }

    //アルバム詳細 年齢表示のテキストを取得
    private string getAgeText(string age)
    {
        // Age codes "1" to "3" map to baby, child and adult; any other code gives an empty string.
        string str = string.Empty;
        switch (age)
        {
            case "1":
                str = "赤ん坊";
                break;
            case "2":
                str = "子供";
                break;
            case "3":
                str = "大人";
                break;
            default:
                break;
        }
        return str;
    }

    private void OnDestroy()
    {
        isRecord = false;
        // The detail window is parented under gcGame.goPanel5 rather than under this object, so it
        // has to be destroyed here as well as the rows.
        destroyLine();
        if (goAlbumDetail)
        {
            Destroy(goAlbumDetail);
            goAlbumDetail = null;
        }
    }

}
