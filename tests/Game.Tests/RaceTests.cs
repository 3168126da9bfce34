using System;
using bririlin.unity.m3d4.util3d;
using bririlin.unity.math;
using data;
using form;
using game;
using game.race;
using main;
using Xunit;

namespace Game.Tests
{
	// The race, keyed as the player does once the farm opens it on race day: the parade and the tactics, the running
	// race to the goal and the retire menu, the results, the prize and the return to the farm; then the course rules.
	// The race seeds its random numbers from the clock, so the tests check what holds for every run.
	public class RaceTests
	{
		// enters the farm's horse with a free jockey for the entry, as the entry dialog does, and opens the race as the
		// farm does on race day; one frame starts it
		private static RaceForm StartRace(GameRun run) {
			FarmTests.StartNewGame(run);
			AppData app = AppData.GetInstance();
			int horse = 0;
			while (((HorseData) app.horseData_.ElementAt(horse)).state_ != 2) {
				horse++;
			}
			int jockey = Array.FindIndex(app.characters_, c => c.Check(8));
			app.candidacyVotes_ = new int[][] {new int[] {horse, jockey}};
			app.entryData_[0].Entry();
			app.save_.ints[21] = 0;
			FormManager.GetInstance().ChangeCurrentForm(app.frmRace_, false);
			run.Player.Frames(1);
			return run.RunUntil<RaceForm>(1);
		}

		// the parade's ｽﾀｰﾄ, then select through the starter and the fanfare until the gates open
		private static void StartRunning(GameRun run, RaceForm race) {
			RunUntil(run, () => run.Player.Screen().Contains("ｽﾀｰﾄ"), 100);
			run.Keys("soft 2");
			Assert.Equal(1, race.state_);
			for (int i = 0; i < 100 && race.state_ != 2; i++) {
				run.Keys("key select");
			}
			Assert.Equal(2, race.state_);
		}

		private static void RunUntil(GameRun run, Func<bool> done, int max) {
			for (int i = 0; i < max && !done(); i++) {
				run.Player.Frames(1);
			}
			Assert.True(done());
		}

		private static Human[] Runners() {
			java.util.Vector v = AppData.GetInstance().humans_[1];
			Human[] runners = new Human[v.Size()];
			for (int i = 0; i < runners.Length; i++) {
				runners[i] = (Human) v.ElementAt(i);
			}
			return runners;
		}

		private static Human Own() {
			return Array.Find(Runners(), h => h.own_);
		}

		// whether (x, y) lies between the inside and the outside line of the course
		private static bool OnCourse(float x, float y) {
			int[][][] lines = AppData.GetInstance().raceTrack_.courseLines_;
			Vector3D[][] polygons = new Vector3D[2][];
			for (int l = 0; l < 2; l++) {
				polygons[l] = Array.ConvertAll(lines[l], p => new Vector3D(p[0], 0, p[1]));
			}
			return BririlinMath.IsContainPoint(polygons[1], (int) x, (int) y) && !BririlinMath.IsContainPoint(polygons[0], (int) x, (int) y);
		}

		private static void Near(float expected, float actual, float tolerance) {
			Assert.True(Math.Abs(expected - actual) <= tolerance, "expected " + expected + ", got " + actual);
		}

		// distance of (x, y) from the line through p along v (v of length 1)
		private static float Distance(float x, float y, float px, float py, Vector3D v) {
			return Math.Abs((x - px) * v.GetZ() - (y - py) * v.GetX());
		}

		[Fact]
		public void TheParadeIntroducesTheRunnersAndTheTacticsChangeTheRunningStyle() {
			using (GameRun run = new GameRun()) {
				RaceForm race = StartRace(run);
				RunUntil(run, () => run.Player.Screen().Contains("草競馬"), 60);
				RunUntil(run, () => run.Player.Screen().Contains("1枠"), 300);
				HorseData own = Own().horse_;
				int style = own.tactics_;
				run.Keys("soft 1");
				Assert.Equal(SubForm.TYPE_TACTICS, ((SubForm) run.Top).type_);
				Assert.Contains("戦法", run.Player.Screen());
				run.Keys("key left");
				Assert.Equal((style + 1) % 4, own.tactics_);
				run.Keys("soft 2");
				Assert.Same(race, run.Top);
				run.Keys("soft 2");
				Assert.Equal(1, race.state_);
				Assert.Equal((style + 1) % 4, Own().horse_.tactics_);
			}
		}

		[Fact]
		public void EveryRunnerFollowsTheCourseToTheGoalAndGetsItsRank() {
			using (GameRun run = new GameRun()) {
				RaceForm race = StartRace(run);
				StartRunning(run, race);
				// the race ends when the farm's horse is in; the others run on to the line while the results show
				float distance = AppData.GetInstance().raceTrack_.totalRapDistance_;
				for (int f = 0; f < 2000 && Array.Exists(Runners(), h => h.movingTotalPosition_ < distance); f++) {
					run.Player.Frames(1);
					foreach (Human h in Runners()) {
						Assert.True(OnCourse(h.x_, h.y_), "off the course at " + h.x_ + "," + h.y_);
					}
				}
				Assert.Equal(3, race.state_);
				Human[] runners = Runners();
				Array.Sort(runners, (a, b) => a.rank_ - b.rank_);
				for (int i = 0; i < runners.Length; i++) {
					Assert.Equal(i, runners[i].rank_);
					Assert.True(runners[i].goal_ && runners[i].movingTotalPosition_ >= distance);
					Assert.True(i == 0 || runners[i - 1].goalTime_ <= runners[i].goalTime_);
				}
			}
		}

		[Fact]
		public void RetiringFromTheRaceMenuPutsTheHorseLast() {
			using (GameRun run = new GameRun()) {
				RaceForm race = StartRace(run);
				StartRunning(run, race);
				run.Player.Frames(60);
				run.Keys("soft 2");
				Assert.Contains("リタイア", run.Player.Screen());
				run.Keys("key up", "key select");
				Assert.Contains("レースを棄権します", run.Player.Screen());
				run.Keys("key left", "key select");
				Assert.Equal(3, race.state_);
				Human own = Own();
				Assert.True(own.retire_);
				Assert.Equal(Runners().Length - 1, own.rank_);
				Assert.Equal(int.MaxValue, own.goalTime_);
			}
		}

		[Fact]
		public void TheResultsPayThePrizeAndTheRaceReturnsToTheFarm() {
			using (GameRun run = new GameRun()) {
				RaceForm race = StartRace(run);
				AppData app = AppData.GetInstance();
				long money = app.save_.lngs[0];
				StartRunning(run, race);
				RunUntil(run, () => race.state_ == 3, 2000);
				Human own = Own();
				int prize = app.entryData_[0].GetPrize(0, own.rank_);
				int fatigue = own.horse_.status_[1];
				string shown = "";
				for (int i = 0; i < 300 && !(run.Top is FarmForm); i++) {
					run.Player.Frames(10);
					shown += run.Player.Screen();
					run.Player.Command("key select");
				}
				Assert.IsType<FarmForm>(run.Top);
				Assert.Contains("ﾚｰｽ結果", shown);
				Assert.Contains(MyFormBase.YEN(prize), shown);
				Assert.Contains("疲労の蓄積", shown);
				Assert.Equal(money + prize, app.save_.lngs[0]);
				Assert.Equal(prize, own.horse_.acquirePrize_);
				Assert.True(own.horse_.status_[1] > fatigue);
			}
		}

		[Fact]
		public void TheInscribedAndEscribedCirclesOfARightTriangle() {
			// the right angle at (0, 0), the legs 3 and 4: the inscribed circle has radius 1; the escribed circle
			// on the hypotenuse (the side from the third point to the first) has radius 6
			Assert.Equal(new float[] {1, 1, 1}, AppData.GetInscribedCircle(3, 0, 0, 0, 0, 4));
			Assert.Equal(new float[] {6, 6, 6}, AppData.GetEscribedCircle(3, 0, 0, 0, 0, 4, 2));
			Assert.Equal(new float[] {2, -2, 2}, AppData.GetEscribedCircle(3, 0, 0, 0, 0, 4, 0));
		}

		[Fact]
		public void TheLinesAndStraightsOfTheCourse() {
			using (GameRun run = new GameRun()) {
				StartRace(run);
				RaceTrack track = AppData.GetInstance().raceTrack_;
				RaceTrack.StraightNode back = (RaceTrack.StraightNode) track.course_[2];
				float x = (back.inside_[0].GetX() + back.outside_[1].GetX()) / 2;
				float y = (back.inside_[0].GetZ() + back.outside_[1].GetZ()) / 2;
				Assert.Same(back, Human.GetStraightNode(0, x, y));
				Assert.Same(back, Human.GetStraightNode(1, x, y));
				// off the course, in a corner section: the straight before or past the corner's clip line
				RaceTrack.CornerNode corner = (RaceTrack.CornerNode) track.course_[1];
				Assert.Same(track.course_[0], Human.GetStraightNode(1, corner.innerPoint_.GetX() - corner.clipVec_.GetX() * 5000, corner.innerPoint_.GetZ() - corner.clipVec_.GetZ() * 5000));
				Assert.Same(back, Human.GetStraightNode(1, corner.innerPoint_.GetX() + corner.clipVec_.GetX() * 5000, corner.innerPoint_.GetZ() + corner.clipVec_.GetZ() * 5000));
				Human runner = Own();
				float inside = (back.inside_[0].GetX() + back.inside_[1].GetX()) / 2;
				float insideY = (back.inside_[0].GetZ() + back.inside_[1].GetZ()) / 2;
				Near(0, runner.GetMovingLine(2, inside, insideY)[1], 0.5f);
				Near(100, runner.GetMovingLine(2, inside + back.normal_.GetX() * back.width_, insideY + back.normal_.GetZ() * back.width_)[1], 0.5f);
			}
		}

		[Fact]
		public void ACornerIsRunOnACircleTouchingTheLineBeforeAndTheLineAfter() {
			using (GameRun run = new GameRun()) {
				StartRace(run);
				RaceTrack track = AppData.GetInstance().raceTrack_;
				RaceTrack.StraightNode before = (RaceTrack.StraightNode) track.course_[0];
				RaceTrack.StraightNode after = (RaceTrack.StraightNode) track.course_[2];
				Human.CornerInfo info = Human.GetCornerInfo(1, float.NaN, float.NaN, 50, 45, 50, null, 1, float.NaN);
				Assert.False(info.ng_);
				float r = info.circle_[2];
				float line = before.width_ / 2;
				Near(r, Distance(info.circle_[0], info.circle_[1], before.inside_[0].GetX() + before.normal_.GetX() * line, before.inside_[0].GetZ() + before.normal_.GetZ() * line, before.vector_), 1);
				line = after.width_ / 2;
				Near(r, Distance(info.circle_[0], info.circle_[1], after.inside_[0].GetX() + after.normal_.GetX() * line, after.inside_[0].GetZ() + after.normal_.GetZ() * line, after.vector_), 1);

				// a runner on that line, before the circle: it runs to the circle, then round it and on to the next
				// straight; one past the point where the circle starts runs round at its own distance
				Human runner = Own();
				runner.route_.RemoveAllElements();
				runner.x_ = info.enter_[0] - before.vector_.GetX() * 20;
				runner.y_ = info.enter_[1] - before.vector_.GetZ() * 20;
				runner.nvx_ = before.vector_.GetX();
				runner.nvy_ = before.vector_.GetZ();
				runner.movingLine_ = 50;
				runner.SetTargetSection(2);
				Assert.Equal(2, runner.route_.Size());
				Human.RaceRouteNode circle = (Human.RaceRouteNode) runner.route_.ElementAt(1);
				Assert.True(circle.Check(Human.RaceRouteNode.FLAG_CIRCLE) && circle.Check(Human.RaceRouteNode.FLAG_SECTION));
				Near(r, circle.circleRadius_, 1);
				Assert.Equal(1, circle.circleDirect_);
				Near(0, Distance(circle.pos_[0], circle.pos_[1], after.inside_[0].GetX() + after.normal_.GetX() * line, after.inside_[0].GetZ() + after.normal_.GetZ() * line, after.vector_), 1);

				runner.x_ = info.enter_[0] + before.vector_.GetX() * 10;
				runner.y_ = info.enter_[1] + before.vector_.GetZ() * 10;
				runner.RemakeRouteInCorner();
				Assert.Equal(1, runner.route_.Size());
				circle = (Human.RaceRouteNode) runner.route_.ElementAt(0);
				float dx = runner.x_ - circle.circleCenter_[0];
				float dy = runner.y_ - circle.circleCenter_[1];
				Near((float) Math.Sqrt(dx * dx + dy * dy), circle.circleRadius_, 0.5f);
			}
		}

		[Fact]
		public void ARunnerFinishesWhenItCrossesTheGoalLine() {
			using (GameRun run = new GameRun()) {
				RaceForm race = StartRace(run);
				StartRunning(run, race);
				run.Player.Frames(20);
				RaceTrack track = AppData.GetInstance().raceTrack_;
				RaceTrack.StraightNode home = (RaceTrack.StraightNode) track.course_[track.goalSection_];
				float gx = (track.goalLine_[0].GetX() + track.goalLine_[1].GetX()) / 2;
				float gy = (track.goalLine_[0].GetZ() + track.goalLine_[1].GetZ()) / 2;
				Human runner = Own();
				runner.SetPosition(gx - home.vector_.GetX() * 8, gy - home.vector_.GetZ() * 8, runner.dir_);
				runner.vx_ = home.vector_.GetX() * 4;
				runner.vy_ = home.vector_.GetZ() * 4;
				runner.Move(1);
				Assert.False(runner.goalReserve_);
				Assert.Equal(-1, runner.goalTime_);
				runner.oldX_ = runner.x_;
				runner.oldY_ = runner.y_;
				runner.vx_ = home.vector_.GetX() * 8;
				runner.vy_ = home.vector_.GetZ() * 8;
				runner.Move(1);
				Assert.True(runner.goalReserve_);
				Assert.InRange(runner.goalTime_, runner.time_ + 1, runner.time_ + 50);
			}
		}

		[Fact]
		public void ALineChangeEndsWhenTheRunnerReachesTheLineInsideOrOutside() {
			using (GameRun run = new GameRun()) {
				RaceForm race = StartRace(run);
				StartRunning(run, race);
				run.Player.Frames(20);
				Human runner = Own();
				runner.changeLine_ = runner.movingLine_ - 2;
				runner.UpdateMovingPosition();
				Assert.True(float.IsNaN(runner.changeLine_));
				runner.changeLine_ = runner.movingLine_ + 2;
				runner.UpdateMovingPosition();
				Assert.True(float.IsNaN(runner.changeLine_));
			}
		}
	}
}
