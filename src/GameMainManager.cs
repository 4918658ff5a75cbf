	/*
	 * Cheat and test handlers rewrite saved user and character values through UserDataManager and
	 * CharaDataManager and then refresh the related hearts, coin, life or scene display; most take
	 * their values from a string array parsed with int.Parse. The rest runs the feeding flow.
	 * giveFood checks tutorial state, stock, stat limits and coins, and either opens a FoodConfirm
	 * dialog or spawns the food hand. takeSpecilaFood closes the dialog and calls giveFood again
	 * with doConfirm set. Tween callbacks apperEnd and handMoveEnd, plus handMove, then drive the
	 * hand and the character's reaction. These steps share iGiveFoodNo, bGivingFood, goFoodHand,
	 * goFoodConfirm, doConfirm and bChkOn.
	 */
	using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using MyLibrary;
using MyLibrary_CSVLoad.StringExtensions;

using UnityEngine.Purchasing;
using UnityEngine.Analytics;

public partial class GameMainManager : GameMainPropertyManager
{

    /// <summary>
    /// When true, giveFood skips the confirmation dialog. It is set by takeSpecilaFood, or by
    /// giveFood itself when a food's stored popup flag is 0. takeSpecilaFood clears it again only
    /// for foods 1 to 4.
    /// </summary>
    [NonSerialized]
    public bool doConfirm = false;

    /// <summary>
    /// Tick state of the dialog's checkbox. chkOnOff toggles it, and giveFood clears it on every
    /// call; takeSpecilaFood reads it before calling giveFood.
    /// </summary>
    private bool bChkOn;
    /// <summary>
    /// Looked up again each time a dialog is built, so chkOnOff may run only while that dialog
    /// exists.
    /// </summary>
    private GameObject goCheckMark;

    /// <summary>
    /// Distance used by handMove as the tween time, so the hand moves at one world unit per second.
    /// </summary>
    private float dis;
    private Vector3 screenToWorldPointPosition;

    private bool bExpansionBuy;

    private int iTargetNo;
    private string targetNo = string.Empty;

    bool isMainContentsOpen;

    private float fRightPos = -254;
    private float fLeftPos = 118;
    private float ftmpPosX;

    float fBookCloseWait = 0.7f;

    private float oldPosX;
    private float oldPosY;

    GameObject goKira;

    private Dictionary<int, int> iLoginBonusRate = new Dictionary<int, int>();

    private string[,] loginBonusCSV;
    private Dictionary<string, TextAsset> dctLoginBonus = new Dictionary<string, TextAsset>();

    bool bSetRate;
    int iBonusNum;
    int iScratchNo;
    int iObjNo;

    private string LineName = string.Empty;

    GameObject goTutorialPanel;
    UILabel uilTutorialTitle;
    UILabel uilTutorialDescription;

    int iTutorialStep;
    int iTextIndex;

    GameObject goTutorialFinger;

    float fChangeTime = 0.5f;

    int iTutorialTextIndex = 4;

    /// <summary>
    /// Adding a zero TimeSpan leaves the date unchanged, so MoodZero records the current moment in
    /// ToBinary form.
    /// </summary>
    void debugMood() {

        CharaDataManager.Data.updateCharaParamAny(UserDataManager.Data.getNowChara(), "iMood", 0);
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "MoodZero", (gcNT.Date + new TimeSpan(0, 0, 0)).ToBinary().ToString());

        setMoodHeart();
    }

    void debugShit(string[] strArg)
    {

        // Moves both timestamps back by strArg[0] hours; "3" stores now minus 3 h. An empty array
        // or a non-number argument throws.
        UserDataManager.Data.updateUserData("nextShit1", (gcNT.Date + new TimeSpan(-1 * int.Parse(strArg[0]), 0, 0)).ToBinary().ToString());
        UserDataManager.Data.updateUserData("nextShit2", (gcNT.Date + new TimeSpan(-1 * int.Parse(strArg[0]), 0, 0)).ToBinary().ToString());
    }

    void debugHunger() {

        CharaDataManager.Data.updateCharaParamAny(UserDataManager.Data.getNowChara(), "iManpuku", 0);
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "ManpukuZero", (gcNT.Date + new TimeSpan(0,0,0)).ToBinary().ToString());

        setManpukuHeart();
    }

    void debugManpuku4() {
        CharaDataManager.Data.updateCharaParamAny(UserDataManager.Data.getNowChara(), "iManpuku", 2);

        setManpukuHeart();
    }

    void debugMood4() {
        CharaDataManager.Data.updateCharaParamAny(UserDataManager.Data.getNowChara(), "iMood", 2);
        setMoodHeart();
    }

    /// <summary>
    /// Moves maDec back 3 hours, then waits half a second before redrawing the hearts.
    /// </summary>
    IEnumerator debugMapukuMinus() {

        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "maDec", (gcNT.Date + new TimeSpan(-3, 0, 0)).ToBinary().ToString());
        yield return new WaitForSeconds(0.5f);

        setManpukuHeart();
    }

    IEnumerator debugMoodMinus() {

        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "moDec", (gcNT.Date + new TimeSpan(-3, 0, 0)).ToBinary().ToString());
        yield return new WaitForSeconds(0.5f);

        setMoodHeart();

    }

    /// <summary>
    /// setLifeImage is started by name, so it must be a coroutine on this same component.
    /// </summary>
    void debugLifeRecover() {

        UserDataManager.Data.updateUserData("EventLifeTime", gcNT.Date.ToBinary().ToString());

        StartCoroutine("setLifeImage");

    }

    void debugStressByShit() {

        // Acts only when the first slot already holds a time; it is moved back 2 hours before
        // im.setShitTime runs.
        if (im.shitTime[0] != string.Empty) {
            im.shitTime[0] = (gcNT.Date + new TimeSpan(-2, 0, 0)).ToBinary().ToString();
            im.setShitTime();
        }
    }

    void debugMoney(string[] strArg) {
        UserDataManager.Data.updateUserData("iMoney", int.Parse(strArg[0]));
        updateCoinText();
    }

    void debugMoneyZero() {
        
        // Both the normal and the toll balances are zeroed so the coin text shows 0.
        UserDataManager.Data.updateUserData("iMoney", "0");
        UserDataManager.Data.updateUserData("iTollMoney", "0");

        updateCoinText();


    }

    void debugSeal(string[] strArg) {
        UserDataManager.Data.updateUserData("iSeal", strArg[0]);
    }

    public void debugGachaReset()
    {
        // Each key is removed from PlayerPrefs and from SyncExecMng, so neither store can restore
        // the old value. The layout is then rebuilt in a fixed order: delete, reset params, then
        // both placement passes.
        PlayerPrefs.DeleteKey("sinteriorParam_1");
        PlayerPrefs.DeleteKey("sinteriorParam_2");
        PlayerPrefs.DeleteKey("sinteriorParamHave");

        SyncExecMng.instance.deleteData("sinteriorParam_1");
        SyncExecMng.instance.deleteData("sinteriorParam_2");
        SyncExecMng.instance.deleteData("sinteriorParamHave");

        im.delLayout();
        im.setInitParam();
        im.initPlacement();
        im.initPlacementForMultiple();
    }


    void debugEventLife() {

        UserDataManager.Data.updateUserData("iEventLife", "3");

        StartCoroutine("setLifeImage");
    
    }

    void debugEventLifeZero() {

        UserDataManager.Data.updateUserData("iEventLife", "0");
        // With zero lives, EventLifeTime is set one hour ahead of now.
        UserDataManager.Data.updateUserData("EventLifeTime", (gcNT.Date + new TimeSpan(1, 0, 0)).ToBinary().ToString());

        StartCoroutine("setLifeImage");
    
    }

    void debugEvent(string[] strParam) {

        // An empty argument array is ignored. Otherwise the number is stored under debugEvent
        // before the moveToEvent coroutine is started by name.
        if (strParam.Length == 0) return;

        PlayerPrefs.SetInt("debugEvent", int.Parse(strParam[0]));

        StartCoroutine("moveToEvent");

    }

    void debugCharaAlbum()
    {

        int iCharaNum = CharaAlbumManager.Data.iRecordMax - CharaAlbumManager.Data.getAlbumNum();

        // Fills album records from the current count up to iRecordMax, writing record number i +
        // 1. With 2 records and a maximum of 5, records 3, 4 and 5 are written.
        for (int i = CharaAlbumManager.Data.getAlbumNum(); i < CharaAlbumManager.Data.iRecordMax; i++)
        {
            string[] ary = { "charaNo", "recordMsg", "Name", "Gender", "iPhotoNo" };
            // Unity's integer Random.Range excludes its maximum, so the charaNo suffix is 1 to 5,
            // Gender 1 to 2 and iPhotoNo 1 to 3.
            string[] ary2 = { "A3_" + UnityEngine.Random.Range(1, 6), "コメント" +(i + 1).ToString(), "親" + (i + 1).ToString(), UnityEngine.Random.Range(1, 3).ToString(), UnityEngine.Random.Range(1, 4).ToString() };
            CharaAlbumManager.Data.updateCharaAlbumMulti(i + 1, ary, ary2);

        }

    }

    void setAllBook() {

        for (int i = 0; i < iCharaKind; i++)
        {
            UserDataManager.Data.setBookDataArr(i, true);
        }

    }

    void bookPlus() {

        int[] aryIndex = new int[iCharaKind];
        int iTmpNo = 0;

        // Packs the indices of unregistered book entries at the front of aryIndex; iTmpNo counts
        // them.
        for (int i = 0; i < iCharaKind; i++)
        {
            if (!UserDataManager.Data.getBookDataArr(i))
            {
                aryIndex[iTmpNo] = i;
                iTmpNo++;
            }
        }

        // A random pick among the packed entries. If none are unregistered, Random.Range(0, 0)
        // returns 0, and aryIndex[0], which defaults to 0, is set again.
        int iRandomNo = (UnityEngine.Random.Range(0, iTmpNo));

        UserDataManager.Data.setBookDataArr(aryIndex[iRandomNo], true);
    }

    void debugManpukuMinus()
    {

        // Lowers fullness by one and never goes below 0.
        if (CharaDataManager.Data.getCharaData("iManpuku") >= 1) CharaDataManager.Data.updateCharaParamAny(UserDataManager.Data.getNowChara(), "iManpuku", CharaDataManager.Data.getCharaData("iManpuku") - 1);
        setManpukuHeart();
    }

    void bookMinus() {

        int[] aryIndex = new int[iCharaKind];
        int iTmpNo = 0;

        // Same packing as bookPlus, but for registered entries. If none are registered, index 0 is
        // the one cleared.
        for (int i = 0; i < iCharaKind; i++)
        {
            if (UserDataManager.Data.getBookDataArr(i))
            {
                aryIndex[iTmpNo] = i;
                iTmpNo++;
            }
        }

        int iRandomNo = (UnityEngine.Random.Range(0, iTmpNo));
        DebugLogger.Log("iRandomNo :: " + iRandomNo);

        UserDataManager.Data.setBookDataArr(aryIndex[iRandomNo], false);
        
    }

    void debugEvoA21A33()
    {

        // No and iEvol are written both to the in-memory charaParamData and through
        // updateCharaParam, so the cached copy matches the saved one straight away.
        CharaDataManager.Data.charaParamData["No"] = "A2_1";
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "No", "A2_1");
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iEvol", "1");
        CharaDataManager.Data.charaParamData["iEvol"] = "1";
        // evol is stored with DateTime.ToString here, not in the ToBinary form used by the other
        // timestamps.
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "evol", gcNT.Date.ToString());

        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iPhys", "0");
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iClever", "45");
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iLove", "0");

        // Clears book entry 5 before the evolution judgement coroutine runs.
        UserDataManager.Data.setBookDataArr(5, false);

        StartCoroutine(em.judgeEvolutuion());

    }
    void setEvol() {

        UserDataManager.Data.updateUserData("iComp", "0");
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "No", "C2_1");
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iEvol", "1");
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "evol", (gcNT.Date + new TimeSpan(0, 0, 0)).ToString());

        // Reloads MainScene so the new character number takes effect.
        StartCoroutine(MoveScene(new string[] { "MainScene" }));
    }

    void setFirstEvol() {

        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "No", "A1_1");
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iEvol", "0");
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "evol", (gcNT.Date + new TimeSpan(0, 0, 0)).ToString());
        
        StartCoroutine(MoveScene(new string[] { "MainScene" }));
    
    }

    void debugChange(string[] strParam) {

        // Does nothing when no character is kept.
        if (CharaDataManager.Data.getCharaDataStr("No") == string.Empty || CharaDataManager.Data.getCharaDataStr("No").Length == 0)
        {
            return;
        }

        // strParam[0] is the new character number and strParam[1] its evolution stage. Both must
        // be present.
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "No", strParam[0]);
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iEvol", strParam[1]);

        // Switching the cultivate view off and on again rebuilds it for the new character.
        cultivateSceneOnOff(false);
        cultivateSceneOnOff(true);

        // Searches column 0 of the character info table for the new number. If no row matches,
        // iNowCharaIndex keeps its previous value.
        for (int i = 0; i < TextChange.Instance.getTextArrLength(iCharaInfoTextNo, 0) - 1; i++)
        {

            if (CharaDataManager.Data.getCharaDataStr("No") == TextChange.Instance.getTextDetail(iCharaInfoTextNo, i, 0))
            {
                iNowCharaIndex = i;
                break;
            }

        }

        if (!UserDataManager.Data.getBookDataArr(iNowCharaIndex))
        {
            UserDataManager.Data.setBookDataArr(iNowCharaIndex, true);
        }

    }

    void setDeathTime()
    {

        // Stage "0" moves PlayTime back 48 hours. Any other stage moves start back 168 hours,
        // which is 7 days.
        if (CharaDataManager.Data.charaParamData["iEvol"] == "0")
        {

            CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "PlayTime", (gcNT.Date + new TimeSpan(-48, 0, 0)).ToBinary().ToString());
        }
        else
        {

            CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "start", (gcNT.Date + new TimeSpan(-168, 0, 0)).ToBinary().ToString());

        }

    }

    void setStressMax() {

        // Stress is set to getStressLimit(), then MainScene is reloaded.
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iStress", getStressLimit().ToString());

        StartCoroutine(MoveScene(new string[] { "MainScene" }));
    }

    void setMatchMaking() {

        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iEvol", "2");
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "No", "A3_1");

        UserDataManager.Data.setBookDataArr(3, true);
    }

    void debugStressFree()
    {

        // Stores an empty string, not "0".
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iStress", string.Empty);
    }

    void almostComp() {

        UserDataManager.Data.updateUserData("iComp", "0");
        // Registers every book entry, then clears entry 19.
        setAllBook();

        UserDataManager.Data.setBookDataArr(19, false);

    }

    void debugLoginBonus() {

        // Clearing iLoginDate is the only change; the coin text is redrawn afterwards.
        UserDataManager.Data.updateUserData("iLoginDate", string.Empty);
        updateCoinText();
    }

    void debugShopOff() {

        // Removed from both stores so the saved flag cannot come back.
        SyncExecMng.instance.deleteData("isExpansion");
        PlayerPrefs.DeleteKey("isExpansion");

    }

    void debugCtypeUnGet() {

        UserDataManager.Data.updateUserData("iCTypeGetFlg", "0");
        UserDataManager.Data.updateUserData("iCTypeEvent", "0");
    
    }

    void debugOneEvol() {

        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "evol", gcNT.Date.ToString());

    }

    public void debugMoodChange(string[] strParam)
    {
        // Adds the signed delta and clamps to 0 to iMaxMood. Mood 3 with "-5" gives -2, which is
        // stored as 0.
        int tmpMood = CharaDataManager.Data.getCharaData("iMood") + int.Parse(strParam[0]);
        if (tmpMood < 0) tmpMood = 0;
        if (tmpMood > iMaxMood) tmpMood = iMaxMood;

        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iMood", tmpMood.ToString());

        setMoodHeart();

    }

    public void debugManpukuChange(string[] strParam)
    {
        // Same clamp for fullness, with the range 0 to iMaxManpuku.
        int tmpManpuku = CharaDataManager.Data.getCharaData("iManpuku") + int.Parse(strParam[0]);
        if (tmpManpuku < 0) tmpManpuku = 0;
        if (tmpManpuku > iMaxManpuku) tmpManpuku = iMaxManpuku;

        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iManpuku", tmpManpuku.ToString());

        setManpukuHeart();

    }

    public void debugPhysChange(string[] strParam)
    {
        // Phys, Clever and Love use the shared range 0 to paramMax.
        int tmpPhys = CharaDataManager.Data.getCharaData("iPhys") + int.Parse(strParam[0]);
        if (tmpPhys < 0) tmpPhys = 0;
        if (tmpPhys > paramMax) tmpPhys = paramMax;

        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iPhys", tmpPhys.ToString());

    }

    public void debugCleverChange(string[] strParam)
    {
        int tmpClever = CharaDataManager.Data.getCharaData("iClever") + int.Parse(strParam[0]);
        if (tmpClever < 0) tmpClever = 0;
        if (tmpClever > paramMax) tmpClever = paramMax;

        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iClever", tmpClever.ToString());
    }

    public void debugLoveChange(string[] strParam)
    {
        int tmpLove = CharaDataManager.Data.getCharaData("iLove") + int.Parse(strParam[0]);
        if (tmpLove < 0) tmpLove = 0;
        if (tmpLove > paramMax) tmpLove = paramMax;

        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iLove", tmpLove.ToString());
    }

    public void debugStressChange(string[] strParam)
    {
        // The stress limit comes from getStressLimit(), which is called again for the clamp.
        int tmpStress = CharaDataManager.Data.getCharaData("iStress") + int.Parse(strParam[0]);
        if (tmpStress < 0) tmpStress = 0;
        if (tmpStress > getStressLimit()) tmpStress = getStressLimit();

        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iStress", tmpStress.ToString());

        setMoodHeart();
    }

    public void tutorialSkip()
    {
        // Has no effect once the tutorial is finished. Otherwise it jumps to step 13 and advances
        // through nextTutorial.
        if (getTutorialEnd()) return;

        iTutorialStep = 13;
        nextTutorial();
    }

    public void debugOTONADead()
    {

        CharaDataManager.Data.charaParamData["No"] = "A3_2";
        // start is moved back 340 hours (14 days 4 hours). The cache and the saved params are both
        // set.
        CharaDataManager.Data.charaParamData["start"] = (gcNT.Date + new TimeSpan(-340, 0, 0)).ToBinary().ToString();
        CharaDataManager.Data.charaParamData["iEvol"] = "2";

        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "No", "A3_2");
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "start", (gcNT.Date + new TimeSpan(-340, 0, 0)).ToBinary().ToString());
        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iEvol", "2");

    }

    public void debugOTONAEvoDead()
    {

        // getSpecial() chooses between C3_2 and A3_2. Both branches move start back by the same
        // 340 hours.
        if (CharaDataManager.Data.getSpecial())
        {
            CharaDataManager.Data.charaParamData["No"] = "C3_2";
            CharaDataManager.Data.charaParamData["start"] = (gcNT.Date + new TimeSpan(-340, 0, 0)).ToBinary().ToString();

            CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "No", "C3_2");
            CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "start", (gcNT.Date + new TimeSpan(-340, 0, 0)).ToBinary().ToString());

        }
        else
        {
            CharaDataManager.Data.charaParamData["No"] = "A3_2";
            CharaDataManager.Data.charaParamData["start"] = (gcNT.Date + new TimeSpan(-340, 0, 0)).ToBinary().ToString();

            CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "No", "A3_2");
            CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "start", (gcNT.Date + new TimeSpan(-340, 0, 0)).ToBinary().ToString());

        }

        CharaDataManager.Data.charaParamData["iEvol"] = "2";

        CharaDataManager.Data.updateCharaParam(UserDataManager.Data.getNowChara(), "iEvol", "2");

        // Rebuilds the cultivate view so the new character number and stage are shown.
        cultivateSceneOnOff(false);
        cultivateSceneOnOff(true);



    }

    public void debugSleep()
    {

        // Returns when goChara is absent, since ccChara is used next.
        if (!goChara) return;

        ccChara.stopAllMove();
        // Stops every movement first, then starts sleepAndWakeUp by name on the character
        // component with true.
        ccChara.StartCoroutine("sleepAndWakeUp", true);
    }

    public void debugFoodPopUp()
    {

        UserDataManager.Data.updateUserData("iFood1PopUp", "1");
        UserDataManager.Data.updateUserData("iFood2PopUp", "1");
        UserDataManager.Data.updateUserData("iFood3PopUp", "1");
        UserDataManager.Data.updateUserData("iFood4PopUp", "1");

    }

    public void debugSNS()
    {
        UserDataManager.Data.updateUserData("sSNSBonusDate", string.Empty);
        // Clears the stored SNS bonus date and activates the CoinOK object under goCamera.
        goCamera.transform.FindChild("CoinOK").gameObject.SetActive(true);

    }

    IEnumerator debugReset()
    {

        // Deletes character slots 1 and 2, the user data array, all PlayerPrefs and all synced
        // data.
        CharaDataManager.Data.delCharaParam(1);
        CharaDataManager.Data.delCharaParam(2);

        UserDataManager.Data.clearUserDataArr();

        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();


        SyncExecMng.instance.deleteData();

        // Waits 2.5 seconds before leaving, then clears the static bTitleShow and loads OpScene.
        yield return new WaitForSeconds(2.5f);

        GameMainPropertyManager.bTitleShow = false;

        StartCoroutine(MoveScene(new string[] { "OpScene" }));

    }

    public void debugSeed()
    {

        UserDataManager.Data.updateUserData("iS_Food1", 5);
        UserDataManager.Data.updateUserData("iS_Food2", 5);
        UserDataManager.Data.updateUserData("iS_Food3", 5);

    }

    public void debugMovieTime()
    {
        // Stored as an empty string, not deleted, and saved at once.
        PlayerPrefs.SetString("MovieShowTime", string.Empty);
        PlayerPrefs.Save();

    }

    public void debugRoom()
    {
        UserDataManager.Data.setExpansion();
        // Event lives are filled to getUserEventLifeMax() after setExpansion, then the life image
        // is redrawn.
        UserDataManager.Data.updateUserData("iEventLife", UserDataManager.Data.getUserEventLifeMax().ToString());
        StartCoroutine("setLifeImage");

    }

    public void debugDango()
    {
        UserDataManager.Data.updateUserData("iLifeRecNum", 1);

        setLifeItemNum();
    }

    public void debugBookFirst()
    {
        UserDataManager.Data.updateUserData("iBookVisit", "0");
    }


    public void debugIns()
    {
        AdsManager.instance.ctrlShowInters(true, 9999);
    }

    public void debugRec()
    {
        AdsManager.instance.ctrlShowBanner(2, true);

    }

    public void debugRecDel()
    {
        AdsManager.instance.ctrlShowBanner(2, false);

    }

    private void giveFood(string[] strArg)
    {

        // && binds tighter than ||. The call is refused during the tutorial for any food other
        // than "0", and also while a hand is out for a different food. Pressing the same food
        // again passes and reaches the cancel branch below.
        if (!getTutorialEnd() && strArg[0] != "0" || bGivingFood && iGiveFoodNo != int.Parse(strArg[0]))
        {
            return;
        }

        if (ccChara && ccChara.getEating())
        {
            return;
        }

        // Set only after the first two guards, so a refused request leaves the previous food
        // number in place.
        iGiveFoodNo = int.Parse(strArg[0]);

        if (CharaDataManager.Data.getCharaDataStr("No").Length == 0)
        {
            changeCommonText("小屋にハムスターがいません。", true);
            return;
        }

        if (!getTutorialEnd())
        {
            // During the tutorial, feeding is allowed only at step 2 and only with food 0.
            if ((getTutorialStep() != 2 || iGiveFoodNo != 0)) return;
        }

        if (!getTutorialEnd()) goTutorialFinger.SetActive(false);

        // Parameter checks stay off while feeding is in progress. delFoodConfirm turns them back
        // on after a dialog.
        ccChara.isParaChk = false;
        bChkOn = false;


        ccChara.StopCoroutine("cancelEatBefore");

        // A hand is already out, so after the tutorial this press cancels the feeding. During the
        // tutorial the press is ignored.
        if (goFoodHand)
        {
            if (!getTutorialEnd()) return;
            cancelGivingFood();
            return;
        }

        if (CharaDataManager.Data.isManpukuMax())
        {
            changeCommonText(CharaDataManager.Data.charaParamData["Name"] + "はおなかがいっぱいのようです。", true);
            return;
        }

        // Turned on while the request is checked. The refusal returns below turn it off, but the
        // dialog path leaves it on until delFoodConfirm.
        goOverCollider.SetActive(true);

        setBalloonOK(false);
        chnageActiveBalloon(false);


        // Foods 5 and up are refused when any stat that the food raises is already at paramMax.
        // Columns 0 to 4 of the food row hold the gains, and getCharaArrKey(i) gives the matching
        // parameter key.
        if (iGiveFoodNo >= 5)
        {

            for (int i = 0; i < 5; i++)
            {

                if (int.Parse(TextChange.Instance.getTextDetail(iFoodTextIndex, iGiveFoodNo, i)) > 0)
                {
                    int paramNum = int.Parse(CharaDataManager.Data.charaParamData[getCharaArrKey(i)]);

                    if (paramNum >= paramMax)
                    {

                        string strErrMsg = string.Empty;

                        // The stat name is chosen only for foods 5, 6 and 7. Any other number
                        // leaves the prefix empty.
                        if (iGiveFoodNo == 5)
                        {
                            strErrMsg = "体力";
                        }
                        else if (iGiveFoodNo == 6)
                        {
                            strErrMsg = "かしこさ";

                        }
                        else if (iGiveFoodNo == 7)
                        {
                            strErrMsg = "なつき";
                        }
                        changeCommonText(strErrMsg + "は上限に達しています。", true);

                        if (goOverCollider)
                        {
                            goOverCollider.SetActive(false);
                        }

                        return;
                    }

                }
            }

        }

        if (iGiveFoodNo >= 1)
        {

            // For a food numbered 5 or more with stock left, this branch is empty, so the dialog
            // and coin checks are skipped. Food 6 uses iS_Food2.
            if (iGiveFoodNo >= 5 && UserDataManager.Data.getUserData("iS_Food" + (iGiveFoodNo - 4).ToString()) > 0)
            {

            }
            else
            {
                DebugLogger.Log("iGiveFoodNo :: " + iGiveFoodNo);

                DebugLogger.Log("getFoodPopUpKey :: " + getFoodPopUpKey());

                // For foods 1 to 4 whose popup flag is 0, column 5's price is checked and
                // doConfirm is set, so no dialog is shown.
                if (iGiveFoodNo <= 4 && UserDataManager.Data.getUserData(getFoodPopUpKey()) == 0)
                {
                    if (UserDataManager.Data.getUserMoney() < int.Parse(TextChange.Instance.getTextDetail(iFoodTextIndex, iGiveFoodNo, 5)))
                    {
                        changeCommonText("ハムコインが不足しています。", true);
                        if (goOverCollider)
                        {
                            goOverCollider.SetActive(false);
                        }
                        return;
                    }
                    doConfirm = true;
                }

                if (!doConfirm)
                {


                    // Only one confirmation dialog may exist at a time.
                    if (goFoodConfirm) return;

                    im.onOffTrophy(false);

                    goFoodConfirm = MyLibrary.MyMethod.setInstantiate("Chara/FoodConfirm");
                    MyLibrary.MyMethod.setParrent(ref goFoodConfirm, ref goPanel6, Vector3.one, Vector3.zero, "Under");

                    goCheckMark = goFoodConfirm.transform.FindChild("CheckGroup/CheckBox/CheckMark").gameObject;

                    // 衣装の場合、チックボックスを外す
                    if (iGiveFoodNo >= 5)
                    {
                        goFoodConfirm.transform.FindChild("CheckGroup").gameObject.SetActive(false);
                    }


                    string strFoodName = string.Empty;
                    string strParamName = string.Empty;
                    // Sprite numbers are one higher than the food number; food 1 uses
                    // button_top1_food2.
                    string strPicName = "button_top1_food" + (iGiveFoodNo + 1).ToString();

                    int iParamNum = 0;

                    // Only the first positive gain among columns 1 to 4 is shown in the title.
                    for (int i = 1; i < 5; i++)
                    {
                        if (int.Parse(TextChange.Instance.getTextDetail(iFoodTextIndex, iGiveFoodNo, i)) > 0)
                        {
                            iParamNum = int.Parse(TextChange.Instance.getTextDetail(iFoodTextIndex, iGiveFoodNo, i));
                            break;
                        }
                    }



                    if (iGiveFoodNo == 1 || iGiveFoodNo == 5)
                    {
                        strParamName = "体力";
                    }
                    else if (iGiveFoodNo == 2 || iGiveFoodNo == 6)
                    {
                        strParamName = "かしこさ";
                    }
                    else if (iGiveFoodNo == 3 || iGiveFoodNo == 4 || iGiveFoodNo == 7)
                    {
                        strParamName = "なつき";
                    }

                    // Column 7 holds the food name. Column 8 may add an extra title line, and
                    // column 5 holds the coin price.
                    strFoodName = TextChange.Instance.getTextDetail(iFoodTextIndex, iGiveFoodNo, 7);

                    goFoodConfirm.transform.FindChild("Title/Text").gameObject.GetComponent<UILabel>().text = strFoodName + "\r\n" + strParamName + "＋" + iParamNum.ToString().ConvertToFullWidth();

                    if (TextChange.Instance.getTextDetail(iFoodTextIndex, iGiveFoodNo, 8).Length > 0)
                    {
                        goFoodConfirm.transform.FindChild("Title/Text").gameObject.GetComponent<UILabel>().text += "\r\n" + TextChange.Instance.getTextDetail(iFoodTextIndex, iGiveFoodNo, 8);
                    }

                    goFoodConfirm.transform.FindChild("Image").gameObject.GetComponent<UISprite>().spriteName = strPicName;
                    goFoodConfirm.transform.FindChild("Image").gameObject.GetComponent<UISprite>().MakePixelPerfect();
                    goFoodConfirm.transform.FindChild("Msg/CoinImage/Text").gameObject.GetComponent<UILabel>().text = "×" + TextChange.Instance.getTextDetail(iFoodTextIndex, iGiveFoodNo, 5).ConvertToFullWidth() + "で";
                    goFoodConfirm.transform.FindChild("Msg/Text").gameObject.GetComponent<UILabel>().text = strFoodName + "をあげますか？";

                    controlOverlay(true);

                    // Stops here until the player answers. takeSpecilaFood continues the flow.
                    return;
                }
            }

        }
        else
        {
            // Only food 0 reaches this coin check here. Paid foods check coins in takeSpecilaFood
            // after the dialog, or above when the stored popup flag skips the dialog.
            if (UserDataManager.Data.getUserMoney() < int.Parse(TextChange.Instance.getTextDetail(iFoodTextIndex, iGiveFoodNo, 5)))
            {
                changeCommonText("ハムコインが不足しています。", true);
                if (goOverCollider)
                {
                    goOverCollider.SetActive(false);
                }
                return;
            }
        }

        if (ccChara.onRunningWheel)
        {

            // When the character is on the running wheel, the interior 3 start flag is cleared and
            // its stop flag raised before the hand appears.
            ccChara.bInterior3Start = false;
            ccChara.bInterior3Stop = true;


        }

        chnageActiveBalloon(false);

        // Marks feeding as started, which activates the same-food guard at the top of giveFood.
        bGivingFood = true;

        goFoodHand = MyLibrary.MyMethod.setInstantiate("Chara/FoodHand");

        // The hand starts at local y -500 and rises to -200 over one second. apperEnd on this
        // object runs when the tween ends.
        MyLibrary.MyMethod.setParrent(ref goFoodHand, ref goPanel3, Vector3.one, new Vector3(0f, -500f, 0), "Under");

        uisFood = goFoodHand.transform.FindChild("Food").gameObject.GetComponent<UISprite>();

        // Foods 5 and up use food1_(n+4), so food 5 shows food1_9. Lower foods use n+1, so food 0
        // shows food1_1.
        if (iGiveFoodNo >= 5)
        {
            uisFood.spriteName = "food1_" + (iGiveFoodNo + 4).ToString();
        }
        else
        {
            uisFood.spriteName = "food1_" + (iGiveFoodNo + 1).ToString();
        }

        iTween.MoveTo(goFoodHand, iTween.Hash("y", -200, "easeType", "linear", "isLocal", true, "time", 1f, "onComplete", "apperEnd", "onCompletetarget", gameObject));

        AudioController.Play("SE_hand");


        // The food collider is created once and then reused by reactivating it.
        if (!goFoodCollider)
        {
            goFoodCollider = MyLibrary.MyMethod.setInstantiate("Chara/FoodCollider");

            MyLibrary.MyMethod.setParrent(ref goFoodCollider, ref goPanel5, Vector3.one, goFoodCollider.transform.localPosition, "Under");

        }
        else
        {
            goFoodCollider.SetActive(true);
        }

        goOverCollider.SetActive(false);


    }

    /// <summary>
    /// Toggles the checkbox. On ticking, the mark's TweenScale is restarted from its start so the
    /// pop animation plays again.
    /// </summary>
    void chkOnOff()
    {

        if (bChkOn)
        {
            bChkOn = false;
            goCheckMark.SetActive(false);
        }
        else
        {
            bChkOn = true;
            goCheckMark.SetActive(true);
            goCheckMark.GetComponent<TweenScale>().enabled = true;
            goCheckMark.GetComponent<TweenScale>().ResetToBeginning();

        }
    }

    /// <summary>
    /// Returns the popup-flag key for foods 1 to 4. Food 0 and foods 5 and up get an empty string.
    /// </summary>
    public string getFoodPopUpKey()
    {
        string strKey = string.Empty;

        switch (iGiveFoodNo)
        {
            case 1: strKey = "iFood1PopUp";
                break;

            case 2: strKey = "iFood2PopUp";
                break;

            case 3: strKey = "iFood3PopUp";
                break;

            case 4: strKey = "iFood4PopUp";
                break;
        }

        return strKey;

    }


    // ご飯エサ
    void takeSpecilaFood()
    {

        if (bChkOn)
        {
            UserDataManager.Data.updateUserData(getFoodPopUpKey(), "0");
        }

        // The dialog closes before the coin check, so it also closes when coins are short.
        StartCoroutine("delFoodConfirm");

        if (UserDataManager.Data.getUserMoney() < int.Parse(TextChange.Instance.getTextDetail(iFoodTextIndex, iGiveFoodNo, 5)))
        {
            changeCommonText("ハムコインが不足しています。", true);
            return;
        }

        // doConfirm lets the repeated giveFood call pass its dialog step.
        doConfirm = true;
        giveFood(new string[] { iGiveFoodNo.ToString() });

        // Only foods 1 to 4 clear doConfirm here. For higher numbers it stays true after the call.
        if (iGiveFoodNo <= 4)
        {
            doConfirm = false;
        }

    }

    IEnumerator delFoodConfirm() {

        DebugLogger.Log("ccChara.getCancelSink() :: " + ccChara.getCancelSink());
        // If the character reports a cancelled sink, discovery is cleared and the character starts
        // moving again.
        if (ccChara.getCancelSink()) {
        
            ccChara.beDiscovering = false;
            ccChara.startMove();
        
        }

        iTween.ScaleTo(goFoodConfirm, iTween.Hash("x", 0, "y", 0, "easeType", "linear", "isLocal", true, "time", 0.2f));

        // Waits 0.3 s so the 0.2 s shrink tween finishes before the dialog is destroyed.
        yield return new WaitForSeconds(0.3f);

        ccChara.isParaChk = true;
        goOverCollider.SetActive(false);

        // The trophy display comes back only when no warning object exists.
        if (!goWarning) im.onOffTrophy(true);

        Destroy(goFoodConfirm);

        // Cleared so the single-dialog guard in giveFood lets a new dialog open.
        goFoodConfirm = null;

        controlOverlay(false);

    }

    /// <summary>
    /// Tween callback for the hand's rise. Setting bHandApper lets handMove start moving the hand,
    /// and the character begins discoverFood.
    /// </summary>
    void apperEnd()
    {
        bHandApper = true;
        ccChara.StartCoroutine("discoverFood");

    }


    void handMoveEnd() {

        // Called when a hand move ends; the character chases the hand's local position.
        ccChara.chaseFoodHand(getFoodHandLocalPos(), true);
    }

    void handMove()
    {
        // Ignored while the character is eating, during the tutorial, and before the hand has
        // finished rising.
        if (ccChara.getEating() || !getTutorialEnd() || !bHandApper) return;

        if (goFoodHand) iTween.Stop(goFoodHand);

        screenToWorldPointPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        dis = Vector3.Distance(goFoodHand.transform.position, screenToWorldPointPosition);

        // The tween time equals the distance, giving constant speed. A point 2.5 units away takes
        // 2.5 seconds, after which handMoveEnd runs.
        iTween.MoveTo(goFoodHand, iTween.Hash("position", screenToWorldPointPosition, "easeType", "linear", "isLocal", false, "time", dis, "onComplete", "handMoveEnd", "onCompletetarget", gameObject));

        AudioController.Play("SE_hand");
    }


    public Vector3 getFoodHandWorldPos()
    {
        // Returns Vector3.zero when no hand exists.
        if (!goFoodHand) return Vector3.zero;
        return goFoodHand.transform.position;
    }

    public Vector3 getFoodHandLocalPos()
    {
        // Has no null check, so it must be called only while goFoodHand exists.
        return goFoodHand.transform.localPosition;
    }


}
