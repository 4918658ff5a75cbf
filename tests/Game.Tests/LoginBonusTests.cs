/*
 * Tests the daily login scratch. A first launch past the tutorial shows it. A scratch pays out
 * coins or a seal and saves today's date. A resume on the same day shows no scratch. The weights
 * test reseeds Unity's random generator before each scratch so that the prize can be predicted.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The login bonus scratch.</summary>
public class LoginBonusTests {
	static GameMainManager Game() { return GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>(); }

	static bool ScratchShown() { return GameObject.Find("LoginBonusScratch(Clone)") != null; }

	// The app comes back to the foreground: the game checks the day again.
	static void Resume() {
		EngineLoop.SendToAll("OnApplicationPause", false);
		GameRun.Steps(3f);
	}

	/// <summary>
	/// The seed is set just before chooseScratch, so the weights test works only if the scratch's
	/// first draw is the same Random.Range(0, 100) that it computes.
	/// </summary>
	static void Scratch(int seed) {
		UnityEngine.Random.InitState(seed);
		GameRun.Tap("chooseScratch", "0");
		GameRun.Steps(4f);
		GameRun.Tap("delLoginBonus");
		GameRun.Steps(1f);
	}

	[Fact]
	public void ANewDayGivesOneScratchAndItsPrizeIsSaved() {
		GameRun.StartPastTutorial();
		GameMainManager game = Game();
		Assert.True(ScratchShown());
		Scratch(1);
		Assert.False(ScratchShown());
		Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), UserDataManager.Data.getUserDataString("iLoginDate"));
		int coins = UserDataManager.Data.getUserMoney();
		int seals = UserDataManager.Data.getUserData("iSeal");
		// The prize is either coins or one seal, so at least one of the two must have changed.
		Assert.True(coins > 0 || seals == 1);
		Assert.Equal(StringWidthConverter.ConvertToFullWidth(coins.ToString()), game.goHeaderBtns.transform.Find("Coin/Text").GetComponent<UILabel>().text);

		Resume();
		Assert.False(ScratchShown());
		GameRun.NoErrors();
	}

	[Fact]
	public void TheScratchFollowsTheTableWeights() {
		GameRun.StartPastTutorial();
		// loginBonus.csv: coins 10, 30, 100 and a seal, weighted 50, 30, 15 and 5 of 100.
		int[] upTo = { 50, 80, 95, 100 };
		int[] coins = { 10, 30, 100, 0 };
		for (int row = 0; row < 4; row++) {
			// This finds the first seed whose draw falls in the row's band. For row 1 the band is
			// 50 to 79, so the loop stops at the first s whose r meets 50 ≤ r < 80.
			int seed = 0;
			for (int s = 1; ; s++) {
				UnityEngine.Random.InitState(s);
				int r = UnityEngine.Random.Range(0, 100);
				if (r < upTo[row] && r >= (row == 0 ? 0 : upTo[row - 1])) { seed = s; break; }
			}
			if (row > 0) {
				// An old date makes the resume treat today as a new day, which shows the scratch
				// again.
				UserDataManager.Data.updateUserData("iLoginDate", "0");
				Resume();
			}
			Assert.True(ScratchShown());
			int money = UserDataManager.Data.getUserMoney();
			int seal = UserDataManager.Data.getUserData("iSeal");
			Scratch(seed);
			// Only the change in coins is compared, so coins won on earlier rows do not count. The
			// seal row expects no coins and one seal.
			Assert.Equal(coins[row], UserDataManager.Data.getUserMoney() - money);
			Assert.Equal(row == 3 ? 1 : 0, UserDataManager.Data.getUserData("iSeal") - seal);
		}
		GameRun.NoErrors();
	}
}
