/*
 * Lists event banners and opens an event's quest list on tap. ShowEventList first refreshes the
 * event list from the server when DataManager asks for it. It then loads each banner image one
 * after another and only then activates the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// イベントリストコンテンツ
/// </summary>
public class EventListContent : NLContents
{
	/// <summary>イベントバナーリスト</summary>
	[SerializeField]
	private EventBannerListContent listContent;

	/// <summary>Active</summary>
	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);

		StartCoroutine(ShowEventList());
	}

	/// <summary>Deactive</summary>
	public override void ContentDeactive(ContentTypes nextContent)
	{
		// リストコンテンツリセット
		listContent.Deactive();

		base.ContentDeactive(nextContent);
	}

	/// <summary>イベント情報を(必要なら取得し直して)バナー画像と共に表示</summary>
	private IEnumerator ShowEventList()
	{
		if (Singleton<DataManager>.Instance.IsGetEventList())
		{
			// The loading overlay covers the request and is stopped before any error window.
			Singleton<UIModalManager>.Instance.StartLoadingAlpha();
			IEnumerator eventQuestListRequest = Singleton<HTTPConnection>.Instance.RetryRequestEventQuestList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
			yield return StartCoroutine(eventQuestListRequest);
			Singleton<UIModalManager>.Instance.StopLoading();

			NLResponse<EventQuestListResponse> eventQuestListResponse = eventQuestListRequest.Current as NLResponse<EventQuestListResponse>;
			if (eventQuestListResponse.IsError)
			{
				using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
				{
					yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(eventQuestListResponse.ErrorCode, eventQuestListResponse.ResponseErrorCode, "EventQuest"));
				}
				// A non-fatal error falls through and the list is built from the event data
				// DataManager already holds.
				if (eventQuestListResponse.IsFatalError)
				{
					StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
					yield break;
				}
			}
			else
			{
				Singleton<DataManager>.Instance.SetEventQuestList(eventQuestListResponse.Data);
			}
		}

		List<EventBannerListNodeData> nodeList = Singleton<DataManager>.Instance.GetEventNodeList();
		// バナー画像の読み込み
		foreach (var data in nodeList)
		{
			IEnumerator imageRequest = Singleton<NLResourceManager>.Instance.GetEventBannerImage(data.Id);
			yield return StartCoroutine(imageRequest);
			ResourceLoadResponse response = imageRequest.Current as ResourceLoadResponse;
			data.BannerSprite = response.LoadImage;
		}
		listContent.Active(contentType, nodeList, selectedNode);
	}

	/// <summary>ノードが選択された時の処理</summary>
	protected virtual void selectedNode(int itemCount, NodeController node)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();

		if (node is EventBannerListNodeController)
		{
			EventBannerListNodeController eventNode = node as EventBannerListNodeController;
			// Nodes without an id do nothing beyond the tap sound.
			if (eventNode.Id.HasValue)
			{
				// A new QuestListArgument carries the event id and the already loaded banner
				// sprite to the event quest list.
				QuestListArgument arg = new QuestListArgument();
				arg.Sender = contentType;
				arg.EventId = eventNode.Id.Value;
				arg.EventBannerImage = eventNode.BannerSprite;
				Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.EventQuestList, arg);
			}
		}
	}
}
