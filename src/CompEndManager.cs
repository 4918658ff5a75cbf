/*
 * Runs the completion ending scene. It first waits for user data and an asset bundle, then reads a
 * CSV of dialogue and credits and plays the dialogue line by line. A row whose third column is
 * PlayCompEnd switches to a scrolling ending with credits, music and a parade of side characters.
 * Update drives that ending off fPassageTime, while playMove, the per-character coroutines and
 * dashEnd chain together to spawn one side character after another. When the upper background
 * scroll completes, moveEnd shows the final message and observation records completion and turns
 * on the exit collider.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;



public class CompEndManager : MonoBehaviour {

    GameMainManager gcGame;
    AssetBundleDownlader abd;
    NtpTimeManager gcNT;

    public GameObject goMainChara;

    GameObject goSubChara;
    GameObject goSubChara_2;

    public GameObject goSun1;
    public GameObject goSun2;

    public GameObject goLadyMain;
    public GameObject goEndRoll;

    public GameObject goUpperBg1;
    public GameObject goUnderBg;
    public GameObject goExitCollider;

    public GameObject goCameraBtn;

    UILabel uilCredit1;
    UILabel uilCredit2;
    UILabel uilCredit3;

    /// <summary>
    /// Both timers only advance once bTalkEnd is set. fPassageTime drives the ending timeline in
    /// Update, and fSubCharaMove starts the first side character after 4 seconds.
    /// </summary>
    float fPassageTime;
    float fSubCharaMove;
    /// <summary>
    /// One-shot latches so that each timed step in Update fires only once, even though its time
    /// condition stays true on every later frame.
    /// </summary>
    bool bUpperBgMove;
    bool bSecondBGM;
    bool bCharaPaceChange;
    bool isFirstMove;

    public GameObject goSkipBtn;

    /// <summary>
    /// Default used as the scroll duration and music switch point; it is replaced with the first
    /// clip's length only when audio is on.
    /// </summary>
    float fBGMPlayTime = 55.0f;
    float fBGMPlayTime_2 = 43.0f;
    /// <summary>
    /// Duration of the slow walk to x = -450 used by the special-move characters.
    /// </summary>
    float fIndividualTime = 6.0f;

    Dictionary<string, TextAsset> dctCompEnd;
    /// <summary>
    /// Rows of the loaded CompED CSV. Dialogue rows use column 1 for text and column 2 for a
    /// command. Credit rows use columns 0 to 2, one per label, and the second-to-last row's column
    /// 1 holds the closing message.
    /// </summary>
    string[,] CompEndCSV;

    string charaNo;
    /// <summary>
    /// Spawn order for playMove. The order matters because B3_3 brings B3_4 along and A3_5 brings
    /// B3_1 along, and each of those skips the entry that follows it.
    /// </summary>
    string[] charaNoArr = new string[]
    {
        "A3_1","A3_2","A3_3","A3_4","A3_5",
        "B3_1","B3_2","B3_3","B3_4","B3_5",
        "C3_1","C3_2","C3_3","C3_4","C3_5"
    };

    /// <summary>
    /// Next entry of charaNoArr to spawn; once it reaches the array length, playMove stops the
    /// chain.
    /// </summary>
    int iCharaNoIndex;
    /// <summary>
    /// Current CSV row of the dialogue; manageTalk increments it after showing a line, so the line
    /// on screen is always index-1.
    /// </summary>
    int index;
    int iTextIndex;
    bool bTalkEnd;
    /// <summary>
    /// Wait after a credit fade starts; the fade lasts 1 second, so the labels stay hidden for
    /// another 0.5 seconds before the roll is deactivated.
    /// </summary>
    float fRollTime = 1.5f;

    // Use this for initialization
    void Awake() 
    {
        gcGame = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
        abd = GameObject.FindGameObjectWithTag("Manager").GetComponent<AssetBundleDownlader>();
        gcNT = GameObject.FindGameObjectWithTag("Manager").GetComponent<NtpTimeManager>();

        // The end roll must have children named Credit1, Credit2 and Credit3, each carrying a
        // UILabel.
        uilCredit1 = goEndRoll.transform.FindChild("Credit1").gameObject.GetComponent<UILabel>();
        uilCredit2 = goEndRoll.transform.FindChild("Credit2").gameObject.GetComponent<UILabel>();
        uilCredit3 = goEndRoll.transform.FindChild("Credit3").gameObject.GetComponent<UILabel>();
    }
    // Use this for initialization
    IEnumerator Start()
    {
        // Sets the return flag to "1" before anything loads.
        UserDataManager.Data.updateUserData("iCompEDRet","1");

        // Hides the coin marker on the camera button when the SNS bonus check fails.
        if(!UserDataManager.Data.chkSNSBonusDate())
        {
            goCameraBtn.transform.FindChild("CoinOK").gameObject.SetActive(false);
        }

        gcGame.ctrlAssetLoading(true);

		// 情報を待つ
		yield return UserDataManager.Data;

        // 作成アセットバンドルの準備
        yield return new WaitForSeconds(1);

        // Runs getAssetBundle on the downloader's own component; yielding the returned Coroutine
        // waits until the download coroutine finishes.
        yield return abd.StartCoroutine("getAssetBundle");

        gcGame.ctrlAssetLoading(false);

        goLadyMain.transform.FindChild("Lady").gameObject.SetActive(true);

        dctCompEnd = abd.getABAssetDict<TextAsset>("compend");

        // CompEndCSV must be loaded before manageTalk starts, since every talk and credit step
        // indexes into it.
        CompEndCSV = MyLibrary_CSVLoad.MyCSVLoad.CSVLoad(dctCompEnd["CompED"], false);
        TextChange.Instance.onOffUnderBg(true);
        // The first line is started with a 0.5 second delay argument; after a skip, later lines
        // get "0" from preManageTalk.
        StartCoroutine("manageTalk",0.5f);
    }
    /// <summary>
    /// First tap while a line is still typing: stops the writer, shows the full text of row
    /// index-1, and rebinds the text background so that the next tap advances via preManageTalk.
    /// </summary>
    public void skipText()
    {
        StopCoroutine("manageTalk");
        TextChange.Instance.StopCoroutine("textWriter");
        TextChange.Instance.goEndMark.SetActive(true);
        TextChange.Instance.setBoTextBg(true);
        // The row is index-1 because manageTalk has already incremented index past the line now on
        // screen.
        TextChange.Instance.uilTextObj.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(CompEndCSV[index-1,1], '@');
        TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "preManageTalk";
        TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{"0"};
    }
    /// <summary>
    /// Second tap: rebinds the background back to skipText, then starts the next line with the
    /// delay passed in strArrArg[0].
    /// </summary>
    public void preManageTalk(string[] strArrArg)
    {
        TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "skipText";
        TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{iTextIndex.ToString(),index.ToString(),"1"};

        TextChange.Instance.setPreManageTalk();
        StartCoroutine("manageTalk",float.Parse(strArrArg[0]));
    }
    /// <summary>
    /// Rebinds the tap to skipText, then either shows row index's text or, on the PlayCompEnd
    /// command, fades to white and starts the ending; index is not advanced in that case, so later
    /// steps use it as the command row.
    /// </summary>
    public IEnumerator manageTalk(float textDelay = 0)
    {
        TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName = "skipText";
        TextChange.Instance.goTextBg.GetComponent<BtnMng>().strArrArg = new string[]{iTextIndex.ToString(),index.ToString(),"1"};
        if(CompEndCSV[index,2] == "PlayCompEnd")
        {
            gcGame.startFadeInOutWhite(1);
            yield return new WaitForSeconds(0.5f);
            StartCoroutine("setPlayCompEnd");
            yield break;
        }
        
        TextChange.Instance.changeText(CompEndCSV[index,1]);

        // Moves index to the next row so that skipText and the next call both refer to the correct
        // line.
        index++;
    }
    /// <summary>
    /// Switches from the dialogue to the ending. The scene and the first credit row (index+2) are
    /// set up invisibly, the walk starts after 1.5 seconds, and after a 1.5 second wait the music
    /// starts and bTalkEnd starts the Update timeline and the credit roll.
    /// </summary>
    public IEnumerator setPlayCompEnd()
    {
        TextChange.Instance.onOffUnderBg(false);

        goLadyMain.SetActive(false);
        goSun1.SetActive(true);
        goSun2.SetActive(true);

        goMainChara.SetActive(true);

        Invoke("mainCharaStartWalk",1.5f);

        goEndRoll.SetActive(true); 

        goUpperBg1.SetActive(true);
        goUnderBg.SetActive(true);

        // Credits begin two rows after the PlayCompEnd row; this preloads the first one, which
        // endRoll shows again.
        uilCredit1.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(CompEndCSV[index+2,0], '@');
        uilCredit2.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(CompEndCSV[index+2,1], '@');
        uilCredit3.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(CompEndCSV[index+2,2], '@');

        // Alpha 0 keeps the preloaded labels invisible until endRoll makes them opaque.
        uilCredit1.color = new Color32(0,0,0,0);
        uilCredit2.color = new Color32(0,0,0,0);
        uilCredit3.color = new Color32(0,0,0,0);

        yield return new WaitForSeconds(1.5f);

        // With audio on, the clip length replaces the 55 second default, so the scroll time and
        // the second music cue follow the real track.
        if(UserDataManager.Data.getUserData("iAudio")==1)
        {
            AudioObject bmPlayer = AudioController.PlayMusic("BGM_ED_comp1", 1f, 0f, 0);
            fBGMPlayTime = bmPlayer.clipLength;
        }
        

        bTalkEnd = true;
        StartCoroutine("endRoll");
    }
    /// <summary>
    /// Delayed by Invoke from setPlayCompEnd; starts the main character's walk loop, the ground
    /// scroll and the sun tweens together.
    /// </summary>
    public void mainCharaStartWalk()
    {
        goMainChara.GetComponent<UISpriteAnimation>().enabled = true;

        goMainChara.GetComponent<UISpriteAnimation>().namePrefix = "charaA1_1walk";
        goMainChara.GetComponent<UISpriteAnimation>().framesPerSecond = 3;

        goUnderBg.GetComponent<TweenPosition>().enabled = true;

        goSun1.GetComponent<TweenPosition>().enabled = true;
        goSun1.GetComponent<TweenAlpha>().enabled = true;
        goSun2.GetComponent<TweenPosition>().enabled = true;
    }
    IEnumerator endRoll()
    {
        // Shows rows index+2 through length-3, one by one. For example, with 20 rows and
        // PlayCompEnd at row 5, rows 7 to 17 are shown; row 18 is left for moveEnd.
        for(int i = index + 2; i < CompEndCSV.GetLength(0)-2; i++)
        {
            goEndRoll.SetActive(true); 
            uilCredit1.color = new Color32(0,0,0,255);
            uilCredit2.color = new Color32(0,0,0,255);
            uilCredit3.color = new Color32(0,0,0,255);
            // An empty cell hides its label, so a row can show one, two or three lines.
            if(CompEndCSV[i,0].Length>0)
            {
                uilCredit1.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(CompEndCSV[i,0], '@');
                uilCredit1.gameObject.SetActive(true);
            }
            else
            {
                uilCredit1.gameObject.SetActive(false);
            }
            if(CompEndCSV[i,1].Length>0)
            {
                uilCredit2.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(CompEndCSV[i,1], '@');
                uilCredit2.gameObject.SetActive(true);
            }
            else
            {
                uilCredit2.gameObject.SetActive(false);
            }
            if(CompEndCSV[i,2].Length>0)
            {
                uilCredit3.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(CompEndCSV[i,2], '@');
                uilCredit3.gameObject.SetActive(true);
            }
            else
            {
                uilCredit3.gameObject.SetActive(false);
            }
            
            
            // The last credit row stays on screen for 8 seconds; the others stay for 3.
            if(i == CompEndCSV.GetLength(0)-3)
            {
                yield return new WaitForSeconds(8);
            }
            else
            {
                yield return new WaitForSeconds(3);
            }

            // Fades each label to alpha 0 over 1 second before the roll is deactivated.
            TweenAlpha.Begin(uilCredit1.gameObject,1,0);
            TweenAlpha.Begin(uilCredit2.gameObject,1,0);
            TweenAlpha.Begin(uilCredit3.gameObject,1,0);
            yield return new WaitForSeconds(fRollTime);
            goEndRoll.SetActive(false); 
        }
    }
    /// <summary>
    /// Timeline, counted from bTalkEnd. With the default 55 second track, the upper background
    /// starts scrolling at 38 seconds and finishes at 93, the second track starts at 55.7, the walk
    /// slows at 85, and the first side character appears after 4 seconds.
    /// </summary>
    void Update()
    { 
        if(bTalkEnd)
        {
            fPassageTime += Time.deltaTime;
            fSubCharaMove += Time.deltaTime;
        }

        if(fPassageTime > 38 && !bUpperBgMove && bTalkEnd)
        {
            bUpperBgMove = true;


            // The scroll lasts fBGMPlayTime seconds and calls moveEnd on this object when it
            // completes, which triggers the closing screen.
            iTween.MoveTo(goUpperBg1,iTween.Hash("x", -3660,"easeType", "linear", "isLocal", true, "time", fBGMPlayTime, "onComplete", "moveEnd", "onCompletetarget", this.gameObject));
        }

        // StopAll clears the first track before the second one starts, 0.7 seconds after the first
        // track's length has passed.
        if(fPassageTime >= fBGMPlayTime + 0.7f && !bSecondBGM && bTalkEnd)
        {
            bSecondBGM = true;
            AudioController.StopAll();
            AudioController.PlayMusic("BGM_ED_comp2", 1f, 0f, 0);
        }

        // Only the first spawn is timed here; every later spawn comes from dashEnd.
        if(fSubCharaMove > 4 && !isFirstMove && bTalkEnd)
        {
            isFirstMove = true;
            
            playMove();
        }

        // Fires 30 seconds after the first track's length and drops the walk animation from 3 to 2
        // frames per second.
        if(fPassageTime - fBGMPlayTime > 30 && !bCharaPaceChange && bTalkEnd)
        {
            bCharaPaceChange = true;
            goMainChara.GetComponent<UISpriteAnimation>().framesPerSecond = 2;
        }
    }

    /// <summary>
    /// Spawns the next side character in charaNoArr, removing any previous one first. It faces the
    /// character, places it at the main character's height, and picks its route. Every route ends
    /// in dashEnd, which calls this method again 0.5 seconds later, until the list runs out.
    /// </summary>
    public void playMove()
    {
        fSubCharaMove = 0;


        if(goSubChara)
        {
            Destroy(goSubChara);
            goSubChara = null;
        }

        // Once the list is used up, the return ends the dash chain; nothing else calls playMove.
        if(iCharaNoIndex >= charaNoArr.Length)
        {
            return;
        }
        charaNo = charaNoArr[iCharaNoIndex];

        goSubChara = MyLibrary.MyMethod.setInstantiate("Chara/Chara" + charaNo);

        gcGame.goChara = goSubChara;

        goSubChara.transform.SetLocalEulerAnglesY(0);

        goSubChara.GetComponent<BoxCollider>().enabled = false;

        goSubChara.GetComponent<UISpriteAnimation>().namePrefix = "chara" + charaNo + "dash";
        goSubChara.GetComponent<UISpriteAnimation>().enabled = true;

        // These characters start at x = -400 on the left. B3_1 turns around and leaves to the
        // left, B3_3 crosses paths with a second character, A3_1 and C3_3 run to the centre and
        // jump, C3_2 runs a scripted sequence, and the rest dash across to the right.
        if(charaNo == "A3_1" || charaNo == "B3_1" || charaNo == "B3_3" || charaNo == "B3_4" || charaNo == "C3_2" || charaNo == "C3_3")
        {
            MyLibrary.MyMethod.setParrent(ref goSubChara,ref gcGame.goPanel3,Vector3.one,new Vector3(-400,goMainChara.transform.localPosition.y,0),"None");

            if(charaNo == "B3_1")
            {
                goSubChara.transform.SetLocalEulerAnglesY(-180);
                iTween.MoveTo(goSubChara,iTween.Hash("x", -450,"easeType", "linear", "isLocal", true, "time", 2,"onComplete", "dashEnd", "onCompletetarget", this.gameObject));
            }
            else if(charaNo == "B3_3")
            {
                StartCoroutine("crossMove");
            }
            else if(charaNo == "A3_1" || charaNo == "C3_3")
            {
                iTween.MoveTo(goSubChara,iTween.Hash("x", 0,"easeType", "linear", "isLocal", true, "time", 1,"onComplete", "charaJump", "onCompletetarget", this.gameObject));
            }
            else if(charaNo == "C3_2")
            {
                StartCoroutine("C3_2Move");
            }
            else
            {
                iTween.MoveTo(goSubChara,iTween.Hash("x", 450,"easeType", "linear", "isLocal", true, "time", 2,"onComplete", "dashEnd", "onCompletetarget", this.gameObject));
            }
        }
        else
        {
            // The remaining characters use special moves. A3_5 and C3_4 enter from the left, B3_5
            // enters from the right by way of its own coroutine, and the others start at the
            // right, do their special move and walk left for 6 seconds.
            if(charaNo == "A3_5" || charaNo == "C3_4")
            {
                MyLibrary.MyMethod.setParrent(ref goSubChara,ref gcGame.goPanel3,Vector3.one,new Vector3(-450,goMainChara.transform.localPosition.y,0),"None");
                StartCoroutine("scSpecialMove");
            }
            else if(charaNo == "B3_5")
            {
                MyLibrary.MyMethod.setParrent(ref goSubChara,ref gcGame.goPanel3,Vector3.one,new Vector3(425,goMainChara.transform.localPosition.y,0),"None");
                StartCoroutine("B3_5Move");
            }
            else
            {
                MyLibrary.MyMethod.setParrent(ref goSubChara,ref gcGame.goPanel3,Vector3.one,new Vector3(425,goMainChara.transform.localPosition.y,0),"None");
                specialMove();
                iTween.MoveTo(goSubChara,iTween.Hash("x", -450,"easeType", "linear", "isLocal", true, "time", fIndividualTime,"onComplete", "dashEnd", "onCompletetarget", this.gameObject));
            }
        }

        // Advances past the character just spawned; crossMove and scSpecialMove may advance it
        // once more to skip the partner they spawn themselves.
        iCharaNoIndex++;
    }
    /// <summary>
    /// B3_3 runs from the right to the left while a spawned B3_4 runs from the left to the right,
    /// 0.2 seconds behind; then both turn and swap back. Only B3_4's return calls dashEnd, which
    /// destroys both.
    /// </summary>
    public IEnumerator crossMove()
    {
        goSubChara.transform.SetLocalPositionX(400);
        goSubChara.transform.SetLocalEulerAnglesY(-180);
        iTween.MoveTo(goSubChara,iTween.Hash("x", -450,"easeType", "linear", "isLocal", true, "time", 2));


        goSubChara_2 = MyLibrary.MyMethod.setInstantiate("Chara/CharaB3_4");
        goSubChara_2.GetComponent<BoxCollider>().enabled = false;
        goSubChara_2.GetComponent<UISpriteAnimation>().namePrefix = "charaB3_4dash";
        goSubChara_2.GetComponent<UISpriteAnimation>().enabled = true;
        MyLibrary.MyMethod.setParrent(ref goSubChara_2,ref gcGame.goPanel3,Vector3.one,new Vector3(-450,goMainChara.transform.localPosition.y,0),"None");
        iTween.MoveTo(goSubChara_2,iTween.Hash("x", 450,"easeType", "linear", "isLocal", true, "time", 2,"delay" , 0.2f));
        yield return new WaitForSeconds(2);
        
        goSubChara.transform.SetLocalEulerAnglesY(0);
        goSubChara_2.transform.SetLocalEulerAnglesY(-180);

        iTween.MoveTo(goSubChara,iTween.Hash("x", 450,"easeType", "linear", "isLocal", true, "time", 2));

        iTween.MoveTo(goSubChara_2,iTween.Hash("x", -450,"easeType", "linear", "isLocal", true, "time", 2,"delay" , 0.2f,"onComplete", "dashEnd", "onCompletetarget", this.gameObject));


        // Skips B3_4 in charaNoArr because it already appeared here as the partner; this runs 2
        // seconds after playMove's own increment.
        iCharaNoIndex ++;
    }
    /// <summary>
    /// Walks to x = 230, where the tween's onComplete fires specialMove. The 2.1 second wait lets
    /// that fire before the 6 second walk left starts.
    /// </summary>
    public IEnumerator scSpecialMove()
    {
        iTween.MoveTo(goSubChara,iTween.Hash("x", 230,"easeType", "linear", "isLocal", true, "time", 2,"onComplete", "specialMove", "onCompletetarget", this.gameObject));
        yield return new WaitForSeconds(2.1f);       

        iTween.MoveTo(goSubChara,iTween.Hash("x", -450,"easeType", "linear", "isLocal", true, "time", fIndividualTime,"onComplete", "dashEnd", "onCompletetarget", this.gameObject));

        // For A3_5 a B3_1 partner dashes across to the right, and the extra increment skips B3_1,
        // the next entry in charaNoArr.
        if(charaNo == "A3_5")
        {
            goSubChara_2 = MyLibrary.MyMethod.setInstantiate("Chara/CharaB3_1");
            goSubChara_2.GetComponent<BoxCollider>().enabled = false;
            goSubChara_2.GetComponent<UISpriteAnimation>().namePrefix = "charaB3_1dash";
            goSubChara_2.GetComponent<UISpriteAnimation>().enabled = true;
            MyLibrary.MyMethod.setParrent(ref goSubChara_2,ref gcGame.goPanel3,Vector3.one,new Vector3(-450,goMainChara.transform.localPosition.y,0),"None");
            iTween.MoveTo(goSubChara_2,iTween.Hash("x", 450,"easeType", "linear", "isLocal", true, "time", 2));

            iCharaNoIndex++;
        }

        

    }
    /// <summary>
    /// B3_5 is drawn at depth 6, flipped to face left, and enters from x = 400 to the centre. It
    /// then does its special move and walks left to x = -450.
    /// </summary>
    public IEnumerator B3_5Move()
    {
        goSubChara.GetComponent<UISprite>().depth = 6;
        goSubChara.transform.SetLocalPositionX(400);
        goSubChara.transform.SetLocalEulerAnglesY(-180);
        iTween.MoveTo(goSubChara,iTween.Hash("x", 0,"easeType", "linear", "isLocal", true, "time", 1));
        yield return new WaitForSeconds(1);

        specialMove();
        iTween.MoveTo(goSubChara,iTween.Hash("x", -450,"easeType", "linear", "isLocal", true, "time", fIndividualTime,"onComplete", "dashEnd", "onCompletetarget", this.gameObject));
    }
    /// <summary>
    /// C3_2 dashes to x = -220, walks in place for 4.5 seconds, and dashes to 280. It then stops
    /// animating, turns with a 0.02 second back frame, holds a side pose for 1 second, turns back,
    /// and dashes off to 480.
    /// </summary>
    public IEnumerator C3_2Move()
    {
        goSubChara.GetComponent<UISpriteAnimation>().enabled = true;

        goSubChara.GetComponent<UISprite>().depth = 4;


        iTween.MoveTo(goSubChara,iTween.Hash("x", -220,"easeType", "linear", "isLocal", true, "time", 1));
        yield return new WaitForSeconds(1);

        goSubChara.GetComponent<UISpriteAnimation>().framesPerSecond = 3;
        goSubChara.GetComponent<UISpriteAnimation>().namePrefix = "chara" + charaNo + "walk";
        yield return new WaitForSeconds(4.5f);

        goSubChara.GetComponent<UISpriteAnimation>().framesPerSecond = 10;
        goSubChara.GetComponent<UISpriteAnimation>().namePrefix = "chara" + charaNo + "dash";
        iTween.MoveTo(goSubChara,iTween.Hash("x", 280,"easeType", "linear", "isLocal", true, "time", 1));
        yield return new WaitForSeconds(1);
        // With the animation off, the spriteName assignments below stay on screen instead of being
        // overwritten by animation frames.
        goSubChara.GetComponent<UISpriteAnimation>().enabled = false;

        goSubChara.transform.SetLocalEulerAnglesY(-180);
        goSubChara.GetComponent<UISprite>().spriteName = "chara" + charaNo + "back3";
        yield return new WaitForSeconds(0.02f);
        goSubChara.GetComponent<UISprite>().spriteName = "chara" + charaNo + "side1";
        yield return new WaitForSeconds(1);
        goSubChara.GetComponent<UISprite>().spriteName = "chara" + charaNo + "back3";
        yield return new WaitForSeconds(0.02f);
        goSubChara.transform.SetLocalEulerAnglesY(0);
        goSubChara.GetComponent<UISprite>().spriteName = "chara" + charaNo + "dash1";
        goSubChara.GetComponent<UISpriteAnimation>().enabled = true;

        iTween.MoveTo(goSubChara,iTween.Hash("x", 480,"easeType", "linear", "isLocal", true, "time", 1,"onComplete", "dashEnd", "onCompletetarget", this.gameObject));

    }

    public void charaJump()
    {
        StartCoroutine("scCharaJump");
    }
    /// <summary>
    /// The second tween reads the position after the 0.2 second wait, so both legs are relative.
    /// Starting at x = 0, height y, the character peaks at (-10, y+50), lands at (-20, y), and then
    /// charaExit runs it to x = 450.
    /// </summary>
    public IEnumerator scCharaJump()
    {
        iTween.MoveTo(goSubChara,iTween.Hash("x", goSubChara.transform.localPosition.x-10,"y",goSubChara.transform.localPosition.y+50,"easeType", "linear", "isLocal", true, "time", 0.2f));
        yield return new WaitForSeconds(0.2f);
        iTween.MoveTo(goSubChara,iTween.Hash("x", goSubChara.transform.localPosition.x-10,"y",goSubChara.transform.localPosition.y-50,"easeType", "linear", "isLocal", true, "time", 0.2f,"onComplete", "charaExit", "onCompletetarget", this.gameObject));
    }
    public void charaExit()
    {
        iTween.MoveTo(goSubChara,iTween.Hash("x", 450,"easeType", "linear", "isLocal", true, "time", 1,"onComplete", "dashEnd", "onCompletetarget", this.gameObject));
    }

    /// <summary>
    /// Turns off the sprite animation and hands the character number to CharaCtrl. SendMessage then
    /// calls specialMove plus the number, for example specialMoveA3_2, on every component of that
    /// GameObject.
    /// </summary>
    public void specialMove()
    {
        fSubCharaMove = 0;
        goSubChara.GetComponent<UISpriteAnimation>().enabled = false;
        goSubChara.GetComponent<CharaCtrl>().targetCharaNo = charaNo;
        goSubChara.GetComponent<CharaCtrl>().SendMessage("specialMove" + charaNo);
    }

    /// <summary>
    /// Called as the onComplete of every final tween; the 0.5 second Invoke gives a short gap
    /// before the next character appears.
    /// </summary>
    public void dashEnd()
    {
        destroyObj();

        Invoke("playMove",0.5f);
    }
    /// <summary>
    /// Destroys both side-character slots if they are set and clears the references, so playMove
    /// and OnDestroy can call it repeatedly.
    /// </summary>
    public void destroyObj()
    {
        if(goSubChara)
        {
            Destroy(goSubChara);
            goSubChara = null;
        }
        if(goSubChara_2)
        {
            Destroy(goSubChara_2);
            goSubChara_2 = null;
        }
    }
    /// <summary>
    /// Runs when the upper background scroll completes. It recentres the end roll, shows only the
    /// middle label at size 42 in white with the second-to-last row's closing text, fades it in
    /// over 2.5 seconds, stops the main character, and shows the camera button.
    /// </summary>
    public void moveEnd()
    {
        uilCredit2.color = new Color32(255,255,255,0);
        iTween.Stop(goEndRoll);
        goEndRoll.transform.SetLocalPositionX(0);
        goEndRoll.SetActive(true);

        uilCredit2.gameObject.SetActive(true);
        uilCredit1.gameObject.SetActive(false);
        uilCredit3.gameObject.SetActive(false);
        uilCredit2.fontSize = 42;

        uilCredit2.text = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(CompEndCSV[CompEndCSV.GetLength(0)-2,1], '@');
        
        TweenAlpha.Begin(uilCredit2.gameObject,2.5f,1);

        goMainChara.GetComponent<UISpriteAnimation>().enabled = false;
        StartCoroutine("observation");
        goCameraBtn.SetActive(true);

    }

    /// <summary>
    /// Sends a CompEnd analytics event and sets iComp to "1". It then stops the ground scroll and
    /// turns the main character to face away, and enables the exit collider after 2 seconds.
    /// </summary>
    IEnumerator observation()
    {
        Analytics.CustomEvent("CompEnd", new Dictionary<string, object>{{"CompEnd", 1}});
        
        UserDataManager.Data.updateUserData("iComp","1");

        goUnderBg.GetComponent<TweenPosition>().enabled = false;

        goMainChara.GetComponent<UISprite>().spriteName = "charaA1_1back3";
        yield return new WaitForSeconds(0.05f);
        goMainChara.GetComponent<UISprite>().spriteName = "charaA1_1back1";

        yield return new WaitForSeconds(2);

        goExitCollider.SetActive(true);
    }

    /// <summary>
    /// Hides the star particles, calls cotrolMask(false) and waits 2 seconds, then starts the
    /// switch to MainScene. After 0.65 seconds more it destroys the mask and any side characters
    /// still alive.
    /// </summary>
    public IEnumerator goMainScene()
    {
        goUpperBg1.transform.FindChild("UpperBg2/ParticleStars").gameObject.SetActive(false);
        gcGame.cotrolMask(false);
        yield return  new WaitForSeconds(2.0f);


        StartCoroutine(gcGame.MoveScene(new string[]
            {"MainScene"}));
        
        goUpperBg1.SetActive(false);
        yield return new WaitForSeconds(0.65f);
        gcGame.destroyMask();
        destroyObj();
    }

    public void skipCompEd()
    {
    }

    public void takeCompScreenShot()
    {
        StartCoroutine(SocialManager.Instance.call_SNS_SS_FreeTxt(0, "【祝】ハムスター図鑑完成！"));
    }

    /// <summary>
    /// Side characters are created through setInstantiate rather than as children written into this
    /// scene setup, so they are destroyed here when this component goes away.
    /// </summary>
    void OnDestroy()
    {
        destroyObj();
    }
}
