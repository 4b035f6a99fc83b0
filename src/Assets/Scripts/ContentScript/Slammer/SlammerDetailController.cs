/*
 * Fills one detail panel for a unit that comes from one of several sources: an owned UnitData, a
 * master record turned into a level 1 UnitCoreData, or a friend's or helper's leader. Every entry
 * point blanks the panel on null, and all of them go through SetUnit for stats, name, type and
 * skill. Only UpdateData shows the lock button and the exp to next level. Only the friend entry
 * points show the player panel: UpdateUnitCoreData hides it, and they call SetPlayer afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スラマー詳細の表示
/// 所持スラマー・マスターのみのスラマー・フレンドやヘルパーのリーダーを表示する。
/// </summary>
public class SlammerDetailController : MonoBehaviour
{
    #region SerializeField
    [SerializeField]
    private SlammerIconController slammerIcon = null;

    [SerializeField]
    private Text nameText = null;
    [SerializeField]
    private Text typeText = null;
    [SerializeField]
    private Image typeImage = null;
    [SerializeField]
    private Text attributeText = null;
    [SerializeField]
    private Text rarityText = null;
    [SerializeField]
    private Text levelText = null;
    [SerializeField]
    private Text nextExpText = null;

    [SerializeField]
    private Text hpText = null;
    [SerializeField]
    private Text attackText = null;
    [SerializeField]
    private Text healText = null;
    [SerializeField]
    private Text hpAddText = null;
    [SerializeField]
    private Text attackAddText = null;
    [SerializeField]
    private Text healAddText = null;
    [SerializeField]
    private Text ambitionText = null;

    [SerializeField]
    private Text skillNameText = null;
    [SerializeField]
    private Text skillTurnText = null;
    [SerializeField]
    private Text skillDetailText = null;

    /// <summary>ロックボタン (所持スラマーの時だけ表示)</summary>
    [SerializeField]
    private GameObject lockButton = null;
    /// <summary>ロック状態</summary>
    [SerializeField]
    private Text lockText = null;
    /// <summary>ロック中アイコン</summary>
    [SerializeField]
    private GameObject lockIcon = null;

    /// <summary>プレイヤー情報 (フレンド・ヘルパーの時だけ表示)</summary>
    [SerializeField]
    private GameObject playerPanel = null;
    [SerializeField]
    private Text playerNameText = null;
    [SerializeField]
    private Text playerRankText = null;
    [SerializeField]
    private Text playerIdText = null;
    #endregion

    #region Public Methods
    /// <summary>
    /// 非表示時の後始末
    /// </summary>
    public void Deactive()
    {
        SetEmpty();
    }

    /// <summary>
    /// 表示を空にする
    /// </summary>
    public void SetEmpty()
    {
        // Besides clearing every text, this hides the lock controls and hides the player panel
        // through SetPlayer with a null name.
        slammerIcon.SetEmpty();

        nameText.text = string.Empty;
        typeText.text = string.Empty;
        typeImage.sprite = null;
        attributeText.text = string.Empty;
        rarityText.text = string.Empty;
        levelText.text = string.Empty;
        nextExpText.text = string.Empty;

        hpText.text = string.Empty;
        attackText.text = string.Empty;
        healText.text = string.Empty;
        hpAddText.text = string.Empty;
        attackAddText.text = string.Empty;
        healAddText.text = string.Empty;
        ambitionText.text = string.Empty;

        skillNameText.text = string.Empty;
        skillTurnText.text = string.Empty;
        skillDetailText.text = string.Empty;

        lockButton.SetActive(false);
        lockText.text = string.Empty;
        lockIcon.SetActive(false);

        SetPlayer(null, 0, null);
    }

    /// <summary>
    /// ロック状態の表示
    /// </summary>
    public void SetUnitLock(bool locked)
    {
        // The label and the icon follow the same flag; the lock button itself is shown or hidden
        // by UpdateData and UpdateUnitCoreData.
        lockText.text = locked ? "ロック中" : "ロックなし";
        lockIcon.SetActive(locked);
    }

    /// <summary>
    /// 所持スラマー
    /// </summary>
    public void UpdateData(UnitData unit)
    {
        if (unit == null)
        {
            SetEmpty();
            return;
        }

        SetUnit(unit);
        slammerIcon.SetupIcon(unit, IconTextTypes.Level);

        // Remaining exp is the next level's total minus the current exp, for example 1500 - 1200
        // shows あと 300. It is blank at max level or when there is no master record.
        if (unit.UnitCharacter != null && !unit.IsLevelMax())
        {
            nextExpText.text = string.Format("あと {0}", unit.GetNextLevelTotalExp() - unit.Exp);
        }
        else
        {
            nextExpText.text = string.Empty;
        }

        // Only owned units get the lock button, and their player panel stays hidden.
        lockButton.SetActive(true);
        SetUnitLock(unit.Locked);
        SetPlayer(null, 0, null);
    }

    /// <summary>
    /// マスターのみのスラマー (レベル1の値)
    /// </summary>
    public void UpdateCharacterData(UnitCharacterData unitCharacter)
    {
        if (unitCharacter == null)
        {
            SetEmpty();
            return;
        }

        // Uses level 1 with the master's minimum hp, attack and heal, then takes the same SetUnit
        // and icon path as other units the player does not own.
        var unit = new UnitCoreData(unitCharacter.UnitId, unitCharacter.UnitParam.type_id, 1,
            unitCharacter.UnitParam.hp_min, unitCharacter.UnitParam.atk_min, unitCharacter.UnitParam.heal_min,
            0, 0, 0, 1, unitCharacter);
        UpdateUnitCoreData(unit);
    }

    /// <summary>
    /// フレンド一覧のプレイヤーのリーダー
    /// </summary>
    public void UpdateFriendData(PlayerListNodeData friend)
    {
        if (friend == null)
        {
            SetEmpty();
            return;
        }

        // UpdateUnitCoreData hides the player panel, so SetPlayer must come after it to show the
        // friend's name, rank and id.
        UpdateUnitCoreData(friend.CoreData);
        SetPlayer(friend.NickName, friend.PlayerLevel, friend.UserId);
    }

    /// <summary>
    /// フレンド情報のプレイヤーのリーダー
    /// </summary>
    public void UpdateFriendInfo(FriendInfoArgument friend)
    {
        if (friend == null)
        {
            SetEmpty();
            return;
        }

        UpdateUnitCoreData(friend.LeaderUnit);
        SetPlayer(friend.NickName, friend.PlayerLevel, friend.UserId);
    }

    /// <summary>
    /// ヘルパーのリーダー
    /// </summary>
    public void UpdateHelperData(HelperArgument helper)
    {
        if (helper == null)
        {
            SetEmpty();
            return;
        }

        // Helpers keep the player panel hidden, since no SetPlayer call follows.
        UpdateUnitCoreData(helper.LeaderUnit);
    }

    /// <summary>
    /// 所持していないスラマー (フレンド・ヘルパーなど)
    /// </summary>
    public void UpdateUnitCoreData(UnitCoreData coreData)
    {
        if (coreData == null)
        {
            SetEmpty();
            return;
        }

        SetUnit(coreData);
        slammerIcon.SetupIconCoreData(coreData, IconTextTypes.Level);

        // Units the player does not own never show exp to next level or the lock controls.
        nextExpText.text = string.Empty;
        lockButton.SetActive(false);
        lockText.text = string.Empty;
        lockIcon.SetActive(false);
        SetPlayer(null, 0, null);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// ユニット共通の表示
    /// </summary>
    private void SetUnit(UnitCoreData unit)
    {
        UnitCharacterData character = unit.UnitCharacter;
        // Max level is only checked when a master record exists; without one, the numeric level is
        // shown.
        bool levelMax = character != null && unit.IsLevelMax();

        // Shows Lv.MAX or the level number, for example Lv.12.
        levelText.text = string.Format("Lv.{0}", levelMax ? "MAX" : unit.Level.ToString());

        hpText.text = unit.Hp.ToString();
        attackText.text = unit.Attack.ToString();
        healText.text = unit.Heal.ToString();
        // Bonus values appear only when positive, for example +5; zero or a negative value leaves
        // the field blank.
        hpAddText.text = (unit.HpAdd > 0) ? string.Format("+{0}", unit.HpAdd) : string.Empty;
        attackAddText.text = (unit.AttackAdd > 0) ? string.Format("+{0}", unit.AttackAdd) : string.Empty;
        healAddText.text = (unit.HealAdd > 0) ? string.Format("+{0}", unit.HealAdd) : string.Empty;
        ambitionText.text = unit.Ambition.ToString();
        // Ambition is red at or above DataManager.UNIT_MAX_AMBITION and white otherwise. The color
        // is set on every call, so the panel never keeps the red from an earlier unit.
        ambitionText.color = (unit.Ambition >= DataManager.UNIT_MAX_AMBITION) ? Color.red : Color.white;

        // Without a master record, the numeric stats above stay on screen but all text taken from
        // the master is blanked.
        if (character == null)
        {
            nameText.text = string.Empty;
            typeText.text = string.Empty;
            typeImage.sprite = null;
            attributeText.text = string.Empty;
            rarityText.text = string.Empty;
            skillNameText.text = string.Empty;
            skillTurnText.text = string.Empty;
            skillDetailText.text = string.Empty;
            return;
        }

        nameText.text = character.CharacterParam.name;
        attributeText.text = Utility.GetAttributeString(character.CharacterParam.attribute);
        // One star per rarity point, for example 3 gives ★★★; a negative rarity is clamped to no
        // stars.
        rarityText.text = new string('★', Mathf.Max(character.CharacterParam.rarity, 0));

        // The type record and the skill record are each optional, and each is blanked on its own
        // when missing.
        if (character.TypeParam != null)
        {
            typeText.text = character.TypeParam.name;
            typeImage.sprite = Singleton<NLResourceManager>.Instance.GetUnitTypeIconImage(character.TypeParam.type_id);
        }
        else
        {
            typeText.text = string.Empty;
            typeImage.sprite = null;
        }

        if (character.SkillParam != null)
        {
            skillNameText.text = character.SkillParam.name;
            skillTurnText.text = string.Format("{0}ターン", character.SkillParam.turn);
            skillDetailText.text = character.SkillParam.description;
        }
        else
        {
            skillNameText.text = string.Empty;
            skillTurnText.text = string.Empty;
            skillDetailText.text = string.Empty;
        }
    }

    /// <summary>
    /// プレイヤー情報の表示 (名前がnullなら非表示)
    /// </summary>
    private void SetPlayer(string nickName, int playerLevel, string userId)
    {
        // A null nickname hides the panel and blanks the name and rank, for example level 25
        // otherwise shows ランク：25. The id text follows userId on its own.
        playerPanel.SetActive(nickName != null);
        playerNameText.text = nickName ?? string.Empty;
        playerRankText.text = (nickName != null) ? string.Format("ランク：{0}", playerLevel) : string.Empty;
        playerIdText.text = userId ?? string.Empty;
    }
    #endregion
}
