// Stand-in for the native app plugin: calls nothing.
namespace native
{
	public static class AppPlugin
	{
		public static void Init(object lang, bool printLog, object key) {
		}

		public static void Finish() {
		}
	}
}
