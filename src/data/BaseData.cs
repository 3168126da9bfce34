namespace data
{
	/// <summary>
	/// マスターデータの基底クラス.
	/// </summary>
	public class BaseData
	{
		/// <summary>ID</summary>
		public int id_;
		/// <summary>フラグ</summary>
		public int flag_;

		/// <summary>
		/// フラグのいずれかのビットが立っているか.
		/// </summary>
		public bool Check(int bit)
		{
			return (flag_ & bit) != 0;
		}

		/// <summary>
		/// 条件チェックのタイミング(0 = チェックしない).
		/// </summary>
		public virtual int GetTiming()
		{
			return 0;
		}

		/// <summary>
		/// 出現条件を満たしているか.
		/// </summary>
		public virtual bool CheckTerm()
		{
			return false;
		}

		/// <summary>
		/// まだ発見されていないか.
		/// </summary>
		public virtual bool CheckNotFind()
		{
			return false;
		}
	}
}
