using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// エリアマスター (アセットバンドル master/area の AreaMaster)
/// </summary>
public class Entity_AreaMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int area_id; // エリアID
		public string name; // エリア名
	}
}
