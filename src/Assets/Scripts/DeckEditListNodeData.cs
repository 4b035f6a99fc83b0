/// <summary>
/// デッキ編成リストノードのデータ.
/// </summary>
[System.Serializable]
public class DeckEditListNodeData
{
	/// <summary>デッキ番号.</summary>
	public int Id;
	/// <summary>編集中のデッキ.</summary>
	public UnitDeckData deckData;

	/// <summary>
	/// deck may be null; DeckEditContent then shows all three slots empty.
	/// </summary>
	public DeckEditListNodeData(int id, UnitDeckData deck)
	{
		Id = id;
		deckData = deck;
	}
}
