// Stand-in for the vendor framework's SurfaceBase: a rectangle of the screen (position and size in screen pixels,
// scale ratio = screen pixels per 100 of its own pixels) that draws itself and takes touches.
using bririlin.unity.ui;

namespace bririlin.unity.surface
{
	public class SurfaceBase
	{
		private int x_;
		private int y_;
		private int width_;
		private int height_;
		private float scaleRatio_ = 100.0f;
		internal bool touch_;

		public int GetX() {
			return x_;
		}

		public int GetY() {
			return y_;
		}

		public int GetWidth() {
			return width_;
		}

		public int GetHeight() {
			return height_;
		}

		public void SetLocation(int x, int y) {
			x_ = x;
			y_ = y;
		}

		public void SetSize(int width, int height) {
			width_ = width;
			height_ = height;
		}

		public void SetHeight(int height) {
			height_ = height;
		}

		public void SetScaleRatio(float ratio) {
			scaleRatio_ = ratio;
		}

		public float GetScaleRatio() {
			return scaleRatio_;
		}

		// whether a touch taken by this surface is going on (from its TOUCH_DOWN to its TOUCH_END)
		public bool IsTouch() {
			return touch_;
		}

		// a touch in this surface's own pixels; true takes the touch (and the rest of its gesture)
		public virtual bool OnTouchEvent(TouchEvent e) {
			return false;
		}

		public virtual void Draw(Graphics g) {
		}

		internal bool Contains(int x, int y) {
			return x_ <= x && x < x_ + width_ && y_ <= y && y < y_ + height_;
		}
	}
}
