/// <summary>
/// フレンド状態
/// </summary>
public enum FriendCondition
{
	/// <summary>
	/// -1 means not a friend. The other values follow implicitly from 0.
	/// </summary>
	Unknown = -1,   // 不明・フレンドではない
	Friend,         // フレンド
	Request,        // 申請中
	Confirm,        // 承認待ち
}
