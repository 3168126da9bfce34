// Stand-in for the vendor framework's Offscreen: an image the game renders into through its own methods. Each drawn
// frame, before the forms draw, every live offscreen runs its static render (the first time only) and its render;
// what they draw is kept in the offscreen's own Graphics and never reaches the screen's record.
using System.Collections.Generic;
using bririlin.unity.ui;

namespace bririlin.unity.graphics
{
	public class Offscreen
	{
		public delegate bool RenderMethod(Graphics g, Offscreen offscreen);
		public delegate void GetLayoutMethod(out int width, out int height, out Image.Format format, out Image.Filter filter);

		private static List<Offscreen> live_ = new List<Offscreen>();
		public Image Image;
		private RenderMethod render_;
		private RenderMethod staticRender_;
		private int flags_;
		private bool staticRendered_;
		private Graphics graphics_ = new Graphics();

		public static Offscreen CreateOffscreen(RenderMethod render, RenderMethod staticRender, GetLayoutMethod layout, int flags) {
			int width;
			int height;
			Image.Format format;
			Image.Filter filter;
			layout(out width, out height, out format, out filter);
			Offscreen offscreen = new Offscreen();
			offscreen.Image = Image.CreateImage(width, height, format, filter);
			offscreen.render_ = render;
			offscreen.staticRender_ = staticRender;
			offscreen.flags_ = flags;
			lock (live_) {
				live_.Add(offscreen);
			}
			return offscreen;
		}

		// renders into the image at once
		public static void Render(Image image, RenderMethod render) {
			Offscreen offscreen = new Offscreen();
			offscreen.Image = image;
			offscreen.graphics_.Begin();
			render(offscreen.graphics_, offscreen);
		}

		internal static void RenderAll() {
			List<Offscreen> live;
			lock (live_) {
				live = new List<Offscreen>(live_);
			}
			foreach (Offscreen offscreen in live) {
				offscreen.RenderFrame();
			}
		}

		private void RenderFrame() {
			graphics_.Begin();
			if (!staticRendered_ && staticRender_ != null) {
				staticRendered_ = true;
				staticRender_(graphics_, this);
			}
			if (render_ != null) {
				render_(graphics_, this);
			}
		}

		// clears what was drawn into the offscreen
		public void Clear(int red, int green, int blue, int alpha) {
			graphics_.Begin();
		}

		public void Dispose() {
			lock (live_) {
				live_.Remove(this);
			}
			if (Image != null) {
				Image.Dispose();
				Image = null;
			}
		}
	}
}
