// Stand-in for the Adfurikun ad plugin (AdfurikunMovieRewardUtility, AdfurikunUtility), written from what the game's code calls; no ad network: no movie is ready until a test says so, shows and hides are recorded.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour {
	public enum ADF_MovieStatus {
		ADF_MOVIE_PLAYSTART,
		ADF_MOVIE_PLAYING,
		ADF_MOVIE_OK,
		ADF_MOVIE_NG
	}

	public class Config {
		public string androidAppID;
	}

	public Config config = new Config();

	// The app ID set up last, the object that gets MovieRewardCallback, and the app IDs played, in order.
	public string initializedAppID;
	public GameObject srcObject;
	public List<string> playedAppIDs = new List<string>();

	// A movie is ready only after a test's call to makeMovieReady; playing uses it up.
	public bool movieReady;
	public bool moviePlaying;

	public void initializeMovieReward(string appID) {
		initializedAppID = appID;
	}

	public void setMovieRewardSrcObject(GameObject obj) {
		srcObject = obj;
	}

	public bool isPreparedMovieReward(string appID) {
		return movieReady && appID == initializedAppID;
	}

	public void playMovieReward() {
		playMovieReward(initializedAppID);
	}

	// Without a ready movie nothing plays.
	public void playMovieReward(string appID) {
		playedAppIDs.Add(appID);
		if (!isPreparedMovieReward(appID)) {
			return;
		}
		movieReady = false;
		moviePlaying = true;
		sendStatus(ADF_MovieStatus.ADF_MOVIE_PLAYSTART);
	}

	// For tests: a movie arrives from the network.
	public void makeMovieReady() {
		movieReady = true;
	}

	// For tests: the movie playing ends, watched to the end (OK) or not (NG).
	public void finishMovie(bool bWatched) {
		moviePlaying = false;
		sendStatus(bWatched ? ADF_MovieStatus.ADF_MOVIE_OK : ADF_MovieStatus.ADF_MOVIE_NG);
	}

	// The callback carries the status, the ad network's key (none here) and the app ID.
	private void sendStatus(ADF_MovieStatus status) {
		if (srcObject == null) {
			return;
		}
		ArrayList vars = new ArrayList();
		vars.Add((int)status);
		vars.Add(string.Empty);
		vars.Add(initializedAppID);
		srcObject.SendMessage("MovieRewardCallback", vars);
	}
}

public class AdfurikunUtility : MonoBehaviour {
	public string bannerAppIDAndroid;
	public string bannerAppIDiOS;
	public string intersAppIDAndroid;
	public string intersAppIDiOS;

	// Kinds started ("banner", "inters"), whether the banner is shown now, and the interstitials shown.
	public List<string> startedKinds = new List<string>();
	public bool bannerShown;
	public int intersShownCount;
	public bool intersShown;


	public void setBannerID(string androidAppID, string iOSAppID) {
		bannerAppIDAndroid = androidAppID;
		bannerAppIDiOS = iOSAppID;
	}

	public void setIntersID(string androidAppID, string iOSAppID) {
		intersAppIDAndroid = androidAppID;
		intersAppIDiOS = iOSAppID;
	}

	public void StartAdfuri(string kind) {
		startedKinds.Add(kind);
	}

	public void showBannerAd() {
		bannerShown = true;
	}

	public void hideBannerAd() {
		bannerShown = false;
	}

	public void showIntersAd(GameObject target, int spotIndex) {
		intersShown = true;
		intersShownCount++;
	}
}
