using UnityEngine;
using Xunit;

public class EventTests {
	[Fact]
	public void AWalkSpendsALifeSavesItsResultAndTheRecordShowsIt() {
		GameRun.StartPastTutorial();
		GameRun.Tap("moveToEvent");
		Assert.True(GameRun.StepUntil(() => EngineLoop.ActiveScene == "EventScene"));
		GameRun.StepUntil(() => {
			if (GameObject.Find("Save(Clone)") != null) return true;
			if (GameObject.Find("Choices(Clone)") != null) GameRun.Tap("touchChoices", "1");
			else if (TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName == "preManageTalk") GameRun.TapButton(TextChange.Instance.goTextBg);
			return false;
		}, 60f);
		Assert.Equal(2, UserDataManager.Data.getUserData("iEventLife"));
		// Physical 0 is under the choice's threshold 10: the under outcome gives love +1.
		Assert.Equal(1, CharaDataManager.Data.getCharaData("iLove"));
		Assert.Equal("部屋で木の実を見つけた", CharaDataManager.Data.getCharaDataStr("LastEvent"));
		Assert.True(UserDataManager.Data.chkEventShow("1_1_1_1"));

		GameRun.Steps(5f);
		for (int i = 0; i < 3; i++) { GameRun.Tap("showFirstPopUp"); GameRun.Steps(0.5f); }
		GameRun.Tap("delSaveResult");
		Assert.True(GameRun.StepUntil(() => EngineLoop.ActiveScene == "MainScene"));
		GameMainManager game = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		GameRun.StepUntil(() => game.getReady());
		GameRun.Tap("tapTitle");
		GameRun.Steps(2f);
		GameRun.Tap("controlEventRecord", "1");
		GameRun.Steps(1f);
		// One of the six outcomes (five in the table, one the forest's extra) is seen.
		Assert.Equal("達成率 : １６％", GameObject.FindGameObjectWithTag("BookPageComp").GetComponent<UILabel>().text);
		GameRun.NoErrors();
	}

	[Fact]
	public void NoWalkStartsWithoutALife() {
		GameRun.StartPastTutorial();
		UserDataManager.Data.updateUserData("iEventLife", "0");
		UserDataManager.Data.updateUserData("EventLifeTime", GameObject.FindGameObjectWithTag("Manager").GetComponent<NtpTimeManager>().Date.AddHours(1).ToBinary().ToString());
		GameRun.Tap("moveToEvent");
		GameRun.Steps(3f);
		Assert.Equal("MainScene", EngineLoop.ActiveScene);
		Assert.NotNull(GameObject.Find("LifeLack(Clone)"));
		Assert.Equal(0, UserDataManager.Data.getUserData("iEventLife"));
		GameRun.NoErrors();
	}
}
