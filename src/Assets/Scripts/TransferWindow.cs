/*
 * Sends the entered password as a transfer request and shows the outcome in modal windows. On
 * success it stores the returned user and player IDs, deletes lock data and closes.
 * requestCoroutine marks a request in progress, and every path that keeps the window open resets
 * it. CloseWindow raises OnWindowClosed before destroying the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TransferWindow : MonoBehaviour
{
	public delegate void WindowClosed();
	public event WindowClosed OnWindowClosed;

	Coroutine requestCoroutine;

	[SerializeField] protected InputField passwordInputField;

	public void OkButtonTapped()
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();

		// Ignores taps while a request is still running, so one password is never sent twice at
		// once.
		if(requestCoroutine != null)
			return;
		requestCoroutine = StartCoroutine(RequestTransfer());
	}
	public void CancelButtonTapped()
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		CloseWindow();
	}

	IEnumerator RequestTransfer()
	{
		string password = passwordInputField.text;
		if(string.IsNullOrEmpty(password))
		{
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\nパスワードを入力してください\n", "OK"));
			}
			requestCoroutine = null;
			yield break;
		}

		Singleton<UIModalManager>.Instance.StartLoadingAlpha();
		IEnumerator transferRequest = Singleton<HTTPConnection>.Instance.RetryRequestTransfer(password);
		yield return StartCoroutine(transferRequest);
		Singleton<UIModalManager>.Instance.StopLoading();
		
		// The response is read as the value the request enumerator yielded last once it finished.
		var transferResponse = transferRequest.Current as NLResponse<TransferResponse>;
		if(transferResponse.IsError)
		{
			if(transferResponse.ResponseErrorCode == APIErrorCode.Inconsistent)
			{
				using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
				{
					yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n無効なパスワードです。\n", "OK"));
				}
			}
			else
			{
				using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
				{
					yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(transferResponse.ErrorCode, transferResponse.ResponseErrorCode, "Transfer"));
				}
			}
			// A fatal error closes the window after the message; other errors leave it open for
			// another try.
			if(transferResponse.IsFatalError)
			{
				CloseWindow();
				yield break;
			}
			requestCoroutine = null;
			yield break;
		}

		Singleton<DataManager>.Instance.UpdateUserId(transferResponse.Data.UserID);
		Singleton<DataManager>.Instance.UpdatePlayerId(transferResponse.Data.PlayerID);
		Singleton<DataManager>.Instance.DeleteLockData();

		// The using block disposes each modal window once the user dismisses it.
		using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
		{
			yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator(string.Format("\n機種変更が完了しました。\n\n新しいあなたのIDは\n{0}\n", transferResponse.Data.UserID), "OK"));
		}
		requestCoroutine = null;
		CloseWindow();
	}
	protected void CloseWindow()
	{
		if(OnWindowClosed != null)
			OnWindowClosed();
		Destroy(gameObject);
	}
}
