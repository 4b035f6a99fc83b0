/*
 * Shows event banners in an InfiniteScroll. Active stores the list and the tap handler, then calls
 * scroll.Setup, which calls back into OnPostSetupItems or OnScrollListUpdate to size the content.
 * OnUpdateItem then fills each recycled node. Deactive clears the state and resets the nodes. Each
 * node's data is matched by the entry's Index field, not by its position in the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// バナーリスト (イベント一覧)。
/// </summary>
public class EventBannerListContent : InfiniteScrollSetup
{
    [SerializeField]
    private InfiniteScroll scroll;
    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    private RectTransform scrollContentRectTransform;

    protected ContentTypes activeContentType;
    protected int itemMaxCount = 0;
    protected List<EventBannerListNodeData> nodeList = new List<EventBannerListNodeData>();

    /// <summary>
    /// ノードタップデリゲート。
    /// </summary>
    protected OnItemSelected itemSelected;

    /// <summary>
    /// ノードタップ。
    /// </summary>
    public delegate void OnItemSelected(int itemNo, NodeController node);

    public void Active(ContentTypes contentType, List<EventBannerListNodeData> dataList, OnItemSelected selectedDelegate = null)
    {
        // A null list becomes an empty one, so itemMaxCount is 0 and OnUpdateItem hides every
        // node.
        nodeList = dataList == null ? new List<EventBannerListNodeData>() : dataList;
        itemMaxCount = nodeList.Count;
        activeContentType = contentType;
        itemSelected = selectedDelegate;
        gameObject.SetActive(true);
        // 1.0 is the top of a vertical ScrollRect, so each activation starts at the first banner.
        scrollRect.verticalNormalizedPosition = 1.0f;
        scroll.Setup();
    }

    public void Deactive()
    {
        itemSelected = null;
        itemMaxCount = 0;
        nodeList = new List<EventBannerListNodeData>();
        activeContentType = ContentTypes.None;
        scroll.ResetNode();
        gameObject.SetActive(false);
    }

    // リスト更新
    public override void OnScrollListUpdate()
    {
        // Content height is one item height per banner, for example ItemScale 200 with 5 banners
        // gives 1000, and the content is moved back to the top.
        scrollContentRectTransform.SetSizeDeltaY(scroll.ItemScale * itemMaxCount);
        scrollContentRectTransform.SetAnchoredPositionY(0);
    }

    // リスト追加後
    public override void OnPostSetupItems()
    {
        scroll.onUpdateItem += OnUpdateItem;
        scroll.onSelectedNode += OnSelectedNode;

        scrollContentRectTransform.SetSizeDeltaY(scroll.ItemScale * itemMaxCount);
    }

    // アイテム更新
    public override void OnUpdateItem(int itemCount, NodeController node)
    {
        // Recycled nodes can be asked for rows outside the data, including negative rows; those
        // nodes are hidden instead of filled.
        if (itemCount < 0 || itemCount >= itemMaxCount)
        {
            node.ObjectDeactivate();
            return;
        }
        node.ObjectActivate();
        var mynode = node as EventBannerListNodeController;
        // Find returns null when no entry has this Index, and that null is passed on to the node.
        mynode.UpdateItem(itemCount, nodeList.Find(item => item.Index == itemCount));
    }

    // ノード選択
    protected void OnSelectedNode(int itemCount, NodeController node)
    {
        if (itemSelected != null)
        {
            itemSelected(itemCount, node);
        }
    }
}
