namespace game.farm
{
	/// <summary>
	/// 鍛錬場の適性の境目.
	/// </summary>
	public class Seed
	{
		public const int PROPER_BORDER0 = 80;
		public const int PROPER_BORDER1 = 100;
		public const int PROPER_BORDER2 = 120;
	}
}
