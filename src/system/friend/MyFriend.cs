using System;
using java.util;
using bririlin.unity.io;

namespace system.friend
{
	public class MyFriend
	{
		public readonly int FRIEND_MAX = 30;
		public Vector friendList_;
		public Property friSave_;
		public void CgiRegistFriend(string userCode, int id) {
			throw new NotImplementedException("other forms and services");
		}
		public bool CheckRegistFriend() {
			throw new NotImplementedException("other forms and services");
		}
		public static MyFriend GetInstance() {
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
		public void RefreshFriendList() {
			throw new NotImplementedException("other forms and services");
		}
		public void UpdateRandomFriend() {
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
