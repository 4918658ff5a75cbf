using UnityEngine;
using Xunit;

public class CompEndTests {
	/// <summary>A save past the tutorial with every character in the book and the given completion flags, loaded again past the title.</summary>
	static string StartCompleted(string comp, string compEDRet) {
		string save = GameRun.StartPastTutorial();
		for (int i = 0; i < 24; i++) UserDataManager.Data.setBookDataArr(i, true);
		UserDataManager.Data.setUserDataMulti(new[] { "iComp", "iCompEDRet" }, new[] { comp, compEDRet });
		TapTitle(save);
		return save;
	}

	static void TapTitle(string save) {
		GameRun.Start(save);
		GameMainManager game = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		GameRun.StepUntil(() => game.getReady());
		// Once the title has been shown, a later load of the main scene goes past it by itself.
		if (!game.getTitleShow()) GameRun.Tap("tapTitle");
		GameRun.Steps(2f);
	}

	[Fact]
	public void TheEndingRunsThroughItsTableAndSavesItsFlag() {
		// The ending was started before but not watched to its end: the title leads back to it.
		StartCompleted("0", "1");
		Assert.True(GameRun.StepUntil(() => EngineLoop.ActiveScene == "CompEndScene"));
		CompEndManager end = GameObject.FindGameObjectWithTag("Manager").GetComponent<CompEndManager>();
		Assert.True(GameRun.StepUntil(() => {
			if (TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName == "preManageTalk") GameRun.TapButton(TextChange.Instance.goTextBg);
			return UserDataManager.Data.getUserData("iComp") == 1;
		}, 120f));
		GameRun.Steps(2.5f);
		Assert.Equal("ありがとう！", end.goEndRoll.transform.Find("Credit2").GetComponent<UILabel>().text);
		// The ending's share button hands the screenshot and the congratulation to the share sheet.
		int shared = SocialConnector.shared.Count;
		GameRun.Tap("takeCompScreenShot");
		GameRun.Steps(1f);
		Assert.Equal(shared + 1, SocialConnector.shared.Count);
		Assert.Contains("【祝】ハムスター図鑑完成！", SocialConnector.shared[shared].text);
		GameRun.Tap("goMainScene");
		Assert.True(GameRun.StepUntil(() => EngineLoop.ActiveScene == "MainScene"));
		GameRun.NoErrors();
	}

	[Fact]
	public void TheCompletionRewardIsGivenOnlyOnce() {
		// Just after the ending: the next title tap gives the golden statue and clears the flag.
		string save = StartCompleted("1", "1");
		Assert.Equal("MainScene", EngineLoop.ActiveScene);
		Assert.Equal(0, UserDataManager.Data.getUserData("iCompEDRet"));
		Assert.Contains("comp", PlayerPrefs.GetString("sinteriorParamHave"));
		string have = PlayerPrefs.GetString("sinteriorParamHave");
		TapTitle(save);
		Assert.Equal(have, PlayerPrefs.GetString("sinteriorParamHave"));
		GameRun.NoErrors();
	}
}
