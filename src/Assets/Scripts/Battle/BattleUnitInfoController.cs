/*
 * Fills a battle-screen info panel from a SlammerPlayer. It shows unit stats, bonus amounts,
 * ambition, character name, type, skill and three stat sliders, followed by up to ten buff rows
 * and ten debuff rows. SetInfo is the entry point: it hides every status row with SetEmptyStatus
 * and then reassigns rows from index 0, so rows left over from a previously shown unit disappear.
 * Show records a finger id and activates the panel, while Hide(int) closes it only for that same
 * id, so releasing a different touch leaves it open.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BattleUnitInfoController : MonoBehaviour {

  [SerializeField] SlammerIconController slammerIcon                  = null;
  [SerializeField] Text                  nameText                     = null;
  [SerializeField] Text                  typeText                     = null;
  [SerializeField] Image                 typeImage                    = null;
  [SerializeField] Text                  hpText                       = null;
  [SerializeField] Text                  attackText                   = null;
  [SerializeField] Text                  healText                     = null;
  [SerializeField] Text                  hpAddText                    = null;
  [SerializeField] Text                  attackAddText                = null;
  [SerializeField] Text                  healAddText                  = null;
  [SerializeField] Text                  ambitionText                 = null;
  [SerializeField] Text                  skillNameText                = null;
  [SerializeField] Text                  skillTurnText                = null;
  [SerializeField] Text                  skillDetailText              = null;
  [SerializeField] Slider                hpSlider                     = null;
  [SerializeField] Slider                attackSlider                 = null;
  [SerializeField] Slider                healSlider                   = null;
  [SerializeField] BattleUnitStatusController buffInfo1               = null;
  [SerializeField] BattleUnitStatusController buffInfo2               = null;
  [SerializeField] BattleUnitStatusController buffInfo3               = null;
  [SerializeField] BattleUnitStatusController buffInfo4               = null;
  [SerializeField] BattleUnitStatusController buffInfo5               = null;
  [SerializeField] BattleUnitStatusController buffInfo6               = null;
  [SerializeField] BattleUnitStatusController buffInfo7               = null;
  [SerializeField] BattleUnitStatusController buffInfo8               = null;
  [SerializeField] BattleUnitStatusController buffInfo9               = null;
  [SerializeField] BattleUnitStatusController buffInfo10              = null;
  [SerializeField] BattleUnitStatusController debuffInfo1             = null;
  [SerializeField] BattleUnitStatusController debuffInfo2             = null;
  [SerializeField] BattleUnitStatusController debuffInfo3             = null;
  [SerializeField] BattleUnitStatusController debuffInfo4             = null;
  [SerializeField] BattleUnitStatusController debuffInfo5             = null;
  [SerializeField] BattleUnitStatusController debuffInfo6             = null;
  [SerializeField] BattleUnitStatusController debuffInfo7             = null;
  [SerializeField] BattleUnitStatusController debuffInfo8             = null;
  [SerializeField] BattleUnitStatusController debuffInfo9             = null;
  [SerializeField] BattleUnitStatusController debuffInfo10            = null;

  /// <summary>
  /// Id passed to the last Show call, which Hide(int) compares against. It starts at 0, so Hide(0)
  /// closes the panel before any Show has run.
  /// </summary>
  int fingerId = 0;

  /// <summary>
  /// 表示されているか
  /// </summary>
  /// <value><c>true</c> if this instance is show; otherwise, <c>false</c>.</value>
  public bool IsShow {
    // Uses activeSelf, so this reports the panel's own active flag even when a parent object is
    // inactive.
    get { return gameObject.activeSelf; }
  }

  /// <summary>
  /// 空の情報
  /// </summary>
  protected void SetEmpty() {
    // Clears only texts, the type sprite and the sliders. Text colours and the buff and debuff
    // rows are left as they were; SetEmptyStatus handles the rows.
    slammerIcon.SetEmpty();
    nameText.text       = string.Empty;
    typeText.text       = string.Empty;
    typeImage.sprite    = null;
    hpText.text         = string.Empty;
    attackText.text     = string.Empty;
    healText.text       = string.Empty;
    hpAddText.text      = string.Empty;
    attackAddText.text  = string.Empty;
    healAddText.text    = string.Empty;
    ambitionText.text   = string.Empty;
    skillNameText.text  = string.Empty;
    skillTurnText.text  = string.Empty;
    skillDetailText.text = string.Empty;

    hpSlider.value      = 0f;
    attackSlider.value  = 0f;
    healSlider.value    = 0f;
  }

  /// <summary>
  /// 空のステータス表示にする
  /// </summary>
  protected void SetEmptyStatus() {
    // SetInfo calls this before filling rows, because the fill loops only activate rows up to the
    // current count. Without it, a unit with fewer effects than the previous one would keep the
    // extra old rows visible.
    buffInfo1.HideInfo();
    buffInfo2.HideInfo();
    buffInfo3.HideInfo();
    buffInfo4.HideInfo();
    buffInfo5.HideInfo();
    buffInfo6.HideInfo();
    buffInfo7.HideInfo();
    buffInfo8.HideInfo();
    buffInfo9.HideInfo();
    buffInfo10.HideInfo();

    debuffInfo1.HideInfo();
    debuffInfo2.HideInfo();
    debuffInfo3.HideInfo();
    debuffInfo4.HideInfo();
    debuffInfo5.HideInfo();
    debuffInfo6.HideInfo();
    debuffInfo7.HideInfo();
    debuffInfo8.HideInfo();
    debuffInfo9.HideInfo();
    debuffInfo10.HideInfo();
  }

  /// <summary>
  /// 情報設定
  /// </summary>
  /// <param name="player">表示対象</param>
  public void SetInfo( SlammerPlayer player ) {

    // A null player clears both the stats and the status rows, and returns before the Slammer is
    // read.
    if ( player == null ) {
      SetEmpty();
      SetEmptyStatus();
      return;
    }
  
    UnitCoreData unitData = player.Unit;
    // When Unit is null, only the stat area is cleared (see the else branch); the status rows are
    // still filled from player.Slammer below.
    if ( unitData != null ) {
      slammerIcon.SetupIconCoreData( unitData, IconTextTypes.Level );

      hpText.text        = unitData.Hp.ToString();
      attackText.text    = unitData.Attack.ToString();
      healText.text      = unitData.Heal.ToString();

      // A bonus is shown only when it is positive, so HpAdd 5 gives "+5", while 0 or a negative
      // value gives an empty text.
      if ( unitData.HpAdd > 0 ) {
          hpAddText.text     = string.Format ("+{0}", unitData.HpAdd);
      }
      else{
          hpAddText.text     = string.Empty;
      }

      if ( unitData.AttackAdd > 0 ) {
          attackAddText.text = string.Format ("+{0}", unitData.AttackAdd);
      }
      else{
          attackAddText.text = string.Empty;
      }

      if ( unitData.HealAdd > 0 ) {
          healAddText.text   = string.Format ("+{0}", unitData.HealAdd);
      }
      else{
          healAddText.text   = string.Empty;
      }

      ambitionText.text  = unitData.Ambition.ToString();
      // Ambition turns red once it reaches UNIT_MAX_AMBITION and is white below it. The colour is
      // reassigned on every call, so it never sticks from an earlier unit.
      if ( unitData.Ambition >= DataManager.UNIT_MAX_AMBITION ) {
        ambitionText.color = Color.red;
      }
      else {
        ambitionText.color = Color.white;
      }

      // Without UnitCharacter, the name, type and skill fields are blanked. The three bonus texts
      // keep whatever colour the previous call gave them.
      if ( unitData.UnitCharacter != null ) {
        nameText.text      = unitData.UnitCharacter.CharacterParam.name;
        typeText.text      = unitData.UnitCharacter.TypeParam.name;
        typeImage.sprite   = Singleton<NLResourceManager>.Instance.GetUnitTypeIconImage( unitData.UnitCharacter.TypeParam.type_id );

        skillNameText.text = unitData.UnitCharacter.SkillParam.name;
        skillDetailText.text = unitData.UnitCharacter.SkillParam.description;
        skillTurnText.text = unitData.UnitCharacter.SkillParam.turn.ToString();
        // A bonus is red when it has reached the character's own limit and yellow below it. For
        // example, HpAdd 10 with hp_add_limit 10 gives red, and HpAdd 9 gives yellow.
        if ( unitData.HpAdd >= unitData.UnitCharacter.UnitParam.hp_add_limit ) {
          hpAddText.color  = Color.red;
        }
        else {
          hpAddText.color    = Color.yellow;
        }
        if ( unitData.AttackAdd >= unitData.UnitCharacter.UnitParam.atk_add_limit ) {
          attackAddText.color  = Color.red;
        }
        else {
          attackAddText.color    = Color.yellow;
        }
        if ( unitData.HealAdd >= unitData.UnitCharacter.UnitParam.heal_add_limit ) {
          healAddText.color  = Color.red;
        }
        else {
          healAddText.color    = Color.yellow;
        }
      }
      else {
        nameText.text      = string.Empty;
        typeText.text      = string.Empty;
        typeImage.sprite   = null;
        skillNameText.text = string.Empty;
        skillDetailText.text = string.Empty;
        skillTurnText.text = string.Empty;
      }

      // The sliders use the total values rather than the base Hp/Attack/Heal, divided by the
      // global maximum and capped at 1. For example, TotalHp 1500 with a maximum of 1000 gives
      // 1.5, capped to 1.
      hpSlider.value     = Mathf.Min( ( (float)unitData.TotalHp / DataManager.UNIT_MAX_HP ), 1f );
      attackSlider.value = Mathf.Min( ( (float)unitData.TotalAttack / DataManager.UNIT_MAX_ATTACK ), 1f );
      healSlider.value   = Mathf.Min( ( (float)unitData.TotalHeal / DataManager.UNIT_MAX_HEAL ), 1f );

    }
    else {
      SetEmpty();
    }

    // Runs after either unit branch, so every row is hidden before the refill below.
    SetEmptyStatus();

    if ( player.Slammer != null ) {
      SlammerComponent slammer = player.Slammer;

      // One counter is shared by enchants and buffs, so enchants always take the lowest rows. When
      // it reaches 10, GetBuffControllerOfNo returns null and the loop stops. For example, 3
      // enchants and 9 buffs fill rows 0–2 with enchants and rows 3–9 with the first 7 buffs, and
      // the last 2 buffs are not shown.
      int cnt = 0;
      foreach ( SlammerEnchant enchant in slammer.EnchantList ) {
        BattleUnitStatusController bufController = GetBuffControllerOfNo( cnt );
        if ( bufController == null ) {
          break;
        }
        bufController.ShowInfoEnchant( enchant );
        cnt++;
      }

      // Continues from the enchant count rather than from zero.
      foreach ( SlammerStatus statusInfo in slammer.BuffList ) {
        BattleUnitStatusController bufController = GetBuffControllerOfNo( cnt );
        if ( bufController == null ) {
          break;
        }
        bufController.ShowInfoBuff( statusInfo );
        cnt++;
      }

      // Poison, paralysis and stun each take the next debuff row, in that fixed order, before any
      // listed debuff. The counter advances even if no row is returned.
      int deBufferCnt = 0;
      if ( slammer.IsPoison ) {
        BattleUnitStatusController deBufController = GetDeBuffControllerOfNo( deBufferCnt );
        if ( deBufController != null ) {
          deBufController.ShowInfoPoison( slammer.PoisonLevel, slammer.PoisonTurn );
        }
        deBufferCnt++;
      }

      if ( slammer.IsParalysis ) {
        BattleUnitStatusController deBufController = GetDeBuffControllerOfNo( deBufferCnt );
        if ( deBufController != null ) {
          deBufController.ShowInfoParalysis( slammer.ParalysisTurn );
        }
        deBufferCnt++;
      }

      if ( slammer.IsStun ) {
        BattleUnitStatusController deBufController = GetDeBuffControllerOfNo( deBufferCnt );
        if ( deBufController != null ) {
          deBufController.ShowInfoStun( slammer.StunTurn );
        }
        deBufferCnt++;
      }

      // Listed debuffs fill the rows left after the conditions, and the loop stops at 10 like the
      // buff loop.
      foreach ( SlammerStatus statusInfo in slammer.DeBuffList ) {
        BattleUnitStatusController deBufController = GetDeBuffControllerOfNo( deBufferCnt );
        if ( deBufController == null ) {
          break;
        }
        deBufController.ShowInfoDeBuff( statusInfo );
        deBufferCnt++;
      }
    }
  }

  /// <summary>
  /// 表示
  /// </summary>
  public void Show( int id ) {
    // Only stores the id and activates the panel; the content comes from a separate SetInfo call.
    fingerId = id;
    gameObject.SetActive( true );
  }
  
  /// <summary>
  /// 非表示
  /// </summary>
  public void Hide( int id ) {
    // A mismatched id is ignored, so only the touch that opened the panel can close it through
    // this overload.
    if ( fingerId == id ) {
      Hide();
    }
  }
  
  /// <summary>
  /// 非表示
  /// </summary>
  public void Hide() {
    // Hides unconditionally without resetting fingerId.
    gameObject.SetActive( false );
  }

  /// <summary>
  /// Maps a 0-based index to buffInfo1..buffInfo10. Any index outside 0–9 returns null, which is
  /// the signal SetInfo's loops use to stop.
  /// </summary>
  BattleUnitStatusController GetBuffControllerOfNo( int no ) {
    BattleUnitStatusController bufController = null;
    switch( no ) {
    case 0:  bufController = buffInfo1;  break;
    case 1:  bufController = buffInfo2;  break;
    case 2:  bufController = buffInfo3;  break;
    case 3:  bufController = buffInfo4;  break;
    case 4:  bufController = buffInfo5;  break;
    case 5:  bufController = buffInfo6;  break;
    case 6:  bufController = buffInfo7;  break;
    case 7:  bufController = buffInfo8;  break;
    case 8:  bufController = buffInfo9;  break;
    case 9:  bufController = buffInfo10; break;
    }
    return bufController;
  }

  /// <summary>
  /// Same mapping for debuffInfo1..debuffInfo10, with null returned outside 0–9.
  /// </summary>
  BattleUnitStatusController GetDeBuffControllerOfNo( int no ) {
    BattleUnitStatusController deBufController = null;
    switch( no ) {
    case 0:  deBufController = debuffInfo1;  break;
    case 1:  deBufController = debuffInfo2;  break;
    case 2:  deBufController = debuffInfo3;  break;
    case 3:  deBufController = debuffInfo4;  break;
    case 4:  deBufController = debuffInfo5;  break;
    case 5:  deBufController = debuffInfo6;  break;
    case 6:  deBufController = debuffInfo7;  break;
    case 7:  deBufController = debuffInfo8;  break;
    case 8:  deBufController = debuffInfo9;  break;
    case 9:  deBufController = debuffInfo10;  break;
    }
    return deBufController;
  }
}
