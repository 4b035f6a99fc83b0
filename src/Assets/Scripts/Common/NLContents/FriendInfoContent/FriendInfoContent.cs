/*
 * Screen content for acting on another player's friendship. ContentActive stores the
 * FriendInfoArgument and labels the action button by its type, and the action or reject button
 * starts FriendAction. FriendAction confirms with the player and sends the matching friend API
 * through Request. On success it updates DataManager's friend lists, reports the result and
 * returns to the previous content. requestCoroutine marks a running action: it blocks further taps
 * until cleared and lets ContentDeactive stop it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// フレンド情報 (申請・許可・解除・申請取消)
/// </summary>
public class FriendInfoContent : NLContents
{

	#region serialize
	[SerializeField] private SlammerDetailController detailController;
	/// <summary>実行ボタンの表示</summary>
	[SerializeField] private Text actionButtonText;
	/// <summary>拒否ボタン (申請許可の時だけ表示)</summary>
	[SerializeField] private GameObject rejectButton;
	#endregion

	#region Privateメンバ変数

	private FriendInfoArgument param;

	private Coroutine requestCoroutine;

	#endregion

	#region Publicメソッド
	public override void ContentActive(ContentsArgument arg)
	{
		base.ContentActive(arg);

		param = arg as FriendInfoArgument;
		detailController.UpdateFriendInfo(param);
		// A missing or wrong-type argument leaves param null, giving an empty label, a hidden
		// reject button and buttons that do nothing.
		actionButtonText.text = (param == null) ? string.Empty : ActionName(param.InfoType);
		rejectButton.SetActive(param != null && param.InfoType == FriendInfoTypes.Permit);
	}

	public override void ContentDeactive(ContentTypes nextContent)
	{
		if (requestCoroutine != null)
		{
			StopCoroutine(requestCoroutine);
		}
		requestCoroutine = null;

		detailController.Deactive();

		base.ContentDeactive(nextContent);
	}
	#endregion

	#region イベント
	/// <summary>申請・許可・解除・申請取消</summary>
	public void ActionButtonTapped()
	{
		// A running action blocks a second one, so a double tap cannot send two requests.
		if (param == null || requestCoroutine != null)
		{
			return;
		}
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		requestCoroutine = StartCoroutine(FriendAction(false));
	}

	/// <summary>申請の拒否</summary>
	public void RejectButtonTapped()
	{
		if (param == null || param.InfoType != FriendInfoTypes.Permit || requestCoroutine != null)
		{
			return;
		}
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		requestCoroutine = StartCoroutine(FriendAction(true));
	}
	#endregion

	#region Privateメソッド
	/// <summary>
	/// Used for both the button label and the dialog messages; a type not listed gives an empty
	/// string.
	/// </summary>
	private static string ActionName(FriendInfoTypes type)
	{
		switch (type)
		{
			case FriendInfoTypes.Request:	return "フレンド申請";
			case FriendInfoTypes.Permit:	return "許可";
			case FriendInfoTypes.Delete:	return "フレンド解除";
			case FriendInfoTypes.Cancel:	return "申請取消";
		}
		return string.Empty;
	}

	private IEnumerator FriendAction(bool reject)
	{
		// Without a player ID no request is sent; the player is told to log in again and is sent
		// to the title scene.
		if (!Singleton<DataManager>.Instance.PlayerId.HasValue)
		{
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
			}

			StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			yield break;
		}

		string action = reject ? "申請拒否" : ActionName(param.InfoType);
		using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
		{
			yield return StartCoroutine(window.ShowDoubleButtonWindowEnumerator(string.Format("\n{0}さんの\n{1}をしますか？", param.NickName, action), "はい", "いいえ"));
			// Any choice other than the first button, はい, cancels and frees the guard so the
			// button works again.
			if (window.ButtonIndex != 0)
			{
				requestCoroutine = null;
				yield break;
			}
		}

		int playerId = Singleton<DataManager>.Instance.PlayerId.Value;
		IEnumerator request;
		// Reject on a Permit falls through to the last branch with Delete, so refusing an
		// application uses the release API.
		if (param.InfoType == FriendInfoTypes.Request)
		{
			request = Request<FriendRequestResponse>(Singleton<HTTPConnection>.Instance.RetryRequestFriendRequest(playerId, param.PlayerId), "FriendRequest");
		}
		else if (param.InfoType == FriendInfoTypes.Permit && !reject)
		{
			request = Request<FriendPermitResponse>(Singleton<HTTPConnection>.Instance.RetryRequestFriendPermit(playerId, param.PlayerId), "FriendPermit");
		}
		else if (param.InfoType == FriendInfoTypes.Cancel)
		{
			request = Request<FriendCancelResponse>(Singleton<HTTPConnection>.Instance.RetryRequestFriendCancel(playerId, param.PlayerId), "FriendCancel");
		}
		else
		{
			// 解除と拒否
			request = Request<FriendReleaseResponse>(Singleton<HTTPConnection>.Instance.RetryRequestFriendRelease(playerId, param.PlayerId), "FriendRelease");
		}
		yield return StartCoroutine(request);
		// Request ends on the response only on success; every failure path in it ends on null
		// after it has already handled the error.
		if (request.Current == null)
		{
			yield break;
		}

		// 通信成功: 手元のフレンド情報へ反映
		switch (param.InfoType)
		{
			case FriendInfoTypes.Request:
				Singleton<DataManager>.Instance.AddRequestFriend(param.Friend);
				break;
			case FriendInfoTypes.Permit:
				if (!reject)
				{
					var friend = (request.Current as NLResponse<FriendPermitResponse>).Data.FriendInfo;
					if (friend != null)
					{
						// The returned friend is copied with character data looked up by its
						// leader unit's ID; if the reply has no friend, one is built from the
						// screen's argument.
						friend = friend.FriendDataCopy(Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(friend.LeaderUnit.UnitID));
					}
					else
					{
						friend = new FriendData(param.PlayerId, param.UserId, param.NickName, param.PlayerLevel, 0, param.LeaderUnit, FriendCondition.Friend);
					}
					Singleton<DataManager>.Instance.AddFriend(friend);
				}
				// Runs for both accept and reject, so the application leaves the pending list
				// either way.
				Singleton<DataManager>.Instance.DeleteConfirmFriend(param.PlayerId);
				break;
			case FriendInfoTypes.Delete:
				Singleton<DataManager>.Instance.DeleteFriend(param.PlayerId);
				break;
			case FriendInfoTypes.Cancel:
				Singleton<DataManager>.Instance.DeleteRequestFriend(param.PlayerId);
				break;
		}

		using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
		{
			yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator(string.Format("\n{0}さんの\n{1}をしました。", param.NickName, action), "OK"));
		}

		requestCoroutine = null;
		Singleton<ContentsManager>.Instance.ReturnContents();
	}

	/// <summary>
	/// 通信とエラー処理 (成功した時だけ最後に NLResponse を返す)
	/// </summary>
	private IEnumerator Request<T>(IEnumerator request, string tag) where T : APIResponse, new()
	{
		// The loading overlay covers only the HTTP coroutine, whose last yielded value is then
		// read as NLResponse<T>.
		Singleton<UIModalManager>.Instance.StartLoadingAlpha();
		yield return StartCoroutine(request);
		Singleton<UIModalManager>.Instance.StopLoading();
		var response = request.Current as NLResponse<T>;

		if (!response.IsError)
		{
			yield return response;
			yield break;
		}

		using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
		{
			yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(response.ErrorCode, response.ResponseErrorCode, tag));
		}

		// A fatal error sends the player to the title scene; the null yield leaves the caller's
		// Current null so the caller stops.
		if (response.IsFatalError)
		{
			StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			yield return null;
			yield break;
		}

		// For a data-update error GameManager's recovery runs first, and it may send the player to
		// the title scene instead of back.
		if (HTTPConnection.IsDataUpdateError(response.ResponseErrorCode))
		{
			// 復帰動作(フレンド一覧を取り直す)
			var recoveryApiRequest = Singleton<GameManager>.Instance.RecoveryAPIError(response.ResponseErrorCode);
			yield return StartCoroutine(recoveryApiRequest);
			var raeResponse = recoveryApiRequest.Current as RecoveryAPIErrorResponse;
			if (raeResponse.ChangeTitleScene)
			{
				StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
				yield return null;
				yield break;
			}
		}

		// Other errors clear the guard and return to the previous content; the final null marks
		// failure for FriendAction.
		requestCoroutine = null;
		Singleton<ContentsManager>.Instance.ReturnContents();
		yield return null;
	}
	#endregion
}
