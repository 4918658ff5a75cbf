/*
 * Moves from MainScene to MiniGame and back through the MoveScene button, checking that the old
 * scene stays while the black-out fades in, that the next scene then loads, and that the
 * TimeManager and AudioManager instances and the countTime timer outlive both moves.
 */
using UnityEngine;
using Xunit;

public class SceneMoveTests {
	[Fact]
	public void AMoveFadesLoadsTheNextSceneAndKeepsTheLastingObjects() {
		GameRun.StartPastTutorial();
		TimeManager time = TimeManager.instance;
		AudioManager audio = AudioManager.instance;
		GameMainManager game = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		GameRun.Tap("MoveScene", "MiniGame");
		GameRun.Steps(0.3f);
		Assert.Equal("MainScene", EngineLoop.ActiveScene);
		// 0.3 s in, the scene has not changed yet and the black-out tween is heading to full
		// opacity.
		Assert.Equal(1f, game.goPanel5.transform.Find("CommonBlackOut(Clone)").GetComponent<TweenAlpha>().to);
		GameRun.Steps(0.5f);
		Assert.Equal("MiniGame", EngineLoop.ActiveScene);
		// A destroyed Unity object compares equal to null, so this checks that MainScene's manager
		// was destroyed with its scene.
		Assert.True(game == null);
		Assert.True(time != null && TimeManager.instance == time && time.IsInvoking("countTime"));
		Assert.True(audio != null && AudioManager.instance == audio);
		GameRun.Tap("MoveScene", "MainScene");
		GameRun.Steps(1f);
		Assert.Equal("MainScene", EngineLoop.ActiveScene);
		Assert.True(time != null && TimeManager.instance == time);
		Assert.True(audio != null && AudioManager.instance == audio);
		GameRun.NoErrors();
	}
}
