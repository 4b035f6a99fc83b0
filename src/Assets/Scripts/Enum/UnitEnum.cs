/// <summary>
/// ユニットセレクトでのデッキ攻撃位置
/// </summary>
public enum Position
{
	Middle,			// 横並びのときの中央
	Bottom,			// 左端もしくは上
	Bottom02,		// 3体目
}

/// <summary>
/// プレゼント種類
/// </summary>
public enum PresentTypes
{
	/// <summary>
	/// Unknown is -1, so Unit starts at 0 and later members count up from there.
	/// </summary>
	Unknown = -1,			// 不明
	Unit,					// Slammer
	Money,					// お金
	Diamond,				// ダイヤ
	FriendPoint,			// フレンドポイント
}
