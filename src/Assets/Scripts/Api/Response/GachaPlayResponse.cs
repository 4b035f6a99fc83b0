/*
 * Parses a reply that reports a draw count, an effect type, four point balances and a list of
 * units. DeserializeResponse runs the base parse and returns early on NG. It then reads the
 * integers in a fixed order and finishes with the unit array; OutputText prints the same values.
 * GetUnitJson builds a unit dictionary from master data fetched through DataManager, using the
 * keys that the unit entries carry.
 */
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// フレンドガチャ回すレスポンス
/// </summary>
public class GachaPlayResponse : APIResponse
{
   //-------------------------------------------------------
   //	constructor / destructor
   //-------------------------------------------------------
   #region CONSTRUCTOR

	public GachaPlayResponse() {}

   #endregion

   //-------------------------------------------------------
   //	public
   //-------------------------------------------------------
	#region PUBLIC
	
	/// <summary>山札の枚数</summary>
	protected int unitCount;
	/// <summary>
	/// A missing unit_count does not fail the parse: the TryParseInt result is ignored, so the
	/// value is whatever that call writes.
	/// </summary>
	public int UnitCount {get {return this.unitCount;}}
	
	/// <summary>演出タイプ</summary>
	protected int effectType;
	/// <summary>
	/// effect_type is optional; when it cannot be read, it is set to 0.
	/// </summary>
	public int EffectType {get {return this.effectType;}}

	/// <summary>現在保有ポイント</summary>
	protected int point;
	public int Point {get {return this.point;}}

	/// <summary>現在保有課金ポイント</summary>
	protected int paidPoint;
	public int PaidPoint {get {return this.paidPoint;}}

	/// <summary>現在保有無料ポイント</summary>
	protected int freePoint;
	public int FreePoint {get {return this.freePoint;}}
	
	/// <summary>友情ポイント</summary>
	protected int friendPoint;
	public int FriendPoint {get {return this.friendPoint;}}

	/// <summary>獲得したユニットリスト</summary>
	protected List<UnitData> unitList = new List<UnitData>();
	public List<UnitData> UnitList {get {return this.unitList;}}

    // Jsonデータからオブジェクトへの変換
    public override bool DeserializeResponse(Dictionary<string, object> dic)
   {
	   // ResultCode is used only after the base parse has run on this dictionary.
	   bool result = base.DeserializeResponse(dic);
		if(result == false) {
			return result;
		}
		// NG returns true before any point or unit field is touched, so those keep their previous
		// values.
		if(this.ResultCode == APIResultCode.NG) {
			return true;
		}
		
		// 山札の枚数（ガチャの引く数）デバッグがあれば帰ってきてない可能性あり
		JsonConverter.TryParseInt(dic, "unit_count", out this.unitCount);
		if( JsonConverter.TryParseInt(dic, "effect_type", out this.effectType) == false ){
			this.effectType = 0;
		}
		// The four balances are required. The first one that cannot be read returns false, and the
		// later balances and the unit list are left unchanged.
		if(JsonConverter.TryParseInt(dic, "free_point", out this.freePoint) == false) {
			return false;
		}
		if(JsonConverter.TryParseInt(dic, "paid_point", out this.paidPoint) == false) {
			return false;
		}
		// rest_point is stored in point and exposed as Point.
		if(JsonConverter.TryParseInt(dic, "rest_point", out this.point) == false) {
			return false;
		}
		if(JsonConverter.TryParseInt(dic, "friend_point", out this.friendPoint) == false) {
			return false;
		}
		
		// The list is replaced before the units are parsed, so a failed parse leaves a new, partly
		// filled list.
		this.unitList = new List<UnitData>();
		if( dic.ContainsKey("unit") ) {
			// 取得したユニット情報
			IList listJson = dic["unit"] as IList;
			if(listJson != null) {
				foreach ( object json in listJson ) {
					UnitData info = new UnitData();
					// Unlike the gacha list, one bad unit fails the whole reply and stops the
					// loop, but units parsed before it stay. For example, if the third of five
					// fails, UnitList holds two units and false is returned.
					if(info.DeserializeResponse(json as Dictionary<string, object>)) {
						this.unitList.Add(info);
					}
					else {
						result = false;
						break;
					}
				}
			} else{
				// A unit value that is not a list fails the parse with an empty UnitList.
				result = false;
			}
		} else {
			// A missing unit key also fails, leaving UnitList empty.
			result = false;
		}
		return result;
	}

    // 出力データの変換
    public override string OutputText()
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.AppendLine(string.Format("{0}[", GetType().Name));
        strBuilder.AppendLine(base.OutputText());
        if(this.ResultCode == APIResultCode.OK) {
            // Scalar values print one per line, in the order they are parsed.
            strBuilder.AppendLine(string.Format("{0}:{1}", "unit_count", this.UnitCount));
            strBuilder.AppendLine(string.Format("{0}:{1}", "effect_type", this.EffectType));
            strBuilder.AppendLine(string.Format("{0}:{1}", "free_point", this.FreePoint));
            strBuilder.AppendLine(string.Format("{0}:{1}", "paid_point", this.PaidPoint));
            strBuilder.AppendLine(string.Format("{0}:{1}", "rest_point", this.Point));
            strBuilder.AppendLine(string.Format("{0}:{1}", "friend_point", this.FriendPoint));
            strBuilder.AppendLine(string.Format("{0}:[", "unit"));
            foreach(UnitData work in this.UnitList) {
                strBuilder.Append("{");
                strBuilder.Append(string.Format("{0}:{1},", "mst_unit_id", work.UnitID));
                strBuilder.Append(string.Format("{0}:{1},", "unit_id", work.UnitUniqueID));
                strBuilder.Append(string.Format("{0}:{1},", "type_id", work.UnitType));
                strBuilder.Append(string.Format("{0}:{1},", "level", work.Level));
                strBuilder.Append(string.Format("{0}:{1},", "hp", work.Hp));
                strBuilder.Append(string.Format("{0}:{1},", "atk", work.Attack));
                strBuilder.Append(string.Format("{0}:{1},", "heal", work.Heal));
                strBuilder.Append(string.Format("{0}:{1},", "hp_add", work.HpAdd));
                strBuilder.Append(string.Format("{0}:{1},", "atk_add", work.AttackAdd));
                strBuilder.Append(string.Format("{0}:{1},", "heal_add", work.HealAdd));
                strBuilder.Append(string.Format("{0}:{1},", "exp", work.Exp));
                // Locked is printed through ToString, not as the numeric form used in
                // dictionaries.
                strBuilder.Append(string.Format("{0}:{1},", "locked", work.Locked.ToString() ));
                strBuilder.Append(string.Format("{0}:{1},", "ambition", work.Ambition ));
                strBuilder.AppendLine("}");
      }
            // Written without a newline, so the unit list's ] and the outer bracket appear as ]].
            strBuilder.Append("]");
        }
        strBuilder.AppendLine("]");
        return strBuilder.ToString();
    }

    // テスト用データの作成
    public override bool SetTestData()
    {
        base.SetTestData();

 		Dictionary<string, object> dic = new Dictionary<string, object>();
		// Only result and error_cd are supplied. If the base parse yields NG, true is returned
		// without reading points or units; otherwise the missing free_point makes the parse return
		// false.
		dic.Add("result", 1 );
		dic.Add("error_cd", "E0002" );
		return DeserializeResponse(dic);
	}


	/// <summary>
	/// オブジェクトジェイソン化
	/// </summary>
	/// <param name="unitId">Unit identifier.</param>
	/// <param name="uniqueId">Unique identifier.</param>
	protected Dictionary<string, object> GetUnitJson(int unitId, long uniqueId)
	{
		// Master data for unitId supplies the type and the minimum hp, atk and heal values.
		UnitCharacterData dataCharacter = Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(unitId);
		
		// Builds a level-1 unit with zero bonuses and zero exp; locked is stored as
		// Convert.ToInt32(false), i.e. 0, and ambition as the int of UnitAmbition.None.
		return new Dictionary<string, object>{
			{ "mst_unit_id",	unitId },
			{ "unit_id",		uniqueId },
			{ "type_id",		dataCharacter.UnitParam.type_id },
			{ "level",			1 },
			{ "hp",				dataCharacter.UnitParam.hp_min },
			{ "atk",			dataCharacter.UnitParam.atk_min },
			{ "heal",			dataCharacter.UnitParam.heal_min },
			{ "hp_add",			0 },
			{ "atk_add",		0 },
			{ "heal_add",		0 },
			{ "exp",			0 },
			{ "locked",			Convert.ToInt32(false) },
			{ "ambition",		(int)UnitAmbition.None },
			};
	}
   #endregion
}
