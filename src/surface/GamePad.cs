using System;
using bririlin.unity.surface;
using bririlin.unity.util;

namespace surface
{
	public class GamePad : SurfaceBase
	{
		public const float SIZE_FULL = 0;
		public static int SIZE_PLAIN;
		public const float SIZE_PLAIN_MIN = 0;
		public static bool versionVisible_;
		public bool visibleTouchRange_;
		public int GetHeight() {
			throw new NotImplementedException("forms and soft keys");
		}
		public static GamePad GetInstance() {
			throw new NotImplementedException("forms and soft keys");
		}
		public int GetMode() {
			throw new NotImplementedException("forms and soft keys");
		}
		public float GetScaleRatio() {
			throw new NotImplementedException("forms and soft keys");
		}
		public int GetWidth() {
			throw new NotImplementedException("forms and soft keys");
		}
		public bool IsTouch() {
			throw new NotImplementedException("forms and soft keys");
		}
		public static void Load(JarInflater e) {
			throw new NotImplementedException("forms and soft keys");
		}
		public void SetHeight(int padHeight) {
			throw new NotImplementedException("forms and soft keys");
		}
		public void SetLocation(int p0, int p1) {
			throw new NotImplementedException("forms and soft keys");
		}
		public void SetMode(int gamePadMode) {
			throw new NotImplementedException("forms and soft keys");
		}
		public void SetScaleRatio(float p0) {
			throw new NotImplementedException("forms and soft keys");
		}
		public void SetSize(int width, int viewHeight) {
			throw new NotImplementedException("forms and soft keys");
		}
	}
}
