using UnityEngine;
using Xunit;

public class MiniGameTests {
	static GameObject mng;
	static MiniGameManager game;

	/// <summary>Past the tutorial, into the mini game, the help closed and the first card dealt.</summary>
	static void EnterMiniGame(int combo) {
		GameRun.StartPastTutorial();
		UserDataManager.Data.updateMiniGameData("iCombo", combo.ToString());
		GameRun.Tap("moveToMiniGame");
		Assert.True(GameRun.StepUntil(() => EngineLoop.ActiveScene == "MiniGame"));
		mng = GameObject.FindGameObjectWithTag("MiniGameMng");
		game = mng.GetComponent<MiniGameManager>();
		Assert.True(GameRun.StepUntil(() => GameObject.Find("Help(Clone)") != null));
		mng.SendMessage("showHelp", new[] { "2" });
		mng.SendMessage("showHelp", new[] { "3" });
		Assert.True(GameRun.StepUntil(() => UserDataManager.Data.getMiniGameCard() != 0));
		GameRun.Steps(3f);
	}

	/// <summary>Guesses until a round ends won (or lost); each guess is the button tap, then the cards turn back and the next card is dealt.</summary>
	static void PlayUntil(bool win) {
		for (int round = 0; round < 20; round++) {
			bool likely = game.iCard1No < 8;
			string guess = likely == win ? "high" : "low";
			mng.SendMessage("judgeCard", new[] { guess });
			bool won = guess == "high" ? game.iCard2No > game.iCard1No : game.iCard2No < game.iCard1No;
			Assert.True(GameRun.StepUntil(() => game.getResetFlg()));
			Assert.True(GameRun.StepUntil(() => !game.getResetFlg()));
			GameRun.Steps(1.5f);
			if (won == win) return;
		}
		Assert.Fail("no such round");
	}

	[Fact]
	public void ARightGuessScoresBuildsTheComboAndSavesTheBest() {
		Random.InitState(7);
		EnterMiniGame(0);
		int coins = UserDataManager.Data.getUserMoney();
		PlayUntil(true);
		// The first win after a start of 0 (or after a miss) is combo 1, which the table pays 10 coins.
		Assert.Equal(1, UserDataManager.Data.getMiniGameData("iCombo"));
		Assert.Equal(1, UserDataManager.Data.getMiniGameData("iMaxCombo"));
		Assert.Equal(coins + 10, UserDataManager.Data.getUserMoney());
		Assert.Contains("iMaxCombo$1", PlayerPrefs.GetString("MiniGameData"));
		Assert.Equal("card" + game.iCard1No, game.goCard1.GetComponent<UISprite>().spriteName);

		// A win on combo 1 makes combo 2, paid by its own row (20), not yet by the last row before END (30).
		do {
			coins = UserDataManager.Data.getUserMoney();
			PlayUntil(true);
		} while (UserDataManager.Data.getMiniGameData("iCombo") != 2);
		Assert.Equal(coins + 20, UserDataManager.Data.getUserMoney());
		GameRun.NoErrors();
	}

	[Fact]
	public void APetTappedRightBeforeAGuessCanBeTappedAgain() {
		Random.InitState(7);
		EnterMiniGame(0);
		mng.SendMessage("tapChara", new[] { "1" });
		PlayUntil(true);
		int strokes = AudioController.playedEffects.FindAll(e => e.audioID == "SE_stroke").Count;
		mng.SendMessage("tapChara", new[] { "1" });
		Assert.Equal(strokes + 1, AudioController.playedEffects.FindAll(e => e.audioID == "SE_stroke").Count);
		GameRun.NoErrors();
	}

	[Fact]
	public void AWrongGuessBreaksTheCombo() {
		Random.InitState(3);
		EnterMiniGame(4);
		PlayUntil(false);
		Assert.Equal(0, UserDataManager.Data.getMiniGameData("iCombo"));
		GameRun.NoErrors();
	}
}
