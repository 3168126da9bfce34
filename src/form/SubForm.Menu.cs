using System;
using java.util;
using bririlin.unity.io;
using bririlin.unity.surface;
using bririlin.unity.ui;
using data;
using main;
using surface;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>サブフォームのフォームID</summary>
		public const int FORMID_SUBFORM = 5;

		/// <summary>イベント絵のレコード(ストア1)</summary>
		private const int RECORD_EVENT = 3;

		/// <summary>タッチの値の種類: select_</summary>
		private const int TV_SELECT = 0x20000;

		//===================================================================================================
		// メニュー

		/// <summary>
		/// メニューか(configData_ の4列目).
		/// </summary>
		public bool IsMenu() {
			return configData_[type_][3] == 1;
		}

		/// <summary>
		/// メニューに項目を追加します.
		/// </summary>
		/// <param name="id">項目(MENU_*)</param>
		/// <param name="arg">1 = 選べる、0 = 選べない(選ぶと理由を表示)</param>
		public void AddMenu(int id, int arg) {
			if (menus_ == null) {
				menus_ = new int[0][];
			}
			for (int i = 0; i < menus_.Length; i++) {
				if (menus_[i][0] == id) {
					menus_[i][1] = arg;
					return;
				}
			}
			int[][] menus = new int[menus_.Length + 1][];
			Array.Copy(menus_, menus, menus_.Length);
			menus[menus_.Length] = new int[] { id, arg };
			menus_ = menus;
		}

		/// <summary>
		/// メニューの操作: 上下で選び、決定で選んだ項目 {id, arg} を返します.
		/// 戻る(サブメニューは左キーも)でこのメニューを結果なし(-1)で閉じます.
		/// </summary>
		/// <returns>決定した項目、無ければ null</returns>
		public int[] FrameMenu() {
			int length = (menus_ != null) ? menus_.Length : 0;
			if (length == 0) {
				if (apdat_.IsPushSoftLabel(2)) {
					result_ = -1;
					Pop();
				}
				return null;
			}
			select_ = AppData.Clamp(select_, 0, length - 1);
			if (canvas_.CheckKeyRepeat(KEYBIT_UP)) {
				select_ = (select_ - 1 + length) % length;
			} else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN)) {
				select_ = (select_ + 1) % length;
			} else if (canvas_.CheckKeyPulse(KEYBIT_SELECT)) {
				return menus_[select_];
			} else if (apdat_.IsPushSoftLabel(2) || (submenuParent_ != null && canvas_.CheckKeyPulse(KEYBIT_LEFT))) {
				result_ = -1;
				Pop();
			}
			return null;
		}

		public void DrawMenu(Graphics g, int widthType) {
			DrawMenu(g, widthType, true);
		}

		/// <summary>
		/// メニューを描画し、項目のタッチ範囲を登録します.
		/// 項目 i は (0, i * (menuHeight_ - 1)) から幅 MENU_WIDTH[widthType]、高さ menuHeight_.
		/// </summary>
		/// <param name="widthType">MENU_WIDTH の番号</param>
		/// <param name="animation">開く動き(項目が上から順に出る)</param>
		public void DrawMenu(Graphics g, int widthType, bool animation) {
			if (menus_ == null || menus_.Length == 0) {
				return;
			}
			int length = menus_.Length;
			int width = MENU_WIDTH[widthType];
			int step = menuHeight_ - 1;
			int height = step * length + 1;
			int shown = length;
			if (animation && menuFrameDecimal_ < 1f) {
				menuFrameDecimal_ = Math.Min(1f, menuFrameDecimal_ + 0.25f);
				shown = AppData.Clamp((int)(length * menuFrameDecimal_ + 0.99f), 1, length);
			}
			// 画面の下にはみ出すときは上へ(並替メニューは画面の下から開く)
			int top = 0;
			int bottom = view_.GetGameHeight() - 2;
			if (g.GetOriginY() + height > bottom) {
				top = bottom - height - g.GetOriginY();
			}
			bool active = Active();
			int color = g.GetColor();
			for (int i = 0; i < shown; i++) {
				int id = menus_[i][0];
				bool enable = menus_[i][1] != 0;
				bool select = i == select_;
				int iy = top + i * step;
				g.SetColor(42, 42, 42);
				g.DrawRect2(0, iy, width, menuHeight_);
				g.SetColor(select ? AppData.COLOR_SELECT_BG : Graphics.GetColorOfRGB(255, 255, 255));
				g.FillRect(1, iy + 1, width - 1, menuHeight_ - 1);
				if (select) {
					g.SetColor(enable ? AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(170, 185, 225));
				} else {
					g.SetColor(enable ? Graphics.GetColorOfRGB(37, 35, 54) : Graphics.GetColorOfRGB(153, 153, 153));
				}
				g.DrawString(LT(MENU_STR[id]).Trim(), width / 2, iy + menuHeight_ / 2, 34);
				if (active) {
					GameView.AddTouch(g, 3, 0, iy, width, menuHeight_, TV_SELECT | i, TouchOption.Create(4));
				}
			}
			if (active && select_ < shown) {
				apdat_.resCom_.seb[0].Draw(g, width + 4, top + select_ * step + menuHeight_ / 2 - 2, apdat_.resCom_.img, -1);
			}
			g.SetColor(color);
		}

		/// <summary>
		/// ソフトキーのラベルを configData_ の1, 2列目(と今の選択)から設定します.
		/// </summary>
		public void SetSoftlabel() {
			int left = configData_[type_][0];
			int right = configData_[type_][1];
			if (type_ == TYPE_BUILD) {
				// 建物を選んでいれば詳細
				if (buildList_ != null && select_ < buildList_[buildCategory_].Length && buildList_[buildCategory_][select_][0] >= 0
					&& apdat_.chipModels_[buildList_[buildCategory_][select_][1]].Check(256)) {
					left = 6;
				}
			} else if (type_ == TYPE_HORSE_INFO || type_ == TYPE_HORSE_BUY || type_ == TYPE_HORSE_SALE || type_ == TYPE_HORSE_RETIRE
				|| type_ == TYPE_HORSE_ENTRY || type_ == TYPE_MATE_MALE) {
				// 馬のページ: 持っている元気な馬は名前、他は診断
				if (list1_ != null && 0 <= page_ && page_ < list1_.Length) {
					HorseData horse = (HorseData)apdat_.horseData_.ElementAt(list1_[page_]);
					if (type_ == TYPE_HORSE_INFO && horse.state_ == HorseData.STATE_OWN && horse.healthState_ == HorseData.HEALTH_NORMAL) {
						left = 7;
					} else {
						left = 15;
					}
				}
			}
			SetSoftLabel(left, right);
		}

		//===================================================================================================
		// 一覧のスクロール

		/// <summary>
		/// 一覧の操作: 上下で select_ を動かし(端で折り返す)、スクロールを合わせます.
		/// </summary>
		/// <param name="length">項目の数</param>
		/// <param name="showMax">一度に見える項目の数</param>
		public void ScrollControl(int length, int showMax) {
			if (length <= 0) {
				select_ = 0;
				scrollValue_ = 0;
				return;
			}
			if (canvas_.CheckKeyRepeat(KEYBIT_UP)) {
				select_ = (select_ - 1 + length) % length;
			} else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN)) {
				select_ = (select_ + 1) % length;
			}
			ScrollUpdate(length, showMax);
		}

		/// <summary>
		/// select_ を範囲に収め、select_ が見えるようにスクロール位置 scrollValue_ と最大値 scrollMaximum_ を合わせます.
		/// </summary>
		public void ScrollUpdate(int length, int showMax) {
			scrollMaximum_ = Math.Max(length - showMax, 0);
			select_ = AppData.Clamp(select_, 0, Math.Max(length - 1, 0));
			if (select_ < scrollValue_) {
				scrollValue_ = select_;
			}
			if (select_ >= scrollValue_ + showMax) {
				scrollValue_ = select_ - showMax + 1;
			}
			scrollValue_ = AppData.Clamp(scrollValue_, 0, scrollMaximum_);
		}

		//===================================================================================================
		// ボタン、選択欄

		/// <summary>
		/// ボタンを描きます(文字は今の色).
		/// </summary>
		/// <param name="x">anchor が 2 なら中央、4 なら右端、他は左端</param>
		/// <param name="y">文字の上端</param>
		/// <param name="select">選ばれている(明るい地)</param>
		/// <param name="margin">文字の左右の余白</param>
		/// <param name="cursor">カーソルを出す</param>
		/// <returns>ボタンの範囲 {x, y, 幅, 高さ}</returns>
		public int[] DrawCommand(Graphics g, string text, int x, int y, int anchor, bool select, int margin, bool cursor) {
			return DrawButton(null, g, text, x, y, -1, anchor, select, margin, cursor);
		}

		/// <summary>
		/// 幅を決めたボタン: x は左端、文字は anchor で揃えます.
		/// </summary>
		public int[] DrawCommand(Graphics g, string text, int x, int y, int width, int anchor, bool select, bool cursor) {
			return DrawButton(null, g, text, x, y, width, anchor, select, 0, cursor);
		}

		public int[] DrawCommand(TextFormat fmt, Graphics g, string text, int x, int y, int anchor, bool select, bool cursor) {
			return DrawButton(fmt, g, text, x, y, -1, anchor, select, 2, cursor);
		}

		private int[] DrawButton(TextFormat fmt, Graphics g, string text, int x, int y, int width, int anchor, bool select, int margin, bool cursor) {
			Font font = g.GetFont(null);
			int size = (fmt != null) ? font.StringWidth(fmt, "00") : font.GetSize();
			int textWidth = (fmt != null) ? font.StringWidth(fmt, text) : font.StringWidth(text);
			int[] rect = GetArea(x, y - 2, width, textWidth + margin * 2, size + 4, anchor);
			int color = g.GetColor();
			g.SetColor(select ? Graphics.GetColorOfRGB(255, 157, 187) : Graphics.GetColorOfRGB(255, 255, 255));
			g.FillRect(rect[0], rect[1], rect[2], rect[3]);
			g.SetColor(153, 153, 153);
			g.DrawRect2(rect[0], rect[1], rect[2], rect[3]);
			g.SetColor(color);
			DrawAligned(fmt, g, text, rect, y, anchor);
			if (cursor && Active()) {
				apdat_.resCom_.seb[0].Draw(g, rect[0] + rect[2] + 4, rect[1] + rect[3] / 2 - 2, apdat_.resCom_.img, -1);
			}
			return rect;
		}

		/// <summary>
		/// 選択欄を描きます: 選ばれていれば選択色の地に白い文字、他は今の色の文字.
		/// </summary>
		/// <param name="x">anchor が 2 なら中央、4 なら右端、他は左端</param>
		/// <returns>欄の範囲 {x, y, 幅, 高さ}</returns>
		public int[] DrawSelect(TextFormat fmt, Graphics g, string text, int x, int y, int anchor, bool select, bool cursor) {
			return DrawField(fmt, g, text, x, y, -1, anchor, select, cursor);
		}

		/// <summary>
		/// 幅を決めた選択欄: x は左端、文字は anchor で揃えます.
		/// </summary>
		public int[] DrawSelect(TextFormat fmt, Graphics g, string text, int x, int y, int width, int anchor, bool select, bool cursor) {
			return DrawField(fmt, g, text, x, y, width, anchor, select, cursor);
		}

		private int[] DrawField(TextFormat fmt, Graphics g, string text, int x, int y, int width, int anchor, bool select, bool cursor) {
			Font font = g.GetFont(null);
			int size = (fmt != null) ? font.StringWidth(fmt, "00") : font.GetSize();
			int textWidth = (fmt != null) ? font.StringWidth(fmt, text) : font.StringWidth(text);
			int[] rect = GetArea(x, y - 1, width, textWidth + 4, size + 2, anchor);
			int color = g.GetColor();
			if (select) {
				g.SetColor(AppData.COLOR_SELECT_BG);
				g.FillRect(rect[0], rect[1], rect[2], rect[3]);
				g.SetColor(AppData.COLOR_SELECT_TEXT);
			}
			DrawAligned(fmt, g, text, rect, y, anchor);
			g.SetColor(color);
			if (cursor && Active()) {
				apdat_.resCom_.seb[0].Draw(g, rect[0] + rect[2] + 4, rect[1] + rect[3] / 2 - 2, apdat_.resCom_.img, -1);
			}
			return rect;
		}

		/// <summary>
		/// 範囲 {x, y, 幅, 高さ}: width が -1 なら幅は w で x は anchor の位置、他は x が左端.
		/// </summary>
		private static int[] GetArea(int x, int y, int width, int w, int h, int anchor) {
			if (width >= 0) {
				return new int[] { x, y, width, h };
			}
			int left = x;
			if ((anchor & 2) != 0) {
				left = x - w / 2;
			} else if ((anchor & 4) != 0) {
				left = x - w;
			}
			return new int[] { left, y, w, h };
		}

		private static void DrawAligned(TextFormat fmt, Graphics g, string text, int[] rect, int y, int anchor) {
			int tx = rect[0] + rect[2] / 2;
			int ta = 2;
			if ((anchor & 2) == 0 && (anchor & 4) != 0) {
				tx = rect[0] + rect[2] - 2;
				ta = 4;
			} else if ((anchor & 2) == 0) {
				tx = rect[0] + 2;
				ta = 17;
			}
			if (fmt != null) {
				g.DrawString(fmt, text, tx, y, ta);
			} else {
				g.DrawString(text, tx, y, ta);
			}
		}

		//===================================================================================================
		// 会話、イベント

		/// <summary>
		/// 会話の文字の並びを作ります.
		/// </summary>
		public static TextLayout CreateTextLayout(int width, int height, int speed, int color, int lineSpace, string text) {
			TextLayout layout = new TextLayout();
			layout.SetSize(width, height);
			layout.SetSpeed(speed);
			layout.SetColor(color);
			layout.SetLineSpace(lineSpace);
			layout.SetText(text);
			layout.SetTextCheckSize(-1);
			return layout;
		}

		/// <summary>
		/// イベントのページを用意します: ページの絵(eventIds_[page]: 0 = 嬉しい、1 = 悲しい、2 = 特別)を
		/// まだなら読み込み(ストア1のイベント絵のレコード、項目 "img番号.inf")、文字の表示と絵の動きを始めに戻します.
		/// </summary>
		public void SetEvent(int page) {
			page_ = page;
			int eventId = eventIds_[page];
			if (resEvents_[eventId] == null) {
				ResourceManager res = new ResourceManager("img" + eventId + ".inf");
				res.Load(RecordStore.ReadRecord(1, RECORD_EVENT), 3);
				resEvents_[eventId] = res;
			}
			frame_ = 0;
			frame2_ = 0;
			if (eventAnim_ != null) {
				// キャラクタは左から順に跳ねる
				for (int i = 0; i < eventAnim_.Length; i++) {
					eventAnim_[i] = -i * 6;
				}
			}
		}

		//===================================================================================================
		// 診断

		/// <summary>
		/// 馬を診断し、健康、完治までの残り、疲れを会話で知らせます.
		/// </summary>
		/// <returns>会話を開いたら true</returns>
		public bool Diagnosis(HorseData horse) {
			if (horse == null) {
				return false;
			}
			string text;
			int health = horse.healthState_;
			if (health == HorseData.HEALTH_NORMAL) {
				text = LT("<0>は<br>健康そのものです", horse.name_);
			} else {
				text = LT("<0>は<br><co=c83232><1></co>しています", horse.name_ + "\t" + LT(HorseData.HEALTHNAMES[health]));
				int max = (horse.statusMax_ != null) ? horse.statusMax_[HorseData.STATUS_BADGAUGE] : 0;
				if (max > 0) {
					int rest = AppData.Clamp(horse.status_[HorseData.STATUS_BADGAUGE] * 100 / max, 1, 100);
					text += "\t" + LT("完治まで あと<0>%です<br>治療の出来る施設で休ませましょう", rest);
				}
			}
			int fatigue = horse.GetStatus(HorseData.STATUS_FATIGUE) * 100 / Math.Max(horse.GetStatusMax(HorseData.STATUS_FATIGUE), 1);
			if (fatigue < 30) {
				text += "\t" + LT("疲れはほとんど<br>ありません");
			} else if (fatigue < 70) {
				text += "\t" + LT("少し疲れが<br>たまっています");
			} else {
				text += "\t" + LT("かなり疲れています<br>無理をさせると故障しますよ");
			}
			return Push(MakeTalkForm(0, bririlin.unity.util.StringUtil.Split(text, "\t"), null));
		}

		//===================================================================================================
		// 技能強化の完了

		/// <summary>
		/// 技能の強化が終わったことを知らせる画面.
		/// </summary>
		public static SubForm CreateReinforceAbilityEnd(AbilityData ability) {
			SubForm form = new SubForm(TYPE_REINFORCE_ABILITY_END);
			form.abilityData_ = ability;
			return form;
		}

		/// <summary>
		/// 強化の前後を並べます: ary1_ の要素は {名前, {前の値, 後の値}, {段階, 待ち}}
		/// (段階 0 = 待ち、1 = 出てくる途中、2 = 表示済み; Update が進めます).
		/// </summary>
		public void InitReinforceAbilityEnd() {
			processStep_ = 0;
			frame_ = 0;
			value1_ = -1;
			int level = abilityData_.level_;
			ary1_ = new Vector();
			ary1_.AddElement(new object[] { LT("レベル"), new int[] { level, level + 1 }, new int[] { 0, 1 } });
			int[][] effects = abilityData_.effects_;
			if (effects != null) {
				for (int j = 0; j < effects.Length; j++) {
					string name = AbilityData.GetEffectName(effects[j][0]);
					int before = abilityData_.GetValue(j, level);
					int after = abilityData_.GetValue(j, level + 1);
					ary1_.AddElement(new object[] { name, new int[] { before, after }, new int[] { 0, 1 + (j + 1) * 6 } });
				}
			}
		}

		public void DrawReinforceAbilityEnd(Graphics g) {
			int[] wnd = DrawWindow(g, 218, 186, "技能強化", 8, 24, 21, WNDFLAG_BOX);
			int left = wnd[WNDRET_BOX_LEFT] + 10;
			int right = wnd[WNDRET_BOX_RIGHT] - 10;
			int y = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);
			g.SetColor(30, 30, 30);
			g.DrawString(abilityData_.name_, 120, y, 2);
			int level = abilityData_.level_ + ((processStep_ >= 2) ? 1 : 0);
			y = wnd[WNDRET_BOX_TOP] + 8;
			apdat_.DrawAbilityIcon(g, 120 - 8, y, abilityData_, level, false);
			if (processStep_ == 2) {
				apdat_.resFarm_.DrawSeb(g, 120, y + 8, 51, frame_);
			}
			y += 30;
			if (processStep_ >= 3) {
				for (int i = 0; i < ary1_.Size(); i++) {
					object[] o = (object[])ary1_.ElementAt(i);
					int[] values = (int[])o[1];
					int[] st = (int[])o[2];
					if (st[0] == 0) {
						continue;
					}
					int dx = (st[0] == 1) ? (10 - st[1]) * 3 : 0;
					g.SetColor(55, 100, 200);
					g.DrawString(LF("10,,+1"), (string)o[0], left + dx, y);
					g.SetColor(30, 30, 30);
					g.DrawString(LF("10,,+1"), java.lang.JString.ValueOf(values[0]), right - 60 + dx, y, 4);
					g.DrawString(LF("10,,+1"), "→", right - 45 + dx, y, 2);
					g.SetColor(values[1] != values[0] ? Graphics.GetColorOfRGB(0, 0, 200) : Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LF("10,,+1"), java.lang.JString.ValueOf(values[1]), right + dx, y, 4);
					g.SetColor(AppData.COLOR_RULED_LINE);
					g.DrawLine(left - 5, y + 14, right + 5, y + 14, 1);
					y += 18;
				}
			}
			y = GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]);
			g.SetColor(55, 100, 200);
			if (processStep_ >= 4) {
				g.DrawString(LT("技能がLv<0>になりました", level), 120, y, 2);
				apdat_.resCom_.seb[4].Draw(g, wnd[WNDRET_BOX_RIGHT] - 5, y + 4, apdat_.resCom_.img, -1);
			} else {
				g.DrawString("技能の強化が完了しました", 120, y, 2);
			}
			GameView.AddTouch(2);
		}
	}
}
