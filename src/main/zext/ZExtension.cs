using System;

namespace main.zext
{
	public class ZExtension
	{
		public static void Add(int j, int x, int py, int[] extObj, int zobj) {
			throw new NotImplementedException("effects and drawing");
		}
		public static bool IsEnable() {
			throw new NotImplementedException("effects and drawing");
		}
		public static void SetEnable(bool p0) {
			throw new NotImplementedException("effects and drawing");
		}
	}
}
