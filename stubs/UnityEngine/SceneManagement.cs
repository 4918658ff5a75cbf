// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loads handed on to the player loop (EngineLoop).
namespace UnityEngine.SceneManagement {
	public struct Scene {
		string _name;
		internal Scene(string name) { _name = name; }
		public string name { get { return _name; } }
	}

	public static class SceneManager {
		/// <summary>The load happens at the end of the frame: objects not kept by DontDestroyOnLoad go, then the host fills the scene.</summary>
		public static void LoadScene(string sceneName) {
			EngineLoop.LoadScene(sceneName);
		}

		public static Scene GetActiveScene() {
			return new Scene(EngineLoop.ActiveScene);
		}
	}
}
