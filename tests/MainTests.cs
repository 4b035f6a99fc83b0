/*
 * Plays the Main scene through Game's helpers: arrival dialogs, the header, tab and back
 * navigation, the unit list's sort and filter, unit lock, evolution, friends, presents, missions,
 * help, the transfer password, nickname change and the shop. Most tests begin with Game.OnMain,
 * which gives a registered player past the tutorial on the home screen. Several tests change the
 * server's player record and then Restart, so the client loads the altered state. Screens are
 * checked as the text that show prints, and client state through the DataManager singleton.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The Main scene's jobs (header, tabs and the screens that have classes), played through the host.
public class MainTests
{
	static string Show(params string[] commands) => Game.Play(commands);

	[Fact]
	public void ArrivalShowsHelperPointsTheLoginBonusAndTheInformation()
	{
		Game.NewDevice();
		Game.Register();
		Game.Api("TutorialEnd", "player_id", Game.PlayerId.ToString(), "tutorial_status", "1");
		var player = Game.Server.State.FindPlayer(Game.PlayerId);
		// These server-side values only take effect because Restart below reloads the player. The
		// helper points and the cleared daily check make that start show the helper dialog and
		// then the login bonus.
		player.HelpFriendPoint = 50;
		player.LastDailyCheck = null;

		Game.Restart();
		// The dialogs come one at a time: each okButtonTapped dismisses the current one and lets
		// the next appear, ending with the information web view.
		Game.Play("tap");
		Assert.Contains("助っ人", Game.Message());
		Game.Play("call NLModalWindow.okButtonTapped");
		Assert.Contains("ログインボーナス", Game.Message());
		string screen = Show("call NLModalWindow.okButtonTapped");
		Assert.Contains("web: " + Game.Server.Url + "web/information", screen);
	}

	[Fact]
	public void TheHeaderShowsThePlayer()
	{
		string screen = Game.OnMain("ヘッダー");
		Assert.StartsWith("== Main ==", screen);
		Assert.Contains("playerNameText: \"ヘッダー\"", screen);
		Assert.Contains("moneyText: \"10,000\"", screen);
		Assert.Contains("diamondText: \"10\"", screen);
		Assert.Contains("staminaText: \"20 / 20\"", screen);
		// After tapping the consumption button and waiting, stamina drops by one, from 20 / 20 to
		// 19 / 20.
		Assert.Contains("staminaText: \"19 / 20\"", Show("call HeaderController.ConsumptionButtonTapped", "wait 1"));
	}

	[Fact]
	public void TabsAndTheBackButtonNavigate()
	{
		Game.OnMain();
		Assert.Contains("titleText: \"SlammerMain\"", Show("call TabController.ChangeTab 2"));
		// Two pushed contents make the return button show. Clicking it goes back to PresentList,
		// and one more ReturnContents reaches the root, where the button is gone.
		string screen = Show("call ContentsManager.ShowContents PresentList", "call ContentsManager.ShowContents MissionList");
		Assert.Contains("returnButton", screen);
		Assert.Contains("titleText: \"PresentList\"", Show("call returnButton.OnPointerClick"));
		screen = Show("call ContentsManager.ReturnContents");
		Assert.Contains("titleText: \"SlammerMain\"", screen);
		Assert.DoesNotContain("returnButton", screen);
	}

	[Fact]
	public void TheUnitListSortsAndFiltersAndKeepsIt()
	{
		Game.OnMain();
		// A new player's box starts at 9 units out of 60.
		Assert.Contains("countText: \"9 / 60\"", Show("call SlammerMainTab.OnPointerClick", "call slammerListButton.OnPointerClick"));
		string screen = Show("call orderText.OnPointerClick", "call sortRare.OnPointerClick", "call attributeSuzaku.OnPointerClick", "call okButton.OnPointerClick");
		Assert.Contains("表示順変更\\nレア", screen);
		// The filtered count is kept so it can be compared after the restart. It must be below 9
		// because the attribute filter drops some of the nine units.
		int filtered = Singleton<DataManager>.Instance.GetSortFilterUnitList().Count;
		Assert.True(filtered < 9);

		// Clicking all three type buttons leaves the ok button disabled, so this choice is not
		// applied; the restart below then shows that the earlier filter was kept.
		screen = Show("call orderText.OnPointerClick", "call type0.OnPointerClick", "call type1.OnPointerClick", "call type2.OnPointerClick", "call okButton.OnPointerClick");
		Assert.Contains("okButton: (disabled)", screen);

		Game.Restart();
		Game.Play("tap", "call UIModalManager.CloseWebView");
		Assert.Equal(filtered, Singleton<DataManager>.Instance.GetSortFilterUnitList().Count);
	}

	[Fact]
	public void AUnitsDetailLocksItAndTheLockIsKept()
	{
		Game.OnMain();
		Show("call SlammerMainTab.OnPointerClick", "call slammerListButton.OnPointerClick", "call IconNode1/icon3.OnClick");
		Assert.Contains("lockText: \"ロック中\"", Show("call lockButton.OnPointerClick"));
		Show("call backButton.OnPointerClick");
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "locklist.txt")));

		Game.Restart();
		Game.Play("tap", "call UIModalManager.CloseWebView");
		// The same icon is opened after the restart, so the lock text shows that the saved lock
		// was read back.
		Assert.Contains("lockText: \"ロック中\"", Show("call SlammerMainTab.OnPointerClick", "call slammerListButton.OnPointerClick", "call IconNode1/icon3.OnClick"));
	}

	[Fact]
	public void EvolutionNeedsAUnitAtItsTopLevelAndThenEvolvesIt()
	{
		// The setup callback captures the server's player record so the test can edit a unit after
		// the first refusal.
		SlammerServer.Player player = null;
		Game.OnMain(setup: p => player = p);
		var base5 = player.Units.Find(u => u.MstUnitId == 5);
		Game.Play("call SlammerMainTab.OnPointerClick", "call evolutionButton.OnPointerClick", "call closeButton.OnPointerClick");
		Assert.Contains("messageText: \"レベル不足\"", Show("call IconNode0/icon5.OnClick"));

		// Level 20 lets the unit evolve. The HP bonus and ambition are set so the asserts can see
		// them carried over to the evolved unit with id 6.
		base5.Level = 20;
		base5.HpAdd = 20;
		base5.Ambition = 3;
		Game.Restart();
		string screen = Game.Play("tap", "call UIModalManager.CloseWebView", "call SlammerMainTab.OnPointerClick", "call evolutionButton.OnPointerClick", "call IconNode0/icon5.OnClick", "call confirmButton.OnPointerClick", "call NLModalWindow.okButtonTapped", "wait 10");
		Assert.Contains("nameText: \"ツムジ・極\"", screen);
		// Money falls from 10,000 to 8,000, so this evolution costs 2,000.
		Assert.Equal(8000, Singleton<DataManager>.Instance.Money);
		Assert.Contains(Singleton<DataManager>.Instance.UnitList, u => u.UnitID == 6 && u.HpAdd == 20 && u.Ambition == 3);
		Assert.DoesNotContain(Singleton<DataManager>.Instance.UnitList, u => u.UnitID == 7);
	}

	[Fact]
	public void FriendsListsAndSearch()
	{
		Game.OnMain();
		string screen = Show("call ContentsManager.ShowContents FriendList");
		Assert.Contains("ユウキ", screen);
		Assert.Contains("ハルカ", screen);
		Assert.Contains("ミサキ", Show("call ContentsManager.ShowContents FriendPermit"));
		Assert.Contains("ソウタ", Show("call ContentsManager.ShowContents FriendRequest"));

		// A user id of 999999999 finds nobody, and searching the player's own UserId is refused
		// with a message of its own.
		Show("call ContentsManager.ShowContents FriendSearch", "type userIdInputField 999999999", "call FriendSearchContent.SearchButtonTapped");
		Assert.Contains("見つかりませんでした", Game.Message());
		Show("call NLModalWindow.okButtonTapped", "type userIdInputField " + Singleton<DataManager>.Instance.UserId, "call FriendSearchContent.SearchButtonTapped");
		Assert.Contains("あなたのIDです", Game.Message());
	}

	[Fact]
	public void AllPresentsAreReceived()
	{
		Game.OnMain();
		Show("call ContentsManager.ShowContents PresentList", "call PresentListContent.AllGetButtonTapped");
		Assert.Contains("プレゼントを受け取りました", Game.Message());
		Show("call NLModalWindow.okButtonTapped");
		Assert.Empty(Singleton<DataManager>.Instance.PresentList);
		// Receiving every present adds 6,000 to the starting 10,000 and one unit to the nine, and
		// leaves the list empty.
		Assert.Equal(16000, Singleton<DataManager>.Instance.Money);
		Assert.Equal(10, Singleton<DataManager>.Instance.UnitList.Count);
	}

	[Fact]
	public void MissionsFilterTheAchievedOnes()
	{
		Game.OnMain();
		string screen = Show("call ContentsManager.ShowContents MissionList");
		Assert.Contains("\"未達成\"", screen);
		Assert.DoesNotContain("\"達成済\"", screen);
		// The filter button adds the achieved missions to the list and changes its own label.
		screen = Show("call filterButton.OnPointerClick");
		Assert.Contains("\"達成済\"", screen);
		Assert.Contains("buttonText: \"未達成表示\"", screen);
	}

	[Fact]
	public void HelpShowsAPage()
	{
		Game.OnMain();
		Assert.Contains("<helpevolution>", Show("call ContentsManager.ShowContents Help", "call HelpNode3.CellTapped"));
	}

	[Fact]
	public void TheTransferPasswordIsShown()
	{
		Game.OnMain();
		// The password is expected to be exactly 13 lowercase hexadecimal characters.
		Assert.Matches("passwordText: \"[0-9a-f]{13}\"", Show("call ContentsManager.ShowContents TransferPassword"));
	}

	[Fact]
	public void TheNicknameChangesButNotToNothing()
	{
		Game.OnMain();
		// An empty name must be refused. The second try checks that the header and the server
		// record both show the new nickname.
		Show("call ContentsManager.ShowContents UserInfoEdit", "type nameInputField ", "call UserInfoEditContent.OkButtonTapped");
		Assert.Contains("名前が入力されていません", Game.Message());
		Show("call NLModalWindow.okButtonTapped", "type nameInputField Renamed", "call UserInfoEditContent.OkButtonTapped");
		Assert.Contains("名前を変更しました", Game.Message());
		Assert.Contains("playerNameText: \"Renamed\"", Show("call NLModalWindow.okButtonTapped"));
		Assert.Equal("Renamed", Game.Server.State.FindPlayer(Game.PlayerId).Nickname);
	}

	[Fact]
	public void TheShopAsksTheAgeKeepsTheCapAndTheUnpaidStoreRefuses()
	{
		Game.OnMain();
		// Age choice 0 is made before each product tap. Product 2 goes over the monthly cap, while
		// product 0 stays within it but fails at the store, and diamonds stay at 10.
		Show("call TabController.ChangeTab 3", "call ContentsManager.ShowContents ProductList", "call ProductListContent.AgeVerificationButtonTapped 0", "call ProductNode2.CellTapped");
		Assert.Contains("今月の購入限度額を超えている", Game.Message());
		Show("call NLModalWindow.okButtonTapped", "call ContentsManager.ShowContents ProductList", "call ProductListContent.AgeVerificationButtonTapped 0", "call ProductNode0.CellTapped");
		Assert.Contains("購入処理に失敗しました", Game.Message());
		Assert.Equal(10, Singleton<DataManager>.Instance.Dia);
	}
}
