using System.Collections.Generic;
using bririlin.unity.form;
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;
using form;
using main;

namespace surface
{
	/// <summary>
	/// ゲーム画面のサーフェス.
	/// フォームが描画中に登録したタッチ範囲を持ち、タップをフォームの値やキーに変えます.
	/// </summary>
	public class GameView : SurfaceBase
	{
		/// <summary>ゲーム画面の基本の大きさ</summary>
		public const int GAME_SIZE = 240;
		/// <summary>キーを押すタッチの値(キー番号): 決定キー</summary>
		private const int KEY_SELECT = 20;
		/// <summary>タッチ範囲のID: フォームのメニューの項目(値は項目の番号)</summary>
		private const int ID_MENU = 0;
		/// <summary>メニューの項目の値の種類</summary>
		private const int TYPE_MENU = 0x00030000;
		/// <summary>優先して判定するタッチ(TouchOption)</summary>
		private const int OPTION_PRIORITY = 4;

		private static GameView instance_;

		public int lastTouchX;
		public int lastTouchY;

		/// <summary>描画中に登録されているタッチ範囲</summary>
		private List<Touch> adding_ = new List<Touch>();
		/// <summary>最後に描画されたフレームのタッチ範囲</summary>
		private List<Touch> touches_ = new List<Touch>();
		/// <summary>押されているタッチ範囲</summary>
		private Touch down_;
		private int firstTouchId_ = -1;

		/// <summary>
		/// タッチ範囲.
		/// </summary>
		private class Touch
		{
			public TouchComponent component_;
			public int x_, y_, w_, h_;
			public TouchOption option_;

			public bool Contains(int x, int y)
			{
				int left = x_, top = y_, right = x_ + w_, bottom = y_ + h_;
				if (option_ != null) {
					left -= option_.marginLeft;
					right += option_.marginRight;
					top -= option_.marginTop;
					bottom += option_.marginBottom;
				}
				return w_ < 0 || left <= x && x < right && top <= y && y < bottom;
			}
		}

		private GameView()
		{
		}

		public static GameView GetInstance()
		{
			if (instance_ == null) {
				instance_ = new GameView();
			}
			return instance_;
		}

		/// <summary>
		/// system.dat から読み込むもの(ゲーム画面には無し).
		/// </summary>
		public static void Load(JarInflater e)
		{
		}

		public int GetGameWidth()
		{
			return AppData.ClampMin((int)(GetWidth() * 100 / GetScaleRatio()), GAME_SIZE);
		}

		public int GetGameHeight()
		{
			return AppData.ClampMin((int)(GetHeight() * 100 / GetScaleRatio()), GAME_SIZE);
		}

		/// <summary>
		/// 横長の画面で左右に出すソフトキーの幅.
		/// </summary>
		public int GetSideSoftWidth()
		{
			return (GetGameWidth() - GAME_SIZE) / 2;
		}

		//===================================================================================================
		// タッチ範囲の登録(フォームの描画中に呼ばれ、そのフレームの間有効)

		/// <summary>画面全体: 決定キー</summary>
		public static void AddTouch(int id)
		{
			AddTouch(id, KEY_SELECT, null);
		}

		public static void AddTouch(int id, TouchOption option)
		{
			AddTouch(id, KEY_SELECT, option);
		}

		public static void AddTouch(int id, int value)
		{
			AddTouch(id, value, null);
		}

		/// <summary>画面全体</summary>
		public static void AddTouch(int id, int value, TouchOption option)
		{
			GetInstance().Add(id, 0, 0, -1, -1, value, option);
		}

		/// <summary>範囲: 決定キー</summary>
		public static void AddTouch(Graphics g, int id, int x, int y, int w, int h)
		{
			AddTouch(g, id, x, y, w, h, KEY_SELECT, null);
		}

		public static void AddTouch(Graphics g, int id, int x, int y, int w, int h, int value)
		{
			AddTouch(g, id, x, y, w, h, value, null);
		}

		public static void AddTouch(Graphics g, int id, int x, int y, int w, int h, int value, TouchOption option)
		{
			GetInstance().Add(id, g.GetOriginX() + x, g.GetOriginY() + y, w, h, value, option);
		}

		/// <summary>スプライトの範囲</summary>
		public static void AddTouch(Graphics g, int id, int x, int y, Seb seb, int frame, int value)
		{
			AddTouch(g, id, x, y, seb, frame, value, null);
		}

		public static void AddTouch(Graphics g, int id, int x, int y, Seb seb, int frame, int value, TouchOption option)
		{
			short[] rect = seb.GetBoundingRect(frame);
			AddTouch(g, id, x + rect[0], y + rect[1], rect[2], rect[3], value, option);
		}

		private void Add(int id, int x, int y, int w, int h, int value, TouchOption option)
		{
			Touch t = new Touch();
			t.component_ = new TouchComponent(id, value, x, y);
			t.x_ = x;
			t.y_ = y;
			t.w_ = w;
			t.h_ = h;
			t.option_ = option;
			lock (adding_) {
				adding_.Add(t);
			}
		}

		/// <summary>
		/// このフレームに登録されたタッチ範囲を消します.
		/// </summary>
		public void ClearTouchComponent()
		{
			lock (adding_) {
				adding_.Clear();
			}
		}

		/// <summary>
		/// 描画: このフレームに登録されたタッチ範囲を有効にします.
		/// </summary>
		public override void Draw(Graphics g)
		{
			lock (adding_) {
				touches_ = adding_;
				adding_ = new List<Touch>();
			}
		}

		public TouchComponent GetComponent(int id, int value)
		{
			foreach (Touch t in touches_) {
				if (t.component_.id == id && t.component_.value == value) {
					return t.component_;
				}
			}
			return null;
		}

		/// <summary>
		/// 指定のタッチ範囲が押されたばかりか(一度だけtrue).
		/// </summary>
		public bool CheckFirstTouch(int id)
		{
			if (firstTouchId_ != id) {
				return false;
			}
			firstTouchId_ = -1;
			return true;
		}

		public TouchEffect AddEffect(int id, int paintX, int paintY, int frame, TouchComponent component)
		{
			object arg = null;
			if (id == TouchEffect.ID_BUTTON) {
				ResourceManager res = AppData.GetInstance().resCom_;
				int[] sp = res.seb[5].GetSprite(frame, 0);
				arg = new object[] {res.img[sp[1]], new float[] {sp[4], sp[5], sp[2], sp[3], sp[4], sp[5]}};
			}
			return TouchEffectManager.GetInstance().AddEffect(this, id, paintX, paintY, component, arg);
		}

		//===================================================================================================
		// タッチ

		public override bool OnTouchEvent(TouchEvent e)
		{
			lastTouchX = e.x;
			lastTouchY = e.y;
			if (e.type == TouchEvent.TOUCH_DOWN) {
				down_ = Search(e.x, e.y);
				if (down_ == null) {
					return false;
				}
				firstTouchId_ = down_.component_.id;
			}
			Touch touch = down_;
			if (touch == null) {
				return false;
			}
			e.component = touch.component_;
			FormBase form = FormManager.GetInstance().GetTopForm();
			MyFormBase my = form as MyFormBase;
			if (my != null && !my.OnTouchEvent(e)) {
				return true;
			}
			if (e.type == TouchEvent.TOUCH_UP && touch.Contains(e.x, e.y)) {
				Tap(form, touch);
			}
			if (e.type == TouchEvent.TOUCH_END) {
				down_ = null;
			}
			return true;
		}

		/// <summary>
		/// 座標のタッチ範囲(後から登録されたもの、優先のものから).
		/// </summary>
		private Touch Search(int x, int y)
		{
			List<Touch> touches = touches_;
			for (int pass = 0; pass < 2; pass++) {
				for (int i = touches.Count - 1; i >= 0; i--) {
					Touch t = touches[i];
					bool priority = t.option_ != null && BitUtil.Check(t.option_.flag, OPTION_PRIORITY);
					if ((pass == 0) == priority && t.Contains(x, y)) {
						return t;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// タップ: 値の種類(上位16bit)があればその値をフォームに渡し、選ばれている値をもう一度タップすると決定.
		/// 種類がなければ値はキー番号(メニューの項目なら項目の番号).
		/// </summary>
		private void Tap(FormBase form, Touch touch)
		{
			Canvas canvas = Canvas.GetInstance();
			int value = touch.component_.value;
			if (touch.component_.id == ID_MENU) {
				value |= TYPE_MENU;
			}
			if (touch.option_ != null && touch.option_.extendValue != 0) {
				form.SetTouchValue(touch.option_.extendValue, touch.option_.extendValue & 0xffff);
			}
			if ((value & unchecked((int)0xffff0000)) == 0) {
				canvas.KeyClick(1 << value);
				return;
			}
			int index = value & 0xffff;
			if (form.GetTouchValue(value, index) == index) {
				canvas.KeyClick(1 << KEY_SELECT);
			} else {
				form.SetTouchValue(value, index);
			}
		}
	}
}
