namespace main
{
	/// <summary>
	/// ジングルの番号(resSound_のサウンド番号).
	/// </summary>
	public enum BGM
	{
		GUIDE = 21,
		FOAL_CALL = 22,
		HORSE_DIE = 23,
	}
}
