// Stand-in for the Java emulation layer's System: array copying and the wall clock. Frames run in simulated time, so the
// clock is the real time the program started, moved on by each frame's length (the form manager's frame).
using System;

namespace java.lang
{
	public static class JSystem
	{
		public static void Arraycopy(Array src, int srcPos, Array dest, int destPos, int length)
		{
			Array.Copy(src, srcPos, dest, destPos, length);
		}

		private static long now_ = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

		public static long CurrentTimeMillis()
		{
			return now_;
		}

		internal static void Advance(long millis)
		{
			now_ += millis;
		}
	}
}
