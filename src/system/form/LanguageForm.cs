using System;
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;
using surface;

namespace system.form
{
	/// <summary>
	/// 言語の切り替えボタン(タイトル画面).
	/// </summary>
	public class LanguageForm
	{
		/// <summary>ボタンのタッチ範囲のID</summary>
		private const int ID_BUTTON = 28;
		private const int LEFT = 5;
		private const int WIDTH = 56;
		private const int HEIGHT = 16;
		private static readonly string[] NAMES = {"日本語", "English"};

		private static Action changed_;

		/// <summary>
		/// ボタンを描画します. 押すと言語を切り替えて changed を呼びます.
		/// </summary>
		public static void DrawButton(Graphics g, Action changed, int y)
		{
			changed_ = changed;
			int next = (Language.Get() + 1) % NAMES.Length;
			g.SetColor(255, 255, 255);
			g.FillRect(LEFT, y, WIDTH, HEIGHT);
			g.SetColor(42, 42, 42);
			g.DrawRect2(LEFT, y, WIDTH, HEIGHT);
			g.DrawString(NAMES[next], LEFT + WIDTH / 2, y + HEIGHT / 2, 2 | 32);
			GameView.AddTouch(g, ID_BUTTON, LEFT, y, WIDTH, HEIGHT, 0);
		}

		/// <summary>
		/// ボタンのタッチを処理します. ボタンでなければ true.
		/// </summary>
		public static bool OnTouchEvent(TouchEvent e)
		{
			if (e.component.id != ID_BUTTON) {
				return true;
			}
			if (e.type == TouchEvent.TOUCH_UP) {
				Language.Set((Language.Get() + 1) % NAMES.Length);
				changed_();
			}
			return false;
		}
	}
}
