using System;
using System.Collections;

namespace data
{
	public class StreamingData
	{
		public bool CheckIfHaveBanWord(string name) {
			throw new NotImplementedException("system save, licence check, resources and sound");
		}
		public static StreamingData GetInstance() {
			throw new NotImplementedException("system save, licence check, resources and sound");
		}
		public IEnumerator LoadBanWordData() {
			throw new NotImplementedException("system save, licence check, resources and sound");
		}
	}
}
