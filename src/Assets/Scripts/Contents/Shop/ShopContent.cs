/*
 * Offers buying diamonds, a full stamina refill and a slammer box extension. The two
 * diamond-spending actions share SpendDiaButtonTapped and SpendDia. A refusal message or too few
 * diamonds ends with a notice; otherwise the player confirms and the given request coroutine runs.
 * repairCoroutine is the single guard for both, so only one spend flow runs at a time, and it is
 * cleared on each exit path of SpendDia.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ショップ (ダイヤ購入・スタミナ回復・スラマーBOX拡張).
/// </summary>
public class ShopContent : NLContents
{
	/// <summary>
	/// スタミナ回復コルーチン.
	/// </summary>
	private Coroutine repairCoroutine;

	public override void ContentDeactive(ContentTypes nextContent)
	{
		if (repairCoroutine != null)
		{
			StopCoroutine(repairCoroutine);
		}
		repairCoroutine = null;

		base.ContentDeactive(nextContent);
	}

	/// <summary>
	/// ダイヤ購入ボタン.
	/// </summary>
	public void PurchaseButtonTapped()
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.ProductList);
	}

	/// <summary>
	/// スタミナ回復ボタン (スタミナが満タンかどうかはサーバーが判定する).
	/// </summary>
	public void StaminaRepairButtonTapped()
	{
		int point = Singleton<DataManager>.Instance.StaminaRepairPoint;
		// No refusal is passed here, so only the diamond count is checked before confirming.
		this.SpendDiaButtonTapped(point, null, string.Format("\nダイヤを{0}個使って\nスタミナを全回復しますか？", point), Singleton<DataManager>.Instance.StaminaRepairEnumerator);
	}

	/// <summary>
	/// スラマーBOX拡張ボタン.
	/// </summary>
	public void BoxExtensionButtonTapped()
	{
		int point = Singleton<DataManager>.Instance.SlammerBoxExtensionPoint;
		// At the maximum extension the FrameMax error message is used as the refusal, and the
		// diamond check is skipped.
		string refusal = Singleton<DataManager>.Instance.IsSlammerBoxMaxExtension ? Utility.GetAPIErrorMessage(APIErrorCode.FrameMax) : null;
		this.SpendDiaButtonTapped(point, refusal, string.Format("\nダイヤを{0}個使って\nスラマーBOXを{1}枠拡張しますか？", point, Singleton<DataManager>.Instance.SlammerBoxExtensionCount), this.BoxExtensionRequest);
	}

	private void SpendDiaButtonTapped(int point, string refusal, string question, Func<IEnumerator> request)
	{
		// Taps while either spend flow is running are ignored, including the tap sound.
		if (repairCoroutine != null)
		{
			return;
		}
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		repairCoroutine = StartCoroutine(this.SpendDia(point, refusal, question, request));
	}

	/// <summary>
	/// 断る理由がなくダイヤが足りていれば、確認してからダイヤを使う通信をする.
	/// </summary>
	private IEnumerator SpendDia(int point, string refusal, string question, Func<IEnumerator> request)
	{
		// An earlier refusal wins over the diamond check; for example, a box at maximum shows the
		// FrameMax message even when diamonds are short.
		if (refusal == null && !Singleton<DataManager>.Instance.IsCheckDia(point))
		{
			refusal = "\nダイヤが足りません。\n";
		}
		if (refusal != null)
		{
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator(refusal, "OK"));
			}

			repairCoroutine = null;
			yield break;
		}

		using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
		{
			yield return StartCoroutine(window.ShowDoubleButtonWindowEnumerator(question, "はい", "いいえ"));
			// Button index 0 is the first button, はい; any other answer cancels without a request.
			if (window.ButtonIndex != 0)
			{
				repairCoroutine = null;
				yield break;
			}
		}

		// The request runs to completion, success or error, before the guard is cleared.
		yield return StartCoroutine(request());
		repairCoroutine = null;
	}

	/// <summary>
	/// スラマーBOX拡張の通信 (拡張後の枠数とダイヤはユーザー情報で受け取る).
	/// </summary>
	private IEnumerator BoxExtensionRequest()
	{
		Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
		var extensionRequest = Singleton<HTTPConnection>.Instance.RetryRequestSlammerBoxExtension(Singleton<DataManager>.Instance.PlayerId.Value);
		yield return StartCoroutine(extensionRequest);
		Singleton<UIModalManager>.Instance.StopLoading();
		var userInfoResponse = extensionRequest.Current as NLResponse<UserInfoResponse>;

		if (userInfoResponse.IsError)
		{
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(userInfoResponse.ErrorCode, userInfoResponse.ResponseErrorCode, "Extension"));
			}
			// 致命的なエラーは終了
			if (userInfoResponse.IsFatalError)
			{
				StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
				yield break;
			}
			if (HTTPConnection.IsDataUpdateError(userInfoResponse.ResponseErrorCode))
			{
				var recoveryApiRequest = Singleton<GameManager>.Instance.RecoveryAPIError(userInfoResponse.ResponseErrorCode, false);
				yield return StartCoroutine(recoveryApiRequest);
				// The title scene is loaded only when recovery asks for it; either way the error
				// path ends without SetUserInfo.
				if ((recoveryApiRequest.Current as RecoveryAPIErrorResponse).ChangeTitleScene)
				{
					StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
				}
			}
			yield break;
		}

		// The response's user info is stored first, so the message reads the new MaxUnitCount.
		Singleton<DataManager>.Instance.SetUserInfo(userInfoResponse.Data);
		using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
		{
			yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator(string.Format("\nスラマーBOXを拡張しました。\n(最大{0}体)", Singleton<DataManager>.Instance.MaxUnitCount), "OK"));
		}
	}
}
