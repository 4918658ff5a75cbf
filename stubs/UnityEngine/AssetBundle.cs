// Stand-in for the Unity engine (UnityEngine.AssetBundle, Caching): a bundle is a folder of the asset server stand-in; text files give TextAssets, the rest blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public class AssetBundle : Object {
		readonly string folder;
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal AssetBundle(string folder) {
			this.folder = folder;
			name = Path.GetFileName(folder.TrimEnd('/', '\\'));
		}

		/// <summary>The files' paths below the bundle's folder, lower case and '/' separated, e.g. "assets/text/tutorial.csv".</summary>
		public string[] GetAllAssetNames() {
			return new List<string>(Files().Keys).ToArray();
		}

		SortedDictionary<string, string> Files() {
			var files = new SortedDictionary<string, string>(StringComparer.Ordinal);
			foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
				files[Path.GetRelativePath(folder, file).Replace('\\', '/').ToLowerInvariant()] = file;
			return files;
		}

		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

		/// <summary>The name is a full asset path or a file name without extension, matched case-insensitively.</summary>
		public Object LoadAsset(string name, Type type) {
			string key = name.ToLowerInvariant();
			foreach (KeyValuePair<string, string> asset in Files())
				if (asset.Key == key || Path.GetFileNameWithoutExtension(asset.Key) == key) return Load(asset.Key, asset.Value, type);
			return type == typeof(TextAsset) ? null : Resources.Placeholder(loaded, key, Path.GetFileNameWithoutExtension(name), type);
		}

		public T[] LoadAllAssets<T>() where T : Object {
			List<T> list = new List<T>();
			foreach (KeyValuePair<string, string> asset in Files()) {
				bool text = TextAsset.IsText(asset.Key);
				if (text ? typeof(T).IsAssignableFrom(typeof(TextAsset)) : typeof(T) != typeof(TextAsset)) list.Add((T)Load(asset.Key, asset.Value, typeof(T)));
			}
			return list.ToArray();
		}

		Object Load(string asset, string file, Type type) {
			if (TextAsset.IsText(asset) && type.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
			if (type == typeof(TextAsset)) return null;
			return Resources.Placeholder(loaded, asset, Path.GetFileNameWithoutExtension(file), type);
		}

		/// <summary>The bundle is gone after this; with true, the assets loaded from it go too.</summary>
		public void Unload(bool unloadAllLoadedObjects) {
			if (unloadAllLoadedObjects)
				foreach (Object o in loaded.Values) if (o) DestroyImmediate(o is Component c ? c.gameObject : o);
			loaded.Clear();
			destroyed = true;
		}
	}

	public static class Caching {
		/// <summary>The version last downloaded for each bundle URL.</summary>
		internal static readonly Dictionary<string, int> versions = new Dictionary<string, int>();

		public static bool CleanCache() {
			versions.Clear();
			return true;
		}
	}
}
