/// <summary>
/// フレンド情報画面の種類 (どの一覧から開いたか)
/// </summary>
public enum FriendInfoTypes
{
	/// <summary>
	/// Members use default numbering from zero in this order, so reordering them changes their
	/// integer values.
	/// </summary>
	Delete,     // フレンド一覧から (削除)
	Permit,     // 承認待ち一覧から (承認)
	Request,    // 検索結果から (申請)
	Cancel,     // 申請中一覧から (取り消し)
}
