using System;
using System.IO;
using UnityEngine;
using Xunit;

// The opening talk (OpScene, OpManager) and naming the pet; the rename (nameEdit) in MainScene.
public class OpeningTests {
	static readonly string OpCsv = Path.Combine(GameRun.Root, "AssetServer/Android/opcsv/assets/text");

	// Column c of row r of a table, as the file holds it.
	static string Cell(string file, int r, int c) { return File.ReadAllLines(Path.Combine(OpCsv, file))[r].Split(',')[c]; }

	static OpManager Op() { return GameObject.FindGameObjectWithTag("Manager").GetComponent<OpManager>(); }
	static string Label() { return TextChange.Instance.uilTextObj.text; }
	static BtnMng TextBg() { return TextChange.Instance.goTextBg.GetComponent<BtnMng>(); }

	// Taps the text box whenever it offers the next line, until the condition holds.
	static bool TapTextUntil(Func<bool> done) {
		return GameRun.StepUntil(() => {
			if (done()) return true;
			if (TextBg().strFuncName == "preManageTalk") GameRun.TapButton(TextChange.Instance.goTextBg);
			return done();
		});
	}

	static void StartOpening() {
		GameRun.Start(GameRun.NewSaveFolder());
		Assert.True(GameRun.StepUntil(() => EngineLoop.ActiveScene == "OpScene" && TextChange.Instance.getTextIndex() == 0 && Label().Length > 0));
	}

	[Fact]
	public void TheTalkAdvancesRowByRowAndTheNamedPetIsSavedBeforeMainScene() {
		StartOpening();
		// A tap while a line is typed shows it whole (skipText), the next tap moves to the next row (preManageTalk).
		Assert.Equal("skipText", TextBg().strFuncName);
		GameRun.TapButton(TextChange.Instance.goTextBg);
		Assert.Equal(Cell("Op.csv", 0, 2), Label());
		GameRun.TapButton(TextChange.Instance.goTextBg);
		Assert.True(GameRun.StepUntil(() => Label() == Cell("Op.csv", 1, 2)));

		// Row 9 ("next") opens the case; tapping hamster 4 shows row 11 with its personality from Personality.csv.
		Assert.True(TapTextUntil(() => Op().isSelecting));
		GameRun.Tap("tapOpChara", "4");
		string personality = Cell("Personality.csv", Op().iTmpPersonality[3], 1);
		Assert.True(GameRun.StepUntil(() => Label() == Cell("Op.csv", 11, 2).Replace("ああなコよ。", personality)));

		// Yes on the case (decisionChara) goes on to the name row; the plate's Random button takes a name from charaname.csv.
		GameRun.Tap("decisionChara");
		Assert.True(GameRun.StepUntil(() => Op().goNamePlate != null && Op().goNamePlate.activeSelf));
		GameRun.Tap("generateRandomName");
		string name = Op().uilInputName.text;
		Assert.Contains(name + ",", File.ReadAllLines(Path.Combine(OpCsv, "charaname.csv")));
		GameRun.Tap("confirmName");
		Assert.True(GameRun.StepUntil(() => Label() == Cell("Op.csv", 15, 2).Replace("【ハムスター名】", name) && TextBg().strFuncName == "callYesNo"));
		GameRun.TapButton(TextChange.Instance.goTextBg);
		Assert.NotNull(Op().goCallYesNo);
		GameRun.Tap("saveParam");

		var chara = CharaDataManager.Data.getCharaParam(1);
		Assert.Equal(name, chara["Name"]);
		Assert.Equal("B1_1", chara["No"]);
		Assert.Equal(Cell("Personality.csv", Op().iTmpPersonality[3], 2), chara["iPhys"]);
		Assert.Equal(Cell("Personality.csv", Op().iTmpPersonality[3], 3), chara["iClever"]);
		Assert.Equal(Cell("Personality.csv", Op().iTmpPersonality[3], 4), chara["iLove"]);
		Assert.Equal(Op().iTmpPersonality[3].ToString(), chara["Perso"]);
		Assert.Equal(1, UserDataManager.Data.getUserData("iOpEnd"));

		// Row 22 ("book") shows the book; a tap on it after two seconds moves on (preManageTalk), and the "end" row asks for MainScene.
		Assert.True(TapTextUntil(() => TextChange.Instance.getTextIndex() == 22));
		GameRun.Steps(2.5f);
		GameRun.Tap("preManageTalk", "0");
		Assert.True(TapTextUntil(() => EngineLoop.ActiveScene == "MainScene"));
		Assert.Equal(name, CharaDataManager.Data.getCharaParam(1)["Name"]);
		GameRun.NoErrors();
	}

	[Fact]
	public void AnEmptyNameKeepsTheNamePlateOpen() {
		StartOpening();
		Assert.True(TapTextUntil(() => Op().isSelecting));
		GameRun.Tap("tapOpChara", "1");
		GameRun.Tap("decisionChara");
		Assert.True(GameRun.StepUntil(() => Op().goNamePlate != null && Op().goNamePlate.activeSelf));
		Assert.Equal("", Op().uilInputName.text);
		GameRun.Tap("confirmName");
		GameRun.Steps(1f);
		Assert.True(Op().goNamePlate.activeSelf);
		Assert.Equal(13, TextChange.Instance.getTextIndex());
		Assert.Equal("", CharaDataManager.Data.getCharaParam(1)["Name"]);
		GameRun.NoErrors();
	}

	[Fact]
	public void NameEditInMainSceneSavesTheNewName() {
		GameRun.StartPastTutorial();
		GameMainManager game = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		// The name edit button is on the status screen.
		GameRun.Tap("controlStatus", "1");
		GameRun.Steps(1f);
		GameRun.Tap("nameEdit", "1");
		Transform plate = game.goPanel5.transform.Find("NameEdit(Clone)");
		Assert.Equal("ハム", plate.Find("Info/Name").GetComponent<UILabel>().text);
		GameRun.Tap("generateName");
		string name = plate.Find("Name").GetComponent<UILabel>().text;
		Assert.Contains(name + ",", File.ReadAllLines(Path.Combine(OpCsv, "charaname.csv")));
		GameRun.Tap("saveName");
		GameRun.Steps(1f);
		Assert.Equal(name, CharaDataManager.Data.getCharaParam(1)["Name"]);
		Assert.False(plate);
		GameRun.NoErrors();
	}
}
