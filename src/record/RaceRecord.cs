namespace record
{
	public class RaceRecord
	{
		public RaceRecord() {
		}
		public int[][] horses_;
	}
}
