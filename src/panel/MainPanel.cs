using System;
using bririlin.unity.ui;

namespace panel
{
	public class MainPanel
	{
		public MainPanel() {
		}
		public MainPanel(string explain, string name, int ls) {
		}
		public void Show(Canvas canvas, System.Action<string> p1) {
			throw new NotImplementedException("new game, save and load, money");
		}
	}
}
