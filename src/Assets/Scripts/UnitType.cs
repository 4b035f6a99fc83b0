/// <summary>
/// ユニットのタイプ (type_id)
/// </summary>
public enum UnitType
{
	/// <summary>
	/// The numbers stand for type_id values, so renumbering changes what stored ids mean.
	/// </summary>
	NORMAL = 0,     // ノーマル
	AGILITY = 1,    // アジリティ
}
