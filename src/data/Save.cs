namespace data
{
	/// <summary>
	/// セーブデータの添字.
	/// </summary>
	public class Save
	{
		public enum STATUS_INDEX
		{
			/// <summary>一番近くに来たお客さんのID</summary>
			CUSTOMER_NEAREST_ID = 78,
		}
	}
}
