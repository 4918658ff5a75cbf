/*
 * Tests the sound switch in the settings panel and the room music. The switch sets the saved
 * iAudio flag, stops or restarts audio and changes its sprite. The flag and the sprite survive a
 * restart of the same save, and the music follows the background chosen for each room.
 */
using UnityEngine;
using Xunit;

public class SoundTests {
	/// <summary>
	/// Opens the settings and returns the Sound button's sprite; button_sound1 shows sound on and
	/// button_sound2 shows it off.
	/// </summary>
	static UISprite OpenSettings() {
		GameRun.Tap("controlSetting", "1");
		GameRun.Steps(1f);
		GameMainManager game = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		return game.goPanel6.transform.Find("Setting(Clone)/Sound").GetComponent<UISprite>();
	}

	[Fact]
	public void TheSoundButtonSwitchesMusicAndEffectsOffAndOn() {
		GameRun.StartPastTutorial();
		UISprite sound = OpenSettings();
		Assert.Equal("button_sound1", sound.spriteName);
		GameRun.Tap("changeSound");
		Assert.Equal(0, UserDataManager.Data.getUserData("iAudio"));
		Assert.Null(AudioController.music);
		// Turning sound off must stop every effect already played, not only the music.
		Assert.All(AudioController.playedEffects, e => Assert.False(e.isPlaying));
		Assert.Equal("button_sound2", sound.spriteName);
		GameRun.Tap("changeSound");
		Assert.Equal(1, UserDataManager.Data.getUserData("iAudio"));
		Assert.Equal("BGM_layout_standard", AudioController.currentMusicName);
		GameRun.NoErrors();
	}

	[Fact]
	public void TheSoundChoiceSurvivesARestart() {
		string save = GameRun.StartPastTutorial();
		OpenSettings();
		GameRun.Tap("changeSound");
		// Reopening the same save folder checks that the off setting was written to the save, not
		// just kept in memory.
		GameRun.Reopen(save);
		Assert.Equal(0, UserDataManager.Data.getUserData("iAudio"));
		Assert.Equal("button_sound2", OpenSettings().spriteName);
		GameRun.NoErrors();
	}

	[Fact]
	public void TheMusicChangesWithTheRoom() {
		GameRun.StartPastTutorial();
		// Room 2 can only be used with the expansion, so it is unlocked first.
		UserDataManager.Data.setExpansion();
		// Room 2 laid out with the wood background, saved through the InteriorManager as the layout screen saves it.
		InteriorManager im = GameObject.FindGameObjectWithTag("Manager").GetComponent<InteriorManager>();
		im.setRoomNo(2);
		im.interiorParamData["iInterior1"] = "2";
		im.setInteriorParam();
		// Room 1 is selected and reloaded after the save, so the room on screen is room 1 again
		// before the switch to room 2.
		im.setRoomNo(1);
		im.getInteriorParam();
		GameRun.Tap("switchRoom", "2");
		GameRun.Steps(3f);
		Assert.Equal("BGM_layout_wood", AudioController.currentMusicName);
		GameRun.Tap("switchRoom", "1");
		GameRun.Steps(3f);
		Assert.Equal("BGM_layout_standard", AudioController.currentMusicName);
		GameRun.NoErrors();
	}
}
