// Stand-in for the store's billing (in-app purchase) manager: there is no store here, so nothing is ever bought,
// nothing waits to be consumed and no purchase is registered.
namespace system.billing
{
	public class BillingManager
	{
		public static BillingManager GetInstance()
		{
			return MyBilling.GetInstance();
		}

		/// <summary>
		/// 消費待ちの購入があるか.
		/// </summary>
		public bool CheckNextConsume()
		{
			return false;
		}

		/// <summary>
		/// ストアでの購入をサーバーに登録します(購入は無い).
		/// </summary>
		public void ConnectRegistMarketPurchase()
		{
		}

		/// <summary>
		/// 購入の反映を予約します(購入は無い).
		/// </summary>
		public void RegistApplyTask(bool connect)
		{
		}

		/// <summary>
		/// 予約された購入を反映します(購入は無い).
		/// </summary>
		public void UpdateApplyTask(bool connect)
		{
		}
	}
}
