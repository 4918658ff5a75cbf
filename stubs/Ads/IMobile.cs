// Stand-in for the i-mobile ad plugin (IMobileSdkAdsUnityPlugin), written from what the game's code calls; no ad network, registrations, starts and shows are recorded.
using System.Collections.Generic;

public static class IMobileSdkAdsUnityPlugin {
	public class FullScreenSpot {
		public string publisherId;
		public string mediaId;
		public string spotId;
	}

	public static List<FullScreenSpot> registeredSpots = new List<FullScreenSpot>();
	public static List<string> startedSpotIds = new List<string>();
	public static List<string> shownSpotIds = new List<string>();

	public static void registerFullScreen(string publisherId, string mediaId, string spotId) {
		FullScreenSpot spot = new FullScreenSpot();
		spot.publisherId = publisherId;
		spot.mediaId = mediaId;
		spot.spotId = spotId;
		registeredSpots.Add(spot);
	}

	public static void start(string spotId) {
		startedSpotIds.Add(spotId);
	}

	public static void show(string spotId) {
		shownSpotIds.Add(spotId);
	}
}
