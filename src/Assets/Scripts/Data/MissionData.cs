/*
 * Holds one mission's ID, type, count and achievement status parsed from an API dictionary, plus a
 * mission master entry and a unit master that only the copying constructor sets.
 * DeserializeResponse fills the four parsed fields and rejects unknown enum values.
 * MissionDataCopy produces a new instance that carries those values together with the master data
 * the caller supplies, so the master fields of a freshly parsed instance stay unset until it is
 * copied.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[Serializable]
public class MissionData
{

	#region Member

	/// <summary>ミッションID</summary>
	protected int missionID;

	/// <summary>ミッションタイプ</summary>
	protected MissionTypes missionType;

	/// <summary>回数</summary>
	protected int count;

	/// <summary>ミッション達成状況</summary>
	protected MissionStatusTypes status;

	/// <summary>マスタデータ</summary>
	protected Entity_MissionMaster.Param masterData;

	/// <summary>ユニットマスタ</summary>
	protected UnitCharacterData unitCharacter;

	#endregion Member



	#region Constructor

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MissionData()
	{
	
	}

	/// <summary>
	/// コンストラクタ(DeepCopy用)
	/// </summary>
	/// <param name="missionId">ミッションID</param>
	/// <param name="missionType">ミッションタイプ</param>
	/// <param name="count">回数</param>
	/// <param name="status">ミッション達成状況</param>
	/// <param name="masterData">マスタデータ</param>
	/// <param name="unitMaster">ユニットマスタ</param>
	public MissionData(int missionId, MissionTypes missionType, int count, MissionStatusTypes status, Entity_MissionMaster.Param masterData, UnitCharacterData unitMaster)
	{
		this.missionID = missionId;
		this.missionType = missionType;
		this.count = count;
		this.status = status;
		this.masterData = masterData;
		this.unitCharacter = unitMaster;
	}
	#endregion Constructor



	#region Propety

	/// <summary>ミッションID</summary>
	public int MissionID
	{
		get { return missionID; }
	}

	/// <summary>ミッションタイプ</summary>
	public MissionTypes MissionType
	{
		get { return missionType; }
	}

	/// <summary>回数</summary>
	public int Count
	{
		get { return count; }
	}

	/// <summary>ミッション達成状況</summary>
	public MissionStatusTypes Status
	{
		get { return status; }
	}

	/// <summary>マスタデータ</summary>
	public Entity_MissionMaster.Param MasterData
	{
		get { return masterData; }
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
	/// <param name="dic">APIから渡されたデータ</param>
	public virtual bool DeserializeResponse(Dictionary<string, object> dic)
	{
		// Fields are filled in order and the method returns at the first failure, so a false
		// result can leave earlier fields already overwritten.
		if (dic == null) return false;
		if (!JsonConverter.TryParseInt(dic, "mission_id", out this.missionID)) return false;

		//ミッションタイプの変換
		int _missionType;
		if (!JsonConverter.TryParseInt(dic, "mission_type", out _missionType)) return false;
		this.missionType = NLEnumUtility.GetMissionType(_missionType);
		// A type code that NLEnumUtility maps to Unknown is treated as a parse failure, the same
		// as a missing key; the status check below follows the same rule.
		if (this.missionType == MissionTypes.Unknown) return false;

		if (!JsonConverter.TryParseInt(dic, "count", out this.count)) return false;

		//ミッション達成状況の変換
		int _missionStatus;
		if (!JsonConverter.TryParseInt(dic, "status", out _missionStatus)) return false;
		this.status = NLEnumUtility.GetMissionConditionType(_missionStatus);
		if (this.status == MissionStatusTypes.Unknown) return false;

		return true;
	}

	/// <summary>
	/// ディープコピー
	/// </summary>
	/// <param name="masterData">マスタデータ</param>
	/// <param name="unitMaster">ユニットマスタ</param>
	public MissionData MissionDataCopy(Entity_MissionMaster.Param masterData, UnitCharacterData unitMaster)
	{
		// The master data passed in takes the place of whatever this instance held, while the four
		// parsed values are carried over unchanged.
		return new MissionData(this.missionID, this.missionType, this.count, this.status,masterData, unitMaster);
	}

	#endregion MethodPublic
}
