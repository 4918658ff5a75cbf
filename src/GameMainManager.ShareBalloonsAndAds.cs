/*
 * Runs the game's pop-up layer: the timed reward balloon and its coin payout, the SNS share flow
 * with its once-per-period bonus, ad and review pop-ups, floating parameter indicators, tap
 * effects, debug panels and the checks done when the app resumes. The balloon cycle works as a
 * loop: countBalloonTime adds up elapsed time and saves it now and then, apperBalloon spawns the
 * balloon once enough time has passed, and getMovieCoin or getBaseCoin pay out, clear the saved
 * existence flag and restart the countdown. Dialogs here are created under goPanel6 and paired
 * with controlOverlay and im.onOffTrophy. The open branch of controlSNSConfirm must run before
 * takeScreenShotBonus, which reads goSNSConfirm directly. The coin pop-up and the review dialog
 * share the goMoviePopUp slot, so only one of them can be open at a time.
 */
using System.Collections;
using System.Collections.Generic;
using MyLibrary;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using System.Linq;

public partial class GameMainManager : GameMainPropertyManager
{
    //SNS投稿確認ダイアログの制御
    public IEnumerator controlSNSConfirm(string[] strArg)
    {
        // "1" opens the confirm dialog; any other value runs the close branch.
        if (strArg[0] == "1")
        {
            // Before the tutorial ends, opening does nothing at all, so no overlay or balloon
            // state is changed.
            if (!getTutorialEnd())
                yield break;

            //オーバーレイ制御
            controlOverlay(true);

            //ムービー風船を消す
            setBalloonOK(false);
            // The balloon is hidden and blocked from reappearing while the dialog is up; the close
            // branch restores both, but only when no record or album screen is open.
            chnageActiveBalloon(false);

            //キャラクターのパラメータのロジック停止
            if (goChara != null)
                ccChara.isParaChk = false;

            //SNS確認ダイアログを表示
            goSNSConfirm = MyMethod.setInstantiate(strCommonResPath + "SNSConfirm");
            // Parented under goPanel6 at unit scale and the origin, the same parent every dialog
            // in this class uses.
            MyMethod.setParrent(ref goSNSConfirm, ref goPanel6, Vector3.one, Vector3.zero, "None");

            // In the main scene the trophy is hidden here; the close branch shows it again only
            // when no result dialog is left open.
            if(bMainGameScene) {
                im.onOffTrophy(false);
            }else if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "CompEndScene") {
                goSNSConfirm.transform.FindChild("Yes").gameObject.GetComponent<BtnMng>();
            }

            //ボーナス受取済みなら済み表示
            if( (UserDataManager.Data.chkSNSBonusDate() == false ) )
                goSNSConfirm.transform.FindChild("Sumi").gameObject.SetActive(true);
        }
        else
        {
            // Closing when nothing is open, or closing twice, exits before any tween or overlay
            // change.
            if (goSNSConfirm == null)
                yield break;

            // Shrinks the dialog to zero over 0.2s; the 0.3s wait below lets the tween finish
            // before Destroy runs.
            iTween.ScaleTo(goSNSConfirm, iTween.Hash(
                "x", 0,
                "y", 0,
                "easeType", "linear",
                "isLocal", true,
                "time", 0.2f));

            yield return new WaitForSeconds(0.3f);

            //ムービー風船を再アピアする
            if (goRecord == null && goAlbumMain == null)
            {
                // setBalloonOK(true) must come before apperBalloon, because apperBalloon checks
                // bBalloonOK first. apperBalloon still spawns nothing unless the countdown has
                // reached fBalloonApperTime and no balloon exists.
                setBalloonOK(true);
                apperBalloon();
                chnageActiveBalloon(true);
            }

            // When takeScreenShotBonus closes this dialog, goSNSResult already exists, so the
            // overlay stays on for the result dialog instead of being removed.
            if (goSNSResult == null)
            {
                //オーバーレイ制御
                controlOverlay(false);

                if (bMainGameScene)
                {
                    im.onOffTrophy(true);
                }
            }

            //ダイアログオブジェクト削除
            Destroy(goSNSConfirm);
            goSNSConfirm = null;
            // Called after Destroy so that assets referenced only by the removed dialog can be
            // released.
            Resources.UnloadUnusedAssets();

            //キャラクターのパラメータのロジック開始
            if (goChara != null)
                ccChara.isParaChk = true;
        }
    }

    /// <summary>
    /// Closes the SNS result dialog with the same 0.2s shrink and 0.3s wait. The balloon and
    /// overlay are restored in every scene; character logic and the trophy are resumed only in the
    /// main scene.
    /// </summary>
    public IEnumerator delSNSResult()
    {
        iTween.ScaleTo(goSNSResult, iTween.Hash(
            "x", 0,
            "y", 0,
            "easeType", "linear",
            "isLocal", true,
            "time", 0.2f));

        yield return new WaitForSeconds(0.3f);

        //ムービー風船を再アピアする
        if (goRecord == null && goAlbumMain == null)
        {
            setBalloonOK(true);
            apperBalloon();
            chnageActiveBalloon(true);
        }

        //オーバーレイ制御
        controlOverlay(false);

        //ダイアログオブジェクト削除
        Destroy(goSNSResult);
        goSNSResult = null;
        Resources.UnloadUnusedAssets();

        // Outside the main scene the coroutine ends here, so the character's parameter logic and
        // the trophy are not resumed.
        if (bMainGameScene == false)
            yield break;

        //キャラクターのパラメータのロジック開始
        if (goChara != null)
            ccChara.isParaChk = true;

        if (goSNSResult == null)
        {
            im.onOffTrophy(true);
        }
    }

    //スクリーンショットを撮る
    public IEnumerator takeScreenShotBonus()
    {
        //ムービー風船を消す
        setBalloonOK(false);
        // The balloon, character logic, confirm dialog, banner and overlay are all switched off
        // before the SNS call and switched back on after it returns.
        chnageActiveBalloon(false);

        //キャラクターのパラメータのロジック停止
        if (goChara != null)
            ccChara.isParaChk = false;

        //確認ダイアログを非表示に
        goSNSConfirm.SetActive(false);

        //バナー非表示
        onOffBanner(false);

        // goOverlay may not exist yet, so it is only hidden when present.
        if (goOverlay != null)
        {
            goOverlay.SetActive(false);
        }

        // CompEndScene posts a fixed celebratory text through the free-text call; other scenes
        // pass an empty string. Either way the coroutine waits for the SNS call to finish before
        // the result dialog is built.
        if(SceneManager.GetActiveScene().name == "CompEndScene") {
            yield return StartCoroutine(SocialManager.Instance.call_SNS_SS_FreeTxt(0, "【祝】ハムスター図鑑完成！"));
        }else {
            yield return StartCoroutine(SocialManager.Instance.call_SNS_SS(0, string.Empty));
        }


        //お金がもらえる表記（￥マーク）を非表示
        goCamera.transform.FindChild("CoinOK").gameObject.SetActive(false);

        //結果ダイアログを表示
        goSNSResult = MyMethod.setInstantiate(strCommonResPath + "SNSResult");
        // The result dialog is created before the confirm dialog is closed, which makes the close
        // branch of controlSNSConfirm leave the overlay on.
        MyMethod.setParrent(ref goSNSResult, ref goPanel6, Vector3.one, Vector3.zero, "None");

        //ボーナス受取済みならアイテム画像を非表示
        if (UserDataManager.Data.chkSNSBonusDate() == false)
        {
            // When chkSNSBonusDate returns false (bonus already taken), the item image is hidden
            // and the message is moved to y = 0 to fill its place.
            goSNSResult.transform.FindChild("ItemImage").gameObject.SetActive(false);
            goSNSResult.transform.FindChild("Msg").gameObject.transform.SetLocalPositionY(0f);
        }

        //確認ダイアログを閉じる
        StartCoroutine("controlSNSConfirm", new string[] { "0" });

        // Reuses the existing overlay object if there is one, otherwise creates it through
        // controlOverlay.
        if (goOverlay != null)
        {
            goOverlay.SetActive(true);
        }
        else
        {
            controlOverlay(true);
        }

        //バナー表示
        onOffBanner(true);


        // The bonus text is appended only when the bonus is still available, matching the
        // item-image check above.
        if (UserDataManager.Data.chkSNSBonusDate())
        {
            //ボーナスと日付とお金を保存
            goSNSResult.transform.FindChild("Msg/Text").GetComponent<UILabel>().text += "\r\n８６(はむ)コインプレゼント！";
            // Passes iSNSCoin to the "iMoney" entry, then refreshes the on-screen coin count.
            UserDataManager.Data.updateUserData("iMoney", iSNSCoin);
            updateCoinText();
            // The date is stored last, after the payout; from then on chkSNSBonusDate returns
            // false, which this class reads as "already received".
            UserDataManager.Data.setSNSBonusDate();
        }
    }

    /// <summary>
    /// Ends at once, without rescheduling, while a balloon exists or the tutorial is unfinished, so
    /// a new countdown depends on getMovieCoin or getBaseCoin clearing the flag and starting this
    /// coroutine again.
    /// </summary>
    public IEnumerator countBalloonTime()
    {
        //既に風船が存在したら終了
        if (true == UserDataManager.Data.isBalloonExists())
            yield break;

        //特殊な状態の場合も一旦終了
        if (false == getTutorialEnd())
            yield break;

        //配置を禁止されていたらココで強制終了して再度チェック
        if (false == UserDataManager.Data.chkBalloonOK())
        {
            // While placement is forbidden, checks again every 2.5s by starting a fresh copy of
            // itself by name and ending this one.
            yield return new WaitForSeconds(2.5f);
            StartCoroutine("countBalloonTime");
            yield break;
        }

        // Resumes from the saved count, so time already waited carries over an app restart.
        fBalloonCountTime = UserDataManager.Data.getBalloonCountTime();

        //風船秒数チェック
        while (fBalloonApperTime > fBalloonCountTime)
        {
            // Both counters grow by frame time; the second one only decides when to save. For
            // example, with fBallonSaveTime = 5, the count is written about every 5s and the save
            // counter goes back to 0.
            fBalloonCountTime += Time.deltaTime;
            fBallonnCountSaveTime += Time.deltaTime;

            //一定時間ごとに経過秒数を保存
            if (fBallonnCountSaveTime >= fBallonSaveTime)
            {
                UserDataManager.Data.saveBalloonCountTime(fBalloonCountTime);
                fBallonnCountSaveTime = 0;
            }

            // Yields for one frame, so the loop checks the time once per frame.
            yield return 0;
        }

        //アピア処理
        apperBalloon();
    }

    //風船アニメ再生
    public void apperBalloon()
    {
        // Three gates must all pass: placement is allowed, the countdown has reached
        // fBalloonApperTime, and no balloon already exists.
        if (bBalloonOK)                    //風船の再配置をしてOKか
        {
            if (fBalloonCountTime >= fBalloonApperTime)     //時間的に配置オッケーか
            {
                if (goMovieBalloon == null)
                {
                    //風船を配置
                    AudioController.Play("SE_piyo1");
                    // Resets the in-memory count so the next cycle starts from zero; the saved
                    // count is cleared below as well.
                    fBalloonCountTime = 0;

                    goMovieBalloon = MyMethod.setInstantiate("Common/MovieBalloon");
                    MyMethod.setParrent(ref goMovieBalloon, ref goPanel6,
                                Vector3.one, goMovieBalloon.transform.localPosition, "Under");

                    // The collider is cached so onOffMovieBalloonCollider can switch it without
                    // looking it up again.
                    boMovieBalloon = goMovieBalloon.GetComponent<BoxCollider>();


                    //風船配置フラグOFF
                    bBalloonOK = false;

                    //風船存在フラグON
                    UserDataManager.Data.setBalloonExists(1);

                    //保存済みの風船の秒数を削除
                    UserDataManager.Data.saveBalloonCountTime(0);

                    //風船数の加算
                    UserDataManager.Data.setBalloonNum();
                }
            }
        }
    }

    //ムービー風船を管理するトグル関数
    public void chnageActiveBalloon(bool OnOff)
    {
        // Does nothing when no balloon exists.
        if (goMovieBalloon != null)
        {
            goMovieBalloon.SetActive(OnOff);
        }
    }

    //管理関数
    public void setBalloonOK(bool bFlg)
    {
        // apperBalloon reads this flag; inhaleCoin and getBaseCoin set it back to true after a
        // payout.
        bBalloonOK = bFlg;
    }

    //ムービーポップアップを表示
    public void showMovieCoinPopUp(string[] strParam)
    {
        // "1" opens the coin pop-up unless goMoviePopUp is already taken, which includes an open
        // review dialog.
        if (strParam[0] == "1")
        {
            if (goMoviePopUp != null)
                return;

            im.onOffTrophy(false);


            goMoviePopUp = MyMethod.setInstantiate("Common/MovieCoinPopUp");
            MyMethod.setParrent(ref goMoviePopUp, ref goPanel6, Vector3.one, Vector3.zero, "None");

            //オーバーレイON
            controlOverlay(true);
            // Turns off the balloon's collider so it cannot be tapped again while the pop-up is
            // open.
            onOffMovieBalloonCollider(false);
        }
        else
        {
            // Shrinks the pop-up over 0.1s before it is removed.
            iTween.ScaleTo(goMoviePopUp, iTween.Hash(
                "x", 0,
                "y", 0,
                "easeType", "linear",
                "isLocal", true,
                "time", 0.1f));

            im.onOffTrophy(true);

            //オーバーレイ制御
            controlOverlay(false);

            // The 0.3s delay lets the shrink play out; the field is cleared at once so a new
            // pop-up can be opened while the old one is still fading.
            Destroy(goMoviePopUp, 0.3f);
            goMoviePopUp = null;


        }
    }

    //ムービーコインを見せる
    public void showMovieCoin()
    {
        //ボーナスを入手したらtrueに変更
        UserDataManager.Data.setCoinReward(1);

        // All audio is stopped before the rewarded movie plays, after the reward flag has been set
        // to 1.
        AudioController.StopAll();
        aur.playMovieReward();
    }

    //獲得枚数を取ってくるだけの処理
    public int returnGetCoin()
    {
        return iGetCoin;
    }

    //取得したコインアニメ時に呼ぶ
    public void addGetCoin()
    {
        // The header sparkle is created once, on the first coin; inhaleCoin destroys it after the
        // coins arrive.
        if (goHeaderKirakira == null)
        {
            goHeaderKirakira = MyMethod.setInstantiate("Common/kirakira");
            MyMethod.setParrent(ref goHeaderKirakira, ref goCoinNum, Vector3.one, new Vector3(-170, -40, 0), "Under");
        }

        // returnGetCoin reads this count; inhaleCoin sets it back to 0 at the start of each run.
        iGetCoin++;
    }

    //コインを吸い込むアニメ処理
    private IEnumerator inhaleCoin()
    {
        //２重起動防止
        if (bInholeCoin)
            yield break;
        // The flag blocks a second run while one is in progress; it is cleared only at the very
        // end.
        bInholeCoin = true;

        bMovieCoinGet = false;

        //0.2秒ごとに生成
        iGetCoin = 0;
        // One coin object per unit of iMovieBaseCoin, the same amount getBaseCoin adds to the
        // money total.
        goMovieCoins = new GameObject[iMovieBaseCoin];
        GameObject goTmpMovieCoins = Resources.Load("Common/BalloonCoin") as GameObject;

        for (int i = 0; i < goMovieCoins.Length; i++)
        {
            goMovieCoins[i] = Instantiate(goTmpMovieCoins) as GameObject;
            // Each coin is placed at (-245, 219) under goPanel6, one every 0.2s.
            MyMethod.setParrent(ref goMovieCoins[i], ref goPanel6, Vector3.one, new Vector3(-245f, 219f, 0f), "None");

            AudioController.Play("SE_coin");

            yield return new WaitForSeconds(0.2f);
        }

        //風船をフェードアウトして削除
        TweenAlpha.Begin(goMovieBalloon, 0.5f, 0f);
        // The balloon fades for 0.5s and is destroyed after 1s. Clearing the field lets
        // apperBalloon create a new balloon later.
        Destroy(goMovieBalloon, 1f);
        goMovieBalloon = null;

        // Total timing example: with iMovieBaseCoin = 5, coins spawn over 1.0s, the sparkle is
        // removed 1.5s later, and the coins are destroyed after another 1.5s, about 4s in all.
        yield return new WaitForSeconds(1.5f);

        Destroy(goHeaderKirakira);
        goHeaderKirakira = null;
        Resources.UnloadUnusedAssets();

        yield return new WaitForSeconds(1.5f);

        for(int a = 0; a < goMovieCoins.Length; a++)
        {
            Destroy(goMovieCoins[a]);
            goMovieCoins[a] = null;
        }
        goTmpMovieCoins = null;

        //吸う処理終了
        bBalloonOK = true;
        // Placement is allowed again and the run guard is released only after every coin is
        // destroyed.
        bInholeCoin = false;
    }

    //ムービーコインを取った後の処理
    public void getMovieCoin()
    {
        //風船
        showMovieCoinPopUp(new string[] { "0" });
        // Clearing the saved existence flag stops countBalloonTime from exiting at once when it is
        // restarted below.
        UserDataManager.Data.setBalloonExists(0);
        onOffMovieBalloonCollider(false);

        //増加するコインの記録
        UserDataManager.Data.updateUserData("iMoney", iMovieAddCoin);
        // iMovieAddCoin is added first; iBeforeCoin is then read, so it already includes this
        // bonus but not the base coins added next.
        updateCoinText();

        //元の金額を記録
        iBeforeCoin = UserDataManager.Data.getUserMoney();

        //現在の金額を記録
        UserDataManager.Data.updateUserData("iMoney", iMovieBaseCoin);
        // Syncs user data after both money updates.
        userSync();

        //アナリティクス
        UnityEngine.Analytics.Analytics.CustomEvent("Balloon", new Dictionary<string, object> {
                {"Balloon", "CoinMovie"}
        });

        // Reuses the shared item-get dialog: money sprite, a title with the amount in full-width
        // digits, the description frame hidden, and a close button.
        controlItemGet(new string[] { "1" });
        uisItemGet.spriteName = "item_money";
        uisItemGet.MakePixelPerfect();
        uilItemGetTitle.text = "ハムコイン×" + StringWidthConverter.ConvertToFullWidth(iMovieAddCoin.ToString()) + "を\r\n手に入れた！";
        uilDescription.gameObject.transform.parent.gameObject.SetActive(false);
        bmItemGet.strFuncName = "controlItemGet";
        // The dialog's button calls controlItemGet with "0", which closes it.
        bmItemGet.strArrArg = new string[] { "0" };

        //改めて、次の風船待ち
        StartCoroutine("countBalloonTime");

        //取得可能フラグをTRUE
        bMovieCoinGet = true;

        // BGM is restarted only in the main scene.
        if (bMainGameScene)
        {
            playBGM();
        }
    }

    //戻る金額を取得
    public int getBeforCoin()
    {
        return iBeforeCoin;
    }

    //通常のコインを取った後の処理
    public void getBaseCoin()
    {
        //元の金額を記録
        iBeforeCoin = UserDataManager.Data.getUserMoney();

        UserDataManager.Data.setBalloonExists(0);
        onOffMovieBalloonCollider(false);

        //現在の金額を記録
        UserDataManager.Data.updateUserData("iMoney", iMovieBaseCoin);

        //ポップアップ表示
        showMovieCoinPopUp(new string[] { "0" });

        //ユーザーデータ同期
        userSync();

        //アナリティクス
        UnityEngine.Analytics.Analytics.CustomEvent("Balloon", new Dictionary<string, object> {
                {"Balloon", "CoinOnly"}
        });
        
        // The moving text is placed under the coin counter at the prefab's own local position.
        goMoveText = MyMethod.setInstantiate("Common/MoveText");
        MyMethod.setParrent(ref goMoveText, ref goCoinNum, Vector3.one, goMoveText.transform.localPosition, "Under");

        // The coin animation runs on its own; the code below does not wait for it.
        StartCoroutine("inhaleCoin");

        // Placement is re-enabled here as well as at the end of inhaleCoin, and the countdown
        // restarts right away.
        bBalloonOK = true;
        StartCoroutine("countBalloonTime");
    }

    //コライダーを制御
    private void onOffMovieBalloonCollider(bool OnOff)
    {
        // Returns at once when no balloon exists, so boMovieBalloon is never touched in that case.
        if (goMovieBalloon == null)
            return;

        if (OnOff == false)
        {
            // When turning the collider off, the balloon is moved under goPanel5, then deactivated
            // and reactivated.
            goMovieBalloon.transform.parent = goPanel5.transform;
            goMovieBalloon.SetActive(false);
            goMovieBalloon.SetActive(true);
        }

        // boMovieBalloon is the collider cached when the balloon was spawned.
        boMovieBalloon.enabled = OnOff;
    }

    //コイン増加風船を削除
    private void delMovieBalloon()
    {
        Destroy(goMovieBalloon);
        goMovieBalloon = null;
    }

    //広告制御
    public void setNativeAD(bool bOnOff)
    {
        // When hiding the native ad, the pending refresh is cancelled first so it does not bring
        // the ad back.
        if (!bOnOff)
        {
            im.cancalNativeReflesh();
        }
        AdsManager.instance.NendAdNative_View(bOnOff);
    }

    //パラメータイメージをアピアさせる
    public void setParamImage(string imageName, int iUpNum1, int iUpNum2)
    {
        // Returns only when all three inputs are empty or negative; any one usable value shows the
        // image.
        if (imageName == string.Empty && iUpNum1 < 0 && iUpNum2 < 0)
            return;

        // Created under goChara on first use, with its child sprites and tweens cached; later
        // calls just reactivate the existing object.
        if (goParamImage == null)
        {
            goParamImage = MyMethod.setInstantiate("Common/ParamImage");
            MyMethod.setParrent(ref goParamImage, ref goChara, Vector3.one, goParamImage.transform.localPosition, "Under");
            uisParamName = goParamImage.transform.FindChild("ParamName").GetComponent<UISprite>();
            uisUp1 = goParamImage.transform.FindChild("Up1").GetComponent<UISprite>();
            uisUp2 = goParamImage.transform.FindChild("Up2").GetComponent<UISprite>();
            uisPlus = goParamImage.transform.FindChild("Plus").gameObject.GetComponent<UISprite>();
            taParamImage = goParamImage.GetComponent<TweenAlpha>();
            tpParamImage = goParamImage.GetComponent<TweenPosition>();
        }
        else {
            goParamImage.SetActive(true);
        }


        if (imageName != string.Empty)
        {
            uisParamName.spriteName = imageName;
            uisParamName.gameObject.SetActive(true);
        }
        else
        {
            uisParamName.gameObject.SetActive(false);
        }

        // Values of -100 or lower hide Up1; anything above that is shown.
        if (iUpNum1 > -100)
        {
            uisUp1.gameObject.SetActive(true);

            // A negative value is shown as its size plus a sign sprite: -3 gives Up1 "3" and the
            // sign "minus", while 5 gives "5" and "plus".
            if (iUpNum1 < 0)
            {
                uisUp1.spriteName = ((-1) * iUpNum1).ToString();
                uisPlus.spriteName = "minus";
                uisPlus.MakePixelPerfect();
            }
            else
            {
                uisUp1.spriteName = iUpNum1.ToString();
                uisPlus.spriteName = "plus";
                uisPlus.MakePixelPerfect();
            }
        }
        else
        {
            uisUp1.gameObject.SetActive(false);
        }

        if (iUpNum2 > -100)
        {
            // Up2's sprite is named by iUpNum2's decimal text; it is hidden at -100 or below.
            uisUp2.spriteName = iUpNum2.ToString();
            uisUp2.gameObject.SetActive(true);
        }
        else
        {
            uisUp2.gameObject.SetActive(false);
        }

        uisParamName.MakePixelPerfect();
        uisUp1.MakePixelPerfect();
        uisUp2.MakePixelPerfect();

        // Both tweens restart from the beginning, and hiding is scheduled 0.5s after the position
        // tween ends; for example, a 1s tween hides the image 1.5s after this call.
        taParamImage.enabled = true;
        taParamImage.ResetToBeginning();
        tpParamImage.enabled = true;
        tpParamImage.ResetToBeginning();
        Invoke("hideParamImage", tpParamImage.duration + 0.5f);
    }

    //パラメータイメージのX座標を調整
    public void setParamImageXpos(float xPos)
    {
        // Setting both ends to the same x keeps the tween from moving the image sideways.
        // tpParamImage is only set once setParamImage has run.
        tpParamImage.from.x = xPos;
        tpParamImage.to.x = xPos;
    }

    //パラメータイメージを非表示にする
    public void hideParamImage()
    {
        // Resets the Y position and the alpha to 1, so the next showing starts from the base
        // state.
        goParamImage.SetActive(false);
        goParamImage.transform.SetLocalPositionY(0);
        taParamImage.value = 1;
    }

    //パラメータイメージを削除
    public void delParamImage()
    {
        if(goParamImage != null)
        {
            Destroy(goParamImage);
            goParamImage = null;
        }
    }

    //ハートリアクション処理をキャラマネージャーに書くと地味になるのでこっち
    public void tapHut()
    {
        // The tap's screen position is turned into a world point, used both for the effect and as
        // the character's move target.
        Vector3 TapPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // Only one tap effect exists at a time; any pending removal is cancelled before the new
        // effect schedules its own 2s removal.
        if(goTapEffect == null)
        {
            //２重実行防止
            if (IsInvoking("delTapEffect") == true)
                CancelInvoke("delTapEffect");

            goTapEffect = MyMethod.setInstantiate("Common/TapEffect");
            MyMethod.setParrent(ref goTapEffect, ref goPanel3, Vector3.one, new Vector3(0, -140, 0), "Under");
            // Setting the world position after parenting overrides the (0, -140) local offset.
            goTapEffect.transform.position = (TapPos);

            //2秒後に削除
            Invoke("delTapEffect", 2.0f);
        }

        //キャラがいない、またはチュートリアル中なら終了
        if (goChara == null || getTutorialEnd() == false)
            return;

        //ハートのふきだしを消す
        Destroy(goHeartFukidashi);
        // After the character and tutorial checks pass, the heart speech bubble is removed on
        // every tap.
        goHeartFukidashi = null;

        //餌やり中は動かないように
        if (!bGivingFood)
            ccChara.moveToTapPoint(TapPos);
    }

    //タップエフェクト削除
    public void delTapEffect()
    {
        if(goTapEffect != null)
        {
            Destroy(goTapEffect);
            goTapEffect = null;
        }
    }

    //アプリレビューへ送る
    public void callReview()
    {
        // Both review buttons store "1", which makes controlReview refuse to open the dialog
        // again; only this one also opens the review URL.
        UserDataManager.Data.updateUserData("iReviewPopUp", "1");
        controlReview(new string[] { "0" });
        SocialManager.Instance.call_ReviewURL();
    }

    //アプリレビューを拒否
    public void callNoReview()
    {
        UserDataManager.Data.updateUserData("iReviewPopUp", "1");
        controlReview(new string[] { "0" });
    }

    public void controlReview(string[] strParam)
    {
        if (strParam[0] == "1")
        {
            // Blocked while any pop-up uses goMoviePopUp, or once the review flag is 1.
            if (goMoviePopUp != null || UserDataManager.Data.getUserData("iReviewPopUp") == 1)
                return;

            im.onOffTrophy(false);

            goMoviePopUp = MyMethod.setInstantiate("Common/Review");
            MyMethod.setParrent(ref goMoviePopUp, ref goPanel6, Vector3.one, Vector3.zero, "None");

            //オーバーレイON
            controlOverlay(true);
        }
        else
        {
            // The close branch does nothing when no pop-up is open; otherwise it shrinks for 0.1s
            // and destroys it 0.3s later.
            if (goMoviePopUp == null)
                return;

            iTween.ScaleTo(goMoviePopUp, iTween.Hash(
                "x", 0,
                "y", 0,
                "easeType", "linear",
                "isLocal", true,
                "time", 0.1f));

            im.onOffTrophy(true);

            //オーバーレイ制御
            controlOverlay(false);

            Destroy(goMoviePopUp, 0.3f);
            goMoviePopUp = null;
        }
    }

    //デバッグ用三角ボタン押下
    private void openDebugBtns()
    {
        // The panel is deactivated, its tween enabled with openEnd as the finish callback, then
        // reactivated. The button's function name is swapped so the next press closes the panel.
        // The other three debug panels below follow the same pattern.
        goDebugObj.SetActive(false);
        TweenPosition tp = goDebugObj.GetComponent<TweenPosition>();
        tp.enabled = true;

        EventDelegate.Set(tp.onFinished, openEnd);

        goDebugObj.SetActive(true);

        goDebugBtn.GetComponent<BtnMng>().strFuncName = "closeDebugBtns";
    }

    //開き終わった場合
    public void openEnd()
    {
         // Deactivates and then reactivates the panel once the open tween finishes.
         goDebugObj.SetActive(false);
        goDebugObj.SetActive(true);
    }

    //デバッグ用三角ボタン押下
    private void closeDebugBtns()
    {
        // Closing disables the tween and rewinds it so the next open plays from the start, then
        // hides the panel and points the button back to the open method.
        goDebugObj.GetComponent<TweenPosition>().enabled = false;
        goDebugObj.GetComponent<TweenPosition>().ResetToBeginning();
        goDebugObj.SetActive(false);
        goDebugBtn.GetComponent<BtnMng>().strFuncName = "openDebugBtns";
    }

    //デバッグ用三角ボタン押下
    private void openEventDebugBtns()
    {
        goEventDebugObj.SetActive(false);
        TweenPosition tp = goEventDebugObj.GetComponent<TweenPosition>();
        tp.enabled = true;

        EventDelegate.Set(tp.onFinished, openEventEnd);

        goEventDebugObj.SetActive(true);

        goEventDebugBtn.GetComponent<BtnMng>().strFuncName = "closeEventDebugBtns";
    }

    //開き終わった場合
    public void openEventEnd()
    {
        goEventDebugObj.SetActive(false);
        goEventDebugObj.SetActive(true);
    }

    //デバッグ用三角ボタン押下
    private void closeEventDebugBtns()
    {
        goEventDebugObj.GetComponent<TweenPosition>().enabled = false;
        goEventDebugObj.GetComponent<TweenPosition>().ResetToBeginning();
        goEventDebugObj.SetActive(false);
        goEventDebugBtn.GetComponent<BtnMng>().strFuncName = "openEventDebugBtns";
    }

    //デバッグ用三角ボタン押下
    private void openStatusDebugBtns()
    {
        goDebugStatusObj.SetActive(false);
        TweenPosition tp = goDebugStatusObj.GetComponent<TweenPosition>();
        tp.enabled = true;

        EventDelegate.Set(tp.onFinished, openStatusEnd);

        goDebugStatusObj.SetActive(true);

        goDebugStatusBtn.GetComponent<BtnMng>().strFuncName = "closeStatusDebugBtns";
    }

    //開き終わった場合
    public void openStatusEnd()
    {
        goDebugStatusObj.SetActive(false);
        goDebugStatusObj.SetActive(true);
    }

    //デバッグ用三角ボタン押下
    private void closeStatusDebugBtns()
    {
        goDebugStatusObj.GetComponent<TweenPosition>().enabled = false;
        goDebugStatusObj.GetComponent<TweenPosition>().ResetToBeginning();
        goDebugStatusObj.SetActive(false);
        goDebugStatusBtn.GetComponent<BtnMng>().strFuncName = "openStatusDebugBtns";
    }

    //画面切り替え
    public void openChangeBtns()
    {
        goDebugChangeObj.SetActive(false);
        TweenPosition tp = goDebugChangeObj.GetComponent<TweenPosition>();
        tp.enabled = true;

        EventDelegate.Set(tp.onFinished, openChangeEnd);

        goDebugChangeObj.SetActive(true);

        // The stored name matches the spelling of closChangeDebugBtns below.
        goDebugChangeBtn.GetComponent<BtnMng>().strFuncName = "closChangeDebugBtns";
    }

    //開き終わった場合
    private void openChangeEnd()
    {
        goDebugChangeObj.SetActive(false);
        goDebugChangeObj.SetActive(true);
    }

    //画面切り替え
    private void closChangeDebugBtns()
    {
        goDebugChangeObj.GetComponent<TweenPosition>().enabled = false;
        goDebugChangeObj.GetComponent<TweenPosition>().ResetToBeginning();
        goDebugChangeObj.SetActive(false);
        goDebugChangeBtn.GetComponent<BtnMng>().strFuncName = "openChangeBtns";
    }

    //アプリ復帰時
    void OnApplicationPause(bool bStatus)
    {
        // Only the resume call, with bStatus false, does anything; going into pause is ignored.
        if (!bStatus)
        {
            SyncExecMng.instance.haveID();

            // Game-state checks on resume run only in the main scene, after the tutorial, once the
            // title has been shown.
            if (getTutorialEnd() == true && bMainGameScene == true && GameMainPropertyManager.bTitleShow == true)
            {
                //ウンチ時間のチェック
                if (im != null)
                {
                    // Checks the waste timer and adds any due waste, then applies the mood,
                    // fullness and stress checks for the time spent away.
                    im.chkShitTime(false);
                    im.addShit();
                }

                CharaDataManager.Data.chkMoodDecrease();
                CharaDataManager.Data.chkManpukuDecrease();   //お腹ペコペコ
                CharaDataManager.Data.chkStress();   //ストレス

                // The reload dummy is skipped while the shop is open.
                if (goShopMain == null)
                {
                    //2秒後ロードして初期化完了を待つ
                    callGoBackDummy();
                }

                StartCoroutine("judgeEvolutuionAndLoginBonus");
            }
        }
    }

    /// <summary>
    /// Runs the evolution judgement only if no death or evolution is already flagged, and waits for
    /// it to finish. Its outcome can then set the flags that block the login bonus below.
    /// </summary>
    private IEnumerator judgeEvolutuionAndLoginBonus()
    {
        //今回死んでいない
        if (em.getStressDead() == false && em.getTimeDead() == false && em.getEvol() == false && em.getDie() == false)
        {
            // setDeadPlay(true) is called before the judgement coroutine starts.
            em.setDeadPlay(true);
            yield return StartCoroutine(em.judgeEvolutuion());
        }

        //進化チェック終わってから
        if(
            em.getEvol() == false &&
            em.getDie() == false &&
            getTutorialEnd() == true && 
            em.getStressDead() == false &&
            em.getTimeDead() == false &&
                     bMainGameScene == true && 
            bGivingFood == false && 
            goLadyMain == null &&
            goFoodConfirm == null && 
            goLayout == null && 
            goPopUpAD == null &&
            goEvoPopUp == null &&
            goSetting == null)
        {
            // The login bonus appears only when nothing is pending and no blocking dialog is open;
            // every listed dialog must be null.
            showLoginBonusScratch();
        }
    }

    //範囲タップのMOB加算処理（待ちを導入するため）
    public IEnumerator waitForAddTapMob(GameObject goAddMobNo, string iAddNum)
    {
        // An empty string shows nothing.
        if (iAddNum.Length == 0)
            yield break;

        yield return new WaitForSeconds(0.1f);

        goAddMobNo.GetComponent<UILabel>().text = iAddNum;

        goAddMobNo.SetActive(true);
        // After a 0.1s delay, the label rises 20 units over 1s and is hidden at 1.1s.
        iTween.MoveTo(goAddMobNo, iTween.Hash(
                    "y", goAddMobNo.transform.localPosition.y + 20f,
                    "easeType", "linear",
                    "isLocal", true,
                    "time", 1f));

        yield return new WaitForSeconds(1.1f);
        goAddMobNo.SetActive(false);
    }

    //ニュースからの飛び先
    public void goWebPage(string[] strArrArg)
    {
        // The first element is opened as a URL.
        Application.OpenURL(strArrArg[0]);
    }

    //一発処理後ロード
    public void callGoBackDummy(float fDesTime = 2f)
    {
        // Spawns a GoBackDummy under goPanel6 and destroys it after fDesTime, 2s by default.
        if (goGoBackDummy == null)
        {
            goGoBackDummy = MyMethod.setInstantiate("GoBackDummy");
            MyMethod.setParrent(ref goGoBackDummy, ref goPanel6, Vector3.one, new Vector3(0, 0, 0), "Under");

            Destroy(goGoBackDummy, fDesTime);
            goGoBackDummy = null;
        }
    }

    //ダミー削除
    public void delGoBackDummy(float fDesTime = 0.5f)
    {
        // Destroys the dummy after fDesTime, 0.5s by default.
        Destroy(goGoBackDummy, fDesTime);
        goGoBackDummy = null;
    }

    //リワード広告
    public void setAdRec()
    {
        // The ad pop-up opens only when none is open, the time manager is not showing an ad, and
        // the title has been shown.
        if(goPopUpAD == null && TimeManager.instance.bShowAd == false && GameMainPropertyManager.bTitleShow == true)
        {
            //多重呼び出しを制御
            if(im.goInterior[0] == null || goLayout != null || goDataInheritingMain != null || goConnecting != null || getGivingFood())
                return;

            if(goChara != null)
            {
                //キャラクターが動いてなければ処理しない
                if (ccChara.isParaChk == false || ccChara.bSpecialMove == true)
                    return;

                goFooterFrame.SetActive(false);
                delFotterChara();
            }

            //キラキラを消す
            goKira = GameObject.Find("ParticleKira");
            if(goKira != null)
            {
                goKira.SetActive(false);
            }

            //実績トロフィーを消す
            im.onOffTrophy(false);

            //カルチベートを消す
            cultivateSceneOnOff(false);

            //バナー禁止
            AdsManager.instance.ctrlShowBanner((int)gadBanner.bottom, false);

            //広告表示可能時は中央バナーを表示
            if (AdsManager.instance.AdsViewFlg == true)
            {
                // The bottom banner is always turned off; the middle banner is shown only when ads
                // are allowed.
                AdsManager.instance.ctrlShowBanner((int)gadBanner.middle, true);
            }

            goPopUpAD = MyMethod.setInstantiate("Common/AdRectan");
            MyMethod.setParrent(ref goPopUpAD, ref goPanel6, Vector3.one, new Vector3(0, 0, 0), "Under");

            // Pending native-ad refreshes are cancelled while the ad pop-up is open.
            im.cancalNativeReflesh();
        }
    }

    //画面全体広告の終了処理
    public void closeAd()
    {
        // Undoes setAdRec in the reverse areas: pop-up, footer, trophy, cultivate view, sparkle
        // and banners.
        Destroy(goPopUpAD);
        goPopUpAD = null;

        if(goChara != null)
        {
            goFooterFrame.SetActive(true);
            callFooterChara();
        }

        //実績トロフィー復活
        im.onOffTrophy(true);

        cultivateSceneOnOff(true);

        //キラキラ復活
        if (goKira != null)
        {
            goKira.SetActive(true);
            // goKira is cleared after it is reactivated, so it is restored only once.
            goKira = null;
        }

        //広告表示可能時は下部バナーを表示
        if (AdsManager.instance.AdsViewFlg == true)
        {
            // The bottom banner returns only when ads are allowed; the middle banner is hidden in
            // every case.
            AdsManager.instance.ctrlShowBanner((int)gadBanner.bottom, true);
        }

        AdsManager.instance.ctrlShowBanner((int)gadBanner.middle, false);
    }

    //特定のキャラのプッシュ予約を削除①
    public void cancelCharaLocalPush(int iCharaNo)
    {
        // IDs are a fixed prefix plus the character number: for 3, "evol3", "ManpukuZero3" and
        // "Stress3" are cancelled.
        pm.cancelLocalPush("evol" + iCharaNo.ToString());
        pm.cancelLocalPush("ManpukuZero" + iCharaNo.ToString());
        pm.cancelLocalPush("Stress" + iCharaNo.ToString());
    }

    //全解放用
    void OnDestroy()
    {
        // Destroys the objects this manager created and clears each field, then calls destroyMask.
        Destroy(goGoBackDummy);
        goGoBackDummy = null;

        Destroy(goWarning);
        goWarning = null;

        Destroy(goChara);
        goChara = null;

        Destroy(goFotterChara);
        goFotterChara = null;

        Destroy(goFotterMenu);
        goFotterMenu = null;

        destroyMask();
    }

    /// <summary>
    /// Shows the scratch card only when chkLoginDate passes after the tutorial.
    /// </summary>
    public void showLoginBonusScratch()
    {
        //ログインボーナスチェック
        if (UserDataManager.Data.chkLoginDate() && getTutorialEnd())
        {
            //生成済みフラグ切り替わるまで二重生成を防ぐため回避
            if (goLoginBonusScratch != null)
                return;

            // An open settings screen is closed so it does not sit under the scratch card.
            if (goSetting != null)
            {
                Destroy(goSetting);
                goSetting = null;
            }

            // bExecScratch is reset and the bonus rates are set before the card is built; native
            // ads are hidden and their refresh cancelled.
            bExecScratch = false;

            setLoginBonusRate();
            setNativeAD(false);
            im.cancalNativeReflesh();

            goLoginBonusScratch = MyMethod.setInstantiate("Common/LoginBonusScratch");
            MyMethod.setParrent(ref goLoginBonusScratch, ref goPanel6, Vector3.one, Vector3.zero, "Under");

            // One scratch slot for each entry in loginBonusImgList.
            iBonusNum = loginBonusImgList.Count;
            goScratch = new GameObject[iBonusNum];
            LineName = string.Empty;

            for (int i = 0; i < iBonusNum; i++)
            {
                // Indices 0 to 2 are looked up under Line1, the rest under Line2.
                if (i <= 2)
                {
                    LineName = "Line1";
                }
                else {
                    LineName = "Line2";
                }

                // Child names are 1-based: i = 0 finds "Scratches/Line1/Scratch1" and i = 3 finds
                // "Scratches/Line2/Scratch4".
                goScratch[i] = goLoginBonusScratch.transform.FindChild("Scratches/" + LineName + "/Scratch" + (i + 1).ToString()).gameObject;
                // Each slot's button gets its 0-based index as text.
                goScratch[i].GetComponent<BtnMng>().strArrArg[0] = i.ToString();
            }
        }
    }
}
