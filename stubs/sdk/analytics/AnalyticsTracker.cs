// Stand-in for the analytics SDK's tracker: sends nothing.
namespace analytics
{
	public static class AnalyticsTracker
	{
		public static void DispatchPageView() {
		}
	}
}
