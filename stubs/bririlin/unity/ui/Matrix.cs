// Stand-in for the vendor framework's Matrix: a 2D scale-and-translate transform.
namespace bririlin.unity.ui
{
	public class Matrix
	{
		private float scaleX_ = 1.0f;
		private float scaleY_ = 1.0f;
		private float translateX_;
		private float translateY_;

		public static Matrix ScaleTemporary(float sx, float sy, int px, int py) {
			Matrix matrix = new Matrix();
			matrix.PostScale(sx, sy, px, py);
			return matrix;
		}

		public void PostScale(float sx, float sy, float px, float py) {
			scaleX_ *= sx;
			scaleY_ *= sy;
			translateX_ = (translateX_ - px) * sx + px;
			translateY_ = (translateY_ - py) * sy + py;
		}

		public void PostTranslate(float dx, float dy) {
			translateX_ += dx;
			translateY_ += dy;
		}

		internal float MapX(float x) {
			return x * scaleX_ + translateX_;
		}

		internal float MapY(float y) {
			return y * scaleY_ + translateY_;
		}

		internal Matrix Copy() {
			Matrix matrix = new Matrix();
			CopyTo(matrix);
			return matrix;
		}

		internal void CopyTo(Matrix matrix) {
			matrix.scaleX_ = scaleX_;
			matrix.scaleY_ = scaleY_;
			matrix.translateX_ = translateX_;
			matrix.translateY_ = translateY_;
		}
	}
}
