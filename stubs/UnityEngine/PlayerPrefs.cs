// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): int and string values kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		class Entry { public string type { get; set; } public string value { get; set; } }

		static Dictionary<string, Entry> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, Entry> Values() {
			string file = FilePath;
			if (values == null || loadedFrom != file) {
				values = File.Exists(file)
					? JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(file))
					: new Dictionary<string, Entry>();
				loadedFrom = file;
			}
			return values;
		}

		static void Set(string key, string type, string value) {
			Values()[key] = new Entry { type = type, value = value };
			// Each set writes the whole file at once. Unity keeps changes in memory until Save is
			// called or the application quits.
			Save();
		}

		static Entry Get(string key, string type) {
			Entry e;
			return Values().TryGetValue(key, out e) && e.type == type ? e : null;
		}

		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			Entry e = Get(key, "int");
			return e == null ? defaultValue : int.Parse(e.value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static void SetString(string key, string value) { Set(key, "string", value); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) {
			Entry e = Get(key, "string");
			return e == null ? defaultValue : e.value;
		}

		public static bool HasKey(string key) { return Values().ContainsKey(key); }

		public static void DeleteKey(string key) {
			if (Values().Remove(key)) Save();
		}

		public static void DeleteAll() {
			Values().Clear();
			Save();
		}

		public static void Save() {
			Dictionary<string, Entry> v = Values();
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(v));
		}
	}
}
