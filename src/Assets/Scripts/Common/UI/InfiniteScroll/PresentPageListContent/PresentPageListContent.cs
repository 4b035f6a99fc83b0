/*
 * Drives a recycled scroll list of present rows. Active stores the rows, a content type and one
 * selection callback, then starts the InfiniteScroll, whose callbacks size the content and fill
 * each recycled node with the entry whose Index matches its row. Node taps are passed on only when
 * a callback was supplied. Deactive clears the shared state and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

public class PresentPageListContent : InfiniteScrollSetup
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
	protected int itemMaxCount = 0;
	protected ContentTypes activeContentType = ContentTypes.None;
	protected List<PresentPageListNodeData> nodeDataList = new List<PresentPageListNodeData>();
	
	//--------------
	/// <summary>ノードタップデリゲート.</summary>
	protected OnItemSelected itemSelected = null;

	/// <summary>ノードタップ.</summary>
	public delegate void OnItemSelected(int itemNo, NodeController node);

	/// <summary>
	/// 有効化
	/// </summary>
	public void Active( List<PresentPageListNodeData> dataList, ContentTypes contentType, OnItemSelected itemSelectedDelegate )
	{	
		// A null list becomes an empty one, so itemMaxCount is 0 and no row is shown.
		nodeDataList = ( dataList == null ) ? new List<PresentPageListNodeData>() : dataList;
		itemMaxCount = nodeDataList.Count;
		activeContentType = contentType;
		itemSelected = itemSelectedDelegate;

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

		nodeDataList = new List<PresentPageListNodeData>();
		activeContentType = ContentTypes.None;
		gameObject.SetActive( false );
	}
	
	/// <summary>リストを更新.</summary>
	public override void OnScrollListUpdate()
	{
		Vector2 size = scrollContentRectTransform.sizeDelta;
		// Height is ItemScale times row count, e.g. 100 with 25 presents gives 2500; after that
		// the content goes back to the top.
		size.y = scroll.ItemScale * itemMaxCount;
		scrollContentRectTransform.sizeDelta = size;

		scrollContentRectTransform.SetAnchoredPositionY( 0 );

		// Elastic only when that height is greater than the parent's; otherwise it is clamped, so
		// a short list stays in place.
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
		// Subscribes the row-filling and selection handlers, then sizes the content the same way
		// as OnScrollListUpdate but keeps its current position.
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
		// Rows outside 0 to itemMaxCount-1 are deactivated, e.g. row 5 of a five-item list.
		if(itemCount < 0 || itemCount >= itemMaxCount)
		{
			node.ObjectDeactivate();
		}
		else
		{
			node.ObjectActivate();
			PresentPageListNodeController controller = node as PresentPageListNodeController;
			if( nodeDataList.Count > 0 )
			{
				// The lookup matches each entry's Index field; a row with no matching entry passes
				// null, which blanks the node.
				PresentPageListNodeData data = nodeDataList.Find( (item) => { return item.Index == itemCount; } );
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
