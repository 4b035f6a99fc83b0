/*
 * Turns the quest list reply, a dictionary tree of areas holding schools holding quests, into
 * AreaData objects and can print them back as text. DeserializeResponse first lets APIResponse
 * parse the common result fields, then rebuilds AreaList from the "quest_list" entry, passing each
 * element and its position to AreaData. OutputText walks the same three levels for a debug dump,
 * and SetTestData feeds a fixed two-area tree through DeserializeResponse and returns its result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// クエストリストAPIレスポンス
/// </summary>
public class QuestListResponse : APIResponse
{
	// クエストリスト
	protected List<AreaData> areaList = new List<AreaData>();

	public QuestListResponse() : base() { }

	/// <summary>
	/// Returns the live list, not a copy. Each parse that gets past the NG check swaps in a new
	/// list, so a reference taken earlier keeps the old areas.
	/// </summary>
	public List<AreaData> AreaList
	{
		get { return areaList; }
	}

	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		// スーパークラスで共通解析
		if (!base.DeserializeResponse(dic))
		{
			return false;
		}

		// An NG reply counts as a successful parse but skips the quest data. AreaList stays as it
		// was before this call, which is empty on a fresh object.
		if (ResultCode == APIResultCode.NG)
		{
			return true;
		}

		bool isSuccess = true;

		areaList = new List<AreaData>();
		// A missing "quest_list" key fails the parse. A key whose value is not a list leaves
		// AreaList empty and still returns true.
		if (dic.ContainsKey("quest_list"))
		{
			IList list = dic["quest_list"] as IList;
			if (list != null)
			{
				// index counts parsed areas. Because the loop stops at the first failure, it
				// always equals the element's position in quest_list, e.g. 0 and 1 for the two
				// test areas.
				int index = 0;
				foreach (var obj in list)
				{
					AreaData data = new AreaData();
					if (data.DeserializeResponse(obj as Dictionary<string, object>, index))
					{
						areaList.Add(data);
						index += 1;
					}
					else
					{
						// Areas parsed before the failing one stay in AreaList while the method
						// returns false.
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
		return isSuccess;
	}

	/// <summary>
	/// The nested area, school and quest dump is written only for OK replies; otherwise just the
	/// header and the base text appear inside the brackets.
	/// </summary>
	public override string OutputText()
	{
		var sb = new StringBuilder();
		sb.AppendLine(string.Format("{0}[", this.GetType().Name));
		// スーパークラスの内容追加
		sb.AppendLine(base.OutputText());
		if (ResultCode == APIResultCode.OK)
		{
			sb.AppendLine(string.Format("{0}:[", "quest_list"));
			foreach (var area in AreaList)
			{
				sb.Append("{");
				sb.Append(string.Format("{0}:{1},", "area_id", area.AreaID));
				sb.Append(string.Format("{0}:{1},", "release_flag", area.IsRelease.ToString()));

				sb.AppendLine(string.Format("{0}:[", "school"));
				foreach (var school in area.SchoolList)
				{
					sb.Append("{");
					sb.Append(string.Format("{0}:{1},", "school_id", school.SchoolID));
					sb.Append(string.Format("{0}:{1},", "release_flag", school.IsRelease.ToString()));
					sb.AppendLine(string.Format("{0}:[", "quest"));
					foreach (var quest in school.QuestList)
					{
						sb.Append("{");
						sb.Append(string.Format("{0}:{1},", "quest_id", quest.QuestID));
						sb.Append(string.Format("{0}:{1},", "need_stamina", quest.NeedStamina));
						// Enum.GetName returns null for a value that matches no member, and
						// string.Format prints a null argument as nothing.
						sb.Append(string.Format("{0}:{1},", "achievement", Enum.GetName(typeof(QuestAchievementTypes), quest.Achievement)));
						sb.Append(string.Format("{0}:{1},", "is_clear", quest.IsClear.ToString()));
						sb.Append(string.Format("{0}:{1}", "release_flag", quest.IsRelease.ToString()));
						sb.AppendLine("}");
					}
					sb.Append("]}");
				}
				sb.AppendLine("]}");
			}
			sb.Append("]");
		}
		sb.AppendLine("]");

		return sb.ToString();
	}

	/// <summary>
	/// The result of base.SetTestData is ignored. The second area and its schools use release_flag
	/// 0, and quests use achievement 0 and -1, so the sample covers both values of each.
	/// </summary>
	public override bool SetTestData()
	{
		base.SetTestData();

		Dictionary<string, object> testDic = new Dictionary<string, object>
		{
			{ "result", 0 },
			{ "error_cd", "" },
			{ "quest_list", new List<object>
				{
					new Dictionary<string, object>
					{
						{ "area_id", 1 },
						{ "release_flag", 1 },
						{ "school", new List<object>
							{
								new Dictionary<string, object>
								{
									{ "school_id", 1 },
									{ "release_flag", 1 },
									{ "quest", new List<object>
										{
											new Dictionary<string, object>
											{
												{ "quest_id", 1 },
												{ "need_stamina", 8 },
												{ "achievement", 0 },
												{ "is_clear", 1 },
												{ "release_flag", 1 }
											},
											new Dictionary<string, object>
											{
												{ "quest_id", 2 },
												{ "need_stamina", 9 },
												{ "achievement", 0 },
												{ "is_clear", 1 },
												{ "release_flag", 1 }
											},
											new Dictionary<string, object>
											{
												{ "quest_id", 3 },
												{ "need_stamina", 10 },
												{ "achievement", -1 },
												{ "is_clear", 0 },
												{ "release_flag", 1 }
											},
										}
									}
								}
							}
						}
					},
					new Dictionary<string, object>
					{
						{ "area_id", 2 },
						{ "release_flag", 0 },
						{ "school", new List<object>
							{
								new Dictionary<string, object>
								{
									{ "school_id", 2 },
									{ "release_flag", 0 },
									{ "quest", new List<object>
										{
											new Dictionary<string, object>
											{
												{ "quest_id", 3 },
												{ "need_stamina", 10 },
												{ "achievement", -1 },
												{ "is_clear", 0 },
												{ "release_flag", 0 }
											},
											new Dictionary<string, object>
											{
												{ "quest_id", 4 },
												{ "need_stamina", 10 },
												{ "achievement", -1 },
												{ "is_clear", 0 },
												{ "release_flag", 0 }
											}
										}
									}
								},
								new Dictionary<string, object>
								{
									{ "school_id", 3 },
									{ "release_flag", 0 },
									{ "quest", new List<object>
										{
											new Dictionary<string, object>
											{
												{ "quest_id", 5 },
												{ "need_stamina", 12 },
												{ "achievement", -1 },
												{ "is_clear", 0 },
												{ "release_flag", 0 }
											},
											new Dictionary<string, object>
											{
												{ "quest_id", 6 },
												{ "need_stamina", 12 },
												{ "achievement", -1 },
												{ "is_clear", 0 },
												{ "release_flag", 0 }
											}
										}
									}
								}
							}
						}
					}
				}
			}
		};

		return DeserializeResponse(testDic);
	}
}
