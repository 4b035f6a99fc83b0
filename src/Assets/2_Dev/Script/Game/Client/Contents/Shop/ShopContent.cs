using System.Collections;
using UnityEngine;

/// <summary>
/// ショップ (ダイヤ購入・スタミナ回復).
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
	/// スタミナ回復ボタン.
	/// </summary>
	public void StaminaRepairButtonTapped()
	{
		if (repairCoroutine != null)
		{
			return;
		}
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		repairCoroutine = StartCoroutine(this.StaminaRepair());
	}

	/// <summary>
	/// ダイヤを使ってスタミナを回復する (スタミナが満タンかどうかはサーバーが判定する).
	/// </summary>
	private IEnumerator StaminaRepair()
	{
		int point = Singleton<DataManager>.Instance.StaminaRepairPoint;
		if (!Singleton<DataManager>.Instance.IsCheckDia(point))
		{
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\nダイヤが足りません。\n", "OK"));
			}

			repairCoroutine = null;
			yield break;
		}

		using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow())
		{
			yield return StartCoroutine(window.ShowDoubleButtonWindowEnumerator(string.Format("\nダイヤを{0}個使って\nスタミナを全回復しますか？", point), "はい", "いいえ"));
			if (window.ButtonIndex != 0)
			{
				repairCoroutine = null;
				yield break;
			}
		}

		yield return StartCoroutine(Singleton<DataManager>.Instance.StaminaRepairEnumerator());
		repairCoroutine = null;
	}
}
