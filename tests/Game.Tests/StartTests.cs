using System.IO;
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void FirstRunCreatesSaveDataLoadsTextsAndGoesToTheOpening() {
		string save = GameRun.NewSaveFolder();
		GameRun.Start(save);
		bool reached = GameRun.StepUntil(() => EngineLoop.ActiveScene == "OpScene" && TextChange.Instance != null && TextChange.Instance.getTextIndex() >= 0);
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
		CopyFolder(Path.Combine(GameRun.Root, "AssetServer"), server);
		File.WriteAllText(Path.Combine(server, "Version.txt"), "2");
		string save = GameRun.NewSaveFolder();
		GameRun.Start(save, server);
		PlayerPrefs.SetInt("version", 1);
		Assert.True(GameRun.StepUntil(() => PlayerPrefs.GetInt("version") == 2));
		Assert.True(GameObject.FindGameObjectWithTag("Manager").GetComponent<AssetBundleDownlader>().getSuccessFlg());
		GameRun.NoErrors();
	}

	[Fact]
	public void UnreachableAssetServerShowsTheErrorDialogAndQuits() {
		DialogManager.Instance.messages.Clear();
		int quits = Application.QuitCount;
		GameRun.Start(GameRun.NewSaveFolder(), Path.Combine(GameRun.NewSaveFolder(), "missing"));
		Assert.True(GameRun.StepUntil(() => Application.QuitCount > quits));
		Assert.Single(DialogManager.Instance.messages);
		Assert.False(PlayerPrefs.HasKey("version"));
		GameRun.NoErrors();
	}

	static void CopyFolder(string from, string to) {
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) {
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target, true);
		}
	}
}
