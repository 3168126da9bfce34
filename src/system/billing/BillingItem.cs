// Stand-in for a store item of the billing service: its state is 0 (not bought) unless set otherwise.
namespace system.billing
{
	public class BillingItem
	{
		/// <summary>0: 未購入, 1: 購入済み</summary>
		internal int state_;

		public int GetState()
		{
			return state_;
		}
	}
}
