/*
 * Defines two records filled from API dictionaries. QuestData holds one quest's ID, stamina cost,
 * achievement level, and clear and release flags, plus an in-memory index and a quest master
 * entry. QuestHelperData holds a player's ID, name, level, friend flag, friend points and leader
 * unit. Each is filled by DeserializeResponse and copied by a Copy method that attaches master
 * data. QuestData can then be changed in place by QuestClear, UpdateAchievement and
 * UpdateIsRelease, and sorted with CompareByIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


#region QuestData
/// <summary>
/// クエストデータ
/// </summary>
[Serializable]
public class QuestData
{
	
	#region Member
	/// <summary>オンメモリ上のインデックス</summary>
	protected int index;

	/// <summary>クエストID</summary>
	protected int questID;
		
	/// <summary>消費スタミナ</summary>
	protected int needStamina;
	
	/// <summary>達成条件</summary>
	protected QuestAchievementTypes achievement;
	
	/// <summary>ステータス</summary>
	protected bool isClear;

	/// <summary>クエスト開放フラグ(true:解放,false:未解放)</summary>
	protected bool isRelease;

	/// <summary>マスタデータ</summary>
	protected Entity_QuestMaster.Param questMasterData;
	#endregion Member

	
	
	#region Constructor
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public QuestData()
	{
	
	}

	/// <summary>
	/// コンストラクタ(DeepCopy用)
	/// </summary>
	/// <param name="index">オンメモリ上のインデックス</param>
	/// <param name="questId">クエストID</param>
	/// <param name="stamina">スタミナ消費量</param>
	/// <param name="achieve">クリア条件</param>
	/// <param name="clear">クリア状況</param>
	/// <param name="isRelease">クエスト解放</param>
	/// <param name="questMaster">クエストマスタ</param>
	public QuestData(int index, int questId, int stamina, QuestAchievementTypes achieve, bool clear, bool isRelease, Entity_QuestMaster.Param questMaster)
	{
		this.index = index;
		this.questID = questId;
		this.needStamina = stamina;
		this.achievement = achieve;
		this.isClear = clear;
		this.isRelease = isRelease;
		this.questMasterData = questMaster;
	}
	#endregion Constructor
	
	
	
	#region Propety
	/// <summary>オンメモリ上のインデックス</summary>
	public int Index
	{
		get { return index; }
	}

	/// <summary>クエストID</summary>
	public int QuestID
	{
		get { return questID; }
	}
	
	/// <summary>消費スタミナ</summary>
	public int NeedStamina
	{
		get { return needStamina; }
	}
	
	/// <summary>達成条件</summary>
	public QuestAchievementTypes Achievement
	{
		get { return achievement; }
	}
	
	/// <summary>ステータス</summary>
	public bool IsClear
	{
		get { return isClear; }
	}

	/// <summary>クエスト開放フラグ(true:解放,false:未解放)</summary>
	public bool IsRelease
	{
		get { return isRelease; }
	}

	/// <summary>マスタデータ</summary>
	public Entity_QuestMaster.Param QuestMasterData
	{
		get { return questMasterData; }
	}
	#endregion Property


	#region MethodPublic
	/// <summary>
	///     受け取ったデータをコンバートする
	/// </summary>
	/// <param name="dic">APIから渡されたデータ</param>
	public virtual bool DeserializeResponse(Dictionary<string, object> dic, int index)
	{
		if (dic == null) return false;
		// The index comes from the caller, not from the dictionary. It is stored before any
		// parsing, so it is set even when the parse fails.
		this.index = index;
		
		////クエストID
		if (!JsonConverter.TryParseInt(dic, "quest_id", out this.questID)) return false;
		////消費スタミナ
		if (!JsonConverter.TryParseInt(dic, "need_stamina", out this.needStamina)) return false;
		//クリア条件
		int _achievement;
		if (!JsonConverter.TryParseInt(dic, "achievement", out _achievement)) return false;
		// Unlike the quest's other checks, the mapped achievement is not compared with an Unknown
		// value, so any integer in "achievement" passes.
		this.achievement = NLEnumUtility.GetQuestAchievementType(_achievement);
		//ステータス
		if (!JsonConverter.TryParseBool(dic, "is_clear", out this.isClear)) return false;
		//クエスト解放フラグ
		if (!JsonConverter.TryParseBool(dic, "release_flag", out this.isRelease)) return false;

		return true;
	}

	/// <summary>
	/// ディープコピー
	/// </summary>
	public QuestData QuestDataCopy()
	{
		// The quest master is looked up again by QuestID rather than reused from this instance.
		// When none is found, no copy is made and null is returned, so callers must handle null.
		Entity_QuestMaster.Param param = DataManager.Instance.GetQuestValueOfId(this.QuestID);

		if(param == null)
			return null;

		return new QuestData(this.index, this.questID, this.needStamina, this.achievement, this.isClear, this.isRelease, param);
	}

	/// <summary>
	/// クエストクリア
	/// </summary>
	public void QuestClear()
	{
		// Only the clear flag is set; achievement and release state are left as they are.
		this.isClear = true;
	}

	/// <summary>
	/// クリア(解放)済みクエストのクリア条件を更新し
	/// より上位のクリア条件があれば更新する。
	/// </summary>
	/// <param name="clearAchievement">クリア(取得)できたクリア条件</param>
	public void UpdateAchievement(QuestAchievementTypes clearAchievement)
	{
		// Keeps the higher of the two by the enum's underlying values, so this method never lowers
		// achievement: with a current value of 2, passing 3 stores 3 and passing 1 keeps 2.
		achievement = (clearAchievement > achievement) ? clearAchievement : achievement;
	}

	/// <summary>
	/// クエスト解放状態の設定
	/// </summary>
	/// <param name="isRelease">クエスト開放フラグ(true:解放,false:未解放)</param>
	public void UpdateIsRelease(bool isRelease)
	{
		// Unlike UpdateAchievement, this overwrites unconditionally, so it can also turn a
		// released quest back to unreleased.
		this.isRelease = isRelease;
	}

	#endregion PublicMethod
	

	#region StaticMethod
	/// <summary>
	/// 指定インデックス順に降順で比較
	/// </summary>
	/// <param name="x">比較対象</param>
	/// <param name="y">比較対象</param>
	/// <returns>x=null,y=null:0, x=null:-1, y=null:1, それ以外:Indexの降順(同じならQuestIDの昇順)</returns>
	public static int CompareByIndex(QuestData x, QuestData y)
	{
		// Null entries sort before any quest, and two nulls compare equal.
		if (x == null && y == null) { return 0; }
		else if (x == null) { return -1; }
		else if (y == null) { return 1; }
		
		// The operands are swapped so that larger indexes come first: indexes 5 and 3 sort as 5,
		// 3. For equal indexes, QuestIDs 7 and 10 sort as 7, 10.
		int comp = y.Index.CompareTo(x.Index);
		
		return comp == 0 ? x.QuestID.CompareTo(y.QuestID) : comp;
	}
	#endregion StaticMethod
}
#endregion QuestData



#region QuestHelperData
/// <summary>
/// ヘルパーデータ
/// </summary>
[Serializable]
public class QuestHelperData
{
	
	#region Member
	/// <summary>プレイヤーID</summary>
	protected int playerID;
	
	/// <summary>ニックネーム</summary>
	protected string nickName;
	
	/// <summary>プレイヤーレベル</summary>
	protected int playerLevel;
	
	/// <summary>フレンド判定</summary>
	protected bool isFriend;
	
	/// <summary>フレンドポイント</summary>
	protected int friendPoint;
	
	/// <summary>リーダーユニット</summary>
	protected UnitCoreData leaderUnit;
	#endregion Member

	
	
	#region Constructor
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public QuestHelperData()
	{
	
	}

	/// <summary>
	/// コンストラクタ(DeepCopy用)
	/// </summary>
	/// <param name="playerId">プレイヤーID</param>
	/// <param name="nickName">ニックネーム</param>
	/// <param name="playerLevel">プレイヤーレベル</param>
	/// <param name="isFriend">フレンド判定</param>
	/// <param name="friendPoint">フレンドポイント</param>
	/// <param name="leaderUnit">リーダーユニット</param>
	public QuestHelperData(int playerId, string nickName, int playerLevel, bool isFriend, int friendPoint, UnitCoreData leaderUnit)
	{
		this.playerID = playerId;
		this.nickName = nickName;
		this.playerLevel = playerLevel;
		this.isFriend = isFriend;
		this.friendPoint = friendPoint;
		this.leaderUnit = leaderUnit;
	}
	#endregion Constructor
	
	
	
	#region Propety
	/// <summary>プレイヤーID</summary>
	public int PlayerID
	{
		get { return playerID; }
	}
	
	/// <summary>ニックネーム</summary>
	public string NickName
	{
		get { return nickName; }
	}
	
	/// <summary>プレイヤーレベル</summary>
	public int PlayerLevel
	{
		get { return playerLevel; }
	}
	
	/// <summary>フレンド判定</summary>
	public bool IsFriend
	{
		get { return isFriend; }
	}
	
	/// <summary>フレンドポイント</summary>
	public int FriendPoint
	{
		get { return friendPoint; }
	}
	
	/// <summary>リーダーユニット</summary>
	public UnitCoreData LeaderUnit
	{
		get { return leaderUnit; }
	}
	#endregion Property


	#region MethodPublic
	/// <summary>
	///     受け取ったデータをコンバートする
	/// </summary>
	/// <param name="dic">APIから渡されたデータ</param>
	public virtual bool DeserializeResponse(Dictionary<string, object> dic)
	{
		// Every player field and "leader_unit" are required, and the method returns false at the
		// first missing one, with earlier fields already overwritten.
		if (dic == null) return false;
		//プレイヤー
		if (!JsonConverter.TryParseInt(dic, "player_id", out this.playerID)) return false;
		if (!JsonConverter.TryParseString(dic, "name", out this.nickName)) return false;
		if (!JsonConverter.TryParseInt(dic, "level", out this.playerLevel)) return false;
		if (!JsonConverter.TryParseBool(dic, "is_friend", out this.isFriend)) return false;
		if (!JsonConverter.TryParseInt(dic, "friend_point", out this.friendPoint)) return false;
		if (dic.ContainsKey("leader_unit"))
		{
			// The leader unit object is created and assigned before it is parsed, so when its
			// parse fails LeaderUnit still holds that new, partly filled object.
			this.leaderUnit = new UnitCoreData();
			if (!this.leaderUnit.DeserializeResponse(dic["leader_unit"] as Dictionary<string,object>))
				return false;
		}
		else return false;
		
		return true;
	}

	/// <summary>
	/// ディープコピー
	/// </summary>
	/// <param name="masterData">ユニットのマスタデータ</param>
	public QuestHelperData QuestHelperDataCopy(UnitCharacterData masterData)
	{
		// Requires leaderUnit to be set, either by a DeserializeResponse that reached
		// "leader_unit" or by the copying constructor. On a default-constructed instance it is
		// null, and this line throws NullReferenceException.
		UnitCoreData leaderUnit = this.leaderUnit.UnitCoreDataCopy(masterData);
		return new QuestHelperData(this.playerID, this.nickName, this.playerLevel, this.isFriend, this.friendPoint, leaderUnit);
	}
	#endregion PublicMethod
}
#endregion QuestHelperData
