/*
 * Lets the player change their nickname. The OK button starts one update coroutine at a time; it
 * checks the input, sends it to the server and, on success, stores it in DataManager and refreshes
 * the current-name label. requestCoroutine serves as the busy flag, so each exit that stays on
 * this screen clears it to allow another try. Deactivation stops and clears it. A missing player
 * id or a fatal API error sends the player to the Title scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UserInfoEditContent : NLContents
{
	[SerializeField]
	private InputField nameInputField;
	[SerializeField]
	private Text oldNameText;
	private Coroutine requestCoroutine;

	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);

		oldNameText.text = string.Format("現在の名前: <color=yellow>{0}</color>", Singleton<DataManager>.Instance.NickName);
	}

	public override void ContentDeactive(ContentTypes nextContent)
	{
		if (requestCoroutine != null)
		{
			StopCoroutine(requestCoroutine);
		}

		// The field is cleared even when nothing was running, so a new request can start on
		// return.
		requestCoroutine = null;
		base.ContentDeactive(nextContent);
	}

	private IEnumerator UserInfoUpdate()
	{
		if (!Singleton<DataManager>.Instance.PlayerId.HasValue)
		{
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
			}
			StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			requestCoroutine = null;
			yield break;
		}
		// The trimmed, cleaned name is written back to the field so the player sees what will be
		// sent; e.g. "  Bob  " becomes "Bob".
		string nickName = nameInputField.text.Trim();
		nickName = Utility.ReplaceIllegalCharacters(nickName);
		nameInputField.text = nickName;
		// The check runs after cleaning, so input of only spaces, or only characters removed by
		// cleaning, counts as empty.
		if (string.IsNullOrEmpty(nickName))
		{
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n名前が入力されていません。\n", "OK"));
			}
			requestCoroutine = null;
			yield break;
		}
		// A name for which IsSurrogate is true is rejected before any request is sent.
		if (nickName.IsSurrogate())
		{
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n特殊文字は使用できません。\n", "OK"));
			}
			requestCoroutine = null;
			yield break;
		}
		Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
		IEnumerator userUpdateRequest = Singleton<HTTPConnection>.Instance.RetryRequestUserUpdate(Singleton<DataManager>.Instance.PlayerId.Value, nickName, string.Empty);
		yield return StartCoroutine(userUpdateRequest);
		Singleton<UIModalManager>.Instance.StopLoading();
		// The response is the request enumerator's last yielded value, read through Current after
		// it finishes.
		NLResponse<UserUpdateResponse> userUpdateResponse = userUpdateRequest.Current as NLResponse<UserUpdateResponse>;
		if (userUpdateResponse.IsError)
		{
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(userUpdateResponse.ErrorCode, userUpdateResponse.ResponseErrorCode, "UserEdit"));
			}
			if (userUpdateResponse.IsFatalError)
			{
				StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
				yield break;
			}
			requestCoroutine = null;
			yield break;
		}
		// The local nickname changes only after the server accepts it.
		Singleton<DataManager>.Instance.SetNickName(nickName);
		using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
		{
			yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n名前を変更しました。\n", "OK"));
		}
		// The input is emptied and the label re-read from DataManager, so it shows the stored
		// name.
		nameInputField.text = string.Empty;
		oldNameText.text = string.Format("現在の名前: <color=yellow>{0}</color>", Singleton<DataManager>.Instance.NickName);
		requestCoroutine = null;
	}

	public void OkButtonTapped()
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		// Taps while an update is running are ignored.
		if (requestCoroutine == null)
		{
			requestCoroutine = StartCoroutine(UserInfoUpdate());
		}
	}
}
