using System.IO;
using UnityEngine;
using Xunit;

public class AlbumTests {
	/// <summary>A pet past the tutorial whose baby days ran out 48 hours ago: loading the save plays its death and offers to keep it in the album.</summary>
	static string StartWithDeadPet(int albumEntries) {
		string save = GameRun.StartPastTutorial();
		for (int i = 1; i <= albumEntries; i++)
			CharaAlbumManager.Data.updateCharaAlbumMulti(i, new[] { "charaNo", "recordMsg", "Name", "Gender", "iPhotoNo" }, new[] { "A1_1", "思い出" + i, "親" + i, "1", "1" });
		NtpTimeManager clock = GameObject.FindGameObjectWithTag("Manager").GetComponent<NtpTimeManager>();
		CharaDataManager.Data.updateCharaParam(1, "PlayTime", clock.Date.AddHours(-48).ToBinary().ToString());
		GameRun.Start(save);
		GameMainManager game = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		GameRun.StepUntil(() => game.getReady());
		if (!game.getTitleShow()) GameRun.Tap("tapTitle");
		return save;
	}

	/// <summary>Taps the message that says the pet died: the game then keeps it in the album, or asks to delete one when full.</summary>
	static void TapDeathMessage() {
		GameObject message = null;
		Assert.True(GameRun.StepUntil(() => (message = GameObject.Find("CommonText(Clone)")) != null && message.GetComponent<BtnMng>().strFuncName == "saveAlbumForDead"));
		GameRun.TapButton(message);
		GameRun.Steps(1f);
	}

	static string Label(GameObject page, string path) { return page.transform.Find(path).GetComponent<UILabel>().text; }

	[Fact]
	public void APhotoIsAddedListedShownAndDeleted() {
		string save = StartWithDeadPet(0);
		TapDeathMessage();
		Assert.Equal("ハム", CharaAlbumManager.Data.getAlbumString(1)[2]);
		Assert.Contains("CharaAlbum1", File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));

		GameRun.Tap("controlAlbum", "1");
		GameRun.Steps(1f);
		GameObject album = GameObject.Find("Album");
		AlbumManager manager = album.GetComponent<AlbumManager>();
		Assert.Equal("１／１５", Label(album, "AlbumNum"));
		Assert.Equal("ハム", Label(manager.goScrollObjs, "AlbumPage0/Thumbnail1/Name"));

		album.SendMessage("controlAlbumDetail", new[] { "1", "1" });
		GameObject detail = GameObject.Find("AlbumDetail(Clone)");
		Assert.Equal("ハム", Label(detail, "PageBg/CharaInfo/Name"));
		// The only photo has no next one to browse to.
		Assert.False(detail.transform.Find("RightArrow").GetComponent<BoxCollider>().enabled);
		album.SendMessage("controlAlbumDetail", new[] { "0" });
		GameRun.Steps(1f);

		album.SendMessage("delAlbumConfirm", new[] { "1", "1" });
		album.SendMessage("delAlbumExec", new[] { "1" });
		GameRun.Steps(2f);
		Assert.Equal(0, CharaAlbumManager.Data.getAlbumNum());
		Assert.Equal("０／１５", Label(album, "AlbumNum"));
		Assert.DoesNotContain("CharaAlbum1", File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
		GameRun.NoErrors();
	}

	[Fact]
	public void AFullAlbumRefusesANewPhoto() {
		StartWithDeadPet(15);
		TapDeathMessage();
		Assert.Equal(15, CharaAlbumManager.Data.getAlbumNum());
		Assert.Equal("親15", CharaAlbumManager.Data.getAlbumString(15)[2]);
		Assert.NotNull(GameObject.Find("AlbumDel(Clone)"));
		GameRun.NoErrors();
	}
}
