// Stand-in for the vendor framework's FastMath: float math with angles in degrees.
using System;

namespace bririlin.unity.m3d4.util3d
{
	public static class FastMath
	{
		public static float Abs(float v)
		{
			return Math.Abs(v);
		}

		public static float Sin(float degree)
		{
			return (float)Math.Sin(degree * Math.PI / 180.0);
		}

		public static float Cos(float degree)
		{
			return (float)Math.Cos(degree * Math.PI / 180.0);
		}

		public static float Sqrt(float v)
		{
			return (float)Math.Sqrt(v);
		}
	}
}
