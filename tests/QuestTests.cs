/*
 * Drives the main scene with Game.Play command strings, then checks the Battle scene, the
 * DataManager singleton and the server's player record. Each test relies on Game.OnMain for a
 * logged-in player. Two tests reach Battle, one by area and one by event, and the third shows a
 * start being refused for stamina.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// From the quest tab to the Battle scene: the quest screens, the helper, the deck and the quest start.
public class QuestTests
{
	[Fact]
	public void AQuestStartsFromAreaSchoolQuestHelperAndDeck()
	{
		Game.OnMain();
		Game.Play("call TabController.ChangeTab 1", "call AreaNode0.CellTapped", "call SchoolNode0.CellTapped", "call QuestNode0.CellTapped", "call PlayerNode0.CellTapped");
		// Only the screen after the deck decision is kept, because that screen shows the quest's
		// stamina cost of 5.
		string screen = Game.Play("call DeckSelectContent.DecideButtonTapped");
		Assert.Contains("スタミナ 5", screen);
		Game.Play("call QuestDetailContent.StartButtonTapped");

		Assert.Equal("Battle", SceneManager.GetActiveScene().name);
		DataManager data = Singleton<DataManager>.Instance;
		Assert.Equal(1, data.BattleQuestId);
		Assert.Equal(1, data.BattleDeckNo);
		Assert.False(data.IsEventQuest);
		Assert.NotNull(data.BattleHelper);
		Assert.NotEmpty(data.BattleData.BattleList);
		// The server's player record is read, not the client copy, so this checks that the server
		// charged the stamina.
		Assert.Equal(15, Game.Server.State.FindPlayer(Game.PlayerId).Stamina);
	}

	[Fact]
	public void AnEventQuestStartsFromTheEventList()
	{
		Game.OnMain();
		Game.Play("call TabController.ChangeTab 1", "call eventButton.OnPointerClick", "call EventNode0.CellTapped", "call EventQuestNode0.CellTapped", "call PlayerNode0.CellTapped", "call DeckSelectContent.DecideButtonTapped", "call QuestDetailContent.StartButtonTapped");

		Assert.Equal("Battle", SceneManager.GetActiveScene().name);
		Assert.True(Singleton<DataManager>.Instance.IsEventQuest);
		Assert.NotNull(Singleton<DataManager>.Instance.BattleData);
	}

	[Fact]
	public void AQuestStartWithoutTheStaminaIsRefused()
	{
		// The setup callback sets stamina to 3 before the main scene loads, which is below the 5
		// this quest shows.
		Game.OnMain(setup: p => p.Stamina = 3);
		Game.Play("call TabController.ChangeTab 1", "call AreaNode0.CellTapped", "call SchoolNode0.CellTapped", "call QuestNode0.CellTapped", "call PlayerNode0.CellTapped", "call DeckSelectContent.DecideButtonTapped", "call QuestDetailContent.StartButtonTapped");

		Assert.Contains("スタミナが足りません", Game.Message());
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
		// BattleData stays null, so a refused start leaves nothing behind for Battle.
		Assert.Null(Singleton<DataManager>.Instance.BattleData);
	}
}
