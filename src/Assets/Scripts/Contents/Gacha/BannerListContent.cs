/*
 * Binds a list of gacha banner data to an InfiniteScroll that recycles a fixed set of node
 * objects. Active stores the data, scrolls to the top and calls Setup on the scroll.
 * OnPostSetupItems then wires the scroll's update and selection events to this class and sizes the
 * content to ItemScale times the item count. Whenever the scroll asks for a row, OnUpdateItem
 * shows or hides the recycled node and hands it the data whose Index matches that row. Taps reach
 * the caller through the delegate given to Active, and Deactive clears all of this state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// バナーリスト (ガチャ一覧).
/// </summary>
public class BannerListContent : InfiniteScrollSetup
{
	[SerializeField]
	private InfiniteScroll scroll = null;

	[SerializeField]
	private ScrollRect scrollRect = null;

	[SerializeField]
	private RectTransform scrollContentRectTransform = null;

	//--------------
	protected ContentTypes activeContentType = ContentTypes.None;
	/// <summary>
	/// Number of rows the list holds; Active sets it from the data count, and it drives both the
	/// content height and the row bounds check.
	/// </summary>
	protected int itemMaxCount = 0;
	protected List<BannerListNodeData> nodeDataList = new List<BannerListNodeData>();

	//--------------
	/// <summary>
	/// ノードタップデリゲート.
	/// </summary>
	protected OnItemSelected itemSelected = null;

	/// <summary>
	/// ノードタップ.
	/// </summary>
	public delegate void OnItemSelected(int itemNo, NodeController node);

	/// <summary>
	/// 有効化.
	/// </summary>
	public void Active(ContentTypes contentType, List<BannerListNodeData> dataList, OnItemSelected selectedDelegate = null)
	{
		this.nodeDataList = (dataList == null) ? new List<BannerListNodeData>() : dataList;
		this.itemMaxCount = this.nodeDataList.Count;
		this.activeContentType = contentType;
		this.itemSelected = selectedDelegate;

		this.gameObject.SetActive(true);
		// 1.0 is the top of a vertical ScrollRect, so each activation starts at the first banner.
		this.scrollRect.verticalNormalizedPosition = 1.0f;
		this.scroll.Setup();
	}

	/// <summary>
	/// 非有効化.
	/// </summary>
	public void Deactive()
	{
		this.itemSelected = null;
		this.itemMaxCount = 0;
		this.nodeDataList = new List<BannerListNodeData>();
		this.activeContentType = ContentTypes.None;
		this.scroll.ResetNode();
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// リストを更新.
	/// </summary>
	public override void OnScrollListUpdate()
	{
		// Content height grows linearly with the row count; for example, an ItemScale of 200 with
		// 5 banners gives 1000. The position is then reset to the top.
		this.scrollContentRectTransform.SetSizeDeltaY(this.scroll.ItemScale * this.itemMaxCount);
		this.scrollContentRectTransform.SetAnchoredPositionY(0);
	}

	/// <summary>
	/// リストを再設定.
	/// </summary>
	public override void OnPostSetupItems()
	{
		// イベントを設定.
		this.scroll.onUpdateItem += this.OnUpdateItem;
		this.scroll.onSelectedNode += this.OnSelectedNode;

		this.scrollContentRectTransform.SetSizeDeltaY(this.scroll.ItemScale * this.itemMaxCount);
	}

	/// <summary>
	/// ノードを更新 (InfiniteScrollから呼び出し).
	/// </summary>
	public override void OnUpdateItem(int itemCount, NodeController node)
	{
		// Rows outside the range 0 to itemMaxCount - 1 have no data, so their node is hidden
		// rather than filled.
		if (itemCount < 0 || itemCount >= this.itemMaxCount)
		{
			node.ObjectDeactivate();
		}
		else
		{
			node.ObjectActivate();
			var controller = node as BannerListNodeController;
			// Data is matched by its Index field, not by list position. If no entry has this
			// Index, Find gives null, which the node renders as an empty banner.
			controller.UpdateItem(itemCount, this.nodeDataList.Find((item) => item.Index == itemCount));
		}
	}

	/// <summary>
	/// ノード選択.
	/// </summary>
	protected void OnSelectedNode(int itemCount, NodeController node)
	{
		if (this.itemSelected != null)
		{
			this.itemSelected(itemCount, node);
		}
	}
}
