using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// イベントクエストマスター (アセットバンドル master/eventquest の EventQuestMaster)
/// </summary>
public class Entity_EventQuestMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int event_quest_id; // イベントクエストID
		public string name;        // クエスト名
		public int continue_flag;  // コンティニュー可能フラグ (1:可能)
		public int event_id;       // イベントID
	}
}
