// Stand-in for the ad banner surface under the game view: this build shows no ads, so it stays empty.
using bririlin.unity.surface;

namespace system.surface
{
	public class GameBanner : SurfaceBase
	{
		private static GameBanner instance_;

		public static GameBanner GetInstance()
		{
			if (instance_ == null) {
				instance_ = new GameBanner();
			}
			return instance_;
		}
	}
}
