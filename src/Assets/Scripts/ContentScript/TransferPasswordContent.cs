/*
 * Fetches a transfer password for the current player when the content opens and shows it in a text
 * field. Only one request runs at a time: activating again stops the running request first, and
 * deactivation stops it as well. Without a player id, or on a fatal API error, the player is told
 * and the scene changes to Title.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TransferPasswordContent : NLContents
{
	[SerializeField]
	private Text passwordText;
	private Coroutine requestCoroutine;

	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);

		// Placeholder text stays until the request finishes or fails.
		passwordText.text = "取得中・・・";
		// Stopping the previous request keeps two requests from writing to the text.
		if (requestCoroutine != null)
		{
			StopCoroutine(requestCoroutine);
		}
		requestCoroutine = StartCoroutine(PasswordRequest());
	}

	public override void ContentDeactive(ContentTypes nextContent)
	{
		if (requestCoroutine != null)
		{
			StopCoroutine(requestCoroutine);
		}

		base.ContentDeactive(nextContent);
	}

	private IEnumerator PasswordRequest()
	{
		if (!Singleton<DataManager>.Instance.PlayerId.HasValue)
		{
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
			}
			StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			// Clearing the field marks that no request is running.
			requestCoroutine = null;
			yield break;
		}
		Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
		IEnumerator passwordRequest = Singleton<HTTPConnection>.Instance.RetryRequestTransferPassword(Singleton<DataManager>.Instance.PlayerId.Value);
		yield return StartCoroutine(passwordRequest);
		Singleton<UIModalManager>.Instance.StopLoading();
		// The response is the request enumerator's last yielded value, read through Current after
		// it finishes.
		NLResponse<TransferPasswordResponse> transferPasswordResponse = passwordRequest.Current as NLResponse<TransferPasswordResponse>;
		if (transferPasswordResponse.IsError)
		{
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(transferPasswordResponse.ErrorCode, transferPasswordResponse.ResponseErrorCode, "Password"));
			}
			if (transferPasswordResponse.IsFatalError)
			{
				StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
				yield break;
			}
			// A non-fatal error stays on screen with a failure message in place of the password.
			passwordText.text = "パスワード取得できませんでした";
			requestCoroutine = null;
			yield break;
		}
		passwordText.text = transferPasswordResponse.Data.Password;
		requestCoroutine = null;
	}
}
