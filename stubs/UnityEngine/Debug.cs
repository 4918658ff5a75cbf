// Stand-in for the Unity engine (UnityEngine.Debug): writes the log to the console.
using System;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
		public static void LogFormat(string format, params object[] args) {
			Console.WriteLine(string.Format(format, args));
		}
		public static void LogError(object message) {
			Console.Error.WriteLine(message);
		}
	}
}
