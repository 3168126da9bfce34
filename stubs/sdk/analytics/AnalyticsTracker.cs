// Stand-in for the analytics SDK's tracker: records the calls and sends nothing.
namespace analytics
{
	public static class AnalyticsTracker
	{
		public static int pageViewCount;

		public static void DispatchPageView() {
			pageViewCount++;
		}
	}
}
