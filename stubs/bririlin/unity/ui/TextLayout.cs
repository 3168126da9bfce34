// Stand-in for the vendor framework's TextLayout: a text box that wraps its text to its width and reveals it at a
// speed (thousandths of a character per Frame; 0 shows it all at once); Draw records the revealed lines.
// The box-drawing Draw overloads are static (called through the type); the instance Draw takes (g, x, y[, scroll]).
using System.Collections.Generic;

namespace bririlin.unity.ui
{
	public class TextLayout
	{
		public const int CENTER = 2;
		public const int RIGHT = 4;
		private const int VCENTER = 32;

		private bool autoFlush_;
		private bool clipToBox_;
		private string text_ = string.Empty;
		private List<string> lines_ = new List<string>();
		private int total_;
		private long progress_;
		private float width_;
		private float height_;
		private int speed_;
		private int color_;
		private int fontSize_ = Font.DEFAULT_SIZE;
		private int lineSpace_;
		private int checkSize_;
		private bool textFormat_ = true;

		public TextLayout() {
		}

		// autoFlush: a new text shows at once; clipToBox: only lines wholly inside the box height are drawn
		public TextLayout(bool autoFlush, bool clipToBox) {
			autoFlush_ = autoFlush;
			clipToBox_ = clipToBox;
		}

		public void SetText(string text) {
			text_ = text == null ? string.Empty : text;
			progress_ = 0;
			Layout();
			if (autoFlush_ || speed_ <= 0) {
				Flush();
			}
		}

		public void SetSize(float width, float height) {
			width_ = width;
			height_ = height;
			Layout();
		}

		public void SetSpeed(int speed) {
			speed_ = speed;
		}

		public void SetColor(int color) {
			color_ = color;
		}

		public void SetFontSize(int size) {
			fontSize_ = size;
			Layout();
		}

		public void SetLineSpace(int space) {
			lineSpace_ = space;
		}

		// kept as given; the stand-in does not check the text against a size
		public void SetTextCheckSize(int size) {
			checkSize_ = size;
		}

		// whether markup tags (<co=..>, <br>) are read as markup rather than shown as text
		public void SetTextFormat(bool enable) {
			textFormat_ = enable;
			Layout();
		}

		public void Frame() {
			if (speed_ <= 0) {
				Flush();
				return;
			}
			progress_ = System.Math.Min(progress_ + speed_, total_ * 1000L);
		}

		public bool IsEnd() {
			return Visible() >= total_;
		}

		public void Flush() {
			progress_ = total_ * 1000L;
		}

		public int GetHeight() {
			return Height(lines_.Count, fontSize_, lineSpace_);
		}

		// the height of the text up to the line that holds the next character to reveal
		public int GetNextHeight() {
			int visible = Visible();
			if (visible >= total_) {
				return GetHeight();
			}
			int line = 0;
			while (visible >= lines_[line].Length) {
				visible -= lines_[line].Length;
				line++;
			}
			return Height(line + 1, fontSize_, lineSpace_);
		}

		public void Draw(Graphics g, float x, float y) {
			Draw(g, x, y, 0);
		}

		public void Draw(Graphics g, float x, float y, int scroll) {
			int lineHeight = fontSize_ + lineSpace_;
			int left = Visible();
			for (int i = 0; i < lines_.Count && left > 0; i++) {
				string line = lines_[i];
				string part = line.Length <= left ? line : line.Substring(0, left);
				left -= part.Length;
				int top = i * lineHeight - scroll;
				if (clipToBox_ && (top < 0 || top + fontSize_ > height_)) {
					continue;
				}
				if (part.Length > 0) {
					g.Record(part, x, y + top, color_);
				}
			}
		}

		public static void Draw(Graphics g, string text, float x, float y, float width, float height, int color, int lineSpace, int anchor) {
			DrawBox(g, g.GetFont().GetSize(), 0, 0, text, x, y, width, height, color, lineSpace, anchor);
		}

		public static void Draw(TextFormat format, Graphics g, string text, float x, float y, float width, float height, int color, int lineSpace, int anchor) {
			int size = format.size_ > 0 ? format.size_ : g.GetFont().GetSize();
			DrawBox(g, size, format.offsetX_, format.offsetY_, text, x, y, width, height, color, lineSpace, anchor);
		}

		private static void DrawBox(Graphics g, int size, int dx, int dy, string text, float x, float y, float width, float height, int color, int lineSpace, int anchor) {
			List<string> lines = Wrap(Graphics.StripTags(text), width, size, true);
			float top = y + dy;
			if ((anchor & VCENTER) != 0) {
				top += (height - Height(lines.Count, size, lineSpace)) / 2.0f;
			}
			for (int i = 0; i < lines.Count; i++) {
				float left = x + dx;
				int lineWidth = Font.Width(lines[i], size);
				if ((anchor & CENTER) != 0) {
					left += (width - lineWidth) / 2.0f;
				} else if ((anchor & RIGHT) != 0) {
					left += width - lineWidth;
				}
				if (lines[i].Length > 0) {
					g.Record(lines[i], left, top + i * (size + lineSpace), color);
				}
			}
		}

		private void Layout() {
			string text = textFormat_ ? Graphics.StripTags(text_) : text_;
			lines_ = Wrap(text, width_, fontSize_, textFormat_);
			total_ = 0;
			foreach (string line in lines_) {
				total_ += line.Length;
			}
			progress_ = System.Math.Min(progress_, total_ * 1000L);
		}

		private int Visible() {
			return (int)System.Math.Min(progress_ / 1000, total_);
		}

		private static int Height(int lines, int size, int lineSpace) {
			return lines <= 0 ? 0 : lines * (size + lineSpace) - lineSpace;
		}

		// splits at line breaks (and <br> when markup is read) and where a line would grow wider than width
		private static List<string> Wrap(string text, float width, int size, bool markup) {
			List<string> lines = new List<string>();
			if (text.Length == 0) {
				return lines;
			}
			if (markup) {
				text = text.Replace("<br>", "\n");
			}
			foreach (string paragraph in text.Split('\n')) {
				int start = 0;
				int lineWidth = 0;
				for (int i = 0; i < paragraph.Length; i++) {
					int charWidth = Font.CharWidth(paragraph[i], size);
					if (width > 0 && i > start && lineWidth + charWidth > width) {
						lines.Add(paragraph.Substring(start, i - start));
						start = i;
						lineWidth = 0;
					}
					lineWidth += charWidth;
				}
				lines.Add(paragraph.Substring(start));
			}
			return lines;
		}
	}
}
