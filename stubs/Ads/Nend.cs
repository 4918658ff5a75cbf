// Stand-in for the nend ad plugin (NendUnityPlugin): NendAdBanner, NendAdInterstitial and their event args, written from what the game's code calls; no ad network, shows, hides and loads are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;
using NendUnityPlugin.Common;

namespace NendUnityPlugin.AD {
	public class NendAdBanner : MonoBehaviour {
		public enum BannerSize {
			Size320x50,
			Size320x100,
			Size300x250
		}

		public Account account = new Account();
		public bool adjustSize;
		public BannerSize size;
		public bool automaticDisplay;
		public Gravity[] gravity;
		public Margin margin = new Margin();

		// What the game asked for: is the banner shown now, and how often it was shown.
		public bool shown;
		public int showCount;

		public void Show() {
			shown = true;
			showCount++;
		}

		public void Hide() {
			shown = false;
		}
	}

	public class NendAdInterstitialLoadEventArgs : EventArgs {
	}

	public class NendAdInterstitialShowEventArgs : EventArgs {
	}

	public class NendAdInterstitialClickEventArgs : EventArgs {
	}

	public class NendAdInterstitial : MonoBehaviour {
		public static NendAdInterstitial Instance { get; private set; }

		// No ad network: no ad is loaded, shown or clicked, so these are never raised.
#pragma warning disable 67
		public event EventHandler<NendAdInterstitialLoadEventArgs> AdLoaded;
		public event EventHandler<NendAdInterstitialShowEventArgs> AdShown;
		public event EventHandler<NendAdInterstitialClickEventArgs> AdClicked;
#pragma warning restore 67

		// Spot IDs asked to load (with their API keys) and to show, in order.
		public List<string> loadedApiKeys = new List<string>();
		public List<string> loadedSpotIds = new List<string>();
		public List<string> shownSpotIds = new List<string>();

		void Awake() {
			Instance = this;
		}

		public void Load(string apiKey, string spotId) {
			loadedApiKeys.Add(apiKey);
			loadedSpotIds.Add(spotId);
		}

		public void Show(string spotId) {
			shownSpotIds.Add(spotId);
		}
	}
}

namespace NendUnityPlugin.Common {
	[Flags]
	public enum Gravity {
		TOP = 2,
		BOTTOM = 8,
		CENTER_HORIZONTAL = 16
	}

	public class NendID {
		public string apiKey;
		public int spotID;
	}

	public class Account {
		public NendID android = new NendID();
		public NendID iOS = new NendID();
	}

	public class Margin {
		public float left;
		public float top;
		public float right;
		public float bottom;
	}
}

// Imported by AdsManager; nothing in them is called.
namespace NendUnityPlugin.Platform {
	internal static class PlatformNamespace {
	}
}

namespace NendUnityPlugin.Platform.Android {
	internal static class AndroidNamespace {
	}
}

namespace NendUnityPlugin.Platform.iOS {
	internal static class IOSNamespace {
	}
}

namespace NendUnityPlugin.Platform.Unsupported {
	internal static class UnsupportedNamespace {
	}
}
