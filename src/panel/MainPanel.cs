using System;
using bririlin.unity.ui;

namespace panel
{
	/// <summary>
	/// 文字入力パネル. 端末の入力画面を開き、入力された文字列を呼び出し元に返します.
	/// 入力画面は端末(ここではプレイヤー)が出し、その答えを Answer で受け取ります.
	/// </summary>
	public class MainPanel
	{
		private static MainPanel showing_;

		/// <summary>説明</summary>
		public string explain_;
		/// <summary>初めの文字列</summary>
		public string text_;
		/// <summary>最大文字数</summary>
		public int length_;
		private Action<string> callback_;

		public MainPanel()
		{
		}

		public MainPanel(string explain, string text, int length)
		{
			explain_ = explain;
			text_ = text;
			length_ = length;
		}

		/// <summary>
		/// 入力画面を開きます. 入力が終わると callback に文字列(取り消しは null)が渡されます.
		/// </summary>
		public void Show(Canvas canvas, Action<string> callback)
		{
			callback_ = callback;
			showing_ = this;
		}

		/// <summary>
		/// 端末から入力の答えを渡します. 最大文字数を超えた分は切り捨てます.
		/// </summary>
		public static void Answer(string text)
		{
			MainPanel panel = showing_;
			if (panel == null) {
				return;
			}
			showing_ = null;
			if (text != null && panel.length_ > 0 && text.Length > panel.length_) {
				text = text.Substring(0, panel.length_);
			}
			panel.callback_(text);
		}
	}
}
