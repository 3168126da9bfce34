// Stand-in for the TalkingData analytics SDK: calls nothing.
public static class TalkingDataGA
{
	public static void DoCallAD(string argument) {
	}

	public static void DoSDKCallQuit() {
	}
}
