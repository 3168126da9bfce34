// Stand-in for Unity's Debug: warnings go to standard error.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void LogWarning(object message) {
			Console.Error.WriteLine(message);
		}
	}
}
