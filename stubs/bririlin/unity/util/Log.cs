// Stand-in for the vendor framework's Log: debug messages to standard error while Config.PRINT is on.
using System;
using bririlin.common.cfg;

namespace bririlin.unity.util
{
	public static class Log
	{
		public static void Info(string message)
		{
			Info(message, null);
		}

		public static void Info(Exception e)
		{
			Info(null, e);
		}

		public static void Info(string message, Exception e)
		{
			if (!Config.PRINT) {
				return;
			}
			if (message != null) {
				Console.Error.WriteLine(message);
			}
			if (e != null) {
				Console.Error.WriteLine(e.ToString());
			}
		}
	}
}
