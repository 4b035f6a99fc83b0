/*
 * Holds one deck page: its Id, which is matched against the page number, the deck and an optional
 * helper.
 */
using System;

[Serializable]
public class DeckSelectListNodeData
{
    public int Id;
    public UnitDeckData deckData;
    public QuestHelperData helperData;

    public DeckSelectListNodeData(int id, UnitDeckData deck, QuestHelperData helper)
    {
        Id = id;
        deckData = deck;
        helperData = helper;
    }
}
