/*
 * Lets the player page through their decks, shown together with the chosen helper, and pick one to
 * sortie with. It reads and writes the QuestListArgument passed from helper selection. The page
 * number is used as the deck number, and DecideButtonTapped stores it in DeckNo before opening
 * quest details with the same argument.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デッキ選択コンテンツ (ヘルパーと共に出撃するデッキ)
/// </summary>
public class DeckSelectContent : NLContents
{
	/// <summary>デッキリスト</summary>
	[SerializeField]
	private DeckSelectListContent listContent;
	/// <summary>ページテキスト</summary>
	[SerializeField]
	private Text pageText;

	/// <summary>受取用コンテンツ情報</summary>
	QuestListArgument questListArgument;

	/// <summary>Active</summary>
	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);
		questListArgument = arg as QuestListArgument;

		// Without a helper id the list is left inactive.
		if (questListArgument != null && questListArgument.HelperId.HasValue)
		{
			QuestHelperData helper = Singleton<DataManager>.Instance.GetQuestHelper(questListArgument.HelperId.Value);
			listContent.Active(Singleton<DataManager>.Instance.GetDeckSelectNodeData(helper), contentType);
			// Opens on the deck number kept in DataManager's SelectDeckNo.
			listContent.SetCurrentPage(Singleton<DataManager>.Instance.SelectDeckNo);
			SetPageText();
		}
	}

	/// <summary>Deactive</summary>
	public override void ContentDeactive(ContentTypes nextContent)
	{
		listContent.Deactive();
		pageText.text = string.Empty;

		base.ContentDeactive(nextContent);
	}

	/// <summary>戻り先(ヘルパー選択)へ渡す引数</summary>
	public override ContentsArgument ReturnContentsArgument()
	{
		return questListArgument;
	}

	/// <summary>前のデッキ</summary>
	public void PrevButtonTapped()
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		int page = listContent.CurrentPage - 1;
		// Going back from page 1 wraps to the last page.
		listContent.SetCurrentPage(page < 1 ? listContent.PageCount : page);
		SetPageText();
	}

	/// <summary>次のデッキ</summary>
	public void NextButtonTapped()
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		listContent.SetCurrentPage(listContent.CurrentPage + 1);
		SetPageText();
	}

	/// <summary>表示中のデッキで決定 (クエスト詳細へ)</summary>
	public void DecideButtonTapped()
	{
		if (questListArgument == null)
		{
			return;
		}

		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		// The current page number is looked up as a deck number.
		UnitDeckData deck = Singleton<DataManager>.Instance.GetUnitDeckOfNo(listContent.CurrentPage);
		// A missing or empty deck shows a notice and stays on this screen.
		if (deck == null || deck.IsEmptyDeck)
		{
			NLModalWindow modal = Singleton<UIModalManager>.Instance.CreateModalWindow();
			modal.ShowSingleButtonWindow("\nデッキにスラマーがいません。", "OK", null);
			return;
		}

		// Written into the shared argument that QuestDetailContent reads its deck from.
		questListArgument.DeckNo = deck.DeckNo;
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.QuestDetail, questListArgument);
	}

	/// <summary>ページ表示</summary>
	protected void SetPageText()
	{
		pageText.text = string.Format("{0} / {1}", listContent.CurrentPage, listContent.PageCount);
	}
}
