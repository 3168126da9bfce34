// Stand-in for the Java emulation layer's string methods: Java-style length, charAt and substring.
using System;

namespace java.lang
{
	public static class StringEx
	{
		public static int Length(this string s)
		{
			return s.Length;
		}

		public static char CharAt(this string s, int index)
		{
			return s[index];
		}

		public static string SubstringJ(string s, int begin)
		{
			return s.Substring(begin);
		}

		public static string SubstringJ(string s, int begin, int end)
		{
			return s.Substring(begin, end - begin);
		}
	}
}
