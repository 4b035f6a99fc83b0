/*
 * Drives a recycled scroll list of player rows. Active stores the row data, three callbacks and a
 * content type, then starts the InfiniteScroll, whose callbacks size the scroll content and fill
 * each recycled node by its row number. itemMaxCount, nodeDataList and activeContentType are
 * shared by every callback, so Active has to run before rows are requested; Deactive clears them
 * and hides the object. Node taps, icon taps and icon long presses are passed on to the matching
 * delegate, but only when one was supplied.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

public class PlayerListContent : InfiniteScrollSetup
{
	[SerializeField]
	private InfiniteScroll scroll = null;
	
	[SerializeField]
	private ScrollRect scrollRect = null;
	
	[SerializeField]
	private RectTransform parentRectTransform = null;
	
	[SerializeField]
	private RectTransform scrollContentRectTransform = null;

	[SerializeField]
	private GameObject countPanel = null;
	
	[SerializeField]
	private Text countText = null;
	
	//--------------
	protected int itemMaxCount = 0;
	protected ContentTypes activeContentType = ContentTypes.None;
	protected List<PlayerListNodeData> nodeDataList = new List<PlayerListNodeData>();
	
	//--------------
	/// <summary>ノードタップデリゲート.</summary>
	protected OnItemSelected itemSelected = null;
	
	/// <summary>ノード内アイコンタップデリゲート.</summary>
	protected OnIconSelected iconSelected = null;
	
	/// <summary>ノード内アイコン長押しデリゲート.</summary>
	protected OnIconLongPressed iconLongPressed = null;

	/// <summary>ノードタップ.</summary>
	public delegate void OnItemSelected(int itemNo, NodeController node);
	
	/// <summary>アイコンタップ.</summary>
	public delegate void OnIconSelected(int id);
	
	/// <summary>アイコン長押し.</summary>
	public delegate void OnIconLongPressed(int id);

	/// <summary>
	/// 有効化
	/// </summary>
	public void Active( List<PlayerListNodeData> dataList, ContentTypes contentType, OnItemSelected itemSelectedDelegate, OnIconSelected iconSelectedDelegate, OnIconLongPressed longPressDelegate )
	{	
		// A null list becomes an empty one, so itemMaxCount is 0 and every row the scroll asks for
		// is hidden instead of read from a null list.
		nodeDataList = ( dataList == null ) ? new List<PlayerListNodeData>() : dataList;
		itemMaxCount = nodeDataList.Count;
		activeContentType = contentType;
		itemSelected = itemSelectedDelegate;
		iconSelected = iconSelectedDelegate;
		iconLongPressed = longPressDelegate;
		
		countPanel.SetActive( activeContentType == ContentTypes.FriendList );
		countText.text = string.Empty;

		// The object is activated and every field is assigned before scroll.Setup(), so anything
		// the setup triggers sees the new list, count and delegates.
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
		iconSelected = null;
		iconLongPressed = null;
		itemMaxCount = 0;
		
		countPanel.SetActive( false );
		
		nodeDataList = new List<PlayerListNodeData>();
		activeContentType = ContentTypes.None;
		gameObject.SetActive( false );
	}
	
	/// <summary>リストを更新.</summary>
	public override void OnScrollListUpdate()
	{
		Vector2 size = scrollContentRectTransform.sizeDelta;
		// Content height is row height times row count, e.g. ItemScale 120 with 8 players gives
		// 960.
		size.y = scroll.ItemScale * itemMaxCount;
		scrollContentRectTransform.sizeDelta = size;

		// Returns the content to the top after its height changes; OnPostSetupItems does the same
		// sizing but leaves the position alone.
		scrollContentRectTransform.SetAnchoredPositionY( 0 );

		// Elastic bounce applies only when the content is taller than its parent, e.g. 960 against
		// a parent 800 tall; shorter lists are clamped.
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
		// Rows outside 0 to itemMaxCount-1 are hidden, e.g. with 3 players the node for row 3 or
		// beyond is deactivated rather than left showing an old row.
		if(itemCount < 0 || itemCount >= itemMaxCount)
		{
			node.ObjectDeactivate();
		}
		else
		{
			node.ObjectActivate();
			PlayerListNodeController controller = node as PlayerListNodeController;
			if( nodeDataList.Count > 0 )
			{
				// Rows are matched on each entry's Index field, not on its position in the list;
				// if no entry has an Index equal to the row, data is null and the node blanks
				// itself.
				PlayerListNodeData data = nodeDataList.Find( (item) => { return item.Index == itemCount; } );
				// The point display is turned on only for the QuestHelper content type.
				controller.UpdateItem( itemCount, data, activeContentType == ContentTypes.QuestHelper );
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
	
	/// <summary>アイコン選択.</summary>
	public void OnSelectedIcon( int playerId )
	{
		if ( iconSelected != null )
		{
			iconSelected( playerId );
		}
	}
	
	/// <summary>アイコン長押し.</summary>
	public void OnLongPressIcon( int playerId )
	{
		if ( iconLongPressed != null )
		{
			iconLongPressed( playerId );
		}
	}

	/// <summary>
	/// 件数の表示を更新する
	/// </summary>
	/// <param name="itemCount">Item count.</param>
	/// <param name="boxCount">Box count.</param>
	public void SetCountText(int itemCount, int boxCount)
	{
		countText.text = string.Format("{0} / {1}", itemCount, boxCount);
	}
}
