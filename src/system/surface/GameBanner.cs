using System;
using bririlin.unity.surface;

namespace system.surface
{
	public class GameBanner : SurfaceBase
	{
		public static GameBanner GetInstance() {
			throw new NotImplementedException("forms and soft keys");
		}
		public void SetLocation(int p0, int viewHeight) {
			throw new NotImplementedException("forms and soft keys");
		}
		public void SetSize(int curWidth, int adHeight) {
			throw new NotImplementedException("forms and soft keys");
		}
	}
}
