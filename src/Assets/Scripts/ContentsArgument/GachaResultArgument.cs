/*
 * Carries a gacha result to the next screen: the gacha id, the unique ids of the drawn units, an
 * effect type number and the newly obtained ids.
 */
using System.Collections.Generic;

public class GachaResultArgument : ContentsArgument
{
	/// <summary>
	/// ガチャID
	/// </summary> 
	protected int gachaId;
	
	
	/// <summary>
	/// Both lists start empty, and the getters return the same list objects, so edits made through
	/// them change this argument.
	/// </summary>
	protected List<long> unitUniqueIdList = new List<long>();
	
	protected int effectType;

	protected List<long> newGetUnitList = new List<long>();

	public GachaResultArgument () {}
	
	//ガチャID
	public int GachaId
	{
		get{ return gachaId; }
		set{ gachaId = value; }
	}
	

	public List<long> UnitUniqueIdList
	{
		get{ return unitUniqueIdList; }
		set{ unitUniqueIdList = value; }
	}
	
	//演出タイプ
	public int EffectType
	{
		get{ return effectType; }
		set{ effectType = value; }
	}
	
	//新規取得ID配列
	public List<long> NewGetUnitList
	{
		get{ return newGetUnitList; }
		set{ newGetUnitList = value; }
	}
}
