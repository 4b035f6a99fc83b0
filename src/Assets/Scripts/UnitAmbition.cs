/// <summary>
/// ユニットの野望値
/// </summary>
public enum UnitAmbition
{
	/// <summary>
	/// Also the default value of an unset UnitAmbition field.
	/// </summary>
	None = 0,   // 野望なし (入手直後)
}
