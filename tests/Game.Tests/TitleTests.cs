using form;
using data;
using main;
using Xunit;

namespace Game.Tests
{
	// The boot through the text tables to the title screen.
	public class TitleTests
	{
		[Fact]
		public void BootLoadsEveryTableAndReachesTheTitle() {
			using (GameRun run = new GameRun()) {
				run.RunUntil<TitleForm>();
				AppData app = AppData.GetInstance();
				Assert.Equal(39, app.characters_.Length);
				Assert.Equal(64, app.chipModels_[64].id_);
				Assert.Equal(ChipModel.TYPE_GATE, app.chipModels_[ChipModel.ID_GATE].type_);
				Assert.NotEmpty(app.circuitData_);
				Assert.NotEmpty(app.entryData_);
				Assert.NotEmpty(app.bloodData_);
				Assert.NotEmpty(app.itemData_);
				Assert.NotEmpty(app.trainingData_);
				Assert.NotEmpty(app.abilityData_);
				Assert.NotEmpty(app.tripleCrownData_);
				Assert.Equal(app.horseDataBase_[0].name_, ((HorseData)app.horseData_.ElementAt(0)).name_);
				Assert.Equal(100, app.eventData_[100].id_);
				Assert.NotEmpty(AppData.talks_);
				Assert.NotEmpty(app.manualTexts_);
				Assert.NotEmpty(app.mapInfo_);
			}
		}

		[Fact]
		public void SelectOnTheTitleOpensTheSaveSlotsAndLeftRightMoveBetweenThem() {
			using (GameRun run = new GameRun()) {
				run.RunUntil<TitleForm>();
				run.Player.Command("key select");
				run.Player.Frames(10);
				Assert.Contains(") スタート", run.Player.Screen());
				run.Player.Command("key select");
				run.Player.Frames(10);
				Assert.Contains(") セーブスロット 1/2", run.Player.Screen());
				run.Player.Command("key right");
				run.Player.Frames(2);
				Assert.Contains(") セーブスロット 2/2", run.Player.Screen());
				run.Player.Command("key left");
				run.Player.Frames(2);
				Assert.Contains(") セーブスロット 1/2", run.Player.Screen());
			}
		}
	}
}
