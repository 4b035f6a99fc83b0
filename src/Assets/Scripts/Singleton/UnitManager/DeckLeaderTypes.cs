/// <summary>
/// デッキのリーダー位置
/// </summary>
public enum DeckLeaderTypes
{
	/// <summary>
	/// Default value. UnitDeckData falls back to it even when every slot is empty.
	/// </summary>
	Unit1,  // 1体目
	Unit2,  // 2体目
	Unit3,  // 3体目
}
