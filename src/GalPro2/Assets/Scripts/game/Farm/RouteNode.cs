namespace game.farm
{
	public class RouteNode
	{
		public RouteNode(int p0, int p1) {
		}
		public int cost_;
		public int flag_;
		public int fromX_;
		public int fromY_;
		public int x_;
		public int y_;
	}
}
