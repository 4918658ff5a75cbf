// Stand-in for PlayerPrefsX (arrays in PlayerPrefs), written from what the game's code calls; a bool array is kept as a string of '1' and '0'.
using System.Text;
using UnityEngine;

public static class PlayerPrefsX {

	public static void SetBoolArray(string key, bool[] boolArray) {
		StringBuilder sb = new StringBuilder(boolArray.Length);
		foreach (bool b in boolArray) {
			sb.Append(b ? '1' : '0');
		}
		PlayerPrefs.SetString(key, sb.ToString());
	}

	// A key that is not there gives an empty array.
	public static bool[] GetBoolArray(string key) {
		if (!PlayerPrefs.HasKey(key)) {
			return new bool[0];
		}
		string s = PlayerPrefs.GetString(key);
		bool[] arr = new bool[s.Length];
		for (int i = 0; i < s.Length; i++) {
			arr[i] = s[i] == '1';
		}
		return arr;
	}
}
