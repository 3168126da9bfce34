using form;
using game;
using game.farm;
using data;
using main;
using Xunit;

namespace Game.Tests
{
	// The farm running by itself: people walking, visitors paying, the day's auto-save, injuries and the Lite end.
	public class FarmLifeTests
	{
		[Fact]
		public void APersonSentToACellWalksThereAlongTheRoad() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				StockFarm map = app.stockFarm_;
				run.Player.Frames(2);
				Human owner = app.SearchHuman(0);
				owner.ClearScript();
				int[] start = map.mapchips_[14][1].GetRoadPosition();
				owner.SetPosition(start[0], start[1], 1);
				owner.AddCommandMoveRoute(map.mapchips_[8][10].GetRoadPosition());
				for (int i = 0; i < 400 && owner.GetFirstScriptId() != -1; i++) {
					run.Player.Frames(1);
					Assert.True(map.GetMapChip(owner.x_, owner.y_).IsRoad(), "off the road at " + owner.x_ + "," + owner.y_);
				}
				Assert.Same(map.mapchips_[8][10], map.GetMapChip(owner.x_, owner.y_));
			}
		}

		[Fact]
		public void AHorseTrainsAtItsPlannedFacilityInWorkingHours() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				HorseData horse = (HorseData) app.horseData_.ElementAt(0);
				Building walker = (Building) app.stockFarm_.modelTable_[84].FirstElement();
				horse.trainingPlan_[0] = horse.trainingPlan_[1] = 84;
				int[] before = (int[]) horse.status_.Clone();
				int i = 0;
				for (; i < 3000 && (app.SearchHorse(horse) == null || app.SearchHorse(horse).visit_ != walker); i++) {
					run.FrameReading();
				}
				Assert.InRange(app.GetHour(), 4, 17);
				for (; i < 3000 && app.SearchHorse(horse).visit_ == walker; i++) {
					run.FrameReading();
				}
				Assert.True(horse.status_[HorseData.STATUS_STAMINA] > before[HorseData.STATUS_STAMINA]);
			}
		}

		[Fact]
		public void AVisitorPaysTheShopsFeeOnce() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				app.save_.ints[41] = 100000;
				Building shop = (Building) app.stockFarm_.modelTable_[10].FirstElement();
				Human visitor = app.CreateHuman(Human.TYPE_CUSTOMER, 3);
				int[] gate = app.stockFarm_.mapchips_[12][10].GetRoadPosition();
				visitor.SetPosition(gate[0], gate[1], 1);
				visitor.flag_ |= Human.FLAG_ENTER;
				visitor.SetToward(Human.STATE_NORMAL, shop);
				long money = app.save_.lngs[0];
				int fee = visitor.GetVisitCharge(shop);
				int payments = 0;
				for (int i = 0; i < 1000 && app.allHumans_.IndexOf(visitor) != -1; i++) {
					run.Player.Frames(1);
					if (app.save_.lngs[0] != money) {
						if (visitor.visit_ == shop) {
							// the fee, or half as much again from a visitor specially pleased
							Assert.Equal(money + visitor.GetVisitCharge(shop), app.save_.lngs[0]);
							payments++;
						}
						money = app.save_.lngs[0];
					}
				}
				Assert.True(fee > 0);
				Assert.Equal(1, payments);
			}
		}

		[Fact]
		public void TheNewDayIsAutoSavedIntoTheSlotsSuspendedGame() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				int slot = app.currentSaveSlot_;
				Assert.Equal(-1, app.sysSave_.ints[8 + slot]);
				int month = app.save_.ints[1];
				for (int i = 0; i < 4000 && app.save_.ints[1] == month; i++) {
					run.FrameReading();
				}
				run.Player.Frames(1);
				int date = app.save_.ints[0] * 10000 + app.save_.ints[1] * 100 + app.save_.ints[2];
				Assert.Equal(date, app.sysSave_.ints[8 + slot]);
				bririlin.unity.io.Property saved = new bririlin.unity.io.Property(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
				saved.Load(bririlin.unity.io.RecordStore.ReadRecord(0, 3 + slot));
				Assert.Equal(app.save_.ints[1], saved.ints[1]);
			}
		}

		[Fact]
		public void TheLiteEditionEndsAtTheEndOfMarchOfTheSecondYearAndNotADayEarlier() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				app.save_.ints[0] = 1;
				app.save_.ints[1] = 2;
				app.save_.ints[2] = 2;
				app.save_.ints[3] = 86400 - 100;
				run.Player.Frames(3);
				Assert.IsType<FarmForm>(run.Top);
				Assert.Equal(3, app.save_.ints[2]);
				app.save_.ints[3] = 86400 - 100;
				run.Player.Frames(30);
				Assert.Contains(") おつかれさまでした。", run.Player.Screen());
				for (int i = 0; i < 4; i++) {
					run.Player.Command("key select");
					run.Player.Frames(10);
					run.Player.Command("key select");
					run.Player.Frames(10);
				}
				Assert.Null(run.Top);
				Assert.Equal("market://details?id=jp.example.horsefarm", bririlin.unity.ui.Canvas.GetOpenedUrl());
			}
		}

		[Fact]
		public void AHorseWhoseFatigueReachesItsMaximumIsInjured() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				HorseData horse = (HorseData) AppData.GetInstance().horseData_.ElementAt(0);
				horse.AddStatus(HorseData.STATUS_FATIGUE, horse.GetStatusMax(HorseData.STATUS_FATIGUE));
				run.Player.Frames(1);
				run.ReadTalks();
				Assert.Equal(SubForm.TYPE_HORSE_ACCIDENT, ((SubForm) run.Top).type_);
				Assert.Equal(HorseData.HEALTH_INJURY, horse.healthState_);
			}
		}
	}
}
