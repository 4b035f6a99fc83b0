using UnityEngine;

/// <summary>
///   ロックオン情報格納クラス
/// </summary>
public class LockOnComponent {
	/// <summary>
	///   接触位置
	/// </summary>
	public Vector3 ContactPoint;
	/// <summary>
	///   接触したスラマー
	/// </summary>
	public SlammerComponent TargetSlammer;

	/// <summary>
	/// Stores both values as given; neither is checked, so slammer may be null.
	/// </summary>
	public LockOnComponent(Vector3 pos, SlammerComponent slammer) {
		ContactPoint = pos;
		TargetSlammer = slammer;
	}
}
