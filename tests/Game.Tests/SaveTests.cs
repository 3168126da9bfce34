using System.IO;
using bririlin.unity.io;
using form;
using main;
using Xunit;

namespace Game.Tests
{
	// The system save and the licence check at boot.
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
	}
}
