/*
 * Plays the main tab's deck, fusion and sale screens through Game.Play, with unique ids taken from
 * Game.Unit. It then checks the client DataManager and the server's player record. Each test
 * relies on the player that Game.OnMain sets up, including the units in the first deck and the
 * money held.
 */
using UnityEngine;
using Xunit;

// Decks, fusion materials and results, and the sale of units (screens that had no class).
public class UnitManagementTests
{
	[Fact]
	public void ADeckIsEditedSwappedResetAndSaved()
	{
		Game.OnMain();
		long leader = Game.Unit(174), member = Game.Unit(1), newcomer = Game.Unit(3);
		// Sub slot 2 takes newcomer and the main slot takes member. As the asserts show, the old
		// leader then moves to slot 2.
		Game.Play("call SlammerMainTab.OnPointerClick", "call deckEditButton.OnPointerClick", "call DeckEditContent.Sub2UnitTapped -1", "call IconListContent.OnSelectedIcon " + newcomer, "call DeckEditContent.MainUnitTapped -1", "call IconListContent.OnSelectedIcon " + member);
		// Reset acts on the next deck, not deck 0, and ReturnContents leaves the screen so the
		// edit reaches the server.
		Game.Play("call DeckEditContent.NextDeckButtonTapped", "call DeckEditContent.ResetButtonTapped", "call DeckEditContent.PrevDeckButtonTapped", "call ContentsManager.ReturnContents");

		var decks = Game.Server.State.FindPlayer(Game.PlayerId).Decks;
		Assert.Equal(member, decks[0].Unit1);
		Assert.Equal(leader, decks[0].Unit2);
		Assert.Equal(newcomer, decks[0].Unit3);
		Assert.Equal(member, decks[0].Leader);
	}

	[Fact]
	public void FusionTakesChosenMaterialsAndShowsItsResult()
	{
		Game.OnMain();
		long baseUnit = Game.Unit(174), inDeck = Game.Unit(1), first = Game.Unit(4), second = Game.Unit(7);
		Game.Play("call SlammerMainTab.OnPointerClick", "call mixedButton.OnPointerClick", "call IconListContent.OnSelectedIcon " + baseUnit, "call selectButton.OnPointerClick");
		// inDeck sits in a deck and is refused, so only two of the three taps count.
		string screen = Game.Play("call IconListContent.OnSelectedIcon " + inDeck, "call IconListContent.OnSelectedIcon " + first, "call IconListContent.OnSelectedIcon " + second);
		Assert.Contains("selectCountText: \"2 / 10\"", screen);

		screen = Game.Play("call MixedSelectContent.DecideButtonTapped");
		Assert.Contains("afterLevelText: \"6\"", screen);
		Assert.Contains("afterHpText: \"2566\"", screen);
		Game.Play("call MixedContent.ConfirmButtonTapped");
		screen = Game.Play("call NLModalWindow.okButtonTapped");
		Assert.Contains("levelText: \"6\"", screen);
		Assert.Contains("hpText: \"2566\"", screen);
		Assert.Contains("resultText: \"強化成功 レベルアップ！\"", screen);
		DataManager data = Singleton<DataManager>.Instance;
		Assert.Equal(20, data.GetUnitDataOfId(baseUnit).HpAdd);
		// 9800 is 200 below the 10000 that the sale test implies, since its 100 sale ends at
		// 10100.
		Assert.Equal(9800, data.Money);
		Assert.Equal(7, data.UnitList.Count);
		// The two materials are consumed, and the deck unit is kept.
		Assert.DoesNotContain(data.UnitList, u => u.UnitUniqueID == first || u.UnitUniqueID == second);
		Assert.Contains(data.UnitList, u => u.UnitUniqueID == inDeck);
	}

	[Fact]
	public void UnitsAreSoldButNotLockedOnesOrDeckMembers()
	{
		Game.OnMain();
		long locked = Game.Unit(3), inDeck = Game.Unit(174), first = Game.Unit(7, 0), second = Game.Unit(7, 1);
		// A long press on the unit followed by lockButton and backButton locks it before selection
		// starts.
		Game.Play("call SlammerMainTab.OnPointerClick", "call sellSlammerButton.OnPointerClick", "call IconListContent.OnLongPressIcon " + locked, "call lockButton.OnPointerClick", "call backButton.OnPointerClick");
		string screen = Game.Play("call IconListContent.OnSelectedIcon " + locked, "call IconListContent.OnSelectedIcon " + inDeck, "call IconListContent.OnSelectedIcon " + first, "call IconListContent.OnSelectedIcon " + second);
		Assert.Contains("selectCountText: \"2 / 10\"", screen);
		// Only the two copies of id 7 count, together worth 100.
		Assert.Contains("totalPriceText: \"100\"", screen);

		Game.Play("call SellSlammerContent.SellButtonTapped", "call NLModalWindow.okButtonTapped");
		Assert.Equal(10100, Singleton<DataManager>.Instance.Money);
		// Money is read from both the client and the server state, and the two must agree.
		Assert.Equal(10100, Game.Server.State.FindPlayer(Game.PlayerId).Money);
		Assert.Equal(7, Singleton<DataManager>.Instance.UnitList.Count);
	}
}
