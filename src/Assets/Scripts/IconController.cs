/*
 * Displays one unit icon in a scrolling list, building on ScrollLongPressButton. SetupIcon sets
 * the id fields, a bottom label chosen by IconTextTypes, the character sprite, the disabled state
 * and the badges from UnitIconData. Null data turns the icon into an empty, hidden slot. Update
 * re-applies the state and badges whenever the data's IsUpdate flag is set and then clears it, so
 * other code can change those flags without calling SetupIcon again.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconController : ScrollLongPressButton
{
    [SerializeField]
    GameObject deckMemberIcon = null;

    [SerializeField]
    GameObject lockIcon = null;

    [SerializeField]
    GameObject selectNumber = null;

    [SerializeField]
    Text selectNumberText = null;

    protected UnitIconData unitData;

    public void Deactivate()
    {
    }

    /// <summary>
    /// Empty slots use -1 for both ids and deactivate the object.
    /// </summary>
    public void SetEmpty()
    {
        id = -1;
        id_int = -1;
        tapDisabled = false;
        pressed = false;
        tapped = false;
        bottomText.text = string.Empty;
        unitData = null;
        SetEnableControl(false);
    }

    public void SetupIcon(UnitIconData data, IconTextTypes iconTextType = IconTextTypes.Level)
    {
        // The object is activated before the null check; on null, SetEmpty deactivates it again.
        SetEnableControl(true);
        unitData = data;
        if (unitData == null)
        {
            SetEmpty();
            return;
        }
        id = unitData.Unit.UnitUniqueID;
        id_int = unitData.Unit.UnitID;

        switch (iconTextType)
        {
            case IconTextTypes.Id:
                bottomText.text = id.ToString();
                break;
            case IconTextTypes.Level:
                // Gives "Lv.MAX" at max level, otherwise e.g. "Lv.12"; the default case uses the
                // same format.
                bottomText.text = string.Format("Lv.{0}", unitData.Unit.IsLevelMax() ? "MAX" : unitData.Unit.Level.ToString());
                break;
            case IconTextTypes.Hp:
                bottomText.text = unitData.Unit.TotalHp.ToString();
                break;
            case IconTextTypes.Attack:
                bottomText.text = unitData.Unit.TotalAttack.ToString();
                break;
            case IconTextTypes.Heal:
                bottomText.text = unitData.Unit.TotalHeal.ToString();
                break;
            case IconTextTypes.Ambition:
                bottomText.text = unitData.Unit.Ambition.ToString();
                break;
            case IconTextTypes.Rare:
                bottomText.text = unitData.Unit.UnitCharacter.CharacterParam.rarity.ToString();
                break;
            default:
                bottomText.text = string.Format("Lv.{0}", unitData.Unit.IsLevelMax() ? "MAX" : unitData.Unit.Level.ToString());
                break;
        }

        var characterId = unitData.Unit.UnitCharacter.CharacterParam.character_id;
        iconImage.sprite = Singleton<NLResourceManager>.Instance.GetSlammerIcon(characterId);

        // The icon is disabled when Disable is set, or when SelectOver is set and this unit has no
        // SelectNumber. For example, with SelectOver true, a unit numbered 2 stays tappable while
        // an unnumbered one turns gray.
        tapDisabled = unitData.Disable || (unitData.SelectOver && !unitData.SelectNumber.HasValue);
        iconImage.color = tapDisabled ? Color.gray : Color.white;
        iconButton.interactable = !tapDisabled;

        deckMemberIcon.SetActive(unitData.IsDeckMember);
        lockIcon.SetActive(unitData.Unit.Locked);

        // A null SelectNumber prints as an empty string, and the badge is hidden in that case
        // anyway.
        selectNumberText.text = unitData.SelectNumber.ToString();
        selectNumber.SetActive(unitData.SelectNumber.HasValue);
    }

    void SetEnableControl(bool enable)
    {
        gameObject.SetActive(enable);
    }

    protected override void Update()
    {
        base.Update();

        if (unitData == null)
        {
            return;
        }

        if (!unitData.IsUpdate)
        {
            return;
        }

        // This uses the same rule and badge logic as SetupIcon, so both places must change
        // together. IsUpdate is cleared only after everything is applied.
        tapDisabled = unitData.Disable || (unitData.SelectOver && !unitData.SelectNumber.HasValue);
        iconImage.color = tapDisabled ? Color.gray : Color.white;
        iconButton.interactable = !tapDisabled;
        deckMemberIcon.SetActive(unitData.IsDeckMember);
        lockIcon.SetActive(unitData.Unit.Locked);
        selectNumberText.text = unitData.SelectNumber.ToString();
        selectNumber.SetActive(unitData.SelectNumber.HasValue);
        unitData.IsUpdate = false;
    }
}
