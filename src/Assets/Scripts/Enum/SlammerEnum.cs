/// <summary>
/// Slammerのユニット情報
/// </summary>
public enum SlammerStatusTypes
{
	/// <summary>
	/// Implicit values 0 to 4 follow declaration order. Inserting a member renumbers all later
	/// ones.
	/// </summary>
	HP,       // 生命力
	Attack,       // 攻撃力
	Heal,       // 治癒力
	AttackAttribute,       // 攻撃属性
	DefenceAttribute,       // 防御属性
}
