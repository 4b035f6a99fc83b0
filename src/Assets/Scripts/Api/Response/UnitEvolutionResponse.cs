/*
 * Parses the server's reply to a unit evolution request into the player's money and the resulting
 * unit, and renders both back as debug text. DeserializeResponse lets the base class read the
 * common result fields first and returns true straight away on an NG result, so Money and Unit
 * keep their previous values on an error reply. SetTestData builds a dictionary and sends it
 * through the same DeserializeResponse path. GetUnitJson builds one unit entry from master data
 * via DataManager.
 */
using System.Collections.Generic;

/// <summary>
/// ユニット進化レスポンス
/// </summary>
public class UnitEvolutionResponse : APIResponse 
{
	/// <summary>
	/// 所持金
	/// </summary>
	protected int money;
	
	/// <summary>
	/// ユニット情報
	/// </summary>
	protected UnitData unit;
	
	///	<summary>
	///	所持金
	///	</summary>
	public int Money { get { return this.money; } }
	
	///	<summary>
	///	ユニット情報
	///	</summary>
	public UnitData	Unit { get { return this.unit; } }
	
	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		if (!base.DeserializeResponse(dic)) { return false; }
		// エラーの場合は、ここで終了
		if (this.ResultCode == APIResultCode.NG) { return true; }
		
		// success
		bool isSuccess = true;
		// money is required: a missing or unparsable value returns false before a new UnitData is
		// created, so Unit is left as it was.
		if (!JsonConverter.TryParseInt(dic, "money", out this.money)) { return false; }
		// The new UnitData is assigned before the unit key is checked, so once money parses Unit
		// is non-null even when the unit entry is missing or fails to parse.
		this.unit = new UnitData();
		if (dic.ContainsKey("unit"))
		{
			if (!this.unit.DeserializeResponse(dic["unit"] as Dictionary<string, object>))
			{
				isSuccess = false;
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
			builder.AppendLine(string.Format ("{0}:{1}", "money", Money));
			// The unit label and its opening brace share one line, and ambition is written with
			// Append, so the closing brace follows it on the same line.
			builder.Append(string.Format ("{0}:", "unit"));
			builder.AppendLine("{");
			if (this.Unit != null)
			{
				builder.AppendLine(string.Format ("{0}:{1}", "mst_unit_id", Unit.UnitID));
				builder.AppendLine(string.Format ("{0}:{1}", "unit_id", Unit.UnitUniqueID));
				builder.AppendLine(string.Format ("{0}:{1}", "type_id", Unit.UnitType));
				builder.AppendLine(string.Format ("{0}:{1}", "level", Unit.Level));
				builder.AppendLine(string.Format ("{0}:{1}", "hp", Unit.Hp));
				builder.AppendLine(string.Format ("{0}:{1}", "atk", Unit.Attack));
				builder.AppendLine(string.Format ("{0}:{1}", "heal", Unit.Heal));
				builder.AppendLine(string.Format ("{0}:{1}", "hp_add", Unit.HpAdd));
				builder.AppendLine(string.Format ("{0}:{1}", "atk_add", Unit.AttackAdd));
				builder.AppendLine(string.Format ("{0}:{1}", "heal_add", Unit.HealAdd));
				builder.AppendLine(string.Format ("{0}:{1}", "exp", Unit.Exp));
				builder.AppendLine(string.Format ("{0}:{1}", "locked", Unit.Locked.ToString()));
				builder.Append(string.Format ("{0}:{1}", "ambition", Unit.Ambition));
			}
			builder.AppendLine("}");
		}
		builder.AppendLine("]");
		return builder.ToString();
	}
	
	/// <summary>
	/// テストデータ作成
	/// </summary>
	public override bool SetTestData()
	{
		base.SetTestData();
		Dictionary<string, object> json = new Dictionary<string, object>();
		// Only result and error_cd are supplied, so this returns true only if the base parse
		// succeeds and maps result 1 to NG; otherwise the missing money key makes
		// DeserializeResponse return false.
		json.Add("result", 1);
		json.Add("error_cd", "E0001");
		return DeserializeResponse(json);
	}
	
	/// <summary>
	/// Listの中身となるユニットJSONを取得。2重Listになるので、分けて取得すると便利。
	/// </summary>
	/// <returns>The unit list item.</returns>
	/// <param name="unitId">Unit identifier.</param>
	protected Dictionary<string, object> GetUnitJson(int unitId)
	{
		UnitCharacterData unitData = DataManager.Instance.GetUnitCharacterDataOfId(unitId);
		
		Dictionary<string, object> item = new Dictionary<string, object>();
		// The entry describes a fresh level 1 unit with the master's minimum hp, atk and heal,
		// zero bonuses and exp, ambition 0, and locked stored as the integer 0 rather than a bool.
		item.Add ("mst_unit_id", unitId);
		item.Add ("unit_id", DataManager.Instance.Test_GetUnitUniqueId());
		item.Add ("type_id", unitData.UnitParam.type_id);
		item.Add ("level", 1);
		item.Add ("hp", unitData.UnitParam.hp_min);
		item.Add ("atk", unitData.UnitParam.atk_min);
		item.Add ("heal", unitData.UnitParam.heal_min);
		item.Add ("hp_add", 0);
		item.Add ("atk_add", 0);
		item.Add ("heal_add", 0);
		item.Add ("exp", 0);
		item.Add ("locked", System.Convert.ToInt32(false));
		item.Add ("ambition", 0);
		return item;
	}
}
