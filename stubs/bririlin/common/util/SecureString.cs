// Stand-in for the vendor framework's secure value helpers: stored strings and ints read back as plain values (kept plain here).
using System;

namespace bririlin.common.util
{
	public static class SecureString
	{
		public static string ToString(string value)
		{
			return value;
		}

		public static int Get(this int value)
		{
			return value;
		}
	}
}
