// Stand-in for the Zucks ad network plugin: ZucksAdNetworkBanner, ZucksAdNetworkInterstitial, BannerPosition, written from what the game's code calls; no ad network, shows and hides are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;
using ZucksAd;

namespace ZucksAd {
	public enum BannerPosition {
		TOP,
		BOTTOM,
		CENTER_HORIZONTAL
	}
}

public class ZucksAdNetworkBanner : MonoBehaviour {
	public class Margin {
		public float left;
		public float top;
		public float right;
		public float bottom;
	}

	public string MediaId;
	public int Width;
	public int Height;
	public BannerPosition[] Position;
	public Margin margin = new Margin();

	// What the game asked for: is the banner shown now, and how often it was shown.
	public bool shown;
	public int showCount;

	public void Show() {
		shown = true;
		showCount++;
	}

	public void ShowRelative() {
		Show();
	}

	public void Hide() {
		shown = false;
	}
}

public class ZucksAdNetworkInterstitial : MonoBehaviour {
	public string MediaId;

	// Media IDs asked to show, in order, and whether one is up now.
	public List<string> shownMediaIds = new List<string>();
	public bool shown;

	private Action onClose;

	public void ShowInterstitial(string mediaId, Action onClose) {
		shownMediaIds.Add(mediaId);
		shown = true;
		this.onClose = onClose;
	}

	public void HideInterstitial() {
		if (!shown) {
			return;
		}
		shown = false;
		if (onClose != null) {
			onClose();
		}
	}
}
