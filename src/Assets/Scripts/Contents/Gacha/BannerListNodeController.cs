/*
 * One recycled row of the banner list. It receives its banner data through UpdateItem and forwards
 * a tap on the banner to the node selection of its base class.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// バナーリストのノード (ガチャ一覧).
/// </summary>
public class BannerListNodeController : NodeController
{
	/// <summary>
	/// バナー画像.
	/// </summary>
	public Image BannerImage;

	/// <summary>
	/// バッジ.
	/// </summary>
	public GameObject BadgeObject;

	/// <summary>
	/// バッジの数 (所持ポイントで引ける回数).
	/// </summary>
	public Text BadgeText;

	/// <summary>
	/// ガチャID.
	/// </summary>
	public int? Id;

	public override void UpdateItem(int rowCount)
	{
		base.UpdateItem(rowCount);
	}

	public override void Deactivate()
	{
		base.Deactivate();
	}

	public override void Reset()
	{
		base.Reset();
		this.Id = null;
		// Clearing the id and sprite keeps a node reused for another row from showing anything
		// from its previous row.
		this.BannerImage.sprite = null;
	}

	/// <summary>
	/// バナーがタップされた時の処理.
	/// </summary>
	public void CellTapped()
	{
		this.OnNodeSelected();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public void UpdateItem(int rowCount, BannerListNodeData data)
	{
		base.UpdateItem(rowCount);

		// Null data clears every field so the recycled node shows no stale banner, id or badge.
		if (data == null)
		{
			this.Id = null;
			this.BannerImage.sprite = null;
			this.BadgeObject.SetActive(false);
			this.BadgeText.text = string.Empty;
		}
		else
		{
			this.Id = data.Id;
			this.BannerImage.sprite = data.BannerSprite;
			// The badge appears only for a positive count; zero or below hides it and empties its
			// text.
			this.BadgeObject.SetActive(data.Badge > 0);
			this.BadgeText.text = (data.Badge > 0) ? data.Badge.ToString() : string.Empty;
		}
	}
}
