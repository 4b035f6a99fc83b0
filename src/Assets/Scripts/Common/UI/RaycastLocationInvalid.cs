using UnityEngine;

/// <summary>
/// レイキャストフィルタを無効にする
/// </summary>
public class RaycastLocationInvalid : MonoBehaviour, ICanvasRaycastFilter {

	/// <summary>
	/// 常にfalseを返す
	/// </summary>
	/// <returns>恒久的にfalse</returns>
	/// <param name="sp">Sp.</param>
	/// <param name="eventCamera">Event camera.</param>
	public bool IsRaycastLocationValid (Vector2 sp, Camera eventCamera) {
		// Rejecting every point lets pointer events pass through this graphic.
		return false;
	}
}
