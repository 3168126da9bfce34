using surface;

namespace main
{
	/// <summary>
	/// 起動時に、ゲームの間ずっと動く部分を作ります.
	/// </summary>
	public class Starter
	{
		public static void CreateGlobalScript()
		{
			SurfaceManager.Setup();
		}
	}
}
