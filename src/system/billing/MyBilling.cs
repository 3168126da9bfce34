// Stand-in for the game's billing service: the items it sells (only the full version, item 0) are never bought here;
// it answers unpaid whatever the service data holds.
namespace system.billing
{
	public class MyBilling : BillingManager
	{
		private static MyBilling instance_;
		private BillingItem[] items_ = {new BillingItem()};

		public static new MyBilling GetInstance()
		{
			if (instance_ == null) {
				instance_ = new MyBilling();
			}
			return instance_;
		}

		public void Init()
		{
		}

		public void Finish()
		{
		}

		public BillingItem GetItem(int index)
		{
			return items_[index];
		}

		/// <summary>
		/// ストアから購入状態を取り直します(購入は無い).
		/// </summary>
		public void UpdateBillingItems(bool connect)
		{
		}

		/// <summary>
		/// 保存した購入状態は使いません: 購入状態はストアだけが決めます(購入は無い).
		/// </summary>
		public void Load(byte[] data)
		{
		}

		public byte[] Write()
		{
			byte[] data = new byte[items_.Length];
			for (int i = 0; i < items_.Length; i++) {
				data[i] = (byte)items_[i].state_;
			}
			return data;
		}

		public void NewGame(bool take)
		{
		}

		public void LoadGame(byte[] data)
		{
		}

		public byte[] WriteGame()
		{
			return new byte[0];
		}
	}
}
