namespace game.farm
{
	/// <summary>
	/// 牧場のセーブデータの添字.
	/// </summary>
	public class Farm
	{
		/// <summary>週(save_.ints)</summary>
		public const int PROP_IDX_INDEX = 2;
	}
}
