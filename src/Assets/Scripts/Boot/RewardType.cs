/// <summary>
/// 報酬種別 (マスターの reward_type)
/// </summary>
public enum RewardType
{
    Unit = 0,           // スラマー
    Gold = 1,           // お金
    Diamond = 2,        // ダイヤ
    FriendPoint = 3,    // フレンドポイント
}
