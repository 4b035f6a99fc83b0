/*
 * Lets the player preview and run a merge of up to ten material units into one base unit, then
 * sends the merge to the server. ContentActive reads the base and material ids from a
 * SlammerMixedArgument and keeps only units that pass MaterialCheck. Each change to
 * selectedDataList is followed by SetMaterialUnits, which recomputes price and experience, redraws
 * the ten slots, the before/after stat panel and the confirm button. ConfirmButtonTapped shows a
 * warning dialog whose OK path starts the Mixed coroutine, guarded by isMixed. On success Mixed
 * updates money and units in DataManager and opens the result screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;

public class MixedContent : NLContents
{
    [SerializeField] private SlammerIconController baseUnitIcon;


    /// <summary>
    /// SetMaterialUnit maps list indices 0 to 9 onto these ten slots in order and ignores higher
    /// indices, so maxSelectCount must not exceed the slot count.
    /// </summary>
    [SerializeField] private SlammerIconController materialUnitIcon1;
    [SerializeField] private SlammerIconController materialUnitIcon2;
    [SerializeField] private SlammerIconController materialUnitIcon3;
    [SerializeField] private SlammerIconController materialUnitIcon4;
    [SerializeField] private SlammerIconController materialUnitIcon5;
    [SerializeField] private SlammerIconController materialUnitIcon6;
    [SerializeField] private SlammerIconController materialUnitIcon7;
    [SerializeField] private SlammerIconController materialUnitIcon8;
    [SerializeField] private SlammerIconController materialUnitIcon9;
    [SerializeField] private SlammerIconController materialUnitIcon10;

    [SerializeField] private Text totalPriceText;
    [SerializeField] private Text totalExpText;
    [SerializeField] private Button confirmButton;
    [SerializeField] private Text confirmButtonText;



    [SerializeField] private Text nameText;
    [SerializeField] private Image typeImage;
    [SerializeField] private Text typeText;

    // ステータスパネル
    [SerializeField] private Text beforeHpText;
    /// <summary>
    /// In the preview case the before Add texts show the current bonus plus the gained bonus, while
    /// the after Add texts show only the gain.
    /// </summary>
    [SerializeField] private Text beforeAttackText;
    [SerializeField] private Text beforeHealText;
    [SerializeField] private Text beforeHpAddText;
    [SerializeField] private Text beforeAttackAddText;
    [SerializeField] private Text beforeHealAddText;
    [SerializeField] private Text beforeAmbitionText;
    [SerializeField] private Text beforeLevelText;
    [SerializeField] private Text afterHpText;
    [SerializeField] private Text afterAttackText;
    [SerializeField] private Text afterHealText;
    [SerializeField] private Text afterHpAddText;
    [SerializeField] private Text afterAttackAddText;
    [SerializeField] private Text afterHealAddText;
    [SerializeField] private Text afterAmbitionText;
    [SerializeField] private Text afterLevelText;

    /// <summary>
    /// Its maxValue is set to 1 in SetEmptyBaseUnitPanel, and values are written as a 0 to 1
    /// fraction of progress toward the next level.
    /// </summary>
    [SerializeField] private Slider nextLevelSlider;
    [SerializeField] private Text nextLevelText;

    /// <summary>
    /// List order is slot order; ContentActive caps it at maxSelectCount entries and
    /// ContentCooperation removes single entries from it.
    /// </summary>
    private List<UnitData> selectedDataList = new List<UnitData>();
    private UnitData baseUnit;
    private int maxSelectCount = 10;
    /// <summary>
    /// Kept so SelectedMaterialIcon can reuse it when opening the selection screen.
    /// </summary>
    private SlammerMixedArgument mixedArgument;
    /// <summary>
    /// Set only when SetMaterialUnits produced a valid preview with gained experience;
    /// ConfirmButtonTapped reads its flags for the limit warnings.
    /// </summary>
    private AttainedParameter attainedParam;
    /// <summary>
    /// Written by SetMaterialUnits and read by SetConfirmButton, the dialog text, and the money
    /// check and request in Mixed.
    /// </summary>
    private int totalPrice;
    /// <summary>
    /// Blocks a second merge while one is in progress; failure paths reset it, but after a success
    /// it stays true until the next ContentActive.
    /// </summary>
    private bool isMixed;

    /// <summary>
    /// コンテンツがアクティブになった直後に呼ばれる
    /// </summary>
    public override void ContentActive(ContentsArgument arg = null)
    {
        base.ContentActive(arg);

        // Cleared here because a successful merge never resets it, so a new visit must re-enable
        // merging.
        isMixed = false;

        // If arg is not a SlammerMixedArgument, nothing below runs and the screen stays in this
        // empty state.
        SetEmpty();

        if (arg is SlammerMixedArgument)
        {
            mixedArgument = arg as SlammerMixedArgument;

            baseUnit = Singleton<DataManager>.Instance.GetUnitDataOfId(mixedArgument.BaseUnitUniqueId);

            selectedDataList.Clear();
            // Ids that resolve to null or fail MaterialCheck are skipped, and the loop stops once
            // ten units are kept; with twelve valid ids only the first ten are used.
            foreach (var item in mixedArgument.MaterialUnitList)
            {
                UnitData data = Singleton<DataManager>.Instance.GetUnitDataOfId(item);
                if (data != null && data.MaterialCheck())
                {
                    selectedDataList.Add(data);

                    if (selectedDataList.Count == maxSelectCount)
                    {
                        break;
                    }
                }
            }

            baseUnitIcon.SetupIcon(baseUnit, IconTextTypes.Level);

            SetMaterialUnits();
        }
    }

    /// <summary>
    /// コンテンツが非アクティブになった直後に呼ばれる
    /// </summary>
    public override void ContentDeactive(ContentTypes nextContent)
    {
        // Drops the base, the materials and the preview so a later activation starts only from its
        // own argument.
        mixedArgument = null;
        attainedParam = null;
        baseUnit = null;
        selectedDataList.Clear();

        base.ContentDeactive(nextContent);
    }

    /// <summary>
    /// 他コンテンツの戻り値を受け取る
    /// </summary>
    public override void ContentCooperation(ContentsArgument arg = null)
    {
        base.ContentCooperation(arg);

        // The detail screen returns a unit id, and that unit is taken out of the materials; the
        // screen is redrawn only when a match was found.
        if (arg is SlammerDetailArgument)
        {
            SlammerDetailArgument param = arg as SlammerDetailArgument;
            if (param.UnitUniqueId.HasValue)
            {
                UnitData removeData = selectedDataList.Find((x) => x.UnitUniqueID == param.UnitUniqueId.Value);
                if (removeData != null)
                {
                    selectedDataList.Remove(removeData);

                    SetMaterialUnits();
                }
            }
        }
    }

    /// <summary>
    /// The id is not used; tapping the base simply goes back to the previous content.
    /// </summary>
    public void BaseUnitTapped(long uniqueId)
    {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();

        Singleton<ContentsManager>.Instance.ReturnContents();
    }

    /// <summary>
    /// Sends the current material ids to the selection screen; the base id is written only when a
    /// base exists, otherwise any earlier value in the argument is kept.
    /// </summary>
    public void SelectedMaterialIcon(long uniqueId)
    {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();

        List<long> uniqueIdList = selectedDataList.Select((x) => x.UnitUniqueID).ToList();

        if (mixedArgument == null)
        {
            mixedArgument = new SlammerMixedArgument();
        }
        if (baseUnit != null)
        {
            mixedArgument.BaseUnitUniqueId = baseUnit.UnitUniqueID;
        }
        mixedArgument.MaterialUnitList = uniqueIdList;
        mixedArgument.Sender = ContentType;
        Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.MixedSelect, mixedArgument);
        
    }

    public void LongPressIcon(long uniqueId)
    {
        // -1 is the same value SelectButtonTapped sends when there is no unit; it returns before
        // any sound plays.
        if (uniqueId == -1)
            return;

        Singleton<NLSoundManager>.Instance.SEButtonPlay();

        // The detail view is keyed by the unique id alone, and Sender lets the reply come back
        // through ContentCooperation.
        SlammerDetailArgument arg = new SlammerDetailArgument();
        arg.UnitUniqueId = uniqueId;
        arg.UnitId = null;
        arg.Sender = ContentType;

        Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.SlammerDetail, arg);
    }

    public void ResetButtonTapped()
    {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();

        // Only the materials are cleared; the base unit and its panel stay.
        selectedDataList.Clear();

        SetMaterialUnits();
    }

    public void SelectButtonTapped()
    {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();

        // Unlike SelectedMaterialIcon, this always builds a fresh argument and sends -1 as the
        // base id when there is no base.
        SlammerMixedArgument arg = new SlammerMixedArgument();
        arg.Sender = contentType;
        arg.BaseUnitUniqueId = (this.baseUnit == null) ? -1 : baseUnit.UnitUniqueID;

        List<long> uniqueIdList = selectedDataList.Select((x) => x.UnitUniqueID).ToList();
        arg.MaterialUnitList = uniqueIdList;

        Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.MixedSelect, arg);
    }

    public void ConfirmButtonTapped()
    {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();

        NLModalWindow win = Singleton<UIModalManager>.Instance.CreateModalWindow();

        StringBuilder sb = new StringBuilder();
        // The message lists the material count and price first, then any rarity and limit
        // warnings, then the final question.
        sb.AppendLine(string.Format("合成に{0}個のスラマーと", selectedDataList.Count));
        sb.AppendLine(string.Format("{0}Gを消費します。", totalPrice));

        // Tracks whether the rarity block already added a blank line, so the limit warnings below
        // share that gap instead of adding a second one.
        bool isOverRare4 = false;
        if (selectedDataList.Exists((x) => x.UnitCharacter.CharacterParam.rarity >= 4))
        {
            isOverRare4 = true;
            sb.AppendLine();
            sb.AppendLine("  ・素材にレア４以上が含まれています。");
        }

        // A null attainedParam means no valid preview, so no limit warnings are shown.
        if (attainedParam != null)
        {
            // A blank line is added only when limit warnings follow and no rarity block came
            // before; with both present, the limit lines sit right under the rarity line.
            if (attainedParam.IsLimitOver && !isOverRare4)
            {
                sb.AppendLine();
            }
            if (attainedParam.IsHpAddOver)
            {
                sb.AppendLine("  ・体力の限界値を超えています。");
            }
            if (attainedParam.IsAttackAddOver)
            {
                sb.AppendLine("  ・攻撃力の限界値を超えています。");
            }
            if (attainedParam.IsHealAddOver)
            {
                sb.AppendLine("  ・回復力の限界値を超えています。");
            }
            if (attainedParam.IsAmbitionAddOver)
            {
                sb.AppendLine("  ・覇気の限界値を超えています。");
            }
        }

        sb.AppendLine();
        sb.AppendLine("本当によろしいですか？");

        // OK starts the merge and Cancel runs the empty CallBackNGButtonTapped.
        win.ShowDoubleButtonWindow(sb.ToString(), "合成する", "キャンセル",
        () => CallbackOKButtonTapped(), () => CallBackNGButtonTapped());
    }

    public void CallbackOKButtonTapped()
    {
        // Repeated OK taps while a merge is pending fall through here and start no second
        // coroutine.
        if (isMixed) return;

        isMixed = true;

        StartCoroutine(Mixed());

    }

    /// <summary>
    /// Cancel leaves the selection and all state as they were.
    /// </summary>
    public void CallBackNGButtonTapped()
    {

    }



    /// <summary>
    /// totalPrice is zeroed before SetConfirmButton, so the button is evaluated without a stale
    /// price.
    /// </summary>
    protected void SetEmpty()
    {
        SetEmptyBaseUnitPanel();

        totalPrice = 0;

        totalPriceText.text = string.Empty;
        totalExpText.text = string.Empty;

        materialUnitIcon1.SetEmptyIsPlus();
        materialUnitIcon2.SetEmptyIsPlus();
        materialUnitIcon3.SetEmptyIsPlus();
        materialUnitIcon4.SetEmptyIsPlus();
        materialUnitIcon5.SetEmptyIsPlus();
        materialUnitIcon6.SetEmptyIsPlus();
        materialUnitIcon7.SetEmptyIsPlus();
        materialUnitIcon8.SetEmptyIsPlus();
        materialUnitIcon9.SetEmptyIsPlus();
        materialUnitIcon10.SetEmptyIsPlus();

        SetConfirmButton();
    }

    protected void SetEmptyBaseUnitPanel()
    {
        baseUnitIcon.SetEmpty();

        nameText.text = string.Empty;
        typeImage.sprite = null;
        typeText.text = string.Empty;

        beforeHpText.text = string.Empty;
        beforeAttackText.text = string.Empty;
        beforeHealText.text = string.Empty;
        beforeHpAddText.text = string.Empty;
        beforeAttackAddText.text = string.Empty;
        beforeHealAddText.text = string.Empty;
        beforeLevelText.text = string.Empty;
        beforeAmbitionText.text = string.Empty;

        afterHpText.text = string.Empty;
        afterAttackText.text = string.Empty;
        afterHealText.text = string.Empty;
        afterHpAddText.text = string.Empty;
        afterAttackAddText.text = string.Empty;
        afterHealAddText.text = string.Empty;
        afterLevelText.text = string.Empty;
        afterAmbitionText.text = string.Empty;

        nextLevelSlider.maxValue = 1;
        nextLevelSlider.value = 1;
        nextLevelText.text = string.Empty;
    }

    /// <summary>
    /// Central redraw, called after every change to the material list; it recomputes totals and the
    /// preview from scratch.
    /// </summary>
    protected void SetMaterialUnits()
    {
        int totalExp = 0;
        totalPrice = 0;

        // Passed to GetGainExp for each material; -1 is used when there is no base unit.
        int charAttriute = (baseUnit == null) ? -1 : baseUnit.UnitCharacter.CharacterParam.attribute;
        // All ten slots are visited, so slots past the list end receive null; with three
        // materials, slots 0 to 2 show units and 3 to 9 are reset.
        for (int i = 0; i < maxSelectCount; i++)
        {
            UnitData unitData = null;
            if (selectedDataList.Count > i)
            {
                unitData = selectedDataList[i];
                totalExp += unitData.GetGainExp(charAttriute);
                totalPrice += unitData.GetMixedMoney();
            }

            SetMaterialUnit(i, unitData);
        }

        // Called after the loop, so the money check uses the freshly summed price.
        SetConfirmButton();

        totalExpText.text = totalExp.ToString();
        totalPriceText.text = totalPrice.ToString();

        // Colors go back to yellow on every pass because the code below only ever turns them red.
        beforeHpAddText.color = Color.yellow;
        beforeAttackAddText.color = Color.yellow;
        beforeHealAddText.color = Color.yellow;

        // Cleared first so a failed or empty preview cannot leave old warning flags for
        // ConfirmButtonTapped.
        attainedParam = null;

        if (baseUnit != null)
        {
            nameText.text = baseUnit.UnitCharacter.CharacterParam.name;
            typeText.text = baseUnit.UnitCharacter.TypeParam.name;
            typeImage.sprite = Singleton<NLResourceManager>.Instance.GetUnitTypeIconImage(baseUnit.UnitCharacter.TypeParam.type_id);

            AttainedParameter tempParam = baseUnit.GetAttainedParameter(totalExp, selectedDataList);

            // The preview is used only when it exists, reports no error and there is experience to
            // gain; otherwise only the current stats are shown.
            if (tempParam != null && tempParam.IsError == false && totalExp > 0)
            {
                attainedParam = tempParam;

                beforeHpText.text = baseUnit.Hp.ToString();
                beforeAttackText.text = baseUnit.Attack.ToString();
                beforeHealText.text = baseUnit.Heal.ToString();
                // Shows the bonus after the merge and turns red at or above the limit; a current
                // 40 plus a gain of 15 against a limit of 50 shows "+55" in red.
                beforeHpAddText.text = string.Format("+{0}", (baseUnit.HpAdd + tempParam.HpAdd).ToString());
                if (baseUnit.HpAdd + tempParam.HpAdd >= baseUnit.UnitCharacter.UnitParam.hp_add_limit)
                {
                    beforeHpAddText.color = Color.red;
                }
                beforeAttackAddText.text = string.Format("+{0}", (baseUnit.AttackAdd + tempParam.AttackAdd).ToString());
                if (baseUnit.AttackAdd + tempParam.AttackAdd >= baseUnit.UnitCharacter.UnitParam.atk_add_limit)
                {
                    beforeAttackAddText.color = Color.red;
                }
                beforeHealAddText.text = string.Format("+{0}", (baseUnit.HealAdd + tempParam.HealAdd).ToString());
                if (baseUnit.HealAdd + tempParam.HealAdd >= baseUnit.UnitCharacter.UnitParam.heal_add_limit)
                {
                    beforeHealAddText.color = Color.red;
                }
                beforeLevelText.text = baseUnit.IsLevelMax() ? "MAX" : baseUnit.Level.ToString();
                beforeAmbitionText.text = baseUnit.Ambition.ToString();
                if (baseUnit.Ambition >= DataManager.UNIT_MAX_AMBITION)
                {
                    beforeAmbitionText.color = Color.red;
                }
                else
                {
                    beforeAmbitionText.color = Color.white;
                }

                // The after column shows the base stat plus the gain.
                afterHpText.text = (baseUnit.Hp + tempParam.Hp).ToString();
                afterAttackText.text = (baseUnit.Attack + tempParam.Attack).ToString();
                afterHealText.text = (baseUnit.Heal + tempParam.Heal).ToString();
                afterHpAddText.text = string.Format("(+{0})", tempParam.HpAdd);
                afterAttackAddText.text = string.Format("(+{0})", tempParam.AttackAdd);
                afterHealAddText.text = string.Format("(+{0})", tempParam.HealAdd);
                afterLevelText.text = tempParam.IsLevelMax ? "MAX" : tempParam.Level.ToString();
                afterAmbitionText.text = tempParam.Ambition.ToString();

                if (tempParam.IsLevelMax)
                {
                    nextLevelText.text = "レベルMAX";
                    nextLevelSlider.value = 1;
                }
                else
                {
                    // The slider shows progress within the level; with NextLevelExp 200 and 50
                    // still required, (200 - 50) / 200 gives 0.75.
                    int requireExp = (tempParam.NextExp - tempParam.Exp);
                    nextLevelText.text = string.Format("あと {0}", requireExp);

                    // A non-positive level span would divide by zero, so a full bar is shown
                    // instead.
                    if (tempParam.NextLevelExp > 0)
                    {
                        double value = System.Math.Min((double)(tempParam.NextLevelExp - requireExp) / (double)tempParam.NextLevelExp, 1.0);
                        nextLevelSlider.value = (float)value;
                    }
                    else
                    {
                        nextLevelSlider.value = 1;
                    }
                }
            }
            else
            {
                // Without a valid preview, only the base unit's current values are shown, colored
                // against the same limits.
                beforeHpText.text = baseUnit.Hp.ToString();
                beforeAttackText.text = baseUnit.Attack.ToString();
                beforeHealText.text = baseUnit.Heal.ToString();
                beforeHpAddText.text = string.Format("+{0}", baseUnit.HpAdd.ToString());
                if (baseUnit.HpAdd >= baseUnit.UnitCharacter.UnitParam.hp_add_limit)
                {
                    beforeHpAddText.color = Color.red;
                }
                beforeAttackAddText.text = string.Format("+{0}", baseUnit.AttackAdd.ToString());
                if (baseUnit.AttackAdd >= baseUnit.UnitCharacter.UnitParam.atk_add_limit)
                {
                    beforeAttackAddText.color = Color.red;
                }
                beforeHealAddText.text = string.Format("+{0}", baseUnit.HealAdd.ToString());
                if (baseUnit.HealAdd >= baseUnit.UnitCharacter.UnitParam.heal_add_limit)
                {
                    beforeHealAddText.color = Color.red;
                }
                beforeLevelText.text = baseUnit.IsLevelMax() ? "MAX" : baseUnit.Level.ToString();
                beforeAmbitionText.text = baseUnit.Ambition.ToString();
                if (baseUnit.Ambition >= DataManager.UNIT_MAX_AMBITION)
                {
                    beforeAmbitionText.color = Color.red;
                }
                else
                {
                    beforeAmbitionText.color = Color.white;
                }

                if (baseUnit.IsLevelMax())
                {
                    nextLevelText.text = "レベルMAX";
                    nextLevelSlider.value = 1;
                }
                else
                {
                    // The bar comes from the level's span; with beforeExp 1000, nextExp 1300 and
                    // Exp 1100, exp is 300, requireExp is 200 and the bar is 100/300, about 0.33.
                    int nextExp = baseUnit.GetNextLevelTotalExp();
                    int beforeExp = baseUnit.GetBeforeLevelExp();

                    // 次のレベルに必要な経験値の差分       
                    int exp = nextExp - beforeExp;
                    // あとどれだけ必要な経験値か
                    int requireExp = nextExp - baseUnit.Exp;

                    nextLevelText.text = string.Format("あと {0}", requireExp);

                    if (exp > 0)
                    {
                        // 経験値割合を算出
                        double value = System.Math.Min((double)(exp - requireExp) / (double)exp, 1.0);
                        nextLevelSlider.value = (float)value;
                    }
                    else
                    {
                        // 逆算エラー
                        nextLevelSlider.value = 1;
                    }
                }
            }
        }
        else
        {
            // Only the base panel is cleared; the total texts and slots written above keep their
            // values.
            SetEmptyBaseUnitPanel();
        }
    }

    /// <summary>
    /// The three outcomes are no base or materials, not enough money, or ready; only the last
    /// enables the button.
    /// </summary>
    protected void SetConfirmButton()
    {
        if (selectedDataList.Count > 0 && baseUnit != null)
        {
            // 必要合成金額が足りているか
            if (Singleton<DataManager>.Instance.IsCheckMoney(totalPrice))
            {
                confirmButton.interactable = true;
                confirmButtonText.text = "合成する";
            }
            else
            {
                confirmButton.interactable = false;
                confirmButtonText.text = "所持金不足";
            }
        }
        else
        {
            confirmButtonText.text = "素材未選択";
            confirmButton.interactable = false;
        }
    }

    /// <summary>
    /// Fills one slot; a null data shows the slot's plus state.
    /// </summary>
    protected void SetMaterialUnit(int index, UnitData data)
    {
        switch (index)
        {
            case 0:
                materialUnitIcon1.SetupIconEmptyIsPlus(data, IconTextTypes.Level);
                break;
            case 1:
                materialUnitIcon2.SetupIconEmptyIsPlus(data, IconTextTypes.Level);
                break;
            case 2:
                materialUnitIcon3.SetupIconEmptyIsPlus(data, IconTextTypes.Level);
                break;
            case 3:
                materialUnitIcon4.SetupIconEmptyIsPlus(data, IconTextTypes.Level);
                break;
            case 4:
                materialUnitIcon5.SetupIconEmptyIsPlus(data, IconTextTypes.Level);
                break;
            case 5:
                materialUnitIcon6.SetupIconEmptyIsPlus(data, IconTextTypes.Level);
                break;
            case 6:
                materialUnitIcon7.SetupIconEmptyIsPlus(data, IconTextTypes.Level);
                break;
            case 7:
                materialUnitIcon8.SetupIconEmptyIsPlus(data, IconTextTypes.Level);
                break;
            case 8:
                materialUnitIcon9.SetupIconEmptyIsPlus(data, IconTextTypes.Level);
                break;
            case 9:
                materialUnitIcon10.SetupIconEmptyIsPlus(data, IconTextTypes.Level);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Runs the merge: local checks, maintenance check, server request, then local data update and
    /// the result screen.
    /// </summary>
    private IEnumerator Mixed()
    {
        // Ids are captured before selectedDataList is cleared, for both the request and the later
        // RemoveUnits.
        List<long> materialList = selectedDataList.Select((x) => x.UnitUniqueID).ToList();

        // Rechecked here because the state may have changed since the dialog; a failure shows an
        // error and re-enables merging.
        if (!Singleton<DataManager>.Instance.PlayerId.HasValue ||
            materialList.Count == 0 ||
            baseUnit == null ||
            !Singleton<DataManager>.Instance.IsCheckMoney(totalPrice))
        {
            using (NLModalWindow errorWin = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(errorWin.ShowSingleButtonWindowEnumerator(
                            "パラメーター不正の為、\n合成できませんでした。", "OK"));
            }

            isMixed = false;
            yield break;
        }

        // Every exit below this point stops the loading overlay first.
        Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);

        IEnumerator coroutine;
        VersionMaintenanceResponse serverMessage = null;
        // The check's result is read from coroutine.Current after the nested coroutine has
        // finished.
        coroutine = Singleton<GameManager>.Instance.VersionMaintenance();
        yield return StartCoroutine(coroutine);
        serverMessage = coroutine.Current as VersionMaintenanceResponse;
        // When the check demands the title scene, the merge is abandoned and isMixed is left set.
        if (serverMessage.ChangeTitleScene)
        {
            Singleton<UIModalManager>.Instance.StopLoading();
            StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
            yield break;
        }

        if (serverMessage.IsError)
        {
            Singleton<UIModalManager>.Instance.StopLoading();
            isMixed = false;
            yield break;
        }

        // Sends the player id, base id, material ids and the price computed for the preview.
        IEnumerator mixedRequest = Singleton<HTTPConnection>.Instance.RetryRequestUnitMixed(
                 Singleton<DataManager>.Instance.PlayerId.Value,
                 baseUnit.UnitUniqueID, materialList,
                 totalPrice, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(mixedRequest);

        Singleton<UIModalManager>.Instance.StopLoading();

        NLResponse<UnitMixedResponse> unitMixedResponse = mixedRequest.Current as NLResponse<UnitMixedResponse>;

        // On error the API error dialog is shown first; then a fatal error goes to the title, a
        // data-update error goes through recovery, and any other case returns to the previous
        // content.
        if (unitMixedResponse.IsError)
        {

            // エラーウィンドウ表示
            using (NLModalWindow errWin = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(errWin.ShowApiErrorWindowEnumerator(
                            unitMixedResponse.ErrorCode, unitMixedResponse.ResponseErrorCode, "Mixed"));
            }

            if (unitMixedResponse.IsFatalError)
            {
                StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
                yield break;
            }

            if (HTTPConnection.IsDataUpdateError(unitMixedResponse.ResponseErrorCode))
            {
                IEnumerator recoveryApiRequest = Singleton<GameManager>.Instance.RecoveryAPIError(unitMixedResponse.ResponseErrorCode, false);
                yield return StartCoroutine(recoveryApiRequest);
                RecoveryAPIErrorResponse rAPIErrorResponse = recoveryApiRequest.Current as RecoveryAPIErrorResponse;
                if (rAPIErrorResponse.ChangeTitleScene)
                {
                    StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
                    yield break;
                }
            }

            isMixed = false;
            Singleton<ContentsManager>.Instance.ReturnContents();

            yield break;
        }

        // The argument is built before the list is cleared because MaterialList reads the material
        // character ids from it.
        SlammerMixedResultArgument arg = new SlammerMixedResultArgument();
        arg.Sender = contentType;
        arg.ResultType = unitMixedResponse.Data.ResultType;
        arg.MaterialList = selectedDataList.Select((x) => x.UnitCharacter.CharacterParam.character_id).ToList();

        selectedDataList.Clear();

        if (unitMixedResponse.Data.Unit != null)
        {
            // The returned unit takes the old base's Locked flag, and IsLevelup compares against
            // the old level; both must happen before UpdateUnit replaces the stored base.
            unitMixedResponse.Data.Unit.Locked = baseUnit.Locked;
            arg.BaseUnitUniqueId = unitMixedResponse.Data.Unit.UnitUniqueID;
            arg.IsLevelup = unitMixedResponse.Data.Unit.Level > baseUnit.Level;
        }

        // Money comes from the server reply, then the base is replaced and the consumed materials
        // are removed by their captured ids.
        Singleton<DataManager>.Instance.SetMoney(unitMixedResponse.Data.Money);
        Singleton<DataManager>.Instance.UpdateUnit(unitMixedResponse.Data.Unit);
        Singleton<DataManager>.Instance.RemoveUnits(materialList);

        // isMixed stays true here and is cleared only by the next ContentActive.
        Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.MixedResult, arg);
    }

}
