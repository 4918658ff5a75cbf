using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tutorial (GameMainManager.LoginBonusAndTutorial) that follows the opening in MainScene.
public class TutorialTests {
	[Fact]
	public void EachStepShowsItsRowAndTheEndSavesTheTimesAndOffersTheLoginBonus() {
		string[] rows = File.ReadAllLines(Path.Combine(GameRun.Root, "AssetServer/Android/text/assets/text/tutorial.csv"));
		// The save the opening leaves: the opening seen, the pet named; then MainScene as the game loads it and the title tapped.
		string save = GameRun.NewSaveFolder();
		GameRun.Start(save);
		GameRun.StepUntil(() => EngineLoop.ActiveScene == "OpScene");
		UserDataManager.Data.updateUserData("iOpEnd", "1");
		CharaDataManager.Data.updateCharaParam(1, "Name", "モモ");
		GameRun.Start(save);
		GameMainManager game = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		Assert.True(GameRun.StepUntil(() => game.getReady()));
		GameRun.Tap("tapTitle");
		GameRun.Steps(1f);

		Transform panel = game.goPanel5.transform.Find("TutorialPanel(Clone)");
		int row = 0;
		for (int step = 0; step < 14; step++) {
			Assert.Equal(step, game.getTutorialStep());
			if (panel.gameObject.activeSelf) {
				// The panel shows the step's row of tutorial.csv: title, description.
				Assert.Equal(rows[row], panel.Find("Title/Text").GetComponent<UILabel>().text + "," + panel.Find("Description/Text").GetComponent<UILabel>().text + ",");
				row++;
				GameRun.Tap("nextTutorial");
			} else if (step == 1) {
				GameRun.Tap("callMainContents", "1");
			} else if (step == 2) {
				// Food 0 from the menu; the hand reaches the pet (the food collider enters its trigger) and it eats.
				GameRun.Tap("giveFood", "0");
				GameRun.Steps(1.5f);
				game.goChara.SendMessage("OnTriggerEnter", game.goFoodCollider.GetComponent<BoxCollider>());
			} else if (step == 5) {
				game.goChara.SendMessage("tapChara");
			} else if (step == 8) {
				GameRun.Tap("tapShit", "0");
				GameRun.Steps(0.5f);
				GameRun.Tap("getCoinForShip", "0");
			}
			Assert.True(GameRun.StepUntil(() => game.getTutorialStep() == step + 1, 10f), "step " + step);
			GameRun.Steps(0.5f);
		}
		Assert.Equal(rows.Length, row);

		Assert.True(game.getTutorialEnd());
		Assert.Equal(1, UserDataManager.Data.getUserData("iTutorialEnd"));
		Assert.Equal(14, UserDataManager.Data.getUserData("iTutorialStep"));
		var chara = CharaDataManager.Data.getCharaParam(1);
		foreach (string key in new[] { "start", "maDec", "moDec", "PlayTime", "ShitStressTime", "ManpukuZero", "MoodZero" })
			Assert.True(Math.Abs((DateTime.FromBinary(long.Parse(chara[key])) - DateTime.Now).TotalMinutes) < 5, key);
		Assert.NotNull(game.goPanel6.transform.Find("LoginBonusScratch(Clone)"));
		Assert.False(panel);
		GameRun.NoErrors();
	}
}
