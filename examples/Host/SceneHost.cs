// The start: does Unity's part and no more. It points the engine stand-in at the save folder, the Resources folder and
// the asset server folder, and fills each scene the game loads with the objects that the scene would hold.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class SceneHost {
	/// <summary>The asset server folder (Version.txt and Android/&lt;bundle&gt;/...).</summary>
	public static string AssetServer;
	/// <summary>The ad settings server stand-in: Pub/AdsVer_Android.txt (the version) and Pub/AdsSetting_Android.json.</summary>
	public static string AdsSettings;

	// The bundles that each scene lists, in its order: the text tables are numbered across them in this order.
	static readonly Dictionary<string, string[]> Bundles = new Dictionary<string, string[]> {
		{ "MainScene", new[] { "eventcsv", "text", "opcsv", "charainfo", "sister", "tv", "loginbonus", "gachacsv", "shop", "minigame", "compend" } },
		{ "OpScene", new[] { "opcsv", "sister", "charainfo", "text" } },
		{ "EventScene", new[] { "eventcsv", "text", "charainfo", "sister" } },
		{ "MiniGame", new[] { "minigame", "text", "charainfo" } },
		{ "CompEndScene", new[] { "compend", "text", "charainfo", "sister" } },
	};

	// The components that the game's code fetches from the object tagged "Manager", scene by scene.
	static readonly Dictionary<string, Type[]> Managers = new Dictionary<string, Type[]> {
		{ "MainScene", new[] { typeof(GameMainManager), typeof(NtpTimeManager), typeof(UserDataManager), typeof(CharaDataManager), typeof(AssetBundleDownlader), typeof(TextChange), typeof(PushManager), typeof(EvolutionManager), typeof(InteriorManager), typeof(CharaAlbumManager), typeof(EventManager) } },
		{ "OpScene", new[] { typeof(GameMainManager), typeof(NtpTimeManager), typeof(UserDataManager), typeof(CharaDataManager), typeof(AssetBundleDownlader), typeof(TextChange), typeof(PushManager), typeof(OpManager) } },
		{ "EventScene", new[] { typeof(GameMainManager), typeof(NtpTimeManager), typeof(UserDataManager), typeof(CharaDataManager), typeof(AssetBundleDownlader), typeof(TextChange), typeof(PushManager), typeof(EventManager) } },
		{ "MiniGame", new[] { typeof(GameMainManager), typeof(NtpTimeManager), typeof(UserDataManager), typeof(CharaDataManager), typeof(AssetBundleDownlader), typeof(TextChange), typeof(PushManager) } },
		{ "CompEndScene", new[] { typeof(GameMainManager), typeof(NtpTimeManager), typeof(UserDataManager), typeof(CharaDataManager), typeof(AssetBundleDownlader), typeof(TextChange), typeof(PushManager), typeof(CompEndManager) } },
	};

	// Other objects a scene holds: name, tag, components.
	static readonly (string, string, Type[])[] EveryScene = {
		("UI Root", "Untagged", new Type[0]),
		("Fello", "Fello", new[] { typeof(FelloPush) }),
	};
	static readonly Dictionary<string, (string, string, Type[])[]> SceneObjects = new Dictionary<string, (string, string, Type[])[]> {
		{ "MainScene", new[] {
			("AudioManager", "Untagged", new[] { typeof(AudioManager) }),
			("TimeManager", "Untagged", new[] { typeof(TimeManager) }),
			("SocialManager", "Untagged", new[] { typeof(SocialManager) }),
			("AdsManager", "Untagged", new[] { typeof(AdsManager), typeof(AdsWWW), typeof(AdsViewSeting), typeof(VideoReward), typeof(BoxCollider) }),
		} },
		{ "MiniGame", new[] {
			("MiniGameMng", "MiniGameMng", new[] { typeof(MiniGameManager) }),
			("Header", "Header", new Type[0]),
			("Footer", "Footer", new Type[0]),
		} },
	};

	// Scene objects that are only art (widgets the code finds by path): blank placeholders.
	static readonly string[] Art = { "Header", "Footer" };

	// What the prefabs hold that the game's code finds by tag or needs on them: path, then (child path, tag, components).
	static readonly Dictionary<string, (string, string, Type[])[]> Prefabs = new Dictionary<string, (string, string, Type[])[]> {
		{ "Record/RecordMain", new[] { ("PageBg/BookPageTitle", "BookPageTitle", new Type[0]), ("PageBg/BookPageComp", "BookPageComp", new Type[0]) } },
		{ "Record/EventRecord", new[] { ("", "EventRecord", new[] { typeof(EventRecordManager) }) } },
		{ "Record/AlbumMain", new[] { ("", "Untagged", new[] { typeof(AlbumManager) }) } },
		{ "Record/Line", new[] { ("Thumbnail1", "Untagged", new Type[0]), ("Thumbnail2", "Untagged", new Type[0]), ("Thumbnail3", "Untagged", new Type[0]) } },
		{ "Record/AlbumLine1", new[] { ("Thumbnail1", "Untagged", new Type[0]), ("Thumbnail2", "Untagged", new Type[0]) } },
		{ "Gacha/GachaMain", new[] { ("", "Untagged", new[] { typeof(GachaManager) }), ("GachaBody/Balls/1", "GachaBall", new Type[0]), ("GachaBody/Balls/2", "GachaBall", new Type[0]), ("GachaBody/Balls/3", "GachaBall", new Type[0]) } },
		{ "Gacha/Line", new[] { ("Thumbnail1", "Untagged", new Type[0]), ("Thumbnail2", "Untagged", new Type[0]), ("Thumbnail3", "Untagged", new Type[0]) } },
		{ "Common/AssetLoading", new[] { ("", "Untagged", new[] { typeof(AssetLoading) }) } },
		{ "Common/DataInheritingMain", new[] { ("", "Untagged", new[] { typeof(InheritingManager) }) } },
		{ "Chara/FoodCollider", new[] { ("", "FoodCollier", new Type[0]) } },
	};

	// The pets' numbers, as CharaDataManager names them.
	static readonly string[] Pets = { "A1_1", "B1_1", "A2_1", "A2_2", "A2_3", "B2_1", "B2_2", "B2_3", "A3_1", "A3_2", "A3_3", "A3_4", "A3_5",
		"B3_1", "B3_2", "B3_3", "B3_4", "B3_5", "C1_1", "C2_1", "C2_2", "C3_1", "C3_2", "C3_3", "C3_4", "C3_5" };

	/// <summary>Sets the folders and loads the first scene, "MainScene".</summary>
	public static void Start(string saveFolder, string resourcesFolder, string assetServer) {
		EngineLoop.Reset();
		Application.QuitCount = 0;
		Application.persistentDataPath = Path.GetFullPath(saveFolder);
		Application.temporaryCachePath = Path.Combine(Application.persistentDataPath, "cache");
		Resources.Folder = Path.GetFullPath(resourcesFolder);
		AssetServer = Path.GetFullPath(assetServer);
		AdsSettings = Path.Combine(Path.GetDirectoryName(Resources.Folder), "AdsSettings");
		foreach (var prefab in Prefabs) Resources.Prefabs[prefab.Key] = copy => {
			foreach (var (path, tag, components) in prefab.Value) {
				GameObject go = path.Length == 0 ? copy : copy.transform.Find(path).gameObject;
				go.tag = tag;
				foreach (Type t in components) go.AddComponent(t);
			}
		};
		// The pet prefabs hold their CharaCtrl switched off: the game switches it on where the pet is to move by itself.
		foreach (string no in Pets) Resources.Prefabs["Chara/Chara" + no] = copy => copy.AddComponent<CharaCtrl>().enabled = false;
		// The opening case holds six opening pets, Ham1 to Ham6 (CharaCtrl.isOp).
		Resources.Prefabs["Op/Case"] = copy => { for (int i = 1; i <= 6; i++) copy.transform.Find("Ham" + i).gameObject.AddComponent<CharaCtrl>().isOp = true; };
		EngineLoop.SceneLoaded = Fill;
		EngineLoop.LoadScene("MainScene");
		EngineLoop.Step();
	}

	/// <summary>Runs one frame of the player loop; false, without running it, once the game has called Application.Quit (the app ends there).</summary>
	public static bool Step() {
		if (Application.QuitCount > 0) return false;
		EngineLoop.Step();
		return true;
	}

	/// <summary>Fills a scene that the engine has just loaded.</summary>
	public static void Fill(string scene) {
		GameObject manager = Create("Manager", "Manager", Managers.TryGetValue(scene, out Type[] types) ? types : Managers["MainScene"], false);
		manager.GetComponent<GameMainManager>().bMainGameScene = scene == "MainScene";
		AssetBundleDownlader abd = manager.GetComponent<AssetBundleDownlader>();
		abd.assetBundleUrl = new Uri(AssetServer).AbsoluteUri.TrimEnd('/');
		foreach (string name in Bundles[scene]) abd.assetBundleInfoList.Add(new AssetBundleDownlader.assetBundleInfo { assetBundleName = name });
		var others = new List<GameObject>();
		foreach (var (name, tag, components) in EveryScene) others.Add(Create(name, tag, components, false));
		if (SceneObjects.TryGetValue(scene, out var objects))
			foreach (var (name, tag, components) in objects) others.Add(Create(name, tag, components, false));
		if (scene == "MiniGame") SetCards(others.Find(go => go.name == "MiniGameMng").GetComponent<MiniGameManager>());
		others.Insert(0, manager);
		if (scene == "MainScene") SetMainScene(manager, others);
		EngineLoop.ActivateTogether(others);
	}

	// What MainScene's objects hold: the ad settings URL, the banner and interstitial prefabs with their networks,
	// the movie reward player (kept with the AdsManager), and the share texts (unset strings are empty, as Unity keeps them).
	static void SetMainScene(GameObject manager, List<GameObject> objects) {
		AdsManager kept = AdsManager.instance;
		AdsManager ads = objects.Find(o => o.name == "AdsManager").GetComponent<AdsManager>();
		ads.C_AdsWWWInfo = new AdsDataClass.AdsWWWInfo { bUseWWW = true, URL = new Uri(AdsSettings).AbsoluteUri.TrimEnd('/') + "/", Ver_Android = "AdsVer_Android.txt", Setting_Android = "AdsSetting_Android.json", fTimeOut = 10f };
		ads.iBannerNumInspector = 2;
		ads.CArr_AdsBanner = new[] { Banner("AdsBanner", AdsDataClass.enumBannerType.Banner), Banner("AdsRectangle", AdsDataClass.enumBannerType.Rectangle) };
		AdsManagerInters inters = Prefab("AdsInters", typeof(AdsManagerInters)).GetComponent<AdsManagerInters>();
		AdsDataClass.AdsDataInters i = inters.C_AdsDataInters;
		i.goNend = Prefab("NendAdInterstitial", typeof(NendUnityPlugin.AD.NendAdInterstitial));
		i.goZucks = Prefab("ZucksAdInters", typeof(ZucksAdStartShowInterstitial));
		i.goAdfuri = Prefab("AdfurikunUtility", typeof(AdfurikunUtility));
		i.NendApiKey_Android = "nend-inters-key"; i.NendSpotId_Android = "nend-inters-spot"; i.ZucksMediaID_Android = "zucks-inters-media";
		i.ImPublisherId = "im-publisher"; i.ImMediaId_Android = "im-media"; i.ImSpotId_Android = "im-spot"; i.AdfuriAppID_Android = "adfuri-inters-app";
		ads.C_AdsInters = new AdsDataClass.AdsPropertyInters { goAdsInters = inters.gameObject };
		GameObject movie = new GameObject("AdfurikunMovieRewardUtility");
		movie.transform.SetParent(ads.transform, false);
		ads.AdfuriMovie = movie.AddComponent<AdfurikunMovieRewardUtility>();
		ads.AdfuriMovie.config.androidAppID = "adfuri-movie-app";
		manager.GetComponent<GameMainManager>().aur = kept != null ? kept.AdfuriMovie : ads.AdfuriMovie;
		SocialManager social = objects.Find(o => o.name == "SocialManager").GetComponent<SocialManager>();
		social.Android_URL = social.iOS_URL = social.email = "";
		// MainScene's EventManager only replays walks from the event record.
		manager.GetComponent<EventManager>().fromRecord = true;
		// MainScene's TextChange leaves its text box unset: Start builds it from Record/UnderBg (with the name plate).
		TextChange text = manager.GetComponent<TextChange>();
		text.goUnderBg = text.goTextBg = text.goText = text.goEndMark = null;
	}

	static AdsDataClass.AdsPropertyBanner Banner(string name, AdsDataClass.enumBannerType type) {
		AdsManagerBanner banner = Prefab(name, typeof(AdsManagerBanner)).GetComponent<AdsManagerBanner>();
		AdsDataClass.AdsDataBanner b = banner.C_AdsDataBanner;
		b.goNend = Prefab("NendAdBanner", typeof(NendUnityPlugin.AD.NendAdBanner));
		b.goZucks = Prefab("ZucksAdBanner", typeof(ZucksAdStartShowRelativeBanner));
		b.goAdfuri = Prefab("AdfurikunUtility", typeof(AdfurikunUtility));
		b.NendApiKey_Android = "nend-" + name + "-key"; b.NendSpotId_Android = 1; b.ZucksMediaID_Android = "zucks-" + name + "-media"; b.AdfuriAppID_Android = "adfuri-" + name + "-app";
		b.E_BannerType = type;
		return new AdsDataClass.AdsPropertyBanner { goAdsBanner = banner.gameObject };
	}

	// A prefab the scene points at: not in the scene itself (held under an inactive object, so it never wakes), copied by Instantiate.
	static GameObject prefabHolder;
	static GameObject Prefab(string name, params Type[] components) {
		if (prefabHolder == null) {
			prefabHolder = new GameObject("Prefabs");
			prefabHolder.SetActive(false);
		}
		GameObject go = new GameObject(name);
		go.transform.SetParent(prefabHolder.transform, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// The mini game's two cards: each flips half a turn and shows its own drawn number; both wait, disabled, for the deal.
	static void SetCards(MiniGameManager game) {
		GameObject[] cards = { game.goCard1, game.goCard2 };
		for (int i = 0; i < cards.Length; i++) {
			CardManager card = cards[i].AddComponent<CardManager>();
			card.iCardNo = i + 1;
			card.enabled = false;
			TweenRotation flip = cards[i].AddComponent<TweenRotation>();
			flip.to = new Vector3(0, 180, 0);
			flip.enabled = false;
		}
	}

	static GameObject Create(string name, string tag, Type[] components, bool active) {
		GameObject go = Array.IndexOf(Art, name) >= 0 ? GameObject.CreatePlaceholder(name) : new GameObject(name);
		go.tag = tag;
		go.SetActive(active);
		foreach (Type t in components) go.AddComponent(t);
		foreach (Type t in components) Placeholder.FillSerializedFields(go.GetComponent(t));
		return go;
	}
}
