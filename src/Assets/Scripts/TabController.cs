/*
 * Tracks which tab is selected and marks it by raising its button to anchored Y 25 while dropping
 * the previous one to 0. ActiveTab only moves the buttons, while ChangeTab first asks
 * ContentsManager to show the tab's content and moves them only if that succeeds.
 */
using System;
using UnityEngine;

[Serializable]
public class TabInfo
{
	public ContentTypes MainContentType;
	public RectTransform TabButton;
}

public class TabController : MonoBehaviour
{
	public TabInfo[] Tabs; 
	public int CurrentIndex;

	void OnValidate()
	{
		CurrentIndex = Mathf.Clamp(CurrentIndex, 0, Tabs.Length - 1);
	}

	public void StartUp()
	{

	}

	public void ActiveTab(int tabIndex)
	{
		if(Tabs.Length > tabIndex)
		{
			if(CurrentIndex != tabIndex)
			{
				Tabs[CurrentIndex].TabButton.SetAnchoredPositionY(0);
			}
			Tabs[tabIndex].TabButton.SetAnchoredPositionY(25);
			CurrentIndex = tabIndex;
		}
	}

	public void ChangeTab(int tabIndex)
	{
		ChangeTab(tabIndex, false);
	}
	public void ChangeTab(int tabIndex, bool forced)
	{
		if(Singleton<ContentsManager>.Instance.UIDisabled)
		{
			return;
		}
		if(Tabs.Length > tabIndex)
		{
			// Re-tapping the current tab whose content is already shown does nothing unless
			// forced; forced changes also skip the tab sound.
			if(tabIndex == CurrentIndex && !forced && Singleton<ContentsManager>.Instance.IsCurrentContent(Tabs[tabIndex].MainContentType))
			{
				return;
			}
			if(Singleton<ContentsManager>.Instance.ShowContents(Tabs[tabIndex].MainContentType))
			{
				if(!forced)
				{
					Singleton<NLSoundManager>.Instance.SETabButtonPlay();
				}

				if(CurrentIndex != tabIndex)
				{
					Tabs[CurrentIndex].TabButton.SetAnchoredPositionY(0);
				}

				Tabs[tabIndex].TabButton.SetAnchoredPositionY(25);
				CurrentIndex = tabIndex;
			}
		}
	}
}
