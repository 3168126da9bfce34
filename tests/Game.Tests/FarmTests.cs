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

		// ... -> ｹﾞｰﾑをｽﾀｰﾄする -> the farm, with the opening talk closed
		public static FarmForm StartNewGame(GameRun run) {
			OpenNewGameScreen(run);
			for (int i = 0; i < 3; i++) {
				run.Player.Command("key down");
				run.Player.Frames(2);
			}
			run.Player.Command("key select");
			FarmForm farm = AppData.GetInstance().frmFarm_;
			for (int i = 0; i < 10 && !(run.Top is FarmForm); i++) {
				run.Player.Frames(10);
				run.Player.Command("key select");
			}
			run.Player.Frames(2);
			Assert.Same(farm, run.Top);
			return farm;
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
