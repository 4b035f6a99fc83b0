/// <summary>
/// ミッション種別 (サーバーの mission_type)
/// 定義外の値は Unknown (NLEnumUtility.GetMissionType)
/// </summary>
public enum MissionTypes
{
	/// <summary>
	/// Values match the server mission_type integers, so renumbering breaks the mapping.
	/// </summary>
	Unknown = -1,   // 不明
	Type0 = 0,
	Type1 = 1,
	Type2 = 2,
	Type3 = 3,
}
