// Stand-in for the vendor framework's Image: a blank picture of a given size whose pixels are kept in an int array (art is missing; nothing is shown).
using System;

namespace bririlin.unity.ui
{
	public class Image
	{
		public enum Format { Default, ARGB32, RGB24 }

		public enum Filter { Default, Point }

		private int width_;
		private int height_;
		// 0xAARRGGBB (RGB24: 0xRRGGBB), row-major; null after Dispose
		private int[] pixels_;

		public Image(int width, int height)
		{
			width_ = width;
			height_ = height;
			pixels_ = new int[width * height];
		}

		public static Image CreateImage(int width, int height, Format format, Filter filter)
		{
			return new Image(width, height);
		}

		public int GetWidth()
		{
			return width_;
		}

		public int GetHeight()
		{
			return height_;
		}

		public int GetRGBPixel(int x, int y)
		{
			return pixels_[y * width_ + x];
		}

		public void SetRGBPixel(int x, int y, int color)
		{
			pixels_[y * width_ + x] = color;
		}

		public void Dispose()
		{
			pixels_ = null;
		}
	}
}
