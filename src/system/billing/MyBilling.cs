using System;

namespace system.billing
{
	public class MyBilling : BillingManager
	{
		public bool CheckNextConsume() {
			throw new NotImplementedException("other forms and services");
		}
		public void Finish() {
			throw new NotImplementedException("other forms and services");
		}
		public static MyBilling GetInstance() {
			throw new NotImplementedException("other forms and services");
		}
		public BillingItem GetItem(int p0) {
			throw new NotImplementedException("other forms and services");
		}
		public void Init() {
			throw new NotImplementedException("other forms and services");
		}
		public void Load(byte[] data) {
			throw new NotImplementedException("other forms and services");
		}
		public void LoadGame(byte[] data) {
			throw new NotImplementedException("other forms and services");
		}
		public void NewGame(bool take) {
			throw new NotImplementedException("other forms and services");
		}
		public void UpdateApplyTask(bool p0) {
			throw new NotImplementedException("other forms and services");
		}
		public void UpdateBillingItems(bool p0) {
			throw new NotImplementedException("other forms and services");
		}
		public byte[] Write() {
			throw new NotImplementedException("other forms and services");
		}
		public byte[] WriteGame() {
			throw new NotImplementedException("other forms and services");
		}
	}
}
