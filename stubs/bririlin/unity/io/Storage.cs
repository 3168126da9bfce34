// Stand-in for the vendor framework's Storage: area N file <name> is the file data/N/<name> beside the program.
using System;
using System.IO;

namespace bririlin.unity.io
{
	public class Storage
	{
		// throws IOException (FileNotFoundException) for a missing file; the flag is not used here
		public static byte[] Read(int area, bool flag, string name)
		{
			return File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", area.ToString(), name));
		}
	}
}
