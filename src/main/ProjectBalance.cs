namespace main
{
	/// <summary>
	/// ゲームバランス調整値.
	/// </summary>
	public class ProjectBalance
	{
		public class BALANCE
		{
			/// <summary>騎手と騎乗走行したときのイベント</summary>
			public const int CALL_EVENT_PARTNER_RIDING = 276;
			/// <summary>お客さんが一番近くに来たときのイベント</summary>
			public const int CALL_EVENT_CUSTOMER_NEAREST = 277;
			/// <summary>能力上昇の表示間隔(フレーム)</summary>
			public const int MOBILIZE_CART_TIME = 20;
		}
	}
}
