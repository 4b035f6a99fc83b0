/*
 * Holds the values one general list row shows: its Index for the list's lookup, an id kept on the
 * node, title and subtitle, icon, badge count, and the new, lock, disable and clear flags that the
 * node uses for its marks and tap rule.
 */
using UnityEngine;

/// <summary>NodeDataクラス (エリア・校舎・ヘルプなどの汎用リスト)</summary>
[System.Serializable]
public class ListNodeData
{
	/// <summary>データ番号</summary>
	public int Index;
	/// <summary>固有ID</summary>
	public int Id;
	/// <summary>タイトル文言</summary>
	public string Title;
	/// <summary>アイコン画像 (なければnull)</summary>
	public Sprite IconSprite;
	/// <summary>新着かどうか</summary>
	public bool IsNew;
	/// <summary>サブタイトル文言 (なければnull)</summary>
	public string SubTitle;
	/// <summary>ロック中かどうか</summary>
	public bool IsLock;
	/// <summary>選択不可かどうか</summary>
	public bool IsDisable;
	/// <summary>バッジに出す数</summary>
	public int Badge;
	/// <summary>クリア状態</summary>
	public bool IsClear;

	/// <summary>全部初期化されたデータを生成.</summary>
	public ListNodeData(int index, int id, string title, Sprite iconSprite, bool isNew, string subTitle, bool isLock, bool isDisable, int badge, bool isClear, ContentTypes contentType)
	{
		// Each value is copied into the field of the same name.
		Index = index;
		Id = id;
		Title = title;
		IconSprite = iconSprite;
		IsNew = isNew;
		SubTitle = subTitle;
		IsLock = isLock;
		IsDisable = isDisable;
		Badge = badge;
		IsClear = isClear;
	}
}
