/// <summary>
/// デッキ内のユニット位置
/// </summary>
public enum DeckUnitTypes
{
	/// <summary>
	/// Main is slot unit1, Sub1 unit2 and Sub2 unit3 in UnitDeckData.
	/// </summary>
	Main,   // メイン (1体目)
	Sub1,   // サブ1 (2体目)
	Sub2,   // サブ2 (3体目)
}
