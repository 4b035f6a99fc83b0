/*
 * Binds a list of general list rows to an InfiniteScroll whose node objects are reused as the view
 * scrolls. Active stores the data and callback, scrolls to the top and calls Setup.
 * OnPostSetupItems then subscribes the row update and selection handlers and sizes the content.
 * OnUpdateItem fills each requested node from the entry whose Index equals the row, and
 * OnSelectedNode passes taps to the caller's delegate. Deactive clears the data and callback and
 * resets the scroll's nodes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 汎用リスト (エリア・校舎・ヘルプなど)
/// </summary>
public class ListContent : InfiniteScrollSetup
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
	/// Row count, set from the data list in Active; it bounds which rows get data and sets the
	/// content height.
	/// </summary>
	protected int itemMaxCount = 0;
	protected List<ListNodeData> nodeDataList = new List<ListNodeData>();

	//--------------
	/// <summary>ノードタップデリゲート.</summary>
	protected OnItemSelected itemSelected = null;

	/// <summary>ノードタップ.</summary>
	public delegate void OnItemSelected(int itemNo, NodeController node);

	/// <summary>
	/// 有効化
	/// </summary>
	public void Active( ContentTypes contentType, List<ListNodeData> dataList, OnItemSelected selectedDelegate = null )
	{
		nodeDataList = ( dataList == null ) ? new List<ListNodeData>() : dataList;
		itemMaxCount = nodeDataList.Count;
		activeContentType = contentType;
		itemSelected = selectedDelegate;

		gameObject.SetActive( true );
		// Scrolling to 1.0, the top, makes each activation start at the first row.
		scrollRect.verticalNormalizedPosition = 1.0f;
		scroll.Setup();
	}

	/// <summary>
	/// 非有効化
	/// </summary>
	public void Deactive()
	{
		itemSelected = null;
		itemMaxCount = 0;
		nodeDataList = new List<ListNodeData>();
		activeContentType = ContentTypes.None;
		scroll.ResetNode();
		gameObject.SetActive( false );
	}

	/// <summary>リストを更新.</summary>
	public override void OnScrollListUpdate()
	{
		// Height is ItemScale times the row count; for example, 10 rows at 120 give 1200, with the
		// position reset to the top.
		scrollContentRectTransform.SetSizeDeltaY( scroll.ItemScale * itemMaxCount );
		scrollContentRectTransform.SetAnchoredPositionY( 0 );
	}

	/// <summary>リストを再設定.</summary>
	public override void OnPostSetupItems()
	{
		// イベントを設定.
		scroll.onUpdateItem += OnUpdateItem;
		scroll.onSelectedNode += OnSelectedNode;

		scrollContentRectTransform.SetSizeDeltaY( scroll.ItemScale * itemMaxCount );
	}

	/// <summary>ノードを更新 (InfiniteScrollから呼び出し).</summary>
	public override void OnUpdateItem( int itemCount, NodeController node )
	{
		// Rows below 0 or at or beyond the count have no entry, so their node is hidden.
		if ( itemCount < 0 || itemCount >= itemMaxCount )
		{
			node.ObjectDeactivate();
		}
		else
		{
			node.ObjectActivate();
			ListNodeController controller = node as ListNodeController;
			// Lookup is by Index rather than list position. A row with no matching entry passes
			// null, which the node turns into an empty, untappable row.
			ListNodeData data = nodeDataList.Find( (item) => { return item.Index == itemCount; } );
			controller.UpdateItem( itemCount, data );
		}
	}

	/// <summary>ノード選択.</summary>
	protected void OnSelectedNode( int itemCount, NodeController node )
	{
		if ( itemSelected != null )
		{
			itemSelected( itemCount, node );
		}
	}
}
