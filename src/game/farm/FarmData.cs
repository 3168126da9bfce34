namespace game.farm
{
	/// <summary>
	/// 牧場の設定値.
	/// </summary>
	public class FarmData
	{
		/// <summary>厩舎一つで飼える馬の数</summary>
		public const int HORSE_MAX_UP = 4;
	}
}
