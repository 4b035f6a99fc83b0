/// <summary>NodeDataクラス (ミッション一覧)</summary>
[System.Serializable]
public class MissionPageListNodeData
{
	/// <summary>データ番号</summary>
	public int Index;
	/// <summary>ミッションID</summary>
	public int Id;
	/// <summary>ミッションデータ.</summary>
	public MissionData Mission;

	/// <summary>
	/// Stores the row index the list matches rows by, the mission id kept on the node, and the
	/// mission to show.
	/// </summary>
	public MissionPageListNodeData(int index, int id, MissionData missionData)
	{
		Index = index;
		Id = id;
		Mission = missionData;
	}
}
