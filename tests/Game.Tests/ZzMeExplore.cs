using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ZzMeExplore {
	static void Log(string s) { File.AppendAllText("/tmp/me/explore.log", s + "\n"); }
	[Fact]
	public void Explore() {
		if (Environment.GetEnvironmentVariable("ME_EXPLORE") != "5") return;
		File.WriteAllText("/tmp/me/explore.log", "");
		string save = GameRun.StartPastTutorial();
		CharaDataManager.Data.updateCharaParamMulti(1, new[] { "No", "iEvol", "start", "evol" }, new[] { "A3_1", "2", (DateTime.Now - TimeSpan.FromHours(130)).ToBinary().ToString(), (DateTime.Now + TimeSpan.FromHours(100)).ToString() });
		GameMainManager game = GameRun.Reopen(save);
		EvolutionManager em = game.GetComponent<EvolutionManager>();
		Log("die " + em.getDie() + " evol " + em.getEvol());
		for (int i = 0; i < 40; i++) {
			GameRun.Steps(1f);
			Log($"t={Time.time:F1} text='{TextChange.Instance.uilTextObj?.text}' fn={TextChange.Instance.goTextBg.GetComponent<BtnMng>().strFuncName} scene={EngineLoop.ActiveScene} errs={EngineLoop.Errors.Count}");

		}
		foreach (var e in EngineLoop.Errors) Log(e.ToString());
	}
}
