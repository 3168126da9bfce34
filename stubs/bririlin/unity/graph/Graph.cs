// Stand-in for the vendor framework's Graph: easing between two values over a number of frames.
using System;

namespace bririlin.unity.graph
{
	public static class Graph
	{
		public static int Easing(int start, int end, int total, int current)
		{
			return Easing(start, end, total, current, 0);
		}

		// type 0 is linear; a positive type (up to 100) eases out, a negative one eases in
		public static int Easing(float start, float end, float total, float current, float type)
		{
			if (current >= total) {
				return (int)end;
			}
			if (current <= 0) {
				return (int)start;
			}
			float t = current / total;
			float ease = Math.Clamp(type, -100f, 100f) / 100f;
			if (ease > 0) {
				t += ease * (t * (2 - t) - t);
			} else if (ease < 0) {
				t += -ease * (t * t - t);
			}
			return (int)(start + (end - start) * t);
		}
	}
}
