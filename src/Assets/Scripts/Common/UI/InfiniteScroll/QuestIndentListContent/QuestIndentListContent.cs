/*
 * Drives a recycled scroll list of quest rows that can be pushed down by a gap at the top. Active
 * stores the rows and the selection callback, offsets this object's RectTransform by topSpace,
 * then starts the InfiniteScroll. The scroll's callbacks size the content and fill recycled nodes
 * by matching each row to an entry's Index. Deactive clears the shared state and undoes the offset
 * before hiding the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

public class QuestIndentListContent : InfiniteScrollSetup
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
	protected int itemMaxCount = 10;
	protected List<QuestIndentListNodeData> nodeDataList = new List<QuestIndentListNodeData>();
	
	//--------------
	/// <summary>ノードタップデリゲート.</summary>
	protected OnItemSelected itemSelected = null;

	/// <summary>RectTransformは都度、GetComponentすると負荷が大きいのでキャッシュ扱い.</summary>
	protected UnityEngine.RectTransform _rectTransform;

	/// <summary>ノードタップ.</summary>
	public delegate void OnItemSelected(int itemNo, NodeController node);

	/// <summary>
	/// Calls GetComponent on first use and returns the cached RectTransform after that.
	/// </summary>
	public UnityEngine.RectTransform _RectTransform
	{
		get
		{
			if ( _rectTransform == null )
			{
				_rectTransform = this.GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
	
	/// <summary>
	/// 有効化
	/// </summary>
	public void Active( ContentTypes contentType, List<QuestIndentListNodeData> dataList, OnItemSelected selectedDelegate, float topSpace = 0f )
	{
		// dataList is read without a null check, so callers must pass a list.
		itemMaxCount = dataList.Count;
		activeContentType = contentType;
		nodeDataList = dataList;
		itemSelected = selectedDelegate;

		// A topSpace of 100 gives a sizeDelta height of -100 and an anchored y of -50; with
		// vertically stretched anchors and a centred pivot, the area loses 100 of height, all of
		// it from the top.
		_RectTransform.SetSizeDeltaY( -topSpace );
		_RectTransform.SetAnchoredPositionY( topSpace/ -2f );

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
		nodeDataList = new List<QuestIndentListNodeData>();
		activeContentType = ContentTypes.None;

		// Both offsets go back to 0, so a later Active without topSpace starts from the unshifted
		// layout.
		_RectTransform.SetSizeDeltaY( 0f );
		_RectTransform.SetAnchoredPositionY( 0f );

		gameObject.SetActive( false );
	}
	
	/// <summary>リストを更新.</summary>
	public override void OnScrollListUpdate()
	{
		Vector2 size = scrollContentRectTransform.sizeDelta;
		// Height is ItemScale times row count; the content is then moved back to the top.
		size.y = scroll.ItemScale * itemMaxCount;
		scrollContentRectTransform.sizeDelta = size;
		
		scrollContentRectTransform.SetAnchoredPositionY( 0 );

		// Elastic only when the content is taller than its parent; otherwise clamped.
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
		// Out-of-range rows are deactivated. For a row in range, the entry whose Index equals the
		// row is found; if none is found, null is passed to the node.
		if(itemCount < 0 || itemCount >= itemMaxCount)
		{
			node.ObjectDeactivate();
		}
		else
		{
			node.ObjectActivate();
			QuestIndentListController controller = node as QuestIndentListController;
			if( nodeDataList.Count > 0 )
			{
				QuestIndentListNodeData data = nodeDataList.Find( (item) => { return item.Index == itemCount; } );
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
