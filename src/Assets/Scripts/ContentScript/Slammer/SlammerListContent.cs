/*
 * Lists the player's units as icons; a tap or long press plays a sound and opens the SlammerDetail
 * modal for that unit's unique id. On activation it loads the icon list for its content type and
 * shows the owned/max unit count and the current sort label. ContentCooperation takes a
 * SlammerDetailArgument back from the detail view and marks the matching icon for update. The sort
 * window reopens the list only when the sort changed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlammerListContent : NLContents
{
	[SerializeField]
	private IconListContent listContent;

	[SerializeField]
	private SlammerSortWindow sortWindow;
	[SerializeField]
	private Text orderText;

	private List<UnitIconData> listData = new List<UnitIconData>();

	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);

		listData = Singleton<DataManager>.Instance.GetUnitIconList(base.contentType);
		// The "no items" text is shown only when units exist but none appear for this content
		// type; with no units at all it stays off.
		bool isZeroItemsText = listData.Count == 0 && Singleton<DataManager>.Instance.GetUnitCount() > 0;
		listContent.Active(listData, base.contentType, selectedIcon, longPressIcon, isZeroItemsText);
		listContent.SetCountText(Singleton<DataManager>.Instance.GetUnitCount(), Singleton<DataManager>.Instance.MaxUnitCount);
		orderText.text = Utility.GetSortString(Singleton<DataManager>.Instance.SortType);
	}

	public override void ContentDeactive(ContentTypes nextContent)
	{
		listContent.Deactive();
		base.ContentDeactive(nextContent);
	}

	public override void ContentCooperation(ContentsArgument arg = null)
	{
		base.ContentCooperation(arg);

		if (!(arg is SlammerDetailArgument))
		{
			return;
		}
		SlammerDetailArgument param = (SlammerDetailArgument)arg;
		if (param.UnitUniqueId.HasValue)
		{
			// The icon is found by unique id; if no icon has it, nothing changes.
			UnitIconData iconData = listData.Find((UnitIconData x) => x.Unit.UnitUniqueID == param.UnitUniqueId.Value);
			if(iconData != null)
			{
				// Disable is recomputed for this content type, and the icon is flagged with
				// IsUpdate.
				iconData.Disable = iconData.SetIconDisable(base.contentType);
				iconData.IsUpdate = true;
			}
		}
	}

	protected virtual void selectedIcon(long uniqueId)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		ShowDetail(uniqueId);
	}

	protected virtual void longPressIcon(long uniqueId)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		ShowDetail(uniqueId);
	}

	protected void ShowDetail(long uniqueId)
	{
		SlammerDetailArgument arg = new SlammerDetailArgument
		{
			UnitUniqueId = uniqueId,
			UnitId = null,
			Sender = base.ContentType
		};
		Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.SlammerDetail, arg);
	}

	protected void CloseSortWindow(bool isChange)
	{
		if (!isChange)
		{
			return;
		}

		// Showing SlammerList again reloads the list in the new order; closing without a change
		// leaves it as it is.
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.SlammerList, null, true);
	}

	public void OrderButtonTapped()
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		sortWindow.ShowWindow(CloseSortWindow);
	}
}
