/*
 * Bundles a unit ID with its unit, character, type and skill master rows, which are set once in
 * the constructor and exposed read-only.
 */
using UnityEngine;

/// <summary>
/// ユニット/キャラクターマスターデータの両方を持ったデータクラス。
/// </summary>
[System.Serializable]
public class UnitCharacterData
{
	protected int unitId;

	protected Entity_UnitMaster.Param unitParam;
	protected Entity_CharacterMaster.Param characterParam;
	protected Entity_TypeMaster.Param typeParam;
	protected Entity_SkillMaster.Param skillParam;

	/// <summary>
	/// Stores the given rows as they are; any of them may be null, and nothing is checked or looked
	/// up.
	/// </summary>
	public UnitCharacterData( int id, Entity_UnitMaster.Param unitData, Entity_CharacterMaster.Param characterData, Entity_TypeMaster.Param typeData, Entity_SkillMaster.Param skillData )
	{
		unitId = id;
		unitParam = unitData;
		characterParam = characterData;
		typeParam = typeData;
		skillParam = skillData;
	}

	public int UnitId {
		get{ return unitId; }
	}
	public Entity_UnitMaster.Param UnitParam {
		get{ return unitParam; }
	}
	public Entity_CharacterMaster.Param CharacterParam {
		get{ return characterParam; }
	}
	public Entity_TypeMaster.Param TypeParam {
		get{ return typeParam; }
	}
	public Entity_SkillMaster.Param SkillParam {
		get{ return skillParam; }
	}
}
