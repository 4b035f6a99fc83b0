using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 進化マスター (アセットバンドル master/evolution の EvolutionMaster)
/// </summary>
public class Entity_EvolutionMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int unit_evolution_id; // 進化ID
		public int base_id;           // 進化前のユニットID
		public int evolution_id;      // 進化後のユニットID
		public int cost;              // 進化費用
		public int character_id1;     // 素材1のユニットID
		public int character_cnt1;    // 素材1の必要数
		public int character_id2;     // 素材2のユニットID
		public int character_cnt2;    // 素材2の必要数
		public int character_id3;     // 素材3のユニットID
		public int character_cnt3;    // 素材3の必要数
		public int character_id4;     // 素材4のユニットID
		public int character_cnt4;    // 素材4の必要数
		public int character_id5;     // 素材5のユニットID
		public int character_cnt5;    // 素材5の必要数
	}
}
