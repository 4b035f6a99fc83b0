/// <summary>
/// ガチャのコストタイプ (cost_type)
/// DataManager.GetGachaBadgeCount: 1 = フレンドポイント, 2 = ダイヤ
/// </summary>
public enum GachaCostType
{
	topaz = 1,  // フレンドポイント
	/// <summary>
	/// GachaData.IsDiaGacha compares CostType against this value, 2.
	/// </summary>
	dia = 2,    // ダイヤ
}
