/*
 * Drives a vertical grid of unit icons on top of InfiniteScroll, with rowIconCount icons per node
 * row. Active stores the list, row count, content type and selection callbacks, resizes this rect
 * for a bottom margin, then sets up the scroll and its position. The scroll calls OnPostSetupItems
 * and OnScrollListUpdate to size the content height and choose the movement type. It calls
 * OnUpdateItem to give each visible row its slice of the list. Icon taps and long presses come
 * back through OnSelectedIcon and OnLongPressIcon, which forward to the callbacks given to Active;
 * Deactive clears this state and the rect changes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class IconListContent : InfiniteScrollSetup
{
    public delegate void OnIconSelected(long id);

    public delegate void OnIconLongPressed(long id);

    public delegate void OnIconSelected_Int(int id);

    public delegate void OnIconLongPressed_Int(int id);

    [SerializeField]
    private InfiniteScroll scroll;

    [SerializeField]
    private ScrollRect scrollRect;

    [SerializeField]
    private RectTransform parentRectTransform;

    [SerializeField]
    private RectTransform scrollContentRectTransform;

    [SerializeField]
    private Text countText;

    [SerializeField]
    private GameObject emptyPanel;

    /// <summary>
    /// A row count, not an icon count, computed from the list by GetRangeDataCount.
    /// </summary>
    protected int itemMaxCount;

    /// <summary>
    /// 表示するアイコンリスト
    /// </summary>
    protected List<UnitIconData> listData;


    protected ContentTypes activeContentType;

    protected OnIconSelected iconSelected;

    protected OnIconLongPressed iconLongPressed;

    protected OnIconSelected_Int iconSelectedInt;

    protected OnIconLongPressed_Int iconLongPressedInt;

    protected RectTransform _rectTransform;

    /// <summary>
    /// 横並びアイコン数
    /// </summary>
    protected int rowIconCount = 5;

    /// <summary>
    /// Looked up on first use and cached.
    /// </summary>
    public RectTransform _RectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }

    /// <summary>
    /// 縦バーの表示位置を取る
    /// </summary>
    public float VerticalScrollBarNormalizedPosition
    {
        // Returns 0 without a scroll rect. A value read here can be passed back to Active as
        // scrollBarValue to restore the position.
        get
        {
            if (scrollRect != null)
            {
                return scrollRect.verticalNormalizedPosition;
            }
            return 0f;
        }
    }

    public void Active(List<UnitIconData> iconList, ContentTypes contentType, OnIconSelected selectedDelegate, OnIconLongPressed longPressDelegate, bool isFilterEmpty, float bottomSpace = 0f)
    {
        // Uses scrollBarValue 1, which in a Unity ScrollRect is the top.
        Active(iconList, contentType, selectedDelegate, longPressDelegate, isFilterEmpty, 1f, bottomSpace);
    }

    public void Active(List<UnitIconData> iconList, ContentTypes contentType, OnIconSelected selectedDelegate, OnIconLongPressed longPressDelegate, bool isFilterEmpty, float scrollBarValue, float bottomSpace)
    {
        // まず箱の作成
        listData = iconList == null ? new List<UnitIconData>() : iconList;
        itemMaxCount = listData.GetRangeDataCount(rowIconCount);
        activeContentType = contentType;
        iconSelected = selectedDelegate;
        iconLongPressed = longPressDelegate;

        // Shrinks the height by bottomSpace and raises the center by half of it. E.g. 100 gives
        // sizeDelta.y -100 and anchored y 50, which with a centered pivot keeps the top edge in
        // place.
        _RectTransform.SetSizeDeltaY(-bottomSpace);
        _RectTransform.SetAnchoredPositionY(bottomSpace / 2);

        countText.text = string.Empty;
        emptyPanel.SetActive(isFilterEmpty);

        gameObject.SetActive(true);
        // スクロールリストのセットアップ
        scroll.Setup();
        // 表示値セット
        scrollRect.verticalNormalizedPosition = scrollBarValue;
    }

    public void Deactive()
    {
        iconSelected = null;
        iconLongPressed = null;
        itemMaxCount = 0;
        listData = new List<UnitIconData>();
        activeContentType = ContentTypes.None;
        emptyPanel.SetActive(false);
        _RectTransform.SetSizeDeltaY(0f);
        _RectTransform.SetAnchoredPositionY(0f);
        gameObject.SetActive(false);
    }

    // ページ数をリストに変わった数だけ再計算する
    public override void OnScrollListUpdate()
    {
        var size = scrollContentRectTransform.sizeDelta;
        // Content height is one ItemScale per row; e.g. 12 rows at 150 gives 1800.
        size.y = scroll.ItemScale * itemMaxCount;
        scrollContentRectTransform.sizeDelta = size;
        scrollContentRectTransform.SetAnchoredPositionY(0);

        // Clamped only when the content is taller than the viewport; a shorter list uses
        // Unrestricted.
        if (parentRectTransform.rect.height < scrollContentRectTransform.rect.height)
            scrollRect.movementType = ScrollRect.MovementType.Clamped;
        else
            scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
    }

    // リスト追加後
    public override void OnPostSetupItems()
    {
        scroll.onUpdateItem += OnUpdateItem;

        var size = scrollContentRectTransform.sizeDelta;
        // アイコンの数 * 一つのアイコンの大きさ == 縦のスクロール量
        size.y = scroll.ItemScale * itemMaxCount;
        scrollContentRectTransform.sizeDelta = size;

        if (parentRectTransform.rect.height < scrollContentRectTransform.rect.height)
            scrollRect.movementType = ScrollRect.MovementType.Clamped;
        else
            scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
    }

    // アイテム更新
    public override void OnUpdateItem(int itemCount, NodeController node)
    {
        // Rows outside 0..itemMaxCount-1 are hidden instead of filled.
        if (itemCount < 0 || itemCount >= itemMaxCount)
        {
            node.ObjectDeactivate();
        }
        else
        {
            node.ObjectActivate();
            var mynode = node as IconListNodeController;
            // Row 2 starts at icon index 10 (2 * 5); the second argument is rowIconCount - 1, here
            // 4.
            mynode.UpdateItem(itemCount, activeContentType, listData.GetRangeData(itemCount * rowIconCount, rowIconCount - 1));
        }
    }

    public void OnSelectedIcon(long uniqueId)
    {
        // The callback is optional; nothing happens when none was given, or after Deactive cleared
        // it.
        if (iconSelected != null)
        {
            iconSelected(uniqueId);
        }
    }

    public void OnLongPressIcon(long uniqueId)
    {
        if (iconLongPressed != null)
        {
            iconLongPressed(uniqueId);
        }
    }

    public void OnSelectedIconInt(int unitId)
    {
        if (iconSelectedInt != null)
        {
            iconSelectedInt(unitId);
        }
    }

    public void OnLongPressIconInt(int unitId)
    {
        if (iconLongPressedInt != null)
        {
            iconLongPressedInt(unitId);
        }
    }

    public void SetCountText(int itemCount, int boxCount)
    {
        // Shows "count / capacity", with the count in red rich text when it is over capacity; e.g.
        // 12 and 10 give "<color=red>12</color> / 10".
        countText.text = string.Format("{0} / {1}",
            itemCount > boxCount ? string.Format("<color=red>{0}</color>", itemCount) : itemCount.ToString(),
            boxCount);
    }
}
