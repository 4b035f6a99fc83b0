using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// クエストマスター (アセットバンドル master/quest の QuestMaster)
/// </summary>
public class Entity_QuestMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int quest_id;      // クエストID
		public string name;       // クエスト名
		public int continue_flag; // コンティニュー可能フラグ (1:可能)
		public int school_id;     // 校舎ID
	}
}
