/*
 * Lists the player's units for choosing a base unit to mix, and passes the choice and the list's
 * scroll position on to the Mixed content. Units already at max level need a yes/no modal first. A
 * long press opens the detail modal, and when it reports back through ContentCooperation the
 * matching icon's disabled state is recomputed. Changing the sort re-shows this content. The
 * mixing help opens once when DataManager's HelpMixed flag is set.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MixedBaseSelectContent : NLContents {

	[SerializeField]
	IconListContent listContent = null;

	[SerializeField]
	SlammerSortWindow sortWindow = null;

	[SerializeField]
	Text orderText = null;

	[SerializeField]
	private HelpWindow helpWindow = null;

	/// <summary>
	/// Kept because the ConfirmLevelMax callback takes no arguments.
	/// </summary>
	long selectUnitUniqueId;

	List<UnitIconData> listData = new List<UnitIconData> ();

	/// <summary>
	/// コンテンツが表示された時
	/// </summary>
	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive (arg);

		// The null check on helpWindow skips the help when no window is assigned; the flag is
		// cleared right after showing it.
		if (Singleton<DataManager>.Instance.HelpMixed && helpWindow) {
			helpWindow.ShowHelp("helpmixed");
			Singleton<DataManager>.Instance.HelpMixedCompleted();
		}

		listData = Singleton<DataManager>.Instance.GetUnitIconList (this.contentType, -1);

		// True only when the list is empty while units exist, e.g. 0 icons but 5 units owned gives
		// true; 0 units gives false.
		bool isFilterEmpty = listData.Count == 0 && Singleton<DataManager>.Instance.GetUnitCount () > 0;

		listContent.Active (listData, this.contentType, selectedIcon, longPressIcon, isFilterEmpty);
		listContent.SetCountText (Singleton<DataManager>.Instance.GetUnitCount (), Singleton<DataManager>.Instance.MaxUnitCount);

		orderText.text = Utility.GetSortString (Singleton<DataManager>.Instance.SortType);
	}

	/// <summary>
	/// コンテンツが非表示になった時
	/// </summary>
	public override void ContentDeactive(ContentTypes nextContent)
	{
		listContent.Deactive ();

		// After deactivation, ContentCooperation finds no icons to update.
		listData.Clear ();

		base.ContentDeactive (nextContent);
	}

	public override void ContentCooperation(ContentsArgument arg = null)
	{
		base.ContentCooperation (arg);
		if (arg is SlammerDetailArgument) {
			SlammerDetailArgument detailArg = (SlammerDetailArgument)arg;
			if(detailArg.UnitUniqueId.HasValue)
			{
				// Find returns null when the unit is not in the current list, and then nothing
				// changes.
				var matchUnit = listData.Find((UnitIconData x) => x.Unit.UnitUniqueID == detailArg.UnitUniqueId.Value);
				if(matchUnit != null) {
					matchUnit.Disable = matchUnit.SetIconDisable (this.contentType);
					matchUnit.IsUpdate = true;
				}
			}
		}
	}

	protected virtual void selectedIcon(long uniqueId)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();

		selectUnitUniqueId = uniqueId;

		UnitData unitData = Singleton<DataManager>.Instance.GetUnitDataOfId (uniqueId);

		// A null unitData goes straight to the Mixed content, with no confirmation.
		if (unitData != null && unitData.IsLevelMax()) {
			NLModalWindow modalWindow = Singleton<UIModalManager>.Instance.CreateModalWindow ();
			modalWindow.ShowDoubleButtonWindow ("\nこのスラマーは既にLv.MAXです。\n本当によろしいですか？\n", "はい", "いいえ", ConfirmLevelMax);
		} else {
			SlammerMixedArgument param = new SlammerMixedArgument();
			param.Sender = this.contentType;
			param.BaseUnitUniqueId = uniqueId;
			param.ScrollBarValue = listContent.VerticalScrollBarNormalizedPosition;
			
			Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.Mixed, param);
		}
	}

	private void ConfirmLevelMax()
	{
		SlammerMixedArgument param = new SlammerMixedArgument();
		param.Sender = this.contentType;
		param.BaseUnitUniqueId = selectUnitUniqueId;
		// Uses the id saved by selectedIcon before the modal opened.
		param.ScrollBarValue = listContent.VerticalScrollBarNormalizedPosition;
		
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.Mixed, param);
	}

	protected virtual void longPressIcon(long uniqueId)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		ShowDetail(uniqueId);
	}

	protected void ShowDetail(long uniqueId)
	{
		SlammerDetailArgument param = new SlammerDetailArgument();
		param.UnitUniqueId = uniqueId;
		param.UnitId = null;
		param.Sender = this.ContentType;

		Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.SlammerDetail,param);
	}

	protected void CloseSortWindow(bool isChange)
	{
		// A closed sort window with no change keeps the current list; otherwise this content is
		// shown again so the list and order text are fetched under the new sort.
		if (!isChange) {
			return;
		}

		Singleton<ContentsManager>.Instance.ShowContents (ContentTypes.MixedBaseSelect, null, true);
	}

	public void OrderButtonTapped()
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		sortWindow.ShowWindow (CloseSortWindow);
	}
}
