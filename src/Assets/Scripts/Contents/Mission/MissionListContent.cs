/*
 * Shows the mission list filtered by a completion flag kept in DataManager. Tapping the filter
 * button flips that stored flag and re-shows MissionList, so ContentActive runs again, reads the
 * new flag and rebuilds both the button and the list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MissionListContent : NLContents {

	[SerializeField]
	MissionPageListContent listContent = null;

	[SerializeField]
	Button filterButton = null;

	[SerializeField]
	Text buttonText = null;
	
	[SerializeField]
	Sprite completeImage = null;
	
	[SerializeField]
	Sprite notCompleteImage = null;

	/// <summary>
	/// Local copy of DataManager's filter flag, refreshed on each activation.
	/// </summary>
	bool isComplete = false;

	/// <summary>
	/// コンテンツが表示された時
	/// </summary>
	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive (arg);

		isComplete = Singleton<DataManager>.Instance.FilterMissionListComplete;

		SetFilterButton ();

		List<MissionPageListNodeData> list = Singleton<DataManager>.Instance.GetMissionNodeList (isComplete);

		listContent.Active (list, contentType, selectedNode);
	}

	/// <summary>
	/// コンテンツが非表示になった時
	/// </summary>
	public override void ContentDeactive(ContentTypes nextContent)
	{
		listContent.Deactive ();
		base.ContentDeactive (nextContent);
	}

	/// <summary>
	/// Empty handler, so taps on mission nodes do nothing in this class.
	/// </summary>
	protected virtual void selectedNode(int itemCount, NodeController node)
	{

	}

	public void FilterButtonTapped()
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		// The new value is the negation of the cached flag, so the cache must match the stored
		// value from the last activation.
		Singleton<DataManager>.Instance.UpdateMissionListFilter (!isComplete);

		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.MissionList, null, true);
	}

	protected void SetFilterButton()
	{
		// With isComplete true, the first text and completeImage are used; otherwise the second
		// text and notCompleteImage.
		buttonText.text = isComplete ? "未達成表示" : "達成済表示";

		filterButton.image.sprite = isComplete ? completeImage : notCompleteImage;
	}
}
