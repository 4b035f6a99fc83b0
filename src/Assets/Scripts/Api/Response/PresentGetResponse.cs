/*
 * Parses a response that carries the player's point and money balances at the top level and, under
 * "present_list", the money, points, friend points and units contained in the received presents.
 * DeserializeResponse fills protected fields that read-only properties expose. OutputText writes
 * those same fields as development text. SetTestData builds a mock dictionary, with unit entries
 * made by GetUnitJson from DataManager master data, and feeds it to DeserializeResponse. The
 * top-level balances and the nested present fields follow different failure rules, described at
 * each step below.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class PresentGetResponse : APIResponse
{
	#region Member
	
	/// <summary>プレゼント受領で増えた保有ゼニー</summary>
	protected int money;

	/// <summary>保有ポイント数現</summary>
	protected int point;

	/// <summary>有償ポイント残</summary>
	protected int paidPoint;

	/// <summary>無償ポイント残</summary>
	protected int freePoint;

	/// <summary>受け取ったフレンドポイント総量</summary>
	protected int friendPoint;


	/// <summary>受領したプレゼントに含まれるゼニー</summary>
	protected int presentMoney;
	
	/// <summary>受領したプレゼントに含まれるポイント</summary>
	protected int presentPoint;
	
	/// <summary>受領したプレゼントに含まれるメダル</summary>
	protected int presentFriendPoint;
	
	/// <summary>受け取ったユニットのリスト</summary>
	protected List<UnitData> unitList = new List<UnitData>();	
	
	#endregion Member
	#region Constructor
	#endregion Constructor
	
	
	
	#region Propety	

	/// <summary>プレゼント受領で増えた保有ゼニー</summary>
	public int Money
	{
		get { return money; }
	}

	/// <summary>保有ポイント数現</summary>
	public int Point
	{
		get { return point; }
	}

	/// <summary>有償ポイント残</summary>
	public int PaidPoint
	{
		get { return paidPoint; }
	}

	/// <summary>無償ポイント残</summary>
	public int FreePoint
	{
		get { return freePoint; }
	}

	/// <summary>受け取ったフレンドポイント総量</summary>
	public int FriendPoint
	{
		get { return friendPoint; }
	}	
	
	/// <summary>受領したプレゼントに含まれるゼニー</summary>
	public int PresentMoney
	{
		get { return presentMoney; }
	}
	
	/// <summary>受領したプレゼントに含まれるポイント</summary>
	public int PresentPoint
	{
		get { return presentPoint; }
	}
	
	/// <summary>受領したプレゼントに含まれるメダル</summary>
	public int PresentFriendPoint
	{
		get { return presentFriendPoint; }
	}
	
	/// <summary>受け取ったユニットのリスト</summary>
	public List<UnitData> UnitList
	{
		get { return unitList; }
	} 
	#endregion Property
	
	
	
	#region MethodPublic


	/// <summary>
	/// シリアライズ用メソッド
	/// </summary>
	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		bool _result = base.DeserializeResponse(dic);
		if (!_result) return _result;
		// An NG result returns true without reading any balance, so every field keeps its previous
		// value. Past this point each of the five top-level balances is required, and the method
		// returns false at the first one missing or unparsable, leaving the balances read before
		// it already overwritten.
		if (ResultCode == APIResultCode.NG)
		{
			return true;			
		}

		//保有ゼニー
		if (!JsonConverter.TryParseInt(dic, "money", out this.money)) return false;
		//無償ポイント
		if (!JsonConverter.TryParseInt(dic, "free_point", out this.freePoint)) return false;
		//有償ポイント
		if (!JsonConverter.TryParseInt(dic, "paid_point", out this.paidPoint)) return false;
		//トータルポイント
		if (!JsonConverter.TryParseInt(dic, "point", out this.point)) return false;
		//フレンドポイント
		if (!JsonConverter.TryParseInt(dic, "friend_point", out this.friendPoint)) return false;
		
		//受領したプレゼント	
		if(dic.ContainsKey("present_list"))
		{
			// "present_list" must be an object, not an array; if it is present but not a
			// dictionary, _result stays true and neither the present fields nor the unit list are
			// changed.
			Dictionary<string,object> _presentDic = dic["present_list"] as Dictionary<string,object>;
			
			// Inside this block a missing money, point or friend_point only marks _result false,
			// and parsing continues so that the unit list is still rebuilt.
			if(_presentDic != null)
			{
				//受領したプレゼントに含まれるゼニー
				if(!JsonConverter.TryParseInt(_presentDic, "money", out this.presentMoney)) _result = false;
				//受領したプレゼントに含まれるポイント
				if (!JsonConverter.TryParseInt(_presentDic, "point", out this.presentPoint)) _result = false;	
				//受領したプレゼントに含まれるメダル
				if (!JsonConverter.TryParseInt(_presentDic, "friend_point", out this.presentFriendPoint)) _result = false;							
				
				//ユニット
				this.unitList = new List<UnitData>();
				// The "unit" key is optional; without it, or when it is not a list, UnitList ends
				// up empty.
				IList _unitList = _presentDic.ContainsKey("unit") ? _presentDic["unit"] as IList : null;
				if (_unitList != null)
				{
					foreach (var item in _unitList)
					{					
						UnitData _data = new UnitData();
						// Units that fail to parse are dropped without affecting _result, so the
						// list can be shorter than the array that was sent.
						if (_data.DeserializeResponse(item as Dictionary<string, object>))
						{
							this.unitList.Add(_data);
						}
					}	
				}				
			}
		}
		else
		{
			// Without "present_list" the result is false, although the top-level balances have
			// already been stored.
			_result = false;
		}
		
		return _result;
	}
	
	/// <summary>
	/// Pythonリクエスト用のテキストを出力
	/// APIの開発に使用。
	/// テキストを出力する。
	/// </summary>
	/// <returns>The text.</returns>
	public override string OutputText()
	{
		StringBuilder _builder = new StringBuilder();
		_builder.AppendLine(string.Format("{0}[", this.GetType().Name));
		_builder.AppendLine(base.OutputText());

		// Values are printed only for an OK result; otherwise the text holds just the class name
		// and the base text.
		if(this.ResultCode == APIResultCode.OK)
		{
			_builder.AppendLine(string.Format("{0}:{1}", "money", this.Money));
			_builder.AppendLine(string.Format("{0}:{1}", "free_point", this.FreePoint));
			_builder.AppendLine(string.Format("{0}:{1}", "paid_point", this.PaidPoint));
			_builder.AppendLine(string.Format("{0}:{1}", "point", this.Point));
			_builder.AppendLine(string.Format("{0}:{1}", "friend_point", this.FriendPoint));

			_builder.Append(string.Format("{0}", "present_list"));
			_builder.AppendLine("{");

			_builder.AppendLine(string.Format("{0}:{1}", "money", this.PresentMoney));
			_builder.AppendLine(string.Format("{0}:{1}", "point", this.PresentPoint));
			_builder.AppendLine(string.Format("{0}:{1}", "friend_point", this.PresentFriendPoint));

			_builder.AppendLine(string.Format("{0}:[", "unit"));
			// ユニットリストを作成
			foreach(UnitData data in this.UnitList)
			{
				_builder.Append("{");
				
				// The keys printed here match the keys GetUnitJson writes, so the dump of a mock
				// response shows its input back.
				_builder.Append(string.Format("{0}:{1},", "mst_unit_id", data.UnitID));
				_builder.Append(string.Format("{0}:{1},", "unit_id", data.UnitUniqueID));
				
				_builder.Append(string.Format("{0}:{1},", "type_id", data.UnitType));
				_builder.Append(string.Format("{0}:{1},", "level", data.Level));
				_builder.Append(string.Format("{0}:{1},", "hp", data.Hp));
				_builder.Append(string.Format("{0}:{1},", "atk", data.Attack));
				_builder.Append(string.Format("{0}:{1},", "heal", data.Heal));
				_builder.Append(string.Format("{0}:{1},", "hp_add", data.HpAdd));
				_builder.Append(string.Format("{0}:{1},", "atk_add", data.AttackAdd));
				_builder.Append(string.Format("{0}:{1},", "heal_add", data.HealAdd));
				_builder.Append(string.Format("{0}:{1},", "exp", data.Exp));
				_builder.Append(string.Format("{0}:{1},", "locked", data.Locked.ToString()));
				_builder.Append(string.Format("{0}:{1}", "ambition", data.Ambition));
				
				_builder.AppendLine("}");
			}
			
			_builder.AppendLine("]}");
		}
		_builder.AppendLine("]");

		return _builder.ToString();
	}
	
	/// <summary>
	/// テストデータ設定
	/// APIの開発に使用。
	/// 擬似データを設定する。
	/// </summary>
	public override bool SetTestData()
	{		
		base.SetTestData();
		
		Dictionary<string,object> json = new Dictionary<string, object>();
		json.Add("result", 0);
		json.Add("error_cd", string.Empty);

		//プレゼント受領で増えた保有ゼニー
		json.Add("money", 101000);
		//無償ポイント
		json.Add("free_point", 10);
		//有償ポイント
		json.Add("paid_point", 0);
		//トータルポイント
		json.Add("point", 10);
		//フレンドポイント
		json.Add("friend_point", 2000);

		#region present_list		 

		//追加ユニットの固有ID
		long nextIndex = DataManager.Instance.Test_GetUnitUniqueId();
		
		//受領したプレゼント	
		string presentListName = "present_list";
		
		Dictionary<string,object> presentList = new Dictionary<string, object>();
		
		//プレゼントに含まれるゼニー
		presentList.Add("money", 1000);
		//プレゼントに含まれるフレンドポイント
		presentList.Add("friend_point", 5);
		//プレゼントに含まれるポイント
		presentList.Add("point", 1000);

		
		string unitlistName = "unit";
		
		List<object> unitList = new List<object>();

		// The three mock units get master IDs 1, 2 and 3 and consecutive unique IDs from the value
		// DataManager supplies: if it returns 500, they are 500, 501 and 502.
		unitList.Add(GetUnitJson(1, nextIndex));
		unitList.Add(GetUnitJson(2, nextIndex + 1));
		unitList.Add(GetUnitJson(3, nextIndex + 2));
		
		presentList.Add(unitlistName, unitList);
		
		json.Add(presentListName, presentList);
		#endregion

		// Routing the mock through DeserializeResponse checks it the same way as a server reply,
		// so the return value reports whether the mock parsed.
		return this.DeserializeResponse(json);
	}

	/// <summary>
	/// ユニットデータのJsonを取得
	/// </summary>
	/// <returns>Jsonデータ</returns>
	/// <param name="unitId">ユニットマスタID</param>
	/// <param name="uniqueId">ユニークユニットID</param>
	protected Dictionary<string,object> GetUnitJson(int unitId, long uniqueId)
	{
		// ユニットマスタを取得
		UnitCharacterData _unitMaster = DataManager.Instance.GetUnitCharacterDataOfId(unitId);
		
		Dictionary<string,object> _unit = new Dictionary<string, object>();
		_unit.Add("mst_unit_id", unitId);
		_unit.Add("unit_id", uniqueId);
		
		// The master for unitId must be available, because its UnitParam is read without a null
		// check. The unit starts at level 1 with the master's minimum hp, atk and heal, and its
		// bonuses, experience and ambition start at 0.
		_unit.Add("type_id",  _unitMaster.UnitParam.type_id);
		_unit.Add("level", 1);
		_unit.Add("hp", _unitMaster.UnitParam.hp_min);
		_unit.Add("atk", _unitMaster.UnitParam.atk_min);
		_unit.Add("heal", _unitMaster.UnitParam.heal_min);
		_unit.Add("hp_add", 0);
		_unit.Add("atk_add", 0);
		_unit.Add("heal_add", 0);
		_unit.Add("exp", 0);
		// Convert.ToInt32(false) stores the lock flag as the integer 0 rather than as a bool.
		_unit.Add("locked", Convert.ToInt32(false));
		_unit.Add("ambition", 0);

		return _unit;
	}

	//モックここまで
	#endregion MethodPublic
	
	
	
	#region MethodPrivate
	#endregion MethodPrivate
}
