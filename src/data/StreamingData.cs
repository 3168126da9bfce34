using System.Collections;
using bririlin.unity.io;
using bririlin.unity.util;
using java.lang;

namespace data
{
	/// <summary>
	/// 起動時に読み込む配信データ(禁止語リスト).
	/// </summary>
	public class StreamingData
	{
		private static StreamingData instance_;
		private string[] banWords_ = new string[0];

		public static StreamingData GetInstance()
		{
			if (instance_ == null) {
				instance_ = new StreamingData();
			}
			return instance_;
		}

		/// <summary>
		/// 禁止語リスト(banword.txt, 1行1語)を読み込みます.
		/// </summary>
		public IEnumerator LoadBanWordData()
		{
			byte[] data = Storage.Read(3, false, "banword.txt");
			yield return null;
			banWords_ = StringUtil.Split(JString.New(data), "\n");
		}

		/// <summary>
		/// 名前に禁止語が含まれているか.
		/// </summary>
		public bool CheckIfHaveBanWord(string name)
		{
			for (int i = 0; i < banWords_.Length; i++) {
				if (banWords_[i].Length > 0 && name.IndexOf(banWords_[i]) != -1) {
					return true;
				}
			}
			return false;
		}
	}
}
