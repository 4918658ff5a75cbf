// The start: runs the game from "MainScene" on the engine stand-in, frame by frame, and prints what it did.
// Usage: dotnet run --project examples/Host [save folder] [seconds]
using System;
using System.IO;
using UnityEngine;

class Program {
	static void Main(string[] args) {
		string root = FindRoot();
		string save = args.Length > 0 ? args[0] : Path.Combine(root, "save");
		float seconds = args.Length > 1 ? float.Parse(args[1]) : 30f;
		// Checked before SceneHost.Start runs any frame, so the message describes the save folder
		// as it was before this run.
		bool firstRun = !File.Exists(Path.Combine(save, "PlayerPrefs.json"));
		SceneHost.Start(save, Path.Combine(root, "Resources"), Path.Combine(root, "AssetServer"));
		Console.WriteLine(firstRun ? "First run, save folder " + save : "Continuing from the save in " + save);
		string scene = "", loading = "";
		// Runs while the simulated time, frame times EngineLoop.FrameTime, is below the limit, so
		// the last frame starts before the limit is reached.
		for (int frame = 0; frame * EngineLoop.FrameTime < seconds; frame++) {
			if (!SceneHost.Step()) {
				Console.WriteLine("[" + Time.time.ToString("F1") + "s] the game called Application.Quit: the run ends there");
				break;
			}
			// scene starts empty, so the first frame always prints the loaded scene. Later frames
			// print only when the scene changes.
			if (EngineLoop.ActiveScene != scene) {
				scene = EngineLoop.ActiveScene;
				Console.WriteLine("[" + Time.time.ToString("F1") + "s] scene: " + scene);
			}
			// The loading screen's AssetLoading shows the bundles downloaded of the scene's list.
			GameObject screen = GameObject.Find("AssetLoading");
			// With no loading screen, progress is empty. That is never printed but is stored, so a
			// later screen showing the same text prints again.
			string progress = screen != null ? screen.GetComponent<AssetLoading>().uilProgress.text : "";
			if (progress != loading && progress.Length > 0) Console.WriteLine("[" + Time.time.ToString("F1") + "s] loading screen: " + progress + " bundles");
			loading = progress;
		}
		// Quit handlers run before PlayerPrefs.Save, so the file read below holds what they wrote.
		EngineLoop.SendToAll("OnApplicationQuit", null);
		PlayerPrefs.Save();
		Console.WriteLine("Scene now: " + EngineLoop.ActiveScene);
		Console.WriteLine("Bundles downloaded: " + GameObject.FindGameObjectWithTag("Manager").GetComponent<AssetBundleDownlader>().getDLNum());
		Console.WriteLine("Save data: " + File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
		Console.WriteLine("Errors: " + EngineLoop.Errors.Count);
	}

	static string FindRoot() {
		string dir = AppContext.BaseDirectory;
		while (dir != null && !File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
		// Walks up from the binary's folder to the one holding Game.sln. It falls back to the
		// working directory if no such folder is found.
		return dir ?? Directory.GetCurrentDirectory();
	}
}
