// Stand-in for the Unity engine (UnityEngine.Application): platform Android, settable language and paths, OpenURL and Quit recorded.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

	public enum SystemLanguage { Chinese, English, French, German, Italian, Japanese, Korean, Spanish }

	public static class Application {
		static readonly string root = Path.Combine(Path.GetTempPath(), "GameStandIn");

		public static SystemLanguage systemLanguage = SystemLanguage.Japanese;
		public static string version = "1.0";
		public static string productName = "Game";

		/// <summary>Every URL passed to OpenURL, in order.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		/// <summary>How many times Quit was called.</summary>
		public static int QuitCount;

		static string _persistentDataPath = Path.Combine(root, "persistent");
		static string _temporaryCachePath = Path.Combine(root, "cache");
		static string _dataPath = Path.Combine(root, "data");

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static string persistentDataPath {
			get { Directory.CreateDirectory(_persistentDataPath); return _persistentDataPath; }
			set { _persistentDataPath = value; }
		}
		public static string temporaryCachePath {
			get { Directory.CreateDirectory(_temporaryCachePath); return _temporaryCachePath; }
			set { _temporaryCachePath = value; }
		}
		public static string dataPath {
			get { return _dataPath; }
			set { _dataPath = value; }
		}

		public static string loadedLevelName { get { return EngineLoop.ActiveScene; } }

		public static void LoadLevel(string name) {
			SceneManagement.SceneManager.LoadScene(name);
		}

		public static void OpenURL(string url) {
			OpenedURLs.Add(url);
		}

		public static void Quit() {
			QuitCount++;
		}

		/// <summary>Writes a blank 1x1 PNG where the screenshot would go (a relative name is under persistentDataPath).</summary>
		public static void CaptureScreenshot(string filename, int superSize) {
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, BlankPng);
		}

		internal static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
	}
}
