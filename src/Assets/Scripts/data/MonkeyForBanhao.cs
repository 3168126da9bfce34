using System;
using System.Collections;

namespace Assets.Scripts.data
{
	public class MonkeyForBanhao
	{
		public static bool IsCreateRecordStoreOK;
		public IEnumerator FirstTimeCopyStorage() {
			throw new NotImplementedException("system save, licence check, resources and sound");
		}
		public static MonkeyForBanhao GetInstance() {
			throw new NotImplementedException("system save, licence check, resources and sound");
		}
	}
}
