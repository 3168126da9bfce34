using System;

namespace system.lineup
{
	public class MyLineup
	{
		public bool CheckShowableLineup() {
			throw new NotImplementedException("other forms and services");
		}
		public static MyLineup GetInstance() {
			throw new NotImplementedException("other forms and services");
		}
		public void Init() {
			throw new NotImplementedException("other forms and services");
		}
		public void Load(byte[] data) {
			throw new NotImplementedException("other forms and services");
		}
		public void Start() {
			throw new NotImplementedException("other forms and services");
		}
		public byte[] Write() {
			throw new NotImplementedException("other forms and services");
		}
	}
}
