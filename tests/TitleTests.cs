/*
 * Each test starts from Game.NewDevice on the Title scene and steps through with tap, type, call,
 * key and wait commands. It reads the screen text, the modal message and the DataManager
 * singleton. Game.Register and Game.Restart bring a registered player back to Title, so the login,
 * transfer, cache clear and debug menu cases start from an existing account. Settings that outlive
 * a single test, the network mode and an environment variable, are put back at the end.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The Title scene as the player builds it, played through the host's commands.
public class TitleTests
{

	[Fact]
	public void TitleShowsTheVersionAndTheStartLogo()
	{
		Game.NewDevice();
		string screen = Player.Screen();
		Assert.Contains("versionText: \"VER.1.0\"", screen);
		Assert.Contains("startLogo: \"TAP TO START\"", screen);
	}

	[Fact]
	public void ANewPlayerAgreesToTheTermsAndRegistersAName()
	{
		Game.NewDevice();
		// The name field is typed empty, so the first OK meets the missing-name check.
		string screen = Game.Play("tap", "call UserTermsWindow.OkButtonTapped", "type nameInputField ", "call UserEntryWindow.OkButtonTapped");
		Assert.Contains("名前が入力されていません", screen);
		screen = Game.Play("type nameInputField 😀", "call UserEntryWindow.OkButtonTapped");
		Assert.Contains("特殊文字は使用できません", screen);
		// Both rejected names leave the player unregistered.
		Assert.False(Singleton<DataManager>.Instance.IsUserEntry);

		screen = Game.Play("type nameInputField たろう", "call UserEntryWindow.OkButtonTapped");
		// A valid name goes past registration: the Tutorial screen, the loaded master data and a
		// filled unit list all show that it finished.
		Assert.StartsWith("== Tutorial ==", screen);
		Assert.True(Singleton<DataManager>.Instance.MasterLoadCompleted);
		Assert.NotEmpty(Singleton<DataManager>.Instance.UnitList);
	}

	[Fact]
	public void ASecondStartLogsTheSamePlayerIn()
	{
		Game.NewDevice();
		Game.Register();
		// The id is kept before the restart so the login can be checked to reuse the same account.
		int player = Singleton<DataManager>.Instance.PlayerId.Value;

		Game.Restart();
		string screen = Game.Play("tap");
		Assert.StartsWith("== Tutorial ==", screen);
		Assert.Equal(player, Singleton<DataManager>.Instance.PlayerId);
	}

	[Fact]
	public void TransferTakesOverAnAccountWithItsPassword()
	{
		Game.NewDevice();
		Game.Register("ひきつぎ");
		int player = Singleton<DataManager>.Instance.PlayerId.Value;
		// The password comes straight from the TransferPassword API, not from the screen.
		string password = Game.Api("TransferPassword", "player_id", player.ToString())["password"].ToString();

		Game.NewDevice();
		// A second NewDevice stands for the new device, and 0000 is refused as an invalid
		// password.
		Game.Play("call GameStarter.TransferButtonTapped", "type passwordInputField 0000", "call TransferWindow.OkButtonTapped");
		Assert.Contains("無効なパスワードです", Game.Message());
		// The modal is closed and one wait step passes before the retry with the real password.
		Game.Play("call NLModalWindow.okButtonTapped", "wait 1", "call GameStarter.TransferButtonTapped", "type passwordInputField " + password, "call TransferWindow.OkButtonTapped");
		Assert.Contains("機種変更が完了しました", Game.Message());
		Assert.Equal(player, Singleton<DataManager>.Instance.PlayerId);

		string screen = Game.Play("call NLModalWindow.okButtonTapped", "wait 1", "tap");
		Assert.StartsWith("== Tutorial ==", screen);
		Assert.Equal(player, Singleton<DataManager>.Instance.PlayerId);
	}

	[Fact]
	public void CacheClearMakesTheNextStartFetchTheBundlesAgain()
	{
		Game.NewDevice();
		Game.Register();
		string master = AssetBundles.LocalAssetLoader.GetLocalPath("master/unit");
		// With the unit master file deleted, its return after the cache clear shows that the
		// bundles were fetched again.
		File.Delete(master);

		Game.Restart();
		Game.Play("call GameStarter.CacheClearButtonTapped");
		Assert.Contains("キャッシュをクリアします", Game.Message());
		// Two OK taps are needed, one for the confirmation and one for the dialog after it, before
		// the wait.
		Game.Play("call NLModalWindow.okButtonTapped", "call NLModalWindow.okButtonTapped", "wait 1");
		Assert.False(File.Exists(master));
		Assert.StartsWith("== Tutorial ==", Game.Play("tap"));
		Assert.True(File.Exists(master));
	}

	[Fact]
	public void EscapeOpensTheQuitDialog()
	{
		Game.NewDevice();
		Game.Play("key Escape");
		Assert.Contains("終了", Game.Message());
	}

	[Fact]
	public void TheDebugMenuSwitchesToLocalModeAndClearsTheAssetVersions()
	{
		Game.NewDevice();
		Game.Register();
		string versions = Path.Combine(Application.persistentDataPath, Utility.AssetVersionFileName);
		Assert.True(File.Exists(versions));

		Game.Play("call DebugMenuScript.DeleteButtonTapped");
		Assert.False(File.Exists(versions));

		string screen = Game.Play("call DebugMenuScript.NetworkButtonTapped");
		Assert.Contains("通信:Local", screen);
		Assert.True(Singleton<HTTPConnection>.Instance.DebugMode);
		// Pressed a second time to switch back from local mode, because HTTPConnection is a
		// singleton.
		Game.Play("call DebugMenuScript.NetworkButtonTapped");
	}

	[Fact]
	public void MaintenanceStopsAtTheMaintenanceDialog()
	{
		Game.NewDevice();
		// Set before the tap and cleared in finally, because an environment variable is
		// process-wide and would reach later tests.
		System.Environment.SetEnvironmentVariable("SLAMMER_MAINTENANCE", "1");
		try
		{
			Game.Play("tap");
			Assert.Contains("メンテナンス中", Game.Message());
			Assert.Equal("Title", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}
		finally { System.Environment.SetEnvironmentVariable("SLAMMER_MAINTENANCE", null); }
	}
}
