// Stand-in for the vendor framework's Seb (sprite animation): frames of layered sprites; art is missing, so drawing draws nothing.
using System;

namespace bririlin.unity.ui
{
	// A sprite is int[8]: [0] unused, [1] image index (negative = pseudo-sprite), [2],[3] source x,y, [4],[5] width,height,
	// [6],[7] destination offset x,y. A placeholder seb (see ResourceManager) has every sprite {0, 0, 0, 0, w, h, 0, 0}.
	public class Seb
	{
		private ResourceManager manager_;
		// sprites_[frame][layer]
		private int[][][] sprites_;
		private int frame_;

		public Seb(ResourceManager manager, int frames, int layers, int width, int height)
		{
			manager_ = manager;
			sprites_ = new int[frames][][];
			for (int f = 0; f < frames; f++) {
				sprites_[f] = new int[layers][];
				for (int l = 0; l < layers; l++) {
					sprites_[f][l] = new int[] { 0, 0, 0, 0, width, height, 0, 0 };
				}
			}
		}

		public ResourceManager GetManager()
		{
			return manager_;
		}

		public int GetMaxFrame()
		{
			return sprites_.Length;
		}

		public int GetLayersNum()
		{
			int n = 0;
			for (int f = 0; f < sprites_.Length; f++) {
				n = Math.Max(n, sprites_[f].Length);
			}
			return n;
		}

		public int[][] GetSprites(int frame)
		{
			return sprites_[frame];
		}

		public int[] GetSprite(int frame, int layer)
		{
			return sprites_[frame][layer];
		}

		// {x, y, w, h} around the frame's drawn sprites (image sprites and the -2/-3/-4 primitives); all 0 when there are none
		public short[] GetBoundingRect(int frame)
		{
			return GetBoundingRect(frame, frame + 1);
		}

		// around every frame
		public short[] GetBoundingRect()
		{
			return GetBoundingRect(0, sprites_.Length);
		}

		// advances the animation frame the frameless Draw uses
		public void Frame()
		{
			if (sprites_.Length > 0) {
				frame_ = (frame_ + 1) % sprites_.Length;
			}
		}

		public void Draw(Graphics g, float x, float y, Image[] img)
		{
			DrawFrame(g, x, y, img, frame_, -1);
		}

		// layer -1 = all layers
		public void Draw(Graphics g, float x, float y, Image[] img, int layer)
		{
			DrawFrame(g, x, y, img, frame_, layer);
		}

		public void DrawFrame(Graphics g, float x, float y, Image[] img, int frame)
		{
			DrawFrame(g, x, y, img, frame, -1);
		}

		// art is missing: nothing is drawn
		public void DrawFrame(Graphics g, float x, float y, Image[] img, int frame, int layer)
		{
		}

		private short[] GetBoundingRect(int from, int to)
		{
			int xmin = int.MaxValue;
			int ymin = int.MaxValue;
			int xmax = int.MinValue;
			int ymax = int.MinValue;
			for (int f = from; f < to; f++) {
				for (int l = 0; l < sprites_[f].Length; l++) {
					int[] s = sprites_[f][l];
					if (s[1] >= 0 || s[1] == -2 || s[1] == -3 || s[1] == -4) {
						xmin = Math.Min(xmin, s[6]);
						ymin = Math.Min(ymin, s[7]);
						xmax = Math.Max(xmax, s[6] + s[4]);
						ymax = Math.Max(ymax, s[7] + s[5]);
					}
				}
			}
			if (xmin == int.MaxValue) {
				return new short[4];
			}
			return new short[] { (short)xmin, (short)ymin, (short)(xmax - xmin), (short)(ymax - ymin) };
		}
	}
}
