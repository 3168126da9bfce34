namespace System.Act
{
	/// <summary>
	/// ステータスID(馬: HorseData.STATUS_*, 人: Character.STATUS_*).
	/// </summary>
	public enum status_
	{
		FATIGUE = 1,
		STAMINA = 2,
		SPEED = 3,
		DEX = 4,
		ACCEL = 5,
		SPIRIT = 6,
		GATE = 7,
		IQ = 8,
		STRONG = 9,
		CONDITION = 10,
		NERVOUSNESS = 11,
		REGULATION = 12,
		RIDING = 1,
		SPURT = 2,
		CORNER = 3,
		TRAIN = 4,
	}
}
