// Stand-in for the vendor framework's Language: the current language (Japanese) and the soft-label and text translation tables.
using System;
using System.Collections.Generic;

namespace bririlin.unity.util
{
	// A table row is {Japanese key, English, further languages...} (softkey.txt / text.txt, one row per line, TAB-separated).
	// The Japanese text is the key itself; in another language the row's column for it is returned, and a text that has
	// no row (or an empty column) is returned unchanged.
	public class Language
	{
		// language ids = table columns
		private const int JAPANESE = 0;
		private const int ENGLISH = 1;
		private static readonly string[] CODES = { "ja-JP", "en-US" };

		private static int language_ = JAPANESE;
		private static Dictionary<string, string[]> softLabels_ = new Dictionary<string, string[]>();
		private static Dictionary<string, string[]> texts_ = new Dictionary<string, string[]>();
		// texts_ keyed with newlines written as "<br>"
		private static Dictionary<string, string[]> textsBr_ = new Dictionary<string, string[]>();

		public static int Get()
		{
			return language_;
		}

		public static void Set(int language)
		{
			language_ = language;
		}

		public static bool Japanese()
		{
			return language_ == JAPANESE;
		}

		public static bool English()
		{
			return language_ == ENGLISH;
		}

		public static string GetLanguageCode()
		{
			return CODES[language_];
		}

		// year and month drawn the Japanese way (year first, with kanji units)
		public static bool IsJapaneseStyleCalendar()
		{
			return language_ == JAPANESE;
		}

		public static void SetSoftLabelTable(string[][] table)
		{
			softLabels_ = MakeTable(table, false);
		}

		public static void SetTextTable(string[][] table)
		{
			texts_ = MakeTable(table, false);
			textsBr_ = MakeTable(table, true);
		}

		public static string TranslateSoftLabel(string label)
		{
			return Translate(softLabels_, label, label);
		}

		// br: a newline and "<br>" are the same when matching the text with the table's keys
		public static string TranslateText(string text, bool br)
		{
			if (!br) {
				return Translate(texts_, text, text);
			}
			return Translate(textsBr_, text, text.Replace("\n", "<br>"));
		}

		// the translated text with <0>, <1>, ... replaced by the TAB-separated args
		public static string LT(string text, string args)
		{
			return StringUtil.Replace(TranslateText(text, true), args);
		}

		private static Dictionary<string, string[]> MakeTable(string[][] table, bool br)
		{
			Dictionary<string, string[]> d = new Dictionary<string, string[]>();
			for (int i = 0; i < table.Length; i++) {
				if (table[i].Length == 0) {
					continue;
				}
				d[br ? table[i][0].Replace("\n", "<br>") : table[i][0]] = table[i];
			}
			return d;
		}

		private static string Translate(Dictionary<string, string[]> table, string text, string key)
		{
			string[] row;
			if (language_ == JAPANESE || !table.TryGetValue(key, out row)) {
				return text;
			}
			if (language_ >= row.Length || row[language_].Length == 0) {
				return text;
			}
			return row[language_];
		}
	}
}
