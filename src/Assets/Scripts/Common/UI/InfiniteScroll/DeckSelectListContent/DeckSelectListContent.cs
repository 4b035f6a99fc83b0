/*
 * Drives a horizontal, paged deck-selection list on top of InfiniteScroll, with one deck per page.
 * Active stores the deck list and its count, then sets up or resets the scroll. The scroll then
 * calls OnPostSetupItems and OnScrollListUpdate to size the content width, and OnUpdateItem for
 * each visible node. CalcPage wraps item indexes from the scroll, including negative ones, into a
 * 1-based page number. That page is matched against each DeckSelectListNodeData Id, so deck Ids
 * are expected to run from 1 to the list count.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckSelectListContent : InfiniteScrollSetup
{
    [SerializeField]
    private InfiniteScroll scroll;
    [SerializeField]
    private NLPageScrollRect scrollRect;
    [SerializeField]
    private RectTransform parentRectTransform;
    [SerializeField]
    private RectTransform scrollContentRectTransform;
    
    protected ContentTypes activeContentType;
    /// <summary>
    /// Number of pages: the deck count after Active, and 0 after Deactive or when Active gets a
    /// null list.
    /// </summary>
    protected int itemMaxCount = 5;
    protected List<DeckSelectListNodeData> nodeList = new List<DeckSelectListNodeData>();

    /// <summary>
    /// 現在表示しているページ数。
    /// </summary>
    public int CurrentPage
    {
        get
        {
            if (scrollRect != null)
            {
                return CalcPage(scrollRect.CurrentPage);
            }
            return 0;
        }
    }

    /// <summary>
    /// Wraps any item index into a 1-based page in 1..itemMaxCount. With 5 pages, 7 gives 3, -1
    /// gives 5 and -5 gives 1. Returns 0 when there are no pages, so no modulo by zero happens.
    /// </summary>
    protected int CalcPage(int itemCount)
    {
        if (itemMaxCount <= 0)
        {
            return 0;
        }
        var newPage = itemCount;
        if (itemCount < 0)
        {
            // C# % keeps the sign of a negative index, so it is shifted up by itemMaxCount first;
            // with 5 pages, -1 becomes 4.
            newPage = itemMaxCount + (itemCount % itemMaxCount);
        }
        return newPage % itemMaxCount + 1;
    }

    /// <summary>
    /// 総ページ数。
    /// </summary>
    public int PageCount { get { return itemMaxCount; } }

    public void Active(List<DeckSelectListNodeData> dataList, ContentTypes contentType)
    {
        nodeList = dataList;
        itemMaxCount = nodeList == null ? 0 : nodeList.Count;
        activeContentType = contentType;
        gameObject.SetActive(true);
        // スクロールリストのセットアップ
        if (!scroll.Setup())
        {
            scroll.ScrollReset();
        }
    }

    public void Deactive()
    {
        itemMaxCount = 0;
        nodeList = new List<DeckSelectListNodeData>();
        activeContentType = ContentTypes.None;
        gameObject.SetActive(false);
    }

    public void SetCurrentPage(int page)
    {
        scrollRect.SetCurrentPage(page);
    }

    // ページ数をリストに変わった数だけ再計算する
    public override void OnScrollListUpdate()
    {
        var size = scrollContentRectTransform.sizeDelta;
        // Width is one ItemScale per deck; e.g. 5 decks at 200 gives 1000.
        size.x = scroll.ItemScale * itemMaxCount;
        scrollContentRectTransform.sizeDelta = size;

        scrollContentRectTransform.SetAnchoredPositionY(0);
    }

    // リスト追加後
    public override void OnPostSetupItems()
    {
        // From here, each node refresh from the scroll is routed to OnUpdateItem.
        scroll.onUpdateItem += OnUpdateItem;

        var size = scrollContentRectTransform.sizeDelta;
        // アイコンの数 * 一つのアイコンの大きさ == 横のスクロール量
        size.x = scroll.ItemScale * itemMaxCount;
        scrollContentRectTransform.sizeDelta = size;
    }

    // アイテム更新
    public override void OnUpdateItem(int itemCount, NodeController node)
    {
        var page = CalcPage(itemCount);

        var mynode = node as DeckSelectListNodeController;
        if (nodeList != null && nodeList.Count > 0)
        {
            // Find returns null when no deck has that Id, and the node then shows an empty slot.
            mynode.UpdateItem(itemCount, nodeList.Find(item => item.Id == page));
        }
        else
        {
            mynode.UpdateItem(itemCount);
        }
    }
}
