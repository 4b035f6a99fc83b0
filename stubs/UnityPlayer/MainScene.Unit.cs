// Stand-in for the Main scene file, its unit screens: deck edit, the choice of fusion materials, the fusion and
// evolution effects and results, and the sale. MainScene.cs sets each one's content type and tab.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void UnitScreens(Dictionary<ContentTypes, ScreenBuilder> screens)
	{
		screens[ContentTypes.SlammerMain] = p =>
		{
			var s = Screen<NLContents>(p, ContentTypes.SlammerMain);
			OtherButton(s, "slammerListButton", "スラマー一覧", GoTo(ContentTypes.SlammerList));
			OtherButton(s, "deckEditButton", "デッキ編成", GoTo(ContentTypes.DeckEdit));
			OtherButton(s, "mixedButton", "合成", GoTo(ContentTypes.MixedBaseSelect));
			OtherButton(s, "evolutionButton", "進化", GoTo(ContentTypes.EvolutionBaseSelect));
			OtherButton(s, "sellSlammerButton", "売却", GoTo(ContentTypes.SellSlammer));
			return s;
		};
		screens[ContentTypes.DeckEdit] = p =>
		{
			var s = UnitIconScreen<DeckEditContent>(p, ContentTypes.DeckEdit);
			Set(s, "isDeactiveProcess", true);
			Get<SlammerIconController>(s, "mainUnitIcon").OnItemPress.AddListener(s.MainUnitTapped);
			Get<SlammerIconController>(s, "sub1UnitIcon").OnItemPress.AddListener(s.Sub1UnitTapped);
			Get<SlammerIconController>(s, "sub2UnitIcon").OnItemPress.AddListener(s.Sub2UnitTapped);
			LabelledButton(Obj("prevDeckButton", s.transform), "<", s.PrevDeckButtonTapped);
			LabelledButton(Obj("nextDeckButton", s.transform), ">", s.NextDeckButtonTapped);
			LabelledButton(Obj("resetButton", s.transform), "リセット", s.ResetButtonTapped);
			return s;
		};
		screens[ContentTypes.MixedSelect] = p =>
		{
			var s = UnitIconScreen<MixedSelectContent>(p, ContentTypes.MixedSelect);
			LabelledButton(Obj("decideButton", s.transform), "決定", s.DecideButtonTapped);
			return s;
		};
		screens[ContentTypes.MixedEffect] = p =>
		{
			var s = Screen<MixedEffectContent>(p, ContentTypes.MixedEffect);
			Set(s, "modalContents", true);
			Get<MixedEffectController>(s, "effectController").gameObject.SetActive(false);
			return s;
		};
		screens[ContentTypes.MixedResult] = p => Screen<MixedResultContent>(p, ContentTypes.MixedResult);
		screens[ContentTypes.EvolutionEffect] = p =>
		{
			var s = Screen<EvolutionEffectContent>(p, ContentTypes.EvolutionEffect);
			Set(s, "modalContents", true);
			Get<EvolutionEffectController>(s, "effectController").gameObject.SetActive(false);
			return s;
		};
		screens[ContentTypes.EvolutionResult] = p => Screen<EvolutionResultContent>(p, ContentTypes.EvolutionResult);
		screens[ContentTypes.SellSlammer] = p =>
		{
			var s = UnitIconScreen<SellSlammerContent>(p, ContentTypes.SellSlammer);
			LabelledButton(Get<Button>(s, "sellButton").gameObject, "売却する", s.SellButtonTapped);
			return s;
		};
	}

	/// <summary>A screen whose `listContent` shows the player's unit icons (IconListContent, five a row), with no sort window.</summary>
	static T UnitIconScreen<T>(Transform parent, ContentTypes type) where T : NLContents
	{
		T screen = Screen<T>(parent, type);
		IconListContent list = Get<IconListContent>(screen, "listContent");
		foreach (IconController icon in Nodes(list, "IconNode", typeof(IconListNodeController)).GetComponentsInChildren<IconController>(true))
			Press(icon, list.OnSelectedIcon, list.OnLongPressIcon);
		return screen;
	}
}
