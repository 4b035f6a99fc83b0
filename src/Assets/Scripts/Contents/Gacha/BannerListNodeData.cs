/*
 * Holds what one banner row shows: the row index the list matches rows by, the gacha id, the badge
 * count and the banner sprite.
 */
using UnityEngine;

/// <summary>
/// バナーリストノードのデータ (ガチャ一覧).
/// </summary>
[System.Serializable]
public class BannerListNodeData
{
	/// <summary>データ番号.</summary>
	public int Index;
	/// <summary>ガチャID.</summary>
	public int Id;
	/// <summary>バッジに出す数 (所持ポイントで引ける回数).</summary>
	public int Badge;
	/// <summary>バナー画像.</summary>
	public Sprite BannerSprite;

	public BannerListNodeData(int index, int id, int badge, Sprite bannerSprite)
	{
		Index = index;
		Id = id;
		Badge = badge;
		BannerSprite = bannerSprite;
	}
}
