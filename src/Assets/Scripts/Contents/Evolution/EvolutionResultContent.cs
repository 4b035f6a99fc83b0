/*
 * Shows the stats of the unit that an evolution produced and, when an evolution argument is
 * passed, stacks the evolution effect as a modal on top. ContentActive stores the argument, looks
 * up the resulting unit by its unique id, and fills the icon and the texts. ContentDeactive clears
 * the stored argument. ReturnContentsArgument builds the argument for the screen this content
 * returns to. The stored argument is the only shared state, so once the content is deactivated, or
 * if it was opened without a matching argument, ReturnContentsArgument gives null.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 進化結果コンテンツ
/// 表示と同時に進化演出を重ねる。戻ると進化後のスラマーをベースに進化画面へ。
/// </summary>
public class EvolutionResultContent : NLContents
{
    [SerializeField]
    private SlammerIconController evolutionUnitIcon;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text hpText;
    [SerializeField]
    private Text attackText;
    [SerializeField]
    private Text healText;

    /// <summary>
    /// 進化結果
    /// </summary>
    private SlammerEvolutionArgument evolutionArgument;

    /// <summary>
    /// コンテンツ活性化処理
    /// </summary>
    public override void ContentActive(ContentsArgument arg = null)
    {
        base.ContentActive(arg);

        evolutionArgument = arg as SlammerEvolutionArgument;
        // With no argument, or one of another type, the lookup is skipped and unit stays null;
        // each text below checks for null and shows an empty string instead.
        UnitData unit = (evolutionArgument == null) ? null : Singleton<DataManager>.Instance.GetUnitDataOfId(evolutionArgument.EvolutionUnitUniqueId);

        evolutionUnitIcon.SetupIcon(unit, IconTextTypes.Level);
        nameText.text = (unit == null) ? string.Empty : unit.UnitCharacter.CharacterParam.name;
        hpText.text = (unit == null) ? string.Empty : unit.Hp.ToString();
        attackText.text = (unit == null) ? string.Empty : unit.Attack.ToString();
        healText.text = (unit == null) ? string.Empty : unit.Heal.ToString();

        if (evolutionArgument != null)
        {
            // The effect is only stacked when an argument exists, so opening this content without
            // one shows blank stats and no effect.
            Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.EvolutionEffect, evolutionArgument);
        }
    }

    /// <summary>
    /// コンテンツ非活性化
    /// </summary>
    public override void ContentDeactive(ContentTypes nextContent)
    {
        evolutionArgument = null;
        base.ContentDeactive(nextContent);
    }

    /// <summary>
    /// 進化画面へ戻る時は進化後のスラマーをベースにする
    /// </summary>
    public override ContentsArgument ReturnContentsArgument()
    {
        if (evolutionArgument == null)
        {
            return null;
        }
        // The unit that came out of the evolution becomes the base unit of the new argument, so
        // going back continues from the result rather than from the unit that was evolved.
        SlammerEvolutionArgument arg = new SlammerEvolutionArgument();
        arg.Sender = contentType;
        arg.BaseUnitUniqueId = evolutionArgument.EvolutionUnitUniqueId;
        return arg;
    }
}
