using System.IO;
using form;
using main;
using Xunit;

namespace Game.Tests
{
	// The farm's events showing the tables' talks, news and event messages; popups; the system menu.
	public class EventAndSystemTests
	{
		// on the farm: ﾒﾆｭｰ -> ｼｽﾃﾑ (the last item), then moves in the system menu and opens the item
		private static void OpenSystemItem(GameRun run, string key, int times) {
			foreach (string c in new string[] {"soft 2", "key up", "key select"}) {
				run.Player.Command(c);
				run.Player.Frames(3);
			}
			for (int i = 0; i < times; i++) {
				run.Player.Command("key " + key);
				run.Player.Frames(3);
			}
			run.Player.Command("key select");
			run.Player.Frames(3);
		}

		[Fact]
		public void TheFirstMonthsShowTheRideTalkTheRaceNewsAndTheMorningMessage() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				string seen = "";
				int[] newsDate = null;
				for (int i = 0; i < 20000 && !(app.CheckAlreadyEvent(150) && run.Top is FarmForm); i++) {
					if (run.Top is SubForm) {
						seen += run.Player.Screen();
						if (newsDate == null && ((SubForm) run.Top).type_ == SubForm.TYPE_NEWS) {
							newsDate = new int[] {app.save_.ints[1], app.GetHour()};
						}
					}
					run.FrameReading();
				}
				Assert.Contains("牧場主がマイ馬に乗って調教に", seen);
				Assert.Contains("うまなり新聞", seen);
				Assert.Contains("新馬戦が開かれます。", seen);
				Assert.Contains("新しい一日が始まります。", seen);
				Assert.Contains("今日もがんばりましょう。", seen);
				// the race news: from May, in the daytime, with the race menu unlocked
				Assert.Equal(4, newsDate[0]);
				Assert.InRange(newsDate[1], 9, 16);
				Assert.True(app.Check(2048));
				Assert.Equal(new int[] {1, 1, 1}, new int[] {app.eventNum_[276], app.eventNum_[137], app.eventNum_[150]});
			}
		}

		[Fact]
		public void AnEventSeenIsKeptInTheSaveAndNotShownAgain() {
			string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
			using (GameRun first = new GameRun(dir, false)) {
				FarmTests.StartNewGame(first);
				first.Player.Command("soft 1");
				first.Player.Frames(3);
				Assert.Contains("ゲームセーブ完了", first.Player.Screen());
			}
			using (GameRun second = new GameRun(dir, true)) {
				second.RunUntil<TitleForm>();
				foreach (string key in new string[] {"select", "select", "select", "select"}) {
					second.Player.Command("key " + key);
					second.Player.Frames(10);
				}
				second.RunUntil<FarmForm>();
				second.Player.Frames(50);
				Assert.IsType<FarmForm>(second.Top);
				Assert.Equal(new int[] {1, 1}, new int[] {AppData.GetInstance().eventNum_[100], AppData.GetInstance().eventNum_[135]});
			}
		}

		[Fact]
		public void IncomeComesWithAPopupOnlyAfterMoneyStaysLow() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				app.SubMoney(app.save_.lngs[0] - 40000, 1);
				run.Player.Frames(200);
				Assert.False(app.CheckAlreadyEvent(104));
				app.SubMoney(30000, 1);
				long money = app.save_.lngs[0];
				for (int i = 0; i < 200 && !app.CheckAlreadyEvent(104); i++) {
					run.Player.Frames(1);
				}
				run.Player.Frames(2);
				Assert.InRange(app.save_.lngs[0] - money, 100000, 101000);
				Assert.Contains("臨時収入", run.Player.Screen());
			}
		}

		[Fact]
		public void SettingsChangedInTheSystemMenuAreKeptAfterARestart() {
			string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
			using (GameRun first = new GameRun(dir, false)) {
				FarmTests.StartNewGame(first);
				OpenSystemItem(first, "down", 1);
				Assert.Equal(SubForm.TYPE_CONFIG, ((SubForm) first.Top).type_);
				foreach (string key in new string[] {"down", "down", "down", "right", "down", "right", "right"}) {
					first.Player.Command("key " + key);
					first.Player.Frames(3);
				}
				first.Player.Command("soft 2");
				first.Player.Frames(3);
				Assert.IsType<FarmForm>(first.Top);
			}
			using (GameRun second = new GameRun(dir, true)) {
				FarmTests.StartNewGame(second);
				Assert.Equal(new int[] {4, 5}, new int[] {AppData.GetInstance().sysSave_.ints[3], AppData.GetInstance().sysSave_.ints[4]});
				OpenSystemItem(second, "down", 1);
				string screen = second.Player.Screen();
				Assert.Contains(") BGM\n", screen);
				Assert.Contains(") 4\n", screen);
				Assert.Contains(") 5\n", screen);
			}
		}

		[Fact]
		public void HowToPlayTurnsTheManualsPagesAndCloses() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				OpenSystemItem(run, "down", 2);
				string first = run.Player.Screen();
				Assert.Contains("遊び方 1/4", first);
				Assert.Contains("牧場を育てて", first);
				run.Player.Command("key right");
				run.Player.Frames(2);
				Assert.Contains("遊び方 2/4", run.Player.Screen());
				run.Player.Command("key left");
				run.Player.Frames(2);
				run.Player.Command("key left");
				run.Player.Frames(2);
				Assert.Contains("G1牧場ｽﾃｰｸｽ", run.Player.Screen());
				run.Player.Command("soft 2");
				run.Player.Frames(2);
				Assert.IsType<FarmForm>(run.Top);
			}
		}

		[Fact]
		public void QuitAsksFirstThenYesEndsTheApp() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				OpenSystemItem(run, "up", 1);
				Assert.Contains("ゲームを終了します", run.Player.Screen());
				run.Player.Command("key select");
				run.Player.Frames(3);
				Assert.Equal(SubForm.TYPE_SYSTEM_MENU, ((SubForm) run.Top).type_);
				run.Player.Command("key select");
				run.Player.Frames(3);
				run.Player.Command("key left");
				run.Player.Frames(3);
				run.Player.Command("key select");
				run.Player.Frames(3);
				Assert.Null(run.Top);
			}
		}
	}
}
