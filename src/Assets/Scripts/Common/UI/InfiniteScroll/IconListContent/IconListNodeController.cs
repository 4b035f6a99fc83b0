/*
 * Renders one row of up to five unit icons for IconListContent. UpdateItem empties all five slots,
 * then fills them in list order. Each label uses the type derived from the current sort type in
 * DataManager. SetScrollRect gives the same scroll rect to every icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class IconListNodeController : NodeController
{
    [SerializeField]
    protected IconController icon1;

    [SerializeField]
    protected IconController icon2;

    [SerializeField]
    protected IconController icon3;

    [SerializeField]
    protected IconController icon4;

    [SerializeField]
    protected IconController icon5;

    /// <summary>
    /// いま有効になっているコンテントタイプ。
    /// </summary>
    protected ContentTypes activeContentType;

    public void UpdateItem(int rowCount, ContentTypes contentType, List<UnitIconData> units)
    {
        base.UpdateItem(rowCount);
        activeContentType = contentType;

        // Every slot is emptied first, so a reused row never shows old icons when the new list is
        // shorter or null.
        icon1.SetEmpty();
        icon2.SetEmpty();
        icon3.SetEmpty();
        icon4.SetEmpty();
        icon5.SetEmpty();

        if (units == null)
            return;

        // Slots are numbered from 1. A null entry still uses up its slot and leaves it empty, and
        // entries past the fifth match no case and are ignored.
        int index = 1;
        IconTextTypes type = NLEnumUtility.GetIconTextType(Singleton<DataManager>.Instance.SortType);
        foreach (UnitIconData data in units)
        {
            SetupIcon(index, data, type);
            index++;
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    public override void SetScrollRect(NLScrollRect scrollRect)
    {
        base.SetScrollRect(scrollRect);
        icon1.Scroll = scrollRect;
        icon2.Scroll = scrollRect;
        icon3.Scroll = scrollRect;
        icon4.Scroll = scrollRect;
        icon5.Scroll = scrollRect;
    }

    protected void SetupIcon(int index, UnitIconData data, IconTextTypes iconTextType)
    {
        if (data == null)
            return;

        switch (index)
        {
            case 1:
                icon1.SetupIcon(data, iconTextType);
                break;
            case 2:
                icon2.SetupIcon(data, iconTextType);
                break;
            case 3:
                icon3.SetupIcon(data, iconTextType);
                break;
            case 4:
                icon4.SetupIcon(data, iconTextType);
                break;
            case 5:
                icon5.SetupIcon(data, iconTextType);
                break;
        }
    }
}
