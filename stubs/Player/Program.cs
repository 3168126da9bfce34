// Stand-in for the Unity player: creates main.Main as Unity's scene would, runs its start and then its frames, and
// reads one command a line from standard input (see README.md): wait, key, soft, tap, drag, text, screen, suspend, quit.
using System;
using System.Collections.Generic;
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.surface;
using bririlin.unity.ui;

namespace player
{
	public class Program
	{
		private static readonly Dictionary<string, int> KEYS = new Dictionary<string, int> {
			{"0", 1 << 0}, {"1", 1 << 1}, {"2", 1 << 2}, {"3", 1 << 3}, {"4", 1 << 4},
			{"5", 1 << 5}, {"6", 1 << 6}, {"7", 1 << 7}, {"8", 1 << 8}, {"9", 1 << 9},
			{"*", 1 << 10}, {"#", 1 << 11},
			{"left", 1 << 16}, {"up", 1 << 17}, {"right", 1 << 18}, {"down", 1 << 19}, {"select", 1 << 20},
			{"soft1", 1 << 21}, {"soft2", 1 << 22},
		};

		private main.Main app_;

		public static int Main(string[] args) {
			foreach (string arg in args) {
				if (arg == "--debug") {
					Config.DEBUG = true;
					Config.PRINT = true;
				}
			}
			Program program = new Program();
			program.Start();
			string line;
			while ((line = Console.ReadLine()) != null) {
				if (!program.Command(line.Trim())) {
					break;
				}
			}
			// the host closes the app: its end finishes the game's service, which writes its data
			program.app_.Terminate();
			return 0;
		}

		public void Start() {
			app_ = new main.Main();
			app_.Start();
		}

		// one command; false ends the player
		public bool Command(string line) {
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("//")) {
				return true;
			}
			switch (w[0]) {
			case "wait":
				Frames(w.Length > 1 ? int.Parse(w[1]) : 1);
				break;
			case "key":
				Hold(KEYS[w[1]], w.Length > 2 ? int.Parse(w[2]) : 1);
				break;
			case "soft":
				Hold(KEYS["soft" + w[1]], 1);
				break;
			case "tap":
				Tap(int.Parse(w[1]), int.Parse(w[2]));
				break;
			case "drag":
				Drag(int.Parse(w[1]), int.Parse(w[2]), int.Parse(w[3]), int.Parse(w[4]));
				break;
			case "text":
				panel.MainPanel.Answer(line.Substring(line.IndexOf(' ') + 1));
				Frames(1);
				break;
			case "screen":
				Console.Write(Screen());
				break;
			case "suspend":
				// the app goes to the background and comes back, as on the home key
				app_.OnApplicationPause(true);
				app_.OnApplicationPause(false);
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + w[0]);
				break;
			}
			return true;
		}

		public void Frames(int n) {
			for (int i = 0; i < n && !app_.IsTerminated(); i++) {
				app_.Update();
			}
		}

		private void Hold(int key, int frames) {
			Canvas canvas = Canvas.GetInstance();
			canvas.SetHeldKeys(key);
			Frames(frames);
			canvas.SetHeldKeys(0);
		}

		// a touch at game coordinates: the game view's origin and scale turn them into screen pixels
		private void Touch(int type, int x, int y) {
			SurfaceManagerBase surfaces = Canvas.GetInstance().GetSurfaceManager();
			SurfaceBase view = surface.SurfaceManager.view_;
			float ratio = view.GetScaleRatio() / 100.0f;
			surfaces.DeliverTouch(type, view.GetX() + (int)(x * ratio), view.GetY() + (int)(y * ratio));
		}

		public void Tap(int x, int y) {
			Touch(TouchEvent.TOUCH_DOWN, x, y);
			Frames(1);
			Touch(TouchEvent.TOUCH_UP, x, y);
			Touch(TouchEvent.TOUCH_END, x, y);
			Frames(1);
		}

		public void Drag(int x1, int y1, int x2, int y2) {
			const int STEPS = 5;
			Touch(TouchEvent.TOUCH_DOWN, x1, y1);
			Frames(1);
			for (int i = 1; i <= STEPS; i++) {
				Touch(TouchEvent.TOUCH_DRAG, x1 + (x2 - x1) * i / STEPS, y1 + (y2 - y1) * i / STEPS);
				Frames(1);
			}
			Touch(TouchEvent.TOUCH_UP, x2, y2);
			Touch(TouchEvent.TOUCH_END, x2, y2);
			Frames(1);
		}

		// the top form, the soft labels, the address last opened in the browser, the last dialog and every string of the
		// last presented frame, top to bottom
		public string Screen() {
			FormManagerBase manager = app_.GetFormManager();
			FormBase top = manager.GetTopForm();
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("== ").Append(top == null ? "(no form)" : top.ToString());
			if (app_.IsTerminated()) {
				sb.Append(" (ended)");
			}
			sb.Append('\n');
			string[] labels = Canvas.GetInstance().GetSoftLabels();
			sb.Append("soft: [").Append(labels[0]).Append("] [").Append(labels[1]).Append("]\n");
			if (Canvas.GetOpenedUrl() != null) {
				sb.Append("browser: ").Append(Canvas.GetOpenedUrl()).Append('\n');
			}
			if (Dialog.GetLastText() != null) {
				sb.Append("dialog: ").Append(Dialog.GetLastTitle()).Append(": ").Append(Dialog.GetLastText()).Append('\n');
			}
			foreach (Graphics.DrawnString s in manager.GetGraphics().GetShownStrings()) {
				sb.Append('(').Append(s.x).Append(',').Append(s.y).Append(") ").Append(s.text).Append('\n');
			}
			return sb.ToString();
		}
	}
}
