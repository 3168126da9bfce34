using System.IO;
using data;
using form;
using main;
using record;
using Xunit;

namespace Game.Tests
{
	// Race entry from the farm (normal races and the Triple Crown, withdrawing), race day's transport, the entry's
	// records and the farm's processing after a race, keyed as the player does.
	public class RaceEntryTests
	{
		// a new game run until event 137 opens the races in May, with the farm on top again
		private static AppData Unlock(GameRun run) {
			FarmTests.StartNewGame(run);
			AppData app = AppData.GetInstance();
			for (int i = 0; i < 3000 && !(app.Check(2048) && run.Top is FarmForm); i++) {
				run.FrameReading();
			}
			Assert.True(app.Check(2048));
			return app;
		}

		// ﾚｰｽ -> the first race of the list -> エントリーする -> the horse -> the jockey (the second one when other),
		// up to 申請する
		private static void OpenVote(GameRun run, bool otherJockey) {
			run.Choose("ﾚｰｽ");
			run.ReadTalks();
			run.Keys("key select", "key select");
			run.ReadTalks();
			run.Keys("key select", "key select", "key select");
			run.ReadTalks();
			if (otherJockey) {
				run.Keys("key right");
			}
			run.Keys("key select");
		}

		// ... and 申請する
		private static void Enter(GameRun run, bool otherJockey) {
			OpenVote(run, otherJockey);
			run.Keys("key select");
			run.ReadTalks();
		}

		// closes the open menus
		private static void BackToFarm(GameRun run) {
			for (int i = 0; i < 10 && !(run.Top is FarmForm); i++) {
				run.Keys("soft 2");
			}
			Assert.True(run.Top is FarmForm);
		}

		// ﾚｰｽ on an entered race opens the entry again: 全馬辞退 and はい withdraw it
		private static void Withdraw(GameRun run) {
			run.Choose("ﾚｰｽ");
			Assert.True(run.TopIs(SubForm.TYPE_DECLINE));
			run.Keys("key down", "key left", "key select");
			Assert.Contains("レースへの参加を", run.Player.Screen());
			run.Keys("key select");
			run.Player.Frames(5);
		}

		// race day's van: 出発する runs frames until the race form is the current form
		private static void Depart(GameRun run) {
			run.Keys("key select");
			for (int i = 0; i < 300 && run.Top != AppData.GetInstance().frmRace_; i++) {
				run.Player.Frames(1);
			}
			Assert.Same(AppData.GetInstance().frmRace_, run.Top);
		}

		[Fact]
		public void AnEntryFromTheRaceMenuIsShownAgainByTheHorseCommandAndWithdrawn() {
			using (GameRun run = new GameRun()) {
				AppData app = Unlock(run);
				EntryData debut = app.entryData_[1];
				Enter(run, false);
				Assert.Contains(") 新馬戦へ申請完了", run.Player.Screen());
				Assert.Equal(debut.id_, app.save_.ints[19]);
				Assert.Equal(new int[] {0, 0}, Assert.Single(app.candidacyVotes_));
				Assert.Equal(app.save_.ints[1] + 1, debut.raceMonth_[0]);

				run.Choose("うま", "調教する");
				run.ReadTalks();
				run.Keys("key down", "key down", "key down", "key down", "key select");
				Assert.True(run.TopIs(SubForm.TYPE_DECLINE));
				string shown = run.Player.Screen();
				Assert.Contains(") 新馬戦 出馬投票", shown);
				Assert.Contains(") マイ馬", shown);
				Assert.Contains(") 牧場主", shown);
				run.Keys("key down", "key left", "key select", "key select");
				BackToFarm(run);
				run.Player.Frames(5);
				Assert.Equal(-1, app.save_.ints[19]);
				Assert.Equal(-1, app.save_.ints[18]);
				Assert.Equal(3, debut.record_.records_[0].horses_.Length);
				Assert.Equal(3, debut.highRank_);
			}
		}

		[Fact]
		public void OnRaceDayTheVanCancelsWithARecordOrDepartsForTheRace() {
			using (GameRun run = new GameRun()) {
				AppData app = Unlock(run);
				EntryData debut = app.entryData_[1];
				Enter(run, false);
				run.RunUntilType(SubForm.TYPE_TRANSPORT_READY, 3000);
				Assert.Equal(debut.raceMonth_[0], app.save_.ints[1]);
				string shown = run.Player.Screen();
				Assert.Contains(") 競走馬の輸送", shown);
				Assert.Contains(") マイ馬", shown);
				run.Keys("key right", "key select");
				Assert.Contains(") 出走を取り消します", run.Player.Screen());
				run.Keys("key select");
				run.Player.Frames(5);
				Assert.True(run.Top is FarmForm);
				Assert.Equal(-1, app.save_.ints[19]);
				Assert.Equal(new int[] {0, 0, 0}, debut.record_.records_[0].horses_[0]);
				Assert.Equal(3, debut.highRank_);

				Enter(run, false);
				run.RunUntilType(SubForm.TYPE_TRANSPORT_READY, 3000);
				Assert.Equal(debut.raceMonth_[0], app.save_.ints[1]);
				Depart(run);
				Assert.Equal(debut.id_, app.save_.ints[21]);
				Assert.Equal(new int[] {0, 0}, Assert.Single(app.candidacyVotes_));
			}
		}

		[Fact]
		public void AfterAWonRaceTheFarmGivesThePrizeMedalsAndTheRecordsAreKeptAcrossSaveAndContinue() {
			string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
			int[][] withdrawn;
			RaceRecord result = new RaceRecord();
			result.horses_ = new int[][] {new int[] {0, 0, 7300}, new int[] {1, -1, 7410}};
			using (GameRun first = new GameRun(dir, false)) {
				AppData app = Unlock(first);
				EntryData debut = app.entryData_[1];
				Enter(first, false);
				Withdraw(first);
				withdrawn = debut.record_.records_[0].horses_;
				Enter(first, false);
				first.RunUntilType(SubForm.TYPE_TRANSPORT_READY, 3000);
				Depart(first);
				// what the race's end sets: the record, the win, the best own rank and its horse, the runners' ranks
				debut.record_.AddRaceRecord(result);
				app.save_.ints[29]++;
				app.save_.ints[18] = 0;
				app.save_.ints[61] = 0;
				app.save_.ints[48] = 1;
				app.save_.strs[1] = "0,0";
				FormManager.GetInstance().ChangeCurrentForm(app.frmFarm_, false);
				// the talks of the first race and the first medals come first
				for (int i = 0; i < 20 && !first.Player.Screen().Contains("副賞"); i++) {
					first.Player.Frames(5);
					first.ReadTalks();
				}
				Assert.Contains(") 副賞『馬メダル』5枚獲得", first.Player.Screen());
				Assert.Equal(debut.prizePoint_, app.save_.ints[17]);
				Assert.Equal(0, debut.highRank_);
				Assert.Equal(1, debut.championCount_);
				Assert.Equal(-1, app.save_.ints[19]);
				Assert.Equal(-1, app.save_.ints[18]);
				string shown = "";
				for (int i = 0; i < 20 && !shown.Contains("アップ"); i++) {
					first.Player.Frames(10);
					shown = first.Player.Screen();
				}
				Assert.Contains(") マイ馬の", shown);
				first.Keys("soft 1");
				Assert.Contains("ゲームセーブ完了", first.Player.Screen());
			}
			using (GameRun second = new GameRun(dir, true)) {
				second.RunUntil<TitleForm>();
				second.Keys("key select", "key select", "key select", "key select");
				second.RunUntil<FarmForm>();
				EntryData debut = AppData.GetInstance().entryData_[1];
				Assert.Equal(result.horses_, Assert.Single(debut.record_.records_).horses_);
				Assert.Equal(withdrawn, Assert.Single(debut.oldRecord_.records_).horses_);
				Assert.Equal(3, withdrawn.Length);
				Assert.Equal(1, debut.championCount_);
			}
		}

		[Fact]
		public void AGOneHorseEntersTheTripleCrownAfterTheMarchQualification() {
			using (GameRun run = new GameRun()) {
				AppData app = Unlock(run);
				// a horse the races have brought up to GⅠ class, and the next year's March at 9 o'clock
				HorseData horse = (HorseData) app.horseData_.ElementAt(0);
				horse.grade_ = EntryData.GRADE_G1;
				app.save_.ints[59] = 1;
				app.save_.ints[0] = 1;
				app.save_.ints[1] = 2;
				app.save_.ints[2] = 1;
				app.save_.ints[3] = 3 * 60 * 60 * 4;
				Assert.Empty(app.GetTripleCrownEntries());
				for (int i = 0; i < 400 && !app.tripleCrownData_[0].entryTicket_; i++) {
					run.FrameReading();
				}
				Assert.True(app.tripleCrownData_[0].entryTicket_);
				run.Player.Frames(5);
				run.Choose("ﾚｰｽ", "三冠競走");
				Assert.Contains(") 三冠競走 ｴﾝﾄﾘｰ 1/2", run.Player.Screen());
				run.Keys("key select");
				run.ReadTalks();
				run.Keys("key select", "key select", "key select");
				run.ReadTalks();
				run.Keys("key select", "key select");
				run.ReadTalks();
				EntryData first = app.tripleCrownData_[0].races_[0];
				Assert.Equal("皐月杯", first.name_);
				Assert.Equal(first.id_, app.save_.ints[20]);
				Assert.Equal(-1, app.save_.ints[19]);
				Assert.Equal(4, first.raceMonth_[0]);
			}
		}

		[Fact]
		public void AnEntryIsRefusedForAnUnqualifiedHorseAndAskedAgainForATiredOne() {
			using (GameRun run = new GameRun()) {
				AppData app = Unlock(run);
				HorseData horse = (HorseData) app.horseData_.ElementAt(0);
				horse.grade_ = EntryData.GRADE_500;
				run.Choose("ﾚｰｽ");
				run.ReadTalks();
				run.Keys("key down", "key select");
				Assert.Contains(") 新馬戦", run.Player.Screen());
				run.Keys("key select");
				Assert.True(run.TopIs(SubForm.TYPE_TALK));
				run.Player.Frames(20);
				Assert.Contains("新馬のレースに出られる馬がい", run.Player.Screen());
				run.Keys("key select");
				BackToFarm(run);
				Assert.Equal(-1, app.save_.ints[19]);

				horse.grade_ = EntryData.GRADE_DEBUT;
				horse.status_[1] = horse.GetStatusMax(1) / 2;
				Enter(run, false);
				Assert.Contains(") 疲労が残っています", run.Player.Screen());
				run.Keys("key select");
				Assert.True(run.TopIs(SubForm.TYPE_CANDIDACY_VOTE));
				Assert.Equal(-1, app.save_.ints[19]);
				run.Keys("key select");
				run.ReadTalks();
				run.Keys("key left", "key select");
				run.ReadTalks();
				Assert.Equal(1, app.save_.ints[19]);
			}
		}

		[Fact]
		public void AJockeyNotEmployedIsPaidTheRideFeeAndTheOwnerRidesFree() {
			using (GameRun run = new GameRun()) {
				AppData app = Unlock(run);
				OpenVote(run, false);
				long money = app.save_.lngs[0];
				run.Player.Command("key select");
				Assert.Equal(money, app.save_.lngs[0]);
				run.Player.Frames(3);
				run.ReadTalks();
				Withdraw(run);

				Character takeshi = app.characters_[2];
				Assert.NotEqual(Character.STATE_EMPLOY, takeshi.state_);
				OpenVote(run, true);
				money = app.save_.lngs[0];
				run.Player.Command("key select");
				Assert.Equal(new int[] {0, takeshi.id_}, Assert.Single(app.candidacyVotes_));
				Assert.Equal(money - takeshi.GetRideCost(), app.save_.lngs[0]);
				Assert.Equal(40000, takeshi.GetRideCost());
			}
		}
	}
}
