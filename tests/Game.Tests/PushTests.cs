using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PushTests {
	// Hours from now to the given hour of the day after tomorrow or tomorrow (24 to 47).
	static int HoursUntil(int hour) { return (hour - DateTime.Now.Hour + 24) % 24 + 24; }

	// A save stopped before the tutorial's last step, its pet's fullness saved so that the fullness push comes the given
	// hours from now (fullness + 9 hours); at the title tap the tutorial resumes and its last step schedules the pushes.
	static FelloPush ResumeTheLastTutorialStep(int hours) {
		string save = GameRun.NewSaveFolder();
		GameRun.Start(save);
		GameRun.StepUntil(() => EngineLoop.ActiveScene == "OpScene");
		UserDataManager.Data.setUserDataMulti(new[] { "iOpEnd", "iTutorialEnd", "iTutorialStep" }, new[] { "1", "0", "13" });
		CharaDataManager.Data.updateCharaParamMulti(1, new[] { "Name", "iManpuku" }, new[] { "ハム", (hours - 9).ToString() });
		GameRun.Reopen(save);
		return GameObject.FindGameObjectWithTag("Fello").GetComponent<FelloPush>();
	}

	[Fact]
	public void PushesAreScheduledFromThePetsSavedTimesAndTurningPushOffCancelsThem() {
		int hours = HoursUntil(15);
		FelloPush fello = ResumeTheLastTutorialStep(hours);
		FelloPush.LocalNotification hungry = fello.notifications.Single(n => n.label == "ManpukuZero1");
		Assert.Equal("おなかすいたよ！", hungry.message);
		Assert.InRange(hungry.date, DateTime.Now.AddHours(hours).AddMinutes(-1), DateTime.Now.AddHours(hours));
		DateTime evol = DateTime.Parse(CharaDataManager.Data.getCharaParam(1)["evol"]);
		DateTime babyDead = DateTime.FromBinary(long.Parse(CharaDataManager.Data.getCharaParam(1)["PlayTime"])).AddHours(47);
		Assert.Equal(new[] { evol, babyDead }.Select(d => d.Hour <= 8 ? d.Date.AddHours(8) : d), fello.notifications.Where(n => n.label == "evol1").Select(n => n.date));
		GameRun.Tap("controlSetting", "1");
		GameRun.Steps(1f);
		GameRun.Tap("changePush");
		Assert.Equal(0, UserDataManager.Data.getUserData("iPush"));
		Assert.Empty(fello.notifications);
		GameRun.NoErrors();
	}

	[Fact]
	public void APushInTheExclusionHoursIsMovedToTheirEnd() {
		int hours = HoursUntil(3);
		DateTime day = DateTime.Now.AddHours(hours).Date;
		FelloPush fello = ResumeTheLastTutorialStep(hours);
		Assert.Equal(day.AddHours(8), fello.notifications.Single(n => n.label == "ManpukuZero1").date, TimeSpan.FromSeconds(1));
		GameRun.NoErrors();
	}
}
