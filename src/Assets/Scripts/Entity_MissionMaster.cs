using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ミッションマスター (アセットバンドル master/mission の MissionMaster)
/// </summary>
public class Entity_MissionMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int mission_id;         // ミッションID
		public RewardType reward_type; // 報酬種別
		public int unit_id;            // 報酬のユニットID (報酬がスラマーの場合)
	}
}
