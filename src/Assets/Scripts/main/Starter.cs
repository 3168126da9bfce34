using System;

namespace main
{
	public class Starter
	{
		public static void CreateGlobalScript() {
			throw new NotImplementedException("forms and soft keys");
		}
	}
}
