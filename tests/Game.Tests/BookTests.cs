/*
 * Opens the character book with only entry 0 marked found, then drives it with SendMessage,
 * passing the string arrays its buttons pass. It checks the thumbnails, the detail page for a
 * found and an unfound character, the tap reaction, and buying a hint with and without enough
 * coins.
 */
using UnityEngine;
using Xunit;

public class BookTests {
	static GameObject OpenBook() {
		GameRun.StartPastTutorial();
		// Only entry 0 is marked found; entry 1 stays unknown, which the "？？？" name checked
		// further down relies on.
		UserDataManager.Data.setBookDataArr(0, true);
		GameRun.Tap("controlBook", "1");
		GameRun.Steps(1f);
		return GameObject.Find("Book");
	}

	static string Label(GameObject page, string path) { return page.transform.Find(path).GetComponent<UILabel>().text; }

	[Fact]
	public void TheBookShowsTheFoundCharactersAndOpensTheirDetail() {
		GameObject book = OpenBook();
		BookManager manager = book.GetComponent<BookManager>();
		Assert.Equal("図鑑", GameObject.FindGameObjectWithTag("BookPageTitle").GetComponent<UILabel>().text);
		Transform line = manager.goScrollObjs.transform.Find("Line1");
		Assert.Equal("charaA1_1thumbnail1", line.Find("Thumbnail1").GetComponent<UISprite>().spriteName);
		Assert.Equal("charaA2_1thumbnail2", line.Find("Thumbnail2").GetComponent<UISprite>().spriteName);

		// The second value picks the entry: 0 here, 1 further down.
		book.SendMessage("controlBookDetail", new[] { "1", "0" });
		Assert.Equal("ハム", Label(manager.goBookDetail, "PageBg/BookPageName/Text"));
		Assert.Equal("げんきなハムスター。", Label(manager.goBookDetail, "PageBg/CharaDesc"));
		book.SendMessage("bookCharaTap", new[] { "A1_1" });
		BoxCollider chara = manager.goChara.GetComponent<BoxCollider>();
		// Right after the tap the character's collider is off, so it can't be tapped again; it
		// comes back on after some steps.
		Assert.False(chara.enabled);
		Assert.True(GameRun.StepUntil(() => chara.enabled));

		book.SendMessage("controlBookDetail", new[] { "1", "1" });
		Assert.Equal("？？？", Label(manager.goBookDetail, "PageBg/BookPageName/Text"));
		GameRun.NoErrors();
	}

	[Fact]
	public void AHintIsBoughtOnlyWithEnoughCoins() {
		GameObject book = OpenBook();
		book.SendMessage("controlBookDetail", new[] { "1", "1" });
		book.SendMessage("confirmHint", new[] { "1" });
		book.SendMessage("buyHint");
		// With 0 coins the hint is not bought and the balance stays 0.
		Assert.False(UserDataManager.Data.getHintDataArr(1));
		Assert.Equal(0, UserDataManager.Data.getUserMoney());

		UserDataManager.Data.updateUserData("iMoney", "500");
		book.SendMessage("confirmHint", new[] { "1" });
		book.SendMessage("buyHint");
		Assert.True(UserDataManager.Data.getHintDataArr(1));
		// 500 − 200 = 300, so the hint cost 300 coins.
		Assert.Equal(200, UserDataManager.Data.getUserMoney());
		GameRun.NoErrors();
	}
}
