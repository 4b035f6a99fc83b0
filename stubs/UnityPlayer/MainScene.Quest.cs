// Stand-in for the Main scene file, the quest screens: from the quest area to the quest start (QuestSchool,
// QuestList, EventList, QuestHelper, DeckSelect, QuestDetail), their list node prefabs and buttons, and the quest
// area's button to the event list.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static partial void QuestScreens(Dictionary<ContentTypes, ScreenBuilder> screens)
	{
		ScreenBuilder area = screens[ContentTypes.QuestArea];
		screens[ContentTypes.QuestArea] = p =>
		{
			NLContents s = area(p);
			OtherButton(s, "eventButton", "イベント", GoTo(ContentTypes.EventList));
			return s;
		};
		screens[ContentTypes.QuestSchool] = p => ListScreen<QuestSchoolContent>(p, ContentTypes.QuestSchool, "SchoolNode", typeof(ListNodeController));
		screens[ContentTypes.QuestList] = p => ListScreen<QuestListContent>(p, ContentTypes.QuestList, "QuestNode", typeof(QuestIndentListController));
		screens[ContentTypes.EventList] = p => ListScreen<EventListContent>(p, ContentTypes.EventList, "EventNode", typeof(EventBannerListNodeController));
		screens[ContentTypes.QuestHelper] = p => PlayerScreen<QuestHelperContent>(p, ContentTypes.QuestHelper);
		screens[ContentTypes.DeckSelect] = p =>
		{
			var s = ListScreen<DeckSelectContent>(p, ContentTypes.DeckSelect, "DeckNode", typeof(DeckSelectListNodeController));
			// a page a deck: as many nodes as decks
			Set(Get<InfiniteScroll>(Get<DeckSelectListContent>(s, "listContent"), "scroll"), "maxItemCount", 5);
			OtherButton(s, "prevButton", "<", s.PrevButtonTapped);
			OtherButton(s, "nextButton", ">", s.NextButtonTapped);
			OtherButton(s, "decideButton", "決定", s.DecideButtonTapped);
			return s;
		};
		screens[ContentTypes.QuestDetail] = p =>
		{
			var s = Screen<QuestDetailContent>(p, ContentTypes.QuestDetail);
			OtherButton(s, "startButton", "出撃", s.StartButtonTapped);
			return s;
		};
	}
}
