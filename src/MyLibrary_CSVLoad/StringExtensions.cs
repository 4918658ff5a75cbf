/*
 * Turns half-width ASCII into full-width. A space becomes U+3000, '!'..'~' move by one fixed
 * offset into U+FF01..U+FF5E, and any other char passes through unchanged.
 */
using System.Text;

/// <summary>
/// 半角の英数字・記号を全角にする
/// </summary>
public static class StringWidthConverter {

	public static string ConvertToFullWidth (string strText) {
		StringBuilder sb = new StringBuilder (strText.Length);
		foreach (char c in strText) {
			if (c == ' ') {
				sb.Append ('\u3000');
			} else if (c >= '!' && c <= '~') {
				// Examples: '!' (0x21) gives U+FF01, 'A' (0x41) gives U+FF21 and '~' (0x7E) gives
				// U+FF5E.
				sb.Append ((char)(c - '!' + '\uFF01'));
			} else {
				sb.Append (c);
			}
		}
		return sb.ToString ();
	}
}

namespace MyLibrary_CSVLoad.StringExtensions {
	public static class StringWidthExtensions {
		//"123".ConvertToFullWidth() で全角にする
		public static string ConvertToFullWidth (this string strText) {
			return StringWidthConverter.ConvertToFullWidth (strText);
		}
	}
}
