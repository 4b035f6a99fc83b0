using UnityEngine;

/// <summary>
/// SortingLayerを選択可能にするAttribute
/// フィールドに付けて使用する
/// </summary>
public class SettingSortingLayerAttribute : PropertyAttribute {

	/// <summary>
	/// Takes no arguments. It is applied as [SettingSortingLayer] on string layer-name fields.
	/// </summary>
	public SettingSortingLayerAttribute(){}
}
