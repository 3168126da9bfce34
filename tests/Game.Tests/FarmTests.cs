using form;
using game.farm;
using main;
using Xunit;

namespace Game.Tests
{
	// A new game from the title, the farm map it loads, and the farm's save and continue.
	public class FarmTests
	{
		// title -> スタート -> slot 1 -> the new-game screen
		public static SubForm OpenNewGameScreen(GameRun run) {
			run.RunUntil<TitleForm>();
			foreach (string key in new string[] {"select", "select", "select"}) {
				run.Player.Command("key " + key);
				run.Player.Frames(10);
			}
			return run.RunUntil<SubForm>();
		}

		// ... -> ｹﾞｰﾑをｽﾀｰﾄする -> the farm, with the opening talk and the first horse's talk closed
		public static FarmForm StartNewGame(GameRun run) {
			OpenNewGameScreen(run);
			for (int i = 0; i < 3; i++) {
				run.Player.Command("key down");
				run.Player.Frames(2);
			}
			run.Player.Command("key select");
			for (int i = 0; i < 10 && !(run.Top is FarmForm && AppData.GetInstance().CheckAlreadyEvent(135)); i++) {
				run.Player.Frames(10);
				run.Player.Command("key select");
			}
			return run.RunUntil<FarmForm>(2);
		}

		[Fact]
		public void ASavedGameContinuesWithItsDateMoneyNameAndMap() {
			string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
			int[] date;
			int attractive;
			using (GameRun first = new GameRun(dir, false)) {
				StartNewGame(first);
				AppData app = AppData.GetInstance();
				FarmMapChip chip = app.stockFarm_.mapchips_[11][8];
				chip.InsertUnderStack(chip.GetModelId(), chip.GetFrame(), 0);
				app.stockFarm_.Build(4, 8, 11, true);
				app.SubMoney(1234, 1);
				first.Player.Frames(100);
				attractive = Shop(app).attractive_;
				Assert.True(attractive > 0);
				first.Player.Command("soft 1");
				first.Player.Frames(3);
				Assert.Contains("ゲームセーブ完了", first.Player.Screen());
				date = new int[] {app.save_.ints[0], app.save_.ints[1], app.save_.ints[2], app.save_.ints[3]};
				Assert.NotEqual(AppData.START_WEEK * 86400 / 4, date[2] * 86400 / 4 + date[3] / 4);
			}
			using (GameRun second = new GameRun(dir, true)) {
				second.RunUntil<TitleForm>();
				foreach (string key in new string[] {"select", "select", "select"}) {
					second.Player.Command("key " + key);
					second.Player.Frames(10);
				}
				string slots = second.Player.Screen();
				Assert.Contains(") ほがらか倶楽部", slots);
				Assert.Contains(") 498,766円", slots);
				Assert.Contains(")  1年 4月", slots);
				// 削除する -> いいえ -> 戻る keeps the slot
				foreach (string key in new string[] {"key down", "key down", "key select", "key select", "soft 2", "key select"}) {
					second.Player.Command(key);
					second.Player.Frames(10);
				}
				Assert.Contains(") ほがらか倶楽部", second.Player.Screen());
				second.Player.Command("key select");
				second.RunUntil<FarmForm>();
				AppData app = AppData.GetInstance();
				Assert.Equal(date, new int[] {app.save_.ints[0], app.save_.ints[1], app.save_.ints[2], app.save_.ints[3]});
				Assert.Equal(500000 - 1234, app.save_.lngs[0]);
				Assert.Equal("ほがらか倶楽部", app.save_.strs[0]);
				FarmMapChip chip = app.stockFarm_.mapchips_[11][8];
				Assert.Equal(4, chip.GetModelId());
				Assert.Equal(60, chip.groundModel_);
				Assert.Equal(65, app.stockFarm_.mapchips_[10][10].GetModelId());
				second.Player.Frames(1);
				Assert.Equal(attractive, Shop(app).attractive_);
			}
		}

		// the start map's 売店
		private static Building Shop(AppData app) {
			return (Building) app.stockFarm_.modelTable_[10].ElementAt(0);
		}

		[Fact]
		public void RouteFromTheEntryToTheStableFollowsTheRoad() {
			using (GameRun run = new GameRun()) {
				StartNewGame(run);
				StockFarm farm = AppData.GetInstance().stockFarm_;
				RouteNode[][] map = farm.GetRouteMap(0, 14, 10, 8, 0, true);
				RouteNode node = map[8][10];
				Assert.True((node.flag_ & RouteNode.FLAG_REACHED) != 0);
				int cells = 1;
				for (; node.fromX_ != -1; node = map[node.fromY_][node.fromX_], cells++) {
					Assert.True(farm.mapchips_[node.y_][node.x_].IsRoad(), "off the road at " + node.x_ + "," + node.y_);
				}
				Assert.Equal(0, node.x_);
				Assert.Equal(17, cells);
			}
		}

		[Fact]
		public void ABannedFarmNameIsRefusedAndTheOldNameKept() {
			using (GameRun run = new GameRun()) {
				SubForm dialog = OpenNewGameScreen(run);
				string name = dialog.text_;
				run.Player.Command("key select");
				run.Player.Command("text 死ね牧場");
				run.Player.Frames(2);
				Assert.Contains("不可使用禁用词，请重试", run.Player.Screen());
				Assert.Equal(name, dialog.text_);
				run.Player.Command("key select");
				run.Player.Frames(2);
				run.Player.Command("key select");
				run.Player.Command("text 青空牧場");
				Assert.Equal("青空牧場", dialog.text_);
			}
		}
	}
}
