using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// タイプマスター (アセットバンドル master/type の TypeMaster)
/// </summary>
public class Entity_TypeMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int type_id; // タイプID
		public string name; // タイプ名
	}
}
