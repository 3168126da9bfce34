using System;
using bririlin.unity.surface;
using bririlin.unity.ui;

namespace system.form
{
	public class LanguageForm
	{
		public static void DrawButton(Graphics g, System.Action p1, int p2) {
			throw new NotImplementedException("other forms and services");
		}
		public static bool OnTouchEvent(TouchEvent e) {
			throw new NotImplementedException("other forms and services");
		}
	}
}
