// Stand-in for the vendor framework's native Dialog: Show records the title and text (a <br> breaking its line) as
// the last dialog shown.
namespace bririlin.unity.ui
{
	public class Dialog
	{
		private static string lastTitle_;
		private static string lastText_;
		private int type_;
		private string title_;
		private string text_ = string.Empty;

		public Dialog(int type, string title) {
			type_ = type;
			title_ = title;
		}

		public void SetText(string text) {
			text_ = text;
		}

		public void Show() {
			lastTitle_ = title_;
			lastText_ = text_.Replace("<br>", "\n");
		}

		public static string GetLastTitle() {
			return lastTitle_;
		}

		public static string GetLastText() {
			return lastText_;
		}
	}
}
