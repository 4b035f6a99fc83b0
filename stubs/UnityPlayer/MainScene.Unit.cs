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
		screens[ContentTypes.DeckEdit] = p =>
		{
			var s = UnitIconScreen<DeckEditContent>(p, ContentTypes.DeckEdit);
			Set(s, "isDeactiveProcess", true);
			Get<SlammerIconController>(s, "mainUnitIcon").OnItemPress.AddListener(s.MainUnitTapped);
			Get<SlammerIconController>(s, "sub1UnitIcon").OnItemPress.AddListener(s.Sub1UnitTapped);
			Get<SlammerIconController>(s, "sub2UnitIcon").OnItemPress.AddListener(s.Sub2UnitTapped);
			UnitButton(Obj("prevDeckButton", s.transform), "<", s.PrevDeckButtonTapped);
			UnitButton(Obj("nextDeckButton", s.transform), ">", s.NextDeckButtonTapped);
			UnitButton(Obj("resetButton", s.transform), "リセット", s.ResetButtonTapped);
			HelpWindow help = Get<HelpWindow>(s, "helpWindow");
			UnitButton(Get<GameObject>(help, "closeButton"), "閉じる", help.CloseButtonTapped);
			help.gameObject.SetActive(false);
			return s;
		};
		screens[ContentTypes.MixedSelect] = p =>
		{
			var s = UnitIconScreen<MixedSelectContent>(p, ContentTypes.MixedSelect);
			UnitButton(Obj("decideButton", s.transform), "決定", s.DecideButtonTapped);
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
			UnitButton(Get<Button>(s, "sellButton").gameObject, "売却する", s.SellButtonTapped);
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

	/// <summary>Makes an object a button with a label.</summary>
	static void UnitButton(GameObject go, string label, UnityAction tapped)
	{
		(go.GetComponent<Text>() ?? go.AddComponent<Text>()).text = label;
		(go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddListener(tapped);
	}
}
