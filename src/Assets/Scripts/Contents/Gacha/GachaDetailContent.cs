/*
 * Shows one gacha picked by id and plays it through a coroutine started by the play button.
 * ContentActive loads the gacha data and fills the view. PlayButtonTapped starts GachaPlay, which
 * checks login, availability, box space and currency, asks for confirmation, and sends the play
 * request. On success it stores the new currency and units and moves to the result content. The
 * playCoroutine field blocks a second play while one is running, and ContentDeactive stops any
 * play still in progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ詳細.
/// </summary>
public class GachaDetailContent : NLContents
{
	/// <summary>
	/// バナー画像.
	/// </summary>
	[SerializeField]
	private Image bannerImage;

	/// <summary>
	/// ガチャ名.
	/// </summary>
	[SerializeField]
	private Text nameText;

	/// <summary>
	/// 1回のコスト.
	/// </summary>
	[SerializeField]
	private Text costText;

	/// <summary>
	/// 所持ポイント.
	/// </summary>
	[SerializeField]
	private Text pointText;

	/// <summary>
	/// 表示中のガチャ.
	/// </summary>
	private GachaData gacha;

	/// <summary>
	/// ガチャ実行コルーチン.
	/// </summary>
	private Coroutine playCoroutine;

	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);

		// Reset first so that an argument of another type leaves the view empty instead of showing
		// the previous gacha.
		this.gacha = null;
		if (arg is GachaDetailArgument)
		{
			this.gacha = Singleton<DataManager>.Instance.GetGachaData(((GachaDetailArgument)arg).GachaId);
		}
		this.UpdateView();
	}

	public override void ContentDeactive(ContentTypes nextContent)
	{
		if (playCoroutine != null)
		{
			StopCoroutine(playCoroutine);
		}
		playCoroutine = null;

		base.ContentDeactive(nextContent);
	}

	/// <summary>
	/// ガチャを回すボタン.
	/// </summary>
	public void PlayButtonTapped()
	{
		// A running coroutine blocks double taps. Every exit of GachaPlay clears the field again,
		// except the exits that change to the title scene.
		if (this.gacha == null || playCoroutine != null)
		{
			return;
		}
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		playCoroutine = StartCoroutine(this.GachaPlay());
	}

	/// <summary>
	/// 表示の更新.
	/// </summary>
	private void UpdateView()
	{
		if (this.gacha == null)
		{
			this.bannerImage.sprite = null;
			this.nameText.text = string.Empty;
			this.costText.text = string.Empty;
			this.pointText.text = string.Empty;
			return;
		}

		this.bannerImage.sprite = Singleton<DataManager>.Instance.GetGachaBannerImage(this.gacha.GachaID);
		this.nameText.text = this.gacha.Name;
		this.costText.text = this.CostString(this.gacha.CostNum);
		// The held amount matches the currency the gacha costs: diamonds for a diamond gacha,
		// friend points otherwise.
		this.pointText.text = "所持 " + this.CostString(this.gacha.IsDiaGacha ? Singleton<DataManager>.Instance.Dia : Singleton<DataManager>.Instance.FriendPoint);
	}

	private string CostString(int value)
	{
		// The label and suffix follow the gacha type, so the same value reads as diamonds on a
		// diamond gacha and as friend points on any other.
		return string.Format(this.gacha.IsDiaGacha ? "ダイヤ{0}個" : "フレンドポイント{0}p", value);
	}

	/// <summary>
	/// ガチャを回す.
	/// </summary>
	private IEnumerator GachaPlay()
	{
		// No request can be sent without a player id, so the player is told to log in again and
		// taken to the title scene.
		if (!Singleton<DataManager>.Instance.PlayerId.HasValue)
		{
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
			}

			StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			yield break;
		}

		// When the game manager reports plays as unavailable, a notice is shown and the coroutine
		// ends without spending anything.
		if (!Singleton<GameManager>.Instance.GachaEnable)
		{
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\nただいまのお時間は、\nガチャをご利用いただけません。\n", "OK"));
			}

			playCoroutine = null;
			yield break;
		}

		// BOXに入りきらない.
		if (Singleton<DataManager>.Instance.GetUnitCount() + this.gacha.LotteryCount > Singleton<DataManager>.Instance.MaxUnitCount)
		{
			// The box check fails when current units plus the units one play draws exceed the box
			// size, for example 98 held plus 5 drawn against a maximum of 100. The chosen button
			// index is read before the window is disposed.
			int buttonIndex;
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowDoubleButtonWindowEnumerator("\nスラマーがいっぱいです。\nBOXの拡張を行うかスラマーの\n合成売却を行ってください", "拡張する", "合成売却"));
				buttonIndex = window.ButtonIndex;
			}

			playCoroutine = null;
			// Button 0 opens the shop content; any other button opens the unit content.
			Singleton<ContentsManager>.Instance.ShowContents(buttonIndex == 0 ? ContentTypes.ShopMain : ContentTypes.SlammerMain);
			yield break;
		}

		// ポイント不足.
		bool enough = this.gacha.IsDiaGacha
			? Singleton<DataManager>.Instance.IsCheckDia(this.gacha.CostNum)
			: Singleton<DataManager>.Instance.IsCheckFriendPoint(this.gacha.CostNum);
		// Affordability is decided by the data manager, for whichever currency this gacha uses.
		if (!enough)
		{
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator(this.gacha.IsDiaGacha ? "\nダイヤが足りません。\n" : "\nフレンドポイントが足りません。\n", "OK"));
			}

			playCoroutine = null;
			yield break;
		}

		using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
		{
			yield return StartCoroutine(window.ShowDoubleButtonWindowEnumerator(string.Format("\n{0}を使って\n{1}を回しますか？", this.CostString(this.gacha.CostNum), this.gacha.Name), "はい", "いいえ"));
			// Any button other than the first cancels the play, and nothing is spent.
			if (window.ButtonIndex != 0)
			{
				playCoroutine = null;
				yield break;
			}
		}

		Singleton<NLSoundManager>.Instance.SEGachaStartPlay();
		// A loading overlay covers the request and is stopped right after it, before any result or
		// error window appears.
		Singleton<UIModalManager>.Instance.StartLoadingAlpha();
		var playRequest = Singleton<HTTPConnection>.Instance.RetryRequestGachaPlay(Singleton<DataManager>.Instance.PlayerId.Value, this.gacha.GachaID, HTTPConnection.DefaultTimeout);
		yield return StartCoroutine(playRequest);
		Singleton<UIModalManager>.Instance.StopLoading();
		// The response is read from the request enumerator's Current after the coroutine has
		// finished.
		var gachaPlayResponse = playRequest.Current as NLResponse<GachaPlayResponse>;

		if (gachaPlayResponse.IsError)
		{
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(gachaPlayResponse.ErrorCode, gachaPlayResponse.ResponseErrorCode, "GachaPlay"));
			}

			// After the error window closes, a fatal error ends the play by moving to the title
			// scene.
			if (gachaPlayResponse.IsFatalError)
			{
				StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
				yield break;
			}

			// For errors that mean local data is out of date, the recovery routine runs, and it
			// can itself require a return to the title.
			if (HTTPConnection.IsDataUpdateError(gachaPlayResponse.ResponseErrorCode))
			{
				// 復帰動作(ポイントやガチャ一覧を取り直す).
				var recoveryApiRequest = Singleton<GameManager>.Instance.RecoveryAPIError(gachaPlayResponse.ResponseErrorCode);
				yield return StartCoroutine(recoveryApiRequest);
				var raeResponse = recoveryApiRequest.Current as RecoveryAPIErrorResponse;
				if (raeResponse.ChangeTitleScene)
				{
					StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
					yield break;
				}
			}

			playCoroutine = null;
			// The gacha is looked up again by id so the view reflects any data the recovery step
			// refreshed.
			this.gacha = Singleton<DataManager>.Instance.GetGachaData(this.gacha.GachaID);
			this.UpdateView();
			yield break;
		}

		var response = gachaPlayResponse.Data;
		// Currency totals from the server response replace the local values before the result
		// screen opens.
		Singleton<DataManager>.Instance.SetDiamond(response.Point, response.FreePoint, response.PaidPoint);
		Singleton<DataManager>.Instance.SetFriendPoint(response.FriendPoint);

		var resultArg = new GachaResultArgument();
		resultArg.Sender = this.contentType;
		resultArg.GachaId = this.gacha.GachaID;
		resultArg.EffectType = response.EffectType;
		resultArg.UnitUniqueIdList = response.UnitList.ConvertAll(x => x.UnitUniqueID);
		// AddUnits registers the drawn units, and its return value becomes the list of newly
		// obtained units that the result content marks as new.
		resultArg.NewGetUnitList = Singleton<DataManager>.Instance.AddUnits(response.UnitList);

		playCoroutine = null;
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.GachaResult, resultArg);
	}
}
