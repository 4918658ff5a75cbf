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
		SceneHost.Start(save, Path.Combine(Root, "Resources"), assetServer ?? Path.Combine(Root, "AssetServer"));
	}

	/// <summary>Steps the loop until the condition holds or the game time runs out.</summary>
	public static bool StepUntil(Func<bool> done, float seconds = 30f) {
		float end = Time.time + seconds;
		while (Time.time < end) {
			if (done()) return true;
			EngineLoop.Step();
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
