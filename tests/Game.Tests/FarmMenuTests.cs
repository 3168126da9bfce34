using System;
using System.Linq;
using System.Text.RegularExpressions;
using data;
using form;
using main;
using Xunit;

namespace Game.Tests
{
	// The farm's menus for the staff, the shop, the research room and the farm's information, keyed as the player does.
	public class FarmMenuTests
	{
		// presses a key and lets the forms answer
		private static void Key(GameRun run, string key) {
			run.Player.Command("key " + key);
			run.Player.Frames(6);
		}

		// the right soft key: opens the menu on the farm, closes a form on a menu
		private static void Back(GameRun run) {
			run.Player.Command("soft 2");
			run.Player.Frames(3);
		}

		// on a menu that starts on its first item: moves down to the item drawn as label and selects it
		private static void Choose(GameRun run, string label) {
			var items = Regex.Matches(run.Player.Screen(), @"^\((\d+),(\d+)\) (.*)$", RegexOptions.Multiline)
				.Select(m => new {x = int.Parse(m.Groups[1].Value), y = int.Parse(m.Groups[2].Value), text = m.Groups[3].Value.Trim()});
			var item = items.Single(i => i.text == label);
			int index = items.Count(i => Math.Abs(i.x - item.x) <= 8 && i.y < item.y && i.y > 20 && i.y < 250);
			for (int i = 0; i < index; i++) {
				Key(run, "down");
			}
			Key(run, "select");
		}

		// opens the main menu for the first time and the menu item under it
		private static void OpenMenu(GameRun run, string menu, string item) {
			Back(run);
			Choose(run, menu);
			Choose(run, item);
		}

		// runs frames until the condition holds (at most max; talks, events and news on the way are read on)
		private static void RunUntil(GameRun run, Func<bool> condition, int max) {
			for (int i = 0; i < max && !condition(); i++) {
				run.FrameReading();
			}
			Assert.True(condition());
		}

		// the monument built on cell (11, 11), beside the road
		private static void BuildMonument(GameRun run, FarmForm farm) {
			farm.BuildMode(94, true);
			int[] center = AppData.GetInstance().GetCellCenter(11, 11);
			farm.SetCursor(center[0], center[1]);
			run.Player.Frames(1);
			Key(run, "select");
		}

		[Fact]
		public void TheJockeyMenuHiresCoachesAndDismisses() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				RunUntil(run, () => app.Check(2), 3000);
				Assert.Equal(4, app.save_.ints[1]);
				Character hanako = app.characters_[1], owner = app.characters_[0];
				long money = app.save_.lngs[0];
				OpenMenu(run, "騎手", "雇用する");
				run.ReadTalks();
				Assert.Contains(") ハナコ", run.Player.Screen());
				Key(run, "select");
				Key(run, "select");
				run.ReadTalks();
				Assert.Equal(Character.STATE_EMPLOY, hanako.state_);
				Assert.Equal(money - hanako.GetContractCost(), app.save_.lngs[0]);

				Back(run);
				run.ReadTalks();
				Key(run, "select");
				Choose(run, "特訓指導");
				Key(run, "select");
				int skills = Character.MAIN_STATUS.Sum(s => owner.status_[s]);
				Choose(run, "騎乗訓練");
				Assert.Equal(90, owner.status_[Character.STATUS_ENERGY]);
				run.Player.Frames(150);
				Assert.Contains(") 能力がアップしました", run.Player.Screen());
				Key(run, "select");
				Assert.True(Character.MAIN_STATUS.Sum(s => owner.status_[s]) > skills);

				for (int i = 0; i < 3; i++) {
					Back(run);
				}
				Key(run, "select");
				Choose(run, "解雇する");
				Key(run, "right");
				Key(run, "select");
				Assert.Contains(") ハナコさんを解雇します", run.Player.Screen());
				Key(run, "select");
				Assert.Equal(Character.STATE_FINDED, hanako.state_);
			}
		}

		[Fact]
		public void TheShopSellsAnItemAndRunsItsPurchaseScript() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				RunUntil(run, () => app.Check(128), 1000);
				Assert.Equal(2, app.save_.ints[2]);
				ItemData carrot = app.itemData_[0];
				ChipModel monument = app.chipModels_[94];
				long money = app.save_.lngs[0];
				OpenMenu(run, "行動", "ｱｲﾃﾑ購入");
				run.ReadTalks();
				Assert.Contains(") 3個", run.Player.Screen());
				Key(run, "select");
				run.ReadTalks();
				Assert.Equal(money -= carrot.price_, app.save_.lngs[0]);
				Assert.Equal(4, carrot.stock_);
				Assert.Contains(") 4個", run.Player.Screen());
				Key(run, "down");
				Key(run, "down");
				Key(run, "select");
				run.ReadTalks();
				Assert.Equal(money - 30000, app.save_.lngs[0]);
				Assert.Equal(2, monument.haveNum_);
				Assert.DoesNotContain(") 記念碑", run.Player.Screen());
			}
		}

		[Fact]
		public void VisitorsMedalsPayForAResearchThatUnlocksAShopItem() {
			using (GameRun run = new GameRun()) {
				FarmForm farm = FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				ItemData research = app.itemData_[4], item = app.itemData_[5];
				BuildMonument(run, farm);
				RunUntil(run, () => app.GetResearchList().Length > 0, 30000);
				int medals = app.save_.ints[17];
				OpenMenu(run, "行動", "研究室");
				Key(run, "select");
				Key(run, "select");
				run.ReadTalks();
				Assert.Equal(medals - research.GetResearchData(), app.save_.ints[17]);
				Assert.Equal(ItemData.STATE_RESEARCH, research.state_);
				Assert.Contains(") 0%", run.Player.Screen());
				Assert.Contains(") これ以上は同時に研究出来ません", run.Player.Screen());
				run.Player.Command("soft 2");
				RunUntil(run, () => research.state_ == ItemData.STATE_COMPLETE, 400);
				run.Player.Frames(1);
				Assert.Contains(") 特製にんじんの研究の研究完了", run.Player.Screen());
				Assert.Equal(ItemData.STATE_FINDED, item.state_);
				Assert.Equal(5, item.saleNum_);
			}
		}

		[Fact]
		public void TheFarmMenuShowsTheFarmItsUpkeepTheTripleCrownAndTheVisitors() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				OpenMenu(run, "牧場", "牧場情報");
				string info = run.Player.Screen();
				Assert.Contains(") 牧場情報 1/2", info);
				Assert.Contains(") " + MyFormBase.YEN(app.GetUpkeep()) + "/月", info);
				Assert.Contains(") 2種", info);
				Key(run, "select");
				string upkeep = run.Player.Screen();
				Assert.Contains(") 維持費の詳細", upkeep);
				Assert.Contains(") ウォーキングマシン", upkeep);
				Assert.Contains(") " + MyFormBase.YEN(app.GetUpkeep()), upkeep);
				// fewer rows than the list shows: it does not scroll
				Key(run, "down");
				Assert.Equal(upkeep, run.Player.Screen());
				Back(run);
				Key(run, "right");
				Assert.Contains(") 月間収支", run.Player.Screen());
				Back(run);

				Back(run);
				Key(run, "select");
				Choose(run, "三冠競走");
				Assert.Contains(") 三冠競走 1/2", run.Player.Screen());
				Assert.Contains(") 牧場ダービー", run.Player.Screen());
				Back(run);

				Back(run);
				Key(run, "select");
				Choose(run, "見学客");
				Assert.Contains(") 見学客の一覧", run.Player.Screen());
				Key(run, "select");
				Assert.Contains(") 見学客の情報 1/1", run.Player.Screen());
			}
		}

		[Fact]
		public void HiringIsRefusedBelowTheContractCostAndTakesItAll() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				Character hanako = app.characters_[1];
				RunUntil(run, () => app.Check(2), 3000);
				app.SubMoney(app.save_.lngs[0] - hanako.GetContractCost() + 1, 1);
				OpenMenu(run, "騎手", "雇用する");
				run.ReadTalks();
				Key(run, "select");
				Assert.Contains(") お金が足りません", run.Player.Screen());
				Key(run, "select");
				Assert.Equal(Character.STATE_FINDED, hanako.state_);
				app.AddMoney(1, 1);
				Key(run, "select");
				Key(run, "select");
				Assert.Equal(Character.STATE_EMPLOY, hanako.state_);
				Assert.Equal(0, app.save_.lngs[0]);
			}
		}

		[Fact]
		public void TheShopRefusesAnItemBelowItsPriceAndSellsItAtIt() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				ItemData carrot = app.itemData_[0];
				RunUntil(run, () => app.Check(128), 1000);
				app.SubMoney(app.save_.lngs[0] - carrot.price_ + 1, 1);
				OpenMenu(run, "行動", "ｱｲﾃﾑ購入");
				run.ReadTalks();
				Key(run, "select");
				Assert.Contains(") お金が足りません", run.Player.Screen());
				Key(run, "select");
				Assert.Equal(3, carrot.stock_);
				app.AddMoney(1, 1);
				Key(run, "select");
				Assert.Equal(4, carrot.stock_);
				Assert.Equal(0, app.save_.lngs[0]);
			}
		}

		[Fact]
		public void AResearchNeedsItsMedalsAndEndsWhenItsTimeIsUp() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				ItemData research = app.itemData_[4];
				app.AddPoint(research.GetResearchData());
				RunUntil(run, () => research.state_ == ItemData.STATE_FINDED, 200);
				run.ReadTalks();
				app.SubPoint(1);
				OpenMenu(run, "行動", "研究室");
				Key(run, "select");
				Assert.Contains(") 馬メダルが不足しています", run.Player.Screen());
				Key(run, "select");
				app.AddPoint(1);
				Key(run, "select");
				Key(run, "select");
				run.ReadTalks();
				Assert.Equal(0, app.save_.ints[17]);
				run.Player.Command("soft 2");
				for (int i = 0; i < 400 && research.state_ == ItemData.STATE_RESEARCH; i++) {
					Assert.True(research.researchingTime_ < research.researchingTimeMax_);
					run.Player.Frames(1);
				}
				Assert.Equal(ItemData.STATE_COMPLETE, research.state_);
				Assert.Equal(research.researchTime_, research.researchingTime_);
				Assert.True(app.itemData_[5].product_);
			}
		}

		[Fact]
		public void APedigreeResearchPicksABloodlineAndItsCompletionFindsIt() {
			using (GameRun run = new GameRun()) {
				FarmTests.StartNewGame(run);
				AppData app = AppData.GetInstance();
				ItemData research = app.itemData_.Single(i => i.category_ == ItemData.CATEGORY_PETIGREE);
				BloodData blood = app.bloodData_.Single(b => b.Check(BloodData.FLAG_PEDIGREE));
				Assert.Equal(BloodData.STATE_UNFINDED, blood.state_);
				app.AddPoint(research.GetResearchData());
				RunUntil(run, () => app.GetResearchList().Contains(research.id_), 400);
				Assert.Equal(1, research.researchNum_);
				OpenMenu(run, "行動", "研究室");
				Assert.Contains(") " + research.name_, run.Player.Screen());
				Assert.Contains(") 1枚", run.Player.Screen());
				for (int i = 0; i < 5 && !run.Player.Screen().Contains(") " + research.explain_); i++) {
					Key(run, "down");
				}
				Key(run, "select");
				Assert.Contains(") どの血統を研究しますか?", run.Player.Screen());
				run.ReadTalks();
				Assert.True(run.TopIs(SubForm.TYPE_RESEARCH_PETIGREE));
				Assert.Contains(") 研究する血統馬の選択 1/1", run.Player.Screen());
				Assert.Contains(") " + blood.name_, run.Player.Screen());
				Key(run, "select");
				Assert.Contains(") " + blood.name_ + "の", run.Player.Screen());
				Assert.Contains(") 研究を開始します", run.Player.Screen());
				Key(run, "select");
				Assert.Equal(ItemData.STATE_RESEARCH, research.state_);
				Assert.Equal(blood.id_, app.save_.ints[60]);
				Assert.Equal(0, research.researchNum_);
				Assert.Equal(0, app.save_.ints[17]);
				run.ReadTalks();
				run.Player.Command("soft 2");
				SubForm found = run.RunUntilType(SubForm.TYPE_NEW_BLOOD, 400);
				Assert.Same(blood, found.blood_);
				Assert.Equal(BloodData.STATE_FINDED, blood.state_);
				Assert.Equal(ItemData.STATE_FINDED, research.state_);
				Assert.Equal(-1, app.save_.ints[60]);
				run.Player.Frames(20);
				Assert.Contains(") 新しい血統 " + blood.name_ + "を", run.Player.Screen());
				Key(run, "select");
				run.RunUntil<FarmForm>(10);
				Assert.DoesNotContain(research.id_, app.GetResearchList());
			}
		}
	}
}
