using data;
using form;
using main;
using Xunit;

namespace Game.Tests
{
	// The horse command (うま -> 調教する): special training, items, diagnosis and renaming, skills and their
	// reinforcement, and the training plan, keyed as the player does.
	public class HorseCommandTests
	{
		// a new game's farm -> ﾒﾆｭｰ -> うま -> 調教する, on the farm's first horse
		public static HorseData OpenHorseCommand(GameRun run) {
			FarmTests.StartNewGame(run);
			run.Keys("soft 2", "key down", "key down", "key select", "key select");
			run.ReadTalks();
			Assert.Equal(SubForm.TYPE_HORSE_COMMAND, ((SubForm) run.Top).type_);
			return (HorseData) AppData.GetInstance().horseData_.ElementAt(0);
		}

		// 特別調教を行う -> the first training (坂路ダッシュ, 3,000円) and its animation; returns the screen with the gains
		private static string Train(GameRun run) {
			run.Keys("key select", "key select");
			run.Player.Frames(90);
			string result = run.Player.Screen();
			run.Player.Frames(40);
			return result;
		}

		[Fact]
		public void SpecialTrainingAndAnItemChangeTheHorsesStatuses() {
			using (GameRun run = new GameRun()) {
				HorseData horse = OpenHorseCommand(run);
				AppData app = AppData.GetInstance();
				int[] before = (int[]) horse.status_.Clone();
				string result = Train(run);
				int stamina = horse.status_[HorseData.STATUS_STAMINA];
				run.Keys("key select");
				Assert.Equal(500000 - 3000, app.save_.lngs[0]);
				Assert.Equal(before[HorseData.STATUS_ENERGY] - 10, horse.status_[HorseData.STATUS_ENERGY]);
				Assert.Equal(before[HorseData.STATUS_FATIGUE] + 10, horse.status_[HorseData.STATUS_FATIGUE]);
				int gain = horse.status_[HorseData.STATUS_STAMINA] - stamina;
				Assert.True(gain > 0);
				Assert.Contains(") +" + gain + "\n", result);
				Assert.Contains(") 坂路ダッシュ中", result);

				ItemData carrot = app.itemData_[0];
				int stock = carrot.stock_;
				run.Keys("soft 2", "key down", "key down", "key select", "key select");
				run.Player.Frames(130);
				Assert.Contains(") にんじん", run.Player.Screen());
				run.Keys("key select");
				Assert.Equal(stock - 1, carrot.stock_);
				Assert.Equal(1, horse.itemUseNum_[carrot.id_]);
				Assert.Equal(before[HorseData.STATUS_CONDITION] + 10, horse.status_[HorseData.STATUS_CONDITION]);
				Assert.Contains(") " + (stock - 1) + "個", run.Player.Screen());
			}
		}

		[Fact]
		public void AnInjuredHorseIsDiagnosedPageByPage() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				HorseData horse = (HorseData) AppData.GetInstance().horseData_.ElementAt(0);
				horse.AddStatus(HorseData.STATUS_FATIGUE, horse.GetStatusMax(HorseData.STATUS_FATIGUE));
				run.Player.Frames(2);
				for (int i = 0; i < 10 && !(run.Top is FarmForm); i++) {
					run.Keys("key select");
				}
				run.Keys("soft 2", "key down", "key down", "key select", "key select");
				run.ReadTalks();
				Assert.Contains(") 診察を受ける", run.Player.Screen());
				run.Keys("key select");
				run.Player.Frames(40);
				string page = run.Player.Screen();
				Assert.Contains(") マイ馬は", page);
				Assert.Contains(") 消耗しています", page);
				Assert.DoesNotContain("完治まで", page);
				run.Keys("key select");
				run.Player.Frames(40);
				Assert.Contains(") 完治まで あと100%です", run.Player.Screen());
			}
		}

		[Fact]
		public void ABannedHorseNameIsRefusedWithTheGamesMessage() {
			using (GameRun run = new GameRun()) {
				HorseData horse = OpenHorseCommand(run);
				run.Keys("soft 1");
				Assert.Contains("soft: [名前]", run.Player.Screen());
				run.Keys("soft 1", "text 死ね");
				Assert.Contains(") 不可使用禁用词，请重试", run.Player.Screen());
				Assert.Equal("マイ馬", horse.name_);
				run.Keys("key select", "soft 1", "text 青風", "soft 2");
				Assert.Equal("青風", horse.name_);
				Assert.Contains(") 青風 (2歳)", run.Player.Screen());
			}
		}

		[Fact]
		public void SpecialTrainingIsRefusedWithoutTheMoneyOrTheEnergy() {
			using (GameRun run = new GameRun()) {
				HorseData horse = OpenHorseCommand(run);
				AppData app = AppData.GetInstance();
				app.save_.lngs[0] = 2999;
				run.Keys("key select", "key select");
				Assert.Contains(") お金が足りません", run.Player.Screen());
				run.Keys("key select");
				app.save_.lngs[0] = 500000;
				horse.status_[HorseData.STATUS_ENERGY] = 9;
				run.Keys("key select");
				run.Player.Frames(150);
				Assert.Equal(0, ((SubForm) run.Top).value3_);
				Assert.Equal(500000, app.save_.lngs[0]);
				Assert.Equal(9, horse.status_[HorseData.STATUS_ENERGY]);
				Assert.Equal(0, horse.status_[HorseData.STATUS_FATIGUE]);
			}
		}

		[Fact]
		public void TheThirdPaidTrainingIsABigSuccess() {
			using (GameRun run = new GameRun()) {
				OpenHorseCommand(run);
				AppData app = AppData.GetInstance();
				Assert.Contains(") 完了", Train(run));
				run.Keys("key select", "soft 2");
				Assert.Contains(") 完了", Train(run));
				run.Keys("key select", "soft 2");
				Assert.Equal(2, app.save_.ints[40]);
				Assert.Contains(") 大成功!!", Train(run));
				run.Keys("key select");
				Assert.Equal(0, app.save_.ints[40]);
				Assert.Equal(3, app.save_.ints[39]);
			}
		}

		// 技能を習得 -> the first empty slot -> the learnable skill at the given row -> the try with the given stake,
		// rolled with the game's random numbers seeded anew
		private static void TrySkill(GameRun run, int row, int medals, int seed) {
			run.Keys("key down", "key select", "key down", "key select");
			for (int i = 0; i < row; i++) {
				run.Keys("key down");
			}
			run.Keys("key select");
			for (int i = 0; i < medals; i++) {
				run.Keys("key right");
			}
			Util.Randomize(seed);
			run.Keys("key select");
			run.Player.Frames(200);
		}

		[Fact]
		public void ASkillIsLearnedWithStakedMedalsThenForgotten() {
			using (GameRun run = new GameRun()) {
				HorseData horse = OpenHorseCommand(run);
				AppData app = AppData.GetInstance();
				app.AddPoint(12);
				run.Player.Frames(1);
				run.ReadTalks();
				TrySkill(run, 0, 5, 1);
				Assert.Contains(") 習得出来ました!!", run.Player.Screen());
				Assert.Equal(500000 - 10000, app.save_.lngs[0]);
				Assert.Equal(7, app.save_.ints[17]);
				run.Keys("key select");
				Assert.Equal(1, horse.freeAbilities_[0]);
				Assert.Contains(") 瞬発+", run.Player.Screen());
				run.Keys("key select");
				Assert.Contains(") 忘れさせます", run.Player.Screen());
				run.Keys("key select");
				Assert.Equal(-1, horse.freeAbilities_[0]);
			}
		}

		[Fact]
		public void AFailedTryWithTenMedalsGivesTheFailureBonus() {
			using (GameRun run = new GameRun()) {
				HorseData horse = OpenHorseCommand(run);
				AppData app = AppData.GetInstance();
				horse.status_[HorseData.STATUS_IQ] = 0;
				int[] before = (int[]) horse.status_.Clone();
				app.AddPoint(10);
				run.Player.Frames(1);
				run.ReadTalks();
				TrySkill(run, 1, 10, 1);
				Assert.Contains(") 習得出来ませんでした…", run.Player.Screen());
				Assert.Equal(500000 - 30000, app.save_.lngs[0]);
				Assert.Equal(0, app.save_.ints[17]);
				run.Keys("key select");
				Assert.Equal(-1, horse.freeAbilities_[0]);
				Assert.Equal(1, horse.abilityFailedBonus_);
				int gained = 0;
				foreach (int status in HorseData.MAIN_STATUS) {
					gained += horse.status_[status] - before[status];
				}
				Assert.InRange(gained, 3, 6);
				run.Player.Frames(40);
				Assert.Contains("上がりました!", run.Player.Screen());
			}
		}

		[Fact]
		public void ASkillIsReinforcedWithTheVisitorsMedalsAndCompletesLater() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				// ｿﾌﾄｸﾘｰﾑ屋 (お店) by the road, where visitors give medals
				run.Keys("soft 2", "key select", "key left", "key left", "key down", "key select");
				run.Player.Frames(30);
				run.Keys("key select", "key left 20", "key down 8", "key select", "soft 2");
				Assert.Equal(85, app.stockFarm_.mapchips_[12][9].GetModelId());
				for (int i = 0; i < 6000 && app.save_.ints[17] < 10; i++) {
					run.FrameReading();
				}
				int medals = app.save_.ints[17];
				run.Choose("行動", "技能強化");
				run.Keys("key select");
				Assert.Contains(") 馬メダルを10枚使い、", run.Player.Screen());
				run.Keys("key select");
				Assert.Equal(medals - 10, app.save_.ints[17]);
				Assert.Equal(0, app.save_.ints[42]);
				Assert.Equal(1, app.abilityData_[0].level_);
				for (int i = 0; i < 900 && !(run.Top is SubForm form && form.type_ == SubForm.TYPE_REINFORCE_ABILITY_END); i++) {
					run.FrameReading();
				}
				run.Player.Frames(80);
				Assert.Contains(") 技能がLv2になりました", run.Player.Screen());
				run.Keys("key select");
				Assert.Equal(2, app.abilityData_[0].level_);
				Assert.Equal(-1, app.save_.ints[42]);
			}
		}

		[Fact]
		public void TheTrainingPlanIsSetAndShownWhenReopened() {
			using (GameRun run = new GameRun()) {
				HorseData horse = OpenHorseCommand(run);
				run.Keys("key down", "key down", "key down", "key select");
				run.ReadTalks();
				run.Keys("key select", "key select", "key right", "key select", "key right", "key select");
				run.Keys("key right", "key select", "key select");
				Assert.Equal(new int[] {52, 53}, horse.trainingPlan_);
				Assert.Equal(0, horse.trainer_);
				run.Keys("soft 2");
				run.ReadTalks();
				run.Keys("soft 2", "soft 2", "key select", "key select", "key down", "key down", "key down", "key select");
				string screen = run.Player.Screen();
				Assert.Contains(") 芝コース", screen);
				Assert.Contains(") ダートコース", screen);
				Assert.Contains(") 主", screen);
			}
		}
	}
}
