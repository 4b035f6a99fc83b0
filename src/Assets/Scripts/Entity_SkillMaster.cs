using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スキルマスター (アセットバンドル master/skill の SkillMaster)
/// </summary>
public class Entity_SkillMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int skill_id;       // スキルID
		public string name;        // スキル名
		public string description; // スキル説明
		public int turn;           // 発動までのターン数
	}
}
