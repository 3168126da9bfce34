// Stand-in for the Java emulation layer's Long: long parsing.
using System;
using System.Globalization;

namespace java.lang
{
	public static class JLong
	{
		public static long ParseLong(string s)
		{
			return long.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}
	}
}
