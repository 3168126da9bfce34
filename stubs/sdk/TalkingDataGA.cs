// Stand-in for the TalkingData analytics SDK: records the calls and calls nothing.
public static class TalkingDataGA
{
	public static int adCallCount;
	public static string lastAdArgument;
	public static int quitCallCount;

	public static void DoCallAD(string argument) {
		adCallCount++;
		lastAdArgument = argument;
	}

	public static void DoSDKCallQuit() {
		quitCallCount++;
	}
}
