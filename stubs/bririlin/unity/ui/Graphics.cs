// Stand-in for the vendor framework's Graphics: draws nothing; records every string drawn in a frame (markup tags
// removed, left-top position after anchor, origin and matrix) and keeps colour, clip, origin, matrix, font and
// render mode as state. The record of the last presented frame is what the host reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace bririlin.unity.ui
{
	public class Graphics
	{
		public const int NORMAL = 0;
		public const int BLEND = 1;
		private const int ANCHOR_CENTER = 2;
		private const int ANCHOR_RIGHT = 4;
		private const int ANCHOR_LEFT_TOP = 17;
		private const int ANCHOR_VCENTER = 32;
		private static readonly Regex TAG = new Regex("</?(?!br>)[a-zA-Z][^<>]*>");
		private static readonly Regex BREAK = new Regex("<br>|\n");
		private static bool autoTextLayout_;

		private List<DrawnString> drawn_ = new List<DrawnString>();
		private List<DrawnString> shown_ = new List<DrawnString>();
		private int color_;
		private Font font_ = new Font();
		private int originX_;
		private int originY_;
		private Stack<int[]> origins_ = new Stack<int[]>();
		private Stack<int[]> localOrigins_ = new Stack<int[]>();
		private float[] clip_;
		private Stack<float[]> clips_ = new Stack<float[]>();
		private Matrix matrix_ = new Matrix();
		private Stack<Matrix> matrices_ = new Stack<Matrix>();
		private int renderMode_ = NORMAL;
		private int renderSrc_ = 255;
		private int renderDst_;
		private bool linearFilter_;
		private bool sharpness_;

		public class DrawnString
		{
			public readonly int x;
			public readonly int y;
			public readonly string text;
			public readonly int color;

			internal DrawnString(int x, int y, string text, int color) {
				this.x = x;
				this.y = y;
				this.text = text;
				this.color = color;
			}
		}

		public static int GetColorOfRGB(int r, int g, int b) {
			return ((r & 0xff) << 16) | ((g & 0xff) << 8) | (b & 0xff);
		}

		public static void SetAutoTextLayout(bool enable) {
			autoTextLayout_ = enable;
		}

		// host hook: the strings of the last presented frame, top to bottom, then left to right
		public List<DrawnString> GetShownStrings() {
			return shown_;
		}

		internal void Begin() {
			drawn_ = new List<DrawnString>();
			ResetState();
		}

		internal void ResetState() {
			originX_ = 0;
			originY_ = 0;
			origins_.Clear();
			localOrigins_.Clear();
			clip_ = null;
			clips_.Clear();
			matrix_ = new Matrix();
			matrices_.Clear();
			renderMode_ = NORMAL;
			renderSrc_ = 255;
			renderDst_ = 0;
		}

		internal void Present() {
			shown_ = drawn_.OrderBy(s => s.y).ThenBy(s => s.x).ToList();
		}

		// the markup tags go; a <line> breaks the line as <br> does
		internal static string StripTags(string text) {
			return TAG.Replace(text.Replace("<line>", "<br>"), string.Empty);
		}

		// records a plain line whose left-top corner is (x, y) in the current coordinates
		internal void Record(string text, float x, float y, int color) {
			float sx = matrix_.MapX(x) + originX_;
			float sy = matrix_.MapY(y) + originY_;
			if (clip_ != null && (sx < clip_[0] || sy < clip_[1] || sx >= clip_[0] + clip_[2] || sy >= clip_[1] + clip_[3])) {
				return;
			}
			drawn_.Add(new DrawnString((int)Math.Floor(sx), (int)Math.Floor(sy), text, color));
		}

		// a line a <br> (or <line>) or newline; the anchor places each line, and the lines as one block
		private void RecordAnchored(string str, int size, float x, float y, int anchor, int color) {
			string[] lines = BREAK.Split(StripTags(str));
			if ((anchor & ANCHOR_VCENTER) != 0) {
				y -= size * lines.Length / 2.0f;
			}
			for (int i = 0; i < lines.Length; i++) {
				int width = Font.Width(lines[i], size);
				float left = x;
				if ((anchor & ANCHOR_CENTER) != 0) {
					left -= width / 2.0f;
				} else if ((anchor & ANCHOR_RIGHT) != 0) {
					left -= width;
				}
				Record(lines[i], left, y + i * size, color);
			}
		}

		private void RecordFormatted(TextFormat format, string str, float x, float y, int anchor, int color) {
			int size = format.size_ > 0 ? format.size_ : font_.GetSize();
			RecordAnchored(str, size, x + format.offsetX_, y + format.offsetY_, anchor, color);
		}

		public void DrawString(string str, float x, float y) {
			RecordAnchored(str, font_.GetSize(), x, y, ANCHOR_LEFT_TOP, color_);
		}

		public void DrawString(string str, float x, float y, int anchor) {
			RecordAnchored(str, font_.GetSize(), x, y, anchor, color_);
		}

		public void DrawString(long value, float x, float y) {
			DrawString(value.ToString(), x, y);
		}

		public void DrawString(long value, float x, float y, int anchor) {
			DrawString(value.ToString(), x, y, anchor);
		}

		public void DrawString(TextFormat format, string str, float x, float y) {
			RecordFormatted(format, str, x, y, ANCHOR_LEFT_TOP, color_);
		}

		public void DrawString(TextFormat format, string str, float x, float y, int anchor) {
			RecordFormatted(format, str, x, y, anchor, color_);
		}

		public void DrawString(TextFormat format, long value, float x, float y) {
			RecordFormatted(format, value.ToString(), x, y, ANCHOR_LEFT_TOP, color_);
		}

		public void DrawString(TextFormat format, long value, float x, float y, int anchor) {
			RecordFormatted(format, value.ToString(), x, y, anchor, color_);
		}

		public void DrawString2(string str, float x, float y) {
			DrawString(str, x, y);
		}

		public void DrawString2(string str, float x, float y, int anchor) {
			DrawString(str, x, y, anchor);
		}

		public void DrawString2(TextFormat format, string str, float x, float y) {
			DrawString(format, str, x, y);
		}

		public void DrawStringBold(string str, float x, float y, int outlineColor) {
			DrawString(str, x, y);
		}

		public void DrawStringBold(string str, float x, float y, int outlineColor, int anchor) {
			DrawString(str, x, y, anchor);
		}

		public void DrawStringBold(TextFormat format, string str, float x, float y, int outlineColor, int anchor) {
			DrawString(format, str, x, y, anchor);
		}

		public void DrawImage(Image image, float x, float y) {
		}

		public void DrawImage(Image image, float x, float y, int sx, int sy, int sw, int sh) {
		}

		public void DrawScaledImage(Image image, float x, float y, float width, float height, int sx, int sy, int sw, int sh) {
		}

		public void FillRect(float x, float y, float width, float height) {
		}

		public void FillRectPoint(int x1, int y1, int x2, int y2) {
		}

		public void DrawRect(float x, float y, float width, float height) {
		}

		public void DrawRect2(float x, float y, float width, float height) {
		}

		public void DrawRectPoint(int x1, int y1, int x2, int y2) {
		}

		public void DrawLine(float x1, float y1, float x2, float y2, float width) {
		}

		public void FillArc(int x, int y, float width, float height, float startAngle, float arcAngle) {
		}

		public void SetColor(int color) {
			color_ = color;
		}

		public void SetColor(int r, int g, int b) {
			color_ = GetColorOfRGB(r, g, b);
		}

		public int GetColor() {
			return color_;
		}

		public Font GetFont() {
			return font_;
		}

		// the live font; a given Font receives a copy of its settings instead
		public Font GetFont(Font into) {
			if (into == null) {
				return font_;
			}
			font_.CopyTo(into);
			return into;
		}

		public void SetFont(Font font) {
			font_ = font;
		}

		public void SetOrigin(int x, int y) {
			originX_ = x;
			originY_ = y;
		}

		public int GetOriginX() {
			return originX_;
		}

		public int GetOriginY() {
			return originY_;
		}

		public void PushOrigin(int dx, int dy) {
			origins_.Push(new int[] { originX_, originY_ });
			originX_ += dx;
			originY_ += dy;
		}

		public void PopOrigin() {
			int[] origin = origins_.Pop();
			originX_ = origin[0];
			originY_ = origin[1];
		}

		// moves the origin by (x, y) until EndLocalCoordination and hands back the new origin
		public void BeginLocalCoordination(ref int x, ref int y) {
			localOrigins_.Push(new int[] { originX_, originY_ });
			originX_ += x;
			originY_ += y;
			x = originX_;
			y = originY_;
		}

		public void EndLocalCoordination() {
			int[] origin = localOrigins_.Pop();
			originX_ = origin[0];
			originY_ = origin[1];
		}

		// a copy of the current matrix; a given Matrix receives the copy instead
		public Matrix GetMatrix(Matrix into) {
			if (into == null) {
				return matrix_.Copy();
			}
			matrix_.CopyTo(into);
			return into;
		}

		public void SetMatrix(Matrix matrix) {
			matrix_ = matrix == null ? new Matrix() : matrix.Copy();
		}

		public void PushMatrix(Matrix matrix) {
			matrices_.Push(matrix_);
			matrix_ = matrix.Copy();
		}

		public void PopMatrix() {
			matrix_ = matrices_.Pop();
		}

		public void SetClip(float x, float y, float width, float height) {
			clip_ = ToScreen(x, y, width, height);
		}

		public void ClearClip() {
			clip_ = null;
		}

		// narrows the clip to the rectangle; with push the clip before is kept for PopClip
		public void ClipRect(float x, float y, float width, float height, bool push) {
			if (push) {
				clips_.Push(clip_);
			}
			float[] rect = ToScreen(x, y, width, height);
			if (clip_ != null) {
				float left = Math.Max(rect[0], clip_[0]);
				float top = Math.Max(rect[1], clip_[1]);
				float right = Math.Min(rect[0] + rect[2], clip_[0] + clip_[2]);
				float bottom = Math.Min(rect[1] + rect[3], clip_[1] + clip_[3]);
				rect = new float[] { left, top, Math.Max(0, right - left), Math.Max(0, bottom - top) };
			}
			clip_ = rect;
		}

		public void PopClip() {
			clip_ = clips_.Pop();
		}

		private float[] ToScreen(float x, float y, float width, float height) {
			float left = matrix_.MapX(x) + originX_;
			float top = matrix_.MapY(y) + originY_;
			return new float[] { left, top, matrix_.MapX(x + width) + originX_ - left, matrix_.MapY(y + height) + originY_ - top };
		}

		public void SetRenderMode() {
			SetRenderMode(NORMAL, 255, 0);
		}

		public void SetRenderMode(int mode, int src) {
			SetRenderMode(mode, src, 255 - src);
		}

		public void SetRenderMode(int mode, int src, int dst) {
			renderMode_ = mode;
			renderSrc_ = src;
			renderDst_ = dst;
		}

		public void LinearFilter(bool enable) {
			linearFilter_ = enable;
		}

		public bool IsLinearFilter() {
			return linearFilter_;
		}

		public void SetSharpnessEnable(bool enable) {
			sharpness_ = enable;
		}

		public void SetSharpnessEnable(bool enable, int level, int width, int height) {
			sharpness_ = enable;
		}
	}
}
