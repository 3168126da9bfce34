// Stand-in for the Java emulation layer's System: array copying and the wall clock.
using System;

namespace java.lang
{
	public static class JSystem
	{
		public static void Arraycopy(Array src, int srcPos, Array dest, int destPos, int length)
		{
			Array.Copy(src, srcPos, dest, destPos, length);
		}

		public static long CurrentTimeMillis()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}
	}
}
