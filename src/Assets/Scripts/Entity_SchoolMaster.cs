using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 校舎マスター (アセットバンドル master/school の SchoolMaster)
/// </summary>
public class Entity_SchoolMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int school_id; // 校舎ID
		public string name;   // 校舎名
	}
}
