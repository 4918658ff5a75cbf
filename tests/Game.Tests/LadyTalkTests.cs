using System;
using System.IO;
using UnityEngine;
using Xunit;

// Job 17: the lady's screen (LadyTalkManager): top talk, sister talk, help, goodbye, matchmaking; the ED talk after a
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

	[Fact]
	public void MatchMakingAGrownUpPetSavesItToTheAlbumAndAsksAboutTheBaby() {
		// The grown-up pet lives in room 2; room 1, with its droppings and its pushes, is on screen.
		string save = GameRun.StartPastTutorial();
		UserDataManager.Data.setExpansion();
		CharaDataManager.Data.setInitParam(2);
		CharaDataManager.Data.updateCharaParamMulti(2, new[] { "No", "Name", "iEvol" }, new[] { "A3_1", "ハム", "2" });
		UserDataManager.Data.setUserDataMulti(new[] { "iShit1", "iShit2" }, new[] { "2", "2" });
		GameRun.Reopen(save);
		PushManager push = GameObject.FindGameObjectWithTag("Manager").GetComponent<PushManager>();
		push.manpukuZeroPush(1);
		push.manpukuZeroPush(2);
		string nextShit1 = UserDataManager.Data.getUserDataString("nextShit1");
		OpenLady();
		LadyTap("matchMaking");
		Assert.True(Shows(Sister(13)));
		LadyTap("matchMakingConfirm", "2");
		Assert.True(Shows(Sister(14).Replace("□□", "ハム")));
		TapText();
		Assert.True(Shows(Sister(15).Replace("□□", "ハム")));
		// The "MatchmakingConfirm" row shows Yes/No: Yes calls albumChk.
		TapText();
		GameObject yes = GameObject.Find("LadyMain").transform.Find("GoodByeIndex(Clone)/YesNoBtns/Yes").gameObject;
		Assert.True(GameRun.StepUntil(() => yes.GetComponent<BtnMng>().strFuncName == "albumChk", 5f));
		LadyTap("albumChk");
		Assert.Equal(1, CharaAlbumManager.Data.getAlbumNum());
		Assert.Equal("", CharaDataManager.Data.getCharaParam(2)["No"]);
		Assert.Equal(0, UserDataManager.Data.getUserData("iShit2"));
		Assert.Equal(2, UserDataManager.Data.getUserData("iShit1"));
		Assert.Equal(nextShit1, UserDataManager.Data.getUserDataString("nextShit1"));
		// The wedding plays, then row 25 and the baby question (Yes: getBaby); only the leaving pet's pushes are cancelled.
		Assert.True(GameRun.StepUntil(() => Label() == Sister(25), 30f));
		Assert.Equal(new[] { "ManpukuZero1" }, GameObject.FindGameObjectWithTag("Fello").GetComponent<FelloPush>().notifications.ConvertAll(n => n.label));
		TapText();
		Assert.True(GameRun.StepUntil(() => yes.GetComponent<BtnMng>().strFuncName == "getBaby", 5f));
		GameRun.NoErrors();
	}

	[Fact]
	public void AfterALifespanEndTheEDTalkReadsItsTableAndReturnsToTheRoom() {
		string save = GameRun.StartPastTutorial();
		CharaDataManager.Data.updateCharaParam(1, "No", "A2_1");
		CharaDataManager.Data.updateCharaParam(1, "iEvol", "1");
		CharaDataManager.Data.updateCharaParam(1, "start", DateTime.Now.AddHours(-200).ToBinary().ToString());
		GameRun.Start(save);
		GameMainManager game = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		Assert.True(GameRun.StepUntil(() => game.getReady()));
		GameRun.Tap("tapTitle");
		string ed0 = Cell("sister", "ED.csv", 0, 1).Replace("□□", "ハム");
		Assert.True(GameRun.StepUntil(() => Label() == ed0, 60f));
		BtnMng bg = TextChange.Instance.goTextBg.GetComponent<BtnMng>();
		Assert.True(GameRun.StepUntil(() => bg.strFuncName == "preManageTalkED", 5f));
		TapText();
		Assert.True(Shows(Cell("sister", "ED.csv", 1, 1)));
		// Row 2 ("baby") goes to row 26 for a pet that did not reach stage 2.
		TapText();
		Assert.True(Shows(Cell("sister", "ED.csv", 26, 1).Replace("□□", "ハム")));
		TapText();
		Assert.True(Shows(Cell("sister", "ED.csv", 27, 1)));
		// Row 28 ("Welcome") asks; No (notSelectBaby) empties the slot and the talk goes on to "backMain".
		TapText();
		GameRun.Steps(1f);
		GameRun.Tap("notSelectBaby", "");
		Assert.Equal("", CharaDataManager.Data.getCharaParam(1)["No"]);
		Assert.True(Shows(Cell("sister", "ED.csv", 29, 1)));
		TapText();
		Assert.True(GameRun.StepUntil(() => bg.strFuncName == "preManageTalk" && !game.GetComponent<EvolutionManager>().getDie(), 5f));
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
