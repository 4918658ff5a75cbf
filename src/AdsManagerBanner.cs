/*
 * Prepares up to three banner networks, Nend, Zucks and Adfurikun, from the settings in
 * C_AdsDataBanner and shows one of them at a time. AdsManager calls AwakeBanner on the
 * instantiated prefab. AwakeBanner configures each network whose object and IDs are present, marks
 * it as prepared and, when its rate is positive, as in use. setDispersion then picks a network by
 * weighted random choice, switches to it through setShowExec and setShow, and schedules itself
 * again after fSwitchTime; setHide cancels that cycle and hides every network. Margin scaling
 * reads AdsManager.instance, so AdsManager must have run Awake, including setDeviceInfo, before
 * AwakeBanner.
 */
using UnityEngine;
using NendUnityPlugin.AD;
using NendUnityPlugin.Common;
using ZucksAd;

public class AdsManagerBanner : MonoBehaviour {

	public AdsDataClass.AdsDataBanner C_AdsDataBanner = new AdsDataClass.AdsDataBanner();
	private GameObject goTmp;
	/// <summary>
	/// Makes the first rotation pick Nend when Nend is in use. Nothing in this class clears it, so
	/// this happens once per component.
	/// </summary>
	private bool bFirstDisp;

	void Awake()
	{
		// Passing the component keeps its whole GameObject across scene loads.
		DontDestroyOnLoad (this);
	}

	public void AwakeBanner(){
		//AdnetworkごとにAndroidかiOSがコンパイルエラーを起こすことがあるみたいなので、
		//全てのBannerAdnetworkに対してAndroid用の値で初期化している。

		C_AdsDataBanner.NendApiKey = C_AdsDataBanner.NendApiKey_Android;
		C_AdsDataBanner.NendSpotId = C_AdsDataBanner.NendSpotId_Android;
		C_AdsDataBanner.ZucksMediaID = C_AdsDataBanner.ZucksMediaID_Android;
		C_AdsDataBanner.AdfuriAppID = C_AdsDataBanner.AdfuriAppID_Android;

		// Nend needs its object, a non-empty API key and a nonzero spot ID. Otherwise it is marked
		// unprepared, unused and given rate 0, which also removes it from the rotation totals.
		if(C_AdsDataBanner.goNend != null && C_AdsDataBanner.NendApiKey != null && C_AdsDataBanner.NendApiKey != string.Empty && C_AdsDataBanner.NendSpotId != 0){
			NendPrepara();
		}else{
			C_AdsDataBanner.bPreparaNend = false;
			C_AdsDataBanner.iRateNend = 0;
			C_AdsDataBanner.bUseNend = false;
		}
		// Zucks needs its object and a non-empty media ID; otherwise it is disabled the same way.
		if(C_AdsDataBanner.goZucks != null && C_AdsDataBanner.ZucksMediaID != null && C_AdsDataBanner.ZucksMediaID != string.Empty){
			ZucksPrepara();
		}else{
			C_AdsDataBanner.bPreparaZucks = false;
			C_AdsDataBanner.iRateZucks = 0;
			C_AdsDataBanner.bUseZucks = false;
		}

		// Adfuri needs its object; without it the network gets rate 0 and bUse false.
		if(C_AdsDataBanner.goAdfuri != null){
			// The Android and iOS IDs are handed to AdfuriPrepara separately, so only the object
			// is checked here.
			AdfuriPrepara();
		}else{
			C_AdsDataBanner.bPreparaAdfuri = false;
			C_AdsDataBanner.iRateAdfuri = 0;
			C_AdsDataBanner.bUseAdfuri = false;
		}

	}

	//Nend関連
	private void NendPrepara(){
		// A missing NendAdBanner component disables Nend exactly as missing IDs do.
		C_AdsDataBanner.gcNend = C_AdsDataBanner.goNend.GetComponent<NendAdBanner>();
		if(C_AdsDataBanner.gcNend == null){
			C_AdsDataBanner.bPreparaNend = false;
			C_AdsDataBanner.iRateNend = 0;
			C_AdsDataBanner.bUseNend = false;
			return;
		}

		//Nend用Android,IOS共にデータをセット(内部的にOSのチェックを行い、Prefが優先される)
		C_AdsDataBanner.gcNend.account.android.apiKey = C_AdsDataBanner.NendApiKey_Android;
		C_AdsDataBanner.gcNend.account.android.spotID = C_AdsDataBanner.NendSpotId_Android;
		C_AdsDataBanner.gcNend.account.iOS.apiKey = C_AdsDataBanner.NendApiKey_iOS;
		C_AdsDataBanner.gcNend.account.iOS.spotID = C_AdsDataBanner.NendSpotId_iOS;

		// Size adjustment on any banner sets the shared bBannerFit flag on AdsManager, and nothing
		// here sets it back to false.
		C_AdsDataBanner.gcNend.adjustSize = C_AdsDataBanner.bAdjust;
		if(C_AdsDataBanner.gcNend.adjustSize){
			AdsManager.instance.bBannerFit = true;
		}
		// Rectangle maps to 300x250, BannerW to 320x100, and any other type to 320x50.
		if(C_AdsDataBanner.E_BannerType == AdsDataClass.enumBannerType.Rectangle){
			C_AdsDataBanner.gcNend.size = NendAdBanner.BannerSize.Size300x250;
		}else if(C_AdsDataBanner.E_BannerType == AdsDataClass.enumBannerType.BannerW){
			C_AdsDataBanner.gcNend.size = NendAdBanner.BannerSize.Size320x100;
		}else{
			C_AdsDataBanner.gcNend.size = NendAdBanner.BannerSize.Size320x50;
		}

		//自動ロードを無効にし、Show()をしたタイミングでロードを
		//行うようにしている。
		//無効にしない場合は、ロード直後にShow()を実行したくても
		//読み込神が終わっていない事があるため、画像が表示されない場合がある。
		C_AdsDataBanner.gcNend.automaticDisplay = false;

		//Gravity.LEFT | Gravity.BOTTOM: 画面左下
		//Gravity.RIGHT | Gravity.TOP: 画面右上 等
		C_AdsDataBanner.gcNend.gravity = new Gravity[2];
		// The vertical edge comes from E_AdsPosH; the second entry always centres the banner
		// horizontally.
		if(C_AdsDataBanner.E_AdsPosH == AdsDataClass.enumAdsPosH.BOTTOM){
			C_AdsDataBanner.gcNend.gravity[0] = Gravity.BOTTOM;
		}else{
			C_AdsDataBanner.gcNend.gravity[0] = Gravity.TOP;
		}

		C_AdsDataBanner.gcNend.gravity[1] = Gravity.CENTER_HORIZONTAL;

		//広告の計算はDIP単位だけれど、広告史郎を180DIPしか指定しないとデバイスに表示されるサイズは180/デバイスのDensity
		//例）iPhone(density:164)なら、実際に表示されるサイズ( 180 / 164 )
		//広告をピクセル単位ではなくDIP単位で調整したいのだけど、やり方がイマイチわからないので、
		//一旦ピクセル単位で計算を行っているが、広告サイズがデバイスごとに微妙に違うので、
		//計算をしなおさないといけないところを自分で調整する。
		float fDispSizeAdjusterBottom = C_AdsDataBanner.iMarginBottom;
		float fDispSizeAdjusterTop = C_AdsDataBanner.iMarginTop;
		float fDispSizeAdjusterPinch = 0;
		float fDispSizeAdjusterMath = 0;
		if(AdsManager.instance.C_AdsDeviceInfo.fRatioCalc != 1){
			if(0 < fDispSizeAdjusterBottom){
				fDispSizeAdjusterPinch = C_AdsDataBanner.iPinchNum * 50;
				// Only the part of the margin above iPinchNum * 50 is scaled: margin 100,
				// iPinchNum 1 and ratio 1.125 give 100 + (50 * 1.125 - 50) = 106.25.
				fDispSizeAdjusterMath = fDispSizeAdjusterBottom - fDispSizeAdjusterPinch;
				fDispSizeAdjusterBottom += ((fDispSizeAdjusterMath * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc) - fDispSizeAdjusterMath);
			}
			
			if(0 < fDispSizeAdjusterTop){
				fDispSizeAdjusterPinch = C_AdsDataBanner.iPinchNum * 50;
				fDispSizeAdjusterMath = fDispSizeAdjusterTop - fDispSizeAdjusterPinch;
				fDispSizeAdjusterTop += ((fDispSizeAdjusterMath * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc) - fDispSizeAdjusterMath);
			}
		}

		//広告位置を調整する（画面端設置時でも、端に設置されない時がある）ので、ちょっとずらす。
		if(0 < fDispSizeAdjusterBottom && C_AdsDataBanner.E_AdsPosH == AdsDataClass.enumAdsPosH.BOTTOM){
			// Only the margin on the chosen edge is applied; the opposite edge, left and right are
			// set to zero.
			C_AdsDataBanner.gcNend.margin.bottom = fDispSizeAdjusterBottom;
		}else{
			C_AdsDataBanner.gcNend.margin.bottom = 0;
		}
		if(0 < fDispSizeAdjusterTop && C_AdsDataBanner.E_AdsPosH == AdsDataClass.enumAdsPosH.TOP){
			C_AdsDataBanner.gcNend.margin.top = fDispSizeAdjusterTop;
		}else{
			C_AdsDataBanner.gcNend.margin.top = 0;
		}
		C_AdsDataBanner.gcNend.margin.left = 0;
		C_AdsDataBanner.gcNend.margin.right = 0;

		//２重に広告がオブジェクト化される対策で、プレハブ作成用のオブジェクトから、再度広告取得用のオブジェクトをインスタンス化４。
		goTmp = Instantiate(C_AdsDataBanner.goNend) as GameObject;
		// The configured object is cloned, and the clone replaces goNend and gcNend, so every
		// later Show and Hide reaches the clone rather than the original.
		C_AdsDataBanner.gcNend = goTmp.GetComponent<NendAdBanner>();
		C_AdsDataBanner.goNend = goTmp;
		goTmp = null;
		// Prepared does not mean in use: with iRateNend 0, Nend stays out of the weighted pick,
		// but setShow can still show it, for example when Adfuri is asked for a Rectangle.
		C_AdsDataBanner.bPreparaNend = true;
		if(0 < C_AdsDataBanner.iRateNend){
			C_AdsDataBanner.bUseNend = true;
		}
	}//void NendPrepara()

	//Zucks
	private void ZucksPrepara(){
		// A missing Zucks component disables the network exactly as missing IDs do.
		C_AdsDataBanner.gcZucks = C_AdsDataBanner.goZucks.GetComponent<ZucksAdStartShowRelativeBanner>();
		if(C_AdsDataBanner.gcZucks == null){
			C_AdsDataBanner.bPreparaZucks = false;
			C_AdsDataBanner.iRateZucks = 0;
			C_AdsDataBanner.bUseZucks = false;
			return;
		}

		C_AdsDataBanner.gcZucks.MediaId = C_AdsDataBanner.ZucksMediaID;
		// Zucks sizes are 320 wide and 250, 100 or 50 high for Rectangle, BannerW and any other
		// type.
		if(C_AdsDataBanner.E_BannerType == AdsDataClass.enumBannerType.Rectangle){
			C_AdsDataBanner.gcZucks.Width = 320;
			C_AdsDataBanner.gcZucks.Height = 250;
		}else if(C_AdsDataBanner.E_BannerType == AdsDataClass.enumBannerType.BannerW){
			C_AdsDataBanner.gcZucks.Width = 320;
			C_AdsDataBanner.gcZucks.Height = 100;
		}else{
			C_AdsDataBanner.gcZucks.Width = 320;
			C_AdsDataBanner.gcZucks.Height = 50;
		}
		
		//Gravity.LEFT | Gravity.BOTTOM: 画面左下
		//Gravity.RIGHT | Gravity.TOP: 画面右上 等
		C_AdsDataBanner.gcZucks.Position = new BannerPosition[2];
		if(C_AdsDataBanner.E_AdsPosH == AdsDataClass.enumAdsPosH.BOTTOM){
			C_AdsDataBanner.gcZucks.Position[0] = BannerPosition.BOTTOM;
		}else{
			C_AdsDataBanner.gcZucks.Position[0] = BannerPosition.TOP;
		}
		C_AdsDataBanner.gcZucks.Position[1] = BannerPosition.CENTER_HORIZONTAL;

		//広告の計算はDIP単位だけれど、広告史郎を180DIPしか指定しないとデバイスに表示されるサイズは180/デバイスのDensity
		//例）iPhone(density:164)なら、実際に表示されるサイズ( 180 / 164 )
		//広告をピクセル単位ではなくDIP単位で調整したいのだけど、やり方がイマイチわからないので、
		//一旦ピクセル単位で計算を行っているが、広告サイズがデバイスごとに微妙に違うので、
		//計算をしなおさないといけないところを自分で調整する。
		float fDispSizeAdjusterBottom = C_AdsDataBanner.iMarginBottom;
		float fDispSizeAdjusterTop = C_AdsDataBanner.iMarginTop;
		float fDispSizeAdjusterPinch = 0;
		float fDispSizeAdjusterMath = 0;
		// The same margin scaling as for Nend, with the same worked numbers.
		if(AdsManager.instance.C_AdsDeviceInfo.fRatioCalc != 1){
			if(0 < fDispSizeAdjusterBottom){
				fDispSizeAdjusterPinch = C_AdsDataBanner.iPinchNum * 50;
				fDispSizeAdjusterMath = fDispSizeAdjusterBottom - fDispSizeAdjusterPinch;
				fDispSizeAdjusterBottom += ((fDispSizeAdjusterMath * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc) - fDispSizeAdjusterMath);
			}
			
			if(0 < fDispSizeAdjusterTop){
				fDispSizeAdjusterPinch = C_AdsDataBanner.iPinchNum * 50;
				fDispSizeAdjusterMath = fDispSizeAdjusterTop - fDispSizeAdjusterPinch;
				fDispSizeAdjusterTop += ((fDispSizeAdjusterMath * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc) - fDispSizeAdjusterMath);
			}
		}

		//広告位置を調整する（画面端設置時でも、端に設置されない時がある）ので、ちょっとずらす。
		if(0 < fDispSizeAdjusterBottom && C_AdsDataBanner.E_AdsPosH == AdsDataClass.enumAdsPosH.BOTTOM){
			C_AdsDataBanner.gcZucks.margin.bottom = fDispSizeAdjusterBottom;
		}else{
			C_AdsDataBanner.gcZucks.margin.bottom = 0;
		}
		if(0 < fDispSizeAdjusterTop && C_AdsDataBanner.E_AdsPosH == AdsDataClass.enumAdsPosH.TOP){
			C_AdsDataBanner.gcZucks.margin.top = fDispSizeAdjusterTop;
		}else{
			C_AdsDataBanner.gcZucks.margin.top = 0;
		}
		C_AdsDataBanner.gcZucks.margin.left = 0;
		C_AdsDataBanner.gcZucks.margin.right = 0;

		//２重に広告がオブジェクト化される対策で、プレハブ作成用のオブジェクトから、再度広告取得用のオブジェクトをインスタンス化４。
		goTmp = Instantiate(C_AdsDataBanner.goZucks) as GameObject;
		// As with Nend, all later calls go to this clone.
		C_AdsDataBanner.gcZucks = goTmp.GetComponent<ZucksAdStartShowRelativeBanner>();
		C_AdsDataBanner.goZucks = goTmp;
		goTmp = null;
		C_AdsDataBanner.bPreparaZucks = true;
		if(0 < C_AdsDataBanner.iRateZucks){
			C_AdsDataBanner.bUseZucks = true;
		}

	}//void ZucksPrepara()

	//Adfuri
	private void AdfuriPrepara(){
		C_AdsDataBanner.auAdfuri = C_AdsDataBanner.goAdfuri.GetComponent<AdfurikunUtility>();
		if(C_AdsDataBanner.auAdfuri == null){
			C_AdsDataBanner.bPreparaAdfuri = false;
			C_AdsDataBanner.iRateAdfuri = 0;
			C_AdsDataBanner.bUseAdfuri = false;
			return;
		}
        
        // Unlike the other two networks, Adfuri is configured on goAdfuri itself without cloning,
        // and it receives both platform IDs at once.
        C_AdsDataBanner.auAdfuri.setBannerID(C_AdsDataBanner.AdfuriAppID_Android, C_AdsDataBanner.AdfuriAppID_iOS);
        C_AdsDataBanner.auAdfuri.StartAdfuri("banner");
		C_AdsDataBanner.bPreparaAdfuri = true;
		if(0 < C_AdsDataBanner.iRateAdfuri){
			C_AdsDataBanner.bUseAdfuri = true;
		}



	}//void AdfuriPrepara()


	//広告表示のメソッドランダム化と、競合回避処理
	public void setDispersion(){
		//一旦バナーの処理をキャンセル
		CancelInvoke("setDispersion");

		// Cancelling any pending call first keeps a single rotation timer even when AdsManager
		// calls this while one is already scheduled.
		int randam;
		// Remaining quota is the total of the rates minus the displays so far: rates Nend 3,
		// Adfuri 2 and Zucks 1, with Nend shown once, give 6 - 1 = 5.
		int iRateAll = C_AdsDataBanner.iRateNend + C_AdsDataBanner.iRateZucks + C_AdsDataBanner.iRateAdfuri;
		int iDispSum = C_AdsDataBanner.iDispNumNend + C_AdsDataBanner.iDispNumZucks + C_AdsDataBanner.iDispNumAdfuri;
		iRateAll -= iDispSum;
		
		// Once every quota is used up, the counts restart from zero and the full total applies
		// again.
		if(iRateAll <= 0){	//余り広告回数0の時のみ広告回数を０にしてリスタート。
			C_AdsDataBanner.iDispNumNend = 0;
			C_AdsDataBanner.iDispNumZucks = 0;
			C_AdsDataBanner.iDispNumAdfuri = 0;
			iRateAll = C_AdsDataBanner.iRateNend + C_AdsDataBanner.iRateZucks + C_AdsDataBanner.iRateAdfuri;
			
		}
		
		// The previous pick is kept so that setShowExec can tell whether the network changed.
		C_AdsDataBanner.strPrevAdn = C_AdsDataBanner.strNowAdn;
		// The first rotation shows Nend without drawing a number.
		if(!bFirstDisp && C_AdsDataBanner.bUseNend){
			bFirstDisp = true;
			C_AdsDataBanner.strNowAdn = "Nend";
			C_AdsDataBanner.iDispNumNend++;
		}else{
			// Random.Range with int arguments excludes the upper bound, so randam falls in
			// 1..iRateAll.
			randam = Random.Range(1, iRateAll + 1);
			// The range is split by remaining quotas in the order Nend, Adfuri, Zucks: with 2, 2
			// and 1 left, values 1-2 pick Nend, 3-4 pick Adfuri and 5 picks Zucks.
			if(randam <= C_AdsDataBanner.iRateNend - C_AdsDataBanner.iDispNumNend && C_AdsDataBanner.bUseNend){
				C_AdsDataBanner.strNowAdn = "Nend";
				C_AdsDataBanner.iDispNumNend++;
			}else if(randam <= C_AdsDataBanner.iRateNend + C_AdsDataBanner.iRateAdfuri - (C_AdsDataBanner.iDispNumNend + C_AdsDataBanner.iDispNumAdfuri) && C_AdsDataBanner.bUseAdfuri){
				C_AdsDataBanner.strNowAdn = "Adfuri";
				C_AdsDataBanner.iDispNumAdfuri++;
			}else if(randam <= iRateAll && C_AdsDataBanner.bUseZucks){
				C_AdsDataBanner.strNowAdn = "Zucks";
				C_AdsDataBanner.iDispNumZucks++;
			}else{
				// Reached when the drawn value falls in the band of a network that is not in use.
				// The first network in use is shown instead, and all counts restart.
				if(C_AdsDataBanner.bUseNend){
					C_AdsDataBanner.strNowAdn = "Nend";
				}else if(C_AdsDataBanner.bUseAdfuri){
					C_AdsDataBanner.strNowAdn = "Adfuri";
				}else if(C_AdsDataBanner.bUseZucks){
					C_AdsDataBanner.strNowAdn = "Zucks";
				}
				//処理をリセット
				C_AdsDataBanner.iDispNumNend = 0;
				C_AdsDataBanner.iDispNumZucks = 0;
				C_AdsDataBanner.iDispNumAdfuri = 0;
			}
		}


		//現在広告指定してる物と同じで、バナーがまだ表示中ならそのまま処理を続行し、
		//表示されてないか、表示してる広告が指定した物と違うなら、一旦表示中の広告を消してから＆画面に出てる広告以外を飛ばしてメソッドを行う。
		setShowExec();

		//いい塩梅の指定した秒数後に再帰処理。
		Invoke("setDispersion", C_AdsDataBanner.fSwitchTime);

	}

	//広告の制御
	private void setShowExec(){
		// Picking the same network again calls nothing, so a banner already on screen is left as
		// it is.
		if(C_AdsDataBanner.strNowAdn != C_AdsDataBanner.strPrevAdn){
			if(C_AdsDataBanner.strPrevAdn != null){
				// This hide pass covers only networks in use, while setHide covers every prepared
				// one.
				if(C_AdsDataBanner.bUseNend){
					setShow("Nend", false);
				}
				if(C_AdsDataBanner.bUseZucks){
					setShow("Zucks", false);
				}
				if(C_AdsDataBanner.bUseAdfuri){
					setShow("Adfuri", false);
				}
			}
			setShow(C_AdsDataBanner.strNowAdn, true);
		}
	}

	//広告の表示非表示
	public void setShow(string strAdn, bool bShow){

		// A null or unknown name reaches the default case.
		switch(strAdn){
		case "Nend":
			if(C_AdsDataBanner.bPreparaNend){
				if(bShow){
					C_AdsDataBanner.gcNend.Show();
				}else{
					C_AdsDataBanner.gcNend.Hide();
				}
			}//if(C_AdsDataBanner.bPreparaNend)
			break;
			case "Zucks":
				if(C_AdsDataBanner.bPreparaZucks){
					if(bShow){
						C_AdsDataBanner.gcZucks.ShowRelative();
					}else{
						C_AdsDataBanner.gcZucks.Hide();
					}
				}//if(C_AdsDataBanner.bPreparaZucks)
				break;

				case "Adfuri":
					if(C_AdsDataBanner.bPreparaAdfuri){
						//AdfuriでRectangleだと、不正なIDを飛ばしてダメなので、クアトロ動画用にNendを使用で处置。
						if(C_AdsDataBanner.E_BannerType == AdsDataClass.enumBannerType.Rectangle){
							// A Rectangle request for Adfuri goes to Nend, which then needs only
							// bPreparaNend, not bUseNend.
							setShow("Nend", bShow);
						}else{
							if(bShow){
								C_AdsDataBanner.auAdfuri.showBannerAd();
							}else{
								C_AdsDataBanner.auAdfuri.hideBannerAd();
							}
						}
					}//if(C_AdsDataBanner.bPreparaAdfuri)
					break;

					// Showing falls back to the first prepared network in the order Nend, Zucks,
					// Adfuri; hiding hides all of them through setHide.
					default:
						//"Nend", "Zucks", "Adfuri"以外の文字が入った時。
						if(!bShow){
							setHide();
						}else{
							if(C_AdsDataBanner.bPreparaNend){
								C_AdsDataBanner.gcNend.Show();
							}else if(C_AdsDataBanner.bPreparaZucks){
								C_AdsDataBanner.gcZucks.ShowRelative();
							}else if(C_AdsDataBanner.bPreparaAdfuri){
								C_AdsDataBanner.auAdfuri.showBannerAd();
							}
						}
						break;


		}//switch(strAdn)

	}

	//表示を停止
	public void setHide(){
		//一旦バナーの処理をキャンセル
		CancelInvoke("setDispersion");
		
		//全部の広告を隠す。
		if(C_AdsDataBanner.bPreparaNend){
			setShow("Nend", false);
		}
		if(C_AdsDataBanner.bPreparaZucks){
			setShow("Zucks", false);
		}
		if(C_AdsDataBanner.bPreparaAdfuri){
			setShow("Adfuri", false);
		}

		//広告の種類を初期化。
		C_AdsDataBanner.strNowAdn = null;
        // With both names cleared, the next setDispersion shows its pick without a hide pass
        // first.
        C_AdsDataBanner.strPrevAdn = null;
    }

}//class AdsManagerBanner.
