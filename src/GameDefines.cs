/// <summary>
/// ビルド設定.
/// </summary>
public class GameDefines
{
	/// <summary>広告(AdMob)を表示するか</summary>
	public const bool ADMOB_ENABLE = false;
	public const bool ADMOBGOOLE_ENABLE = false;
	/// <summary>公式サイト</summary>
	public const string URL_SITE = "http://localhost/";
	/// <summary>終了時にSDKの終了処理を呼ぶか</summary>
	public static bool B_NeedCallSDKQuit = false;
	/// <summary>海外版(1)</summary>
	public static int IsForeign = 0;
	/// <summary>セーブデータを外部に書き出すか</summary>
	public static bool ISSaveOut = false;
	/// <summary>タイトルの言語選択ボタンを隠すか</summary>
	public static bool NoLanguageFrom = false;

	/// <summary>
	/// 広告の高さ.
	/// </summary>
	public static int GetAdHeight()
	{
		return 0;
	}
}
