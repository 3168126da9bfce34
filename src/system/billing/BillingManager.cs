using System;

namespace system.billing
{
	public class BillingManager
	{
		public bool CheckNextConsume() {
			throw new NotImplementedException("other forms and services");
		}
		public void ConnectRegistMarketPurchase() {
			throw new NotImplementedException("other forms and services");
		}
		public static BillingManager GetInstance() {
			throw new NotImplementedException("other forms and services");
		}
		public void RegistApplyTask(bool p0) {
			throw new NotImplementedException("other forms and services");
		}
		public void UpdateApplyTask(bool p0) {
			throw new NotImplementedException("other forms and services");
		}
	}
}
