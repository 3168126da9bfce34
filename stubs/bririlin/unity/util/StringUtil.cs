// Stand-in for the vendor framework's StringUtil: string splitting, replacing and formatting helpers.
using System;
using System.Collections.Generic;
using System.Text;

namespace bririlin.unity.util
{
	public static class StringUtil
	{
		// fields keep empty inner ones; an empty last field (and so the empty string) gives nothing
		public static string[] Split(string str, string sep)
		{
			return Split(str, sep, false, false, true);
		}

		public static string[] Split(string str, string sep, bool trim, bool skipEmpty, bool dropLastEmpty)
		{
			List<string> fields = new List<string>();
			int start = 0;
			while (true) {
				int index = str.IndexOf(sep, start, StringComparison.Ordinal);
				bool last = index < 0;
				string field = last ? str.Substring(start) : str.Substring(start, index - start);
				if (trim) {
					field = field.Trim();
				}
				if (!(field.Length == 0 && (skipEmpty || (last && dropLastEmpty)))) {
					fields.Add(field);
				}
				if (last) {
					break;
				}
				start = index + sep.Length;
			}
			return fields.ToArray();
		}

		// replaces <0>, <1>, ... with the TAB-separated fields of arg
		public static string Replace(string text, string arg)
		{
			if (arg == null) {
				return text;
			}
			string[] args = Split(arg, "\t", false, false, false);
			for (int i = 0; i < args.Length; i++) {
				text = text.Replace("<" + i + ">", args[i]);
			}
			return text;
		}

		public static string Replace(string text, string oldStr, string newStr)
		{
			return text.Replace(oldStr, newStr);
		}

		public static string FormatString(string str, int len)
		{
			return FormatString(str, len, ' ', false);
		}

		public static string FormatString(string str, int len, char padding)
		{
			return FormatString(str, len, padding, false);
		}

		// pads to len with the padding char, on the left unless right is set
		public static string FormatString(string str, int len, char padding, bool right)
		{
			if (str.Length >= len) {
				return str;
			}
			string pad = new string(padding, len - str.Length);
			return right ? str + pad : pad + str;
		}

		// the lines of a UTF-8 text file in the jar, or null when the jar has no such file
		public static string[] LoadStringArray(JarInflater jar, string name)
		{
			if (!jar.Exist(name)) {
				return null;
			}
			string text = Encoding.UTF8.GetString(jar.GetData(name)).Replace("\r", "");
			List<string> lines = new List<string>(text.Split('\n'));
			while (lines.Count > 0 && lines[lines.Count - 1].Length == 0) {
				lines.RemoveAt(lines.Count - 1);
			}
			return lines.ToArray();
		}
	}
}
