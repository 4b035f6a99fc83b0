/*
 * Lists the player's pending presents, opens a detail screen for a tapped entry, and runs the
 * receive-all flow as a coroutine. The receive-all coroutine checks local state first, then calls
 * the all-get API behind a loading overlay. It stores the received items and shows a summary, then
 * fetches the present list again and reopens this screen so the list is rebuilt. requestCoroutine
 * is shared between the tap handler, the coroutine and deactivation, and keeps a second
 * receive-all run from starting while one is going.
 */
using System.Collections;
using System.Text;
using UnityEngine;

public class PresentListContent : NLContents {
	[SerializeField] private PresentPageListContent listContent;

	/// <summary>
	/// Non-null while PresentAllGet is running; AllGetButtonTapped starts nothing while it is set.
	/// </summary>
	private Coroutine requestCoroutine = null;

	public override void ContentActive(ContentsArgument arg = null) {
		base.ContentActive(arg);

		var nodeList = Singleton<DataManager>.Instance.GetPresentNodeList();
		// selectedNode is passed as the tap callback, so tapping a list entry leads to the detail
		// screen.
		listContent.Active(nodeList, contentType, selectedNode);
	}

	public override void ContentDeactive(ContentTypes nextContent) {
		// Stopping the coroutine here keeps a receive-all run from carrying on with its dialogs
		// and requests after the screen has closed.
		if (requestCoroutine != null) {
			StopCoroutine(requestCoroutine);
		}
		requestCoroutine = null;

		listContent.Deactive();

		base.ContentDeactive(nextContent);
	}

	protected virtual void selectedNode(int itemCount, NodeController node) {
		Singleton<NLSoundManager>.Instance.SEButtonPlay();

		if (node is PresentPageListNodeController) {
			var castNode = node as PresentPageListNodeController;
			// Entries without an id are ignored; an entry with an id opens the detail screen, with
			// this content as sender.
			if (castNode.Id != null) {
				var arg = new PresentListArgument();
				arg.Sender = contentType;
				arg.PresentId = castNode.Id.Value;
				Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.PresentDetail, arg);
			}
		}
	}

	public void AllGetButtonTapped() {
		Singleton<NLSoundManager>.Instance.SEButtonPlay();

		if (requestCoroutine == null) {
			requestCoroutine = StartCoroutine(PresentAllGet ());
		}
	}

	private IEnumerator PresentAllGet() {
		// With nothing to receive, no request is sent and the player only sees a one-button
		// notice.
		if (Singleton<DataManager>.Instance.PresentList.Count == 0) {
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\nプレゼントはありません\n", "OK"));
			}

			requestCoroutine = null;

			yield break;
		}

		// The request needs the player id, so without one the player is sent back to the title
		// scene after the notice.
		if (Singleton<DataManager>.Instance.PlayerId == null) {
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
			}

			requestCoroutine = null;

			StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			yield break;
		}

		Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
		var allGetRequest = Singleton<HTTPConnection>.Instance.RetryRequestPresentAllGet(Singleton<DataManager>.Instance.PlayerId.Value);
		yield return StartCoroutine(allGetRequest);
		Singleton<UIModalManager>.Instance.StopLoading();
		// The retry coroutine's last yielded value is read as the response, so Current is only
		// taken after that coroutine has finished.
		var presentGetResponse = allGetRequest.Current as NLResponse<PresentGetResponse>;

		if (presentGetResponse.IsError) {
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(presentGetResponse.ErrorCode, presentGetResponse.ResponseErrorCode, "Allget"));
			}
			if (presentGetResponse.IsFatalError) {
				StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
				yield break;
			}

			// For data-update errors the recovery step runs after the error window; unless it asks
			// for the title scene, the flow goes on to reopen this screen.
			if (HTTPConnection.IsDataUpdateError(presentGetResponse.ResponseErrorCode)) {
				var recoveryApiRequest = Singleton<GameManager>.Instance.RecoveryAPIError(presentGetResponse.ResponseErrorCode, false);
				yield return StartCoroutine(recoveryApiRequest);
				var raeResponse = recoveryApiRequest.Current as RecoveryAPIErrorResponse;
				if (raeResponse.ChangeTitleScene) {
					StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
					yield break;
				}
			}

			requestCoroutine = null;

			Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.PresentList, null, true);
			yield break;
		}

		// The received items are stored first and the local present list is then emptied, both
		// before the summary window is shown.
		Singleton<DataManager>.Instance.ReceivePresent(presentGetResponse.Data);
		Singleton<DataManager>.Instance.RemoveAllPresent();

		using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
			yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator(ReceivedMessage(presentGetResponse), "OK"));
		}

		Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
		// After receiving, the list is requested again so that SetPresentList replaces the emptied
		// local list with the server's list.
		var presentListRequest = Singleton<HTTPConnection>.Instance.RetryRequestPresentList(Singleton<DataManager>.Instance.PlayerId.Value);
		yield return StartCoroutine(presentListRequest);
		Singleton<UIModalManager>.Instance.StopLoading();
		var presentListResponse = presentListRequest.Current as NLResponse<PresentListResponse>;

		if (presentListResponse.IsError) {
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(presentListResponse.ErrorCode, presentListResponse.ResponseErrorCode, "Present"));
			}
			if (presentListResponse.IsFatalError) {
				StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
				yield break;
			}

			requestCoroutine = null;

			Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.PresentList, null, true);
			yield break;
		}

		Singleton<DataManager>.Instance.SetPresentList(presentListResponse.Data);

		requestCoroutine = null;

		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.PresentList, null, true);
	}

	/// <summary>受け取ったプレゼントのメッセージ (一括受け取りと詳細からの受け取りで共通).</summary>
	public static string ReceivedMessage(NLResponse<PresentGetResponse> presentGetResponse) {
		// Builds a header line followed by one line for each positive amount and one for a
		// non-empty unit list; for example, a point of 0, money of 500 and two units give three
		// lines: the header, the money line and the unit line.
		var builder = new StringBuilder();
		builder.AppendLine("プレゼントを受け取りました");
		if (presentGetResponse.Data.PresentPoint > 0) {
			builder.AppendLine(string.Format ("ダイヤ {0}個", presentGetResponse.Data.PresentPoint));
		}
		if (presentGetResponse.Data.PresentMoney > 0) {
			builder.AppendLine(string.Format ("お金 {0}G", presentGetResponse.Data.PresentMoney));
		}
		if (presentGetResponse.Data.PresentFriendPoint > 0) {
			builder.AppendLine(string.Format ("フレンドP {0}P", presentGetResponse.Data.PresentFriendPoint));
		}
		if (presentGetResponse.Data.UnitList.Count > 0) {
			builder.AppendLine(string.Format ("スラマー {0}体", presentGetResponse.Data.UnitList.Count));
		}
		return builder.ToString();
	}
}
