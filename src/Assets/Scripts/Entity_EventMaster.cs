using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// イベントマスター (アセットバンドル master/event の EventMaster)
/// </summary>
public class Entity_EventMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int event_id; // イベントID
		public string name;  // イベント名
	}
}
