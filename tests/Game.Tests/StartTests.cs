using bririlin.unity.ui;
using form;
using main;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void TapOnATouchAreaGivesItsValueToTheForm() {
			using (GameRun run = new GameRun()) {
				run.RunUntil<TitleForm>();
				run.Player.Command("key select");
				run.Player.Frames(10);
				Assert.Contains(") 正式版へ", run.Player.Screen());
				string before = Line(run.Player.Screen(), "正式版へ");
				run.Player.Tap(180, 232);
				Assert.NotEqual(before, Line(run.Player.Screen(), "正式版へ"));
				Assert.Null(Canvas.GetOpenedUrl());
				run.Player.Tap(180, 232);
				Assert.StartsWith("market://details?id=", Canvas.GetOpenedUrl());
			}
		}

		private static string Line(string screen, string text) {
			foreach (string line in screen.Split('\n')) {
				if (line.EndsWith(") " + text)) {
					return line;
				}
			}
			return null;
		}
	}
}
