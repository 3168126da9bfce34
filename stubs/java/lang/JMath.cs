// Stand-in for the Java emulation layer's Math: absolute values and trigonometry in radians.
using System;

namespace java.lang
{
	public static class JMath
	{
		public static int Abs(int v)
		{
			return v < 0 ? unchecked(-v) : v;
		}

		public static long Abs(long v)
		{
			return v < 0 ? unchecked(-v) : v;
		}

		public static float Abs(float v)
		{
			return Math.Abs(v);
		}

		public static double Abs(double v)
		{
			return Math.Abs(v);
		}

		public static double Sin(double a)
		{
			return Math.Sin(a);
		}

		public static double Cos(double a)
		{
			return Math.Cos(a);
		}

		public static double Sqrt(double v)
		{
			return Math.Sqrt(v);
		}
	}
}
