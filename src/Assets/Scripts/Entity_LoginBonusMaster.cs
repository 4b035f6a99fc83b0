using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ログインボーナスマスター (アセットバンドル master/loginbonus の LoginBonusMaster)
/// </summary>
public class Entity_LoginBonusMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int login_bonus_id; // ログインボーナスID
		public string name;        // ログインボーナス名
	}
}
