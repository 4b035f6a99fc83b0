/*
 * Plays the opening effect for one drawn unit as a modal, then hides itself and hands its argument
 * back to the content manager. ContentActive starts ShowEffectContent only when an argument is
 * given and no effect is already running. That coroutine loads the unit's image, runs the effect
 * controller, and then calls FinishOpenAnimation. ContentDeactive stops a running coroutine and
 * clears the argument, so FinishOpenAnimation must read the argument before deactivating.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ガチャ開封演出.
/// ガチャ結果から獲得したスラマー1体ごとに開かれ、演出が終わると閉じて結果へ戻る.
/// </summary>
public class GachaOpenEffectContent : NLContents
{
	/// <summary>
	/// エフェクトコントローラ.
	/// </summary>
	[SerializeField]
	private GachaOpenEffectController effectController;

	/// <summary>
	/// コンテンツへの受け渡しパラメータ.
	/// </summary>
	private GachaOpenEffectArgument param;

	/// <summary>
	/// エフェクトコルーチン.
	/// </summary>
	private Coroutine effectCoroutine;

	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);

		this.param = arg as GachaOpenEffectArgument;
		if (this.param != null && effectCoroutine == null)
		{
			effectCoroutine = StartCoroutine(this.ShowEffectContent());
		}
	}

	public override void ContentDeactive(ContentTypes nextContent)
	{
		this.param = null;
		if (effectCoroutine != null)
		{
			StopCoroutine(effectCoroutine);
		}
		effectCoroutine = null;

		base.ContentDeactive(nextContent);
	}

	/// <summary>
	/// 演出の終了時に呼ばれます.
	/// </summary>
	public void FinishOpenAnimation()
	{
		this.effectController.Hide();
		// The argument is kept in a local because ContentDeactive clears the field before it is
		// passed to HideModalContents.
		var arg = this.param;
		this.ContentDeactive(ContentTypes.None);
		Singleton<ContentsManager>.Instance.HideModalContents(arg);
	}

	/// <summary>
	/// 開封演出の再生.
	/// </summary>
	private IEnumerator ShowEffectContent()
	{
		// Rarity 0 and a null image are used when the unit or its character is missing, and the
		// image also stays null if loading does not complete.
		int rarity = 0;
		Sprite unitImage = null;
		var unit = Singleton<DataManager>.Instance.GetUnitDataOfId(this.param.UnitUniqueId);
		if (unit != null && unit.UnitCharacter != null)
		{
			rarity = unit.UnitCharacter.CharacterParam.rarity;

			Singleton<UIModalManager>.Instance.StartLoadingAlpha();
			var imageRequest = Singleton<NLResourceManager>.Instance.GetSlammerImage(unit.UnitCharacter.CharacterParam.character_id);
			yield return StartCoroutine(imageRequest);
			var response = imageRequest.Current as ResourceLoadResponse;
			if (response.LoadCompleted)
			{
				unitImage = response.LoadImage;
			}
			Singleton<UIModalManager>.Instance.StopLoading();
		}

		this.effectController.Show(rarity);
		yield return StartCoroutine(this.effectController.StartAnimation(rarity, unitImage));

		// Cleared before FinishOpenAnimation, so the ContentDeactive it calls does not stop the
		// coroutine that is running this very code.
		effectCoroutine = null;
		this.FinishOpenAnimation();
	}
}
