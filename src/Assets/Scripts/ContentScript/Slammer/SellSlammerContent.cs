/*
 * Lets the player pick up to maxSelectCount units to sell, numbering the picks in tap order, and
 * sells them through the server. SetList rebuilds listData from DataManager and reapplies
 * preselected ids. UpdateSelect recomputes the limit flags, disabled flags and totalPrice after
 * every change. The confirm dialog starts the Sell coroutine. isSell stays set while a sale is in
 * progress and blocks picks and sell taps until it is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スラマー売却コンテンツ
/// ロック中・デッキ編成中のスラマーは選べない。売却額は所持金に加える。
/// </summary>
public class SellSlammerContent : NLContents
{
	[SerializeField]
	private IconListContent listContent;
	[SerializeField]
	private Text selectCountText;
	[SerializeField]
	private Text totalPriceText;
	[SerializeField]
	private Button sellButton;

	private List<UnitIconData> listData = new List<UnitIconData>();
	private int maxSelectCount = 10;
	private int totalPrice;
	private bool isSell;

	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);

		isSell = false;
		// Ids carried by the argument become the initial picks; any other argument starts with
		// none.
		List<long> selectList = (arg is SlammerSellArgument) ? ((SlammerSellArgument)arg).SelectUnitList : new List<long>();
		SetList(selectList, 1f);
	}

	public override void ContentDeactive(ContentTypes nextContent)
	{
		listContent.Deactive();
		listData.Clear();
		base.ContentDeactive(nextContent);
	}

	public override void ContentCooperation(ContentsArgument arg = null)
	{
		base.ContentCooperation(arg);

		// Only a detail-view result that carries a unit id is handled. That unit's disabled state
		// is recomputed, for example after its lock was toggled, and IsUpdate marks its icon for
		// redraw.
		if (!(arg is SlammerDetailArgument))
		{
			return;
		}
		SlammerDetailArgument param = (SlammerDetailArgument)arg;
		if (param.UnitUniqueId.HasValue)
		{
			UnitIconData iconData = listData.Find((UnitIconData x) => x.Unit.UnitUniqueID == param.UnitUniqueId.Value);
			if (iconData != null)
			{
				iconData.Disable = iconData.SetIconDisable(base.contentType);
				iconData.IsUpdate = true;
			}
		}
	}

	protected virtual void selectedIcon(long uniqueId)
	{
		UnitIconData data = listData.Find((UnitIconData x) => x.Unit.UnitUniqueID == uniqueId);
		if (data == null || data.Disable || isSell)
		{
			return;
		}
		Singleton<NLSoundManager>.Instance.SEButtonPlay();

		// Picks keep the numbers 1..n with no gaps: removing pick 2 out of 1, 2, 3 turns 3 into 2.
		// Unpicked items hold null, which never compares greater, so they are skipped.
		if (data.SelectNumber.HasValue)
		{
			// 選択解除: 後ろの番号を詰める
			int number = data.SelectNumber.Value;
			data.SelectNumber = null;
			foreach (UnitIconData item in listData.Where((UnitIconData x) => x.SelectNumber > number))
			{
				item.SelectNumber = item.SelectNumber - 1;
			}
		}
		else
		{
			int count = listData.Count((UnitIconData x) => x.SelectNumber.HasValue);
			// A new pick gets the next number, count + 1; at the limit the tap is ignored.
			if (count >= maxSelectCount)
			{
				return;
			}
			data.SelectNumber = count + 1;
		}
		UpdateSelect();
	}

	protected virtual void longPressIcon(long uniqueId)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		SlammerDetailArgument arg = new SlammerDetailArgument
		{
			UnitUniqueId = uniqueId,
			UnitId = null,
			Sender = base.ContentType
		};
		Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.SlammerDetail, arg);
	}

	public void SellButtonTapped()
	{
		List<UnitIconData> selected = GetSelectedList();
		if (selected.Count == 0 || isSell)
		{
			return;
		}
		Singleton<NLSoundManager>.Instance.SEButtonPlay();

		NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow();
		// The total shown is totalPrice from the last UpdateSelect. Cancel has no callback and
		// only closes the dialog.
		string message = string.Format("{0}体のスラマーを売却して\n{1}Gを獲得します。\n\n本当によろしいですか？", selected.Count, totalPrice);
		window.ShowDoubleButtonWindow(message, "売却する", "キャンセル", CallbackOKButtonTapped, null);
	}

	public void CallbackOKButtonTapped()
	{
		if (isSell)
		{
			return;
		}
		isSell = true;
		StartCoroutine(Sell());
	}

	/// <summary>所持スラマーリストを作り直す</summary>
	private void SetList(List<long> selectList, float scrollBarValue)
	{
		listData = Singleton<DataManager>.Instance.GetUnitIconListWithSelect(base.contentType, selectList);
		int number = 0;
		foreach (long id in selectList)
		{
			UnitIconData data = listData.Find((UnitIconData x) => x.Unit.UnitUniqueID == id);
			// Preselected ids are numbered in argument order. Ids that are not found, are disabled
			// or go past the limit are dropped, so 12 valid ids give picks 1 to 10.
			if (data != null && !data.Disable && number < maxSelectCount)
			{
				data.SelectNumber = ++number;
			}
		}
		UpdateSelect();

		// The empty-list text is only shown when the player owns units but none of them appear in
		// this list.
		bool isZeroItemsText = listData.Count == 0 && Singleton<DataManager>.Instance.GetUnitCount() > 0;
		listContent.Active(listData, base.contentType, selectedIcon, longPressIcon, isZeroItemsText, scrollBarValue, 0f);
		listContent.SetCountText(Singleton<DataManager>.Instance.GetUnitCount(), Singleton<DataManager>.Instance.MaxUnitCount);
	}

	/// <summary>選択数に合わせてアイコンの選択可否と売却額を更新</summary>
	private void UpdateSelect()
	{
		List<UnitIconData> selected = GetSelectedList();
		foreach (UnitIconData item in listData)
		{
			// Once the limit is reached, SelectOver is true on every item, and Disable is then
			// recomputed from it.
			item.SelectOver = selected.Count >= maxSelectCount;
			item.Disable = item.SetIconDisable(base.contentType);
		}
		// The price is the sum of GetSellMoney over the picked units, and it is also sent with the
		// sell request.
		totalPrice = selected.Sum((UnitIconData x) => x.Unit.GetSellMoney());

		selectCountText.text = string.Format("{0} / {1}", selected.Count, maxSelectCount);
		totalPriceText.text = totalPrice.ToString();
		sellButton.interactable = selected.Count > 0;
	}

	private List<UnitIconData> GetSelectedList()
	{
		List<UnitIconData> selected = listData.Where((UnitIconData x) => x.SelectNumber.HasValue).ToList();
		// Sorted by pick number, so the request list follows tap order.
		selected.Sort(UnitIconData.CompareBySelectNumber);
		return selected;
	}

	/// <summary>売却</summary>
	private IEnumerator Sell()
	{
		List<UnitData> sellUnits = GetSelectedList().Select((UnitIconData x) => x.Unit).ToList();
		List<long> sellList = sellUnits.Select((UnitData x) => x.UnitUniqueID).ToList();

		// ロック中・デッキ編成中のスラマーは売却できない
		if (!Singleton<DataManager>.Instance.PlayerId.HasValue || sellList.Count == 0 || sellUnits.Exists((UnitData x) => !x.MaterialCheck()))
		{
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("パラメーター不正の為、\n売却できませんでした。", "OK"));
			}
			isSell = false;
			yield break;
		}

		Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
		// The version and maintenance check runs before the sell request; its result is read from
		// Current after the coroutine finishes.
		IEnumerator versionMaintenanceCheck = Singleton<GameManager>.Instance.VersionMaintenance();
		yield return StartCoroutine(versionMaintenanceCheck);
		VersionMaintenanceResponse vmResponse = versionMaintenanceCheck.Current as VersionMaintenanceResponse;
		// On a move to the title scene, isSell is left set, so no further taps are accepted.
		if (vmResponse.ChangeTitleScene)
		{
			Singleton<UIModalManager>.Instance.StopLoading();
			StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			yield break;
		}
		if (vmResponse.IsError)
		{
			Singleton<UIModalManager>.Instance.StopLoading();
			isSell = false;
			yield break;
		}

		IEnumerator sellRequest = Singleton<HTTPConnection>.Instance.RetryRequestUnitSell(Singleton<DataManager>.Instance.PlayerId.Value, sellList, totalPrice, HTTPConnection.DefaultTimeout);
		yield return StartCoroutine(sellRequest);
		Singleton<UIModalManager>.Instance.StopLoading();
		NLResponse<UnitSellResponse> unitSellResponse = sellRequest.Current as NLResponse<UnitSellResponse>;
		// On error, the error dialog is shown first. A fatal error then goes to the title scene
		// and a data update error runs recovery. Otherwise the list is rebuilt with no picks at
		// the same scroll position.
		if (unitSellResponse.IsError)
		{
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(unitSellResponse.ErrorCode, unitSellResponse.ResponseErrorCode, "Sell"));
			}
			if (unitSellResponse.IsFatalError)
			{
				StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
				yield break;
			}
			if (HTTPConnection.IsDataUpdateError(unitSellResponse.ResponseErrorCode))
			{
				IEnumerator recoveryApiRequest = Singleton<GameManager>.Instance.RecoveryAPIError(unitSellResponse.ResponseErrorCode, false);
				yield return StartCoroutine(recoveryApiRequest);
				RecoveryAPIErrorResponse raeResponse = recoveryApiRequest.Current as RecoveryAPIErrorResponse;
				if (raeResponse.ChangeTitleScene)
				{
					StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
					yield break;
				}
			}
			isSell = false;
			SetList(new List<long>(), listContent.VerticalScrollBarNormalizedPosition);
			yield break;
		}

		// Money is added from the server's SellPrice rather than the local total, and the sold
		// units are removed before the list is rebuilt.
		Singleton<DataManager>.Instance.AddMoney(unitSellResponse.Data.SellPrice);
		Singleton<DataManager>.Instance.RemoveUnits(sellList);

		isSell = false;
		SetList(new List<long>(), listContent.VerticalScrollBarNormalizedPosition);
	}
}
