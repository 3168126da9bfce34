// Stand-in for the Java emulation layer's Float: the NaN test.
using System;

namespace java.lang
{
	public static class JFloat
	{
		public static bool IsNaN(float value)
		{
			return float.IsNaN(value);
		}
	}
}
