using System.IO;
using bririlin.unity.io;
using form;
using main;
using Xunit;

namespace Game.Tests
{
	// The system save, the licence check at boot, and a game save's container.
	public class SaveTests
	{
		[Fact]
		public void SystemSaveOfTheFirstBootIsReadByTheNext() {
			string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
			using (GameRun first = new GameRun(dir, false)) {
				first.RunUntil<TitleForm>();
				Assert.Equal(AppData.APPLI_VERSION, AppData.GetInstance().sysSave_.ints[0]);
				Assert.Equal(29, AppData.GetInstance().sysSave_.ints[5]);
			}
			using (GameRun second = new GameRun(dir, true)) {
				second.RunUntil<TitleForm>();
				Assert.Equal(AppData.APPLI_VERSION, AppData.GetInstance().sysSave_.ints[0]);
				Assert.Equal(28, AppData.GetInstance().sysSave_.ints[5]);
			}
		}

		[Fact]
		public void RegistrationAskedAtTheEndOfTheCountdownIsRefusedWithTheGamesDialog() {
			string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
			using (GameRun first = new GameRun(dir, false)) {
				first.RunUntil<TitleForm>();
				AppData.GetInstance().sysSave_.ints[5] = 1;
				AppData.GetInstance().SaveSystem();
			}
			using (GameRun second = new GameRun(dir, true)) {
				second.RunUntil<SubForm>();
				second.Player.Frames(2);
				Assert.Equal(-1, Http.GetErrorCode());
				Assert.Equal(SubForm.TYPE_NO_MYMENU, ((SubForm)second.Top).type_);
				Assert.Contains("認証できませんでした。", second.Player.Screen());
				Assert.Equal(0, AppData.GetInstance().sysSave_.ints[5]);
			}
		}

		[Fact]
		public void GameSaveWrittenToItsRecordIsReadBackWhole() {
			string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
			System.Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir);
			try {
				Property save = new Property(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
				save.ints[0] = 3;
				save.ints[77] = -5;
				save.lngs[0] = 1234567890123L;
				save.strs[0] = "ほがらか牧場";
				save.bins[6] = new byte[] {1, 2, 3};
				save.pros[0].ints[100] = 7;
				RecordStore.CreateRecordStore();
				RecordStore rs = RecordStore.OpenRecordStore(0);
				rs.AddRecord(4096);
				rs.AddRecord(100352);
				rs.WriteRecord(1, save.ToByteArray());
				rs.CloseRecordStore();

				Property read = new Property(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
				read.Load(RecordStore.ReadRecord(0, 1));
				Assert.Equal(save.ints, read.ints);
				Assert.Equal(save.lngs, read.lngs);
				Assert.Equal(save.strs, read.strs);
				Assert.Equal(new byte[] {1, 2, 3}, read.bins[6]);
				Assert.Equal(7, read.pros[0].ints[100]);
				Assert.ThrowsAny<System.Exception>(() => read.Load(RecordStore.ReadRecord(0, 2)));
			}
			finally {
				Directory.Delete(dir, true);
			}
		}
	}
}
