/*
 * Drives a recycled scroll list of purchase rows. Active records the rows, the content type and an
 * optional selection callback, then starts the InfiniteScroll, whose callbacks size the content
 * and fill each recycled node with the entry whose Index matches its row. Deactive clears the
 * shared state, resets the scroll's nodes and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

public class PurchaseListContent : InfiniteScrollSetup
{
	[SerializeField]
	private InfiniteScroll scroll = null;
	
	[SerializeField]
	private ScrollRect scrollRect = null;
	
	[SerializeField]
	private RectTransform parentRectTransform = null;
	
	[SerializeField]
	private RectTransform scrollContentRectTransform = null;

	//--------------
	protected ContentTypes activeContentType = ContentTypes.None;
	/// <summary>
	/// Holds 10 until Active replaces it with the list size.
	/// </summary>
	protected int itemMaxCount = 10;
	protected List<PurchaseListNodeData> nodeDataList = new List<PurchaseListNodeData>();
	
	//--------------
	/// <summary>ノードタップデリゲート.</summary>
	protected OnItemSelected itemSelected = null;
	
	/// <summary>ノードタップ.</summary>
	public delegate void OnItemSelected(int itemNo, NodeController node);
	
	/// <summary>
	/// 有効化
	/// </summary>
	public void Active( ContentTypes contentType, List<PurchaseListNodeData> dataList, OnItemSelected selectedDelegate = null )
	{
		// dataList is used without a null check, so callers must pass a list; its Count limits
		// which rows are shown.
		itemMaxCount = dataList.Count;
		activeContentType = contentType;
		nodeDataList = dataList;
		itemSelected = selectedDelegate;

		gameObject.SetActive( true );
		scrollRect.verticalScrollbar.value = 0.0f;
		scroll.Setup();
	}
	
	/// <summary>
	/// 非有効化
	/// </summary>
	public void Deactive()
	{
		itemSelected = null;
		itemMaxCount = 0;
		nodeDataList = new List<PurchaseListNodeData>();
		activeContentType = ContentTypes.None;
		// The scroll's nodes are reset while the object is still active, before it is hidden.
		scroll.ResetNode();
		gameObject.SetActive( false );
	}
	
	/// <summary>リストを更新.</summary>
	public override void OnScrollListUpdate()
	{
		Vector2 size = scrollContentRectTransform.sizeDelta;
		// Height is ItemScale times row count, e.g. 150 with 4 items gives 600, and the content
		// returns to the top.
		size.y = scroll.ItemScale * itemMaxCount;
		scrollContentRectTransform.sizeDelta = size;
		
		scrollContentRectTransform.SetAnchoredPositionY( 0 );
		
		// Elastic scrolling only when the content is taller than its parent; otherwise clamped.
		if ( parentRectTransform.rect.height < scrollContentRectTransform.rect.height )
		{
			scrollRect.movementType = ScrollRect.MovementType.Elastic;
		}
		else
		{
			scrollRect.movementType = ScrollRect.MovementType.Clamped;
		}
	}
	
	/// <summary>リストを再設定.</summary>
	public override void OnPostSetupItems()
	{
		// イベントを設定.
		scroll.onUpdateItem += OnUpdateItem;
		scroll.onSelectedNode += OnSelectedNode;
		
		Vector2 size = scrollContentRectTransform.sizeDelta;
		size.y = scroll.ItemScale * itemMaxCount;
		scrollContentRectTransform.sizeDelta = size;
		
		if ( parentRectTransform.rect.height < scrollContentRectTransform.rect.height )
		{
			scrollRect.movementType = ScrollRect.MovementType.Elastic;
		}
		else
		{
			scrollRect.movementType = ScrollRect.MovementType.Clamped;
		}
	}
	
	/// <summary>ノードを更新 (InfiniteScrollから呼び出し).</summary>
	public override void OnUpdateItem( int itemCount, NodeController node )
	{
		// Rows outside the list are deactivated. For a row in range, the entry with a matching
		// Index is looked up; if none matches, null is passed and the node blanks.
		if(itemCount < 0 || itemCount >= itemMaxCount)
		{
			node.ObjectDeactivate();
		}
		else
		{
			node.ObjectActivate();
			PurchaseListNodeController controller = node as PurchaseListNodeController;
			if( nodeDataList.Count > 0 )
			{
				PurchaseListNodeData data = nodeDataList.Find( (item) => { return item.Index == itemCount; } );
				controller.UpdateItem( itemCount, data );
			}
			else
			{
				controller.UpdateItem( itemCount );
			}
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
