using System;
using System.IO;
using UnityEngine;
using Xunit;

// The lady's screen (LadyTalkManager): top talk, sister talk, help, goodbye, matchmaking; the ED talk after a
// lifespan end (EvolutionManager, preManageTalkED); the hamster TV (InteriorManager).
public class LadyTalkTests {
	static string Cell(string bundle, string file, int r, int c) {
		return File.ReadAllLines(Path.Combine(GameRun.Root, "AssetServer/Android", bundle, "assets/text", file))[r].Split(',')[c];
	}
	static string Sister(int r) { return Cell("sister", "sister.csv", r, 1); }
	static string Label() { return TextChange.Instance.uilTextObj.text; }
	static bool Shows(string text) { return GameRun.StepUntil(() => Label() == text, 10f); }

	// A button on the lady's screen: its BtnMng sends the message to the object named "LadyMain".
	static void LadyTap(string func, params string[] args) {
		GameObject lady = GameObject.Find("LadyMain");
		if (args.Length > 0) lady.SendMessage(func, args); else lady.SendMessage(func);
	}
	// A tap on the text box once the line is out and it offers the next one (its collider on).
	static void TapText() {
		BtnMng bg = TextChange.Instance.goTextBg.GetComponent<BtnMng>();
		Assert.True(GameRun.StepUntil(() => bg.strFuncName.StartsWith("preManageTalk") && TextChange.Instance.boTextBg.enabled, 5f));
		GameRun.TapButton(TextChange.Instance.goTextBg);
	}

	static GameMainManager OpenLady() {
		GameMainManager game = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		GameRun.Tap("controlLadyMain", "1");
		Assert.True(Shows(Sister(0)));
		return game;
	}

	[Fact]
	public void TopTalkSisterTalkAndHelpReadTheirTablesAndBackClosesTheScreen() {
		GameRun.StartPastTutorial();
		GameMainManager game = OpenLady();
		Assert.True(GameRun.StepUntil(() => !TextChange.Instance.boTextBg.enabled, 2f));

		LadyTap("sisterTalk");
		Assert.True(Shows(Cell("sister", "sisterTalk.csv", 0, 1)));
		TapText();
		Assert.True(Shows(Cell("sister", "sisterTalk.csv", 1, 1)));
		// The "End" row goes back to the top talk.
		TapText();
		Assert.True(Shows(Sister(0)));

		LadyTap("showHelpIndex");
		Assert.True(Shows(Cell("sister", "help.csv", 0, 1)));
		Assert.Equal(Cell("sister", "help.csv", 5, 1), GameObject.Find("LadyMain").transform.Find("HelpIndex(Clone)/PageScroll/ScrollObjs/HelpBtn(Clone)/Text").GetComponent<UILabel>().text);
		LadyTap("showHelpDetail", "1");
		Assert.True(Shows(Cell("sister", "help.csv", 6, 1)));
		TapText();
		Assert.True(Shows(Cell("sister", "help.csv", 0, 1)));
		LadyTap("delHelpIndex");

		LadyTap("backToMain");
		Assert.True(Shows(Sister(1)));
		Assert.True(GameRun.StepUntil(() => !game.goLadyMain, 5f));
		GameRun.NoErrors();
	}

	[Fact]
	public void GoodByeNeedsTwoConfirmationsThenTheSlotIsEmptied() {
		GameRun.StartPastTutorial();
		OpenLady();
		LadyTap("showGoodByeIndex");
		Assert.True(Shows(Sister(8)));
		LadyTap("goodByeConfirm", "1");
		Assert.True(Shows(Sister(9).Replace("□□", "ハム")));
		Assert.Equal("ハム", CharaDataManager.Data.getCharaParam(1)["Name"]);
		LadyTap("goodByeConfirm", "1");
		Assert.True(Shows(Sister(10)));
		Assert.Equal("ハム", CharaDataManager.Data.getCharaParam(1)["Name"]);
		LadyTap("execGoodBye");
		Assert.True(Shows(Sister(11).Replace("□□", "ハム")));
		Assert.Equal("", CharaDataManager.Data.getCharaParam(1)["No"]);
		Assert.Equal(0, UserDataManager.Data.getUserData("iShit1"));
		Assert.True(Shows(Sister(0)));
		GameRun.NoErrors();
	}

	[Fact]
	public void MatchMakingRefusesAPetThatIsNotGrownUp() {
		GameRun.StartPastTutorial();
		OpenLady();
		LadyTap("matchMaking");
		Assert.True(Shows(Sister(13)));
		LadyTap("matchMakingConfirm", "1");
		Assert.True(Shows(Sister(18).Replace("□□", "ハム")));
		Assert.Equal("A1_1", CharaDataManager.Data.getCharaParam(1)["No"]);
		Assert.Equal(0, CharaAlbumManager.Data.getAlbumNum());
		GameRun.NoErrors();
	}

	// A grown-up pet, ナツ, in room 2; room 1's ハム is on screen.
	static string GrownUpPetInRoom2() {
		string save = GameRun.StartPastTutorial();
		UserDataManager.Data.setExpansion();
		CharaDataManager.Data.setInitParam(2);
		CharaDataManager.Data.updateCharaParamMulti(2, new[] { "No", "Name", "iEvol" }, new[] { "A3_1", "ナツ", "2" });
		return save;
	}

	// Matchmakes room 2's pet: rows 14 and 15, then the "MatchmakingConfirm" row's Yes, which calls albumChk.
	static void MatchMakeRoom2() {
		OpenLady();
		LadyTap("matchMaking");
		Assert.True(Shows(Sister(13)));
		LadyTap("matchMakingConfirm", "2");
		Assert.True(Shows(Sister(14).Replace("□□", "ナツ")));
		TapText();
		Assert.True(Shows(Sister(15).Replace("□□", "ナツ")));
		TapText();
		Assert.True(GameRun.StepUntil(() => BabyYes().strFuncName == "albumChk", 5f));
		LadyTap("albumChk");
	}
	static BtnMng BabyYes() { return GameObject.Find("LadyMain").transform.Find("GoodByeIndex(Clone)/YesNoBtns/Yes").GetComponent<BtnMng>(); }

	// A button of the Yes/No pair that a talk row opens, once it calls func; then its tap.
	static void Answer(string button, string func, params string[] args) {
		Assert.True(GameRun.StepUntil(() => GameObject.Find("YesNoBtns(Clone)")?.transform.Find(button).GetComponent<BtnMng>().strFuncName == func, 5f));
		LadyTap(func, args);
	}

	[Fact]
	public void MatchMakingAGrownUpPetSavesItToTheAlbumAndAsksAboutTheBaby() {
		// Room 1, with its droppings and its pushes, is on screen.
		string save = GrownUpPetInRoom2();
		UserDataManager.Data.setUserDataMulti(new[] { "iShit1", "iShit2" }, new[] { "2", "2" });
		GameRun.Reopen(save);
		PushManager push = GameObject.FindGameObjectWithTag("Manager").GetComponent<PushManager>();
		push.manpukuZeroPush(1);
		push.manpukuZeroPush(2);
		string nextShit1 = UserDataManager.Data.getUserDataString("nextShit1");
		MatchMakeRoom2();
		Assert.Equal(1, CharaAlbumManager.Data.getAlbumNum());
		Assert.Equal("", CharaDataManager.Data.getCharaParam(2)["No"]);
		Assert.Equal(0, UserDataManager.Data.getUserData("iShit2"));
		Assert.Equal(2, UserDataManager.Data.getUserData("iShit1"));
		Assert.Equal(nextShit1, UserDataManager.Data.getUserDataString("nextShit1"));
		// The wedding plays, then row 25 and the baby question (Yes: getBaby); only the leaving pet's pushes are cancelled.
		Assert.True(GameRun.StepUntil(() => Label() == Sister(25), 30f));
		Assert.Equal(new[] { "ManpukuZero1" }, GameObject.FindGameObjectWithTag("Fello").GetComponent<FelloPush>().notifications.ConvertAll(n => n.label));
		TapText();
		Assert.True(GameRun.StepUntil(() => BabyYes().strFuncName == "getBaby", 5f));
		GameRun.NoErrors();
	}

	[Fact]
	public void WithAFullAlbumMatchMakingAsksThenGoesOnWithoutARecord() {
		string save = GrownUpPetInRoom2();
		for (int i = 1; i <= 15; i++)
			CharaAlbumManager.Data.updateCharaAlbumMulti(i, new[] { "charaNo", "recordMsg", "Name", "Gender", "iPhotoNo" }, new[] { "A1_1", "思い出", "親" + i, "1", "1" });
		GameRun.Reopen(save);
		MatchMakeRoom2();
		// Row 66 asks to delete a record; No (deleteConfirm) asks on row 68 about the leaving pet, not the one on screen.
		Assert.True(Shows(Sister(66).Replace("□□", "ナツ")));
		Answer("No", "deleteConfirm");
		Assert.True(Shows(Sister(68).Replace("■■", "ナツ")));
		Answer("Yes", "noSaveAlbum");
		Assert.Equal("", CharaDataManager.Data.getCharaParam(2)["No"]);
		Assert.Equal("親15", CharaAlbumManager.Data.getAlbumString(15)[2]);
		Assert.True(GameRun.StepUntil(() => Label() == Sister(25), 30f));
		TapText();
		Assert.True(GameRun.StepUntil(() => BabyYes().strFuncName == "getBaby", 5f));
		GameRun.NoErrors();
	}

	[Fact]
	public void WithEightCreaturesInTheBookTheWeddingOffersTheMysteryKid() {
		string save = GrownUpPetInRoom2();
		for (int i = 0; i < 8; i++) UserDataManager.Data.setBookDataArr(i, true);
		GameRun.Reopen(save);
		MatchMakeRoom2();
		Assert.True(GameRun.StepUntil(() => Label() == Sister(57).Replace("■■", "ナツ"), 30f));
		TapText();
		Assert.True(Shows(Sister(58)));
		// No takes the kid: row 51 opens the name plate, the name is confirmed on ED row 53, and Yes saves it.
		Answer("No", "cCypeGet", "1");
		GameRun.Steps(1f);
		LadyTap("generateRandomName");
		LadyTalkManager lady = GameObject.Find("LadyMain").GetComponent<LadyTalkManager>();
		string name = lady.uilInputName.text;
		LadyTap("confirmNameCTypeGet");
		Assert.True(Shows(Ed(53).Replace("【ハムスター名】", name)));
		LadyTap("saveParam");
		Assert.Equal("C1_1", CharaDataManager.Data.getCharaParam(2)["No"]);
		Assert.Equal(name, CharaDataManager.Data.getCharaParam(2)["Name"]);
		Assert.Equal(1, UserDataManager.Data.getUserData("iCTypeGetFlg"));
		Assert.True(Shows(Ed(64)));
		GameRun.NoErrors();
	}

	static string Ed(int r) { return Cell("sister", "ED.csv", r, 1); }

	// A pet past its lifespan: the next launch plays its last breaths, then the goodbye talk shows its first row.
	static GameMainManager Goodbye(string no, string evol, int firstRow) {
		string save = GameRun.StartPastTutorial();
		CharaDataManager.Data.updateCharaParamMulti(1, new[] { "No", "iEvol", "start" }, new[] { no, evol, DateTime.Now.AddHours(-200).ToBinary().ToString() });
		GameRun.Start(save);
		GameMainManager game = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		Assert.True(GameRun.StepUntil(() => game.getReady()));
		GameRun.Tap("tapTitle");
		Assert.True(GameRun.StepUntil(() => Label() == Ed(firstRow).Replace("□□", "ハム"), 60f));
		return game;
	}

	// An "itemGet" row: three seeds, then the pet goes into the album, its slot is emptied and the talk goes on.
	static void TakeTheSeeds(GameMainManager game) {
		TapText();
		for (int i = 0; i < 3; i++) {
			Assert.True(GameRun.StepUntil(() => game.bmItemGet != null && game.bmItemGet.strFuncName.EndsWith("ItemGet"), 5f));
			GameRun.TapButton(game.bmItemGet.gameObject);
		}
		Assert.Equal(1, CharaAlbumManager.Data.getAlbumNum());
		Assert.Equal("", CharaDataManager.Data.getCharaParam(1)["No"]);
	}

	[Fact]
	public void AfterALifespanEndTheEDTalkReadsItsTableAndReturnsToTheRoom() {
		GameMainManager game = Goodbye("A2_1", "1", 0);
		TapText();
		Assert.True(Shows(Ed(1)));
		// Row 2 ("baby") goes to row 26 for a pet that did not reach stage 2; after the seeds of row 27 the talk goes on at 8.
		TapText();
		Assert.True(Shows(Ed(26).Replace("□□", "ハム")));
		TakeTheSeeds(game);
		Assert.True(Shows(Ed(8).Replace("■■", "ハム")));
		// Row 9 ("CTypeBranch") makes no offer here: row 10 ("BabyConfirm") shows its line. No (depositConfirm) asks on row
		// 16 ("DepositConfirm"), whose Yes (execDepositED) goes to 17.
		TapText();
		Assert.True(Shows(Ed(9)));
		GameRun.Steps(1f);
		GameRun.Tap("depositConfirm");
		Assert.True(Shows(Ed(15)));
		TapText();
		GameRun.Steps(1f);
		GameRun.Tap("execDepositED");
		Assert.True(Shows(Ed(17)));
		TapText();
		Assert.True(Shows(Ed(18)));
		// Row 19 ("Welcome"): No (notSelectBaby) goes on to the goodbye and "backMain".
		TapText();
		GameRun.Steps(1f);
		GameRun.Tap("notSelectBaby", "");
		Assert.True(Shows(Ed(20)));
		TapText();
		BtnMng bg = TextChange.Instance.goTextBg.GetComponent<BtnMng>();
		Assert.True(GameRun.StepUntil(() => bg.strFuncName == "preManageTalk" && !game.GetComponent<EvolutionManager>().getDie(), 5f));
		GameRun.NoErrors();
	}

	[Fact]
	public void YesToANewPetAfterTheGoodbyeTalkPutsItInTheSlot() {
		// A "C" pet's talk starts at row 24; after the seeds it goes on at row 30, and row 32 ("Welcome") asks.
		GameMainManager game = Goodbye("C3_1", "2", 24);
		TapText();
		Assert.True(Shows(Ed(25)));
		TapText();
		Assert.True(Shows(Ed(26).Replace("□□", "ハム")));
		TakeTheSeeds(game);
		Assert.True(Shows(Ed(30).Replace("■■", "ハム")));
		TapText();
		Assert.True(Shows(Ed(31)));
		TapText();
		GameRun.Steps(1f);
		// Yes opens the case (row 40); a pet is tapped, chosen (row 47, "name"), named, and confirmed (row 53).
		GameRun.Tap("preSetHamSelectWelcome");
		Assert.True(Shows(Ed(40)));
		GameRun.Tap("tapWelcomeChara", "1");
		GameRun.Steps(1f);
		GameRun.Tap("decisionCharaWelcome");
		Assert.True(Shows(Ed(47)));
		GameRun.Tap("generateRandomName");
		EvolutionManager em = game.GetComponent<EvolutionManager>();
		string name = em.uilInputName.text;
		GameRun.Tap("confirmName");
		Assert.True(Shows(Ed(53).Replace("【ハムスター名】", name)));
		GameRun.Tap("saveParamED");
		Assert.Equal("A1_1", CharaDataManager.Data.getCharaParam(1)["No"]);
		Assert.Equal(name, CharaDataManager.Data.getCharaParam(1)["Name"]);
		Assert.True(Shows(Ed(54)));
		TapText();
		Assert.True(GameRun.StepUntil(() => !em.getDie(), 5f));
		Assert.Equal(1, UserDataManager.Data.getNowChara());
		GameRun.NoErrors();
	}

	[Fact]
	public void TheHamsterTvShowsALineOfItsTable() {
		GameRun.StartPastTutorial();
		InteriorManager im = GameObject.FindGameObjectWithTag("Manager").GetComponent<InteriorManager>();
		string[] lines = File.ReadAllLines(Path.Combine(GameRun.Root, "AssetServer/Android/tv/assets/text/tv.csv"));
		UILabel text = im.goInteriorMultiple[im.iHamTvNo].transform.Find("Ad/Text").GetComponent<UILabel>();
		Assert.Contains(text.text + ",", lines[..^1]);
		GameRun.NoErrors();
	}
}
