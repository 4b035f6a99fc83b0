using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 課金商品マスター (アセットバンドル master/product の ProductMaster)
/// </summary>
public class Entity_ProductMaster : ScriptableObject
{
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int device_type;     // 端末種別 (1:iOS 2:Android)
		public int payment_item_id; // 課金商品ID
	}
}
