using UnityEngine;
using Xunit;

public class EventTests {
	/// <summary>Taps the text box whenever it waits for a tap, and the first choice when the choices are up, until the condition holds.</summary>
	static bool TalkUntil(System.Func<bool> done) {
		return GameRun.StepUntil(() => {
			if (done()) return true;
			if (GameObject.Find("Choices(Clone)") != null) GameRun.Tap("touchChoices", "1");
			else if (TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName == "preManageTalk") GameRun.TapButton(TextChange.Instance.goTextBg);
			return false;
		}, 60f);
	}

	[Fact]
	public void AWalkSpendsALifeSavesItsResultAndTheRecordShowsIt() {
		GameRun.StartPastTutorial();
		GameRun.Tap("moveToEvent");
		Assert.True(GameRun.StepUntil(() => EngineLoop.ActiveScene == "EventScene"));
		Assert.True(TalkUntil(() => GameObject.Find("Save(Clone)") != null));
		Assert.Equal(2, UserDataManager.Data.getUserData("iEventLife"));
		// Physical 0 is under the choice's threshold 10: the under outcome gives love +1.
		Assert.Equal(1, CharaDataManager.Data.getCharaData("iLove"));
		Assert.Equal("部屋で木の実を見つけた", CharaDataManager.Data.getCharaDataStr("LastEvent"));
		Assert.True(UserDataManager.Data.chkEventShow("1_1_1_1"));

		GameRun.Steps(5f);
		for (int i = 0; i < 3; i++) { GameRun.Tap("showFirstPopUp"); GameRun.Steps(0.5f); }
		GameRun.Tap("delSaveResult");
		Assert.True(GameRun.StepUntil(() => EngineLoop.ActiveScene == "MainScene"));
		GameObject manager = GameObject.FindGameObjectWithTag("Manager");
		GameRun.StepUntil(() => manager.GetComponent<GameMainManager>().getReady());
		GameRun.Steps(2f);
		GameRun.Tap("controlEventRecord", "1");
		GameRun.Steps(1f);
		// One of the six outcomes (five in the table, one the forest's extra) is seen.
		Assert.Equal("達成率 : １６％", GameObject.FindGameObjectWithTag("BookPageComp").GetComponent<UILabel>().text);
		GameObject record = GameObject.FindGameObjectWithTag("EventRecord");
		record.SendMessage("showEventRecord", new[] { "0" });
		Transform branch = record.GetComponent<EventRecordManager>().goEventRecordDetail.transform.Find("EventList/ScrollObjs/EventIndex1/BranchGrid1/EventBranch1");
		Assert.Equal("もぐもぐ", branch.Find("BranchName").GetComponent<UILabel>().text);

		// The seen outcome replays from the record and comes back to it, spending nothing.
		record.SendMessage("playEvent", new[] { "1_1_1_1" });
		GameRun.Steps(1f);
		Assert.Null(manager.GetComponent<EvolutionManager>());
		Assert.True(TalkUntil(() => manager.GetComponent<EvolutionManager>() != null));
		Assert.Equal("ハムはもぐもぐ食べた。", TextChange.Instance.uilTextObj.text);
		Assert.Equal(2, UserDataManager.Data.getUserData("iEventLife"));
		Assert.Equal(1, CharaDataManager.Data.getCharaData("iLove"));
		GameRun.NoErrors();
	}

	[Fact]
	public void NoWalkStartsWithoutALife() {
		GameRun.StartPastTutorial();
		GameObject manager = GameObject.FindGameObjectWithTag("Manager");
		UserDataManager.Data.updateUserData("iEventLife", "0");
		UserDataManager.Data.updateUserData("EventLifeTime", manager.GetComponent<NtpTimeManager>().Date.AddHours(1).ToBinary().ToString());
		GameRun.Tap("moveToEvent");
		GameRun.Steps(3f);
		Assert.Equal("MainScene", EngineLoop.ActiveScene);
		Assert.NotNull(GameObject.Find("LifeLack(Clone)"));
		Assert.Equal(0, UserDataManager.Data.getUserData("iEventLife"));
		GameRun.NoErrors();
	}
}
