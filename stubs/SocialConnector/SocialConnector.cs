// Stand-in for SocialConnector (native share sheet), written from what the game's code calls; records what was shared and answers its callback, no device.
using System;
using System.Collections.Generic;

public static class SocialConnector {

	public enum ActivityType {
		Unknown
	}

	public class SharedItem {
		public string text;
		public string url;
		public string textureUrl;
	}

	public static List<SharedItem> shared = new List<SharedItem>();

	public static Action<bool, ActivityType, string> Callback;

	// The share sheet is taken as completed; Android names no activity.
	public static void Share(string text, string url, string textureUrl) {
		SharedItem item = new SharedItem();
		item.text = text;
		item.url = url;
		item.textureUrl = textureUrl;
		shared.Add(item);
		if (Callback != null) {
			Callback(true, ActivityType.Unknown, string.Empty);
		}
	}
}
