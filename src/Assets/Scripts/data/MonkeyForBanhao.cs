using System.Collections;

namespace Assets.Scripts.data
{
	/// <summary>
	/// 初回起動時のデータの準備.
	/// </summary>
	public class MonkeyForBanhao
	{
		/// <summary>セーブのレコードストアが作られたか(BootForm が設定)</summary>
		public static bool IsCreateRecordStoreOK;
		private static MonkeyForBanhao instance_;

		public static MonkeyForBanhao GetInstance()
		{
			if (instance_ == null) {
				instance_ = new MonkeyForBanhao();
			}
			return instance_;
		}

		/// <summary>
		/// ゲームのデータ(レコードストア1)をストレージに用意します.
		/// ここではデータはプログラムの data/ からその場で読むので、コピーするものはありません.
		/// </summary>
		public IEnumerator FirstTimeCopyStorage()
		{
			yield break;
		}
	}
}
