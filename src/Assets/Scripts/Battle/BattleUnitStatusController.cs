/*
 * Drives one status row in the battle info panel: an icon, a remaining-duration text and a
 * description text. Each ShowInfo method sets all three for one kind of effect (poison, paralysis,
 * stun, enchant, buff or debuff) and then activates the row, while HideInfo clears them and
 * deactivates it. Icons come from the NLParticleManager singleton, and the duration is formatted
 * into a fixed Japanese pattern around the turn count.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 戦闘画面のスラマー強化状態.
/// </summary>
public class BattleUnitStatusController : MonoBehaviour {

  [SerializeField] Image iconImage = null;
  [SerializeField] Text turnText   = null;
  [SerializeField] Text infoText   = null;

  /// <summary>
  /// Poison状態の表示情報を作成.
  /// </summary>
  /// <param name="poisonType">毒タイプ.</param>
  public void ShowInfoPoison( PoisonTypes poisonType, int turn ) {
    // The icon and the description both depend on the poison type, through the particle manager
    // and Utility.GetPoisonString.
    iconImage.sprite = Singleton<NLParticleManager>.Instance.GetPoisonIconImage( poisonType );
    turnText.text    = string.Format( "あと{0}ターン", turn );
    infoText.text    = Utility.GetPoisonString( poisonType );

    gameObject.SetActive( true );
  }

  /// <summary>
  /// Paralysis状態の表示情報を作成.
  /// </summary>
  public void ShowInfoParalysis( int turn ) {
    iconImage.sprite = Singleton<NLParticleManager>.Instance.ParalysisSprite;
    turnText.text    = string.Format( "あと{0}ターン", turn );
    infoText.text    = "麻痺";

    gameObject.SetActive( true );
  }
  
  /// <summary>
  /// Stun状態の表示情報を作成.
  /// </summary>
  public void ShowInfoStun( int turn ) {
    iconImage.sprite = Singleton<NLParticleManager>.Instance.StunSprite;
    turnText.text    = string.Format( "あと{0}ターン", turn ); 
    infoText.text    = "スタン";

    gameObject.SetActive( true );
  }

  /// <summary>
  /// Enchant状態の表示情報を作成.
  /// </summary>
  /// <param name="enchant">Enchant情報</param>
  public void ShowInfoEnchant( SlammerEnchant enchant ) {
    // A null enchant returns before activating, so the row keeps its previous state, which is
    // hidden when called after SetEmptyStatus.
    if ( enchant == null ) {
      return;
    }

    iconImage.sprite = Singleton<NLParticleManager>.Instance.GetEnchantTypeImage( enchant.EnchantType );
    // Enchants have no turn count; the duration always reads "at next attack".
    turnText.text    = "次の攻撃時";

    // Enchant types without a case leave infoText unchanged, while the icon and duration text are
    // still set.
    switch( enchant.EnchantType ) {
      case SlammerEnchantTypes.Poison_Lv1:   infoText.text = "Enchant 毒";
       break;
      case SlammerEnchantTypes.Poison_Lv2:   infoText.text = "Enchant 猛毒";
       break;
      case SlammerEnchantTypes.Poison_Lv3:   infoText.text = "Enchant 激毒";
       break;
      case SlammerEnchantTypes.Paralysis:    infoText.text = "Enchant 麻痺";
       break;
      case SlammerEnchantTypes.Stun:         infoText.text = "Enchant スタン";
       break;
    }

    gameObject.SetActive( true );
  }

  /// <summary>
  /// Status状態の表示情報を作成.
  /// </summary>
  /// <param name="statusInfo">Status情報</param>
  public void ShowInfoBuff(SlammerStatus statusInfo ) {
    if ( statusInfo == null ) {
      return;
    }

    iconImage.sprite = Singleton<NLParticleManager>.Instance.GetBuffStatusTypeImage( statusInfo.StatusType );
    turnText.text    = string.Format( "あと{0}ターン", statusInfo.EffectiveTurn );

    switch( statusInfo.StatusType ) {
    // CorrectionValue is a fraction turned into a whole percentage by truncation. For example,
    // 0.129 becomes 12.9 and is shown as 12.
    case SlammerStatusTypes.HP:             infoText.text = string.Format( "体力{0}%アップ", (int)( statusInfo.CorrectionValue * 100f ) );
     break;
    case SlammerStatusTypes.Attack:         infoText.text = string.Format( "攻撃力{0}%アップ", (int)( statusInfo.CorrectionValue * 100f ) );
     break;
    case SlammerStatusTypes.Heal:           infoText.text = string.Format( "回復力{0}%アップ", (int)( statusInfo.CorrectionValue * 100f ) );
     break;
    case SlammerStatusTypes.AttackAttribute:infoText.text = string.Format( "属性攻撃{0}%アップ", (int)( statusInfo.CorrectionValue * 100f ) );
     break;
    // The element name for a defence buff is read from the AttackAttribute field.
    case SlammerStatusTypes.DefenceAttribute:infoText.text = string.Format( "{0}耐性{1}%アップ", Utility.GetAttributeString( statusInfo.AttackAttribute ), (int)( statusInfo.CorrectionValue * 100f ) );
     break;
    // Status types without a case keep the previous infoText but still update the icon and turns
    // and activate the row.
    default:
      break;
    }

    gameObject.SetActive( true );
  }

  /// <summary>
  /// Debuff状態の表示情報を作成.
  /// </summary>
  /// <param name="statusInfo">Debuff情報</param>
  public void ShowInfoDeBuff( SlammerStatus statusInfo ) {
    if ( statusInfo == null ) {
      return;
    }
    
    // Mirrors ShowInfoBuff but uses the debuff icon lookup and "down" wording. The same
    // fraction-to-percent truncation applies.
    iconImage.sprite = Singleton<NLParticleManager>.Instance.GetDeBuffStatusTypeImage( statusInfo.StatusType );
    turnText.text    = string.Format( "あと{0}ターン", statusInfo.EffectiveTurn );
    
    switch( statusInfo.StatusType ) {
    case SlammerStatusTypes.HP:             infoText.text = string.Format( "体力{0}%ダウン", (int)( statusInfo.CorrectionValue * 100f ) );
      break;
    case SlammerStatusTypes.Attack:         infoText.text = string.Format( "攻撃力{0}%ダウン", (int)( statusInfo.CorrectionValue * 100f ) );
      break;
    case SlammerStatusTypes.Heal:           infoText.text = string.Format( "回復力{0}%ダウン", (int)( statusInfo.CorrectionValue * 100f ) );
      break;
    case SlammerStatusTypes.AttackAttribute:infoText.text = string.Format( "属性攻撃{0}%ダウン", (int)( statusInfo.CorrectionValue * 100f ) );
      break;
    case SlammerStatusTypes.DefenceAttribute:infoText.text = string.Format( "{0}耐性{1}%ダウン", Utility.GetAttributeString( statusInfo.AttackAttribute ), (int)( statusInfo.CorrectionValue * 100f ) );
      break;
    default:
      break;
    }
    
    gameObject.SetActive( true );
  }

  /// <summary>
  /// 表示情報を非表示にする.
  /// </summary>
  public void HideInfo() {
    // Clears every field before deactivating, so a row reused later never shows stale icon or
    // text.
    iconImage.sprite = null;
    turnText.text    = string.Empty;
    infoText.text    = string.Empty;
    gameObject.SetActive( false );
  }
}
