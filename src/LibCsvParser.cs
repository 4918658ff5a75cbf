/*
 * Turns CSV text into a two-dimensional string grid. The text is split on newline characters, each
 * line is split into fields by a regular expression, and the grid width comes from the first line.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Linq;

public class LibCsvParser : MonoBehaviour {

  public static string[,] CSVLoad( ref TextAsset csvtext ){
      string[,] dataString = LibCsvParser.SplitCsvGrid(csvtext.text);
	  return dataString;
	}

	public static string[,] CSVLoad( string csvtext ){
		string[,] dataString = LibCsvParser.SplitCsvGrid(csvtext);
		return dataString;
	}


  

  public static string[,] SplitCsvGrid (string csvText)
  {
      string[] lines = csvText.Split ("\n" [0]);

      // 先頭行から列数を調べる
      int tmp_column = 0;
      {
          int i = 0;
          // The body runs once and breaks, so only the first line sets the width.
          while(i < lines.Length) {

              string[] tmp_dataCells = LibCsvParser.SplitCsvLine (lines[i]);
              tmp_column = Mathf.Max (tmp_column, tmp_dataCells.Length);
              break;
          }
      }
      int data_column = tmp_column;
      // 行数は調べなくてもわかるので、2次元配列を作れるように初期化
      string[,] outputGrid = new string[lines.Length-1,data_column-1];
        for (int y = 0; y < lines.Length-1; y++) {
          string[] row_values = LibCsvParser.SplitCsvLine (lines[y]);
          // Rows with fewer fields leave their trailing cells null, and fields past the width are
          // not copied. Doubled quotes become single quotes.
          for (int x = 0; x < Mathf.Min (row_values.Length, data_column)-1; x++) {
              outputGrid [y, x] = row_values [x];
              // ここではちゃんと2次元目を指定してあげないと動いてくれない
              outputGrid [y, x] = outputGrid [y, x].Replace ("\"\"", "\"");
          }
      }

      return outputGrid;
  }



  public static string[] SplitCsvLine (string line)
  {
    // Each match is one field: empty before a comma or line break, quoted text that may hold
    // doubled quotes, or a run without commas or line breaks. ExplicitCapture makes group 1 the x
    // capture.
    return (from System.Text.RegularExpressions.Match m in Regex.Matches(line, @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",RegexOptions.ExplicitCapture)
                select m.Groups [1].Value).ToArray<string> ();
  }
}
