// Stand-in for the Unity engine (UnityEngine.Screen, Input, GUI, Rect): plain values, no device.
namespace UnityEngine {
	public enum ScreenOrientation { Portrait }

	public static class Screen {
		public static int width = 720;
		public static int height = 1280;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool fullScreen = true;
	}

	public static class Input {
		/// <summary>The last touch or mouse position in pixels; a test sets it.</summary>
		public static Vector3 mousePosition;
	}

	public struct Rect { }

	public static class GUI {
		public static string TextField(Rect position, string text) {
			return text;
		}
	}
}
