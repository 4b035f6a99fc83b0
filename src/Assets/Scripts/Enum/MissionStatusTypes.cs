/// <summary>
/// ミッション達成状況 (サーバーの status)
/// 定義外の値は Unknown (NLEnumUtility.GetMissionConditionType)
/// </summary>
public enum MissionStatusTypes
{
	/// <summary>
	/// Values match the server status integers, so keep these numbers fixed.
	/// </summary>
	Unknown = -1,       // 不明
	NotAchieved = 0,    // 未達成
	Achieved = 1,       // 達成済
}
