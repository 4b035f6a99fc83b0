using UnityEngine;

/// <summary>
/// InfiniteScrollのノード(1行分)の基底クラス
/// </summary>
public class NodeController : MonoBehaviour
{
	/// <summary>表示しているデータ番号</summary>
	private int rowIndex = -1;

	/// <summary>所属するスクロールビュー</summary>
	private NLScrollRect scrollRect = null;

	/// <summary>このノードを作ったInfiniteScroll</summary>
	internal InfiniteScroll ownerScroll = null;

	/// <summary>
	/// 更新
	/// </summary>
	public virtual void UpdateItem(int rowCount)
	{
		rowIndex = rowCount;
	}

	/// <summary>
	/// 終了化
	/// </summary>
	public virtual void Deactivate()
	{
	}

	/// <summary>
	/// 表示内容の初期化
	/// </summary>
	public virtual void Reset()
	{
		rowIndex = -1;
	}

	/// <summary>
	/// 所属するスクロールをセット
	/// </summary>
	public virtual void SetScrollRect(NLScrollRect scrollRect)
	{
		this.scrollRect = scrollRect;
	}

	/// <summary>
	/// ノードを表示
	/// </summary>
	public void ObjectActivate()
	{
		gameObject.SetActive(true);
	}

	/// <summary>
	/// ノードを非表示 (データ範囲外)
	/// </summary>
	public void ObjectDeactivate()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// ノードが選択されたことをスクロールへ通知
	/// </summary>
	protected void OnNodeSelected()
	{
		InfiniteScroll scroll = (ownerScroll != null) ? ownerScroll : GetComponentInParent<InfiniteScroll>();
		if (scroll != null)
		{
			scroll.SelectNode(this);
		}
	}
}
