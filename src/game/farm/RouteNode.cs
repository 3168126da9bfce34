namespace game.farm
{
	/// <summary>
	/// 経路を調べた地図の1マス: 出発点からの費用と、来たマス.
	/// </summary>
	public class RouteNode
	{
		/// <summary>たどり着いた</summary>
		public const int FLAG_REACHED = 1;
		/// <summary>ここから先を調べ終えた</summary>
		public const int FLAG_CLOSED = 2;

		public RouteNode(int x, int y)
		{
			x_ = x;
			y_ = y;
		}
		/// <summary>出発点からの費用(たどり着いていなければ int.MaxValue)</summary>
		public int cost_ = int.MaxValue;
		public int flag_;
		/// <summary>来たマス(出発点なら -1)</summary>
		public int fromX_ = -1;
		public int fromY_ = -1;
		public int x_;
		public int y_;
	}
}
