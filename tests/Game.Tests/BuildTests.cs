using form;
using game.farm;
using main;
using Xunit;

namespace Game.Tests
{
	// Building on the farm: the farm's build, road, remove and move modes, keyed as the player does.
	public class BuildTests
	{
		// the farm's cursor on the centre of cell (xi, yi)
		private static void Cursor(FarmForm farm, int xi, int yi) {
			int[] center = AppData.GetInstance().GetCellCenter(xi, yi);
			farm.SetCursor(center[0], center[1]);
		}

		private static void Select(GameRun run) {
			run.Player.Frames(1);
			run.Player.Command("key select");
			run.Player.Frames(1);
		}

		[Fact]
		public void BuildRemoveAndMoveChangeTheMapAndTheMoney() {
			using (GameRun run = new GameRun()) {
				FarmForm farm = FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				StockFarm map = app.stockFarm_;
				long money = app.save_.lngs[0];

				farm.BuildMode(10, true);
				Cursor(farm, 9, 12);
				Select(run);
				Building shop = map.mapchips_[12][9].GetBuilding();
				Assert.Equal(money -= 50000, app.save_.lngs[0]);
				Assert.Same(shop, map.mapchips_[11][8].GetBuilding());
				Assert.True(shop.IsConstructing());
				Assert.Equal(60, map.mapchips_[11][8].groundModel_);
				run.Player.Command("soft 2");
				run.Player.Frames(110);
				Assert.False(shop.IsConstructing());

				farm.DestructMode();
				Cursor(farm, 8, 11);
				Select(run);
				Assert.Equal(money -= 5000, app.save_.lngs[0]);
				Assert.Null(map.mapchips_[12][9].GetBuilding());
				Assert.Equal(60, map.mapchips_[11][8].GetModelId());
				Assert.Equal(-1, map.mapchips_[11][8].groundModel_);
				Assert.Equal(-1, map.modelTable_[10].IndexOf(shop));

				app.save_.ints[6] |= 64;
				farm.ReplaceMode(null);
				Cursor(farm, 9, 8);
				Select(run);
				Cursor(farm, 9, 12);
				Select(run);
				Assert.Equal(money -= 5000, app.save_.lngs[0]);
				Building stable = map.mapchips_[12][9].GetBuilding();
				Assert.Equal(64, stable.model_.id_);
				Assert.Same(stable, map.mapchips_[11][8].GetBuilding());
				Assert.Equal(60, map.mapchips_[8][9].GetModelId());
				Assert.Equal(1, map.modelTable_[64].Size());
				Assert.Equal(app.SearchHorse((data.HorseData) app.horseData_.ElementAt(0)), stable.belongs_[0]);
			}
		}

		[Fact]
		public void ARoadJoinsItsNeighboursAndTheRoutesAndIsRemovedForThePriceShown() {
			using (GameRun run = new GameRun()) {
				FarmForm farm = FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				StockFarm map = app.stockFarm_;
				long money = app.save_.lngs[0];
				farm.BuildMode(65, true);
				Cursor(farm, 7, 10);
				Select(run);
				Cursor(farm, 7, 12);
				run.Player.Frames(1);
				Assert.Contains(") 150円", run.Player.Screen());
				Select(run);
				Assert.Equal(money - 150, app.save_.lngs[0]);
				for (int yi = 10; yi <= 12; yi++) {
					Assert.Equal(65, map.mapchips_[yi][7].GetModelId());
					Assert.Equal(1, map.mapchips_[yi][7].GetFrame());
				}
				Assert.Equal(StockFarm.ROUTE_COST, map.mapchips_[11][7].neighborRouteCost_[FarmMapChip.ROUTE_ROAD][0]);
				Assert.Equal(-1, map.mapchips_[11][7].neighborRouteCost_[FarmMapChip.ROUTE_ROAD][1]);

				Cursor(farm, 8, 11);
				Select(run);
				Select(run);
				Assert.Equal(0, map.mapchips_[11][7].GetFrame());
				Assert.Equal(2, map.mapchips_[11][8].GetFrame());
				Assert.Equal(StockFarm.ROUTE_COST, map.mapchips_[11][7].neighborRouteCost_[FarmMapChip.ROUTE_ROAD][1]);

				// removed from its first cell to its last, for the price shown
				run.Player.Command("soft 2");
				run.Player.Frames(1);
				money = app.save_.lngs[0];
				farm.DestructMode();
				Cursor(farm, 7, 10);
				Select(run);
				Cursor(farm, 7, 12);
				run.Player.Frames(1);
				int price = farm.GetDestructRoadPrice(65);
				Assert.True(price > 0);
				Assert.Contains(") " + MyFormBase.YEN(price), run.Player.Screen());
				Select(run);
				Assert.Equal(money - price, app.save_.lngs[0]);
				Assert.NotEqual(65, map.mapchips_[11][7].GetModelId());
			}
		}

		[Fact]
		public void BuildingIsRefusedWithoutMoneySpaceOrStock() {
			using (GameRun run = new GameRun()) {
				FarmForm farm = FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				StockFarm map = app.stockFarm_;

				farm.BuildMode(10, true);
				Cursor(farm, 10, 10);
				Select(run);
				Assert.Contains(") 施設と重なっています", run.Player.Screen());
				Select(run);
				Cursor(farm, 3, 3);
				Select(run);
				Assert.Contains(") そこには建てられません", run.Player.Screen());
				Select(run);
				app.save_.lngs[0] = 1000;
				Cursor(farm, 9, 12);
				Select(run);
				Assert.Contains(") 資金が足りません", run.Player.Screen());
				Assert.Null(map.mapchips_[12][9].GetBuilding());
				Assert.Equal(1000, app.save_.lngs[0]);
				Select(run);
				run.Player.Command("soft 2");
				run.Player.Frames(1);

				app.save_.lngs[0] = 500000;
				app.chipModels_[94].haveNum_ = 0;
				foreach (string key in new string[] {"soft 2", "key select", "key down", "key down", "key down", "key down", "key right", "key select"}) {
					run.Player.Command(key);
					run.Player.Frames(3);
				}
				Assert.Contains(") その施設は持っていません", run.Player.Screen());
				Assert.Equal(0, farm.state_);
			}
		}
	}
}
