/*
 * Plays the mixing effect as a modal over the result screen. ContentActive starts a coroutine that
 * loads the base slammer's image, shows the effect controller and waits for its animation.
 * FinishMixedAnimation then hides the effect and the modal. The same SlammerMixedResultArgument is
 * held in param for the whole run and is passed back when the modal is hidden.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 合成演出 (モーダルコンテンツ)
/// 合成結果画面から開かれ、演出が終わると閉じて結果画面へ戻る。
/// </summary>
public class MixedEffectContent : NLContents
{
    [SerializeField] private MixedEffectController effectController;

    private SlammerMixedResultArgument param;
    private Coroutine effectCoroutine;

    public override void ContentActive(ContentsArgument arg = null)
    {
        base.ContentActive(arg);

        param = arg as SlammerMixedResultArgument;
        // Only a SlammerMixedResultArgument starts the effect, and the handle check keeps a second
        // activation from starting a second run.
        if (param != null && effectCoroutine == null)
        {
            effectCoroutine = StartCoroutine(ShowEffectContent());
        }
    }

    public override void ContentDeactive(ContentTypes nextContent)
    {
        param = null;
        if (effectCoroutine != null)
        {
            StopCoroutine(effectCoroutine);
        }
        effectCoroutine = null;

        base.ContentDeactive(nextContent);
    }

    /// <summary>
    /// 演出の終了時
    /// </summary>
    public void FinishMixedAnimation()
    {
        effectController.Hide();
        Singleton<ContentsManager>.Instance.HideModalContents(param);
        ContentDeactive(ContentTypes.None);
    }

    private IEnumerator ShowEffectContent()
    {
        Sprite baseImage = null;
        UnitData baseUnit = Singleton<DataManager>.Instance.GetUnitDataOfId(param.BaseUnitUniqueId);
        if (baseUnit != null)
        {
            IEnumerator imageRequest = Singleton<NLResourceManager>.Instance.GetSlammerImage(baseUnit.UnitCharacter.CharacterParam.character_id);
            yield return StartCoroutine(imageRequest);
            ResourceLoadResponse response = imageRequest.Current as ResourceLoadResponse;
            // If the image fails to load, baseImage stays null and the effect is shown without it.
            if (response.LoadCompleted)
            {
                baseImage = response.LoadImage;
            }
        }

        effectController.Show(baseImage, param);
        yield return StartCoroutine(effectController.StartAnimation(param.ResultType));

        // Cleared first so the ContentDeactive reached through FinishMixedAnimation does not stop
        // this same coroutine.
        effectCoroutine = null;
        FinishMixedAnimation();
    }
}
