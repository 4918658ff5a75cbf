/*
 * Plays the game past its tutorial and checks the ads against the settings file: banner and
 * interstitial rotation by rate and frequency, the ad list in the settings panel, coins for a
 * watched movie, and the full-screen ad after idle time. Each test starts with
 * GameRun.StartPastTutorial, drives the game with taps and stepped game time, checks AdsManager
 * state or the counts the ad plugins record, and ends with GameRun.NoErrors.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class AdsTests {
	[Fact]
	public void TheSettingsFileSetsTheBannersAndTheyRotateByTheirRates() {
		GameRun.StartPastTutorial();
		Assert.Equal(1, PlayerPrefs.GetInt("AdsVer_AndroidPub"));
		Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "AdsSetting_Android.json")));
		AdsDataClass.AdsDataBanner bottom = AdsManager.instance.CArr_AdsBanner[0].gcAdsBanner.C_AdsDataBanner;
		// The bottom banner's rates come from the downloaded settings file and add up to 4, which
		// is the total the step below waits for.
		Assert.Equal((2, 1, 1), (bottom.iRateNend, bottom.iRateZucks, bottom.iRateAdfuri));
		Assert.Equal(2, AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iFrequency);
		// Within a round of as many showings as the rates add up to, each network is shown as often as its rate.
		Assert.True(GameRun.StepUntil(() => bottom.iDispNumNend + bottom.iDispNumZucks + bottom.iDispNumAdfuri == 4));
		// After exactly 4 showings the counts equal the rates, so no network was shown out of
		// turn.
		Assert.Equal((2, 1, 1), (bottom.iDispNumNend, bottom.iDispNumZucks, bottom.iDispNumAdfuri));
		// Only the network named in strNowAdn has its banner up; the other two report hidden.
		Assert.Equal(bottom.strNowAdn == "Nend", bottom.gcNend.shown);
		Assert.Equal(bottom.strNowAdn == "Zucks", bottom.gcZucks.shown);
		Assert.Equal(bottom.strNowAdn == "Adfuri", bottom.auAdfuri.bannerShown);
		// The middle banner, index 1, stays unset while the bottom one rotates.
		Assert.Null(AdsManager.instance.CArr_AdsBanner[1].gcAdsBanner.C_AdsDataBanner.strNowAdn);
		GameRun.NoErrors();
	}

	[Fact]
	public void InterstitialsComeEveryOtherCallAndRotateByTheirRates() {
		GameRun.StartPastTutorial();
		AdsDataClass.AdsDataInters inters = AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters;
		// These two lists are static and keep showings from earlier runs, so the checks below
		// compare against these starting counts.
		int nend = NendUnityPlugin.AD.NendAdInterstitial.Instance.shownSpotIds.Count, im = IMobileSdkAdsUnityPlugin.shownSpotIds.Count;
		// The game's interstitial button (debugIns), eight times: the settings' frequency 2 gives one of each network.
		for (int i = 0; i < 8; i++) {
			GameRun.Tap("debugIns");
			GameRun.Steps(1.5f);
		}
		Assert.Equal(nend + 1, NendUnityPlugin.AD.NendAdInterstitial.Instance.shownSpotIds.Count);
		Assert.Equal(im + 1, IMobileSdkAdsUnityPlugin.shownSpotIds.Count);
		// The Zucks and Adfuri records belong to this run's interstitial object, so they are
		// checked as plain counts of 1.
		Assert.Single(inters.gcZucks.shownMediaIds);
		Assert.Equal(1, inters.auAdfuri.intersShownCount);
		GameRun.NoErrors();
	}

	[Fact]
	public void TheAdListIsReadIntoTheSettingsScrollView() {
		GameRun.StartPastTutorial();
		GameRun.Tap("controlSetting", "1");
		GameRun.Steps(1f);
		GameMainManager game = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		AdsScrollViewController list = game.goPanel6.transform.Find("Setting(Clone)/AdsScrollView").GetComponent<AdsScrollViewController>();
		// The list has two entries, and the second button carries its link as its first argument.
		Assert.Equal(2, list.go_Grid.transform.childCount);
		Assert.Equal("https://example.com/app2", list.go_Grid.transform.GetChild(1).GetComponent<BtnMng>().strArrArg[0]);
		// After 5 seconds with no tap, the second position indicator is highlighted, so the view
		// has moved on by itself.
		GameRun.Steps(5f);
		Assert.Equal("orange_point", list.positionIndicatorsParent.GetChild(1).GetComponent<UISprite>().spriteName);
		GameRun.NoErrors();
	}

	[Fact]
	public void AWatchedMovieGivesTheMovieCoins() {
		GameRun.StartPastTutorial();
		AdfurikunMovieRewardUtility movie = AdsManager.instance.AdfuriMovie;
		int money = UserDataManager.Data.getUserMoney();
		// The balloon's button opens the popup; its movie button plays the movie.
		GameRun.Tap("showMovieCoinPopUp", "1");
		// The movie is made ready between opening the popup and pressing its movie button, so
		// showMovieCoin can play it.
		movie.makeMovieReady();
		GameRun.Tap("showMovieCoin");
		movie.finishMovie(true);
		GameRun.Steps(1f);
		// Watching to the end, finishMovie(true), pays 110 coins.
		Assert.Equal(money + 110, UserDataManager.Data.getUserMoney());
		GameRun.NoErrors();
	}

	[Fact]
	public void NoCoinsForAMovieNotReadyOrNotWatchedToTheEnd() {
		GameRun.StartPastTutorial();
		AdfurikunMovieRewardUtility movie = AdsManager.instance.AdfuriMovie;
		int money = UserDataManager.Data.getUserMoney();
		GameRun.Tap("showMovieCoinPopUp", "1");
		GameRun.Tap("showMovieCoin");
		// Without makeMovieReady, the movie button starts no movie.
		Assert.False(movie.moviePlaying);
		movie.makeMovieReady();
		GameRun.Tap("showMovieCoin");
		// Quitting early, finishMovie(false), pays nothing, and the standard layout music plays
		// again afterwards.
		movie.finishMovie(false);
		GameRun.Steps(1f);
		Assert.Equal(money, UserDataManager.Data.getUserMoney());
		Assert.Equal("BGM_layout_standard", AudioController.currentMusicName);
		GameRun.NoErrors();
	}

	[Fact]
	public void AMinuteWithoutTapsShowsTheFullScreenAdWithTheMiddleBanner() {
		GameRun.StartPastTutorial();
		// The test is named for a minute without taps; up to 70 seconds of game time are allowed
		// before bShowAd must be set.
		Assert.True(GameRun.StepUntil(() => TimeManager.instance.bShowAd, 70f));
		GameRun.Steps(0.5f);
		// While the full-screen ad is up, the bottom banner is cleared and the middle one gets a
		// network.
		Assert.Null(AdsManager.instance.CArr_AdsBanner[0].gcAdsBanner.C_AdsDataBanner.strNowAdn);
		Assert.NotNull(AdsManager.instance.CArr_AdsBanner[1].gcAdsBanner.C_AdsDataBanner.strNowAdn);
		GameRun.NoErrors();
	}
}
