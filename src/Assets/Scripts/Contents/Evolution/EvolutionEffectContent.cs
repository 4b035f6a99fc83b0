/*
 * Plays the evolution effect as a modal. ContentActive starts one coroutine that loads the base
 * and evolved unit images, shows the effect and waits for its animation. FinishEvolutionAnimation
 * then hides the effect and closes the modal with the same argument. ContentDeactive stops a
 * running effect and clears the argument.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 進化演出 (モーダルコンテンツ)
/// 進化結果画面から開かれ、演出が終わると閉じて結果画面へ戻る。
/// </summary>
public class EvolutionEffectContent : NLContents
{
    [SerializeField]
    private EvolutionEffectController effectController;

    private SlammerEvolutionArgument param;

    private Coroutine effectCoroutine;

    public override void ContentActive(ContentsArgument arg = null)
    {
        base.ContentActive(arg);

        param = arg as SlammerEvolutionArgument;
        // A missing or wrong-type argument starts nothing, and an effect that is already running
        // is not started a second time.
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
    public void FinishEvolutionAnimation()
    {
        effectController.Hide();
        // The argument is handed back when the modal closes, before ContentDeactive clears it.
        Singleton<ContentsManager>.Instance.HideModalContents(param);
        ContentDeactive(ContentTypes.None);
    }

    private IEnumerator ShowEffectContent()
    {
        Sprite baseImage = null;
        Sprite evolutionImage = null;
        int rare = 0;

        yield return StartCoroutine(LoadSlammerImage(param.BaseUnitCharacterId, (x) => baseImage = x));
        // If the evolved unit is not found, its image stays null and rarity stays 0, but the
        // effect still plays.
        UnitData evolutionUnit = Singleton<DataManager>.Instance.GetUnitDataOfId(param.EvolutionUnitUniqueId);
        if (evolutionUnit != null)
        {
            rare = evolutionUnit.UnitCharacter.CharacterParam.rarity;
            yield return StartCoroutine(LoadSlammerImage(evolutionUnit.UnitCharacter.CharacterParam.character_id, (x) => evolutionImage = x));
        }

        effectController.Show(baseImage, param);
        yield return StartCoroutine(effectController.StartAnimation(evolutionImage, rare));

        // Cleared before finishing so that ContentDeactive does not stop this coroutine from
        // inside itself.
        effectCoroutine = null;
        FinishEvolutionAnimation();
    }

    private IEnumerator LoadSlammerImage(int characterId, System.Action<Sprite> loaded)
    {
        IEnumerator imageRequest = Singleton<NLResourceManager>.Instance.GetSlammerImage(characterId);
        yield return StartCoroutine(imageRequest);
        ResourceLoadResponse response = imageRequest.Current as ResourceLoadResponse;
        // On a failed load the callback is skipped, so the caller's sprite stays null.
        if (response.LoadCompleted)
        {
            loaded(response.LoadImage);
        }
    }
}
