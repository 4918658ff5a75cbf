/*
 * Starts the game past its tutorial, works the room through taps, messages and stepped game time,
 * and checks the saved character and user values along with the UI that shows them: heart fill,
 * coin label and warnings. The helpers find the manager on the Manager-tagged object, read a heart
 * gauge's fill, and end a feeding by sending the pet the trigger event that the engine would
 * otherwise raise.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Caring in the room (food, hearts, droppings to coins, status panel, room switch).</summary>
public class CareTests {
	static GameMainManager Game() { return GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>(); }

	static float Fill(GameMainManager game, string heart) {
		// The fill is the value over 3: a fullness of 2 reads 2/3, as the first test checks.
		return game.goFotterBg.transform.Find("Chara/" + heart + "/Heart1/Heart2").GetComponent<UISprite>().fillAmount;
	}

	// The hand is out: the pet chases it, and the engine reports the pet entering the food collider.
	static void Eat(GameMainManager game) {
		Assert.True(GameRun.StepUntil(() => game.bHandApper));
		// Two seconds let the pet move toward the hand before the collision is reported.
		GameRun.Steps(2f);
		game.goChara.SendMessage("OnTriggerEnter", game.goFoodCollider.GetComponent<Collider>());
		Assert.True(GameRun.StepUntil(() => !game.getGivingFood()));
	}

	[Fact]
	public void FeedingAndStrokingFillTheHeartsAndStrokingPaysACoin() {
		GameRun.StartPastTutorial();
		GameMainManager game = Game();
		GameRun.Tap("callMainContents", "1");
		GameRun.Tap("giveFood", "0");
		Eat(game);
		// Food 0 leaves fullness at 2, shown as a 2/3 heart, and counts one in iFood1.
		Assert.Equal(2, CharaDataManager.Data.getCharaData("iManpuku"));
		Assert.Equal(1, CharaDataManager.Data.getCharaData("iFood1"));
		Assert.Equal(2f / 3f, Fill(game, "Manpuku"), 3);

		game.goChara.SendMessage("tapChara");
		GameRun.Steps(1f);
		Assert.Equal(2, CharaDataManager.Data.getCharaData("iMood"));
		Assert.Equal(2f / 3f, Fill(game, "Mood"), 3);
		// The single coin from stroking appears in the header in full-width digits.
		Assert.Equal(1, UserDataManager.Data.getUserMoney());
		Assert.Equal("１", game.goHeaderBtns.transform.Find("Coin/Text").GetComponent<UILabel>().text);
		GameRun.NoErrors();
	}

	[Fact]
	public void DroppingsAppearOverTimeAndTurnIntoCoins() {
		string save = GameRun.StartPastTutorial();
		// The next-dropping time is set 30 hours back, so reopening the save must account for the
		// time passed: it finds 5 droppings, all shown.
		UserDataManager.Data.updateUserData("nextShit1", (DateTime.Now - TimeSpan.FromHours(30)).ToBinary().ToString());
		GameMainManager game = GameRun.Reopen(save);
		InteriorManager im = game.GetComponent<InteriorManager>();
		Assert.Equal(5, UserDataManager.Data.getUserData("iShit1"));
		Assert.All(im.goShit, shit => Assert.True(shit));

		GameRun.Tap("tapShit", "0");
		GameRun.Steps(0.5f);
		// Tapping a dropping and then its coin takes the count from 5 to 4 and pays 1 coin.
		GameRun.Tap("getCoinForShip", "0");
		GameRun.Steps(1f);
		Assert.Equal(4, UserDataManager.Data.getUserData("iShit1"));
		Assert.Equal(1, UserDataManager.Data.getUserMoney());
		Assert.Equal("１", game.goHeaderBtns.transform.Find("Coin/Text").GetComponent<UILabel>().text);
		GameRun.NoErrors();
	}

	[Fact]
	public void AfterATripUpToTheToiletThePetWalksOn() {
		GameRun.StartPastTutorial();
		GameMainManager game = Game();
		CharaCtrl pet = game.ccChara;
		pet.iDebugLotteryMove = 1;	// walks only
		Assert.True(GameRun.StepUntil(() => !pet.bTapMove));
		// The running walk tween is stopped so that the position set below holds.
		iTween.Stop(pet.gameObject);
		pet.transform.SetLocalPositionY(game.GetComponent<InteriorManager>().goInterior[5].transform.localPosition.y - 100f);
		// The dropping time has come: InteriorManager sends the pet to the toilet this way.
		pet.StartCoroutine("goToToilet");
		Assert.True(pet.isShit);
		Assert.True(GameRun.StepUntil(() => !pet.isShit));
		// Two positions taken 10 seconds apart must differ, so the pet moves again after the
		// toilet.
		GameRun.Steps(10f);
		Vector3 before = pet.transform.localPosition;
		GameRun.Steps(10f);
		Assert.NotEqual(before, pet.transform.localPosition);
		GameRun.NoErrors();
	}

	[Fact]
	public void StatusPanelShowsTheCharactersValues() {
		GameRun.StartPastTutorial();
		CharaDataManager.Data.updateCharaParam(1, "iPhys", "12");
		GameRun.Tap("controlStatus", "1");
		GameRun.Steps(1f);
		Transform status = Game().goPanel6.transform.Find("CharaStatus(Clone)/Status");
		Assert.Equal("ハム", status.Find("Name").GetComponent<UILabel>().text);
		Assert.Equal("ふつう", status.Find("KindBg/Kind").GetComponent<UILabel>().text);
		// An iPhys of 12 shows as "１２／３００" in full-width digits, out of 300.
		Assert.Equal("１２／３００", status.Find("Physical/PhysicalNum").GetComponent<UILabel>().text);
		// A pet just past the tutorial shows age 0.
		Assert.Equal("０歳", status.Find("Day").GetComponent<UILabel>().text);
		GameRun.NoErrors();
	}

	[Fact]
	public void TheSecondRoomOpensOnlyWithTheExpansion() {
		GameRun.StartPastTutorial();
		GameMainManager game = Game();
		GameRun.Tap("switchRoom", "2");
		GameRun.Steps(1f);
		// Without the expansion, switching rooms only shows the shop promo, and the current
		// character stays 1.
		Assert.NotNull(game.goShopPromo);
		Assert.Equal(1, UserDataManager.Data.getNowChara());

		GameRun.Tap("delShopPromo");
		UserDataManager.Data.setExpansion();
		GameRun.Tap("switchRoom", "2");
		// Once the expansion is set, the switch goes through; 4 seconds cover the change.
		GameRun.Steps(4f);
		Assert.Equal(2, UserDataManager.Data.getNowChara());
		// Room 2 has no pet, so goChara is null there.
		Assert.Null(game.goChara);
		GameRun.Tap("switchRoom", "1");
		GameRun.Steps(4f);
		Assert.Equal(1, UserDataManager.Data.getNowChara());
		// Switching back restores room 1 with its character, A1_1.
		Assert.Equal("A1_1", CharaDataManager.Data.getCharaDataStr("No"));
		Assert.NotNull(game.goChara);
		GameRun.NoErrors();
	}

	[Fact]
	public void FullnessNeverGoesPastItsMaximum() {
		GameRun.StartPastTutorial();
		GameMainManager game = Game();
		CharaDataManager.Data.updateCharaParamAny(1, "iManpuku", 2);
		UserDataManager.Data.updateUserData("iMoney", 100);
		GameRun.Tap("callMainContents", "1");
		GameRun.Tap("giveFood", "4");
		// Food 4 asks for confirmation before it is given.
		Assert.NotNull(game.goFoodConfirm);
		GameRun.Tap("takeSpecilaFood");
		Eat(game);
		// Fullness starts at 2 and ends at 3, the maximum, whatever the food adds; the food cost
		// 100 − 80 = 20 coins.
		Assert.Equal(3, CharaDataManager.Data.getCharaData("iManpuku"));
		Assert.Equal(80, UserDataManager.Data.getUserMoney());

		GameRun.Tap("giveFood", "0");
		// At full, plain food brings no hand, only the warning that the pet is full.
		Assert.Null(game.goFoodHand);
		Assert.Equal("ハムはおなかがいっぱいのようです。", game.uilWarning.text);
		GameRun.NoErrors();
	}

	[Fact]
	public void SpecialFoodIsUsedUpAndThenRefusedWithoutCoins() {
		GameRun.StartPastTutorial();
		GameMainManager game = Game();
		UserDataManager.Data.updateUserData("iS_Food1", 1);
		GameRun.Tap("callMainContents", "1");
		GameRun.Tap("giveFood", "5");
		Eat(game);
		Assert.Equal(0, UserDataManager.Data.getUserData("iS_Food1"));
		// With one in stock, food 5 goes straight to the hand with no dialog and uses the stock
		// up.
		Assert.Equal(3, CharaDataManager.Data.getCharaData("iPhys"));

		GameRun.Steps(2f);
		GameRun.Tap("giveFood", "5");
		// With none left, the dialog asks for coins, and with no coins the food is refused.
		GameRun.Tap("takeSpecilaFood");
		GameRun.Steps(1f);
		Assert.Null(game.goFoodHand);
		Assert.Equal("ハムコインが不足しています。", game.uilWarning.text);
		Assert.Equal(3, CharaDataManager.Data.getCharaData("iPhys"));

		// With the pellet's dialog turned off, the coin check still holds: 6 coins buy no 10-coin pellet.
		GameRun.Steps(1f);
		UserDataManager.Data.setUserDataMulti(new[] { "iFood1PopUp", "iMoney" }, new[] { "0", "6" });
		// The warning is cleared so that the one checked below can only come from this tap.
		game.uilWarning.text = "";
		GameRun.Tap("giveFood", "1");
		GameRun.Steps(1f);
		Assert.Null(game.goFoodHand);
		Assert.Null(game.goFoodConfirm);
		Assert.Equal("ハムコインが不足しています。", game.uilWarning.text);
		// The refused pellet leaves all 6 coins.
		Assert.Equal(6, UserDataManager.Data.getUserMoney());
		GameRun.NoErrors();
	}
}
