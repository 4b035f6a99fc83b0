using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユニットマスター (アセットバンドル master/unit の UnitMaster)
/// </summary>
public class Entity_UnitMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int mst_unit_id;    // ユニットID
		public int character_id;   // キャラクターID
		public int skill_id;       // スキルID
		public int type_id;        // タイプID
		public int hp_min;         // 体力 (レベル1)
		public int hp_max;         // 体力 (最大レベル)
		public int atk_min;        // 攻撃力 (レベル1)
		public int atk_max;        // 攻撃力 (最大レベル)
		public int heal_min;       // 治癒力 (レベル1)
		public int heal_max;       // 治癒力 (最大レベル)
		public int hp_add_limit;   // 素材による体力上昇の限界値
		public int atk_add_limit;  // 素材による攻撃力上昇の限界値
		public int heal_add_limit; // 素材による治癒力上昇の限界値
		public int evolution_flag; // 進化可能フラグ (1:進化可能)
	}
}
