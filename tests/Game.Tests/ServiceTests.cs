using System;
using System.IO;
using System.Linq;
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.system;
using data;
using form;
using main;
using system;
using Xunit;

namespace Game.Tests
{
	// The support form, the high score, the start-up service and the debug menu.
	public class ServiceTests
	{
		// a fault in the game's frame
		private class FailingForm : FormBase
		{
			public FailingForm() : base(99) {
			}

			public override bool Update() {
				throw new InvalidOperationException("a fault in the frame");
			}
		}

		private static string NewDir() {
			return Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		}

		// holds # on the title until the support form opens
		private static void HoldPound(GameRun run) {
			run.RunUntil<TitleForm>();
			run.Player.Command("key # 85");
			run.Player.Frames(2);
			Assert.IsType<SpForm>(run.Top);
		}

		// the starts counted in the service's data
		private static int StartCount(string dir) {
			byte[] data = File.ReadAllBytes(Path.Combine(dir, "service"));
			return data[0] << 24 | data[1] << 16 | data[2] << 8 | data[3];
		}

		[Fact]
		public void HoldingPoundOnTheTitleOpensTheSupportFormAndBackClosesIt() {
			using (GameRun run = new GameRun()) {
				HoldPound(run);
				string screen = run.Player.Screen();
				Assert.Contains(") サポート情報", screen);
				Assert.Contains(") ver " + AppData.APPLI_VERSION, screen);
				Assert.Contains(") エラーの記録はありません", screen);
				run.Player.Command("soft 2");
				run.Player.Frames(2);
				Assert.IsType<TitleForm>(run.Top);
			}
		}

		[Fact]
		public void AFaultWithPoundHeldShowsItInTheSupportFormAndTheLogKeepsIt() {
			string dir = NewDir();
			using (GameRun first = new GameRun(dir, false)) {
				FarmTests.StartNewGame(first);
				FormManager.GetInstance().Push(new FailingForm());
				first.Player.Command("key # 1");
				first.Player.Frames(2);
				Assert.IsType<SpForm>(first.Top);
				Assert.Contains(") System.InvalidOperationException: a", first.Player.Screen());
				first.Player.Command("soft 2");
				first.Player.Frames(1);
				Assert.Equal(0, FormManager.GetInstance().GetFormsNum());
			}
			using (GameRun second = new GameRun(dir, true)) {
				HoldPound(second);
				Assert.Contains("a fault in the frame", AppData.GetInstance().sysSave_.strs[10]);
				Assert.Contains(") System.InvalidOperationException: a", second.Player.Screen());
				Assert.DoesNotContain("エラーの記録はありません", second.Player.Screen());
			}
		}

		[Fact]
		public void ARefusedRegistrationWithPoundHeldOpensTheSupportFormAndClosingItEndsTheApp() {
			string dir = NewDir();
			using (GameRun first = new GameRun(dir, false)) {
				first.RunUntil<TitleForm>();
				AppData.GetInstance().sysSave_.ints[5] = 1;
				AppData.GetInstance().SaveSystem();
			}
			try {
				// a new process: its boot form has shown no dialog yet
				AppData.GetInstance().frmBoot_ = new BootForm();
				using (GameRun second = new GameRun(dir, true)) {
					second.RunUntil<SubForm>();
					second.Player.Frames(2);
					second.Keys("key right");
					second.Player.Command("key select");
					second.Player.Command("key #");
					second.Player.Frames(2);
					Assert.IsType<SpForm>(second.Top);
					Assert.Contains(") System.Exception: regist error -1", second.Player.Screen());
					second.Player.Command("soft 2");
					second.Player.Frames(2);
					Assert.Contains("(ended)", second.Player.Screen());
				}
			}
			finally {
				AppData.GetInstance().frmBoot_ = new BootForm();
			}
		}

		[Fact]
		public void TheHighScoreFormShowsTheScoreAndTheFarmThatMadeIt() {
			using (GameRun run = new GameRun()) {
				run.RunUntil<TitleForm>();
				AppData app = AppData.GetInstance();
				FormManager.GetInstance().Push(new RankForm());
				run.Player.Frames(2);
				Assert.Contains(") まだ記録がありません", run.Player.Screen());
				run.Player.Command("soft 2");
				run.Player.Frames(2);
				Assert.IsType<TitleForm>(run.Top);

				app.SetHighScore(1234567);
				app.sysSave_.strs[0] = "ほがらか牧場";
				FormManager.GetInstance().Push(new RankForm());
				run.Player.Frames(2);
				string screen = run.Player.Screen();
				Assert.Contains(") ハイスコア", screen);
				Assert.Contains(") ほがらか牧場", screen);
				Assert.Contains(") 1,234,567P", screen);
				run.Player.Command("key select");
				run.Player.Frames(2);
				Assert.IsType<TitleForm>(run.Top);
			}
		}

		[Fact]
		public void InTheLiteEditionTheSystemMenusHighScoreOnlyTellsOfTheFullVersion() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				run.Keys("soft 2", "key up", "key select", "key down", "key down", "key down", "key select");
				run.Player.Frames(30);
				Assert.Contains("正式版でご利用頂けます", run.Player.Screen());
				Assert.False(FormManager.GetInstance().GetTopForm() is RankForm);
			}
		}

		[Fact]
		public void TheServiceStartsWithTheAppAndSavesTheFarmWhenTheAppIsSuspended() {
			string dir = NewDir();
			BririlinBase.instance_ = null;
			using (GameRun first = new GameRun(dir, false)) {
				BririlinService.GetInstance();
				FarmTests.StartNewGame(first);
				java.lang.JThread.JoinAll();
				Assert.Equal(1, StartCount(dir));
				Assert.Equal(-1, AppData.GetInstance().sysSave_.ints[6]);
				first.Player.Command("suspend");
				first.Player.Frames(2);
				Assert.IsType<FarmForm>(first.Top);
			}
			using (GameRun second = new GameRun(dir, true)) {
				second.RunUntil<TitleForm>();
				second.Keys("key select", "key select");
				string screen = second.Player.Screen();
				Assert.Contains(") セーブデータを読込", screen);
				Assert.Equal(2, screen.Split(") ほがらか倶楽部").Length - 1);
			}
		}

		[Fact]
		public void TheDebugMenuOnTheFarmChangesMoneyMedalsAndMonthAndUnlocksEverything() {
			Config.DEBUG = true;
			try {
				using (GameRun run = new GameRun()) {
					FarmTests.StartNewGame(run);
					AppData app = AppData.GetInstance();
					long money = app.save_.lngs[0];
					int month = app.save_.ints[1];
					run.Keys("key 0");
					Assert.IsType<DebugForm>(run.Top);
					run.Keys("key right", "key down", "key right");
					run.ReadTalks();
					run.Keys("key down", "key down", "key right");
					Assert.Equal(money + 100000, app.save_.lngs[0]);
					Assert.Equal(10, app.save_.ints[17]);
					Assert.Equal(month + 1, app.save_.ints[1]);
					Assert.Contains(") " + (month + 2) + " 月", run.Player.Screen());
					// フラグALL, 建築ALL, 馬ALL, ｴﾝﾄﾘｰALL, ｱｲﾃﾑALL, 販売ALL
					for (int i = 0; i < 6; i++) {
						run.Keys("key down", "key select");
					}
					Assert.Contains(") 販売ALL", run.Player.Screen());
					Assert.Equal(0xffff, app.save_.ints[6] & 0xffff);
					Assert.All(app.chipModels_.Where(m => m != null && m.Check(0x800)), m => Assert.Equal(1, m.state_));
					Assert.All(app.entryData_.Take(app.entryData_.Length - 1), e => Assert.Equal(1, e.state_));
					Assert.All(app.itemData_.Where(it => it != null && it.Check(0x40) && it != app.itemData_.Last()), it => Assert.Equal(99, it.stock_));
					run.Keys("soft 2");
					Assert.IsType<FarmForm>(run.Top);
					run.Keys("soft 2");
					Assert.Contains(") 騎手", run.Player.Screen());
					Assert.Contains(") ﾚｰｽ", run.Player.Screen());
				}
			}
			finally {
				Config.DEBUG = false;
			}
		}

		[Fact]
		public void TheDebugMenusPreviewsShowTheTablesTalkNewsAndEventMessage() {
			Config.DEBUG = true;
			try {
				using (GameRun run = new GameRun()) {
					FarmTests.StartNewGame(run);
					run.Keys("key 0", "key up", "key up", "key up", "key up", "key select");
					Assert.Equal(SubForm.TYPE_TALK, ((SubForm)run.Top).type_);
					Assert.Contains("会話ウィンドウ", run.Player.Screen());
					for (int i = 0; i < 10 && !(run.Top is DebugForm); i++) {
						run.Player.Frames(20);
						run.Keys("key select");
					}
					Assert.IsType<DebugForm>(run.Top);
					run.Keys("key down", "key select");
					Assert.Equal(SubForm.TYPE_NEWS, ((SubForm)run.Top).type_);
					Assert.Contains(") うまなり新聞", run.Player.Screen());
					run.Keys("soft 2", "key down", "key select");
					Assert.Equal(SubForm.TYPE_EVENT, ((SubForm)run.Top).type_);
					run.Player.Frames(20);
					Assert.Contains(") " + AppData.GetInstance().eventMsgs_[0].Split('&')[1].Split('\t')[0], run.Player.Screen());
				}
			}
			finally {
				Config.DEBUG = false;
			}
		}
	}
}
