using bririlin.unity.ui;
using main;

namespace form
{
	/// <summary>
	/// ハイスコアと、それを出した牧場(システムデータ)を表示します. 決定か戻るで閉じます.
	/// </summary>
	public class RankForm : MyFormBase
	{
		public RankForm() : base(4) {
		}

		public override bool Init() {
			base.Init();
			SetSoftLabel(0, 2);
			return true;
		}

		public override bool Update() {
			base.Update();
			if (canvas_.CheckKeyPulse(0x100000) || apdat_.IsPushSoftLabel(2)) {
				return Pop();
			}
			return true;
		}

		public override void Draw(Graphics g) {
			base.Draw(g);
			int[] wnd = DrawWindow(g, 200, 100, LT("ハイスコア"), 4, 4, 4, WNDFLAG_BOX);
			int x = wnd[WNDRET_BOX_LEFT] + 10;
			int y = wnd[WNDRET_BOX_TOP] + 12;
			g.SetColor(30, 30, 30);
			if (apdat_.GetHighScore() <= 0) {
				g.DrawString(LT("まだ記録がありません"), x, y);
				return;
			}
			g.DrawString(LT("牧場"), x, y);
			g.DrawString(apdat_.sysSave_.strs[0], x + 50, y);
			g.DrawString(LT("得点"), x, y + 24);
			g.DrawString(AppData.CommaSeparate(apdat_.GetHighScore()) + "P", wnd[WNDRET_BOX_RIGHT] - 10, y + 24, 4);
		}
	}
}
