// Stand-in for the Main scene file: ContentsManager with its screens (NLContents), the header, the tabs and
// MainSceneStarter. This file builds the screens that have a class (MainScreens); the other groups' files add theirs
// through the other partial methods, and a screen with no builder is a plain NLContents. MainScene sets each screen's
// content type, tab and (for a tab's main screen) the stack reset, so that builders only wire their own parts.
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The tabs in order: each one's main screen, and its label.</summary>
	public static readonly ContentTypes[] TabMains = { ContentTypes.HomeMain, ContentTypes.QuestArea, ContentTypes.SlammerMain, ContentTypes.ShopMain, ContentTypes.GachaMain, ContentTypes.FriendMain, ContentTypes.OtherMain };
	static readonly string[] TabLabels = { "ホーム", "クエスト", "スラマー", "ショップ", "ガチャ", "フレンド", "その他" };

	/// <summary>The tab a screen belongs to: its group in ContentTypes (missions with the quests; DeckSelect, chosen before a quest, too).</summary>
	public static int TabOf(ContentTypes type)
	{
		if (type == ContentTypes.DeckSelect) return 1;
		for (int i = TabMains.Length - 1; i >= 0; i--)
			if (type >= TabMains[i] || i == 1 && type >= ContentTypes.MissionList) return i;
		return 0;
	}

	// ---- Main ----
	static void MainScene()
	{
		Common();
		GameObject canvas = Obj("MainCanvas", null, typeof(Canvas));
		GameObject header = Obj("Header", canvas.transform, typeof(HeaderController));
		HeaderController headerController = Engine.Fill(header).GetComponent<HeaderController>();
		Set(Get<RankSpriteNumber>(headerController, "playerRank"), "numberSprites", Array.ConvertAll("0123456789".ToCharArray(), c => (Sprite)Asset.Blank(typeof(Sprite), c.ToString())));
		ContentHeader contentHeader = Engine.Fill(Obj("ContentHeader", header.transform, typeof(ContentHeader))).GetComponent<ContentHeader>();
		ContentsManager contents = Obj("ContentsManager", canvas.transform, typeof(ContentsManager)).GetComponent<ContentsManager>();
		GameObject back = Get<GameObject>(contentHeader, "returnButton");
		back.AddComponent<Text>().text = "戻る";
		back.AddComponent<Button>().onClick.AddListener(() => contents.ReturnContents());
		LabelledButton(Obj("consumptionButton", header.transform), "スタミナ消費", headerController.ConsumptionButtonTapped);
		LabelledButton(Obj("repairButton", header.transform), "スタミナ全回復", headerController.RepairButtonTapped);

		Dictionary<ContentTypes, ScreenBuilder> builders = Screens();
		foreach (ContentTypes type in Enum.GetValues(typeof(ContentTypes)))
		{
			if (type == ContentTypes.None) continue;
			ScreenBuilder build;
			NLContents screen = builders.TryGetValue(type, out build) ? build(contents.transform) : Obj(type.ToString(), contents.transform, typeof(NLContents)).GetComponent<NLContents>();
			Set(screen, "contentType", type);
			Set(screen, "tabNumber", TabOf(type));
			if (TabMains.Contains(type)) Set(screen, "resetStack", true);
			screen.gameObject.SetActive(false);
			Set(contents, type.ToString(), screen);
		}

		TabController tabs = Obj("Tab", canvas.transform, typeof(TabController)).GetComponent<TabController>();
		tabs.Tabs = TabMains.Select((type, i) =>
		{
			GameObject button = Obj(type + "Tab", tabs.transform, typeof(Text), typeof(Button));
			button.GetComponent<Text>().text = TabLabels[i];
			button.GetComponent<Button>().onClick.AddListener(() => tabs.ChangeTab(i));
			return new TabInfo { MainContentType = type, TabButton = (RectTransform)button.transform };
		}).ToArray();
		Set(contents, "header", header);
		Set(contents, "tab", tabs.gameObject);
		Set(contents, "contentsHeader", contentHeader);
		Set(contents, "tabController", tabs);
		Obj("MainSceneStarter", null, typeof(MainSceneStarter));
	}

	// ---- the screens that have a class ----
	static partial void MainScreens(Dictionary<ContentTypes, ScreenBuilder> screens)
	{
		screens[ContentTypes.SlammerList] = p => IconScreen<SlammerListContent>(p, ContentTypes.SlammerList, s => s.OrderButtonTapped);
		screens[ContentTypes.MixedBaseSelect] = p => IconScreen<MixedBaseSelectContent>(p, ContentTypes.MixedBaseSelect, s => s.OrderButtonTapped);
		screens[ContentTypes.EvolutionBaseSelect] = p => IconScreen<EvolutionBaseSelectContent>(p, ContentTypes.EvolutionBaseSelect, s => s.OrderButtonTapped);
		screens[ContentTypes.SlammerDetail] = p =>
		{
			var s = Screen<SlammerDetailContent>(p, ContentTypes.SlammerDetail);
			Set(s, "modalContents", true);
			LabelledButton(Get<GameObject>(Get<SlammerDetailController>(s, "detailController"), "lockButton"), "ロック", s.LockButtonTapped);
			LabelledButton(Obj("backButton", s.transform), "戻る", s.ReturnButtonTapped);
			return s;
		};
		screens[ContentTypes.Mixed] = p =>
		{
			var s = Screen<MixedContent>(p, ContentTypes.Mixed);
			Press(Get<SlammerIconController>(s, "baseUnitIcon"), s.BaseUnitTapped, s.LongPressIcon);
			for (int i = 1; i <= 10; i++) Press(Get<SlammerIconController>(s, "materialUnitIcon" + i), s.SelectedMaterialIcon, s.LongPressIcon);
			LabelledButton(Obj("selectButton", s.transform), "素材選択", s.SelectButtonTapped);
			LabelOnButton(s, "confirmButton", "confirmButtonText", s.ConfirmButtonTapped);
			return s;
		};
		screens[ContentTypes.Evolution] = p =>
		{
			var s = Screen<EvolutionContent>(p, ContentTypes.Evolution);
			Press(Get<SlammerIconController>(s, "baseUnitIcon"), s.BaseUnitTapped, s.BaseUnitLongPressIcon);
			var evolved = Get<EvolutionIconController>(s, "evolutionUnitIcon");
			evolved.OnItemPress_Int.AddListener(s.EvolutionIconTapped);
			evolved.OnItemLongPress_Int.AddListener(s.EvolutiionLongPressIcon);
			LabelledButton(Get<Button>(s, "confirmButton").gameObject, "進化する", s.ConfirmButtonTapped);
			return s;
		};
		screens[ContentTypes.FriendList] = p => PlayerScreen<FriendListContent>(p, ContentTypes.FriendList);
		screens[ContentTypes.FriendPermit] = p => PlayerScreen<FriendPermitContent>(p, ContentTypes.FriendPermit);
		screens[ContentTypes.FriendRequest] = p => PlayerScreen<FriendRequestContent>(p, ContentTypes.FriendRequest);
		screens[ContentTypes.FriendSearch] = p =>
		{
			var s = Screen<FriendSearchContent>(p, ContentTypes.FriendSearch);
			LabelledButton(Obj("searchButton", s.transform), "検索", s.SearchButtonTapped);
			return s;
		};
		screens[ContentTypes.GachaMain] = p => ListScreen<GachaContent>(p, ContentTypes.GachaMain, "GachaBanner", typeof(BannerListNodeController));
		screens[ContentTypes.PresentList] = p =>
		{
			var s = ListScreen<PresentListContent>(p, ContentTypes.PresentList, "PresentNode", typeof(PresentPageListNodeController));
			LabelledButton(Obj("allGetButton", s.transform), "一括受け取り", s.AllGetButtonTapped);
			return s;
		};
		screens[ContentTypes.MissionList] = p =>
		{
			var s = ListScreen<MissionListContent>(p, ContentTypes.MissionList, "MissionNode", typeof(MissionPageListNodeController));
			Button filter = Get<Button>(s, "filterButton");
			filter.image = filter.gameObject.AddComponent<Image>();
			filter.onClick.AddListener(s.FilterButtonTapped);
			return s;
		};
		screens[ContentTypes.Help] = p => ListScreen<HelpContent>(p, ContentTypes.Help, "HelpNode", typeof(ListNodeController));
		screens[ContentTypes.EventQuestList] = p => ListScreen<EventQuestListContent>(p, ContentTypes.EventQuestList, "EventQuestNode", typeof(QuestIndentListController));
		screens[ContentTypes.QuestArea] = p => ListScreen<QuestAreaContent>(p, ContentTypes.QuestArea, "AreaNode", typeof(ListNodeController));
		screens[ContentTypes.TransferPassword] = p => Screen<TransferPasswordContent>(p, ContentTypes.TransferPassword);
		screens[ContentTypes.UserInfoEdit] = p =>
		{
			var s = Screen<UserInfoEditContent>(p, ContentTypes.UserInfoEdit);
			LabelledButton(Obj("okButton", s.transform), "変更する", s.OkButtonTapped);
			return s;
		};
		screens[ContentTypes.ProductList] = p =>
		{
			var s = ListScreen<ProductListContent>(p, ContentTypes.ProductList, "ProductNode", typeof(PurchaseListNodeController));
			Set(s, "isStack", false);
			GameObject loading = Get<GameObject>(s, "loadingPanel"), age = Get<GameObject>(s, "ageVerification");
			loading.AddComponent<Text>().text = "Now Loading...";
			age.AddComponent<Text>().text = "年齢を選択してください";
			string[] ages = { "16歳未満", "16〜19歳", "20歳以上" };
			for (int i = 0; i < ages.Length; i++)
			{
				int category = i;
				LabelledButton(Obj("ageButton" + i, age.transform), ages[i], () => s.AgeVerificationButtonTapped(category));
			}
			loading.SetActive(false);
			age.SetActive(false);
			return s;
		};
	}

	// ---- building helpers, for any screen builder ----
	/// <summary>A screen's object (named after its type) under the contents, its serialized fields filled so that the builder
	/// can wire them; its help window, if any, closed, with its close button.</summary>
	public static T Screen<T>(Transform parent, ContentTypes type) where T : NLContents
	{
		T screen = Engine.Fill(Obj(type.ToString(), parent, typeof(T))).GetComponent<T>();
		foreach (HelpWindow help in screen.GetComponentsInChildren<HelpWindow>(true))
		{
			LabelledButton(Get<GameObject>(help, "closeButton"), "閉じる", help.CloseButtonTapped);
			help.gameObject.SetActive(false);
		}
		return screen;
	}

	/// <summary>A screen whose `listContent` makes its nodes from a node prefab (see Nodes).</summary>
	public static T ListScreen<T>(Transform parent, ContentTypes type, string node, Type controller) where T : NLContents
	{
		T screen = Screen<T>(parent, type);
		Nodes(Get<InfiniteScrollSetup>(screen, "listContent"), node, controller);
		return screen;
	}

	/// <summary>Gives a list its node prefab, from which its InfiniteScroll makes the nodes (named node0, node1, …),
	/// and a vertical scrollbar on its scroll view.</summary>
	public static GameObject Nodes(InfiniteScrollSetup list, string node, Type controller)
	{
		GameObject prefab = Prefab(node, controller);
		Set(Get<InfiniteScroll>(list, "scroll"), "itemPrefab", prefab);
		ScrollRect view = Get<ScrollRect>(list, "scrollRect");
		view.verticalScrollbar = Obj("verticalScrollbar", view.transform, typeof(Scrollbar)).GetComponent<Scrollbar>();
		return prefab;
	}

	/// <summary>Wires a long-press button's tap and long press (its id).</summary>
	public static void Press(LongPressButton button, UnityAction<long> tap, UnityAction<long> longPress)
	{
		button.OnItemPress.AddListener(tap);
		button.OnItemLongPress.AddListener(longPress);
	}

	/// <summary>A screen of the player's unit icons (IconListContent, five a row) with the sort window, which its order button opens.</summary>
	static T IconScreen<T>(Transform parent, ContentTypes type, Func<T, UnityAction> orderButtonTapped) where T : NLContents
	{
		T screen = UnitIconScreen<T>(parent, type);
		Get<Text>(screen, "orderText").gameObject.AddComponent<Button>().onClick.AddListener(orderButtonTapped(screen));
		SlammerSortWindow sort = Get<SlammerSortWindow>(screen, "sortWindow");
		ToggleGroup order = sort.gameObject.AddComponent<ToggleGroup>();
		foreach (FieldInfo f in typeof(SlammerSortWindow).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(Toggle)))
		{
			Toggle toggle = (Toggle)f.GetValue(sort);
			if (f.Name.StartsWith("attribute")) toggle.onValueChanged.AddListener(sort.OnValueChangedAttribute);
			else if (f.Name.StartsWith("type")) toggle.onValueChanged.AddListener(sort.OnValueChangedType);
			else { toggle.onValueChanged.AddListener(sort.OnValueChangedButton); toggle.group = order; }
		}
		LabelledButton(Get<Button>(sort, "okButton").gameObject, "OK", sort.OkButtonTapped);
		LabelledButton(Get<Button>(sort, "defaultButton").gameObject, "初期設定に戻す", sort.DefaultButtonTapped);
		sort.gameObject.SetActive(false);
		return screen;
	}

	/// <summary>A screen of players (PlayerListContent) whose nodes' leader icons tell the list.</summary>
	static T PlayerScreen<T>(Transform parent, ContentTypes type) where T : NLContents
	{
		T screen = Screen<T>(parent, type);
		PlayerListContent list = Get<PlayerListContent>(screen, "listContent");
		foreach (SlammerIconController icon in Nodes(list, "PlayerNode", typeof(PlayerListNodeController)).GetComponentsInChildren<SlammerIconController>(true))
		{
			icon.OnItemPress_Int.AddListener(list.OnSelectedIcon);
			icon.OnItemLongPress_Int.AddListener(list.OnLongPressIcon);
		}
		return screen;
	}
}
