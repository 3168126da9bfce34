// Stand-in for the vendor framework's BitUtil: bit flag tests and packing two bytes into a short.
using System;

namespace bririlin.unity.util
{
	public static class BitUtil
	{
		public static bool Check(int value, int bits)
		{
			return (value & bits) != 0;
		}

		public static int On(int value, int bits)
		{
			return value | bits;
		}

		public static int Off(int value, int bits)
		{
			return value & ~bits;
		}

		public static int Join(sbyte high, sbyte low)
		{
			return ((high & 0xff) << 8) | (low & 0xff);
		}

		public static int[] Split(short value)
		{
			return new int[] { (sbyte)(value >> 8), (sbyte)value };
		}
	}
}
