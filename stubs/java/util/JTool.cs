// Stand-in for the Java emulation layer's array helper: builds jagged arrays like Java's new T[a][b]...
using System;

namespace java.util
{
	public static class JTool
	{
		public static T MakeArray<T>(params int[] dims)
		{
			return (T)(object)Make(typeof(T), dims, 0);
		}

		private static Array Make(Type type, int[] dims, int level)
		{
			Type element = type.GetElementType();
			Array array = Array.CreateInstance(element, dims[level]);
			if (level + 1 < dims.Length && element.IsArray) {
				for (int i = 0; i < dims[level]; i++) {
					array.SetValue(Make(element, dims, level + 1), i);
				}
			}
			return array;
		}
	}
}
