using data;
using form;
using game;
using main;
using Xunit;

namespace Game.Tests
{
	// The talks of the events the game fires by number: shown over the form that fired them, closed with select, and
	// with only the effects their scripts name.
	public class EventTalkTests
	{
		[Fact]
		public void ATrainingTooTiringForTheHorseShowsItsTalkAndTakesNoMoney() {
			using (GameRun run = new GameRun()) {
				HorseData horse = HorseCommandTests.OpenHorseCommand(run);
				AppData app = AppData.GetInstance();
				horse.status_[HorseData.STATUS_ENERGY] = 9;
				long money = app.save_.lngs[0];
				// 特別調教を行う -> 坂路ダッシュ, which takes 10 of 気力
				run.Keys("key select", "key select");
				Assert.Contains(") 気力が足りません。", run.ReadTalk());
				Assert.True(run.TopIs(SubForm.TYPE_HORSE_COMMAND));
				Assert.Equal(0, ((SubForm) run.Top).value3_);
				Assert.Equal(money, app.save_.lngs[0]);
				Assert.Equal(9, horse.status_[HorseData.STATUS_ENERGY]);
				Assert.Equal(0, horse.status_[HorseData.STATUS_FATIGUE]);
			}
		}

		[Fact]
		public void AVisitorWhoseSatisfactionReachesHalfGivesTheMoneyAndTheItemOnce() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				long money = app.save_.lngs[0];
				int carrots = app.itemData_[0].stock_;
				// the visitor's estimation event at 50%: 5,000円 and a にんじん (estimate_events.txt)
				Human visitor = new Human(Human.TYPE_CUSTOMER, 3);
				visitor.AddEstimation(50, false);
				Assert.Equal(money + 5000, app.save_.lngs[0]);
				Assert.Equal(carrots + 1, app.itemData_[0].stock_);
				string talks = run.ReadTalk();
				Assert.Contains(") にんじんをいただきました!", talks);
				Assert.Contains(") 5,000円をいただきました!", talks);
				Assert.IsType<FarmForm>(run.Top);
				Assert.Equal(money + 5000, app.save_.lngs[0]);
				Assert.Equal(carrots + 1, app.itemData_[0].stock_);
			}
		}

		[Fact]
		public void AVisitorWhoEnjoysLittleMoreThanThirtyTimesComplains() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				Human visitor = new Human(Human.TYPE_CUSTOMER, 3);
				for (int i = 0; i < 30; i++) {
					visitor.AddEstimation(1, false);
				}
				Assert.False(app.CheckAlreadyEvent(234));
				visitor.AddEstimation(1, false);
				Assert.True(app.CheckAlreadyEvent(234));
				Assert.Contains(") あまり楽しめなかったなあ…", run.ReadTalk());
			}
		}
	}
}
