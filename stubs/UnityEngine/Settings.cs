// Stand-in for Unity's Application and QualitySettings: the frame settings the game writes, kept as plain values.
namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}
}
