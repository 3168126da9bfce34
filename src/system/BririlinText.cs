/*
 * Returns display text for a source string. The platform language table is tried first; Japanese
 * returns the source unchanged; otherwise a built-in table is searched, matching its first column
 * against the text with line breaks written as <br>.
 */
using bririlin.unity.util;

namespace system
{
	public class BririlinText
	{
		/// <summary>
		/// Set after the table's own line breaks are converted, so the conversion runs only once.
		/// </summary>
		static bool convertTranslateTable_;
		
		static readonly string [][] TRANSLATE_TABLE = new string[][] {};

		public static string LT(string text)
		{
			string t = Language.TranslateText(text, true);
			// A value-different result means the language table had an entry, and it wins.
			if (t != text) {
				return t;
			}
			if (Language.Japanese()) {
				return text;
			}
			int i, j;
			if (!convertTranslateTable_) {
				for (i = 0; i < TRANSLATE_TABLE.Length; i++) {
					for (j = 0; j < TRANSLATE_TABLE[i].Length; j++) {
						TRANSLATE_TABLE[i][j] = StringUtil.Replace(TRANSLATE_TABLE[i][j], "\n", "<br>");
					}
				}
				convertTranslateTable_ = true;
			}
			string lineConverted = StringUtil.Replace(text, "\n", "<br>");
			const int k = 1;
			for (i = 0; i < TRANSLATE_TABLE.Length; i++) {
				// Rows with fewer than two entries are skipped; column 1 holds the replacement.
				if (k < TRANSLATE_TABLE[i].Length && TRANSLATE_TABLE[i][0].Equals(lineConverted)) {
					return TRANSLATE_TABLE[i][k];
				}
			}
			// No match returns the input with its original line breaks.
			return text;
		}

		public static string LT(string text, string arg)
		{
			// The text is translated first, then arg is substituted through StringUtil.Replace.
			return StringUtil.Replace(LT(text), arg);
		}

		public static string LT(string text, int arg)
		{
			// The number is turned into its decimal string before substitution.
			return StringUtil.Replace(LT(text), java.lang.JString.ValueOf(arg));
		}
	}
}
