using System;
using System.IO;

namespace Assets.Scripts.data
{
	/// <summary>
	/// セーブデータを端末の外部の場所(セーブフォルダの extern)にも書き出します.
	/// </summary>
	public class MonkeyData
	{
		public static void SaveDataToAndroidExternDir(byte[] data)
		{
			string dir = Path.Combine(Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save", "extern");
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(Path.Combine(dir, "save.dat"), data);
		}
	}
}
