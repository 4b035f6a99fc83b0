/*
 * Plays the gacha result animation. Activation with a GachaResultArgument starts one
 * ShowEffectContent coroutine. It loads the rare image behind a loading overlay, shows and runs
 * the effect, then calls FinishGachaAnimation, which hides the effect, closes the modal with the
 * argument and deactivates. effectCoroutine blocks a second start and lets deactivation stop an
 * animation that is still running.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ガチャ演出.
/// </summary>
public class GachaEffectContent : NLContents
{
	/// <summary>
	/// エフェクトコントローラ.
	/// </summary>
	[SerializeField]
	private GachaEffectController effectController;

	/// <summary>
	/// コンテンツへの受け渡しパラメータ.
	/// </summary>
	private GachaResultArgument param;

	/// <summary>
	/// エフェクトコルーチン.
	/// </summary>
	private Coroutine effectCoroutine;

	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);

		// Cleared first, so an argument of any other type leaves param null and no animation
		// starts.
		this.param = null;
		if (arg is GachaResultArgument)
		{
			this.param = (GachaResultArgument)arg;

			if (effectCoroutine == null)
			{
				effectCoroutine = StartCoroutine(this.ShowEffectContent());
			}
		}
	}

	public override void ContentDeactive(ContentTypes nextContent)
	{
		this.param = null;
		if (effectCoroutine != null)
		{
			// Stopping here skips FinishGachaAnimation, so Hide and HideModalContents are not
			// called on this path.
			StopCoroutine(effectCoroutine);
		}
		effectCoroutine = null;

		base.ContentDeactive(nextContent);
	}

	/// <summary>
	/// 演出の終了時に呼ばれます.
	/// </summary>
	public void FinishGachaAnimation()
	{
		this.effectController.Hide();
		// param is handed to HideModalContents before ContentDeactive clears it; reversing these
		// would pass null.
		Singleton<ContentsManager>.Instance.HideModalContents(this.param);
		this.ContentDeactive(ContentTypes.None);
	}

	/// <summary>
	/// ガチャ演出の再生.
	/// </summary>
	private IEnumerator ShowEffectContent()
	{
		Singleton<UIModalManager>.Instance.StartLoadingAlpha();

		// 全確定演出用.
		Sprite rareObjImage = null;
		var imageRequest = Singleton<NLResourceManager>.Instance.GetGachaRareImage();
		yield return StartCoroutine(imageRequest);
		var response = imageRequest.Current as ResourceLoadResponse;
		// If loading fails, rareObjImage stays null and Show receives null.
		if (response.LoadCompleted)
		{
			rareObjImage = response.LoadImage;
		}

		this.effectController.Show(param, rareObjImage);
		Singleton<UIModalManager>.Instance.StopLoading();

		yield return StartCoroutine(effectController.StartAnimation(param));

		// Cleared before FinishGachaAnimation, so its ContentDeactive call does not stop the
		// coroutine that is calling it.
		effectCoroutine = null;
		this.FinishGachaAnimation();
	}
}
