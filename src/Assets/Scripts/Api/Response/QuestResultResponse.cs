/*
 * Holds the quest-result fields shared by result replies and exposes them through read-only
 * properties. Its own parsing only runs the APIResponse checks, so the fields stay at their
 * initial values until a subclass such as QuestResultClearResponse fills them.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// クエスト結果レスポンス
/// </summary>
public class QuestResultResponse : APIResponse
{
	// クエストID
	protected int questID;
	// 遊びモード
	protected int questMode;
	// 獲得経験値
	protected int exp;
	// 獲得ゴールド
	protected int money;
	// クエスト達成状況
	protected QuestAchievementTypes achievement;
	// レベルアップ前
	protected int beforeLevel;
	// レベルアップ後
	protected int afterLevel;
	// 加算されるスタミナ
	protected int staminaAdd;
	// 加算されるフレンド枠
	protected int friendFrameAdd;
	// 報酬タイプ
	protected PresentTypes rewardType;
	// 報酬対象であるユニットのマスタID
	protected Nullable<int> rewardUnitID;
	// 報酬個数
	protected int rewardCount;
	// 次のエリアID
	protected Nullable<int> nextAreaID;
	// 次の学校ID
	protected Nullable<int> nextSchoolID;
	// 次のクエストID
	protected Nullable<int> nextQuestID;
	// ユニット結果データ
	protected List<UnitData> unitList = new List<UnitData>();

	public QuestResultResponse() : base() { }

	public int QuestID
	{
		get { return questID; }
	}

	public int QuestMode
	{
		get { return questMode; }
	}

	public int Exp
	{
		get { return exp; }
	}

	public int Money
	{
		get { return money; }
	}

	public QuestAchievementTypes Achievement
	{
		get { return achievement; }
	}

	public int BeforeLevel
	{
		get { return beforeLevel; }
	}

	public int AfterLevel
	{
		get { return afterLevel; }
	}

	public int StaminaAdd
	{
		get { return staminaAdd; }
	}

	public int FriendFrameAdd
	{
		get { return friendFrameAdd; }
	}

	public PresentTypes RewardType
	{
		get { return rewardType; }
	}

	/// <summary>
	/// QuestResultClearResponse sets this only for Unit rewards; otherwise it is null.
	/// </summary>
	public Nullable<int> RewardUnitID
	{
		get { return rewardUnitID; }
	}

	public int RewardCount
	{
		get { return rewardCount; }
	}

	/// <summary>
	/// Starts as an empty list, so it is not null on a fresh object.
	/// </summary>
	public List<UnitData> UnitList
	{
		get { return unitList; }
	}

	/// <summary>
	/// After QuestResultClearResponse parses, this is null when the reply held null or -1.
	/// </summary>
	public Nullable<int> NextAreaID
	{
		get { return nextAreaID; }
	}

	public Nullable<int> NextSchoolID
	{
		get { return nextSchoolID; }
	}

	public Nullable<int> NextQuestID
	{
		get { return nextQuestID; }
	}

	/// <summary>
	/// Returns false only when the APIResponse checks fail. It reads no quest keys.
	/// </summary>
	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		// スーパークラスで共通解析
		if (!base.DeserializeResponse(dic))
		{
			return false;
		}
		return true;
	}

	public override string OutputText()
	{
		var sb = new StringBuilder();
		// GetType gives the runtime type, so when a subclass calls this through base, the inner
		// header repeats the subclass name.
		sb.AppendLine(string.Format("{0}[", this.GetType().Name));
		// スーパークラスの内容追加
		sb.AppendLine(base.OutputText());
		sb.AppendLine("]");

		return sb.ToString();
	}

	/// <summary>
	/// DeserializeResponse is virtual, so on a subclass instance this minimal reply reaches the
	/// subclass parser.
	/// </summary>
	public override bool SetTestData()
	{
		base.SetTestData();

		Dictionary<string, object> testDic = new Dictionary<string, object>
		{
			{ "result", 0 },
			{ "error_cd", "" }
		};

		return DeserializeResponse(testDic);
	}
}
