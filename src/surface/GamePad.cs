using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;

namespace surface
{
	/// <summary>
	/// ゲーム画面の下のパッド.
	/// ソフトキーのラベルを表示し、タップをソフトキーに変えます.
	/// </summary>
	public class GamePad : SurfaceBase
	{
		/// <summary>パッドの高さ(パッドの座標): フル</summary>
		public const float SIZE_FULL = 120.0f;
		/// <summary>パッドの高さ: 通常</summary>
		public static int SIZE_PLAIN = 80;
		/// <summary>パッドの高さ: これより狭ければパッドを隠す</summary>
		public const float SIZE_PLAIN_MIN = 40.0f;
		public const int MODE_FULL = 0;
		public const int MODE_PLAIN = 1;
		public const int MODE_HIDE = 2;
		/// <summary>ソフトキー1, 2</summary>
		private static readonly int[] SOFT_KEYS = {1 << 21, 1 << 22};

		public static bool versionVisible_ = true;
		public bool visibleTouchRange_;

		private static GamePad instance_;
		private ResourceManager res_;
		private int mode_ = MODE_PLAIN;
		private int down_ = -1;

		private GamePad()
		{
		}

		public static GamePad GetInstance()
		{
			if (instance_ == null) {
				instance_ = new GamePad();
			}
			return instance_;
		}

		/// <summary>
		/// ボタンの画像(system.dat の pad.inf)を読み込みます.
		/// </summary>
		public static void Load(JarInflater e)
		{
			ResourceManager res = new ResourceManager("pad.inf");
			res.Load(e, 3);
			GetInstance().res_ = res;
		}

		public int GetMode()
		{
			return mode_;
		}

		public void SetMode(int mode)
		{
			mode_ = mode;
		}

		/// <summary>
		/// ボタンの範囲 {x, y, w, h}(画面の座標): ゲーム画面の下を左右に分けます.
		/// </summary>
		private int[] GetButtonRect(int index)
		{
			GameView view = SurfaceManager.view_;
			int top = view.GetY() + view.GetHeight();
			int w = view.GetWidth() / 2;
			return new int[] {view.GetX() + w * index, top, w, GetY() + GetHeight() - top};
		}

		public override void Draw(Graphics g)
		{
			if (mode_ == MODE_HIDE) {
				return;
			}
			string[] labels = Canvas.GetInstance().GetSoftLabels();
			for (int i = 0; i < SOFT_KEYS.Length; i++) {
				int[] rect = GetButtonRect(i);
				if (rect[3] <= 0) {
					continue;
				}
				if (res_ != null) {
					res_.DrawSeb(g, rect[0], rect[1], 0, down_ == i ? 1 : 0);
				}
				if (labels[i] != null && labels[i].Length > 0) {
					g.SetColor(255, 255, 255);
					g.DrawString(Language.TranslateSoftLabel(labels[i]), rect[0] + rect[2] / 2, rect[1] + rect[3] / 2, 2 | 32);
				}
			}
		}

		public override bool OnTouchEvent(TouchEvent e)
		{
			if (e.type == TouchEvent.TOUCH_DOWN) {
				int x = GetX() + (int)(e.x * GetScaleRatio() / 100);
				int y = GetY() + (int)(e.y * GetScaleRatio() / 100);
				down_ = -1;
				for (int i = 0; i < SOFT_KEYS.Length && mode_ != MODE_HIDE; i++) {
					int[] rect = GetButtonRect(i);
					if (rect[0] <= x && x < rect[0] + rect[2] && rect[1] <= y && y < rect[1] + rect[3]) {
						down_ = i;
					}
				}
				return down_ != -1;
			}
			if (e.type == TouchEvent.TOUCH_UP && down_ != -1) {
				Canvas.GetInstance().KeyClick(SOFT_KEYS[down_]);
			}
			if (e.type == TouchEvent.TOUCH_END) {
				down_ = -1;
			}
			return true;
		}
	}
}
