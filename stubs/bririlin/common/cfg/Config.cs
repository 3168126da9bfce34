// Stand-in for the vendor framework's Config: the build's fixed edition settings and the debug switches.
using System;

namespace bririlin.common.cfg
{
	public static class Config
	{
		public const bool TRIAL_VERSION = true;
		public const bool REGIST_ENABLE = true;
		public const int AD_SIZE = 0;
		public const string BASE64_PUBLIC_KEY = "";

		public static bool DEBUG = false;
		public static bool PRINT = false;
		public static bool DEBUG_CMD = false;
		public static bool DEBUG_FAST = false;
		public static bool DEBUG_MONEYUP = false;
		public static bool DEBUG_SLOW = false;
		public static bool SHOW_DEBUG = false;
		public static bool PTW = false;
		public static bool FPS_UNLIMITED = false;
	}
}
