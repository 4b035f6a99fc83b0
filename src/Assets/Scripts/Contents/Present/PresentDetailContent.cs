/*
 * Shows one present with its comment and lets the player receive it. ReceiveButtonTapped starts
 * PresentGet at most once at a time, tracked by requestCoroutine. PresentGet sends the receive
 * request for presentId, applies the result to DataManager, and returns to the previous content on
 * success or on a non-fatal error. Fatal errors and a missing player id send the game back to the
 * title scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PresentDetailContent : NLContents {
	/// <summary>プレゼント内容 (一覧と同じ表示).</summary>
	[SerializeField] private PresentPageListNodeController presentInfo;
	/// <summary>コメント.</summary>
	[SerializeField] private Text commentText;

	/// <summary>表示中のプレゼントID.</summary>
	private int presentId;

	private Coroutine requestCoroutine = null;

	public override void ContentActive(ContentsArgument arg = null) {
		base.ContentActive(arg);

		PresentData present = null;
		// presentId keeps its earlier value if the argument is not a PresentListArgument; present
		// is then null and the view is cleared.
		if (arg is PresentListArgument) {
			presentId = (arg as PresentListArgument).PresentId;
			present = Singleton<DataManager>.Instance.GetPresentDataById(presentId);
		}

		presentInfo.UpdateItem(0, present == null ? null : new PresentPageListNodeData(0, present.PresentID, present));
		commentText.text = present == null ? string.Empty : present.Comment;
	}

	public override void ContentDeactive(ContentTypes nextContent) {
		// Stops a pending receive when leaving so it does not keep running after the content
		// closes.
		if (requestCoroutine != null) {
			StopCoroutine(requestCoroutine);
		}
		requestCoroutine = null;

		base.ContentDeactive(nextContent);
	}

	/// <summary>受け取るボタン.</summary>
	public void ReceiveButtonTapped() {
		Singleton<NLSoundManager>.Instance.SEButtonPlay();

		if (requestCoroutine == null) {
			requestCoroutine = StartCoroutine(PresentGet());
		}
	}

	/// <summary>表示中のプレゼントを1つ受け取り、一覧へ戻る.</summary>
	private IEnumerator PresentGet() {
		if (Singleton<DataManager>.Instance.PlayerId == null) {
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
			}

			requestCoroutine = null;

			StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			yield break;
		}

		Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
		var getRequest = Singleton<HTTPConnection>.Instance.RetryRequestPresentGet(Singleton<DataManager>.Instance.PlayerId.Value, presentId);
		yield return StartCoroutine(getRequest);
		Singleton<UIModalManager>.Instance.StopLoading();
		var presentGetResponse = getRequest.Current as NLResponse<PresentGetResponse>;

		if (presentGetResponse.IsError) {
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(presentGetResponse.ErrorCode, presentGetResponse.ResponseErrorCode, "Get"));
			}
			if (presentGetResponse.IsFatalError) {
				StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
				yield break;
			}

			// Data update errors run the shared recovery; only if it asks for the title scene does
			// the flow stop here, otherwise it returns to the previous content.
			if (HTTPConnection.IsDataUpdateError(presentGetResponse.ResponseErrorCode)) {
				var recoveryApiRequest = Singleton<GameManager>.Instance.RecoveryAPIError(presentGetResponse.ResponseErrorCode, false);
				yield return StartCoroutine(recoveryApiRequest);
				var raeResponse = recoveryApiRequest.Current as RecoveryAPIErrorResponse;
				if (raeResponse.ChangeTitleScene) {
					StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
					yield break;
				}
			}

			// Cleared before ReturnContents so ContentDeactive, which stops a non-null handle,
			// leaves this coroutine alone.
			requestCoroutine = null;

			Singleton<ContentsManager>.Instance.ReturnContents();
			yield break;
		}

		// The received data is applied and the present is removed from DataManager before the
		// message is shown.
		Singleton<DataManager>.Instance.ReceivePresent(presentGetResponse.Data);
		Singleton<DataManager>.Instance.RemovePresent(presentId);

		using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
			yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator(PresentListContent.ReceivedMessage(presentGetResponse), "OK"));
		}

		requestCoroutine = null;

		Singleton<ContentsManager>.Instance.ReturnContents();
	}
}
