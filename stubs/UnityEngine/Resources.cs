// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset): text files from a Resources folder, blank placeholders for missing art and prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		readonly byte[] _bytes;

		internal TextAsset(string name, byte[] bytes) {
			this.name = name;
			_bytes = bytes;
		}

		public byte[] bytes { get { return _bytes; } }

		public string text {
			get {
				int bom = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(_bytes, bom, _bytes.Length - bom);
			}
		}

		internal static readonly string[] Extensions = { ".txt", ".csv", ".json", ".bytes", ".xml" };

		internal static bool IsText(string file) {
			return Array.IndexOf(Extensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;
		}
	}

	public static class Resources {
		/// <summary>The Resources folder; the host or a test sets it.</summary>
		public static string Folder = "Resources";

		/// <summary>What a prefab holds that a blank placeholder cannot guess (tags, the game's own components), by path; the host fills it and each copy that Instantiate makes of the prefab gets it.</summary>
		public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();

		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		/// <summary>A text file gives a TextAsset (null when a text table is not there); any other asset is a blank placeholder named after the path's last part.</summary>
		public static Object Load(string path, Type systemTypeInstance) {
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) {
				foreach (string ext in TextAsset.Extensions) {
					string file = Path.Combine(Folder, path + ext);
					if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
				}
				if (systemTypeInstance == typeof(TextAsset)) return null;
			}
			Object o = Placeholder(loaded, path, Path.GetFileName(path), systemTypeInstance);
			if (o is GameObject go && Prefabs.TryGetValue(path, out Action<GameObject> fill)) go.fillCopy = fill;
			return o;
		}

		/// <summary>The same blank asset for the same key while it lives: a GameObject (also for a plain Object), a component on one, or an instance of the type.</summary>
		internal static Object Placeholder(Dictionary<string, Object> cache, string key, string name, Type type) {
			key = type.FullName + ":" + key;
			Object o;
			if (cache.TryGetValue(key, out o) && o) return o;
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
				// An asset is not in the scene: Find does not see it and its components do not run.
				GameObject go = GameObject.CreatePlaceholder(name);
				go.isAsset = true;
				o = typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
			} else {
				o = (Object)Activator.CreateInstance(type, true);
				o.name = name;
			}
			cache[key] = o;
			return o;
		}

		public static void UnloadAsset(Object assetToUnload) {
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(loaded))
				if (ReferenceEquals(pair.Value, assetToUnload)) loaded.Remove(pair.Key);
		}

		/// <summary>Forgets the loaded assets that are gone (destroyed, e.g. by a scene load).</summary>
		public static void UnloadUnusedAssets() {
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(loaded))
				if (!pair.Value) loaded.Remove(pair.Key);
		}
	}
}
