using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラクターマスター (アセットバンドル master/character の CharacterMaster)
/// </summary>
public class Entity_CharacterMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int character_id; // キャラクターID
		public string name;      // 名前
		public int attribute;    // 属性 (0:玄武 1:白虎 2:青龍 3:朱雀 4:麒麟)
		public int ambition_id;  // 野望ID (同じ野望の素材で野望値が上がる)
		public int rarity;       // レアリティ
		public int level_max;    // 最大レベル
		public double exp_base;  // 経験値テーブルの係数
		public int money_mixed;  // 合成素材時の費用 (×レベル)
		public int gain_exp;     // 合成素材時の獲得経験値 (×レベル)
		public int gain_money;   // 売却額 (×レベル)
		public int hp_mixed;     // 合成素材時の体力上昇値
		public int atk_mixed;    // 合成素材時の攻撃力上昇値
		public int heal_mixed;   // 合成素材時の治癒力上昇値
	}
}
