/*
 * Tests moving a save to another device through a transfer ID and password. One launch gets past
 * the tutorial with a set number of coins, saves a password in the settings' data transfer form
 * and reads the ID it shows. A second launch in a new save folder enters that ID at the opening.
 * The store folder is set only when the ID is issued, so the second launch reads the same store. A
 * good pair must bring back the coins and the pet's name. A wrong pair must leave the fresh save
 * untouched.
 */
using UnityEngine;
using Xunit;

public class InheritingTests {
	const string Passwd = "abc123";

	static GameMainManager Game() { return GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>(); }

	// First device: settings, data transfer, the password form; returns the transfer ID that it shows.
	static string IssueTransferId(int coins) {
		// This is set before the first launch so that the ID and password are saved in this call's
		// own folder.
		Amazon.StandInCognitoStore.Path = GameRun.NewSaveFolder();
		GameRun.StartPastTutorial();
		UserDataManager.Data.updateUserData("iMoney", coins.ToString());
		GameRun.Tap("controlSetting", "1");
		GameRun.Steps(1f);
		GameRun.Tap("controlDataInheritingMain", "1");
		GameRun.Steps(1f);
		GameObject main = GameObject.Find("DataInheritingMain");
		main.SendMessage("controlForm", new[] { "1", "1" });
		GameRun.Steps(1f);
		Transform form = GameObject.Find("Form").transform;
		// The labels are written directly, as typing would fill them, before registData reads
		// them.
		form.Find("FormMass/Passwd").GetComponent<UILabel>().text = Passwd;
		form.Find("FormMass/PasswdConfirm").GetComponent<UILabel>().text = Passwd;
		main.SendMessage("registData");
		GameRun.Steps(1f);
		Assert.Equal("パスワードを保存しました！", Game().uilWarning.text);
		GameRun.NoErrors();
		// The ID is read only after the success warning has been checked, so an empty label here
		// would mean registration failed.
		return form.Find("ResultMass/IDMass/ID").GetComponent<UILabel>().text;
	}

	// A fresh device at the opening, its transfer button: the ID and password entry form.
	static void OpenOnAFreshDevice() {
		GameRun.Start(GameRun.NewSaveFolder());
		GameRun.StepUntil(() => EngineLoop.ActiveScene == "OpScene");
		GameRun.Steps(1f);
		GameRun.Tap("controlInheriting", "1");
		GameRun.Steps(1f);
	}

	// The ID and password entered, then the confirm's yes.
	static void Enter(string id, string passwd) {
		GameObject main = GameObject.Find("DataInheritingMain");
		Transform form = GameObject.Find("Form").transform;
		form.Find("ID").GetComponent<UILabel>().text = id;
		form.Find("Passwd").GetComponent<UILabel>().text = passwd;
		// Both messages go out with no step between them, just as a tap on the confirm's yes would
		// follow it.
		main.SendMessage("loadDataConfirm");
		main.SendMessage("loadData");
		GameRun.Steps(1f);
	}

	[Fact]
	public void TransferIdAndPasswordBringTheSaveBackOnAFreshDevice() {
		string id = IssueTransferId(777);
		Assert.NotEqual("", id);
		OpenOnAFreshDevice();
		Enter(id, Passwd);
		Assert.Equal("データの引継ぎに成功しました！", Game().uilWarning.text);
		Assert.True(GameRun.StepUntil(() => EngineLoop.ActiveScene == "MainScene"));
		GameRun.Steps(1f);
		Assert.Equal(777, UserDataManager.Data.getUserMoney());
		Assert.Equal("ハム", CharaDataManager.Data.getCharaParam(1)["Name"]);
		GameRun.NoErrors();
	}

	[Fact]
	public void WrongPasswordOrUnknownIdIsRefusedAndTheSaveLeftAsItWas() {
		string id = IssueTransferId(777);
		OpenOnAFreshDevice();
		// This is the fresh device's save, taken before either attempt so it can be compared after
		// both.
		string userData = PlayerPrefs.GetString("userData");
		Enter(id, "wrong1");
		Assert.Equal("パスワードが間違っています。", Game().uilWarning.text);
		// The second attempt reuses the same form after the first one was refused.
		Enter("NOSUCHID", Passwd);
		Assert.Equal("入力されたIDは存在しません。", Game().uilWarning.text);
		Assert.Equal("OpScene", EngineLoop.ActiveScene);
		Assert.Equal(userData, PlayerPrefs.GetString("userData"));
		// A fresh device has no coins, so zero here shows that none of the 777 were carried over.
		Assert.Equal(0, UserDataManager.Data.getUserMoney());
		GameRun.NoErrors();
	}
}
