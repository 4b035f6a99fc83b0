/*
 * Shows one evolution recipe for a chosen base unit and runs the evolution request against the
 * server. ContentActive takes the base unit's unique id from a SlammerEvolutionArgument and fills
 * the screen from the base unit, its evolution master row and the evolved character. It also picks
 * usable material units for up to five material slots and records whether every slot is filled.
 * SetConfirmButton turns that state plus level and money checks into the confirm button state and
 * a status message. Confirming opens a modal whose OK callback starts the Evolution coroutine;
 * isEvolution keeps a second run from starting while one is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 進化コンテンツ
/// </summary>
public class EvolutionContent : NLContents
{
    [SerializeField]
    private SlammerIconController baseUnitIcon;
    [SerializeField]
    private EvolutionIconController evolutionUnitIcon;
    /// <summary>
    /// Material icons 1 to 5 pair with the character_id1..5 and character_cnt1..5 columns of the
    /// evolution row; a slot stays hidden when its count is zero.
    /// </summary>
    [SerializeField]
    private EvolutionIconController materialUnitIcon1;
    [SerializeField]
    private EvolutionIconController materialUnitIcon2;
    [SerializeField]
    private EvolutionIconController materialUnitIcon3;
    [SerializeField]
    private EvolutionIconController materialUnitIcon4;
    [SerializeField]
    private EvolutionIconController materialUnitIcon5;
    [SerializeField]
    private Text baseNameText;
    [SerializeField]
    private Text totalPriceText;
    [SerializeField]
    private Text messageText;
    [SerializeField]
    private Text typeText;
    [SerializeField]
    private Image typeImage;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text afterTypeText;
    [SerializeField]
    private Image afterTypeImage;
    [SerializeField]
    private Text hpText;
    [SerializeField]
    private Text attackText;
    [SerializeField]
    private Text healText;
    /// <summary>
    /// These texts show the base unit's HpAdd, AttackAdd and HealAdd bonuses and are filled only
    /// when the bonus is above zero.
    /// </summary>
    [SerializeField]
    private Text hpAddText;
    [SerializeField]
    private Text attackAddText;
    [SerializeField]
    private Text healAddText;
    [SerializeField]
    private Text ambitionText;
    [SerializeField]
    private Button confirmButton;

    /// <summary>
    /// 進化データ
    /// </summary>
    private Entity_EvolutionMaster.Param evolutionData;

    /// <summary>
    /// 進化Base
    /// </summary>
    private UnitData baseUnit;
    
    /// <summary>
    /// 素材リスト
    /// </summary>
    private List<UnitData> materialUnits = new List<UnitData>();

    /// <summary>
    /// 進化後ユニットキャラデータ
    /// </summary>
    private UnitCharacterData evolutionUnit;

    /// <summary>
    /// 素材1
    /// </summary>
    private UnitCharacterData materialUnit1;

    /// <summary>
    /// 素材2
    /// </summary>
    private UnitCharacterData materialUnit2;

    /// <summary>
    /// 素材3
    /// </summary>
    private UnitCharacterData materialUnit3;

    /// <summary>
    /// 素材4
    /// </summary>
    private UnitCharacterData materialUnit4;

    /// <summary>
    /// 素材5
    /// </summary>
    private UnitCharacterData materialUnit5;

    /// <summary>
    /// 進化コンテンツに渡す情報
    /// </summary>
    private SlammerEvolutionArgument evolutionArgument;

    /// <summary>
    /// 素材がそろっているかどうか
    /// </summary>
    private bool isMaterialValid;

    /// <summary>
    /// 進化通信中かどうか
    /// </summary>
    private bool isEvolution;

    //--------------------------------------------------
    // public method
    //--------------------------------------------------
    /// <summary>
    /// コンテンツ活性化処理
    /// </summary>
    public override void ContentActive(ContentsArgument arg = null)
    {
        // Flags are reset and the screen blanked before any lookup, so each early return below
        // leaves an empty screen with a disabled confirm button.
        base.ContentActive(arg);
        isEvolution = false;
        isMaterialValid = false;
        SetEmpty();
        if (arg is SlammerEvolutionArgument)
        {
            evolutionArgument = (SlammerEvolutionArgument)arg;
            // If the base unit, its evolution row or the evolved character is not found, the
            // method returns before SetConfirmButton, so the message text stays empty.
            baseUnit = Singleton<DataManager>.Instance.GetUnitDataOfId(evolutionArgument.BaseUnitUniqueId);
            if (baseUnit == null)
            {
                return;
            }
            baseUnitIcon.SetupIcon(baseUnit, IconTextTypes.Level);
            baseNameText.text = baseUnit.UnitCharacter.CharacterParam.name;
            typeText.text = baseUnit.UnitCharacter.TypeParam.name;
            typeImage.sprite = Singleton<NLResourceManager>.Instance.GetUnitTypeIconImage(baseUnit.UnitCharacter.TypeParam.type_id);
            evolutionData = Singleton<DataManager>.Instance.GetEvolutionValueOfBaseId(baseUnit.UnitID);
            if (evolutionData == null)
            {
                return;
            }
            evolutionUnit = Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(evolutionData.evolution_id);
            if (evolutionUnit == null)
            {
                return;
            }
            evolutionUnitIcon.SetupIcon(evolutionUnit);
            nameText.text = evolutionUnit.CharacterParam.name;
            afterTypeText.text = evolutionUnit.TypeParam.name;
            afterTypeImage.sprite = Singleton<NLResourceManager>.Instance.GetUnitTypeIconImage(evolutionUnit.TypeParam.type_id);
            // The stat texts show the evolved character's minimum values; the base unit's bonuses
            // go in the separate add texts.
            hpText.text = evolutionUnit.UnitParam.hp_min.ToString();
            attackText.text = evolutionUnit.UnitParam.atk_min.ToString();
            healText.text = evolutionUnit.UnitParam.heal_min.ToString();
            if (baseUnit.HpAdd > 0)
            {
                hpAddText.text = string.Format("+{0}", baseUnit.HpAdd);
            }
            if (baseUnit.AttackAdd > 0)
            {
                attackAddText.text = string.Format("+{0}", baseUnit.AttackAdd);
            }
            if (baseUnit.HealAdd > 0)
            {
                healAddText.text = string.Format("+{0}", baseUnit.HealAdd);
            }
            ambitionText.text = baseUnit.Ambition.ToString();
            totalPriceText.text = evolutionData.cost.ToString();
            // Validity starts true, and each slot below can only turn it false through the &&
            // checks.
            isMaterialValid = true;
            materialUnit1 = null;
            // A count of zero leaves the slot unused and its icon hidden by SetEmpty. When the
            // material character cannot be found, the slot counts as unfilled and its icon stays
            // hidden.
            if (evolutionData.character_cnt1 > 0)
            {
                materialUnit1 = Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(evolutionData.character_id1);
                if (materialUnit1 == null)
                {
                    isMaterialValid = false;
                }
                else
                {
                    // Owned units of the material type are filtered to those that are neither
                    // locked nor in a deck, then cut to the required count. Example: count 3, five
                    // owned, two locked and one in a deck gives two usable units, so the icon gets
                    // 5, 2, 3 and validity becomes false.
                    var hadCharacter = Singleton<DataManager>.Instance.GetUnitDataOfUnitId(evolutionData.character_id1);
                    var material = hadCharacter.Where(x => !x.Locked && !Singleton<DataManager>.Instance.IsDeckMember(x.UnitUniqueID)).ToList().Take(evolutionData.character_cnt1).ToList();
                    materialUnitIcon1.Show();
                    materialUnitIcon1.SetupIcon(materialUnit1, hadCharacter.Count, material.Count, evolutionData.character_cnt1);
                    isMaterialValid = isMaterialValid && (material.Count == evolutionData.character_cnt1);
                    // Units picked here are added even when the slot falls short, so
                    // materialUnits.Count can be smaller than the total required.
                    materialUnits.AddRange(material);
                }
            }
            materialUnit2 = null;
            if (evolutionData.character_cnt2 > 0)
            {
                materialUnit2 = Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(evolutionData.character_id2);
                if (materialUnit2 == null)
                {
                    isMaterialValid = false;
                }
                else
                {
                    var hadCharacter = Singleton<DataManager>.Instance.GetUnitDataOfUnitId(evolutionData.character_id2);
                    var material = hadCharacter.Where(x => !x.Locked && !Singleton<DataManager>.Instance.IsDeckMember(x.UnitUniqueID)).ToList().Take(evolutionData.character_cnt2).ToList();
                    materialUnitIcon2.Show();
                    materialUnitIcon2.SetupIcon(materialUnit2, hadCharacter.Count, material.Count, evolutionData.character_cnt2);
                    isMaterialValid = isMaterialValid && (material.Count == evolutionData.character_cnt2);
                    materialUnits.AddRange(material);
                }
            }
            materialUnit3 = null;
            if (evolutionData.character_cnt3 > 0)
            {
                materialUnit3 = Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(evolutionData.character_id3);
                if (materialUnit3 == null)
                {
                    isMaterialValid = false;
                }
                else
                {
                    var hadCharacter = Singleton<DataManager>.Instance.GetUnitDataOfUnitId(evolutionData.character_id3);
                    var material = hadCharacter.Where(x => !x.Locked && !Singleton<DataManager>.Instance.IsDeckMember(x.UnitUniqueID)).ToList().Take(evolutionData.character_cnt3).ToList();
                    materialUnitIcon3.Show();
                    materialUnitIcon3.SetupIcon(materialUnit3, hadCharacter.Count, material.Count, evolutionData.character_cnt3);
                    isMaterialValid = isMaterialValid && (material.Count == evolutionData.character_cnt3);
                    materialUnits.AddRange(material);
                }
            }
            materialUnit4 = null;
            if (evolutionData.character_cnt4 > 0)
            {
                materialUnit4 = Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(evolutionData.character_id4);
                if (materialUnit4 == null)
                {
                    isMaterialValid = false;
                }
                else
                {
                    var hadCharacter = Singleton<DataManager>.Instance.GetUnitDataOfUnitId(evolutionData.character_id4);
                    var material = hadCharacter.Where(x => !x.Locked && !Singleton<DataManager>.Instance.IsDeckMember(x.UnitUniqueID)).ToList().Take(evolutionData.character_cnt4).ToList();
                    materialUnitIcon4.Show();
                    materialUnitIcon4.SetupIcon(materialUnit4, hadCharacter.Count, material.Count, evolutionData.character_cnt4);
                    isMaterialValid = isMaterialValid && (material.Count == evolutionData.character_cnt4);
                    materialUnits.AddRange(material);
                }
            }
            materialUnit5 = null;
            if (evolutionData.character_cnt5 > 0)
            {
                materialUnit5 = Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(evolutionData.character_id5);
                if (materialUnit5 == null)
                {
                    isMaterialValid = false;
                }
                else
                {
                    var hadCharacter = Singleton<DataManager>.Instance.GetUnitDataOfUnitId(evolutionData.character_id5);
                    var material = hadCharacter.Where(x => !x.Locked && !Singleton<DataManager>.Instance.IsDeckMember(x.UnitUniqueID)).ToList().Take(evolutionData.character_cnt5).ToList();
                    materialUnitIcon5.Show();
                    materialUnitIcon5.SetupIcon(materialUnit5, hadCharacter.Count, material.Count, evolutionData.character_cnt5);
                    isMaterialValid = isMaterialValid && (material.Count == evolutionData.character_cnt5);
                    materialUnits.AddRange(material);
                }
            }
            // Runs only when the base, the evolution row and the evolved character were all found.
            SetConfirmButton();
        }
    }

    /// <summary>
    /// コンテンツ非活性化
    /// </summary>
    public override void ContentDeactive(ContentTypes nextContent)
    {
        // Clears every reference from this activation. Clearing materialUnits matters because
        // ContentActive appends to it without emptying it first.
        evolutionArgument = null;
        baseUnit = null;
        evolutionData = null;
        evolutionUnit = null;
        materialUnit1 = null;
        materialUnit2 = null;
        materialUnit3 = null;
        materialUnit4 = null;
        materialUnit5 = null;
        materialUnits.Clear();
        base.ContentDeactive(nextContent);
    }

    /// <summary>
    /// コンテンツ連携処理
    /// </summary>
    public override void ContentCooperation(ContentsArgument arg = null)
    {
        base.ContentCooperation(arg);
    }

    /// <summary>
    /// コンテンツに渡された情報を取得する
    /// </summary>
    public override ContentsArgument ReturnContentsArgument()
    {
        // Hands back the argument received at activation, or null after deactivation.
        return evolutionArgument;
    }

    //--------------------------------------------------
    // event method
    //--------------------------------------------------
    /// <summary>
    /// ベースユニットタップ時
    /// </summary>
    public void BaseUnitTapped(long uniqueId)
    {
        // The unique id is ignored, and tapping the base icon always returns to the previous
        // content.
        Singleton<NLSoundManager>.Instance.SEButtonPlay();
        Singleton<ContentsManager>.Instance.ReturnContents();
    }

    /// <summary>
    /// ベースユニットロングプレス時
    /// </summary>
    public void BaseUnitLongPressIcon(long uniqueId)
    {
        // An id of -1 is ignored, and no sound or modal follows.
        if (uniqueId == -1)
        {
            return;
        }
        Singleton<NLSoundManager>.Instance.SEButtonPlay();
        // The detail modal is opened by unique id, so it shows this owned unit; UnitId stays null
        // so the two ways of looking up a unit do not mix.
        SlammerDetailArgument arg = new SlammerDetailArgument();
        arg.UnitUniqueId = uniqueId;
        arg.UnitId = null;
        arg.Sender = ContentType;
        Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.SlammerDetail, arg);
    }

    /// <summary>
    /// 進化後アイコンタップ時
    /// </summary>
    public void EvolutionIconTapped(int unitId)
    {
        if (unitId == -1)
        {
            return;
        }
        Singleton<NLSoundManager>.Instance.SEButtonPlay();
        // The evolved unit is not owned yet, so the detail modal is opened by master unit id with
        // no unique id.
        SlammerDetailArgument arg = new SlammerDetailArgument(); 
        arg.UnitUniqueId = null;
        arg.UnitId = unitId;
        arg.Sender = ContentType;
        Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.SlammerDetail, arg);
    }

    /// <summary>
    /// 進化後アイコンロングプレス時
    /// </summary>
    public void EvolutiionLongPressIcon(int unitId)
    {
        // A long press behaves exactly like a tap.
        EvolutionIconTapped(unitId);
    }

    /// <summary>
    /// 確認ボタンタップ
    /// </summary>
    public void ConfirmButtonTapped()
    {
        // With no evolution row there is nothing to confirm; the button is also disabled in that
        // state.
        if (evolutionData == null)
        {
            return;
        }
        Singleton<NLSoundManager>.Instance.SEButtonPlay();
        NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow();
        // Example: three picked materials and a cost of 5000 give a message that consumes 3
        // slammers and 5000G.
        string message = string.Format("進化に{0}個のスラマーと\n{1}Gを消費します。\n\n本当によろしいですか？", materialUnits.Count, evolutionData.cost);
        window.ShowDoubleButtonWindow(message, "進化する", "キャンセル",
            CallbackOKButtonTapped, CallBackNGButtonTapped);
    }

    /// <summary>
    /// OKボタンタップ時
    /// </summary>
    public void CallbackOKButtonTapped()
    {
        // Guards against the OK button firing twice while the request is still running.
        if (isEvolution)
        {
            return;
        }
        isEvolution = true;
        StartCoroutine(Evolution());
    }

    /// <summary>
    /// NGボタンタップ時
    /// </summary>
    public void CallBackNGButtonTapped()
    {

    }

    //--------------------------------------------------
    // private method
    //--------------------------------------------------
    /// <summary>
    /// 情報を空にする
    /// </summary>
    protected void SetEmpty()
    {
        // Hides all five material slots and disables the confirm button; ContentActive then shows
        // only the slots it uses.
        baseUnitIcon.SetEmpty();
        evolutionUnitIcon.SetEmpty();
        materialUnitIcon1.Hide();
        materialUnitIcon2.Hide();
        materialUnitIcon3.Hide();
        materialUnitIcon4.Hide();
        materialUnitIcon5.Hide();
        baseNameText.text = string.Empty;
        nameText.text = string.Empty;
        typeText.text = string.Empty;
        typeImage.sprite = null;
        afterTypeText.text = string.Empty;
        afterTypeImage.sprite = null;
        hpText.text = string.Empty;
        attackText.text = string.Empty;
        healText.text = string.Empty;
        hpAddText.text = string.Empty;
        attackAddText.text = string.Empty;
        healAddText.text = string.Empty;
        ambitionText.text = string.Empty;
        totalPriceText.text = string.Empty;
        messageText.text = string.Empty;
        confirmButton.interactable = false;
    }

    /// <summary>
    /// 確認ボタンセット
    /// </summary>
    protected void SetConfirmButton()
    {
        // Checks run in a fixed order and the first failure sets the message. For example, a unit
        // with enough materials but below max level shows the level message even if money is also
        // short.
        if (evolutionData == null)
        {
            confirmButton.interactable = false;
            messageText.text = string.Empty;
            return;
        }
        if (baseUnit != null)
        {
            if (!isMaterialValid)
            {
                confirmButton.interactable = false;
                messageText.text = "素材不足";
                messageText.color = Color.red;
            }
            else
            {
                if (!baseUnit.IsLevelMax())
                {
                    confirmButton.interactable = false;
                    messageText.text = "レベル不足";
                    messageText.color = Color.red;
                }
                else
                {
                    // Money is checked last, so only a unit that passes the material and level
                    // checks reaches this branch.
                    if (!Singleton<DataManager>.Instance.IsCheckMoney(evolutionData.cost))
                    {
                        confirmButton.interactable = false;
                        messageText.text = "所持金不足";
                        messageText.color = Color.red;
                    }
                    else
                    {
                        confirmButton.interactable = true;
                        messageText.text = "進化可能";
                        messageText.color = Color.white;
                    }
                }
            }
        }
        else
        {
            messageText.text = "ベース未選択";
            messageText.color = Color.red;
            confirmButton.interactable = false;
        }
    }
    
    /// <summary>
    /// 進化
    /// </summary>
    private IEnumerator Evolution()
    {
        // The checks are repeated here because state can change between the confirm dialog and OK,
        // such as money or a missing player id; failing any of them shows an error modal and
        // allows a retry.
        if (!Singleton<DataManager>.Instance.PlayerId.HasValue ||
            !isMaterialValid || evolutionData == null || baseUnit == null ||
            !Singleton<DataManager>.Instance.IsCheckMoney(evolutionData.cost))
        {
            // The using block disposes the modal window after its coroutine finishes.
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("パラメーター不正の為、\n進化できませんでした。", "OK"));
            }
            isEvolution = false;
            yield break;
        }

        Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
        // The version and maintenance check runs to completion first; its result is read from the
        // enumerator's Current after it yields its last value.
        IEnumerator versionMaintenanceCheck = Singleton<GameManager>.Instance.VersionMaintenance();
        yield return StartCoroutine(versionMaintenanceCheck);
        VersionMaintenanceResponse vmResponse = versionMaintenanceCheck.Current as VersionMaintenanceResponse;
        // シーン変更
        if (vmResponse.ChangeTitleScene)
        {
            Singleton<UIModalManager>.Instance.StopLoading();
            StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
            yield break;
        }
        if (vmResponse.IsError)
        {
            Singleton<UIModalManager>.Instance.StopLoading();
            isEvolution = false;
            yield break;
        }

        // The base id and material ids are captured before the request, because the local data and
        // lists are changed later.
        long baseId = baseUnit.UnitUniqueID;
        List<long> materialList = materialUnits.Select(x => x.UnitUniqueID).ToList();
        IEnumerator evolutionRequest = Singleton<HTTPConnection>.Instance.RetryRequestUnitEvolution(Singleton<DataManager>.Instance.PlayerId.Value, evolutionData.unit_evolution_id, baseId, materialList, evolutionData.cost, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(evolutionRequest);
        // Loading stops before the response is examined, so any error modal appears over a screen
        // that is not loading.
        Singleton<UIModalManager>.Instance.StopLoading();
        NLResponse<UnitEvolutionResponse> unitEvolutionResponse = evolutionRequest.Current as NLResponse<UnitEvolutionResponse>;
        if (unitEvolutionResponse.IsError)
        {
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(unitEvolutionResponse.ErrorCode, unitEvolutionResponse.ResponseErrorCode, "Evolution"));
            }

            // After the error modal, a fatal error sends the player to the title. A data update
            // error runs the recovery flow and then goes to the title or back to the previous
            // content. Any other error only clears isEvolution so the player can retry.
            if (unitEvolutionResponse.IsFatalError)
            {
                StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
            }
            else if (HTTPConnection.IsDataUpdateError(unitEvolutionResponse.ResponseErrorCode))
            {
                IEnumerator recoveryApiRequest = Singleton<GameManager>.Instance.RecoveryAPIError(unitEvolutionResponse.ResponseErrorCode, false);
                yield return StartCoroutine(recoveryApiRequest);
                RecoveryAPIErrorResponse raeResponse = recoveryApiRequest.Current as RecoveryAPIErrorResponse;
                if (raeResponse.ChangeTitleScene)
                {
                    StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
                    yield break;
                }
                else
                {
                    Singleton<ContentsManager>.Instance.ReturnContents();
                    yield break;
                }
            }
            else
            {
                isEvolution = false;
            }
            yield break;
        }
        else
        {
            // Loading is shown again while local data is updated and a deck image may be loaded.
            Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
            // ロックを引き継ぐ
            if (baseUnit.Locked)
            {
                Singleton<DataManager>.Instance.UnlockUnit(baseUnit.UnitUniqueID);
                Singleton<DataManager>.Instance.LockUnit(unitEvolutionResponse.Data.Unit.UnitUniqueID);
                Singleton<DataManager>.Instance.SaveLock();
            }
            // The unit collection is saved only when the evolved unit id was added as a new entry.
            if (Singleton<DataManager>.Instance.AddCollectionUnit(unitEvolutionResponse.Data.Unit.UnitID))
            {
                Singleton<DataManager>.Instance.SaveUnitCollection();
            }
            Singleton<DataManager>.Instance.SetMoney(unitEvolutionResponse.Data.Money);
            Singleton<DataManager>.Instance.AddUnit(unitEvolutionResponse.Data.Unit);
            // The deck check and replacement run before RemoveUnit, while the base unit still
            // exists, so the deck slot passes to the new unit. The deck image is reloaded only
            // when it changed.
            if (Singleton<DataManager>.Instance.IsDeckMember(baseId))
            {
                Singleton<DataManager>.Instance.ReplaceDeckUnit(baseId, unitEvolutionResponse.Data.Unit.UnitUniqueID);
                IEnumerator deckImageLoad = Singleton<DataManager>.Instance.LoadSelectedDeckImage();
                yield return StartCoroutine(deckImageLoad);
            }
            Singleton<DataManager>.Instance.RemoveUnit(baseId);
            Singleton<DataManager>.Instance.RemoveUnits(materialList);

            Singleton<UIModalManager>.Instance.StopLoading();
            SlammerEvolutionArgument arg = new SlammerEvolutionArgument();
            arg.Sender = contentType;
            // Result arguments are built from baseUnit and materialUnits before they are cleared
            // below.
            arg.BaseUnitCharacterId = baseUnit.UnitCharacter.CharacterParam.character_id;
            arg.EvolutionUnitUniqueId = unitEvolutionResponse.Data.Unit.UnitUniqueID;
            // Material character ids are deduplicated. For example, two copies of one character
            // and one of another give two ids.
            arg.MaterialList = materialUnits.Select(x => x.UnitCharacter.CharacterParam.character_id).Distinct().ToList();
            baseUnit = null;
            materialUnits.Clear();
            // isEvolution stays set on success; it is cleared the next time ContentActive runs.
            Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.EvolutionResult, arg);
        }
    }
}
