// Stand-in for the game's line-up (cross-promotion of the maker's other apps): there is nothing to show here.
namespace system.lineup
{
	public class MyLineup
	{
		private static MyLineup instance_;
		private bool started_;

		public static MyLineup GetInstance()
		{
			if (instance_ == null) {
				instance_ = new MyLineup();
			}
			return instance_;
		}

		public void Init()
		{
		}

		/// <summary>
		/// 紹介を始めます.
		/// </summary>
		public void Start()
		{
			started_ = true;
		}

		/// <summary>
		/// 紹介する画面があるか(紹介するアプリは無い).
		/// </summary>
		public bool CheckShowableLineup()
		{
			return false;
		}

		public void Load(byte[] data)
		{
			started_ = data != null && data.Length > 0 && data[0] == 1;
		}

		public byte[] Write()
		{
			return new byte[] {(byte)(started_ ? 1 : 0)};
		}
	}
}
