/*
 * Shows the quests of one event named by a QuestListArgument, together with its banner, name and
 * remaining time, and forwards the chosen quest to the helper screen. The same argument object is
 * kept, has the chosen event quest ID written into it, and is passed on. The display fields are
 * cleared on both activation and deactivation, so a missing argument or unknown event leaves them
 * blank rather than stale. Selecting a quest while the unit box is over its limit opens a
 * two-button modal leading to the shop or to the unit screen instead.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// イベントクエストリストコンテンツ
/// </summary>
public class EventQuestListContent : NLContents 
{
	/// <summary>クエストイベントリスト</summary>
	[SerializeField]
	private QuestIndentListContent listContent;
	/// <summary>バナー</summary>
	[SerializeField]
	private Image bannerImage;
	/// <summary>クエストイベントテキスト</summary>
	[SerializeField]
	private Text eventText;
	/// <summary>クエストイベント期限テキスト</summary>
	[SerializeField]
	private Text limitTimeText;

	/// <summary>受取用コンテンツ情報</summary>
	QuestListArgument questListArgument;
	
	/// <summary>Active</summary>
	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);
		// Resetting first means a call with any other argument type leaves a blank screen, and
		// selectedNode then ignores taps.
		questListArgument = null;
		SetEmpty();

		if(arg is QuestListArgument)
		{
			questListArgument = (QuestListArgument)arg;
			// クエスト情報初期化
			questListArgument.QuestId = null;
			questListArgument.EventQuestId = null;

			bannerImage.sprite = questListArgument.EventBannerImage;
			// When the argument carries no banner, the resource manager's default event banner is
			// used.
			if (bannerImage.sprite == null)
			{
				bannerImage.sprite = NLResourceManager.Instance.EventBannerImage;
			}

			EventData eventData = DataManager.Instance.GetEventDataById(questListArgument.EventId);
			// For an unknown event ID, the name and time texts stay empty from SetEmpty, but the
			// node list is still requested.
			if (eventData != null)
			{
				eventText.text = eventData.MasterData.name;
				limitTimeText.text = Utility.GetLimitTimeString(eventData.RestTime);
			}
						
			var nodeList = DataManager.Instance.GetEventQuestNodeList(questListArgument.EventId);
			listContent.Active(contentType, nodeList, selectedNode, 250);
		}
	}
	
	/// <summary>Deactive</summary>
	public override void ContentDeactive(ContentTypes nextContent)
	{
		questListArgument = null;
		SetEmpty();
		// リストコンテンツリセット
		listContent.Deactive();
		
		base.ContentDeactive(nextContent);
	}
	
	/// <summary>ノードが選択された時の処理</summary>
	protected virtual void selectedNode(int itemCount, NodeController node)
	{
		// Taps are ignored until an activation has stored a QuestListArgument.
		if (questListArgument == null)
		{
			return;
		}

		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		// The unit-count check runs before any node is inspected, so no quest can be entered while
		// the box is over its limit.
		if(DataManager.Instance.IsUnitCountOver())
		{
			NLModalWindow modal = Singleton<UIModalManager>.Instance.CreateModalWindow();
			// The first button and callback lead to the shop for a box extension. The second leads
			// to the unit screen for merging or selling.
			modal.ShowDoubleButtonWindow("\nスラマーがいっぱいです。\nBOXの拡張を行うかスラマーの\n合成売却を行ってください","拡張する","合成売却", CallbackExtensionButtonTapped,CallBackSlammerButtonTapped);
			return;
		}

		if (node is QuestIndentListController)
		{
			QuestIndentListController questNode = node as QuestIndentListController;

			// Nodes that are not QuestIndentListController, or that have no ID, do nothing when
			// tapped.
			if(questNode.Id.HasValue)
			{
				// Arg側へquestIdを登録
				questListArgument.EventQuestId = questNode.Id.Value;

				// 詳細ページ(ヘルパーページ)へ
				Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.QuestHelper, questListArgument);
			}
		}
	}

	/// <summary>
	/// 表示リセット
	/// </summary>
	protected void SetEmpty()
	{
		eventText.text = string.Empty;
		limitTimeText.text = string.Empty;
		bannerImage.sprite = null;
	}
	
	/// <summary> 拡張ボタンが押下された時の処理(ショップへ遷移) </summary>
	public void CallbackExtensionButtonTapped()
	{
		// This uses the overload that pushes history, so this list is stacked if it is stackable.
		// The call is refused while a modal content is open.
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.ShopMain);
	}

	/// <summary> 合成売却ボタンが押下された時の処理(スラマーへ遷移) </summary>
	public void CallBackSlammerButtonTapped()
	{
		// Like the shop route, this goes through the history-pushing ShowContents overload.
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.SlammerMain);
	}
}
