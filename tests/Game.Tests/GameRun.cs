using System;
using System.IO;
using bririlin.unity.form;
using form;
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
