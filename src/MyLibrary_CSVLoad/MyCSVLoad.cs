using UnityEngine;

namespace MyLibrary_CSVLoad {
	/// <summary>
	/// CSVテーブルの読み込み。グリッドは [行, 列] で、解析は LibCsvParser に任せる。
	/// </summary>
	public class MyCSVLoad {

		//CSVを2次元配列にする
		public static string[,] CSVLoad (TextAsset csvText, bool bWait = false) {
			return LibCsvParser.CSVLoad (ref csvText);
		}

		//区切り文字を改行に置き換える
		public static string _TextReplacement (string strText, char cMark) {
			return strText.Replace (cMark, '\n');
		}
	}
}
