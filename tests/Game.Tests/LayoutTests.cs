/*
 * Places an owned good in room 1's layout and checks both the sprite shown and the layout string
 * saved in PlayerPrefs.
 */
using UnityEngine;
using Xunit;

/// <summary>The room's interior layout.</summary>
public class LayoutTests {
	[Fact]
	public void AnOwnedGoodIsPlacedAndTheLayoutSaved() {
		GameRun.StartPastTutorial();
		GameMainManager game = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		InteriorManager im = game.GetComponent<InteriorManager>();
		// The wooden house (item 2 of slot 3), as the gacha adds it.
		im.setInteriorParamHaveData("3", "2", true);
		GameRun.Tap("controlLayout", "1");
		GameRun.Steps(2f);
		Assert.NotNull(game.goLayout);

		GameRun.Tap("switchLayout", "3");
		// The two arguments are the slot and the item within it, the same pair given to
		// setInteriorParamHaveData.
		GameRun.Tap("switchItem", "3", "2");
		Assert.Equal("doods3_wood", im.uisLInterior[2].spriteName);
		GameRun.Tap("changeLayout");
		GameRun.Steps(2f);
		Assert.Null(game.goLayout);
		// The saved entry keys slot 3 to item 2, followed by two more values.
		Assert.Contains("iInterior3$2@-175@220", PlayerPrefs.GetString("sinteriorParam_1"));
		GameRun.NoErrors();
	}
}
