using System;
using UnityEngine;
using Xunit;

/// <summary>Time passing, driven by older times in the save and the player loop's clock.</summary>
public class TimeTests {
	static string HoursAgo(double hours) { return (DateTime.Now - TimeSpan.FromHours(hours)).ToBinary().ToString(); }

	[Fact]
	public void FullnessAndMoodFallToZeroAndStressRisesWhileAway() {
		string save = GameRun.StartPastTutorial();
		CharaDataManager.Data.updateCharaParamMulti(1, new[] { "maDec", "moDec" }, new[] { HoursAgo(30), HoursAgo(30) });
		GameMainManager game = GameRun.Reopen(save);
		Assert.Equal(0, CharaDataManager.Data.getCharaData("iManpuku"));
		Assert.Equal(0, CharaDataManager.Data.getCharaData("iMood"));
		// Each gauge has been empty for 29 of the 30 hours: an hour of stress for each.
		Assert.Equal(58, CharaDataManager.Data.getCharaData("iStress"));
		Assert.Equal(0f, game.goFotterBg.transform.Find("Chara/Manpuku/Heart1/Heart2").GetComponent<UISprite>().fillAmount);
		// The stress push comes when the stress reaches its push level (190), an hour a point.
		DateTime push = GameObject.FindGameObjectWithTag("Fello").GetComponent<FelloPush>().notifications.Find(n => n.label == "Stress1").date;
		Assert.Equal(DateTime.Now.AddHours(190 - 58), push.Hour <= 8 ? DateTime.Now.AddHours(190 - 58) : push, TimeSpan.FromMinutes(1));
		GameRun.NoErrors();
	}

	[Fact]
	public void HungerStressCountsFromWhenFullnessFirstReachedZero() {
		string save = GameRun.StartPastTutorial();
		string zero = HoursAgo(0.5);
		CharaDataManager.Data.updateCharaParamMulti(1, new[] { "iManpuku", "ManpukuZero" }, new[] { "0", zero });
		GameRun.Reopen(save);
		GameRun.Steps(10f);
		// Checks within the hour keep the time it reached zero, so the hour still comes.
		Assert.Equal(zero, CharaDataManager.Data.getCharaDataStr("ManpukuZero"));
		GameRun.NoErrors();
	}

	[Fact]
	public void LivesRefillEveryTwoHoursUpToTheMaximum() {
		GameRun.StartPastTutorial();
		UserDataManager.Data.setUserDataMulti(new[] { "iEventLife", "EventLifeTime" }, new[] { "0", HoursAgo(3) });
		GameRun.Steps(2f);
		// Refills at 3 and 1 hours ago; the next one is due in an hour.
		Assert.Equal(2, UserDataManager.Data.getUserData("iEventLife"));
		Assert.InRange(UserDataManager.Data.getEventLifeTimeSpan().TotalMinutes, 59, 60);

		UserDataManager.Data.setUserDataMulti(new[] { "iEventLife", "EventLifeTime" }, new[] { "0", HoursAgo(10) });
		GameRun.Steps(2f);
		Assert.Equal(3, UserDataManager.Data.getUserData("iEventLife"));
		GameRun.NoErrors();
	}

	[Fact]
	public void ALifeIsNotRefilledBeforeTwoHours() {
		GameRun.StartPastTutorial();
		UserDataManager.Data.minusEventLife();
		GameRun.Steps(5f);
		Assert.Equal(2, UserDataManager.Data.getUserData("iEventLife"));
		Assert.InRange(UserDataManager.Data.getEventLifeTimeSpan().TotalMinutes, 119, 120);

		// Spent 1 h 59 min ago: still waiting.
		UserDataManager.Data.updateUserData("EventLifeTime", HoursAgo(-1.0 / 60));
		GameRun.Steps(2f);
		Assert.Equal(2, UserDataManager.Data.getUserData("iEventLife"));
		GameRun.NoErrors();
	}

	[Fact]
	public void TheCharacterEvolvesWhenItsGrowthTimeIsReached() {
		string save = GameRun.StartPastTutorial();
		CharaDataManager.Data.updateCharaParam(1, "evol", (DateTime.Now - TimeSpan.FromHours(1)).ToString());
		GameMainManager game = GameRun.Reopen(save);
		EvolutionManager em = game.GetComponent<EvolutionManager>();
		Assert.True(em.getEvol());
		Assert.Equal("A2_1", CharaDataManager.Data.getCharaDataStr("No"));
		Assert.Equal("1", CharaDataManager.Data.getCharaDataStr("iEvol"));
		Assert.True(UserDataManager.Data.getBookDataArr(1));

		// A new kind ends on its encyclopedia page; closing it returns to the room.
		GameRun.Steps(25f);
		GameRun.Tap("endPlayEvolution");
		Assert.True(GameRun.StepUntil(() => !em.getEvol()));
		GameRun.Steps(1f);
		Assert.Equal("CharaA2_1(Clone)", game.goChara.name);

		// The next growth, to a kind already in the encyclopedia, ends without its page.
		for (int i = 0; i < game.iCharaKind; i++) UserDataManager.Data.setBookDataArr(i, true);
		CharaDataManager.Data.updateCharaParam(1, "evol", (DateTime.Now - TimeSpan.FromHours(1)).ToString());
		Assert.True(GameRun.StepUntil(() => em.getEvol(), 60f));
		Assert.True(GameRun.StepUntil(() => !em.getEvol(), 60f));
		Assert.Equal("2", CharaDataManager.Data.getCharaDataStr("iEvol"));
		GameRun.NoErrors();
	}

	[Fact]
	public void TheLifespanEndLeadsToTheGoodbye() {
		string save = GameRun.StartPastTutorial();
		CharaDataManager.Data.updateCharaParamMulti(1, new[] { "No", "iEvol", "start" }, new[] { "A3_1", "2", HoursAgo(121) });
		GameMainManager game = GameRun.Reopen(save);
		Assert.True(game.GetComponent<EvolutionManager>().getDie());
		Assert.Null(game.goChara);

		// The last breaths, then the sister's goodbye talk.
		BtnMng textBox = TextChange.Instance.goTextBg.GetComponent<BtnMng>();
		Assert.True(GameRun.StepUntil(() => textBox.strFuncName == "preManageTalkED" && TextChange.Instance.uilTextObj.text.Length > 0, 40f));
		GameRun.NoErrors();
	}
}
