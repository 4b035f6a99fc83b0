/*
 * Lets the player fill the three slots of each deck with owned slammers and page through the
 * decks. Activation takes the working decks from DataManager.StartDeckEdit and starts with the
 * Main slot chosen. Slot taps only change selectType; an owned-unit tap writes that unit into the
 * chosen slot of the deck whose number DataManager holds, and SetDeck then redraws the slots and
 * the owned list. Edits go through DataManager while deckList is only read here, and leaving the
 * screen saves through EndDeckEdit in DeactiveProcess.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デッキ編成コンテンツ
/// 枠(メイン・サブ1・サブ2)を選んで所持スラマーをタップするとその枠に置く(デッキ内のスラマーなら入れ替え)。
/// メインがリーダー。画面を離れる時に編成を保存する(DataManager.EndDeckEdit)。
/// </summary>
public class DeckEditContent : NLContents
{
	[SerializeField]
	private IconListContent listContent;
	[SerializeField]
	private SlammerIconController mainUnitIcon;
	[SerializeField]
	private SlammerIconController sub1UnitIcon;
	[SerializeField]
	private SlammerIconController sub2UnitIcon;
	[SerializeField]
	private Text deckNoText;
	[SerializeField]
	private Text selectTypeText;
	[SerializeField]
	private HelpWindow helpWindow;

	/// <summary>編集中のデッキ</summary>
	private List<DeckEditListNodeData> deckList = new List<DeckEditListNodeData>();

	/// <summary>所持スラマーリスト</summary>
	private List<UnitIconData> listData = new List<UnitIconData>();

	/// <summary>スラマーを置く枠</summary>
	private DeckUnitTypes selectType;

	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);

		// HelpDeckCompleted is called right after the help is shown; with no helpWindow assigned,
		// the help is neither shown nor marked done.
		if (Singleton<DataManager>.Instance.HelpDeck && helpWindow)
		{
			helpWindow.ShowHelp("helpdeck");
			Singleton<DataManager>.Instance.HelpDeckCompleted();
		}

		deckList = Singleton<DataManager>.Instance.StartDeckEdit();
		selectType = DeckUnitTypes.Main;
		// A new screen or deck passes 1f, while edits pass the list's current scroll position so
		// the view stays where it was.
		SetDeck(1f);
	}

	public override void ContentDeactive(ContentTypes nextContent)
	{
		listContent.Deactive();
		listData.Clear();
		deckList.Clear();
		base.ContentDeactive(nextContent);
	}

	/// <summary>画面を離れる前に編成を保存する</summary>
	public override IEnumerator DeactiveProcess(ContentTypes nextContent)
	{
		yield return StartCoroutine(Singleton<DataManager>.Instance.EndDeckEdit());
	}

	protected virtual void selectedIcon(long uniqueId)
	{
		// Unknown ids are ignored, with no sound and no change.
		if (!Singleton<DataManager>.Instance.UnitExists(uniqueId))
		{
			return;
		}
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		// Writes into the deck DataManager marks as being edited, at the slot last picked by a
		// slot tap (Main by default).
		Singleton<DataManager>.Instance.UpdateEditDeck(Singleton<DataManager>.Instance.GetEditDeckNo(), uniqueId, selectType);
		SetDeck(listContent.VerticalScrollBarNormalizedPosition);
	}

	protected virtual void longPressIcon(long uniqueId)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		SlammerDetailArgument arg = new SlammerDetailArgument();
		arg.UnitUniqueId = uniqueId;
		// UnitId stays null so the detail screen gets only the owned unit's unique id; Sender
		// records this content's type.
		arg.UnitId = null;
		arg.Sender = ContentType;
		Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.SlammerDetail, arg);
	}

	/// <summary>メイン枠タップ</summary>
	public void MainUnitTapped(long uniqueId)
	{
		// The tapped slot's unit id is unused; a slot tap only picks where the next owned-unit tap
		// goes.
		SelectUnitType(DeckUnitTypes.Main);
	}

	/// <summary>サブ1枠タップ</summary>
	public void Sub1UnitTapped(long uniqueId)
	{
		SelectUnitType(DeckUnitTypes.Sub1);
	}

	/// <summary>サブ2枠タップ</summary>
	public void Sub2UnitTapped(long uniqueId)
	{
		SelectUnitType(DeckUnitTypes.Sub2);
	}

	/// <summary>前のデッキ</summary>
	public void PrevDeckButtonTapped()
	{
		ChangeDeck(-1);
	}

	/// <summary>次のデッキ</summary>
	public void NextDeckButtonTapped()
	{
		ChangeDeck(1);
	}

	/// <summary>編集中のデッキを空にする</summary>
	public void ResetButtonTapped()
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		Singleton<DataManager>.Instance.ResetEditDeck(Singleton<DataManager>.Instance.GetEditDeckNo());
		selectType = DeckUnitTypes.Main;
		SetDeck(listContent.VerticalScrollBarNormalizedPosition);
	}

	private void SelectUnitType(DeckUnitTypes type)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		selectType = type;
		SetSelectTypeText();
	}

	private void ChangeDeck(int add)
	{
		// If the current deck number is not in deckList, paging does nothing.
		int index = deckList.FindIndex(x => x.Id == Singleton<DataManager>.Instance.GetEditDeckNo());
		if (index < 0)
		{
			return;
		}
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		// Adding Count before the modulo keeps the index non-negative, so paging wraps: with 5
		// decks, index 0 plus -1 gives (0 - 1 + 5) % 5 = 4, and index 4 plus 1 gives 0.
		index = (index + add + deckList.Count) % deckList.Count;
		Singleton<DataManager>.Instance.SetEditDeckNo(deckList[index].Id);
		SetDeck(1f);
	}

	/// <summary>編集中のデッキと所持スラマーリストを表示</summary>
	private void SetDeck(float scrollBarValue)
	{
		int deckNo = Singleton<DataManager>.Instance.GetEditDeckNo();
		// With no matching node, deck stays null and all three slots are set up empty.
		DeckEditListNodeData node = deckList.Find(x => x.Id == deckNo);
		UnitDeckData deck = (node != null) ? node.deckData : null;

		deckNoText.text = string.Format("デッキ{0}", deckNo);
		mainUnitIcon.SetupIconEmptyIsPlus((deck != null) ? deck.Unit1 : null, IconTextTypes.Level);
		sub1UnitIcon.SetupIconEmptyIsPlus((deck != null) ? deck.Unit2 : null, IconTextTypes.Level);
		sub2UnitIcon.SetupIconEmptyIsPlus((deck != null) ? deck.Unit3 : null, IconTextTypes.Level);
		SetSelectTypeText();

		listData = Singleton<DataManager>.Instance.GetUnitIconListForDeck(contentType, deckNo);
		// True only when no icons came back while the player owns at least one unit.
		bool isFilterEmpty = listData.Count == 0 && Singleton<DataManager>.Instance.GetUnitCount() > 0;
		listContent.Active(listData, contentType, selectedIcon, longPressIcon, isFilterEmpty, scrollBarValue, 0f);
		listContent.SetCountText(Singleton<DataManager>.Instance.GetUnitCount(), Singleton<DataManager>.Instance.MaxUnitCount);
	}

	private void SetSelectTypeText()
	{
		// Values other than these three leave the text unchanged.
		switch (selectType)
		{
			case DeckUnitTypes.Main: selectTypeText.text = "メイン(リーダー)に置く"; break;
			case DeckUnitTypes.Sub1: selectTypeText.text = "サブ1に置く"; break;
			case DeckUnitTypes.Sub2: selectTypeText.text = "サブ2に置く"; break;
		}
	}
}
