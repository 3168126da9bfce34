using System;

namespace system.billing
{
	public class BillingItem
	{
		public int GetState() {
			throw new NotImplementedException("other forms and services");
		}
	}
}
