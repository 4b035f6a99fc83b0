/*
 * Parses the list of units the player owns into a count and a list of UnitData, and renders them
 * back with one debug line per unit. DeserializeResponse defers to the base parser for the common
 * result fields and returns true without reading anything else on an NG result. SetTestData
 * assembles 25 unit entries through the two GetUnitJson overloads, the short one filling stats
 * from master data via DataManager, and runs them through the same DeserializeResponse path.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 所持ユニット情報レスポンス
/// </summary>
public class UnitListResponse : APIResponse
{
	/// <summary>
	/// ユニットリスト件数
	/// </summary>
	protected int unitCount;
	
	/// <summary>
	///	ユニットリスト
	/// </summary>
	protected List<UnitData> unitList = new List<UnitData>();
	
	///	<summary>
	///	ユニットリスト件数
	///	</summary>
	public int UnitCount { get { return this.unitCount; } }
	
	///	<summary>
	///	ユニットリスト
	///	</summary>
	public List<UnitData> UnitList { get { return this.unitList; } }
	
	public UnitListResponse()
	{
	}
	
	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		if (!base.DeserializeResponse(dic)) { return false; }
		// エラーの場合は、ここで終了
		if (this.ResultCode == APIResultCode.NG) { return true; }
		
		// success
		bool isSuccess = true;
		// A missing or unparsable unit_count is not an error and falls back to 0. The count is
		// stored as sent, separately from the number of entries in UnitList.
		if (!JsonConverter.TryParseInt(dic, "unit_count", out this.unitCount))
		{
			this.unitCount = 0;
		}
		// The list is replaced on each successful pass, so units from an earlier parse never
		// remain; a caller still holding the old UnitList reference keeps the old list.
		this.unitList = new List<UnitData>();
		if (dic.ContainsKey("unit"))
		{
			IList unitIlist = dic["unit"] as IList;
			// A unit value that is not a list leaves UnitList empty and still reports success;
			// only a missing unit key fails.
			if (unitIlist != null)
			{
				foreach (object unitObj in unitIlist)
				{
					// ListViewItemにセットされるものなので、一時的に保持
					UnitData unit = new UnitData();
					if (unit.DeserializeResponse(unitObj as Dictionary<string, object>))
					{
						unitList.Add(unit);
					}
					else
					{
						isSuccess = false;
						// The first entry that fails to parse ends the loop; entries added before
						// it stay in UnitList and the method returns false.
						break;
					}
				}
			}
		}
		else
		{
			isSuccess = false;
		}
		return isSuccess;
	}
	
	public override string OutputText()
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.AppendLine(string.Format ("{0}[", this.GetType().Name));
		builder.AppendLine(base.OutputText());
		if (this.ResultCode == APIResultCode.OK)
		{
			// success
			builder.AppendLine(string.Format ("{0}:{1}", "unit_count", this.UnitCount));
			builder.AppendLine(string.Format ("{0}:[", "unit"));
			foreach (UnitData unit in this.UnitList)
			{
				builder.Append("{");
				builder.Append(string.Format ("{0}:{1},", "mst_unit_id", unit.UnitID));
				builder.Append(string.Format ("{0}:{1},", "unit_id", unit.UnitUniqueID));
				builder.Append(string.Format ("{0}:{1},", "type_id", unit.UnitType));
				builder.Append(string.Format ("{0}:{1},", "level", unit.Level));
				builder.Append(string.Format ("{0}:{1},", "hp", unit.Hp));
				builder.Append(string.Format ("{0}:{1},", "atk", unit.Attack));
				builder.Append(string.Format ("{0}:{1},", "heal", unit.Heal));
				builder.Append(string.Format ("{0}:{1},", "hp_add", unit.HpAdd));
				builder.Append(string.Format ("{0}:{1},", "atk_add", unit.AttackAdd));
				builder.Append(string.Format ("{0}:{1},", "heal_add", unit.HealAdd));
				builder.Append(string.Format ("{0}:{1},", "exp", unit.Exp));
				builder.Append(string.Format ("{0}:{1},", "locked", unit.Locked.ToString()));
				// Each field, ambition included, ends with a comma, and each unit is written on
				// its own line inside braces.
				builder.Append(string.Format ("{0}:{1},", "ambition", unit.Ambition));
				builder.AppendLine("}");
			}
			builder.AppendLine("]");
		}
		builder.AppendLine("]");
		return builder.ToString();
	}
	
	public override bool SetTestData()
	{
		base.SetTestData();
		Dictionary<string, object> json = new Dictionary<string, object>();
		json.Add("result", 0);
		json.Add("error_cd", string.Empty);
		// DeserializeResponse stores this declared count of 20 independently of the 25 entries
		// added below.
		json.Add("unit_count", 20);
		List<object> list = new List<object>();
		list.Add (GetUnitJson (1, 1));
		list.Add (GetUnitJson (2, 2));
		list.Add (GetUnitJson (3, 3));
		list.Add (GetUnitJson (4, 4));
		list.Add (GetUnitJson (5, 5));
		list.Add (GetUnitJson (6, 6));
		list.Add (GetUnitJson (7, 7));
		list.Add (GetUnitJson (8, 8));
		list.Add (GetUnitJson (9, 9));
		list.Add (GetUnitJson (10, 10));
		list.Add (GetUnitJson (11, 11));
		list.Add (GetUnitJson (12, 12));
		list.Add (GetUnitJson (13, 13));
		// Master ids 13, 14 and 25 repeat with different unique ids (13 to 16, 17 to 20, 21 to
		// 25), giving several owned copies of one master unit.
		list.Add (GetUnitJson (13, 14));
		list.Add (GetUnitJson (13, 15));
		list.Add (GetUnitJson (13, 16));
		list.Add (GetUnitJson (14, 17));
		list.Add (GetUnitJson (14, 18));
		list.Add (GetUnitJson (14, 19));
		list.Add (GetUnitJson (14, 20));
		list.Add (GetUnitJson (25, 21));
		list.Add (GetUnitJson (25, 22));
		list.Add (GetUnitJson (25, 23));
		list.Add (GetUnitJson (25, 24));
		list.Add (GetUnitJson (25, 25));
		json.Add("unit", list);
		return DeserializeResponse(json);
	}
	
	/// <summary>
	/// Listの中身となるユニットJSONを取得。2重Listになるので、分けて取得すると便利。
	/// </summary>
	/// <returns>The unit list item.</returns>
	/// <param name="unitId">Unit identifier.</param>
	/// <param name="uniqueId">Unique identifier.</param>
	protected Dictionary<string, object> GetUnitJson(int unitId, long uniqueId, int unitType, int level, int hp, int attack, int heal, int hpAdd, int attackAdd, int healAdd, int exp, bool locked, int ambition)
	{
		Dictionary<string, object> item = new Dictionary<string, object>();
		item.Add ("mst_unit_id", unitId);
		item.Add ("unit_id", uniqueId);
		item.Add ("type_id", unitType);
		item.Add ("level", level);
		item.Add ("hp", hp);
		item.Add ("atk", attack);
		item.Add ("heal", heal);
		item.Add ("hp_add", hpAdd);
		item.Add ("atk_add", attackAdd);
		item.Add ("heal_add", healAdd);
		item.Add ("exp", exp);
		// Convert.ToInt32 turns the bool into 1 for locked and 0 for unlocked, so the entry
		// carries locked as an integer.
		item.Add ("locked", System.Convert.ToInt32(locked));
		item.Add ("ambition", ambition);
		return item;
	}
	
	/// <summary>
	/// Listの中身となるユニットJSONを取得。既存ユニットから参照する場合用。マスターを参照して、レベルや初期ステータスを設定するコード。
	/// </summary>
	/// <returns>The unit list item.</returns>
	/// <param name="unitId">Unit identifier.</param>
	/// <param name="uniqueId">Unique identifier.</param>
	protected Dictionary<string, object> GetUnitJson(int unitId, long uniqueId)
	{
		UnitCharacterData unitData = DataManager.Instance.GetUnitCharacterDataOfId(unitId);
		// Units built this way start at the master's level_max rather than level 1, with minimum
		// hp, atk and heal, zero bonuses and exp, unlocked, and ambition 0.
		return GetUnitJson (unitId, uniqueId, unitData.UnitParam.type_id, unitData.CharacterParam.level_max, unitData.UnitParam.hp_min, unitData.UnitParam.atk_min, unitData.UnitParam.heal_min, 0, 0, 0, 0, false, 0);
	}
}
