/*
 * Holds one quest row's values, all set by the constructor. The list content finds entries by
 * Index, so an entry shows on the row equal to its Index, whatever its position in the list.
 */
using UnityEngine;

#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

/// <summary>NodeDataクラス</summary>
[System.Serializable]
public class QuestIndentListNodeData
{
	/// <summary>データ番号</summary>
	public int Index;
	/// <summary>固有ID</summary>
	public int Id;
	/// <summary>スタミナ</summary>
	public int Stamina;
	/// <summary>タイトル文言</summary>
	public string TitleString;
	/// <summary>アチーヴメントタイプ</summary>
	public QuestAchievementTypes AchievementType;
	/// <summary>クリア状態.</summary>
	public bool IsClear;
	/// <summary>イベントクエストかどうか.</summary>
	public bool IsEventQuest;

	/// <summary>全部初期化されたデータを生成.</summary>
	public QuestIndentListNodeData( int index, int id, int stamina, string title, QuestAchievementTypes achievement, bool isClear, bool isEventQuest )
	{
		Index = index;
		Id = id;
		Stamina = stamina;
		TitleString = title;
		AchievementType = achievement;
		IsClear = isClear;
		IsEventQuest = isEventQuest;
	}
}
