using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game the way the host does, in a fresh save folder, and steps its player loop.</summary>
static class GameRun {
	public static readonly string Root = FindRoot();

	public static string NewSaveFolder() {
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Loads MainScene through the host code, with the repo's asset server unless another is given.</summary>
	public static void Start(string save, string assetServer = null) {
		GameMainPropertyManager.bTitleShow = false;	// a launch starts with the game's statics fresh
		UnityEngine.Random.InitState(1);	// runs repeat exactly
		SceneHost.Start(save, Path.Combine(Root, "Resources"), assetServer ?? Path.Combine(Root, "AssetServer"));
	}

	/// <summary>A save past the opening and the tutorial: the first run's save, marked so through the game's own data
	/// classes, then MainScene loaded again from it and the title tapped.</summary>
	public static string StartPastTutorial() {
		string save = NewSaveFolder();
		Start(save);
		StepUntil(() => EngineLoop.ActiveScene == "OpScene");
		UserDataManager.Data.setUserDataMulti(new[] { "iOpEnd", "iTutorialEnd", "iTutorialStep" }, new[] { "1", "1", "14" });
		CharaDataManager.Data.updateCharaParam(1, "Name", "ハム");
		Reopen(save);
		return save;
	}

	/// <summary>The next launch: MainScene loaded again from the save and the title tapped.</summary>
	public static GameMainManager Reopen(string save) {
		Start(save);
		GameMainManager game = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		StepUntil(() => GameObject.Find("Title(Clone)") != null);
		Tap("tapTitle");
		Steps(1f);
		return game;
	}

	/// <summary>A tap on a button whose BtnMng targets the Manager object: the message and its arguments, as BtnMng sends them.</summary>
	public static void Tap(string func, params string[] args) {
		GameObject manager = GameObject.FindGameObjectWithTag("Manager");
		if (args.Length > 0) manager.SendMessage(func, args); else manager.SendMessage(func);
	}

	/// <summary>A tap on a button object: its BtnMng's OnClick sends strFuncName (with strArrArg) to the target it names.</summary>
	public static void TapButton(GameObject button) { button.SendMessage("OnClick"); }

	/// <summary>Steps the loop until the condition holds, the game time runs out or the game quits.</summary>
	public static bool StepUntil(Func<bool> done, float seconds = 30f) {
		float end = Time.time + seconds;
		while (Time.time < end) {
			if (done()) return true;
			if (!SceneHost.Step()) break;
		}
		return done();
	}

	public static void Steps(float seconds) { StepUntil(() => false, seconds); }

	public static void NoErrors() { Assert.Empty(EngineLoop.Errors); }

	static string FindRoot() {
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}
}
