/*
 * Parses the reply sent after a quest is cleared into the reward, level, unit and next-quest
 * fields declared by QuestResultResponse, and can dump or fake that data. DeserializeResponse runs
 * the shared checks through the base chain, then reads keys in a fixed order and returns false at
 * the first required field that fails. Which reward keys are read depends on the reward type. The
 * next-area, school and quest IDs are normalised so that -1 becomes null. SetTestData builds a
 * sample reply with unit entries from GetUnitJson and parses it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// クエスト結果クリアAPIレスポンス
/// </summary>
public class QuestResultClearResponse : QuestResultResponse
{
	public QuestResultClearResponse() : base() { }

	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		// スーパークラスで共通解析
		bool isSuccess = base.DeserializeResponse(dic);
		if (!isSuccess)
		{
			return isSuccess;
		}

		// NG replies succeed without touching the result fields, which keep their earlier values.
		if (ResultCode == APIResultCode.NG)
		{
			return true;
		}

		//クエストID
		if (!JsonConverter.TryParseInt(dic, "quest_id", out questID))
		{
			return false;
		}

		//遊びモード
		if (!JsonConverter.TryParseInt(dic, "mode", out questMode))
		{
			return false;
		}

		//獲得経験値
		if (!JsonConverter.TryParseInt(dic, "exp", out exp))
		{
			return false;
		}

		//獲得ゴールド
		if (!JsonConverter.TryParseInt(dic, "money", out money))
		{
			return false;
		}

		//クエスト達成状況
		Nullable<int> questAchievementId;
		if (!JsonConverter.TryParseNullableInt(dic, "achievement", out questAchievementId))
		{
			return false;
		}
		// A null achievement maps to QuestAchievementTypes.None. Any number is mapped by
		// NLEnumUtility, e.g. the test value 0.
		achievement = questAchievementId != null ? NLEnumUtility.GetQuestAchievementType((int)questAchievementId) : QuestAchievementTypes.None;

		//レベルアップ前
		if (!JsonConverter.TryParseInt(dic, "level_before", out beforeLevel))
		{
			return false;
		}

		//レベルアップ後
		if (!JsonConverter.TryParseInt(dic, "level_after", out afterLevel))
		{
			return false;
		}

		//加算されるスタミナ
		if (!JsonConverter.TryParseInt(dic, "stamina_add", out staminaAdd))
		{
			return false;
		}

		//加算されるフレンド枠
		if (!JsonConverter.TryParseInt(dic, "friend_frame_add", out friendFrameAdd))
		{
			return false;
		}

		//報酬タイプ
		int rewardTypeId;
		// reward_type is optional. A missing or unparsable value becomes PresentTypes.Unknown
		// instead of failing, and that type decides which of the next two keys is required.
		if (JsonConverter.TryParseInt(dic, "reward_type", out rewardTypeId))
		{
			rewardType = NLEnumUtility.GetPresentTypes(rewardTypeId);
		}
		else
		{
			rewardType = PresentTypes.Unknown;
		}

		//報酬対象ユニットID
		rewardUnitID = null;
		// For unit rewards reward_unit_id is required. For every other type RewardUnitID stays
		// null even if the key is present.
		if (rewardType == PresentTypes.Unit)
		{
			if (!JsonConverter.TryParseNullableInt(dic, "reward_unit_id", out rewardUnitID))
			{
				return false;
			}
		}

		//報酬個数
		rewardCount = 0;
		// reward_count is required for every type except Unit and Unknown, which keep a count of
		// 0.
		if (rewardType != PresentTypes.Unknown && rewardType != PresentTypes.Unit)
		{
			if (!JsonConverter.TryParseInt(dic, "reward_count", out rewardCount))
			{
				return false;
			}
		}

		// ユニット情報をパースする
		unitList = new List<UnitData>();
		// Unlike the scalar keys, a missing "units" key or a failing unit only sets isSuccess to
		// false. The next_* fields are still parsed, and false is returned at the end. A value
		// that is not a list leaves UnitList empty without failing.
		if (dic.ContainsKey("units"))
		{
			IList unitsList = dic["units"] as IList;
			if (unitsList != null)
			{
				foreach (var obj in unitsList)
				{
					UnitData data = new UnitData();
					if (data.DeserializeResponse(obj as Dictionary<string, object>))
					{
						unitList.Add(data);
					}
					else
					{
						isSuccess = false;
						break;
					}
				}
			}
		}
		else
		{
			isSuccess = false;
		}

		//次のエリアID
		if (!JsonConverter.TryParseNullableInt(dic, "next_area_id", out nextAreaID))
		{
			return false;
		}

		//次の学校ID
		if (!JsonConverter.TryParseNullableInt(dic, "next_school_id", out nextSchoolID))
		{
			return false;
		}

		//次のクエストID
		if (!JsonConverter.TryParseNullableInt(dic, "next_quest_id", out nextQuestID))
		{
			return false;
		}

		//取得できない場合は-1が設定されているので、チェック
		this.nextAreaID = this.nextAreaID == -1 ? null : this.nextAreaID;
		this.nextSchoolID = this.nextSchoolID == -1 ? null : this.nextSchoolID;
		this.nextQuestID = this.nextQuestID == -1 ? null : this.nextQuestID;

		return isSuccess;
	}

	public override string OutputText()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.AppendLine(string.Format("{0}[", this.GetType().Name));
		sb.AppendLine(base.OutputText());
		if (ResultCode == APIResultCode.OK)
		{
			sb.AppendLine(string.Format("{0}:{1}", "quest_id", QuestID));
			sb.AppendLine(string.Format("{0}:{1}", "mode", QuestMode));
			sb.AppendLine(string.Format("{0}:{1}", "exp", Exp));
			sb.AppendLine(string.Format("{0}:{1}", "money", Money));
			sb.AppendLine(string.Format("{0}:{1}", "achievement", Enum.GetName(typeof(QuestAchievementTypes), Achievement)));
			sb.AppendLine(string.Format("{0}:{1}", "level_before", BeforeLevel));
			sb.AppendLine(string.Format("{0}:{1}", "level_after", AfterLevel));
			sb.AppendLine(string.Format("{0}:{1}", "stamina_add", StaminaAdd));
			sb.AppendLine(string.Format("{0}:{1}", "friend_frame_add", FriendFrameAdd));
			sb.AppendLine(string.Format("{0}:{1}", "reward_type", Enum.GetName(typeof(PresentTypes), RewardType)));
			// Nullable ToString does not throw when no unit ID is held.
			sb.AppendLine(string.Format("{0}:{1}", "reward_unit_id", RewardUnitID.ToString()));
			sb.AppendLine(string.Format("{0}:{1}", "reward_count", RewardCount));

			sb.AppendLine(string.Format("{0}:[", "units"));
			foreach (var unit in UnitList)
			{
				sb.Append("{");
				sb.Append(string.Format("{0}:{1},", "mst_unit_id", unit.UnitID));
				sb.Append(string.Format("{0}:{1},", "unit_id", unit.UnitUniqueID));
				sb.Append(string.Format("{0}:{1},", "type_id", unit.UnitType));
				sb.Append(string.Format("{0}:{1},", "level", unit.Level));
				sb.Append(string.Format("{0}:{1},", "hp", unit.Hp));
				sb.Append(string.Format("{0}:{1},", "atk", unit.Attack));
				sb.Append(string.Format("{0}:{1},", "heal", unit.Heal));
				sb.Append(string.Format("{0}:{1},", "hp_add", unit.HpAdd));
				sb.Append(string.Format("{0}:{1},", "atk_add", unit.AttackAdd));
				sb.Append(string.Format("{0}:{1},", "heal_add", unit.HealAdd));
				sb.Append(string.Format("{0}:{1},", "exp", unit.Exp));
				sb.Append(string.Format("{0}:{1},", "locked", unit.Locked.ToString()));
				sb.Append(string.Format("{0}:{1}", "ambition", unit.Ambition));
				sb.AppendLine("}");
			}
			sb.AppendLine("]");
			sb.AppendLine(string.Format("{0}:{1}", "next_area_id", NextAreaID));
			sb.AppendLine(string.Format("{0}:{1}", "next_school_id", NextSchoolID));
			sb.AppendLine(string.Format("{0}:{1}", "next_quest_id", NextQuestID));
		}
		sb.AppendLine("]");

		return sb.ToString();
	}

	/// <summary>
	/// base.SetTestData runs QuestResultResponse's version. Its virtual DeserializeResponse call
	/// reaches this override with only result and error_cd, and that outcome is discarded. The full
	/// sample below is then parsed, and its result is returned.
	/// </summary>
	public override bool SetTestData()
	{
		base.SetTestData();

		// The two sample units get consecutive unique IDs starting from the value of DataManager's
		// test helper.
		long userUnitID = DataManager.Instance.Test_GetUnitUniqueId();

		Dictionary<string, object> testDic = new Dictionary<string, object>
		{
			{ "result", 0 },
			{ "error_cd", "" },
			{ "quest_id", 1 },
			{ "mode", 0 },
			{ "exp", 100 },
			{ "money", 5000 },
			{ "achievement", 0 },
			{ "level_before", 1 },
			{ "level_after", 2 },
			{ "stamina_add", 1 },
			{ "friend_frame_add", 0 },
			{ "reward_type", 1 },
			{ "reward_unit_id", 0 },
			{ "reward_count", 1000 },
			{ "units", new List<object>
				{
					GetUnitJson(1, userUnitID),
					GetUnitJson(2, userUnitID + 1)
				}
			},
			{ "next_area_id", "" },
			{ "next_school_id", "" },
			{ "next_quest_id", 2 }
		};

		return DeserializeResponse(testDic);
	}

	/// <summary>
	/// Builds one unit entry from the master data for unitId: level 1 at its minimum hp, atk and
	/// heal, with zero additions and exp. locked is stored as the integer 0 via
	/// Convert.ToInt32(false).
	/// </summary>
	protected Dictionary<string, object> GetUnitJson(int unitId, long uniqueId)
	{
		UnitCharacterData charaData = DataManager.Instance.GetUnitCharacterDataOfId(unitId);
		Dictionary<string, object> characterJson = new Dictionary<string, object>
		{
			{ "mst_unit_id", unitId },
			{ "unit_id", uniqueId },
			{ "type_id", charaData.UnitParam.type_id },
			{ "level", 1 },
			{ "hp", charaData.UnitParam.hp_min },
			{ "atk", charaData.UnitParam.atk_min },
			{ "heal", charaData.UnitParam.heal_min },
			{ "hp_add", 0 },
			{ "atk_add", 0 },
			{ "heal_add", 0 },
			{ "exp", 0 },
			{ "locked", Convert.ToInt32(false) },
			{ "ambition", 0 }
		};

		return characterJson;
	}
}
