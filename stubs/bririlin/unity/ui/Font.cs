// Stand-in for the vendor framework's Font: a size and style; a string is as wide as half the size per
// half-width character and the full size per full-width character.
namespace bririlin.unity.ui
{
	public class Font
	{
		internal const int DEFAULT_SIZE = 12;
		private int size_ = DEFAULT_SIZE;
		private int style_;

		public int GetSize() {
			return size_;
		}

		public void SetSize(int size, bool apply) {
			size_ = size;
		}

		public void SetStyle(int style) {
			style_ = style;
		}

		public int StringWidth(string str) {
			return Width(str, size_);
		}

		public int StringWidth(TextFormat format, string str) {
			return Width(str, format.size_ > 0 ? format.size_ : size_);
		}

		public float StringWidthF(string str) {
			return Units(Graphics.StripTags(str)) * size_ / 2.0f;
		}

		internal void CopyTo(Font font) {
			font.size_ = size_;
			font.style_ = style_;
		}

		internal static int Width(string str, int size) {
			return Units(Graphics.StripTags(str)) * size / 2;
		}

		internal static int CharWidth(char c, int size) {
			return (IsHalfWidth(c) ? 1 : 2) * size / 2;
		}

		private static int Units(string str) {
			int units = 0;
			foreach (char c in str) {
				units += IsHalfWidth(c) ? 1 : 2;
			}
			return units;
		}

		private static bool IsHalfWidth(char c) {
			return (32 <= c && c < 127) || (65376 < c && c <= 65439);
		}
	}
}
