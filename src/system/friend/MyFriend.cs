// Stand-in for the game's friend service: friends are registered through a server that does not exist here, so the
// player is never registered, the list stays empty and a registration request is refused.
using System;
using bririlin.unity.io;
using java.util;

namespace system.friend
{
	public class MyFriend
	{
		/// <summary>フレンドの最大数</summary>
		public readonly int FRIEND_MAX = 30;
		public Vector friendList_ = new Vector();
		/// <summary>フレンドのデータ(strs[0]: ユーザーコード, ints[1]: ID)</summary>
		public Property friSave_ = new Property(null, new int[2], null, new string[] {""}, null);

		private static MyFriend instance_;

		public static MyFriend GetInstance()
		{
			if (instance_ == null) {
				instance_ = new MyFriend();
			}
			return instance_;
		}

		public void Init()
		{
		}

		/// <summary>
		/// フレンドとして登録済みか.
		/// </summary>
		public bool CheckRegistFriend()
		{
			return friSave_.strs[0].Length > 0;
		}

		/// <summary>
		/// フレンドのサーバーに登録します(サーバーは無い).
		/// </summary>
		public void CgiRegistFriend(string userCode, int id)
		{
			throw new Exception("friend server refused");
		}

		public void RefreshFriendList()
		{
		}

		/// <summary>
		/// ランダムにフレンドを探します(サーバーが無いので見つからない).
		/// </summary>
		public void UpdateRandomFriend()
		{
		}

		public void Load(byte[] data)
		{
			friSave_.Load(data);
		}

		public byte[] Write()
		{
			return friSave_.ToByteArray();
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
