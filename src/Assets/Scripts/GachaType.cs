/// <summary>
/// ガチャ排出率タイプ (gacha_type)
/// </summary>
public enum GachaType
{
	/// <summary>
	/// Implicit values are Unit = 0 and Big = 1, compared against the integer gacha_type, so keep
	/// this order.
	/// </summary>
	Unit,   // 通常 (フレンドガチャ)
	Big,    // レアガチャ (ダイヤガチャ)
}
