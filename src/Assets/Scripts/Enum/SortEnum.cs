/// <summary>
/// ソートの種類
/// </summary>
public enum SortTypes
{
	/// <summary>
	/// Implicit values follow declaration order. Inserting a member renumbers all later ones.
	/// </summary>
	Attribute,		// 属性
	Level,			// レベル
	Rare,			// レアリティ
	Hp,             // 体力
	Attack,			// 攻撃力
	Heal,           // 治癒力
	Ambition,		// 野望
	Type,           // タイプ別（メイン/カラフル/レア）
	Number,			// 図鑑No.
}
