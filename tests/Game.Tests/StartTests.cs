/*
 * Tests the first start, a bundle update and an asset server that cannot be reached. Each test
 * starts the game on a fresh save folder, and some also pass a server folder, then checks the save
 * file, the loaded texts, the saved bundle version and the error-and-quit path.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void FirstRunCreatesSaveDataLoadsTextsAndGoesToTheOpening() {
		string save = GameRun.NewSaveFolder();
		GameRun.Start(save);
		bool reached = GameRun.StepUntil(() => EngineLoop.ActiveScene == "OpScene" && TextChange.Instance != null && TextChange.Instance.getTextIndex() >= 0);
		// On failure the message shows the scene, the game time and any logged errors.
		Assert.True(reached, EngineLoop.ActiveScene + " " + Time.time + " " + string.Join("\n", EngineLoop.Errors));
		Assert.True(File.Exists(Path.Combine(save, "PlayerPrefs.json")));
		Assert.Equal(0, UserDataManager.Data.getUserData("iOpEnd"));
		Assert.Equal("ようこそ！", TextChange.Instance.getTextDetail(1, 0, 2));
		Assert.Equal(1, PlayerPrefs.GetInt("version"));
		GameRun.NoErrors();
	}

	[Fact]
	public void NewerBundleVersionIsDownloadedAndSaved() {
		string server = GameRun.NewSaveFolder();
		// A copy of the asset server with Version.txt raised to 2 makes the bundles already saved
		// at version 1 out of date.
		CopyFolder(Path.Combine(GameRun.Root, "AssetServer"), server);
		File.WriteAllText(Path.Combine(server, "Version.txt"), "2");
		string save = GameRun.StartPastTutorial();	// bundles of version 1 downloaded
		// Restarting the same save against the copied server starts the download.
		GameRun.Start(save, server);
		AssetBundleDownlader abd = GameObject.FindGameObjectWithTag("Manager").GetComponent<AssetBundleDownlader>();
		// MainScene's loading screen counts its 11 bundles as they come in.
		Assert.True(GameRun.StepUntil(() => abd.getDLNum() == 6));
		AssetLoading loading = GameObject.Find("AssetLoading").GetComponent<AssetLoading>();
		// When the downloader's count reaches 6, the label reads 5 of 11 and the gauge is already
		// full.
		Assert.Equal("5／11", loading.uilProgress.text);
		Assert.Equal(1f, loading.uisGuage.fillAmount);
		Assert.True(GameRun.StepUntil(() => PlayerPrefs.GetInt("version") == 2));
		Assert.True(abd.getSuccessFlg());
		GameRun.NoErrors();
	}

	[Fact]
	public void UnreachableAssetServerShowsTheErrorDialogAndQuits() {
		DialogManager.Instance.messages.Clear();
		// The server path points into a fresh folder where nothing named missing exists.
		GameRun.Start(GameRun.NewSaveFolder(), Path.Combine(GameRun.NewSaveFolder(), "missing"));
		Assert.True(GameRun.StepUntil(() => DialogManager.Instance.messages.Count > 0));
		float shown = Time.time;
		GameRun.Steps(10f);
		// The game quits 3 s after the dialog, and the run ends there, as the app does on the device.
		Assert.Equal(1, Application.QuitCount);
		// The quit must come 3 s after the dialog appears, within 0.1 s.
		Assert.InRange(Time.time - shown, 3f, 3.1f);
		Assert.Single(DialogManager.Instance.messages);
		// No bundle was downloaded, so no version was ever saved.
		Assert.False(PlayerPrefs.HasKey("version"));
		GameRun.NoErrors();
	}

	/// <summary>
	/// Copies every file under the source folder, creating its subfolders and overwriting any file
	/// already at the target.
	/// </summary>
	static void CopyFolder(string from, string to) {
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) {
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target, true);
		}
	}
}
