/// <summary>
/// スラマー データクラス
/// </summary>
using UnityEngine;
using System;

/// <summary>
/// Slammer parameter. スラマーのパラメータを定義するクラス
/// </summary>
[Serializable]
public class SlammerParameter
{
	/// <summary>
	/// 属性
	/// </summary>
	public int AttackAttribute;

	public int TypeId;
	public int HealCount;
	public bool IsBoss;
	/// <summary>
	/// The parameterless constructor keeps these defaults, so size, drag, HP, attack and heal start
	/// at 1.
	/// </summary>
	public int SlammerSize = 1;
	public float Angular_Drag = 1f;
	public int HP = 1;
	public int Attack = 1;
	public int Heal = 1;

	public SlammerParameter (){}

	
	/// <summary>
	/// The parameters come in a different order from the fields: size, drag, HP, attack and heal
	/// first, then attribute, type id, heal count and boss flag.
	/// </summary>
	public SlammerParameter (int size, float angular_drag, int hp, int attack, int heal,int attr, int typeId, int healCount, bool boss)
	{
		SlammerSize = size;
		Angular_Drag = angular_drag;
		HP = hp;
		Attack = attack;
		Heal = heal;
		AttackAttribute = attr;
		TypeId = typeId;
		HealCount = healCount;
		IsBoss = boss;
	}
}
