/*
 * One reused row of the general list. UpdateItem copies a ListNodeData entry into its texts, icon
 * and marks, and remembers whether the row may be tapped. CellTapped forwards a tap to the base
 * node selection only when the row is tappable.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 汎用リストのノード (エリア・校舎・ヘルプなど)
/// </summary>
public class ListNodeController : NodeController
{
	/// <summary>タイトル.</summary>
	public Text TitleText;
	/// <summary>サブタイトル.</summary>
	public Text SubTitleText;
	/// <summary>アイコン.</summary>
	public Image IconImage;
	/// <summary>バッジ.</summary>
	public GameObject BadgeObject;
	/// <summary>バッジの数.</summary>
	public Text BadgeText;
	/// <summary>新着マーク.</summary>
	public GameObject NewObject;
	/// <summary>ロックマーク.</summary>
	public GameObject LockObject;
	/// <summary>クリアマーク.</summary>
	public GameObject ClearObject;
	/// <summary>ListNodeDataとの紐付け.</summary>
	public int? Id;

	/// <summary>選択できないか (ロック中・選択不可).</summary>
	protected bool tapDisabled = false;

	/// <summary>
	/// 更新
	/// </summary>
	public override void UpdateItem( int rowCount )
	{
		base.UpdateItem( rowCount );
	}

	/// <summary>
	/// 終了化
	/// </summary>
	public override void Deactivate()
	{
		base.Deactivate();
	}

	/// <summary>
	/// ノードをタップしたら通知.
	/// </summary>
	public void CellTapped()
	{
		// Locked or disabled rows, and rows without data, report no tap.
		if ( tapDisabled )
		{
			return;
		}
		OnNodeSelected();
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void UpdateItem( int rowCount, ListNodeData data )
	{
		base.UpdateItem( rowCount );

		// Null data empties every field and turns taps off, so a reused node shows nothing from
		// its last row.
		if ( data == null )
		{
			Id = null;
			tapDisabled = true;
			TitleText.text = string.Empty;
			SubTitleText.text = string.Empty;
			IconImage.sprite = null;
			IconImage.enabled = false;
			BadgeObject.SetActive( false );
			BadgeText.text = string.Empty;
			NewObject.SetActive( false );
			LockObject.SetActive( false );
			ClearObject.SetActive( false );
		}
		else
		{
			Id = data.Id;
			// A row is untappable if it is either locked or disabled.
			tapDisabled = data.IsLock || data.IsDisable;
			TitleText.text = data.Title;
			// A missing subtitle shows as empty text.
			SubTitleText.text = data.SubTitle ?? string.Empty;
			IconImage.sprite = data.IconSprite;
			// The icon is hidden when no sprite is set, instead of drawing an empty image.
			IconImage.enabled = data.IconSprite != null;
			BadgeObject.SetActive( data.Badge > 0 );
			BadgeText.text = ( data.Badge > 0 ) ? data.Badge.ToString() : string.Empty;
			NewObject.SetActive( data.IsNew );
			LockObject.SetActive( data.IsLock );
			ClearObject.SetActive( data.IsClear );
		}
	}
}
