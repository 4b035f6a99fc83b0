/*
 * Fills an icon button from unit data and sets the inherited id and id_int that the base class
 * reports on tap or long press. Each setup path resets the tap state, sprite, colour, plus mark
 * and lock icon before adding its own values, so a reused icon shows nothing from earlier data.
 * Null data falls back to SetEmpty or SetEmptyIsPlus.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スラマーアイコン (アイコン画像と下のテキスト)
/// タップ・長押しはLongPressButtonのイベントで通知する。
/// (idはユニークID、id_intはユニットID。フレンドのアイコンはどちらもプレイヤーID)
/// </summary>
public class SlammerIconController : LongPressButton
{
    /// <summary>
    /// 空の時の「+」表示
    /// </summary>
    [SerializeField]
    GameObject plusObject = null;

    /// <summary>
    /// ロック中アイコン
    /// </summary>
    [SerializeField]
    GameObject lockIcon = null;

    public void SetEmpty()
    {
        // -1 in both IDs marks an empty icon.
        this.id = -1;
        this.id_int = -1;
        this.tapDisabled = false;
        this.pressed = false;
        this.tapped = false;

        bottomText.text = string.Empty;
        iconImage.sprite = null;
        iconImage.color = Color.white;
        iconButton.interactable = true;

        plusObject.SetActive(false);
        lockIcon.SetActive(false);
    }

    public void SetEmptyIsPlus()
    {
        SetEmpty();
        plusObject.SetActive(true);
    }

    public void SetupIcon(UnitData data, IconTextTypes iconTextType = IconTextTypes.Level)
    {
        if (data == null)
        {
            SetEmpty();
            return;
        }

        SetupCore(data, iconTextType);
        this.id = data.UnitUniqueID;
        this.id_int = data.UnitID;

        // Id mode replaces the unit ID text written by SetupCore with the unique ID.
        if (iconTextType == IconTextTypes.Id)
        {
            bottomText.text = data.UnitUniqueID.ToString();
        }
        // Must come after SetupCore, which always hides the lock icon.
        lockIcon.SetActive(data.Locked);
    }

    public void SetupIconEmptyIsPlus(UnitData data, IconTextTypes iconTextType = IconTextTypes.Level)
    {
        if (data == null)
        {
            SetEmptyIsPlus();
            return;
        }

        SetupIcon(data, iconTextType);
    }

    public void SetupIconCoreData(UnitCoreData data, IconTextTypes iconTextType = IconTextTypes.Level)
    {
        if (data == null)
        {
            SetEmpty();
            return;
        }

        SetupCore(data, iconTextType);
        // Core data has no unique ID, so id is -1 and only id_int carries the unit ID.
        this.id = -1;
        this.id_int = data.UnitID;
    }

    public void SetupIconFriendData(int playerId, UnitCoreData data, IconTextTypes iconTextType = IconTextTypes.Level)
    {
        SetupIconCoreData(data, iconTextType);

        // タップ時はプレイヤーIDを通知する
        this.id = playerId;
        // Applied even when data is null and the icon was emptied, so an empty friend slot still
        // reports the player ID.
        this.id_int = playerId;
    }

    /// <summary>
    /// ユニット共通の表示
    /// </summary>
    void SetupCore(UnitCoreData data, IconTextTypes iconTextType)
    {
        this.tapDisabled = false;
        this.pressed = false;
        this.tapped = false;

        bottomText.text = GetBottomString(data, iconTextType);
        // Without character data the sprite is null.
        iconImage.sprite = (data.UnitCharacter != null)
            ? Singleton<NLResourceManager>.Instance.GetSlammerIcon(data.UnitCharacter.CharacterParam.character_id)
            : null;
        iconImage.color = Color.white;
        iconButton.interactable = true;

        plusObject.SetActive(false);
        lockIcon.SetActive(false);
    }

    /// <summary>
    /// アイコン下のテキスト
    /// </summary>
    static string GetBottomString(UnitCoreData data, IconTextTypes iconTextType)
    {
        switch (iconTextType)
        {
            case IconTextTypes.Id:
                return data.UnitID.ToString();
            case IconTextTypes.Hp:
                return data.TotalHp.ToString();
            case IconTextTypes.Attack:
                return data.TotalAttack.ToString();
            case IconTextTypes.Heal:
                return data.TotalHeal.ToString();
            case IconTextTypes.Ambition:
                return data.Ambition.ToString();
            case IconTextTypes.Rare:
                // Rarity needs character data and is blank without it.
                return (data.UnitCharacter != null) ? data.UnitCharacter.CharacterParam.rarity.ToString() : string.Empty;
            default:
                // Level is the fallback for any other mode: level 12 gives Lv.12, and a unit with
                // character data at max level gives Lv.MAX.
                bool levelMax = data.UnitCharacter != null && data.IsLevelMax();
                return string.Format("Lv.{0}", levelMax ? "MAX" : data.Level.ToString());
        }
    }
}
