/*
 * Lets the player pick up to maxSelectCount material slammers for a mix, numbering each pick in
 * the order chosen. ContentActive builds the icon list and restores numbers from the incoming
 * material list. Taps renumber picks, and UpdateSelect refreshes disable flags, the count and the
 * total price. returnArgument starts as the incoming argument, so backing out returns it
 * unchanged, while DecideButtonTapped replaces it with the numbered picks before returning.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 合成素材選択コンテンツ
/// 選んだ素材を決定で合成画面へ返す(戻るボタンでは選択前のまま返す)。
/// </summary>
public class MixedSelectContent : NLContents
{
    [SerializeField] private IconListContent listContent;
    [SerializeField] private Text selectCountText;
    [SerializeField] private Text totalPriceText;

    private List<UnitIconData> listData = new List<UnitIconData>();
    private SlammerMixedArgument mixedArgument;
    private SlammerMixedArgument returnArgument;
    /// <summary>
    /// Cap on picks; both the restore loop in ContentActive and selectedIcon stop at this count.
    /// </summary>
    private int maxSelectCount = 10;

    /// <summary>
    /// コンテンツがアクティブになった直後に呼ばれる
    /// </summary>
    public override void ContentActive(ContentsArgument arg = null)
    {
        base.ContentActive(arg);

        // Any other argument, including null, starts from a new SlammerMixedArgument.
        mixedArgument = (arg is SlammerMixedArgument) ? (SlammerMixedArgument)arg.ArugumentCopy() : new SlammerMixedArgument();
        returnArgument = mixedArgument;

        listData = Singleton<DataManager>.Instance.GetUnitIconListWithSelect(contentType, mixedArgument.MaterialUnitList, mixedArgument.BaseUnitUniqueId);
        // Restores numbers in MaterialUnitList order, skipping ids not in the list or disabled and
        // stopping at the cap. number only advances on a hit, so [A, B disabled, C] gives A=1,
        // C=2.
        int number = 0;
        foreach (long id in mixedArgument.MaterialUnitList)
        {
            UnitIconData data = listData.Find((x) => x.Unit.UnitUniqueID == id);
            if (data != null && !data.Disable && number < maxSelectCount)
            {
                data.SelectNumber = ++number;
            }
        }
        UpdateSelect();

        // True when the player owns slammers but none made it into listData; passed to the list as
        // isFilterEmpty so that case is told apart from an empty box.
        bool isFilterEmpty = listData.Count == 0 && Singleton<DataManager>.Instance.GetUnitCount() > 0;
        listContent.Active(listData, contentType, selectedIcon, longPressIcon, isFilterEmpty);
        listContent.SetCountText(Singleton<DataManager>.Instance.GetUnitCount(), Singleton<DataManager>.Instance.MaxUnitCount);
    }

    /// <summary>
    /// コンテンツが非アクティブになった直後に呼ばれる
    /// </summary>
    public override void ContentDeactive(ContentTypes nextContent)
    {
        listContent.Deactive();
        listData.Clear();
        mixedArgument = null;
        returnArgument = null;

        base.ContentDeactive(nextContent);
    }

    /// <summary>
    /// 他コンテンツの戻り値を受け取る
    /// </summary>
    public override void ContentCooperation(ContentsArgument arg = null)
    {
        base.ContentCooperation(arg);

        // Returning from the detail modal recomputes the disable state of the icon it showed and
        // marks only that icon for redraw.
        if (arg is SlammerDetailArgument)
        {
            SlammerDetailArgument param = arg as SlammerDetailArgument;
            if (param.UnitUniqueId.HasValue)
            {
                UnitIconData iconData = listData.Find((x) => x.Unit.UnitUniqueID == param.UnitUniqueId.Value);
                if (iconData != null)
                {
                    iconData.Disable = iconData.SetIconDisable(contentType);
                    iconData.IsUpdate = true;
                }
            }
        }
    }

    /// <summary>
    /// 合成画面へ返す選択
    /// </summary>
    public override ContentsArgument ReturnContentsArgument()
    {
        return returnArgument;
    }

    public void DecideButtonTapped()
    {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();

        SlammerMixedArgument arg = new SlammerMixedArgument();
        arg.Sender = contentType;
        arg.BaseUnitUniqueId = mixedArgument.BaseUnitUniqueId;
        // GetSelectedList sorts by select number, so the material ids go back in pick order.
        arg.MaterialUnitList = GetSelectedList().Select((x) => x.Unit.UnitUniqueID).ToList();
        // Set before ReturnContents so ReturnContentsArgument, which returns this field, hands
        // back the new selection.
        returnArgument = arg;

        Singleton<ContentsManager>.Instance.ReturnContents();
    }

    protected virtual void selectedIcon(long uniqueId)
    {
        UnitIconData data = listData.Find((x) => x.Unit.UnitUniqueID == uniqueId);
        if (data == null || data.Disable)
        {
            return;
        }

        Singleton<NLSoundManager>.Instance.SEButtonPlay();

        // Removing a pick closes the gap: with picks 1, 2, 3, removing 2 turns 3 into 2.
        // Unselected icons have null numbers, which never compare greater.
        if (data.SelectNumber.HasValue)
        {
            // 選択解除: 後ろの番号を詰める
            int number = data.SelectNumber.Value;
            data.SelectNumber = null;
            foreach (var item in listData.Where((x) => x.SelectNumber > number))
            {
                item.SelectNumber = item.SelectNumber - 1;
            }
        }
        else
        {
            // A new pick takes the next number after the current count; at 10 picks further taps
            // are ignored.
            int count = listData.Count((x) => x.SelectNumber.HasValue);
            if (count >= maxSelectCount)
            {
                return;
            }
            data.SelectNumber = count + 1;
        }

        UpdateSelect();
    }

    protected virtual void longPressIcon(long uniqueId)
    {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();

        SlammerDetailArgument arg = new SlammerDetailArgument();
        arg.UnitUniqueId = uniqueId;
        arg.UnitId = null;
        arg.Sender = ContentType;

        Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.SlammerDetail, arg);
    }

    /// <summary>
    /// 選択数に合わせてアイコンの選択可否と合計を更新
    /// </summary>
    protected void UpdateSelect()
    {
        List<UnitIconData> selected = GetSelectedList();
        foreach (var item in listData)
        {
            // Every icon is flagged once the cap is reached, and SelectOver is set before
            // SetIconDisable runs for that icon.
            item.SelectOver = selected.Count >= maxSelectCount;
            item.Disable = item.SetIconDisable(contentType);
        }

        selectCountText.text = string.Format("{0} / {1}", selected.Count, maxSelectCount);
        // Total is the sum of each picked unit's GetMixedMoney; 0 when nothing is picked.
        totalPriceText.text = selected.Sum((x) => x.Unit.GetMixedMoney()).ToString();
    }

    protected List<UnitIconData> GetSelectedList()
    {
        List<UnitIconData> selected = listData.Where((x) => x.SelectNumber.HasValue).ToList();
        selected.Sort(UnitIconData.CompareBySelectNumber);
        return selected;
    }
}
