/*
 * Shows helper players for the chosen quest and passes the pick on to deck selection. On each
 * activation it clears HelperId in the shared QuestListArgument and stores the argument in
 * DataManager. ShowHelperList then refetches helpers when DataManager says so and activates the
 * list. Selecting a helper writes its id into the same argument and opens DeckSelect with it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// クエストヘルパー(助っ人選択)コンテンツ
/// </summary>
public class QuestHelperContent : NLContents
{
	/// <summary>ヘルパーリスト</summary>
	[SerializeField]
	private PlayerListContent listContent;

	/// <summary>受取用コンテンツ情報</summary>
	QuestListArgument questListArgument;

	/// <summary>Active</summary>
	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);
		questListArgument = arg as QuestListArgument;

		if (questListArgument != null)
		{
			// ヘルパー情報初期化
			questListArgument.HelperId = null;
			// Stored in DataManager after HelperId is cleared, so a choice from an earlier visit
			// is not kept.
			Singleton<DataManager>.Instance.SetQuestDetail(questListArgument);

			StartCoroutine(ShowHelperList());
		}
	}

	/// <summary>Deactive</summary>
	public override void ContentDeactive(ContentTypes nextContent)
	{
		// リストコンテンツリセット
		listContent.Deactive();

		base.ContentDeactive(nextContent);
	}

	/// <summary>戻り先(クエストリスト)へ渡す引数</summary>
	public override ContentsArgument ReturnContentsArgument()
	{
		return questListArgument;
	}

	/// <summary>ヘルパー情報を(必要なら取得し直して)表示</summary>
	private IEnumerator ShowHelperList()
	{
		if (Singleton<DataManager>.Instance.IsGetHelper())
		{
			Singleton<UIModalManager>.Instance.StartLoadingAlpha();
			IEnumerator helperRequest = Singleton<HTTPConnection>.Instance.RetryRequestGetQuestFriend(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
			yield return StartCoroutine(helperRequest);
			Singleton<UIModalManager>.Instance.StopLoading();

			NLResponse<GetQuestFriendResponse> helperResponse = helperRequest.Current as NLResponse<GetQuestFriendResponse>;
			if (helperResponse.IsError)
			{
				using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
				{
					yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(helperResponse.ErrorCode, helperResponse.ResponseErrorCode, "QuestHelper"));
				}
				if (helperResponse.IsFatalError)
				{
					StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
				}
				// Any error ends here without activating the list, fatal or not.
				yield break;
			}
			Singleton<DataManager>.Instance.SetQuestHelper(helperResponse.Data);
		}

		// Only the selection callback is given; the last two arguments are null.
		listContent.Active(Singleton<DataManager>.Instance.GetHelperNodeList(), contentType, selectedNode, null, null);
	}

	/// <summary>ノードが選択された時の処理</summary>
	protected virtual void selectedNode(int itemCount, NodeController node)
	{
		// Ignores taps when the content was opened without a QuestListArgument.
		if (questListArgument == null)
		{
			return;
		}

		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		if (node is PlayerListNodeController)
		{
			PlayerListNodeController helperNode = node as PlayerListNodeController;
			// The chosen id is written into the shared argument, which DeckSelectContent then uses
			// to look up the helper.
			if (helperNode.Id.HasValue)
			{
				// Arg側へhelperIdを登録
				questListArgument.HelperId = helperNode.Id.Value;

				// デッキ選択へ
				Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.DeckSelect, questListArgument);
			}
		}
	}
}
