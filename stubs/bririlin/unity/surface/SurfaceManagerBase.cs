// Stand-in for the vendor framework's surface manager: the surfaces on the screen, their layout when the screen
// changes, their drawing after the forms, and the delivery of touches to them.
using bririlin.unity.ui;
using java.util;

namespace bririlin.unity.surface
{
	public class SurfaceManagerBase
	{
		protected Vector surfaceList_ = new Vector();
		private int layoutWidth_ = -1;
		private int layoutHeight_ = -1;
		private SurfaceBase touched_;
		private int lastX_;
		private int lastY_;

		public virtual void AdjustSurfaceLayout() {
		}

		// lays the surfaces out again when forced or when the screen size changed since the last layout
		public void CheckScreenRotation(bool force) {
			IApplication app = IApplication.GetCurrentApp();
			if (!force && app.GetWidth() == layoutWidth_ && app.GetHeight() == layoutHeight_) {
				return;
			}
			layoutWidth_ = app.GetWidth();
			layoutHeight_ = app.GetHeight();
			AdjustSurfaceLayout();
		}

		public virtual void Draw(Graphics g) {
			for (int i = 0; i < surfaceList_.Size(); i++) {
				((SurfaceBase)surfaceList_.ElementAt(i)).Draw(g);
			}
			DrawComponents(g);
		}

		// outlines every surface
		public virtual void DrawComponents(Graphics g) {
			for (int i = 0; i < surfaceList_.Size(); i++) {
				SurfaceBase surface = (SurfaceBase)surfaceList_.ElementAt(i);
				g.DrawRect(surface.GetX(), surface.GetY(), surface.GetWidth(), surface.GetHeight());
			}
		}

		// host hook: a touch at screen pixel (x, y). A TOUCH_DOWN goes to the surfaces under the point in list order
		// until one takes it; the rest of the gesture (DRAG, UP, END, PINCH) goes to that surface. False: nobody took it.
		public bool DeliverTouch(int type, int x, int y) {
			if (type == TouchEvent.TOUCH_DOWN) {
				touched_ = null;
				lastX_ = x;
				lastY_ = y;
				for (int i = 0; i < surfaceList_.Size(); i++) {
					SurfaceBase surface = (SurfaceBase)surfaceList_.ElementAt(i);
					if (surface.Contains(x, y) && surface.OnTouchEvent(MakeEvent(surface, type, x, y))) {
						touched_ = surface;
						surface.touch_ = true;
						return true;
					}
				}
				return false;
			}
			SurfaceBase target = touched_;
			if (target == null) {
				return false;
			}
			TouchEvent e = MakeEvent(target, type, x, y);
			lastX_ = x;
			lastY_ = y;
			if (type == TouchEvent.TOUCH_END) {
				touched_ = null;
				target.touch_ = false;
			}
			target.OnTouchEvent(e);
			return true;
		}

		// position and movement since the last event, in the surface's own pixels
		private TouchEvent MakeEvent(SurfaceBase surface, int type, int x, int y) {
			float ratio = surface.GetScaleRatio() / 100.0f;
			TouchEvent e = new TouchEvent();
			e.type = type;
			e.x = (int)((x - surface.GetX()) / ratio);
			e.y = (int)((y - surface.GetY()) / ratio);
			e.dx = (int)((x - lastX_) / ratio);
			e.dy = (int)((y - lastY_) / ratio);
			return e;
		}
	}
}
