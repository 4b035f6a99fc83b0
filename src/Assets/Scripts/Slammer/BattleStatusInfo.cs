/*
 * Shows icons and a short text line above a slammer for poison, paralysis, stun, buffs, debuffs
 * and enchantments. Awake leaves the object hidden. Callers place it with SetPosition and toggle
 * it with ShowStatus and HideStatus. UpdateStatus handles the three ailments and UpdateBuffDebuff
 * the three list-based states; each ends by rebuilding the text, and UpdateStatusInfo runs both.
 * Sprites come from the NLParticleManager singleton, but each icon's visibility follows only the
 * slammer's state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

/// <summary>
/// スラマーの上に出す状態表示（状態異常・強化・弱体・エンチャント）
/// </summary>
public class BattleStatusInfo : MonoBehaviour
{
  /// <summary>
  /// Every image and the text may be left unassigned; each use checks the reference first and skips
  /// a missing one.
  /// </summary>
  [SerializeField]
  protected Image poisonImage;
  [SerializeField]
  protected Image paralysisImage;
  [SerializeField]
  protected Image stunImage;
  [SerializeField]
  protected Image buffImage;
  [SerializeField]
  protected Image debuffImage;
  [SerializeField]
  protected Image enchantImage;
  [SerializeField]
  protected Text statusText;

  protected virtual void Awake()
  {
    // スラマーは非表示で生成されるので、表示されるまで隠しておく
    HideIcon(poisonImage);
    HideIcon(paralysisImage);
    HideIcon(stunImage);
    HideIcon(buffImage);
    HideIcon(debuffImage);
    HideIcon(enchantImage);
    if (statusText)
    {
      statusText.text = string.Empty;
    }
    gameObject.SetActive(false);
  }

  public void SetPosition(Vector3 pos)
  {
    transform.position = pos;
  }

  public void ShowStatus()
  {
    gameObject.SetActive(true);
  }

  public void HideStatus()
  {
    gameObject.SetActive(false);
  }

  /// <summary>
  /// 状態異常（毒・麻痺・スタン）の表示更新
  /// </summary>
  public void UpdateStatus(SlammerComponent slammer)
  {
    if (slammer == null)
    {
      return;
    }
    NLParticleManager particle = Singleton<NLParticleManager>.Instance;
    // The sprite is swapped only while the ailment is active and the particle manager exists. If
    // the manager is missing, an active ailment shows whatever sprite the image already had.
    if (poisonImage)
    {
      if (slammer.IsPoison && particle)
      {
        poisonImage.sprite = particle.GetPoisonIconImage(slammer.PoisonLevel);
      }
      poisonImage.gameObject.SetActive(slammer.IsPoison);
    }
    if (paralysisImage)
    {
      if (slammer.IsParalysis && particle)
      {
        paralysisImage.sprite = particle.ParalysisSprite;
      }
      paralysisImage.gameObject.SetActive(slammer.IsParalysis);
    }
    if (stunImage)
    {
      if (slammer.IsStun && particle)
      {
        stunImage.sprite = particle.StunSprite;
      }
      stunImage.gameObject.SetActive(slammer.IsStun);
    }
    UpdateStatusText(slammer);
  }

  /// <summary>
  /// 強化・弱体・エンチャントの表示更新
  /// </summary>
  public void UpdateBuffDebuff(SlammerComponent slammer)
  {
    if (slammer == null)
    {
      return;
    }
    NLParticleManager particle = Singleton<NLParticleManager>.Instance;
    if (buffImage)
    {
      if (slammer.BuffList.Count > 0 && particle)
      {
        // Only the first entry's status type picks the icon; the number of entries appears only in
        // the text.
        buffImage.sprite = particle.GetBuffStatusTypeImage(slammer.BuffList[0].StatusType);
      }
      buffImage.gameObject.SetActive(slammer.BuffList.Count > 0);
    }
    if (debuffImage)
    {
      if (slammer.DeBuffList.Count > 0 && particle)
      {
        debuffImage.sprite = particle.GetDeBuffStatusTypeImage(slammer.DeBuffList[0].StatusType);
      }
      debuffImage.gameObject.SetActive(slammer.DeBuffList.Count > 0);
    }
    if (enchantImage)
    {
      if (slammer.EnchantList.Count > 0 && particle)
      {
        enchantImage.sprite = particle.GetEnchantTypeImage(slammer.EnchantList[0].EnchantType);
      }
      enchantImage.gameObject.SetActive(slammer.EnchantList.Count > 0);
    }
    UpdateStatusText(slammer);
  }

  /// <summary>
  /// 全体の表示更新（ターン経過時）
  /// </summary>
  public void UpdateStatusInfo(SlammerComponent slammer)
  {
    UpdateStatus(slammer);
    UpdateBuffDebuff(slammer);
  }

  /// <summary>
  /// 破棄（スラマーの死亡時）
  /// </summary>
  public void DestoryInfo()
  {
    Destroy(gameObject);
  }

  /// <summary>
  /// Both public callers return early on a null slammer, so this assumes a non-null one. Each
  /// active state adds a label, then its turn count or list size, then a space, and TrimEnd drops
  /// the final space. Poison at Level2 for 3 turns plus one debuff gives "猛毒3 弱体1"; no active
  /// states give an empty string.
  /// </summary>
  protected void UpdateStatusText(SlammerComponent slammer)
  {
    if (!statusText)
    {
      return;
    }
    var sb = new StringBuilder();
    if (slammer.IsPoison)
    {
      sb.Append(GetPoisonName(slammer.PoisonLevel)).Append(slammer.PoisonTurn).Append(' ');
    }
    if (slammer.IsParalysis)
    {
      sb.Append("麻痺").Append(slammer.ParalysisTurn).Append(' ');
    }
    if (slammer.IsStun)
    {
      sb.Append("スタン").Append(slammer.StunTurn).Append(' ');
    }
    if (slammer.BuffList.Count > 0)
    {
      sb.Append("強化").Append(slammer.BuffList.Count).Append(' ');
    }
    if (slammer.DeBuffList.Count > 0)
    {
      sb.Append("弱体").Append(slammer.DeBuffList.Count).Append(' ');
    }
    if (slammer.EnchantList.Count > 0)
    {
      sb.Append("Enchant").Append(' ');
    }
    statusText.text = sb.ToString().TrimEnd();
  }

  /// <summary>
  /// Level2 and Level3 have their own names; any other level falls back to the plain poison label.
  /// </summary>
  protected static string GetPoisonName(PoisonTypes poisonType)
  {
    switch (poisonType)
    {
      case PoisonTypes.Level2:
        return "猛毒";
      case PoisonTypes.Level3:
        return "激毒";
      default:
        return "毒";
    }
  }

  /// <summary>
  /// Null-safe, so Awake can run with images left unassigned.
  /// </summary>
  protected static void HideIcon(Image icon)
  {
    if (icon)
    {
      icon.gameObject.SetActive(false);
    }
  }
}
