/*
 * Shares from the main room through the camera button's confirm dialog, then checks what
 * SocialConnector recorded, the saved screenshot file and the coin bonus, which is paid at most
 * once a day.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ShareTests {
	// The camera button opens the confirm dialog, its Yes button shares, and the result dialog is closed.
	static void Share() {
		GameRun.Tap("controlSNSConfirm", "1");
		GameRun.Steps(0.5f);
		GameRun.Tap("takeScreenShotBonus");
		GameRun.Steps(1f);
		GameRun.Tap("delSNSResult");
		GameRun.Steps(0.5f);
	}

	[Fact]
	public void ShareHandsTheScreenshotAndTextToTheShareSheetAndPaysTheBonus() {
		GameRun.StartPastTutorial();
		// The count before the share gives the index of the entry this share adds.
		int shared = SocialConnector.shared.Count;
		int money = UserDataManager.Data.getUserMoney();
		Share();
		Assert.Equal(shared + 1, SocialConnector.shared.Count);
		SocialConnector.SharedItem item = SocialConnector.shared[shared];
		Assert.Equal(Application.persistentDataPath + "/PicSNSimg.png", item.textureUrl);
		Assert.True(File.Exists(item.textureUrl));
		Assert.StartsWith("\t [Android]", item.text);
		Assert.Equal(money + 86, UserDataManager.Data.getUserMoney());
		GameRun.NoErrors();
	}

	[Fact]
	public void TheShareBonusIsGivenOnceADay() {
		GameRun.StartPastTutorial();
		int money = UserDataManager.Data.getUserMoney();
		Share();
		Share();
		Assert.Equal(money + 86, UserDataManager.Data.getUserMoney());
		// Setting the bonus date back one day, in the same yyyyMMdd form, makes the third share
		// pay 86 again, so the total reaches 172.
		PlayerPrefs.SetString("sSNSBonusDate", DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
		Share();
		Assert.Equal(money + 172, UserDataManager.Data.getUserMoney());
		GameRun.NoErrors();
	}
}
