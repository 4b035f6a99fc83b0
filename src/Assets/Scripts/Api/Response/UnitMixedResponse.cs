/*
 * Parses the reply to a unit fusion request into money, a result type and the updated unit, and
 * prints them as debug text. On an NG result DeserializeResponse stops after the base parse and
 * returns true, leaving every field untouched. SetTestData builds a complete successful reply,
 * including a nested unit dictionary, and runs it through the same parser.
 */
using System.Collections.Generic;

/// <summary>
/// ユニット合成レスポンス
/// </summary>
public class UnitMixedResponse : APIResponse
{
	/// <summary>
	/// 所持金
	/// </summary>
	protected int money;
	
	/// <summary>
	/// 結果情報（0...不明,1...強化成功,2...強化失敗）
	/// </summary>
	protected int resultType;

	/// <summary>
	/// ユニット情報
	/// </summary>
	protected UnitData unit;
	
	///	<summary>
	///	所持金
	///	</summary>
	public int Money { get { return this.money; } }
	
	///	<summary>
	///	結果情報（0...不明,1...強化成功,2...強化失敗）
	///	</summary>
	public int ResultType { get { return this.resultType; } }
	
	///	<summary>
	///	ユニット情報
	///	</summary>
	public UnitData	Unit { get { return this.unit; } }
	
	public UnitMixedResponse()
	{
	}
	
	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		if (!base.DeserializeResponse(dic)) { return false; }
		// エラーの場合は、ここで終了
		if (this.ResultCode == APIResultCode.NG) { return true; }
		
		// success
		bool isSuccess = true;
		if (!JsonConverter.TryParseInt(dic, "money", out this.money)) { return false; }
		// money and result_type are both required and read in that order; either one missing
		// returns false before Unit is replaced, so the previous unit stays in place.
		if (!JsonConverter.TryParseInt(dic, "result_type", out this.resultType)) { return false; }
		// Unit is created before the unit key is checked, so once both numbers parse Unit is
		// non-null even if the unit entry is missing or invalid.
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
			builder.AppendLine(string.Format ("{0}:{1}", "result_type", ResultType));
			// The unit label and its opening brace share one line, and the closing brace follows
			// ambition directly because ambition is written without a line break.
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
		json.Add("result", 0);
		json.Add("error_cd", string.Empty);
		json.Add("money", 1000);
		// result_type 1 selects the success case from the field's code list, and the nested unit
		// dictionary is handed to UnitData.DeserializeResponse as is.
		json.Add("result_type", 1);
		Dictionary<string, object> unit = new Dictionary<string, object>();
		unit.Add("mst_unit_id", 9);
		unit.Add("unit_id", 9);
		unit.Add("type_id", 0);
		unit.Add("level", 2);
		unit.Add("hp", 1809);
		unit.Add("atk", 724);
		unit.Add("heal", 543);
		unit.Add("hp_add", 100);
		unit.Add("atk_add", 0);
		unit.Add("heal_add", 0);
		unit.Add("exp", 100);
		unit.Add("locked", 0);
		unit.Add("ambition", 0);
		json.Add("unit", unit);
		return DeserializeResponse(json);
	}
}
