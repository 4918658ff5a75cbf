// The start: does Unity's part and no more. It points the engine stand-in at the save folder, the Resources folder and
// the asset server folder, and fills each scene the game loads with the objects that the scene would hold.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class SceneHost {
	/// <summary>The asset server folder (Version.txt and Android/&lt;bundle&gt;/...).</summary>
	public static string AssetServer;

	// The bundles that each scene lists, in its order: the text tables are numbered across them in this order.
	static readonly Dictionary<string, string[]> Bundles = new Dictionary<string, string[]> {
		{ "MainScene", new[] { "text", "opcsv", "charainfo", "sister", "tv", "loginbonus", "gachacsv", "shop", "eventcsv", "minigame", "compend" } },
		{ "OpScene", new[] { "opcsv", "sister", "charainfo", "text" } },
		{ "EventScene", new[] { "eventcsv", "text", "charainfo", "sister" } },
		{ "MiniGame", new[] { "minigame", "text", "charainfo" } },
		{ "CompEndScene", new[] { "compend", "text", "charainfo", "sister" } },
	};

	// The components that the game's code fetches from the object tagged "Manager", scene by scene.
	static readonly Dictionary<string, Type[]> Managers = new Dictionary<string, Type[]> {
		{ "MainScene", new[] { typeof(GameMainManager), typeof(NtpTimeManager), typeof(UserDataManager), typeof(CharaDataManager), typeof(AssetBundleDownlader), typeof(TextChange), typeof(PushManager), typeof(EvolutionManager), typeof(InteriorManager), typeof(CharaAlbumManager) } },
		{ "OpScene", new[] { typeof(GameMainManager), typeof(NtpTimeManager), typeof(UserDataManager), typeof(CharaDataManager), typeof(AssetBundleDownlader), typeof(TextChange), typeof(PushManager), typeof(OpManager), typeof(EvolutionManager) } },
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
			("AdsManager", "Untagged", new[] { typeof(AdsManager), typeof(AdsWWW) }),
		} },
		{ "MiniGame", new[] {
			("MiniGameMng", "MiniGameMng", new[] { typeof(MiniGameManager) }),
			("Header", "Header", new Type[0]),
			("Footer", "Footer", new Type[0]),
		} },
	};

	/// <summary>Sets the folders and loads the first scene, "MainScene".</summary>
	public static void Start(string saveFolder, string resourcesFolder, string assetServer) {
		EngineLoop.Reset();
		Application.persistentDataPath = Path.GetFullPath(saveFolder);
		Resources.Folder = Path.GetFullPath(resourcesFolder);
		AssetServer = Path.GetFullPath(assetServer);
		EngineLoop.SceneLoaded = Fill;
		EngineLoop.LoadScene("MainScene");
		EngineLoop.Step();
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
		others.Insert(0, manager);
		EngineLoop.ActivateTogether(others);
	}

	static GameObject Create(string name, string tag, Type[] components, bool active) {
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.SetActive(active);
		foreach (Type t in components) go.AddComponent(t);
		foreach (Type t in components) Placeholder.FillSerializedFields(go.GetComponent(t));
		return go;
	}
}
