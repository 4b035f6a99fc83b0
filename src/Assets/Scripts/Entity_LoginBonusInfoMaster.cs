using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ログインボーナス情報マスター (アセットバンドル master/loginbonusinfo の LoginBonusInfoMaster)
/// </summary>
public class Entity_LoginBonusInfoMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int login_bonus_id;     // ログインボーナスID
		public int add_no;             // 日数
		public RewardType reward_type; // 報酬種別
		public int unit_id;            // 報酬のユニットID (報酬がスラマーの場合)
		public int num;                // 報酬の数
	}
}
