using bririlin.unity.ui;
using data;
using form;
using main;
using Xunit;

namespace Game.Tests
{
	// The horse menus: buying, breeding, selling and retiring, the horse lists and info pages, keyed as the player does.
	public class HorseMenuTests
	{
		// うま -> 購入する -> the first bloodline -> はい; the search ends in the candidate list
		private static SubForm SearchHorses(GameRun run) {
			run.Choose("うま", "購入する");
			run.ReadTalks();
			run.Keys("key select", "key select");
			Assert.Contains("出かけました", run.ReadTalk());
			// the candidate list opens with the talk of what was found on top of it
			run.RunUntilType(SubForm.TYPE_TALK, 400);
			FormManager mgr = FormManager.GetInstance();
			Assert.Equal(SubForm.TYPE_HORSEBUYLIST, ((SubForm) mgr.GetForm(mgr.GetFormsNum() - 2)).type_);
			Assert.Contains("3頭見つかりました", run.ReadTalk());
			return run.RunUntilType(SubForm.TYPE_HORSEBUYLIST, 1);
		}

		// buys the first candidate of the list and leaves the list: the second horse unlocks breeding with a talk
		private static HorseData BuyFirstCandidate(GameRun run) {
			SubForm list = SearchHorses(run);
			HorseData horse = (HorseData) AppData.GetInstance().horseData_.ElementAt(list.list1_[0]);
			run.Keys("key select", "key select");
			run.Player.Frames(30);
			run.Keys("key select");
			run.ReadTalks();
			run.Keys("soft 2", "soft 2", "key select");
			Assert.Contains("種付けと引退が", run.ReadTalk());
			return horse;
		}

		[Fact]
		public void ABoughtHorseIsOwnedAndPaidForAndListed() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				long money = app.save_.lngs[0];
				SubForm list = SearchHorses(run);
				Assert.Contains(") サクラ系", run.Player.Screen());
				HorseData horse = (HorseData) app.horseData_.ElementAt(list.list1_[0]);
				Assert.Equal(HorseData.STATE_FINDED, horse.state_);
				run.Keys("key select", "key select");
				run.Player.Frames(30);
				Assert.Contains(horse.name_ + "を", run.Player.Screen());
				Assert.Equal(HorseData.STATE_OWN, horse.state_);
				Assert.Equal(money - horse.price_, app.save_.lngs[0]);
				run.Keys("key select");
				run.ReadTalks();
				run.Keys("soft 2", "soft 2", "key select");
				run.ReadTalk();
				run.Choose("牧場", "所有馬");
				Assert.True(run.TopIs(43));
				Assert.Contains(") " + horse.name_, run.Player.Screen());
			}
		}

		[Fact]
		public void APurchaseIsRefusedWithoutTheMoneyOrAStableSpace() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				SubForm list = SearchHorses(run);
				Assert.Equal(3, list.list1_.Length);
				HorseData horse = (HorseData) app.horseData_.ElementAt(list.list1_[0]);
				app.save_.lngs[0] = horse.price_ - 1;
				run.Keys("key select", "key select");
				Assert.Contains(") お金が足りません", run.Player.Screen());
				Assert.Equal(HorseData.STATE_FINDED, horse.state_);
				Assert.Equal(horse.price_ - 1, app.save_.lngs[0]);
				app.save_.lngs[0] = 2000000;
				run.Keys("key select");
				for (int i = 0; i < 3; i++) {
					run.Keys("key select");
					run.Player.Frames(30);
					run.Keys("key select");
					run.ReadTalks();
				}
				Assert.Equal(0, app.GetStableSpace());
				long money = app.save_.lngs[0];
				run.Choose("うま", "購入する");
				Assert.Contains("厩舎に空きがありません", run.ReadTalk());
				Assert.Equal(money, app.save_.lngs[0]);
			}
		}

		[Fact]
		public void AMatingBringsAFoalThatGrowsIntoARacehorse() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				Assert.False(app.Check(256));
				BuyFirstCandidate(run);
				Assert.True(app.Check(256));
				HorseData sire = (HorseData) app.horseData_.ElementAt(0);
				long money = app.save_.lngs[0];
				run.Choose("行動", "種付け");
				run.Keys("key select");
				run.ReadTalks();
				// the second bloodline's mare (ハヤテ系), not the sire's own line
				run.Keys("key down", "key select", "key select", "key select");
				Assert.True(run.TopIs(SubForm.TYPE_MATE_START));
				Assert.Equal(money - app.bloodData_[1].fee_, app.save_.lngs[0]);
				Assert.True(sire.mating_);
				Assert.Null(app.SearchHorse(sire));
				run.Player.Frames(30);
				run.Keys("key select");

				int horses = app.horseData_.Size();
				run.RunUntilType(SubForm.TYPE_BIRTH_FOAL, 6000);
				run.Player.Frames(30);
				Assert.Contains(") 仔馬が誕生しました!!", run.Player.Screen());
				run.Keys("key select");
				run.Player.Frames(50);
				HorseData foal = (HorseData) app.horseData_.ElementAt(horses);
				Assert.True(foal.foal_);
				Assert.Same(sire, foal.GetParent());
				Assert.False(sire.mating_);
				run.Choose("牧場", "所有馬");
				Assert.Contains(") " + foal.name_, run.Player.Screen());
				run.Keys("soft 2", "soft 2", "soft 2");

				// after two fillies in a row the foal grows into its sire's line
				app.sysSave_.ints[12] = -2;
				run.RunUntilType(SubForm.TYPE_FOAL_GROWTH, 9000);
				for (int i = 0; i < 40 && !run.TopIs(SubForm.TYPE_FOAL_GROWTH_STATUS); i++) {
					run.Player.Frames(20);
					run.Keys("key select");
				}
				// the foal's spirit is the mare's (130; its sire's line has 150) plus what its factors add
				int spirit = ((HorseData) app.horseData_.ElementAt(app.bloodData_[1].horse_)).status_[HorseData.STATUS_SPIRIT];
				foreach (int[] factor in foal.factors_) {
					if (BloodData.FACTORPARAMS[factor[0]][0] == HorseData.STATUS_SPIRIT) {
						spirit += BloodData.GetFactorValue(factor[0], factor[1]);
					}
				}
				Assert.Equal(spirit, foal.status_[HorseData.STATUS_SPIRIT]);
				for (int i = 0; i < 200 && !run.Player.Screen().Contains(") 完了"); i++) {
					run.Player.Frames(1);
				}
				Assert.Contains(") " + foal.name_, run.Player.Screen());
				run.Keys("key select");
				run.ReadTalks();
				Assert.False(foal.foal_);
				Assert.Equal(HorseData.STATE_OWN, foal.state_);
				Assert.True(run.Top is FarmForm, run.Player.Screen());
			}
		}

		[Fact]
		public void AMatingNeedsItsFeeAndCanBeCancelled() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				BuyFirstCandidate(run);
				HorseData sire = (HorseData) app.horseData_.ElementAt(0);
				int fee = app.bloodData_[0].fee_;
				app.save_.lngs[0] = fee - 1;
				run.Choose("行動", "種付け");
				run.Keys("key select");
				run.ReadTalks();
				run.Keys("key select", "key select");
				Assert.Contains(") お金が足りません", run.Player.Screen());
				Assert.False(sire.mating_);
				Assert.Equal(fee - 1, app.save_.lngs[0]);
				app.save_.lngs[0] = fee;
				run.Keys("key select", "key select", "key select");
				Assert.True(sire.mating_);
				Assert.Equal(0, app.save_.lngs[0]);
				run.Player.Frames(30);
				run.Keys("key select");
				run.ReadTalks();

				run.Choose("行動", "種付中止");
				run.Keys("key select");
				Assert.Contains(") 牧場へ戻します", run.Player.Screen());
				run.Keys("key select");
				run.ReadTalks();
				Assert.False(sire.mating_);
				Assert.Equal(0, app.mateTask_.Size());
				Assert.Equal(0, app.save_.lngs[0]);
				run.Keys("soft 2");
				for (int i = 0; i < 100 && app.SearchHorse(sire) == null; i++) {
					run.Player.Frames(1);
				}
				Assert.NotNull(app.SearchHorse(sire));
			}
		}

		[Fact]
		public void ASoldHorseIsPaidForAndARetiredOneLeavesTheRaces() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				HorseData bought = BuyFirstCandidate(run);
				HorseData mine = (HorseData) app.horseData_.ElementAt(0);
				long money = app.save_.lngs[0];
				run.Choose("うま", "売却する");
				run.Keys("key right", "key select");
				Assert.Contains(") " + AppData.CommaSeparate(bought.GetSalePrice()) + "円で売却します", run.Player.Screen());
				run.Keys("key select");
				run.ReadTalks();
				Assert.Equal(HorseData.STATE_LOST, bought.state_);
				Assert.Equal(money + bought.price_ * 75 / 100 / 10 * 10, app.save_.lngs[0]);
				run.Keys("soft 2");

				run.Choose("うま", "引退");
				run.ReadTalks();
				run.Keys("key select");
				Assert.Contains(") 競走から引退させます", run.Player.Screen());
				run.Keys("key select");
				run.ReadTalks();
				Assert.Equal(HorseData.STATE_RETIRE, mine.state_);
				Assert.IsType<FarmForm>(run.Top);
			}
		}

		[Fact]
		public void ARetiredHorseSellsForHalfItsPriceAndAMatingOneIsNotSold() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				HorseData bought = BuyFirstCandidate(run);
				run.Choose("行動", "種付け");
				run.Keys("key select");
				run.ReadTalks();
				run.Keys("key select", "key select", "key select", "key select");
				run.Player.Frames(30);
				run.Keys("key select");
				run.ReadTalks();
				run.Choose("うま", "引退");
				run.ReadTalks();
				run.Keys("key right", "key select", "key select");
				run.ReadTalks();
				run.Keys("soft 2");
				Assert.Equal(HorseData.STATE_RETIRE, bought.state_);

				long money = app.save_.lngs[0];
				run.Choose("うま", "売却する");
				run.Keys("key select");
				Assert.Contains(") 売却出来ません", run.Player.Screen());
				run.Keys("key select", "key right", "key select", "key select");
				Assert.Equal(HorseData.STATE_LOST, bought.state_);
				Assert.Equal(money + bought.price_ * 50 / 100 / 10 * 10, app.save_.lngs[0]);
				Assert.Equal(HorseData.STATE_OWN, ((HorseData) app.horseData_.ElementAt(0)).state_);
			}
		}

		[Fact]
		public void TheOwnedHorsesListSortsAndOpensTheFourInfoPages() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				HorseData bought = BuyFirstCandidate(run);
				run.Choose("牧場", "所有馬");
				string list = run.Player.Screen();
				Assert.True(list.IndexOf(") マイ馬") < list.IndexOf(") " + bought.name_));
				run.Keys("soft 1", "key select", "soft 2");
				list = run.Player.Screen();
				Assert.True(run.TopIs(43));
				Assert.True(list.IndexOf(") " + bought.name_) < list.IndexOf(") マイ馬"));
				run.Keys("key right");
				Assert.Contains(") ｽﾀﾐﾅ", run.Player.Screen());
				run.Keys("key left", "key select");
				Assert.True(run.TopIs(39));
				string[] pages = {") 疲労度", ") 根性", ") 遺伝因子", ") 成績"};
				foreach (string page in pages) {
					Assert.Contains(") " + bought.name_, run.Player.Screen());
					Assert.Contains(page, run.Player.Screen());
					run.Keys("key down");
				}
			}
		}
	}
}