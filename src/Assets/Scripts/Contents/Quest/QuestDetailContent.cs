/*
 * Shows the chosen quest, its stamina cost and the deck with its helper, and starts the quest.
 * Everything comes from the QuestListArgument built up by the earlier screens, and an event quest
 * id takes priority over a normal quest id. StartButtonTapped sets isStart and runs QuestStart,
 * which asks the server to start, spends stamina locally, stores the battle parameters and loads
 * the battle scene. An error clears isStart so the player can try again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// クエスト詳細コンテンツ (出撃)
/// </summary>
public class QuestDetailContent : NLContents
{
	/// <summary>クエスト名テキスト</summary>
	[SerializeField]
	private Text questNameText;
	/// <summary>消費スタミナテキスト</summary>
	[SerializeField]
	private Text staminaText;
	/// <summary>出撃するデッキとヘルパー</summary>
	[SerializeField]
	private DeckSelectListNodeController deckInfo;

	/// <summary>受取用コンテンツ情報</summary>
	QuestListArgument questListArgument;
	/// <summary>ヘルパー</summary>
	QuestHelperData helper;
	/// <summary>クエスト開始中かどうか</summary>
	bool isStart;

	/// <summary>Active</summary>
	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);
		questListArgument = arg as QuestListArgument;
		helper = null;
		// Reset on each activation so isStart from an earlier visit does not block the start
		// button.
		isStart = false;

		// Without a helper id nothing is filled in, and StartButtonTapped refuses to start because
		// helper stays null.
		if (questListArgument != null && questListArgument.HelperId.HasValue)
		{
			helper = Singleton<DataManager>.Instance.GetQuestHelper(questListArgument.HelperId.Value);
			UnitDeckData deck = Singleton<DataManager>.Instance.GetUnitDeckOfNo(questListArgument.DeckNo);
			deckInfo.UpdateItem(0, deck == null ? null : new DeckSelectListNodeData(deck.DeckNo, deck, helper));

			if (questListArgument.EventQuestId.HasValue)
			{
				EventQuestData eventQuest = Singleton<DataManager>.Instance.GetEventQuestDataOfId(questListArgument.EventQuestId.Value);
				questNameText.text = eventQuest.QuestMasterData.name;
				staminaText.text = string.Format("スタミナ {0}", eventQuest.NeedStamina);
			}
			else if (questListArgument.QuestId.HasValue)
			{
				QuestData quest = Singleton<DataManager>.Instance.GetQuestDataOfId(questListArgument.QuestId.Value);
				questNameText.text = quest.QuestMasterData.name;
				staminaText.text = string.Format("スタミナ {0}", quest.NeedStamina);
			}
		}
	}

	/// <summary>Deactive</summary>
	public override void ContentDeactive(ContentTypes nextContent)
	{
		questNameText.text = string.Empty;
		staminaText.text = string.Empty;

		base.ContentDeactive(nextContent);
	}

	/// <summary>戻り先(デッキ選択)へ渡す引数</summary>
	public override ContentsArgument ReturnContentsArgument()
	{
		return questListArgument;
	}

	/// <summary>出撃ボタン</summary>
	public void StartButtonTapped()
	{
		// isStart blocks double taps while a start request is in flight.
		if (isStart || questListArgument == null || helper == null)
		{
			return;
		}
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		isStart = true;

		StartCoroutine(QuestStart());
	}

	/// <summary>クエスト開始 (バトルへ)</summary>
	private IEnumerator QuestStart()
	{
		// Same priority as ContentActive: the event quest id wins; otherwise QuestId must be set,
		// since its Value is read.
		bool isEvent = questListArgument.EventQuestId.HasValue;
		int questId;
		int needStamina;
		bool isClear;
		if (isEvent)
		{
			EventQuestData eventQuest = Singleton<DataManager>.Instance.GetEventQuestDataOfId(questListArgument.EventQuestId.Value);
			questId = eventQuest.QuestID;
			needStamina = eventQuest.NeedStamina;
			isClear = eventQuest.IsClear;
		}
		else
		{
			QuestData quest = Singleton<DataManager>.Instance.GetQuestDataOfId(questListArgument.QuestId.Value);
			questId = quest.QuestID;
			needStamina = quest.NeedStamina;
			isClear = quest.IsClear;
		}
		int deckNo = questListArgument.DeckNo;

		Singleton<UIModalManager>.Instance.StartLoadingAlpha();
		// The helper is sent by its player id along with the quest id and deck number.
		IEnumerator questStartRequest = Singleton<HTTPConnection>.Instance.RetryRequestQuestStart(Singleton<DataManager>.Instance.PlayerId.Value, questId, deckNo, helper.PlayerID, isEvent, HTTPConnection.DefaultTimeout);
		yield return StartCoroutine(questStartRequest);
		Singleton<UIModalManager>.Instance.StopLoading();
		NLResponse<QuestStartResponse> questStartResponse = questStartRequest.Current as NLResponse<QuestStartResponse>;

		if (questStartResponse.IsError)
		{
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(questStartResponse.ErrorCode, questStartResponse.ResponseErrorCode, "QuestStart"));
			}

			if (questStartResponse.IsFatalError)
			{
				StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
				yield break;
			}

			// Data update errors run the shared recovery with isEvent; only a recovery that asks
			// for the title scene ends the flow there.
			if (HTTPConnection.IsDataUpdateError(questStartResponse.ResponseErrorCode))
			{
				// 復帰動作(スタミナ不足などはユーザー情報を取り直す)
				IEnumerator recoveryApiRequest = Singleton<GameManager>.Instance.RecoveryAPIError(questStartResponse.ResponseErrorCode, isEvent);
				yield return StartCoroutine(recoveryApiRequest);
				RecoveryAPIErrorResponse raeResponse = recoveryApiRequest.Current as RecoveryAPIErrorResponse;
				if (raeResponse.ChangeTitleScene)
				{
					StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
					yield break;
				}
			}

			// Cleared so the start button works again after a non-fatal error.
			isStart = false;
			yield break;
		}

		// Stamina is spent locally only after the server has accepted the start.
		Singleton<DataManager>.Instance.StaminaConsumption(needStamina);

		// バトル情報を登録してバトルへ
		int ambition = Singleton<DataManager>.Instance.GetUnitDeckOfNo(deckNo).TotalAmbition();
		if (helper.LeaderUnit != null)
		{
			ambition += helper.LeaderUnit.Ambition;
		}
		// !isClear passes whether the quest was still uncleared when it was started.
		Singleton<DataManager>.Instance.SetBattleParameter(isEvent, !isClear, questId, ambition, deckNo, helper, questStartResponse.Data);
		StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Battle"));
	}
}
