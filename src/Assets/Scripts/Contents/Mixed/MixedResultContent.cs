/*
 * Shows the base slammer's stats after a mix and immediately overlays the mixing effect modal with
 * the same argument. Going back hands the mixing screen a new SlammerMixedArgument whose base is
 * the mixed slammer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 合成結果コンテンツ
/// 表示と同時に合成演出を重ねる。戻ると合成後のスラマーをベースに合成画面へ。
/// </summary>
public class MixedResultContent : NLContents
{
    [SerializeField] private SlammerIconController baseUnitIcon;
    [SerializeField] private Text nameText;
    [SerializeField] private Text levelText;
    [SerializeField] private Text hpText;
    [SerializeField] private Text attackText;
    [SerializeField] private Text healText;
    [SerializeField] private Text resultText;

    private SlammerMixedResultArgument resultArgument;

    /// <summary>
    /// コンテンツがアクティブになった直後に呼ばれる
    /// </summary>
    public override void ContentActive(ContentsArgument arg = null)
    {
        base.ContentActive(arg);

        resultArgument = arg as SlammerMixedResultArgument;
        // Without a SlammerMixedResultArgument, or if the unit is not found, unit is null and
        // every text below is set empty.
        UnitData unit = (resultArgument == null) ? null : Singleton<DataManager>.Instance.GetUnitDataOfId(resultArgument.BaseUnitUniqueId);

        baseUnitIcon.SetupIcon(unit, IconTextTypes.Level);
        nameText.text = (unit == null) ? string.Empty : unit.UnitCharacter.CharacterParam.name;
        levelText.text = (unit == null) ? string.Empty : (unit.IsLevelMax() ? "MAX" : unit.Level.ToString());
        hpText.text = (unit == null) ? string.Empty : unit.Hp.ToString();
        attackText.text = (unit == null) ? string.Empty : unit.Attack.ToString();
        healText.text = (unit == null) ? string.Empty : unit.Heal.ToString();
        resultText.text = string.Empty;

        if (resultArgument != null)
        {
            // 結果情報（0...不明,1...強化成功,2...強化失敗）
            if (resultArgument.ResultType == 1)
            {
                resultText.text = "強化成功";
            }
            else if (resultArgument.ResultType == 2)
            {
                resultText.text = "強化失敗";
            }
            if (resultArgument.IsLevelup)
            {
                // Trim drops the leading space when no result word was set; for example,
                // ResultType 0 with a level up gives just "レベルアップ！".
                resultText.text = (resultText.text + " レベルアップ！").Trim();
            }

            // The effect is only shown when there is an argument; MixedEffectContent closes itself
            // and this modal when its animation ends.
            Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.MixedEffect, resultArgument);
        }
    }

    public override void ContentDeactive(ContentTypes nextContent)
    {
        resultArgument = null;

        base.ContentDeactive(nextContent);
    }

    /// <summary>
    /// 合成画面へ戻る時は合成後のスラマーをベースにする
    /// </summary>
    public override ContentsArgument ReturnContentsArgument()
    {
        // Null when the content was opened without a result argument.
        if (resultArgument == null)
        {
            return null;
        }
        // Only the sender and base id are set here, so no material selection is carried back.
        SlammerMixedArgument arg = new SlammerMixedArgument();
        arg.Sender = contentType;
        arg.BaseUnitUniqueId = resultArgument.BaseUnitUniqueId;
        return arg;
    }
}
