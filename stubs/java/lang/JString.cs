// Stand-in for the Java emulation layer's String helpers: building strings from bytes and values.
using System;
using System.Globalization;
using System.Text;

namespace java.lang
{
	public static class JString
	{
		public static string New(byte[] data)
		{
			return Encoding.UTF8.GetString(data);
		}

		public static string ValueOf(int value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		public static string ValueOf(long value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		public static string ValueOf(char value)
		{
			return value.ToString();
		}

		public static string ValueOf(string value)
		{
			return value == null ? "null" : value;
		}
	}
}
