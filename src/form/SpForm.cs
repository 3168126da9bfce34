using System;
using bririlin.unity.ui;
using main;

namespace form
{
	/// <summary>
	/// サポート用の画面. バージョンと、渡されたエラー(無ければシステムデータに記録されたエラー)を表示します.
	/// タイトルで # を押し続けるか、起動中やゲーム中のエラーで # を押していると開きます. 戻るで閉じます.
	/// </summary>
	public class SpForm : MyFormBase
	{
		private const int LINE_HEIGHT = 14;
		private const int TEXT_TOP = 26;
		private Exception e_;
		private TextLayout textLay_;
		private int scroll_;

		public SpForm() : base(7) {
		}

		public SpForm(Exception e) : base(7) {
			e_ = e;
		}

		public override bool Init() {
			base.Init();
			SetSoftLabel(0, 2);
			string text = "ver " + AppData.APPLI_VERSION + "\n";
			if (e_ != null) {
				text += e_.ToString();
			}
			else if (apdat_.sysSave_.strs[10].Length > 0) {
				// ゲーム中に起きたエラーの記録
				text += apdat_.sysSave_.strs[10];
			}
			else {
				text += LT("エラーの記録はありません");
			}
			textLay_ = new TextLayout(true, true);
			textLay_.SetTextFormat(false);
			textLay_.SetFontSize(LINE_HEIGHT - 2);
			textLay_.SetLineSpace(2);
			textLay_.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			textLay_.SetSize(220f, 240 - TEXT_TOP);
			textLay_.SetText(text);
			scroll_ = 0;
			return true;
		}

		public override bool Update() {
			base.Update();
			int max = AppData.ClampMin(textLay_.GetHeight() - (240 - TEXT_TOP), 0);
			if (canvas_.CheckKeyRepeat(0x20000)) {
				scroll_ = AppData.ClampMin(scroll_ - LINE_HEIGHT, 0);
			}
			if (canvas_.CheckKeyRepeat(0x80000)) {
				scroll_ = AppData.ClampMax(scroll_ + LINE_HEIGHT, max);
			}
			if (apdat_.IsPushSoftLabel(2)) {
				return Pop();
			}
			return true;
		}

		public override void Draw(Graphics g) {
			base.Draw(g);
			g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			g.FillRect(0f, 0f, (float)view_.GetGameWidth(), (float)view_.GetGameHeight());
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 0));
			g.DrawString(LT("サポート情報"), 10f, 6f);
			textLay_.Draw(g, 10f, (float)TEXT_TOP, scroll_);
		}
	}
}
