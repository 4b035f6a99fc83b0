/*
 * Plays the shop, gacha, present detail, friend and settings screens through Game. Each test uses
 * OnMain's setup to change the server's player record and reach a case: lower stamina, no
 * diamonds, a nearly full or maxed box, or few friend points. Checks read dialog messages from
 * Game.Message, client state from DataManager and server state from Game.Server.State. Several
 * tests call OnMain twice, and each call starts a fresh device and player, so one test can cover
 * two refusals.
 */
using UnityEngine;
using Xunit;

// The shop's stamina refill and box extension, the gacha, a present's detail and its receipt, friend actions and the settings (screens that had no class).
public class OtherScreensTests
{
	[Fact]
	public void StaminaIsRefilledForADiamond()
	{
		// At 15 of 20 stamina a refill is allowed. It fills stamina to 20 and takes one diamond
		// from the starting 10.
		Game.OnMain(setup: p => p.Stamina = 15);
		Game.Play("call TabController.ChangeTab 3", "call ShopContent.StaminaRepairButtonTapped", "call NLModalWindow.okButtonTapped");
		Assert.Contains("スタミナが全回復しました", Game.Message());
		Assert.Equal(20, Singleton<DataManager>.Instance.Stamina);
		Assert.Equal(9, Singleton<DataManager>.Instance.Dia);
	}

	[Fact]
	public void TheRefillIsRefusedWithoutDiamondsOrWithFullStamina()
	{
		// Both free and paid points are set to zero so that no diamonds remain for the refill.
		Game.OnMain(setup: p => { p.FreePoint = 0; p.PaidPoint = 0; p.Stamina = 15; });
		Game.Play("call TabController.ChangeTab 3", "call ShopContent.StaminaRepairButtonTapped");
		Assert.Contains("ダイヤが足りません", Game.Message());

		// The second OnMain starts a new player with full stamina, so the refill is refused and
		// the diamond count stays at 10.
		Game.OnMain();
		Game.Play("call TabController.ChangeTab 3", "call ShopContent.StaminaRepairButtonTapped", "call NLModalWindow.okButtonTapped");
		Assert.Contains("MAX", Game.Message());
		Assert.Equal(10, Singleton<DataManager>.Instance.Dia);
	}

	[Fact]
	public void TheFullBoxLeadsToTheShopWhereItIsExtendedForADiamond()
	{
		// A cap of 8 with nine units makes the quest refuse a full box and offer the extension.
		// One extension raises the cap from 8 to 13 for one diamond.
		Game.OnMain(setup: p => p.MaxUnitCount = 8);
		Game.Play("call TabController.ChangeTab 1", "call AreaNode0.CellTapped", "call SchoolNode0.CellTapped", "call QuestNode0.CellTapped", "call NLModalWindow.okButtonTapped", "call boxExtensionButton.OnPointerClick", "call NLModalWindow.okButtonTapped");
		Assert.Contains("スラマーBOXを拡張しました", Game.Message());
		Assert.Contains("countText: \"9 / 13\"", Game.Play("call NLModalWindow.okButtonTapped", "call ContentsManager.ShowContents SlammerList"));
		Assert.Equal(9, Singleton<DataManager>.Instance.Dia);
	}

	[Fact]
	public void TheBoxExtensionIsRefusedWithoutDiamondsOrAtTheLimit()
	{
		Game.OnMain(setup: p => { p.FreePoint = 0; p.PaidPoint = 0; });
		Game.Play("call TabController.ChangeTab 3", "call boxExtensionButton.OnPointerClick");
		Assert.Contains("ダイヤが足りません", Game.Message());

		// At a cap of 300 the extension is refused, and the server leaves the cap unchanged.
		Game.OnMain(setup: p => p.MaxUnitCount = 300);
		Game.Play("call TabController.ChangeTab 3", "call boxExtensionButton.OnPointerClick");
		Assert.Contains("既に最大まで拡張しています", Game.Message());
		Assert.Equal(300, Game.Server.State.FindPlayer(Game.PlayerId).MaxUnitCount);
	}

	[Fact]
	public void AGachaSpendsItsCostAndAddsAUnitFromItsLineUp()
	{
		Game.OnMain();
		Game.Play("call TabController.ChangeTab 4", "call GachaBanner1.CellTapped", "call GachaDetailContent.PlayButtonTapped");
		string screen = Game.Play("call NLModalWindow.okButtonTapped");
		Assert.Contains("resultText", screen);
		// Free plus paid points fall from 10 to 5, so this gacha costs 5.
		Assert.Equal(5, Game.Server.State.FindPlayer(Game.PlayerId).FreePoint + Game.Server.State.FindPlayer(Game.PlayerId).PaidPoint);
		Assert.Equal(10, Singleton<DataManager>.Instance.UnitList.Count);
	}

	[Fact]
	public void AMultiDrawOpensEachUnitAndListsThemAll()
	{
		Game.OnMain();
		Game.Play("call TabController.ChangeTab 4", "call GachaBanner2.CellTapped", "call GachaDetailContent.PlayButtonTapped");
		// The multi-draw opens its units over time, so wait 60 lets it reach the result list.
		string screen = Game.Play("call NLModalWindow.okButtonTapped", "wait 60");
		Assert.Contains("titleText: \"GachaResult\"", screen);
		// The result text holds one line per unit, so ten non-empty lines mean ten units, matching
		// 9 + 10 = 19 in the box.
		Assert.Equal(10, Scenes.Get<UnityEngine.UI.Text>(Object.FindObjectOfType<GachaResultContent>(), "resultText").text.Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Length);
		Assert.Equal(19, Singleton<DataManager>.Instance.UnitList.Count);
	}

	[Fact]
	public void AGachaIsRefusedWithoutPointsOrRoom()
	{
		// 100 friend points are too few for banner 0. In the second case a cap of 9 with nine
		// units leaves no room for banner 1, so no unit is added.
		Game.OnMain(setup: p => p.FriendPoint = 100);
		Game.Play("call TabController.ChangeTab 4", "call GachaBanner0.CellTapped", "call GachaDetailContent.PlayButtonTapped");
		Assert.Contains("フレンドポイントが足りません", Game.Message());

		Game.OnMain(setup: p => p.MaxUnitCount = 9);
		Game.Play("call TabController.ChangeTab 4", "call GachaBanner1.CellTapped", "call GachaDetailContent.PlayButtonTapped");
		Assert.Contains("スラマーがいっぱいです", Game.Message());
		Assert.Equal(9, Singleton<DataManager>.Instance.UnitList.Count);
	}

	[Fact]
	public void APresentShowsItsDetail()
	{
		Game.OnMain();
		string screen = Game.Play("call ContentsManager.ShowContents PresentList", "call PresentNode2.CellTapped");
		Assert.Contains("シズク", screen);
		Assert.Contains("<iconimage9>", screen);
	}

	[Fact]
	public void OnePresentIsReceivedFromItsDetailAndOneReceivedElsewhereIsRefused()
	{
		Game.OnMain();
		// Receiving present 1 takes money from 10,000 to 15,000 and leaves three presents.
		Game.Play("call ContentsManager.ShowContents PresentList", "call PresentNode1.CellTapped", "call PresentDetailContent.ReceiveButtonTapped");
		Assert.Contains("お金 5000G", Game.Message());
		Assert.Contains("titleText: \"PresentList\"", Game.Play("call NLModalWindow.okButtonTapped"));
		Assert.Equal(15000, Singleton<DataManager>.Instance.Money);
		Assert.Equal(3, Singleton<DataManager>.Instance.PresentList.Count);

		Game.Play("call PresentNode0.CellTapped");
		// The present open in the detail is first received directly through the API, so the button
		// then meets a present the server already counts as received. The client still drops it
		// from the list, leaving two.
		Game.Api("PresentGet", "player_id", Game.PlayerId.ToString(), "present_id", Singleton<DataManager>.Instance.PresentList[0].PresentID.ToString());
		Game.Play("call PresentDetailContent.ReceiveButtonTapped");
		Assert.Contains("受取済のプレゼントです", Game.Message());
		Assert.Contains("titleText: \"PresentList\"", Game.Play("call NLModalWindow.okButtonTapped"));
		Assert.Equal(2, Singleton<DataManager>.Instance.PresentList.Count);
	}

	[Fact]
	public void FriendInfoDeletesPermitsCancelsAndRequests()
	{
		Game.OnMain();
		var me = Game.Server.State.FindPlayer(Game.PlayerId);
		// The action button's effect depends on the list the player was opened from: remove from
		// friends, accept from the permit list, cancel from requests, and send a request from a
		// search.
		Game.Play("call TabController.ChangeTab 5", "call friendListButton.OnPointerClick", "call PlayerNode0.CellTapped", "call FriendInfoContent.ActionButtonTapped", "call NLModalWindow.okButtonTapped");
		Assert.Contains("フレンド解除をしました", Game.Message());
		Assert.Single(me.Friends);

		Game.Play("call NLModalWindow.okButtonTapped", "call TabController.ChangeTab 5", "call friendPermitButton.OnPointerClick", "call PlayerNode0.CellTapped", "call FriendInfoContent.ActionButtonTapped", "call NLModalWindow.okButtonTapped", "call NLModalWindow.okButtonTapped");
		// Accepting the pending request brings friends back to two and empties the confirms.
		Assert.Equal(2, me.Friends.Count);
		Assert.Empty(me.Confirms);

		Game.Play("call TabController.ChangeTab 5", "call friendRequestButton.OnPointerClick", "call PlayerNode0.CellTapped", "call FriendInfoContent.ActionButtonTapped", "call NLModalWindow.okButtonTapped", "call NLModalWindow.okButtonTapped");
		Assert.Empty(me.Requests);

		// Searching id 100000005 finds another player, and the sent request appears on both the
		// server record and the client list.
		Game.Play("call TabController.ChangeTab 5", "call friendSearchButton.OnPointerClick", "type userIdInputField 100000005", "call FriendSearchContent.SearchButtonTapped", "call FriendInfoContent.ActionButtonTapped", "call NLModalWindow.okButtonTapped");
		Assert.Contains("フレンド申請をしました", Game.Message());
		Assert.Single(me.Requests);
		Assert.Single(Singleton<DataManager>.Instance.RequestFriendList);
	}

	[Fact]
	public void SettingsTurnTheBGMOffKeepItAndMuteTheMixer()
	{
		Game.OnMain();
		// Clicking the BGM toggle unchecks it and sets the mixer's BGMVolume to -80.
		Assert.Contains("[ ]", Game.Play("call TabController.ChangeTab 6", "call settingsButton.OnPointerClick", "call bgmToggle.OnPointerClick"));
		float volume;
		Scenes.Get<UnityEngine.Audio.AudioMixer>(Singleton<NLSoundManager>.Instance, "audioMixer").GetFloat("BGMVolume", out volume);
		Assert.Equal(-80f, volume);

		// After the restart both the toggle and the mixer volume must still be off, so the setting
		// is saved and applied again at start.
		Game.Restart();
		Game.Play("tap", "call UIModalManager.CloseWebView");
		Assert.Contains("bgmToggle: [ ]", Game.Play("call TabController.ChangeTab 6", "call settingsButton.OnPointerClick"));
		Scenes.Get<UnityEngine.Audio.AudioMixer>(Singleton<NLSoundManager>.Instance, "audioMixer").GetFloat("BGMVolume", out volume);
		Assert.Equal(-80f, volume);
	}
}
