/*
 * Binds a list of mission rows to an InfiniteScroll that reuses its node objects. Active stores
 * the data and the tap callback, scrolls to the top and calls Setup. OnPostSetupItems then
 * subscribes the update and selection handlers and sets the content height. OnUpdateItem gives
 * each requested node the entry whose Index matches its row, or hides it when the row is out of
 * range. Deactive drops the data and callback and resets the scroll's nodes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// ミッション一覧リスト
/// </summary>
public class MissionPageListContent : InfiniteScrollSetup
{
	[SerializeField]
	private InfiniteScroll scroll = null;

	[SerializeField]
	private ScrollRect scrollRect = null;

	[SerializeField]
	private RectTransform scrollContentRectTransform = null;

	//--------------
	protected int itemMaxCount = 0;
	/// <summary>
	/// Kept from Active and reset to None by Deactive.
	/// </summary>
	protected ContentTypes activeContentType = ContentTypes.None;
	protected List<MissionPageListNodeData> nodeDataList = new List<MissionPageListNodeData>();

	//--------------
	/// <summary>ノードタップデリゲート.</summary>
	protected OnItemSelected itemSelected = null;

	/// <summary>ノードタップ.</summary>
	public delegate void OnItemSelected(int itemNo, NodeController node);

	/// <summary>
	/// 有効化
	/// </summary>
	public void Active( List<MissionPageListNodeData> dataList, ContentTypes contentType, OnItemSelected itemSelectedDelegate )
	{
		nodeDataList = ( dataList == null ) ? new List<MissionPageListNodeData>() : dataList;
		itemMaxCount = nodeDataList.Count;
		activeContentType = contentType;
		itemSelected = itemSelectedDelegate;

		gameObject.SetActive( true );
		// Setting 1.0 puts the vertical scroll at the top, so the first mission is shown first.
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

		nodeDataList = new List<MissionPageListNodeData>();
		activeContentType = ContentTypes.None;
		scroll.ResetNode();
		gameObject.SetActive( false );
	}

	/// <summary>リストを更新.</summary>
	public override void OnScrollListUpdate()
	{
		// Height is ItemScale times the mission count; for example, 4 missions at 150 give 600.
		// The position is then set back to the top.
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
		// Only rows from 0 to itemMaxCount - 1 carry a mission; any other row hides its node.
		if ( itemCount < 0 || itemCount >= itemMaxCount )
		{
			node.ObjectDeactivate();
		}
		else
		{
			node.ObjectActivate();
			MissionPageListNodeController controller = node as MissionPageListNodeController;
			// Matched by Index, not list position; if no entry has that Index, null data goes to
			// the node, which clears itself.
			MissionPageListNodeData data = nodeDataList.Find( (item) => { return item.Index == itemCount; } );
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
