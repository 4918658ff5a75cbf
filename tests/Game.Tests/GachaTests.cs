using UnityEngine;
using Xunit;

public class GachaTests {
	// gacha.csv draws 木のおうち (weight 10) and わらのベッド (weight 10, today's pick-up in gachaPickUp.csv, so 20).
	const string House = "木のおうち", Bed = "わらのベッド";

	// The room's gacha button, with the coins given; the prefab's GachaManager starts with the screen.
	static GameObject OpenGacha(int coins) {
		GameRun.StartPastTutorial();
		UserDataManager.Data.updateUserData("iMoney", coins.ToString());
		GameRun.Tap("controlGachaMain", "1");
		GameRun.Steps(1f);
		return GameObject.Find("GachaMain");
	}

	static GameObject Result() { return GameObject.Find("GachaResult(Clone)"); }

	static string ResultTitle() { return Result().transform.Find("Title/Text").GetComponent<UILabel>().text; }

	[Fact]
	public void CoinTurnSpendsCoinsDrawsAnItemSavesItOwnedAndShowsIt() {
		GameObject gacha = OpenGacha(600);
		gacha.SendMessage("controlConfirm", new[] { "1" });
		gacha.SendMessage("gachaExec");
		Assert.Equal(100, UserDataManager.Data.getUserMoney());
		Assert.True(GameRun.StepUntil(() => Result() != null));
		string have = PlayerPrefs.GetString("sinteriorParamHave");
		bool house = have.Contains("iInterior3$1@2"), bed = have.Contains("iInterior4$1@2");
		Assert.True(house != bed, have);
		Assert.Equal((house ? House : Bed) + "が\r\n当たった！", ResultTitle());
		gacha.SendMessage("closeResult");
		gacha.SendMessage("backToMain");
		GameRun.Steps(1f);
		Assert.Null(GameObject.Find("GachaMain"));
		GameRun.NoErrors();
	}

	[Fact]
	public void DrawFollowsTheTableWeightsWithThePickUpDoubled() {
		GameObject gacha = OpenGacha(500 * 4);
		// The line-up shows the table's goods in their order, three to a line, the pick-up marked.
		gacha.SendMessage("showLineUp");
		Transform line = GameObject.Find("LineUp(Clone)").transform.Find("PageScroll/ScrollObjs/Line1");
		Assert.Equal(House, line.Find("Thumbnail1/Info/Name").GetComponent<UILabel>().text);
		Assert.Equal(Bed, line.Find("Thumbnail2/Info/Name").GetComponent<UILabel>().text);
		Assert.False(line.Find("Thumbnail3").gameObject.activeSelf);
		Assert.Equal(line.Find("Thumbnail2"), GameObject.Find("PickUpMark0").transform.parent);
		gacha.SendMessage("closeLineUp");
		bool sawHouse = false, sawBed = false;
		// The first three seeds land in 10..19 of 30: わらのベッド only because the pick-up doubles its weight.
		// The last draw owns both goods, which completes the gacha.
		foreach (int seed in new[] { 5, 7, 9, 1 }) {
			Random.InitState(seed);
			bool house = Random.Range(0, 10 + 20) < 10;
			Random.InitState(seed);
			gacha.SendMessage("gachaExec");
			gacha.SendMessage("skipStaging");
			Assert.StartsWith(house ? House : Bed, ResultTitle());
			gacha.SendMessage("closeResult");
			EngineLoop.Step();
			sawHouse |= house;
			sawBed |= !house;
		}
		Assert.True(sawHouse && sawBed);
		GameRun.NoErrors();
	}

	[Fact]
	public void TurnWithTooFewCoinsDoesNotRun() {
		GameObject gacha = OpenGacha(499);
		string have = PlayerPrefs.GetString("sinteriorParamHave");
		gacha.SendMessage("controlConfirm", new[] { "1" });
		Assert.Equal("ハムコインが不足しています。", GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>().uilWarning.text);
		gacha.SendMessage("gachaExec");
		GameRun.Steps(8f);
		Assert.Equal(499, UserDataManager.Data.getUserMoney());
		Assert.Equal(have, PlayerPrefs.GetString("sinteriorParamHave"));
		Assert.Null(Result());
		GameRun.NoErrors();
	}
}
