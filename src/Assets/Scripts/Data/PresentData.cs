/*
 * Holds one present entry (ID, title, comment, type, unit ID, quantity and date) parsed from an
 * API dictionary, plus a unit master that only the copying constructor sets. DeserializeResponse
 * checks every field in order and returns false at the first problem, leaving the fields read
 * before it overwritten. PresentDataCopy builds a new instance with the same parsed values and the
 * unit master the caller supplies.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Present data.
/// </summary>
[Serializable]
public class PresentData
{
	#region Member

	/// <summary>プレゼントID</summary>
	protected int presentID;

	/// <summary>プレゼントタイトル</summary>
	protected string title;

	/// <summary>プレゼントコメント</summary>
	protected string comment;

	/// <summary>プレゼント分類</summary>
	protected PresentTypes presentType;

	/// <summary>ユニット(カード)ID</summary>
	protected int unitID;

	/// <summary>プレゼントの数　(ゼニー、ユニットは一つで１で固定)</summary>
	protected int num;

	/// <summary>日付</summary>
	protected DateTime? presentDate;

	/// <summary>ユニットマスタ</summary>
	protected UnitCharacterData unitCharacter;
	
	#endregion Member



	#region Constructor
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public PresentData()
	{
		
	}

	/// <summary>
	/// コンストラクタ(DeepCopy用)
	/// </summary>
	/// <param name="presentId">プレゼントID</param>
	/// <param name="title">プレゼントタイトル</param>
	/// <param name="comment">プレゼントコメント</param>
	/// <param name="presentType">プレゼント分類</param>
	/// <param name="unitId">ユニット(カード)ID</param>
	/// <param name="num">プレゼントの数　(ゼニー、ユニットは一つで１で固定)</param>
	/// <param name="presentDate">日付</param>
	/// <param name="unitMaster">ユニットマスタ</param>
	public PresentData(int presentId, string title, string comment, PresentTypes presentType, int unitId, int num, DateTime? presentDate, UnitCharacterData unitMaster)
	{
		this.presentID = presentId;
		this.title = title;
		this.comment = comment;
		this.presentType = presentType;
		this.unitID = unitId;
		this.num = num;
		this.presentDate = presentDate;
		this.unitCharacter = unitMaster;
	}
	#endregion Constructor



	#region Propety
	/// <summary>プレゼントID</summary>
	public int PresentID
	{
		get { return presentID; }
	}

	/// <summary>プレゼントタイトル</summary>
	public string Title
	{
		get { return title; }
	}

	/// <summary>プレゼントコメント</summary>
	public string Comment
	{
		get { return comment; }
	}

	/// <summary>プレゼント分類</summary>
	public PresentTypes PresentType
	{
		get { return presentType; }
	}

	/// <summary>ユニット(カード)ID</summary>
	public int UnitID
	{
		get { return unitID; }
	}

	/// <summary>プレゼントの数　(ゼニー、ユニットは一つで１で固定)</summary>
	public int Num
	{
		get { return num; }
	}

	/// <summary>日付</summary>
	public DateTime? PresentDate
	{
		get { return presentDate; }
	}

	/// <summary>ユニットマスタ</summary>
	public UnitCharacterData UnitCharacter
	{
		get { return unitCharacter; }
	}
	#endregion Property

	#region MethodPublic
	/// <summary>
	///     受け取ったデータをコンバートする
	/// </summary>
	/// <param name="dic">Dic.</param>
	public bool DeserializeResponse(Dictionary<string, object> dic)
	{
		// A null entry, such as an array element that is not an object, is rejected here.
		if (dic == null) return false;
		
		if (!JsonConverter.TryParseInt(dic, "present_id", out this.presentID)) return false;
		if (!JsonConverter.TryParseString(dic, "title", out this.title)) return false;
		if (!JsonConverter.TryParseString(dic, "comment", out this.comment)) return false;
		
		//プレゼントの分類
		int _type;
		// "type" is required, and a code that NLEnumUtility maps to Unknown also fails the parse.
		if (JsonConverter.TryParseInt(dic, "type", out _type))
		{
			this.presentType = NLEnumUtility.GetPresentTypes(_type);
			
			if(this.presentType == PresentTypes.Unknown) return false;
		}
		else
		{
			return false;
		}
		
		// "id" is read only for unit presents. For other types unitID is not touched and keeps its
		// earlier value, which is 0 on a new instance.
		if(this.presentType == PresentTypes.Unit)
		{
			if (!JsonConverter.TryParseInt(dic, "id", out this.unitID)) return false;
		}
		
		if (!JsonConverter.TryParseInt(dic, "num", out this.num)) return false;
		
		// The date is stored as a nullable DateTime, assigned by TryParseTime through the out
		// parameter.
		if (!JsonConverter.TryParseTime(dic, "date", out this.presentDate)) return false;

		return true;
	}

	/// <summary>
	/// ディープコピー
	/// </summary>
	/// <param name="unitMaster">ユニットマスタ</param>
	public PresentData PresentDataCopy(UnitCharacterData unitMaster)
	{
		// Only the unit master changes; every parsed field is passed through as it is.
		return new PresentData(this.presentID, this.title, this.comment, this.presentType, this.unitID, this.num, this.presentDate, unitMaster);
	}
	#endregion MethodPublic
}
