using System;
using System.IO;
using bririlin.unity.form;
using bririlin.unity.ui;
using form;
using main;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Starts the game the way the player does, with saves in a folder of the test's own (or a given one) and the
	// game's random numbers seeded, so that each run of a test plays the same.
	public class GameRun : IDisposable
	{
		public readonly player.Program Player = new player.Program();
		public readonly string SaveDir;
		private readonly bool ownDir_;

		public GameRun() : this(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")), true) {
		}

		public GameRun(string saveDir, bool ownDir) {
			SaveDir = saveDir;
			ownDir_ = ownDir;
			Directory.CreateDirectory(SaveDir);
			Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
			main.Util.Randomize(1);
			Player.Start();
		}

		public FormBase Top {
			get { return FormManager.GetInstance().GetTopForm(); }
		}

		// runs frames until the top form is of type T (at most max frames)
		public T RunUntil<T>(int max = 200) where T : FormBase {
			for (int i = 0; i < max && !(Top is T); i++) {
				Player.Frames(1);
			}
			Assert.IsType<T>(Top);
			return (T)Top;
		}

		// runs a frame; a talk, event message or news page that the farm's events open is read through with select
		public void FrameReading() {
			FormBase top = Top;
			if (top is SubForm && (((SubForm)top).type_ == SubForm.TYPE_TALK || ((SubForm)top).type_ == SubForm.TYPE_EVENT || ((SubForm)top).type_ == SubForm.TYPE_NEWS)) {
				Player.Command("key select");
			}
			Player.Frames(1);
		}

		// waits for a talk and reads it to its end; returns what it showed
		public string ReadTalk() {
			RunUntilType(SubForm.TYPE_TALK, 200);
			string shown = "";
			for (int i = 0; i < 20 && TopIs(SubForm.TYPE_TALK); i++) {
				Player.Frames(20);
				shown += Player.Screen();
				Keys("key select");
			}
			return shown;
		}

		// reads on the talks open at the top (the events' talks over the form that fired them) with select
		public void ReadTalks() {
			for (int i = 0; i < 20 && TopIs(SubForm.TYPE_TALK); i++) {
				Keys("key select");
			}
		}

		// keys as the player presses them, a few frames apart
		public void Keys(params string[] keys) {
			foreach (string key in keys) {
				Player.Command(key);
				Player.Frames(3);
			}
		}

		private static bool Selected(string label) {
			foreach (Graphics.DrawnString s in FormManager.GetInstance().GetGraphics().GetShownStrings()) {
				if (s.text == label && s.color == AppData.COLOR_SELECT_TEXT) {
					return true;
				}
			}
			return false;
		}

		// opens the farm menu (ﾒﾆｭｰ), then moves the cursor of the open menus down to each item in turn (drawn in the
		// selection colour) and selects it
		public void Choose(params string[] labels) {
			Keys("soft 2");
			foreach (string label in labels) {
				for (int i = 0; i < 10 && !Selected(label); i++) {
					Keys("key down");
				}
				Assert.True(Selected(label), "no menu item " + label);
				Keys("key select");
			}
		}

		// whether the top form is a SubForm of the type
		public bool TopIs(int type) {
			return Top is SubForm && ((SubForm) Top).type_ == type;
		}

		// runs frames until the top form is a SubForm of the type (at most max frames; talks, events and news on the way
		// are read on), and one more to start it
		public SubForm RunUntilType(int type, int max) {
			for (int i = 0; i < max && !TopIs(type); i++) {
				if (type == SubForm.TYPE_TALK) {
					Player.Frames(1);
				}
				else {
					FrameReading();
				}
			}
			Assert.True(TopIs(type), "not open: SubForm:" + type + ", top " + Top);
			Player.Frames(1);
			return (SubForm) Top;
		}

		// the app ends, as when the player closes it
		public void Dispose() {
			FormManager.GetInstance().RemoveAllForms();
			java.lang.JThread.JoinAll();
			if (ownDir_) {
				Directory.Delete(SaveDir, true);
			}
		}
	}
}
