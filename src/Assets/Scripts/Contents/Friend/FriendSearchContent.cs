/*
 * Looks up another player by the ID typed into the input field and, on a match, opens the friend
 * info screen in request mode. SearchButtonTapped sets isSearch and starts the SearchFriend
 * coroutine, and the flag blocks further taps until SetEmpty clears it with the input.
 * SearchFriend checks for a login, empty input and the player's own ID, then sends the request
 * behind a loading overlay. Errors end in a message, a return to Title, or a recovery call. On
 * success and on the Title paths isSearch stays set until the next activation calls SetEmpty.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// フレンド検索コンテンツ.
/// </summary>
public class FriendSearchContent : NLContents
{
	/// <summary>
	/// 入力エリア.
	/// </summary>
	[SerializeField]
	private InputField userIdInputField;

	/// <summary>
	/// 自分のIDテキスト.
	/// </summary>
	[SerializeField]
	private Text userIdText;

	/// <summary>
	/// 検索中かどうか.
	/// </summary>
	private bool isSearch;

	public override void ContentActive(ContentsArgument arg)
	{
		base.ContentActive(arg);
		// Resetting on every activation releases isSearch after a search that ended without
		// calling SetEmpty.
		this.SetEmpty();

		// ユーザーID.
		this.userIdText.text = string.Format("あなたのID:<color=red>{0}</color>", Singleton<DataManager>.Instance.UserId);
	}

	public override void ContentDeactive(ContentTypes nextContent)
	{
		base.ContentDeactive(nextContent);
	}

	public void SearchButtonTapped()
	{
		// This guard blocks re-entry: a second tap during a search returns silently, without the
		// button sound.
		if (this.isSearch)
		{
			return;
		}
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		this.isSearch = true;

		StartCoroutine(SearchFriend());
	}

	protected void SetEmpty()
	{
		this.isSearch = false;
		this.userIdInputField.text = string.Empty;
	}

	private IEnumerator SearchFriend()
	{
		// With no PlayerId the player must log in again. The message is shown and the scene goes
		// to Title, and isSearch is left set.
		if (!Singleton<DataManager>.Instance.PlayerId.HasValue)
		{
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
			}

			// The scene change is started without waiting for it, and this coroutine ends at once.
			StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			yield break;
		}

		var userId = this.userIdInputField.text;
		if (string.IsNullOrEmpty(userId))
		{
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\nIDを入力してください。\n", "OK"));
			}

			this.SetEmpty();
			yield break;
		}

		// An exact string match against the player's own UserId.
		if (Singleton<DataManager>.Instance.UserId == userId)
		{
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\nあなたのIDです。\n", "OK"));
			}

			this.SetEmpty();
			yield break;
		}

		Singleton<UIModalManager>.Instance.StartLoadingAlpha();
		var searchRequest = Singleton<HTTPConnection>.Instance.RetryRequestFriendSearch(Singleton<DataManager>.Instance.PlayerId.Value, userId);
		// StopLoading runs only after the request coroutine, including its retries, has finished.
		yield return StartCoroutine(searchRequest);
		Singleton<UIModalManager>.Instance.StopLoading();
		// The response is the last value yielded by the request enumerator.
		var friendSearchResponse = searchRequest.Current as NLResponse<FriendSearchResponse>;

		if (friendSearchResponse.IsError)
		{
			// 該当ユーザー無し.
			if (friendSearchResponse.ResponseErrorCode == APIErrorCode.InvalidUser)
			{
				// InvalidUser gets its own not-found message instead of the generic API error
				// window.
				using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
				{
					yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n該当IDのプレイヤーは\n見つかりませんでした。", "OK"));
				}
				this.SetEmpty();
				yield break;
			}

			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(friendSearchResponse.ErrorCode, friendSearchResponse.ResponseErrorCode, "Search"));
			}

			// A fatal error goes to Title after the error window and skips recovery.
			if (friendSearchResponse.IsFatalError)
			{
				StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
				yield break;
			}

			// A data update error runs RecoveryAPIError. Unless its response asks for Title,
			// control falls through to SetEmpty.
			if (HTTPConnection.IsDataUpdateError(friendSearchResponse.ResponseErrorCode))
			{
				// 復帰動作(ユーザー情報在籍チェックが主な目的).
				var recoveryApiRequest = Singleton<GameManager>.Instance.RecoveryAPIError(friendSearchResponse.ResponseErrorCode);
				yield return StartCoroutine(recoveryApiRequest);
				var raeResponse = recoveryApiRequest.Current as RecoveryAPIErrorResponse;
				if (raeResponse.ChangeTitleScene)
				{
					StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
					yield break;
				}
			}

			this.SetEmpty();
			yield break;
		}

		UnitCharacterData characterData = null;

		// Each level is null-checked; any missing part leaves characterData null.
		if (friendSearchResponse.Data != null
			&& friendSearchResponse.Data.FriendInfo != null
			&& friendSearchResponse.Data.FriendInfo.LeaderUnit != null)
		{
			characterData = Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(friendSearchResponse.Data.FriendInfo.LeaderUnit.UnitID);
		}

		// Missing info or an unknown leader unit ID gives the same not-found message as
		// InvalidUser.
		if (characterData == null)
		{
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n該当IDのプレイヤーは\n見つかりませんでした。", "OK"));
			}

			this.SetEmpty();
			yield break;
		}

		var friend = friendSearchResponse.Data.FriendInfo;
		var arg = new FriendInfoArgument();
		// The friend data is built with the resolved leader character and sent in Request mode.
		arg.SetData(friend.FriendDataCopy(characterData), FriendInfoTypes.Request);
		arg.Sender = this.contentType;
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.FriendInfo, arg);
	}
}
