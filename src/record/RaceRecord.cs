namespace record
{
	/// <summary>
	/// 1レースの記録。
	/// </summary>
	public class RaceRecord
	{
		public RaceRecord() {
		}
		public int[][] horses_;	// 出走馬ごとに { 馬id, 騎手id, ゴールタイム } 着順に並ぶ
	}
}
