// Stand-in for the Unity player: creates main.Main as Unity's scene would and runs the game.
using main;

namespace player
{
	public class Program
	{
		public static int Main(string[] args) {
			Main app = new Main();
			return 0;
		}
	}
}
