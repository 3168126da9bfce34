// Stand-in for the native app plugin: records Init and Finish and calls nothing.
namespace native
{
	public static class AppPlugin
	{
		public static int initCount;
		public static int finishCount;
		public static object language;
		public static bool print;
		public static object publicKey;

		public static void Init(object lang, bool printLog, object key) {
			initCount++;
			language = lang;
			print = printLog;
			publicKey = key;
		}

		public static void Finish() {
			finishCount++;
		}
	}
}
