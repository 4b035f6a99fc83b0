/*
 * Drives one battle piece: it launches, lands under physics, hits pieces of the other side with
 * direct, critical and range attacks, and tracks turn-based ailments, buffs, debuffs, enchants and
 * a combo window. Knockback from a hit is not applied right away. The hit stores a direction
 * vector and raises a one-shot flag; FixedUpdate consumes the flag, applies the force and starts a
 * spin that Update plays out at 30 degrees per frame. Damage and healing are computed here but
 * only reported, through the events and the floating damage panel, so HP bookkeeping belongs to
 * subscribers and the side managers. The expected order is InitSlammer, then Start (layer mask and
 * panels), then ReadyAttack, Fire and a ground collision that turns the landing into attacks.
 * Numbered skills and enemy actions pick targets through the side managers and feed them into
 * HitAttack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// The lazy getters below fetch these three components with GetComponent and rely on them being
/// present. The collider and body are what OnCollisionEnter and the flag-driven forces work
/// through.
/// </summary>
[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(MeshRenderer))]
public class SlammerComponent : MonoBehaviour
{

  /// <summary>
  /// Receives the final integer damage after all multipliers and the floor of 1. Subscribers, not
  /// this class, change HP.
  /// </summary>
  public delegate void DamageHandler(int damage);
  public delegate void HealHandler(int heal);
  public delegate void StatusUpdateHandler();
  public delegate void StatusInfoUpdateHandler();
  public delegate void BuffDebuffUpdateHandler();

  /// <summary>
  /// Dead sets all five events to null, so subscribers stop hearing from a piece once it has died.
  /// </summary>
  public event DamageHandler damageHandler;
  public event HealHandler healHandler;
  public event StatusInfoUpdateHandler statusInfoUpdateHandler;
  public event StatusUpdateHandler statusUpdateHandler;
  public event BuffDebuffUpdateHandler buffDebuffUpdateHandler;

  /// <summary>
  /// Instantiated at most once, by GenerateSlammerStatus. When this is left null no status panel
  /// exists, and the m_StatusInfo guards below skip their UI updates.
  /// </summary>
  public GameObject Prefab_StatusUI;
  /// <summary>
  /// Instantiated at most once, by GenerateSlammerDamage, into the effect canvas. Damage and
  /// FixedDamage push numbers into it when it is present.
  /// </summary>
  public GameObject Prefab_DamageUI;

  /// <summary>
  /// Horizontal speed change for direct and critical knockback. It is applied as
  /// ForceMode.VelocityChange, so body mass does not matter. HitAttack halves it for blow
  /// knockback.
  /// </summary>
  [SerializeField]
  protected float directForce = 20.0f;
  /// <summary>
  /// Vertical part paired with directForce. With the defaults a direct hit leaves at 20 sideways
  /// and 16 upward, and a blow at 10 and 8.
  /// </summary>
  [SerializeField]
  protected float directUpForce = 16.0f;
  /// <summary>
  /// Horizontal size of range-attack knockback. It is applied as an impulse, so unlike the direct
  /// forces it is divided by body mass.
  /// </summary>
  [SerializeField]
  protected float rangeForce = 1.0f;
  /// <summary>
  /// Vertical size of range knockback. Start also copies it into paralysisDirection, which the
  /// paralysis, up and reverse forces reuse.
  /// </summary>
  [SerializeField]
  protected float rangeUpForce = 10.0f;
  /// <summary>
  /// Base length of the combo window in seconds. StartComboEffectiveTime shortens it as comboCount
  /// grows.
  /// </summary>
  [SerializeField]
  protected float comboEffectiveTime = 1.0f;
  protected float comboDuration = 0.5f;//コンボを継続する猶予時間

  public float DirectForce
  {
    get
    {
      return directForce;
    }
  }

  public float DirectUpForce
  {
    get
    {
      return directUpForce;
    }
  }

  public float RangeForce
  {
    get
    {
      return rangeForce;
    }
  }

  public float RangeUpForce
  {
    get
    {
      return rangeUpForce;
    }
  }

  public float ComboEffectiveTime
  {
    get
    {
      return comboEffectiveTime;
    }
  }

  /// <summary>
  /// InitSlammer replaces this object wholesale. Attack, heal, HP, heal-drop count, attack
  /// attribute and the boss flag are all read from here.
  /// </summary>
  public SlammerParameter Parameter = new SlammerParameter();

  protected int playerNo = 0;
  /// <summary>
  /// Side flag. The attack paths compare it against the attacker's side to stop friendly damage,
  /// and FindEnemySlammer and FindFriendSlammer use it to choose which manager to ask.
  /// </summary>
  protected bool isEnemy = false;
  /// <summary>
  /// Set by Asphyxia and not cleared anywhere in this class. It removes the piece from landing,
  /// direct, critical and range hits and from nearest and furthest targeting, and it stops the
  /// piece's combo window from opening.
  /// </summary>
  protected bool isAsphyxia = false;
  /// <summary>
  /// When true, a direct or critical hit on an enemy drops a heal item whenever HealCount is above
  /// zero, bypassing the random roll.
  /// </summary>
  protected bool isForcedHealDrop = false;

  protected MeshRenderer meshRenderer;
  protected MeshCollider meshCollider;
  protected Rigidbody slammerBody;

  /// <summary>
  /// Number of hits landed while the combo window was open. Damage adds 50% of the formula per
  /// count, so a count of 2 doubles the damage.
  /// </summary>
  protected int comboCount = 0;
  /// <summary>
  /// True while the window is open; comboEndTime holds the moment it closes.
  /// </summary>
  protected bool comboEnable = false;

  /// <summary>
  /// Raised by the knockback branches of FixedUpdate and lowered there once the body is at rest. A
  /// moving piece dodges direct, critical and range hits, and HitAttack gives it no combo or
  /// knockback.
  /// </summary>
  protected bool isMoving = false;
  /// <summary>
  /// Measured each frame in Update from the piece's up axis. Damage doubles against a face-down
  /// target.
  /// </summary>
  protected bool isObverse = true;
  /// <summary>
  /// Turns of poison left. Zero means not poisoned, and TurnElapsed counts it down by one per turn
  /// without going below zero.
  /// </summary>
  protected int poisonTurn = 0;
  /// <summary>
  /// Level of the current poison. Poison compares new levels against it through the enum's
  /// ordering, and DamageOverTurn picks the HP fraction from it.
  /// </summary>
  protected PoisonTypes poisonLevel = PoisonTypes.None;
  protected int paralysisTurn = 0;
  protected int stunTurn = 0;

  /// <summary>
  /// Conditions this piece passes on when it lands on a target. JudgmentEnchant rolls them, and
  /// ClearEnchant empties the list after every armed ground landing.
  /// </summary>
  protected List<SlammerEnchant> enchantList = new List<SlammerEnchant>();//付与条件リスト
  /// <summary>
  /// Entries are appended and never merged, so repeated buffs of one type stack additively in the
  /// Get...BuffValue sums. Entries that are no longer Effective are dropped in TurnElapsed.
  /// </summary>
  protected List<SlammerStatus> buffList = new List<SlammerStatus>();
  protected List<SlammerStatus> deBuffList = new List<SlammerStatus>();

  /// <summary>
  /// Armed by ReadyAttack and cleared by the first Ground collision, so a launch resolves its
  /// landing once even if the piece bounces.
  /// </summary>
  protected bool allowAttack = false;
  /// <summary>
  /// Bit mask of the slammer, target and item layers. Start builds it, and the sphere, overlap and
  /// box queries in this class use it.
  /// </summary>
  protected int layerMask;
  /// <summary>
  /// LockOnDirectAttack empties this and refills it with the enemy pieces it finds under the aim
  /// point.
  /// </summary>
  protected List<LockOnComponent> LockOnTargers = new List<LockOnComponent>();
  protected BattleStatusInfo m_StatusInfo;
  protected SlammerDamage m_SlammerDamage;

  /// <summary>
  /// Degrees of spin still to play. Update removes 30 per frame, so 1260 degrees takes 42 frames.
  /// </summary>
  protected float rotateValue = 0.0f;
  /// <summary>
  /// The face the spin is meant to end on, chosen when a force is applied. isObverse is the face
  /// actually measured.
  /// </summary>
  protected bool obverse = true;
  /// <summary>
  /// Per-frame rotation step about the x axis. Its x value is also the amount subtracted from
  /// rotateValue.
  /// </summary>
  protected Vector3 rotateVector = new Vector3(30.0f, 0.0f, 0.0f);

  /// <summary>
  /// One-shot requests, set by hit handlers and consumed by FixedUpdate so that forces are applied
  /// in the physics step. Each flag is cleared before its force is applied.
  /// </summary>
  protected bool isFire = false;
  protected bool isParalysisForce = false;
  protected bool isCriticalDirectForce = false;
  protected bool isDirectForce = false;
  protected bool isRangeForce = false;
  protected bool isOutOfForce = false;
  protected bool isBlowForce = false;
  protected bool isUpForce = false;
  protected bool isReverseForce = false;

  /// <summary>
  /// Velocity or impulse vectors that travel with the flags above. Each one is written by the
  /// method that raises the matching flag.
  /// </summary>
  protected Vector3 criticalDirectAttackDirection = Vector3.zero;
  protected Vector3 directAttackDirection = Vector3.zero;
  protected Vector3 rangeAttackDirection = Vector3.zero;
  protected Vector3 paralysisDirection = Vector3.zero;
  protected Vector3 outOfDirection = Vector3.zero;
  protected Vector3 blowDirection = Vector3.zero;

  /// <summary>
  /// Marker object shown while the combo window is open. FixedUpdate opens the window only when
  /// this is set, and the finish path is reached only while the window is open.
  /// </summary>
  protected GameObject ComboEffectiveTimeEffect;
  /// <summary>
  /// Absolute Time.time at which the open combo window closes.
  /// </summary>
  protected float comboEndTime;

  /// <summary>
  /// Pending request to snap the piece to its final face and show the reverse word once it comes to
  /// rest.
  /// </summary>
  protected bool isReverseEffect;

  public int PlayerNo{
    set{ 
      playerNo = value;
    }
    get{ 
      return playerNo;
    }
  }

  public bool IsEnemy
  {
    get
    {
      return isEnemy;
    }
    set
    {
      isEnemy = value;
    }
  }

  public bool IsAsphyxia
  {
    get
    {
      return isAsphyxia;
    }
  }

  /// <summary>
  /// Hidden means the renderer is disabled. Effects and fly texts are skipped for hidden pieces.
  /// </summary>
  public bool IsHide
  {
    get
    {
      return !_MeshRenderer.enabled;
    }
  }

  public bool IsForcedHealDrop
  {
    get
    {
      return isForcedHealDrop;
    }
    set
    {
      isForcedHealDrop = value;
    }
  }

  /// <summary>
  /// Fetched on first use rather than in Awake, so these getters work from InitSlammer or other
  /// callers before Start has run.
  /// </summary>
  public MeshRenderer _MeshRenderer
  {
    get
    {
      if (meshRenderer == null)
      {
        meshRenderer = GetComponent<MeshRenderer>();
      }
      return meshRenderer;
    }
  }

  public MeshCollider _MeshCollider
  {
    get
    {
      if (meshCollider == null)
      {
        meshCollider = GetComponent<MeshCollider>();
      }
      return meshCollider;
    }
  }

  public Rigidbody _Rigidbody
  {
    get
    {
      if (slammerBody == null)
      {
        slammerBody = GetComponent<Rigidbody>();
      }
      return slammerBody;
    }
  }

  public int ComboCount
  {
    get
    {
      return comboCount;
    }
  }

  public bool ComboEnable
  {
    get
    {
      return comboEnable;
    }
  }

  public float ComboDuration
  {
    get
    {
      return comboDuration;
    }
  }

  public bool IsObverse
  {
    get
    {
      return isObverse;
    }
  }

  public bool IsMoving
  {
    get
    {
      return isMoving;
    }
    set
    {
      isMoving = value;
    }
  }

  /// <summary>
  /// The piece counts as asleep when the physics engine has put the body to sleep or, failing that,
  /// when the manager judges its squared speed small enough. FixedUpdate uses this to detect that a
  /// launched piece has landed.
  /// </summary>
  public bool IsSleep
  {
    get
    {
      bool rtn = true;
      if (!_Rigidbody.IsSleeping())
      {
        if (!Singleton<BattleBridgeManager>.Instance.IsSleepMagnitude(_Rigidbody.velocity.sqrMagnitude))
        {
          rtn = false;
        }
      }
      return rtn;
    }
  }

  /// <summary>
  /// Exposes the backing list itself rather than a copy. AddEnchant and ClearEnchant are the paths
  /// that also refresh the UI.
  /// </summary>
  public IList<SlammerEnchant> EnchantList
  {
    get
    {
      return enchantList;
    }
  }

  public IList<SlammerStatus> BuffList
  {
    get
    {
      return buffList;
    }
  }

  public IList<SlammerStatus> DeBuffList
  {
    get
    {
      return deBuffList;
    }
  }

  public int PoisonTurn
  {
    get
    {
      return poisonTurn;
    }
  }

  /// <summary>
  /// The ailment flags are derived from the turn counters rather than stored separately.
  /// </summary>
  public bool IsPoison
  {
    get
    {
      return poisonTurn > 0;
    }
  }

  public PoisonTypes PoisonLevel
  {
    get
    {
      return poisonLevel;
    }
  }

  public int ParalysisTurn
  {
    get
    {
      return paralysisTurn;
    }
  }

  public bool IsParalysis
  {
    get
    {
      return paralysisTurn > 0;
    }
  }

  public int StunTurn
  {
    get
    {
      return stunTurn;
    }
  }

  public bool IsStun
  {
    get
    {
      return stunTurn > 0;
    }
  }

  /// <summary>
  /// Renderer.material gives this renderer its own material instance, so the texture change does
  /// not reach other pieces that share the asset.
  /// </summary>
  public void SetMaterialTexture(Texture tex)
  {
    _MeshRenderer.material.mainTexture = tex;
  }

  /// <summary>
  /// Hands the body back to physics after a scripted move. It pairs with DisableRagdoll, which the
  /// scripted attacks call before moving the transform directly.
  /// </summary>
  public void EnableRagdoll()
  {
    _Rigidbody.isKinematic = false;
    _Rigidbody.detectCollisions = true;
  }

  public void DisableRagdoll()
  {
    _Rigidbody.isKinematic = true;
    _Rigidbody.detectCollisions = false;
  }

  /// <summary>
  /// Expected before Start, so the layer and Parameter are in place when the panels are created.
  /// The combo marker starts hidden and is shown only while a window is open.
  /// </summary>
  public virtual void InitSlammer(SlammerParameter param, GameObject comboEffect, int layerNo)
  {
    SetLayer(layerNo);
    Parameter = param;
    ComboEffectiveTimeEffect = comboEffect;
    if (ComboEffectiveTimeEffect)
    {
      ComboEffectiveTimeEffect.SetActive(false);
    }
  }

  protected virtual void Start()
  {
    // Mask for this class's physics queries. It covers both slammer layers, the target layer and
    // items, so heal items are found on landing.
    layerMask = (1 << LayerMask.NameToLayer("EnemySlammer"))
      + (1 << LayerMask.NameToLayer("PlayerSlammer"))
      + (1 << LayerMask.NameToLayer("TargetSlammer"))
      + (1 << LayerMask.NameToLayer("Item"));

    // Straight-up impulse reused by the paralysis, up and reverse forces. With the default
    // rangeUpForce it is (0, 10, 0).
    paralysisDirection = new Vector3(0.0f, RangeUpForce, 0.0f);
    // Each panel is created once; the null checks inside these methods make repeated calls do
    // nothing.
    GenerateSlammerStatus();
    GenerateSlammerDamage();
  }

  protected virtual void Update()
  {
    // Plays out a pending spin. For example, a critical hit sets 1260 degrees and 30 are removed
    // per frame, so after 42 frames the value reaches 0. The rotation is then set to an exact
    // face, so the piece ends flat whatever rotation the frames accumulated.
    if (rotateValue > 0)
    {
      rotateValue -= rotateVector.x;
      transform.Rotate(rotateVector);
      if (rotateValue <= 0)
      {
        if (obverse)
        {
          transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
          // Face-down pose: a 180 degree turn about z and about y leaves the local up axis
          // pointing down.
          transform.localRotation = Quaternion.Euler(0, 180, 180);
        }
      }
    }

    // The face is measured rather than taken from obverse, so a piece tipped over by physics
    // without a scripted spin is also seen as face down.
    if (transform.TransformDirection(Vector3.up).y >= 0)
    {
      isObverse = true;
    }
    else
    {
      isObverse = false;
    }

    if (m_SlammerDamage)
    {
      // The damage panel sits 0.7 scale-units ahead of the piece on the z axis, the same offset
      // used when the panel was created.
      Vector3 dmgScreenPos = new Vector3(transform.position.x, transform.position.y, transform.position.z + transform.localScale.z * 0.7f);
      m_SlammerDamage.SetPosition(Singleton<BattleBridgeManager>.Instance.WorldToScreenPoint(dmgScreenPos));
    }
    if (m_StatusInfo)
    {
      m_StatusInfo.SetPosition(Singleton<BattleBridgeManager>.Instance.WorldToScreenPoint(transform.position));
    }
  }

  protected void FixedUpdate()
  {
    // A launched piece has come to rest. An enemy still in play opens its combo window now, so a
    // hit on it before comboEndTime counts as a combo.
    if (IsMoving && IsSleep)
    {
      IsMoving = false;
      if (ComboEffectiveTimeEffect && IsEnemy && !IsAsphyxia)
      {
        StartComboEffectiveTime();
      }

      // A spin meant to end face down is finalised here at rest, by setting the exact pose. The
      // reverse word effect is skipped for hidden pieces.
      if (isReverseEffect){
        isReverseEffect = false;
        if (obverse)
        {
          transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
          transform.localRotation = Quaternion.Euler(0, 180, 180);
        }
        if (!IsHide)
        {
          Singleton<NLParticleManager>.Instance.GenerateUIWordEffect(transform.position, Singleton<NLResourceManager>.Instance.ReverseImage);
        }
      }
    }
    // The window expired with no further hit, so the default argument resets the combo count to
    // zero.
    if (ComboEnable && comboEndTime <= Time.time)
    {
      FinishComboEffectiveTime();
    }

    // Start of a launch: the body becomes dynamic, gets an instant downward speed of 50 and is
    // made visible.
    if (isFire)
    {
      isFire = false;
      _Rigidbody.isKinematic = false;
      _Rigidbody.AddForce(Vector3.down.normalized * 50.0f, ForceMode.VelocityChange);
      ShowSlammer();
    }
    // The force branches are independent, so several requests raised in the same step are all
    // applied, in this order.
    if (isCriticalDirectForce)
    {
      isCriticalDirectForce = false;
      _Rigidbody.AddForce(criticalDirectAttackDirection, ForceMode.VelocityChange);
      obverse = false;
      // Three full turns plus a half make 1260 degrees and end face down. So obverse is false, and
      // the reverse word shows at rest.
      rotateValue = 360 * 3 + 180;
      isReverseEffect = true;
      IsMoving = true;
    }
    if (isDirectForce)
    {
      isDirectForce = false;
      _Rigidbody.AddForce(directAttackDirection, ForceMode.VelocityChange);
      // Coin flip for the landing face: face up gets 1080 degrees (three turns), face down gets
      // 1260 and a reverse word at rest.
      obverse = (UnityEngine.Random.value > 0.5f);
      rotateValue = obverse ? 360 * 3 : 360 * 3 + 180;
      isReverseEffect = !obverse;
      IsMoving = true;
    }
    if (isRangeForce)
    {
      isRangeForce = false;
      // The range, paralysis, out, up, reverse and blow forces use Impulse, so heavier bodies move
      // less. The direct and critical hits above use VelocityChange instead.
      _Rigidbody.AddForce(rangeAttackDirection, ForceMode.Impulse);
      IsMoving = true;
    }
    if (isParalysisForce)
    {
      isParalysisForce = false;
      _Rigidbody.AddForce(paralysisDirection, ForceMode.Impulse);
      IsMoving = true;
    }
    if (isOutOfForce)
    {
      isOutOfForce = false;
      _Rigidbody.AddForce(outOfDirection, ForceMode.Impulse);
      IsMoving = true;
    }
    if (isUpForce)
    {
      isUpForce = false;
      // The up and reverse requests reuse the paralysis vector, so all three lift the piece by the
      // same impulse.
      _Rigidbody.AddForce(paralysisDirection, ForceMode.Impulse);
      IsMoving = true;
    }
    if (isReverseForce)
    {
      isReverseForce = false;
      _Rigidbody.AddForce(paralysisDirection, ForceMode.Impulse);
      obverse = false;
      // Two and a half turns, 900 degrees, so the spin ends face down.
      rotateValue = 360 * 2.5f;
      isReverseEffect = true;
      IsMoving = true;
    }
    if (isBlowForce)
    {
      isBlowForce = false;
      _Rigidbody.AddForce(blowDirection, ForceMode.Impulse);
      obverse = (UnityEngine.Random.value > 0.5f);
      // One turn (360) lands face up; 540 adds a half turn and lands face down.
      rotateValue = obverse ? 360 : 360 + 180;
      isReverseEffect = !obverse;
      IsMoving = true;
    }
  }

  public void SetLayer(int layerNo)
  {
    gameObject.layer = layerNo;
  }

  /// <summary>
  /// Turns a launch's landing into attacks. The first Ground contact after ReadyAttack disarms
  /// allowAttack, sweeps a sphere down through the landing spot and resolves hits on the enemy
  /// pieces under it. If none of them is hit, a range attack goes off instead.
  /// </summary>
  protected virtual void OnCollisionEnter(Collision other)
  {
    if (allowAttack)
    {
      string tag = other.gameObject.tag;
      switch (tag)
      {
        case "Ground":
          allowAttack = false;

          Vector3 startPos = transform.position;
          // The sweep starts two scale-heights above the piece and travels startPos.y downward, so
          // it ends at world height zero and covers the pieces under the landing point.
          startPos.y += transform.localScale.y * 2;
          var hits = Physics.SphereCastAll(startPos, transform.localScale.x, Vector3.down, startPos.y, layerMask);

          bool isHit = false;
          foreach (var hit in hits)
          {
            if (hit.collider.isTrigger)
            {
              continue;
            }
            GameObject go = hit.transform.gameObject;
            if (go)
            {
              if (go != gameObject)
              {
                if (go.tag == "SlammerEnemy" || go.tag == "SlammerPlayer")
                {
                  var slammer = hit.transform.GetComponent<SlammerComponent>();
                  // Only enemy-flagged targets are considered. If an enemy piece lands on another
                  // enemy, the side check in the attack methods refuses the hit.
                  if (slammer && slammer.IsEnemy && !slammer.IsAsphyxia)
                  {
                    // Enchant rolls are made afresh for each target, so two targets under one
                    // landing can receive different conditions.
                    SlammerCondition condition = JudgmentEnchant();
                    // Critical band: adjust is the sum of both x scales. For example, two pieces
                    // of scale 1 give adjust 2, so centres 1.8 to 2.0 apart are critical and
                    // anything closer is a plain direct hit.
                    float dis = Vector3.Distance(transform.position, go.transform.position);
                    float adjust = transform.localScale.x + go.transform.localScale.x;
                    float criticalAreaMin = adjust - 0.2f;
                    // Midpoint of the two centres, used to place the hit effect.
                    Vector3 hitPoint = (transform.position + go.transform.position) / 2;
                    if (dis <= adjust && dis >= criticalAreaMin)
                    {
                      if (slammer.CriticalDirectAttack(this, hitPoint, condition))
                      {
                        isHit = true;
                      }
                    }
                    else
                    {
                      if (slammer.DirectAttack(this, hitPoint, condition))
                      {
                        isHit = true;
                      }
                    }
                  }
                }
                // Heal items under the landing are consumed through Heal. They do not set isHit,
                // so a landing that only picks up an item still triggers the range attack.
                if (go.tag == "HealItem")
                {
                  Singleton<NLParticleManager>.Instance.GenerateRepairEffect(new Vector3(go.transform.position.x, 1.0f, go.transform.position.z));
                  Heal(go.transform.position);
                  Destroy(go);
                }
              }
            }
          }
          if (!isHit)
          {
            RangeAttack();
          }
          // Enchants are spent on every armed landing, whether or not any of them took effect.
          ClearEnchant();
          break;
        default:
          break;
      }

    }
  }
  /// <summary>
  /// The status panel follows the piece's visibility.
  /// </summary>
  public virtual void ShowSlammer()
  {
    _MeshRenderer.enabled = true;
    if (m_StatusInfo)
    {
      m_StatusInfo.ShowStatus();
    }
  }

  public virtual void HideSlammer()
  {
    _MeshRenderer.enabled = false;
    if (m_StatusInfo)
    {
      m_StatusInfo.HideStatus();
    }
  }

  /// <summary>
  /// ステータス異常のリセット
  /// </summary>
  public void ResetStatus()
  {
    // Clears all three ailment counters at once. poisonLevel is left as it was, but IsPoison
    // becomes false.
    poisonTurn = 0;
    paralysisTurn = 0;
    stunTurn = 0;
    if (m_StatusInfo)
    {
      m_StatusInfo.UpdateStatus(this);
    }
    if (statusInfoUpdateHandler != null)
    {
      statusInfoUpdateHandler();
    }
  }

  /// <summary>
  /// Clears the combo count and the floating damage total.
  /// </summary>
  public void ResetCondition()
  {
    ResetCombo();
    ResetDamage();
  }

  public void ResetObverse()
  {
    transform.localRotation = Quaternion.Euler(0, 0, 0);
    isObverse = true;
  }

  //ターゲット数をチェックし、攻撃力の上昇値を増やす
  public void CheckCombo()
  {
    // Counts only while the window is open. The count rises, the window closes without resetting
    // it, and the word effect shows the new total. The window reopens when the piece next comes to
    // rest, so each later hit must land within its own window to keep the chain.
    if (ComboEnable)
    {
      comboCount++;
      FinishComboEffectiveTime(false);
      Vector3 hitPoint = new Vector3(transform.position.x, transform.position.y, transform.position.z + transform.localScale.z / 2.0f);
      Singleton<NLParticleManager>.Instance.GenerateUIComboWordEffect(hitPoint, comboCount);
    }
  }

  //有効時間(プレイヤーの時間経過による登場待ち)
  private void StartComboEffectiveTime()
  {
    ComboEffectiveTimeEffect.SetActive(true);
    // The window shrinks by 0.2 s per combo, with a floor of 0.2 s. With the default 1.0 s: combo
    // 0 gives 1.0, combo 2 gives 1.0 - 0.4 = 0.6, and combo 4 gives 0.2. From combo 5 on, subRatio
    // becomes 0.8, which again gives 0.2.
    float subRatio = 0.0f;
    if (ComboCount > 0)
    {
      if (ComboCount <= 4)
      {
        subRatio = 0.2f * ComboCount;
      }
      else
      {
        subRatio = ComboEffectiveTime - 0.2f;
      }
    }
    comboEndTime = Time.time + Mathf.Max(0.2f, ComboEffectiveTime - subRatio);
    comboEnable = true;
  }

  //有効化・無効化
  private void FinishComboEffectiveTime(bool resetCombo = true)
  {
    // resetCombo is false when a hit consumes the window, so the count carries into the next
    // window. Expiry passes the default and clears the count.
    comboEnable = false;
    comboEndTime = 0;
    if (resetCombo)
    {
      ResetCombo();
    }
    ComboEffectiveTimeEffect.SetActive(false);
  }

  public void SetCombo(int combo)
  {
    // Negative input is clamped to zero.
    comboCount = combo;
    if (comboCount < 0)
    {
      comboCount = 0;
    }
  }

  //コンボカウント０に
  public void ResetCombo()
  {
    comboCount = 0;
  }

  public void TurnElapsed()
  {
    // The counters tick down only while positive, so they stop at zero.
    if (IsPoison)
    {
      poisonTurn--;
    }
    if (IsParalysis)
    {
      paralysisTurn--;
    }
    if (IsStun)
    {
      stunTurn--;
    }

    // Buffs and debuffs each tick once, and then entries that are no longer Effective are purged.
    // The purge methods refresh the UI only when something was removed.
    foreach (var b in buffList)
    {
      b.TurnElapsed();
    }
    RemoveBuff();
    foreach (var db in deBuffList)
    {
      db.TurnElapsed();
    }
    RemoveDebuff();

    // UpdateStatusInfo refreshes the whole panel after the turn; the ailment setters use
    // UpdateStatus instead.
    if (m_StatusInfo)
    {
      m_StatusInfo.UpdateStatusInfo(this);
    }
    if (statusInfoUpdateHandler != null)
    {
      statusInfoUpdateHandler();
    }
  }

  private SlammerCondition JudgmentEnchant()
  {
    // Builds one condition from the enchants whose IsEnchant test passes. A later passing entry of
    // the same kind overwrites an earlier one, but AddEnchant keeps at most one poison entry, so
    // the poison fields come from that entry. Returns null when nothing passed, and callers read
    // null as no extra condition.
    SlammerCondition rtn = new SlammerCondition();
    foreach (var ench in enchantList)
    {
      if (ench.IsEnchant())
      {
        switch (ench.EnchantType)
        {
          case SlammerEnchantTypes.Poison_Lv1:
            rtn.IsPoison = true;
            rtn.PoisonType = PoisonTypes.Level1;
            rtn.PoisonTurn = ench.Turn;
            break;
          case SlammerEnchantTypes.Poison_Lv2:
            rtn.IsPoison = true;
            rtn.PoisonType = PoisonTypes.Level2;
            rtn.PoisonTurn = ench.Turn;
            break;
          case SlammerEnchantTypes.Poison_Lv3:
            rtn.IsPoison = true;
            rtn.PoisonType = PoisonTypes.Level3;
            rtn.PoisonTurn = ench.Turn;
            break;
          case SlammerEnchantTypes.Paralysis:
            rtn.IsParalysis = true;
            rtn.ParalysisTurn = ench.Turn;
            break;
          case SlammerEnchantTypes.Stun:
            rtn.IsSturn = true;
            rtn.StunTurn = ench.Turn;
            break;
        }
      }
    }
    if (rtn.IsClearCondition())
    {
      return null;
    }
    return rtn;
  }

  public void ClearEnchant()
  {
    // Empties the list and notifies the panel and subscribers, so the enchant display is
    // refreshed.
    enchantList.Clear();
    if (m_StatusInfo)
    {
      m_StatusInfo.UpdateBuffDebuff(this);
    }

    if (buffDebuffUpdateHandler != null)
    {
      buffDebuffUpdateHandler();
    }
  }

  public void AddEnchant(SlammerEnchantTypes enchantType, float ratio, int turn)
  {
    // A zero or negative chance or length is ignored before any poison bookkeeping happens.
    if (ratio <= 0 || turn <= 0)
    {
      return;
    }

    //毒重複時処理
    if (enchantType == SlammerEnchantTypes.Poison_Lv1)
    {
      // Poison levels outrank each other. Adding level 1 is refused while level 2 or 3 is present.
      // Level 2 removes level 1 and is refused while level 3 is present. Level 3 removes levels 1
      // and 2. At most one poison enchant survives.
      if (enchantList.Exists(x => (x.EnchantType == SlammerEnchantTypes.Poison_Lv2 || x.EnchantType == SlammerEnchantTypes.Poison_Lv3)))
      {
        //猛毒・激毒付与されていたら、毒付与無効（常時状態異常として別処理）
        return;
      }
    }
    else if (enchantType == SlammerEnchantTypes.Poison_Lv2)
    {
      enchantList.RemoveAll(x => x.EnchantType == SlammerEnchantTypes.Poison_Lv1);//付与毒は削除
      if (enchantList.Exists(x => x.EnchantType == SlammerEnchantTypes.Poison_Lv3))
      {
        //激毒が付与されていたら、猛毒付与無効（常時状態異常として別処理）
        return;
      }
    }
    else if (enchantType == SlammerEnchantTypes.Poison_Lv3)
    {
      enchantList.RemoveAll(x => x.EnchantType == SlammerEnchantTypes.Poison_Lv1 || x.EnchantType == SlammerEnchantTypes.Poison_Lv2);//付与毒は削除
    }

    // Adding an enchant type that is already present updates the existing entry through
    // UpdateRatio instead of adding a second one.
    SlammerEnchant enchant = enchantList.Find(x => x.EnchantType == enchantType);
    if (enchant == null)
    {
      enchantList.Add(new SlammerEnchant(enchantType, ratio, turn));
    }
    else
    {
      enchant.UpdateRatio(ratio, turn);
    }
    // The fly text and the UI refresh run for both new and updated enchants.
    ShowEnchantFlyText(enchantType);

    if (m_StatusInfo)
    {
      m_StatusInfo.UpdateBuffDebuff(this);
    }
    if (buffDebuffUpdateHandler != null)
    {
      buffDebuffUpdateHandler();
    }
  }

  private void ShowEnchantFlyText(SlammerEnchantTypes enchantType)
  {
    // Fly texts are skipped for hidden pieces, as in the effect helpers.
    if (IsHide)
    {
      return;
    }

    switch (enchantType)
    {
      case SlammerEnchantTypes.Poison_Lv1:
        Singleton<NLParticleManager>.Instance.GenerateFlyText(string.Format("Enchant 毒"), transform.position, Color.magenta, 20);
        break;
      case SlammerEnchantTypes.Poison_Lv2:
        Singleton<NLParticleManager>.Instance.GenerateFlyText(string.Format("Enchant 猛毒"), transform.position, Color.magenta, 20);
        break;
      case SlammerEnchantTypes.Poison_Lv3:
        Singleton<NLParticleManager>.Instance.GenerateFlyText(string.Format("Enchant 激毒"), transform.position, Color.magenta, 20);
        break;
      case SlammerEnchantTypes.Paralysis:
        Singleton<NLParticleManager>.Instance.GenerateFlyText(string.Format("Enchant 麻痺"), transform.position, Color.yellow, 20);
        break;
      case SlammerEnchantTypes.Stun:
        Singleton<NLParticleManager>.Instance.GenerateFlyText(string.Format("Enchant スタン"), transform.position, Color.white, 20);
        break;
    }
  }

  /// <summary>
  /// 属性攻撃の誘発判定
  /// </summary>
  /// <param name="attr">属性種別</param>
  /// <returns>true:攻撃属性と判定属性が一致/判定属性に常時発動の属性が含まれている</returns>
  public bool IsMatchAttackAttribute(int attr)
  {
    // -1 is the wildcard attribute and matches any piece. Without a Parameter, no other attribute
    // matches.
    if (attr == -1)
    {
      return true;
    }

    if (Parameter == null)
    {
      return false;
    }
    return Parameter.AttackAttribute == attr;
  }

  //ターン経過で切れるバフ
  public void AddBuff(SlammerStatusTypes statusType, float value, int turn)
  {
    // Buffs with zero length or zero value are dropped. Negative values pass through and act as
    // reductions.
    if (turn <= 0 || value == 0)
    {
      return;
    }

    AddBuff(new SlammerStatus(statusType, value, turn));
  }

  //ターン経過で切れるバフ
  public void AddBuffAttackAtrribute(float value, int turn, int attr)
  {
    if (turn <= 0 || value == 0)
    {
      return;
    }
    // The buff is added only when it targets this piece's own attack attribute or the -1 wildcard.
    if (Parameter.AttackAttribute == attr || attr == -1)
    {
      AddBuff(new SlammerStatus(SlammerStatusTypes.AttackAttribute, value, turn, attr));
    }
  }

  //ターン経過で切れるバフ
  public void AddBuffDefenceAtrribute(float value, int turn, int attr)
  {
    if (turn <= 0 || value == 0)
    {
      return;
    }
    // Defence-attribute buffs need no match with the piece's own attribute; the getter filters
    // them by the incoming attack attribute instead.
    AddBuff(new SlammerStatus(SlammerStatusTypes.DefenceAttribute, value, turn, attr));
  }

  private void AddBuff(SlammerStatus buff)
  {
    // Entries that are already not Effective are discarded without any UI change.
    if (buff != null && buff.Effective)
    {
      buffList.Add(buff);
      ShowBuffFlyText(buff);
      if (m_StatusInfo)
      {
        m_StatusInfo.UpdateBuffDebuff(this);
      }
      if (buffDebuffUpdateHandler != null)
      {
        buffDebuffUpdateHandler();
      }
    }
  }

  private void RemoveBuff()
  {
    // RemoveAll's count decides whether the panel and subscribers need a refresh.
    if (buffList.RemoveAll(x => !x.Effective) > 0)
    {
      if (m_StatusInfo)
      {
        m_StatusInfo.UpdateBuffDebuff(this);
      }
      if (buffDebuffUpdateHandler != null)
      {
        buffDebuffUpdateHandler();
      }
    }
  }

  //敵味方全体ターン経過で切れるバフ
  public void AddDebuff(SlammerStatusTypes statusType, float value, int turn)
  {
    if (turn <= 0 || value == 0)
    {
      return;
    }
    AddDebuff(new SlammerStatus(statusType, value, turn));
  }

  public void AddDebuffAttackAtrribute(float value, int turn, int attr)
  {
    if (turn <= 0 || value == 0)
    {
      return;
    }
    if (Parameter.AttackAttribute == attr || attr == -1)
    {
      AddDebuff(new SlammerStatus(SlammerStatusTypes.AttackAttribute, value, turn, attr));
    }
  }

  public void AddDebuffDefenceAtrribute(float value, int turn, int attr)
  {
    if (turn <= 0 || value == 0)
    {
      return;
    }
    AddDebuff(new SlammerStatus(SlammerStatusTypes.DefenceAttribute, value, turn, attr));
  }

  private void AddDebuff(SlammerStatus debuff)
  {
    if (debuff != null && debuff.Effective)
    {
      deBuffList.Add(debuff);
      ShowDeBuffFlyText(debuff);
      if (m_StatusInfo)
      {
        m_StatusInfo.UpdateBuffDebuff(this);
      }
      if (buffDebuffUpdateHandler != null)
      {
        buffDebuffUpdateHandler();
      }
    }
  }

  private void RemoveDebuff()
  {
    if (deBuffList.RemoveAll(x => !x.Effective) > 0)
    {
      if (m_StatusInfo)
      {
        m_StatusInfo.UpdateBuffDebuff(this);
      }
      if (buffDebuffUpdateHandler != null)
      {
        buffDebuffUpdateHandler();
      }
    }
  }

  /// <summary>
  /// 攻撃力総合バフの取得
  /// </summary>
  /// <returns>バフ分の増加減少攻撃力</returns>
  public float GetAttackBuffValue()
  {
    // Net attack modifier: the sum of Attack buff correction values minus the sum of Attack debuff
    // ones. For example, buffs of 0.5 and 0.2 with a 0.3 debuff give 0.4, which Damage applies as
    // +40%.
    float add = buffList.Where(x => x.StatusType == SlammerStatusTypes.Attack).Sum(x => x.CorrectionValue);
    float sub = deBuffList.Where(x => x.StatusType == SlammerStatusTypes.Attack).Sum(x => x.CorrectionValue);
    return add - sub;
  }

  /// <summary>
  /// 属性攻撃バフの取得
  /// </summary>
  /// <param name="attackAttr">攻撃属性</param>
  /// <returns>バフ分の増加減少攻撃力</returns>
  public float GetAttackAttributeBuffValue(int attackAttr)
  {
    // An attack with no attribute (-1) gets no attribute modifier. Otherwise, entries tagged with
    // the same attribute or with the -1 wildcard count.
    if (attackAttr == -1)
    {
      return 0.0f;
    }
    float add = buffList.Where(x => x.StatusType == SlammerStatusTypes.AttackAttribute
      && (x.AttackAttribute == attackAttr || x.AttackAttribute == -1)).Sum(x => x.CorrectionValue);
    float sub = deBuffList.Where(x => x.StatusType == SlammerStatusTypes.AttackAttribute
      && (x.AttackAttribute == attackAttr || x.AttackAttribute == -1)).Sum(x => x.CorrectionValue);
    return add - sub;
  }

  /// <summary>
  /// 属性防御バフの取得
  /// </summary>
  /// <param name="attackAttr">攻撃属性</param>
  /// <returns>バフ分の増加減少防御力</returns>
  public float GetDefenceAttributeBuffValue(int attackAttr)
  {
    // Same filtering as the attack version. Damage subtracts the result as a fraction, so a net
    // 0.3 removes 30% and a net -0.3 adds 30%.
    if (attackAttr == -1)
    {
      return 0.0f;
    }
    float add = buffList.Where(x => x.StatusType == SlammerStatusTypes.DefenceAttribute
      && (x.AttackAttribute == attackAttr || x.AttackAttribute == -1)).Sum(x => x.CorrectionValue);
    float sub = deBuffList.Where(x => x.StatusType == SlammerStatusTypes.DefenceAttribute
      && (x.AttackAttribute == attackAttr || x.AttackAttribute == -1)).Sum(x => x.CorrectionValue);
    return add - sub;
  }

  /// <summary>
  /// 回復バフの取得
  /// </summary>
  /// <returns>バフ分の増加減少回復力</returns>
  public float GetHealBuffValue()
  {
    // Heal uses this as a fractional bonus on the base heal.
    float add = buffList.Where(x => x.StatusType == SlammerStatusTypes.Heal).Sum(x => x.CorrectionValue);
    float sub = deBuffList.Where(x => x.StatusType == SlammerStatusTypes.Heal).Sum(x => x.CorrectionValue);
    return add - sub;
  }

  private void ShowBuffFlyText(SlammerStatus buffInfo)
  {
    if (IsHide)
    {
      return;
    }
    if (buffInfo == null)
    {
      return;
    }
    switch (buffInfo.StatusType)
    {
      case SlammerStatusTypes.HP:
        // The percentage is the correction value times 100, truncated to int, so a correction
        // value of 0.5 shows 50.
        Singleton<NLParticleManager>.Instance.GenerateFlyText(string.Format("体力{0}%↑", (int)(buffInfo.CorrectionValue * 100)), transform.position, Color.red, 20);
        break;
      case SlammerStatusTypes.Attack:
        Singleton<NLParticleManager>.Instance.GenerateFlyText(string.Format("攻撃力{0}%↑", (int)(buffInfo.CorrectionValue * 100)), transform.position, Color.red, 20);
        break;
      case SlammerStatusTypes.Heal:
        Singleton<NLParticleManager>.Instance.GenerateFlyText(string.Format("回復力{0}%↑", (int)(buffInfo.CorrectionValue * 100)), transform.position, Color.red, 20);
        break;
      case SlammerStatusTypes.AttackAttribute:
        Singleton<NLParticleManager>.Instance.GenerateFlyText(string.Format("属性攻撃{0}%↑", (int)(buffInfo.CorrectionValue * 100)), transform.position, Color.red, 20);
        break;
      case SlammerStatusTypes.DefenceAttribute:
        Singleton<NLParticleManager>.Instance.GenerateFlyText(string.Format("{0}耐性{1}%↑", Utility.GetAttributeString(buffInfo.AttackAttribute), (int)(buffInfo.CorrectionValue * 100)), transform.position, Color.red, 20);
        break;
    }
  }

  private void ShowDeBuffFlyText(SlammerStatus buffInfo)
  {
    if (IsHide)
    {
      return;
    }
    if (buffInfo == null)
    {
      return;
    }

    switch (buffInfo.StatusType)
    {
      case SlammerStatusTypes.HP:
        Singleton<NLParticleManager>.Instance.GenerateFlyDownText(string.Format("体力{0}%↓", (int)(buffInfo.CorrectionValue * 100)), transform.position, Color.cyan, 20);
        break;
      case SlammerStatusTypes.Attack:
        Singleton<NLParticleManager>.Instance.GenerateFlyDownText(string.Format("攻撃力{0}%↓", (int)(buffInfo.CorrectionValue * 100)), transform.position, Color.cyan, 20);
        break;
      case SlammerStatusTypes.Heal:
        Singleton<NLParticleManager>.Instance.GenerateFlyDownText(string.Format("回復力{0}%↓", (int)(buffInfo.CorrectionValue * 100)), transform.position, Color.cyan, 20);
        break;
      case SlammerStatusTypes.AttackAttribute:
        Singleton<NLParticleManager>.Instance.GenerateFlyDownText(string.Format("属性攻撃{0}%↓", (int)(buffInfo.CorrectionValue * 100)), transform.position, Color.cyan, 20);
        break;
      case SlammerStatusTypes.DefenceAttribute:
        Singleton<NLParticleManager>.Instance.GenerateFlyDownText(string.Format("{0}耐性{1}%↓", Utility.GetAttributeString(buffInfo.AttackAttribute), (int)(buffInfo.CorrectionValue * 100)), transform.position, Color.cyan, 20);
        break;
    }
  }

  public bool Poison(PoisonTypes poisonType, int turn)
  {
    // A new poison is refused when it is weaker than the current one, or equal in level but not
    // longer. For example, with level 2 and 2 turns left: level 2 for 2 turns is refused, level 2
    // for 3 is accepted, level 3 for 1 is accepted and replaces both level and turns, and level 1
    // is refused.
    if (IsPoison && (poisonType) < PoisonLevel)
    {
      return false;
    }
    if (IsPoison && poisonType == PoisonLevel && turn <= PoisonTurn)
    {
      return false;
    }
    // Non-positive turns are refused after the comparisons, so they never clear an existing
    // poison.
    if (turn <= 0)
    {
      return false;
    }

    poisonLevel = poisonType;
    poisonTurn = turn;
    if (m_StatusInfo)
    {
      m_StatusInfo.UpdateStatus(this);
    }
    if (statusUpdateHandler != null)
    {
      statusUpdateHandler();
    }
    return true;
  }

  public bool Paralysis(int turn)
  {
    // A new paralysis must exceed the turns left, so an active paralysis is extended but not
    // shortened.
    if (IsParalysis && turn <= ParalysisTurn)
    {
      return false;
    }
    if (turn <= 0)
    {
      return false;
    }
    paralysisTurn = turn;
    if (m_StatusInfo)
    {
      m_StatusInfo.UpdateStatus(this);
    }
    if (statusUpdateHandler != null)
    {
      statusUpdateHandler();
    }
    return true;
  }

  public bool Stun(int turn)
  {
    // Same rule as paralysis: an active stun is only replaced by a longer one.
    if (IsStun && turn <= StunTurn)
    {
      return false;
    }
    if (turn <= 0)
    {
      return false;
    }
    stunTurn = turn;
    if (m_StatusInfo)
    {
      m_StatusInfo.UpdateStatus(this);
    }
    if (statusUpdateHandler != null)
    {
      statusUpdateHandler();
    }
    return true;
  }

  /// <summary>
  /// ダメージ表示のリセット
  /// </summary>
  public void ResetDamage()
  {
    // Clears the accumulated number on the floating damage panel.
    if (m_SlammerDamage)
    {
      m_SlammerDamage.ResetDamage();
    }
  }

  /// <summary>
  /// 相手とのスラマーの属性や攻撃力、バフ攻撃から算出したダメージを算出する
  /// </summary>
  /// <param name="attackerSlammer">攻撃するスラマー情報</param>
  /// <param name="attackRatio">スラマー固定攻撃力倍率</param>
  /// <param name="damageTime">ダメージ表記の消えるまでの時間</param>
  public virtual void Damage(SlammerComponent attackerSlammer, float attackRatio, float damageTime = 0.6f)
  {
    // Uses the attacker's own attack attribute for both the elemental ratio and the attribute
    // buff.
    Damage(attackerSlammer.IsEnemy, attackerSlammer.Parameter.Attack, attackerSlammer.Parameter.AttackAttribute, attackRatio, attackerSlammer.GetAttackBuffValue(), attackerSlammer.GetAttackAttributeBuffValue(attackerSlammer.Parameter.AttackAttribute), damageTime);
  }

  /// <summary>
  /// ダメージ値を固定にするダメージ
  /// </summary>
  /// <param name="isEnemy">攻撃を行う側の陣営情報</param>
  /// <param name="damage">ダメージ値</param>
  public virtual void FixedDamage(bool isEnemy, int damage)
  {
    // Same-side calls are ignored. The value bypasses every multiplier and the 1-damage floor.
    if (IsEnemy == isEnemy)
    {
      return;
    }

    if (m_SlammerDamage)
    {
      m_SlammerDamage.AddDamage(damage, 0.6f);
    }
    if (damageHandler != null)
    {
      damageHandler(damage);
    }
  }

  public virtual void Damage(bool isEnemy, int attack, int attr, float attackRatio, float attackBuff, float attributeBuff, float damageTime = 0.6f)
  {
    // isEnemy is the attacker's side. Equal sides mean friendly fire, and nothing happens.
    if (IsEnemy == isEnemy)
    {
      return;
    }

    int damage = 1;
    try
    {
      // Worked example: attack 100 at ratio 1.0 with attackBuff 0.2 gives 120. Face down doubles
      // that to 240. An elemental ratio of 1.5 gives 360, and attributeBuff 0.1 gives 396. A
      // target defence value of 0.3 leaves 277.2. Two combos add 0.5 each, doubling it to 554.4,
      // which is stored as 554.
      double formula = attack * attackRatio;
      formula += formula * attackBuff;
      // isObverse is the target's own measured face, so hitting a face-down piece doubles the
      // damage.
      if (!isObverse)
      {
        formula *= 2.0f;
      }
      formula *= GetAttributeDamageRatio(attr);
      formula += formula * attributeBuff;
      formula -= formula * GetDefenceAttributeBuffValue(attr);
      if (ComboCount > 0)
      {
        formula += formula * 0.5f * ComboCount;
      }
      // The cast truncates toward zero. Anything at or below zero, such as the result of a defence
      // value above 1, is raised to 1.
      damage = (int)formula;
      if (damage <= 0)
      {
        damage = 1;
      }
    }
    catch (Exception ex)
    {
      // Any exception in the formula falls back to 1 damage.
      NLDebug.Log(ex.Message);
      damage = 1;
    }

    // The number is shown for damageTime seconds and then reported to subscribers.
    if (m_SlammerDamage)
    {
      m_SlammerDamage.AddDamage(damage, damageTime);
    }
    if (damageHandler != null)
    {
      damageHandler(damage);
    }
  }

  /// <summary>
  /// 状態異常のダメージ表記
  /// </summary>
  /// <returns></returns>
  public virtual IEnumerator DamageOverTurn()
  {
    // Poison hurts a fraction of Parameter.HP, smaller for enemies than for players: level 1 takes
    // 2% or 5%, level 2 takes 3% or 10%, level 3 takes 5% or 15%. For example, a player piece with
    // HP 10000 at level 2 takes 1000.
    if (IsPoison)
    {
      float hpRatio = 0.0f;
      switch (poisonLevel)
      {
        case PoisonTypes.Level1:
          hpRatio = IsEnemy ? 0.02f : 0.05f;
          break;
        case PoisonTypes.Level2:
          hpRatio = IsEnemy ? 0.03f : 0.10f;
          break;
        case PoisonTypes.Level3:
          hpRatio = IsEnemy ? 0.05f : 0.15f;
          break;
      }
      Singleton<NLParticleManager>.Instance.GeneratePoisonEffect(new Vector3(transform.position.x, 2, transform.position.z), poisonLevel);
      int damage = (int)(Parameter.HP * hpRatio);
      if (damage <= 0)
      {
        damage = 1;
      }
      // The attacker side is passed as the opposite of this piece, so the friendly-fire check in
      // FixedDamage lets the damage through.
      FixedDamage(!IsEnemy, damage);
      iTween.ShakePosition(gameObject, iTween.Hash(
        "x", 0.2f,
        "time", 0.9f
      ));
      // A caller that yields on this coroutine waits one second for the shake when the piece is
      // poisoned, and not at all otherwise.
      yield return new WaitForSeconds(1.0f);
    }
  }

  /// <summary>
  /// 属性補正を考慮した算出
  /// 強い属性が、1.5倍
  /// 弱い属性　が、0.7倍
  /// </summary>
  /// <param name="attackerAttribute"></param>
  /// <returns></returns>
  private float GetAttributeDamageRatio(int attackerAttribute)
  {
    // Attributes 0 to 4 form a cycle. Anything outside that range, including the -1 wildcard, is
    // neutral.
    if (attackerAttribute < 0 || attackerAttribute > 4)
    {
      return 1.0f;
    }

    // Takes the neighbours of the attacker's attribute, wrapping around. For example, attacker 0
    // gives wAttr 1 and sAttr 4, so a defender with attribute 1 takes 0.7 times and one with
    // attribute 4 takes 1.5 times. Attacker 4 wraps wAttr to 0.
    int wAttr = attackerAttribute + 1;
    int sAttr = attackerAttribute - 1;
    if (wAttr > 4)
    {
      wAttr = 0;
    }
    if (sAttr < 0)
    {
      sAttr = 4;
    }

    // The defender's element is read from its own AttackAttribute.
    if (wAttr == Parameter.AttackAttribute)
    {
      return 0.7f;
    }
    else if (sAttr == Parameter.AttackAttribute)
    {
      return 1.5f;
    }
    else
    {
      return 1.0f;
    }
  }

  public virtual void Asphyxia()
  {
    // The piece stays in the scene but hides its panel. It drops out of landing and range
    // targeting, nearest and furthest selection, and combo windows.
    isAsphyxia = true;
    if (m_StatusInfo)
    {
      m_StatusInfo.HideStatus();
    }
  }

  public virtual void Dead()
  {
    // Tears down the UI this piece created and drops every subscriber, but leaves the GameObject
    // alive. SlammerDestroy removes it.
    HideSlammer();
    if (m_SlammerDamage)
    {
      m_SlammerDamage.DestroyDamage();
      m_SlammerDamage = null;
    }

    if (m_StatusInfo)
    {
      m_StatusInfo.DestoryInfo();
      m_StatusInfo = null;
    }

    damageHandler = null;
    healHandler = null;
    statusUpdateHandler = null;
    statusInfoUpdateHandler = null;
    buffDebuffUpdateHandler = null;
  }

  public virtual void SlammerDestroy()
  {
    Destroy (gameObject);
  }

  /// <summary>
  /// 回復
  /// </summary>
  /// <param name="spawnPosition">生成ポジション</param>
  public virtual void Heal(Vector3 spawnPosition)
  {
    // Base heal plus the net heal buff as a fraction. For example, Heal 1000 with a 0.3 buff gives
    // 1300, and a result at or below zero becomes 1. The value is reported through healHandler.
    int healValue = Parameter.Heal;
    try
    {
      double formula = Parameter.Heal;
      float healBuff = GetHealBuffValue();
      formula += formula * healBuff;
      healValue = (int)formula;
      if (healValue <= 0)
      {
        healValue = 1;
      }
    }
    catch (System.Exception ex)
    {
      NLDebug.Log(ex.Message);
      healValue = Parameter.Heal;
    }

    if (healHandler != null)
    {
      healHandler(healValue);
    }
  }

  /// <summary>
  /// 回復固定値
  /// </summary>
  /// <param name="healValue"></param>
  public virtual void HealFixedValue(int healValue)
  {
    // Routes the heal to the manager of this piece's side instead of applying it here.
    if (IsEnemy)
    {
      Singleton<EnemyManager>.Instance.HealFixedValue(healValue);
    }
    else
    {
      Singleton<PlayerManager>.Instance.HealFixedValue(healValue);
    }
  }

  /// <summary>
  /// 回復係数
  /// </summary>
  /// <param name="healRatio"></param>
  public virtual void HealRatioValue(float healRatio)
  {
    if (IsEnemy)
    {
      Singleton<EnemyManager>.Instance.Heal(healRatio);
    }
    else
    {
      Singleton<PlayerManager>.Instance.Heal(healRatio);
    }
  }

  /// <summary>
  /// 重なっている相手陣営のスラマーを押し出す
  /// </summary>
  public void OutOfSlammer()
  {
    // Sweeps a sphere half the piece's width across, starting at double its y coordinate, to find
    // pieces that overlap it. The side check then keeps this piece and its allies from being
    // pushed.
    var slammers = FindCircleRangeSlammer(new Vector3(transform.position.x, transform.position.y * 2.0f, transform.position.z), transform.localScale.x / 2.0f, transform.localScale.y * 2.0f);
    foreach (var slammer in slammers)
    {
      if (slammer.IsEnemy != IsEnemy)
      {
        slammer.OutOfForce(this);
      }
    }
  }

  /// <summary>
  /// 対象スラマーから押し出された場合自分を移動させる
  /// </summary>
  /// <param name="targetSlammer"></param>
  public void OutOfMove(SlammerComponent targetSlammer)
  {
    if (targetSlammer == null || targetSlammer.IsEnemy == IsEnemy)
    {
      return;
    }
    // The direction is normalised before y is zeroed, so the step shrinks when the two centres
    // differ in height.
    Vector3 direction = (transform.position - targetSlammer.transform.position).normalized;
    direction.y = 0.0f;
    transform.position += direction * transform.localScale.x;
  }

  /// <summary>
  /// 対象スラマーから押し出すベクトルを算出（自分を吹っ飛ばすベクトルと逆転した値）
  /// </summary>
  /// <param name="targetSlammer"></param>
  public void OutOfForce(SlammerComponent targetSlammer)
  {
    if (targetSlammer == null || targetSlammer.IsEnemy == IsEnemy)
    {
      return;
    }
    // Pushes away from the other piece with a horizontal impulse of magnitude up to 5, which
    // FixedUpdate applies.
    outOfDirection = (transform.position - targetSlammer.transform.position).normalized;
    outOfDirection *= 5.0f;
    outOfDirection.y = 0.0f;
    isOutOfForce = true;
  }

  /// <summary>
  /// 麻痺時の慌て状態
  /// </summary>
  /// <param name="time"></param>
  public void ParalysisMove(float time = 0.9f)
  {
    iTween.ShakePosition(gameObject, iTween.Hash(
      "x", 0.2f,
      "time", time
    ));
  }

  /// <summary>
  /// 上方向に力を加える
  /// </summary>
  public void UpForce()
  {
    isUpForce = true;
  }

  /// <summary>
  /// 反転
  /// </summary>
  public void ReverseMove()
  {
    // A moving piece only has its landing face switched to face down, with the snap happening at
    // rest. A resting piece is launched upward with a 900 degree spin.
    if (IsMoving)
    {
      isObverse = false;
      obverse = false;
      isReverseEffect = true;
    }
    else
    {
      isReverseForce = true;
    }
  }

  /// <summary>
  /// 勝利時の動き
  /// </summary>
  public void WinningMove()
  {
    // The loop type makes the punch repeat until the tween is stopped elsewhere.
    iTween.PunchPosition(gameObject, iTween.Hash(
      "z", 1.5f,
      "delay", 0.1f,
      "loopType", "loop",
      "time", 1.0f
    ));
  }

  public void EffectRecovery()
  {
    if (!IsHide)
    {
      Singleton<NLParticleManager>.Instance.GenerateRecoveryEffect(new Vector3(transform.position.x, 2.0f, transform.position.z));
    }
  }

  public void EffectBuffAttack()
  {
    if (!IsHide)
    {
      Singleton<NLParticleManager>.Instance.GenerateBuffAttackEffect(new Vector3(0, 2, 0), transform);
    }
  }

  public void EffectAttributeAttackBuff()
  {
    if (!IsHide)
    {
      Singleton<NLParticleManager>.Instance.GenerateEnchantEffect(new Vector3(0, 2, 0), transform);
    }
  }

  public void EffectAttributeDefenceBuff()
  {
    if (!IsHide)
    {
      Singleton<NLParticleManager>.Instance.GenerateEnchantEffect(new Vector3(0, 2, 0), transform);
    }
  }

  public void EffectBadStatus()
  {
    if (!IsHide)
    {
      Singleton<NLParticleManager>.Instance.GenerateBadStatusEffect(new Vector3(-0.5f, 2, 0), transform);
    }
  }

  public void EffectEnchant()
  {
    if (!IsHide)
    {
      Singleton<NLParticleManager>.Instance.GenerateEnchantEffect(new Vector3(0, 2, 0), transform);
    }
  }

  protected void GenerateSlammerStatus()
  {
    // Created once per piece; a missing prefab leaves the piece without a status panel.
    if (m_StatusInfo != null)
    {
      return;
    }
    if (Prefab_StatusUI == null)
    {
      return;
    }

    GameObject clone = Instantiate(Prefab_StatusUI);
    clone.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Canvas_SlammerInfo);
    RectTransform rect = clone.GetComponent<RectTransform>();
    // The panel is scaled by the piece's x scale, so larger pieces get larger panels.
    TransformExtensions.SetLocalScale(rect, transform.localScale.x, transform.localScale.x, transform.localScale.x);
    Vector3 statusScreenPos = new Vector3(transform.position.x, transform.position.y, transform.position.z + transform.localScale.z * 0.7f);
    rect.position = Singleton<BattleBridgeManager>.Instance.WorldToScreenPoint(statusScreenPos);
    m_StatusInfo = clone.GetComponent<BattleStatusInfo>();
  }


  protected void GenerateSlammerDamage()
  {
    if (m_SlammerDamage != null)
    {
      return;
    }
    if (Prefab_DamageUI == null)
    {
      return;
    }

    GameObject clone = Instantiate(Prefab_DamageUI);
    clone.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Canvas_SlammerEffect);
    RectTransform rect = clone.GetComponent<RectTransform>();
    // The damage panel keeps unit scale whatever the piece's size.
    rect.localScale = Vector3.one;
    Vector3 dmgScreenPos = new Vector3(transform.position.x, transform.position.y, transform.position.z + transform.localScale.z * 0.7f);
    rect.position = Singleton<BattleBridgeManager>.Instance.WorldToScreenPoint(dmgScreenPos);
    m_SlammerDamage = clone.GetComponent<SlammerDamage>();
  }


  /// <summary>
  /// 攻撃直前の初期化
  /// </summary>
  /// <param name="pos"></param>
  public virtual void ReadyAttack(Vector3 pos)
  {
    // Prepares a launch: the body is frozen and hidden at pos, reset face up, and armed so that
    // the next Ground contact resolves attacks. Fire then releases it through FixedUpdate.
    _Rigidbody.isKinematic = true;
    HideSlammer();
    ResetObverse();
    transform.position = pos;
    transform.rotation = Quaternion.identity;
    allowAttack = true;
  }

  public virtual void LockOnDirectAttack(Vector3 targetPosition)
  {
    LockOnTargers.Clear();

    // The sweep uses the piece's width as its radius and travels down by the aim point's height,
    // reaching ground level.
    float limitDistance = transform.localScale.x;
    float yPos = targetPosition.y;
    var hits = Physics.SphereCastAll(targetPosition, limitDistance, Vector3.down, yPos, layerMask);

    foreach (var hit in hits)
    {
      if (hit.collider.isTrigger)
      {
        continue;
      }
      GameObject go = hit.transform.gameObject;
      if (go)
      {
        if (go.tag == "SlammerEnemy" || go.tag == "SlammerPlayer")
        {
          if (go != gameObject)
          {
            var slammer = hit.transform.GetComponent<SlammerComponent>();
            if (slammer && slammer.IsEnemy)
            {
              LockOnTargers.Add(new LockOnComponent(hit.point, slammer));
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// 攻撃開始
  /// </summary>
  public virtual void Fire()
  {
    isFire = true;
  }

  /// <summary>
  /// クリティカルのダイレクト攻撃
  /// </summary>
  /// <param name="point"></param>
  public virtual bool CriticalDirectAttack(SlammerComponent attackerSlammer, Vector3 point, SlammerCondition addCondition = null)
  {
    // Checks are made in order: out-of-play targets, same side, then moving targets, which show a
    // dodge text. A false result tells the landing code that the target was not hit.
    if (IsAsphyxia)
    {
      return false;
    }

    if (attackerSlammer.IsEnemy == IsEnemy)
    {
      return false;
    }

    if (IsMoving)
    {
      Singleton<NLParticleManager>.Instance.GenerateFlyText("Dodge", new Vector3(transform.position.x, transform.position.y, transform.position.z + transform.localScale.z / 2.0f), Color.gray, 35);
      return false;
    }

    // The combo is counted before the damage coroutine runs, so this hit already benefits from it
    // when the window was open.
    CheckCombo();

    // An enemy with heal items left drops one on a 30% roll; direct hits use 5%. The item is
    // thrown away from the attacker at 5 sideways and 5 up.
    if (IsEnemy && Parameter.HealCount > 0)
    {
      float rate = 0.3f;
      if (UnityEngine.Random.value < rate || IsForcedHealDrop)
      {
        Parameter.HealCount--;
        Vector3 dir = (transform.position - attackerSlammer.transform.position).normalized;
        dir.y = 0.0f;
        dir = dir * 5.0f;
        dir.y = 5.0f;
        Singleton<NLParticleManager>.Instance.GenerateHealItem(transform.position, dir);
      }
    }

    StartCoroutine(FireCriticalDirectAttack(attackerSlammer, point, addCondition));
    return true;
  }

  /// <summary>
  /// クリティカルのダイレクト攻撃
  /// </summary>
  /// <param name="point"></param>
  protected virtual IEnumerator FireCriticalDirectAttack(SlammerComponent attackerSlammer, Vector3 point, SlammerCondition addCondition = null)
  {
    // Critical hits deal twice the attacker's damage. The short wait lets the effect play before
    // knockback.
    CriticalDirectAttackEffect(point, Vector3.one);
    Damage(attackerSlammer, 2.0f, 0.6f);

    yield return new WaitForSeconds(0.15f);

    // A target that is paralysed when the wait ends only pops straight up, and the landing's
    // conditions are not applied to it.
    if (IsParalysis)
    {
      isParalysisForce = true;
      yield break;
    }

    if (addCondition != null)
    {
      if (addCondition.IsPoison)
        Poison(addCondition.PoisonType, addCondition.PoisonTurn);

      if (addCondition.IsParalysis)
        Paralysis(addCondition.ParalysisTurn);

      if (addCondition.IsSturn)
        Stun(addCondition.StunTurn);
    }

    // Knockback points away from the attacker in the horizontal plane, scaled by DirectForce, with
    // DirectUpForce as the vertical part.
    criticalDirectAttackDirection = (transform.position - attackerSlammer.transform.position).normalized;
    criticalDirectAttackDirection.y = 0.0f;
    criticalDirectAttackDirection = criticalDirectAttackDirection * DirectForce;
    criticalDirectAttackDirection.y = DirectUpForce;
    isCriticalDirectForce = true;
  }

  /// <summary>
  /// クリティカルダイレクト攻撃で吹っ飛んでいく力を計算する
  /// </summary>
  /// <param name="attackerSlammer"></param>
  protected virtual void CriticalDirectAttackForce(SlammerComponent attackerSlammer)
  {
    // Same knockback as the tail of FireCriticalDirectAttack, without the damage and the wait.
    if (IsParalysis)
    {
      isParalysisForce = true;
      return;
    }

    criticalDirectAttackDirection = (transform.position - attackerSlammer.transform.position).normalized;
    criticalDirectAttackDirection.y = 0.0f;
    criticalDirectAttackDirection = criticalDirectAttackDirection * DirectForce;
    criticalDirectAttackDirection.y = DirectUpForce;
    isCriticalDirectForce = true;
  }

  /// <summary>
  /// クリティカルダイレクト攻撃エフェクト生成
  /// </summary>
  /// <param name="point"></param>
  /// <param name="scale"></param>
  protected virtual void CriticalDirectAttackEffect(Vector3 point, Vector3 scale)
  {
    Vector3 effPos = new Vector3(point.x, 5.0f, point.z);
    Singleton<NLParticleManager>.Instance.GenerateCriticalDirectAttackEffect(effPos);
  }

  /// <summary>
  /// ダイレクトアタック
  /// </summary>
  /// <param name="point"></param>
  public virtual bool DirectAttack(SlammerComponent attackerSlammer, Vector3 point, SlammerCondition addCondition = null)
  {
    if (IsAsphyxia)
    {
      return false;
    }

    if (attackerSlammer.IsEnemy == IsEnemy)
    {
      return false;
    }

    if (IsMoving)
    {
      Singleton<NLParticleManager>.Instance.GenerateFlyText("Dodge", new Vector3(transform.position.x, transform.position.y, transform.position.z + transform.localScale.z / 2.0f), Color.gray, 35);
      return false;
    }

    CheckCombo();

    // Direct hits use a 5% drop chance instead of the critical 30%.
    if (IsEnemy && Parameter.HealCount > 0)
    {
      float rate = 0.05f;
      if (UnityEngine.Random.value < rate || IsForcedHealDrop)
      {
        Parameter.HealCount--;
        Vector3 dir = (transform.position - attackerSlammer.transform.position).normalized;
        dir.y = 0.0f;
        dir = dir * 5.0f;
        dir.y = 5.0f;
        Singleton<NLParticleManager>.Instance.GenerateHealItem(transform.position, dir);
      }
    }

    StartCoroutine(FireDirectAttack(attackerSlammer, point, addCondition));
    return true;
  }

  /// <summary>
  /// ダイレクトアタック
  /// </summary>
  /// <param name="point"></param>
  protected virtual IEnumerator FireDirectAttack(SlammerComponent attackerSlammer, Vector3 point, SlammerCondition addCondition = null)
  {
    DirectAttackEffect(point, Vector3.one);
    // Direct hits use ratio 1.0 and a 0.1 s pause before knockback.
    Damage(attackerSlammer, 1.0f, 0.6f);

    yield return new WaitForSeconds(0.1f);

    if (IsParalysis)
    {
      isParalysisForce = true;
      yield break;
    }

    if (addCondition != null)
    {
      if (addCondition.IsPoison)
        Poison(addCondition.PoisonType, addCondition.PoisonTurn);

      if (addCondition.IsParalysis)
        Paralysis(addCondition.ParalysisTurn);

      if (addCondition.IsSturn)
        Stun(addCondition.StunTurn);
    }

    directAttackDirection = (transform.position - attackerSlammer.transform.position).normalized;
    directAttackDirection.y = 0.0f;
    directAttackDirection = directAttackDirection * DirectForce;
    directAttackDirection.y = DirectUpForce;
    isDirectForce = true;
  }

  /// <summary>
  /// ダイレクトアタックで吹っ飛んでいく力を計算する
  /// </summary>
  /// <param name="attackerSlammer"></param>
  protected virtual void DirectAttackForce(SlammerComponent attackerSlammer)
  {
    if (IsParalysis)
    {
      isParalysisForce = true;
      return;
    }

    directAttackDirection = (transform.position - attackerSlammer.transform.position).normalized;
    directAttackDirection.y = 0.0f;
    directAttackDirection = directAttackDirection * DirectForce;
    directAttackDirection.y = DirectUpForce;
    isDirectForce = true;
  }

  /// <summary>
  /// ダイレクトアタックエフェクト生成
  /// </summary>
  /// <param name="point"></param>
  /// <param name="scale"></param>
  protected virtual void DirectAttackEffect(Vector3 point, Vector3 scale)
  {
    Vector3 effPos = new Vector3(point.x, 3.0f, point.z);
    Singleton<NLParticleManager>.Instance.GenerateDirectAttackEffect(effPos);
  }

  /// <summary>
  /// レンジアタック
  /// </summary>
  public virtual void RangeAttack()
  {
    // The radius is three times the piece's width, and the marker size is the diameter. For
    // example, scale 1 gives radius 3 and size 6.
    float range = transform.localScale.x * 3.0f;
    float size = range * 2;

    var hits = Physics.OverlapSphere(transform.position, range, layerMask);

    Vector3 center = new Vector3(transform.position.x, 0.0f, transform.position.z);
    RangeAttackEffect(center, new Vector3(size, size, size));

    foreach (var hit in hits)
    {
      if (hit.isTrigger)
      {
        continue;
      }
      GameObject go = hit.gameObject;
      if (go)
      {
        if (go.tag == "SlammerEnemy" || go.tag == "SlammerPlayer")
        {
          if (go != gameObject)
          {
            SlammerComponent hitSlammer = go.GetComponent<SlammerComponent>();
            // Out-of-play and same-side pieces are skipped; moving ones dodge.
            if (hitSlammer && !hitSlammer.IsAsphyxia && hitSlammer.IsEnemy != IsEnemy)
            {
              if (hitSlammer.IsMoving)
              {
                Singleton<NLParticleManager>.Instance.GenerateFlyText("Dodge", new Vector3(hitSlammer.transform.position.x, hitSlammer.transform.position.y, hitSlammer.transform.position.z + hitSlammer.transform.localScale.z / 2.0f), Color.gray, 35);
                continue;
              }

              // Each target counts its combo, takes half damage and is knocked back. Enchants are
              // rolled per target after the damage and the knockback, so a paralysis they add does
              // not change this hit's knockback.
              hitSlammer.CheckCombo();
              hitSlammer.Damage(this, 0.5f, 0.6f);
              hitSlammer.RangeAttackForce(this, center, range);

              SlammerCondition condition = JudgmentEnchant();
              if (condition != null)
              {
                if (condition.IsPoison)
                  hitSlammer.Poison(condition.PoisonType, condition.PoisonTurn);

                if (condition.IsParalysis)
                  hitSlammer.Paralysis(condition.ParalysisTurn);

                if (condition.IsSturn)
                  hitSlammer.Stun(condition.StunTurn);
              }
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// レンジアタックで吹っ飛んでいく力を計算する
  /// </summary>
  /// <param name="attackerSlammer"></param>
  /// <param name="pos"></param>
  /// <param name="radius"></param>
  protected virtual void RangeAttackForce(SlammerComponent attackerSlammer, Vector3 pos, float radius)
  {
    // Paralysed targets only pop straight up instead of being pushed away.
    if (IsParalysis)
    {
      isParalysisForce = true;
      return;
    }

    // With the default RangeForce of 1 and RangeUpForce of 10, the impulse is mostly vertical.
    rangeAttackDirection = (transform.position - attackerSlammer.transform.position).normalized;
    rangeAttackDirection.y = 0.0f;

    rangeAttackDirection = rangeAttackDirection * RangeForce;
    rangeAttackDirection.y = RangeUpForce;
    isRangeForce = true;
  }

  /// <summary>
  /// レンジアタックエフェクト生成
  /// </summary>
  /// <param name="point"></param>
  protected virtual void RangeAttackEffect(Vector3 point, Vector3 scale)
  {
    // Bosses get a different effect. The range marker takes its size from the scale's x value.
    if (Parameter.IsBoss)
    {
      Singleton<NLParticleManager>.Instance.GenerateRangeAttackEffectBoss(point);
    }
    else
    {
      Singleton<NLParticleManager>.Instance.GenerateRangeAttackEffect(point);
    }
    Singleton<NLParticleManager>.Instance.ShowWithinRange(point, scale.x);
  }

  public void SkillFire(int skillId)
  {
    // Skill ids 1 to 123 map to the matching Skill_ method; any other id does nothing.
    switch (skillId)
    {
      case 1:
        Skill_1();
        break;
      case 2:
        Skill_2();
        break;
      case 3:
        Skill_3();
        break;
      case 4:
        Skill_4();
        break;
      case 5:
        Skill_5();
        break;
      case 6:
        Skill_6();
        break;
      case 7:
        Skill_7();
        break;
      case 8:
        Skill_8();
        break;
      case 9:
        Skill_9();
        break;
      case 10:
        Skill_10();
        break;
      case 11:
        Skill_11();
        break;
      case 12:
        Skill_12();
        break;
      case 13:
        Skill_13();
        break;
      case 14:
        Skill_14();
        break;
      case 15:
        Skill_15();
        break;
      case 16:
        Skill_16();
        break;
      case 17:
        Skill_17();
        break;
      case 18:
        Skill_18();
        break;
      case 19:
        Skill_19();
        break;
      case 20:
        Skill_20();
        break;
      case 21:
        Skill_21();
        break;
      case 22:
        Skill_22();
        break;
      case 23:
        Skill_23();
        break;
      case 24:
        Skill_24();
        break;
      case 25:
        Skill_25();
        break;
      case 26:
        Skill_26();
        break;
      case 27:
        Skill_27();
        break;
      case 28:
        Skill_28();
        break;
      case 29:
        Skill_29();
        break;
      case 30:
        Skill_30();
        break;
      case 31:
        Skill_31();
        break;
      case 32:
        Skill_32();
        break;
      case 33:
        Skill_33();
        break;
      case 34:
        Skill_34();
        break;
      case 35:
        Skill_35();
        break;
      case 36:
        Skill_36();
        break;
      case 37:
        Skill_37();
        break;
      case 38:
        Skill_38();
        break;
      case 39:
        Skill_39();
        break;
      case 40:
        Skill_40();
        break;
      case 41:
        Skill_41();
        break;
      case 42:
        Skill_42();
        break;
      case 43:
        Skill_43();
        break;
      case 44:
        Skill_44();
        break;
      case 45:
        Skill_45();
        break;
      case 46:
        Skill_46();
        break;
      case 47:
        Skill_47();
        break;
      case 48:
        Skill_48();
        break;
      case 49:
        Skill_49();
        break;
      case 50:
        Skill_50();
        break;
      case 51:
        Skill_51();
        break;
      case 52:
        Skill_52();
        break;
      case 53:
        Skill_53();
        break;
      case 54:
        Skill_54();
        break;
      case 55:
        Skill_55();
        break;
      case 56:
        Skill_56();
        break;
      case 57:
        Skill_57();
        break;
      case 58:
        Skill_58();
        break;
      case 59:
        Skill_59();
        break;
      case 60:
        Skill_60();
        break;
      case 61:
        Skill_61();
        break;
      case 62:
        Skill_62();
        break;
      case 63:
        Skill_63();
        break;
      case 64:
        Skill_64();
        break;
      case 65:
        Skill_65();
        break;
      case 66:
        Skill_66();
        break;
      case 67:
        Skill_67();
        break;
      case 68:
        Skill_68();
        break;
      case 69:
        Skill_69();
        break;
      case 70:
        Skill_70();
        break;
      case 71:
        Skill_71();
        break;
      case 72:
        Skill_72();
        break;
      case 73:
        Skill_73();
        break;
      case 74:
        Skill_74();
        break;
      case 75:
        Skill_75();
        break;
      case 76:
        Skill_76();
        break;
      case 77:
        Skill_77();
        break;
      case 78:
        Skill_78();
        break;
      case 79:
        Skill_79();
        break;
      case 80:
        Skill_80();
        break;
      case 81:
        Skill_81();
        break;
      case 82:
        Skill_82();
        break;
      case 83:
        Skill_83();
        break;
      case 84:
        Skill_84();
        break;
      case 85:
        Skill_85();
        break;
      case 86:
        Skill_86();
        break;
      case 87:
        Skill_87();
        break;
      case 88:
        Skill_88();
        break;
      case 89:
        Skill_89();
        break;
      case 90:
        Skill_90();
        break;
      case 91:
        Skill_91();
        break;
      case 92:
        Skill_92();
        break;
      case 93:
        Skill_93();
        break;
      case 94:
        Skill_94();
        break;
      case 95:
        Skill_95();
        break;
      case 96:
        Skill_96();
        break;
      case 97:
        Skill_97();
        break;
      case 98:
        Skill_98();
        break;
      case 99:
        Skill_99();
        break;
      case 100:
        Skill_100();
        break;
      case 101:
        Skill_101();
        break;
      case 102:
        Skill_102();
        break;
      case 103:
        Skill_103();
        break;
      case 104:
        Skill_104();
        break;
      case 105:
        Skill_105();
        break;
      case 106:
        Skill_106();
        break;
      case 107:
        Skill_107();
        break;
      case 108:
        Skill_108();
        break;
      case 109:
        Skill_109();
        break;
      case 110:
        Skill_110();
        break;
      case 111:
        Skill_111();
        break;
      case 112:
        Skill_112();
        break;
      case 113:
        Skill_113();
        break;
      case 114:
        Skill_114();
        break;
      case 115:
        Skill_115();
        break;
      case 116:
        Skill_116();
        break;
      case 117:
        Skill_117();
        break;
      case 118:
        Skill_118();
        break;
      case 119:
        Skill_119();
        break;
      case 120:
        Skill_120();
        break;
      case 121:
        Skill_121();
        break;
      case 122:
        Skill_122();
        break;
      case 123:
        Skill_123();
        break;
      default:
        break;
    }
  }
  //攻撃力アップ エレメンタルフレイム+１０％
  protected void Skill_1()
  {
    // Self-only buff. AttributeAttackBuffAction skips this piece unless its own attack attribute
    // equals the one passed.
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.10f, 2, 1, targets));
  }

  //攻撃力アップ エレメンタルフレイム+１５％
  protected void Skill_2()
  {
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.15f, 2, 1, targets));
  }

  //攻撃力アップ エレメンタルフレイム+２０％
  protected void Skill_3()
  {
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.20f, 2, 1, targets));
  }

  //攻撃力アップ エレメンタルグリーン+１０％
  protected void Skill_4()
  {
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.10f, 2, 0, targets));
  }

  //属性攻撃力アップ エレメンタルグリーン+１５％
  protected void Skill_5()
  {
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.15f, 2, 0, targets));
  }

  //属性攻撃力アップ エレメンタルグリーン+２０％
  protected void Skill_6()
  {
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.20f, 2, 0, targets));
  }

  //攻撃力アップ エレメンタルウィンド+１０％
  protected void Skill_7()
  {
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.10f, 2, 3, targets));
  }

  //属性攻撃力アップ エレメンタルウィンド+１５％
  protected void Skill_8()
  {
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.15f, 2, 3, targets));
  }

  //属性攻撃力アップ エレメンタルウィンド+２０％
  protected void Skill_9()
  {
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.20f, 2, 3, targets));
  }

  //属性攻撃力アップ エレメンタルウォーター+１０％
  protected void Skill_10()
  {
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.10f, 2, 2, targets));
  }

  //属性攻撃力アップ エレメンタルウォーター+15%
  protected void Skill_11()
  {
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.15f, 2, 2, targets));
  }

  //属性攻撃力アップ エレメンタルウォーター+２０％
  protected void Skill_12()
  {
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.20f, 2, 2, targets));
  }

  //属性攻撃力アップ 闇+１０％
  protected void Skill_13()
  {
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.10f, 2, 4, targets));
  }

  //属性攻撃力アップ 闇+１５％
  protected void Skill_14()
  {
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.15f, 2, 4, targets));
  }

  //属性攻撃力アップ 闇+２０％
  protected void Skill_15()
  {
    var targets = new List<SlammerComponent>();
    targets.Add(this);
    StartCoroutine(AttributeAttackBuffAction(0.20f, 2, 4, targets));
  }

  //全体攻撃（火属性攻撃無効）
  protected void Skill_16()
  {
    // Attribute -1 makes the elemental ratio 1.0 and the attribute buff 0, so only the plain
    // attack buffs apply.
    StandardRangeAttack(1.0f, -1, AttackForceTypes.Damage);
  }

  //エレメンタルフレイム攻撃（単属性攻撃無効）
  protected void Skill_17()
  {
    // The attribute passed is the one the hit carries; each target's elemental ratio is computed
    // from it against that target's own attribute.
    StandardRangeAttack(1.0f, 1, AttackForceTypes.Damage);
  }

  //エレメンタルグリーン攻撃（単属性攻撃無効）
  protected void Skill_18()
  {
    StandardRangeAttack(1.0f, 0, AttackForceTypes.Damage);
  }

  //エレメンタルウィンド攻撃（単属性攻撃無効）
  protected void Skill_19()
  {
    StandardRangeAttack(1.0f, 3, AttackForceTypes.Damage);
  }

  //エレメンタルウォーター攻撃（単属性攻撃無効）
  protected void Skill_20()
  {
    StandardRangeAttack(1.0f, 2, AttackForceTypes.Damage);
  }

  //闇攻撃（単属性攻撃無効）
  protected void Skill_21()
  {
    StandardRangeAttack(1.0f, 4, AttackForceTypes.Damage);
  }

  //ダガー攻撃５０％
  protected void Skill_22()
  {
    // Targets the opponent with the lowest HP and uses this piece's position as the hit centre. If
    // no target is found, there is no effect and no hit.
    var targetSlammer = FindLowerHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateDaggerAttackEffect(targetSlammer.transform, new Vector3(0, 2, 0));
      targetSlammer.HitAttack(this, 1.5f, 1, AttackForceTypes.Damage, transform.position);
    }
  }

  //防御力アップ エレメンタル毒（毒付与：Lv1）５０％
  protected void Skill_23()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Poison_Lv1, 0.5f, 2, false));
  }

  //サイレンス攻撃
  protected void Skill_24()
  {
    StartCoroutine(CircleSilenceAttack(1.5f, -1, AttackForceTypes.Damage, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position));
  }

  //ソード攻撃５０％
  protected void Skill_25()
  {
    var targetSlammer = FindLowerHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateSwordAttackRedEffect(targetSlammer.transform, new Vector3(0, 2, 0));
      targetSlammer.HitAttack(this, 1.5f, 3, AttackForceTypes.Damage, transform.position);
    }
  }

  //リカバリー回復（５０００）
  protected void Skill_26()
  {
    // Effects play on every ally, but the heal itself is a single fixed-value request to the side
    // manager.
    var allys = FindFriendSlammer();
    foreach (var ally in allys)
    {
      ally.EffectRecovery();
    }
    HealFixedValue(5000);
  }

  //インパクト４０％
  protected void Skill_27()
  {
    var targetSlammer = FindLowerHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateSkillImpactEffect(targetSlammer.transform, new Vector3(0, 2, 0));
      targetSlammer.HitAttack(this, 1.5f, 0, AttackForceTypes.Damage, transform.position);
    }
  }

  //幻惑攻撃（火属性攻撃無効）
  protected void Skill_28()
  {
    Singleton<NLParticleManager>.Instance.GenerateSmokeCircleEffect();
    AllEnemyAttack(1.5f, -1, AttackForceTypes.Damage, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, FindEnemySlammer());
  }

  //幻惑攻撃40%
  protected void Skill_29()
  {
    var targetSlammer = FindLowerHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateHallucinationEffect(targetSlammer.transform, new Vector3(0, 2, 0));
      targetSlammer.HitAttack(this, 1.5f, 2, AttackForceTypes.Damage, transform.position);
    }
  }

  //防御力アップ エレメンタル毒（毒付与：Lv1）３０％
  protected void Skill_30()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Poison_Lv1, 0.3f, 3, false));
  }

  //防御力アップ エレメンタル毒（毒付与：Lv1）５０％
  protected void Skill_31()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Poison_Lv1, 0.5f, 3, false));
  }

  //防御力アップ エレメンタル毒（毒付与：Lv1）７０％
  protected void Skill_32()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Poison_Lv1, 0.7f, 3, false));
  }

  //攻撃スキル３０％溜めを消費
  protected void Skill_33()
  {
    var targets = FindFriendSlammer();
    // Entries with this piece's PlayerNo are removed, so only the others have their skill count
    // reduced. These variants pass the same count of 1.
    targets.RemoveAll(x => x.PlayerNo == PlayerNo);
    StartCoroutine(SkillCountBuffAction(targets, 1));
  }

  //攻撃スキル５０％溜めを消費
  protected void Skill_34()
  {
    var targets = FindFriendSlammer();
    targets.RemoveAll(x => x.PlayerNo == PlayerNo);
    StartCoroutine(SkillCountBuffAction(targets, 1));
  }

  //攻撃スキル６０％溜めを消費
  protected void Skill_35()
  {
    var targets = FindFriendSlammer();
    targets.RemoveAll(x => x.PlayerNo == PlayerNo);
    StartCoroutine(SkillCountBuffAction(targets, 1));
  }

  //踏みつけ攻撃（火属性攻撃無効）１００％
  protected void Skill_36()
  {
    var  targets = FindEnemySlammer();
    // A dummy copy of this piece, scaled by the first argument, stamps down before the hit lands.
    StartCoroutine(GiantStampAttack(3.0f, 1.0f, 0, AttackForceTypes.Damage, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, targets));
  }

  //踏みつけ攻撃（火属性攻撃無効）１３０％
  protected void Skill_37()
  {
    var  targets = FindEnemySlammer();
    StartCoroutine(GiantStampAttack(4.0f, 1.3f, 0, AttackForceTypes.Damage, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, targets));
  }

  //踏みつけ攻撃（火属性攻撃無効）１５０％
  protected void Skill_38()
  {
    var  targets = FindEnemySlammer();
    StartCoroutine(GiantStampAttack(5.0f, 1.5f, 0, AttackForceTypes.Damage, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, targets));
  }

  //サンダー同時攻撃（ライン攻撃・火属性攻撃無効）100％
  protected void Skill_39()
  {
    Singleton<NLParticleManager>.Instance.GenerateThunderLv3AEffect();
    AllEnemyAttack(1.0f, 1, AttackForceTypes.Damage, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, FindEnemySlammer());
  }

  //サンダー同時攻撃（ライン攻撃・火属性攻撃無効）130％
  protected void Skill_40()
  {
    Singleton<NLParticleManager>.Instance.GenerateThunderLv3BEffect();
    AllEnemyAttack(1.3f, 1, AttackForceTypes.Damage, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, FindEnemySlammer());
  }

  //サンダー同時攻撃（火属性攻撃無効）150％
  protected void Skill_41()
  {
    Singleton<NLParticleManager>.Instance.GenerateThunderLv4Effect();
    AllEnemyAttack(1.5f, 1, AttackForceTypes.Damage, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, FindEnemySlammer());
  }

  //防御力アップ ライトニング麻痺３０％
  protected void Skill_42()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Paralysis, 0.3f, 1, false));
  }

  //防御力アップ ライトニング麻痺５０％
  protected void Skill_43()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Paralysis, 0.5f, 1, false));
  }

  //防御力アップ ライトニング麻痺７０％
  protected void Skill_44()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Paralysis, 0.7f, 1, false));
  }

  //爆発攻撃１００％
  protected void Skill_45()
  {
    StartCoroutine(ExplosionLv2Attack(1.0f, 3, AttackForceTypes.Damage,
      Singleton<NLParticleManager>.Instance.BottomPosition.transform.position,
      FindEnemySlammer()));
  }

  //爆発攻撃１３０％
  protected void Skill_46()
  {
    StartCoroutine(ExplosionLv3Attack(1.3f, 3, AttackForceTypes.Damage,
      Singleton<NLParticleManager>.Instance.BottomPosition.transform.position,
      FindEnemySlammer()));
  }

  //爆発攻撃１５０％
  protected void Skill_47()
  {
    StartCoroutine(ExplosionLv4Attack(1.5f, 3, AttackForceTypes.Damage,
      Singleton<NLParticleManager>.Instance.BottomPosition.transform.position,
      FindEnemySlammer()));
  }

  //剣舞（風属性攻撃無効）
  protected void Skill_48()
  {
    var targetSlammers = FindEnemySlammer();
    var pos = new Vector3(0, 2, 0);
    foreach(var target in targetSlammers){
      Singleton<NLParticleManager>.Instance.GenerateSwordAttackYellowEffect(target.transform,pos);
      // Up knockback ignores hypoCenter; only the Blow branch of HitAttack reads it.
      target.HitAttack(this, 1.0f, 4, AttackForceTypes.Up, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position);
    }
  }

  //剣舞（風属性攻撃無効）
  protected void Skill_49()
  {
    var targetSlammers = FindEnemySlammer();
    var pos = new Vector3(0, 2, 0);
    foreach(var target in targetSlammers){
      Singleton<NLParticleManager>.Instance.GenerateSwordAttackDoubleEffect(target.transform,pos);
      target.HitAttack(this, 1.3f, 4, AttackForceTypes.Up, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position);
    }
  }

  //剣舞（風属性攻撃無効）
  protected void Skill_50()
  {
    var targetSlammers = FindEnemySlammer();
    var pos = new Vector3(0, 2, 0);
    foreach(var target in targetSlammers){
      Singleton<NLParticleManager>.Instance.GenerateSwordAttackTripleEffect(target.transform,pos);
      target.HitAttack(this, 1.5f, 4, AttackForceTypes.Up, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position);
    }
  }

  //パンチ攻撃５０％
  protected void Skill_51()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GeneratePunchAttackLv1Effect(new Vector3(0, 2, 0), Color.green, targetSlammer.transform);
      targetSlammer.HitAttack(this, 1.5f, 0, AttackForceTypes.Damage, transform.position);
    }
  }

  //パンチ攻撃７０％
  protected void Skill_52()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GeneratePunchAttackLv2Effect(new Vector3(0, 2, 0), Color.green, targetSlammer.transform);
      targetSlammer.HitAttack(this, 1.7f, 0, AttackForceTypes.Damage, transform.position);
    }
  }

  //パンチ攻撃１００％
  protected void Skill_53()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GeneratePunchAttackLv3Effect(new Vector3(0, 2, 0), Color.green, targetSlammer.transform);
      targetSlammer.HitAttack(this, 2.0f, 0, AttackForceTypes.Damage, transform.position);
    }
  }

  //攻撃スキル３０％溜めを消費
  protected void Skill_54()
  {
    var targets = FindFriendSlammer();
    targets.RemoveAll(x => x.PlayerNo == PlayerNo);
    StartCoroutine(SkillCountBuffAction(targets, 1));
  }

  //攻撃スキル５０％溜めを消費
  protected void Skill_55()
  {
    var targets = FindFriendSlammer();
    targets.RemoveAll(x => x.PlayerNo == PlayerNo);
    StartCoroutine(SkillCountBuffAction(targets, 1));
  }

  //攻撃スキル６０％溜めを消費
  protected void Skill_56()
  {
    var targets = FindFriendSlammer();
    targets.RemoveAll(x => x.PlayerNo == PlayerNo);
    StartCoroutine(SkillCountBuffAction(targets, 1));
  }

  //渦潮１００％
  protected void Skill_57()
  {
    Singleton<NLParticleManager>.Instance.GenerateVortexLv1Effect(new Vector3(0, 2, 0));
    AllEnemyAttack(1.0f, 2, AttackForceTypes.Damage, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, FindEnemySlammer());
  }

  //渦潮１３０％
  protected void Skill_58()
  {
    Singleton<NLParticleManager>.Instance.GenerateVortexLv2Effect(new Vector3(0, 2, 0));
    AllEnemyAttack(1.3f, 2, AttackForceTypes.Damage, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, FindEnemySlammer());
  }

  //渦潮１５０％
  protected void Skill_59()
  {
    Singleton<NLParticleManager>.Instance.GenerateVortexLv3Effect(new Vector3(0, 2, 0));
    AllEnemyAttack(1.5f, 2, AttackForceTypes.Damage, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, FindEnemySlammer());
  }

  //炎攻撃1
  protected void Skill_60()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateFireHitLv1Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 1.5f, 3, AttackForceTypes.Damage, transform.position);
    }
  }

  //炎攻撃2
  protected void Skill_61()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateFireHitLv2Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 1.7f, 3, AttackForceTypes.Damage, transform.position);
    }
  }

  //炎攻撃3
  protected void Skill_62()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateFireHitLv3Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 2.0f, 3, AttackForceTypes.Damage, transform.position);
    }
  }

  //光属性攻撃力アップ３０％
  protected void Skill_63()
  {
    var targets = FindFriendSlammer();
    StartCoroutine(AttributeAttackBuffAction(0.3f, 3, 4, targets));
  }

  //光属性攻撃力アップ４０％
  protected void Skill_64()
  {
    var targets = FindFriendSlammer();
    StartCoroutine(AttributeAttackBuffAction(0.4f, 3, 4, targets));
  }

  //光属性攻撃力アップ５０％
  protected void Skill_65()
  {
    var targets = FindFriendSlammer();
    StartCoroutine(AttributeAttackBuffAction(0.5f, 3, 4, targets));
  }

  //クラック攻撃(100%)
  protected void Skill_66()
  {
    Singleton<NLParticleManager>.Instance.GenerateCrackLv1Effect();
    // Blow knockback pushes targets away from the bottom position, which serves as the blast
    // centre.
    AllEnemyAttack(1.5f, -1, AttackForceTypes.Blow, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, FindEnemySlammer());
  }

  //クラック攻撃(130%)
  protected void Skill_67()
  {
    Singleton<NLParticleManager>.Instance.GenerateCrackLv2Effect();
    AllEnemyAttack(2.0f, -1, AttackForceTypes.Blow, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, FindEnemySlammer());
  }

  //クラック攻撃(150%)
  protected void Skill_68()
  {
    Singleton<NLParticleManager>.Instance.GenerateCrackLv3Effect();
    AllEnemyAttack(3.0f, -1, AttackForceTypes.Blow, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, FindEnemySlammer());
  }

  //草攻撃1
  protected void Skill_69()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateFlowerLv1Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 1.5f, 1, AttackForceTypes.Damage, transform.position);
    }
  }

  //草攻撃2
  protected void Skill_70()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateFlowerLv2Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 1.7f, 1, AttackForceTypes.Damage, transform.position);
    }
  }

  //草攻撃3
  protected void Skill_71()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateFlowerLv3Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 2.0f, 1, AttackForceTypes.Damage, transform.position);
    }
  }

  //水攻撃
  protected void Skill_72()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateWaterLv1Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 1.5f, 2, AttackForceTypes.Damage, transform.position);
    }
  }

  //水攻撃
  protected void Skill_73()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateWaterLv2Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 1.7f, 2, AttackForceTypes.Damage, transform.position);
    }
  }

  //水攻撃
  protected void Skill_74()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateWaterLv3Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 2.0f, 2, AttackForceTypes.Damage, transform.position);
    }
  }

  //防御力ダウン全属性（３０％）　　
  protected void Skill_75()
  {
    var targets = FindEnemySlammer();
    // A -1 debuff applies to every incoming attribute. As a negative defence value it raises
    // damage; a net -0.3 makes hits 30% stronger.
    StartCoroutine(AttributeDefenceDeBuffAction(0.3f, 2, -1, targets));
  }

  //防御力ダウン全属性（４０％）
  protected void Skill_76()
  {
    var targets = FindEnemySlammer();
    StartCoroutine(AttributeDefenceDeBuffAction(0.4f, 2, -1, targets));
  }

  //防御力ダウン全属性（５０％）
  protected void Skill_77()
  {
    var targets = FindEnemySlammer();
    StartCoroutine(AttributeDefenceDeBuffAction(0.5f, 2, -1, targets));
  }

  //ウィンドカッター攻撃(130%)
  protected void Skill_78()
  {
    Singleton<NLParticleManager>.Instance.GenerateWindCutterLv1Effect();
    AllEnemyAttack(1.3f, 0, AttackForceTypes.Blow, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, FindEnemySlammer());
  }

  //ウィンドカッター攻撃(150%)
  protected void Skill_79()
  {
    Singleton<NLParticleManager>.Instance.GenerateWindCutterLv2Effect();
    AllEnemyAttack(1.5f, 0, AttackForceTypes.Blow, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, FindEnemySlammer());
  }

  //ウィンドカッター攻撃(200%)
  protected void Skill_80()
  {
    Singleton<NLParticleManager>.Instance.GenerateWindCutterLv3Effect();
    AllEnemyAttack(2.0f, 0, AttackForceTypes.Blow, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, FindEnemySlammer());
  }

  //攻撃力アップ エレメンタル炎（属性攻撃力アップ）３０％
  protected void Skill_81()
  {
    var targets = FindFriendSlammer();
    StartCoroutine(AttributeAttackBuffAction(0.3f, 3, 1, targets));
  }

  //攻撃力アップ エレメンタル炎（属性攻撃力アップ）４０％
  protected void Skill_82()
  {
    var targets = FindFriendSlammer();
    StartCoroutine(AttributeAttackBuffAction(0.4f, 3, 1, targets));
  }

  //攻撃力アップ エレメンタル炎（属性攻撃力アップ）５０％
  protected void Skill_83()
  {
    var targets = FindFriendSlammer();
    StartCoroutine(AttributeAttackBuffAction(0.5f, 3, 1, targets));
  }

  //防御力アップ エレメンタル水（猛毒付与：Lv2）
  protected void Skill_84()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Poison_Lv2, 0.5f, 3, false));
  }

  //防御力アップ エレメンタル水（猛毒付与：Lv2）
  protected void Skill_85()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Poison_Lv2, 0.7f, 3, false));
  }

  //防御力アップ エレメンタル水（猛毒付与：Lv2）
  protected void Skill_86()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Poison_Lv2, 1f, 3, false));
  }

  //リバイブ（回復：５，０００）
  protected void Skill_87()
  {
    var allys = FindFriendSlammer();
    foreach (var ally in allys)
    {
      if (!ally.IsHide)
      { 
        // Effects are skipped for hidden allies, but the heal is not.
        Singleton<NLParticleManager>.Instance.GenerateHealFeatherEffect(new Vector3(ally.transform.position.x, 2, ally.transform.position.z));
      }
    }
    HealFixedValue(5000);
  }

  //リバイブ（回復：１０，０００）
  protected void Skill_88()
  {
    var allys = FindFriendSlammer();
    foreach (var ally in allys)
    {
      if (!ally.IsHide)
      {
        Singleton<NLParticleManager>.Instance.GenerateHealFeatherEffect(new Vector3(ally.transform.position.x, 2, ally.transform.position.z));
      }
    }
    HealFixedValue(10000);
  }

  //リバイブ（回復：１５，０００）
  protected void Skill_89()
  {
    var allys = FindFriendSlammer();
    foreach (var ally in allys)
    {
      if (!ally.IsHide)
      {
        Singleton<NLParticleManager>.Instance.GenerateHealFeatherEffect(new Vector3(ally.transform.position.x, 2, ally.transform.position.z));
      }
    }
    HealFixedValue(15000);
  }

  //プリズマティック攻撃
  protected void Skill_90()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GeneratePrismaticLv1Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 1.5f, 4, AttackForceTypes.Damage, transform.position);
    }
  }

  //プリズマティック攻撃
  protected void Skill_91()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GeneratePrismaticLv2Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 1.7f, 4, AttackForceTypes.Damage, transform.position);
    }
  }

  //プリズマティック攻撃
  protected void Skill_92()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GeneratePrismaticLv3Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 2.0f, 4, AttackForceTypes.Damage, transform.position);
    }
  }

  //火属性攻撃力アップ３０％
  protected void Skill_93()
  {
    var targets = FindFriendSlammer();
    StartCoroutine(AttributeAttackBuffAction(0.3f, 3, 0, targets));
  }

  //火属性攻撃力アップ４０％
  protected void Skill_94()
  {
    var targets = FindFriendSlammer();
    StartCoroutine(AttributeAttackBuffAction(0.4f, 3, 0, targets));
  }

  //火属性攻撃力アップ５０％
  protected void Skill_95()
  {
    var targets = FindFriendSlammer();
    StartCoroutine(AttributeAttackBuffAction(0.5f, 3, 0, targets));
  }

  //雷属性ソード攻撃２５％
  protected void Skill_96()
  {
    var targetSlammer = FindLowerHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateSwordAttackWhiteLv1Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 1.5f, 1, AttackForceTypes.Damage, transform.position);
    }
  }

  //雷属性ソード攻撃３５％
  protected void Skill_97()
  {
    var targetSlammer = FindLowerHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateSwordAttackWhiteLv2Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 2.0f, 1, AttackForceTypes.Damage, transform.position);
    }
  }

  //雷属性ソード攻撃５０％
  protected void Skill_98()
  {
    var targetSlammer = FindLowerHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateSwordAttackWhiteLv3Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 3.0f, 1, AttackForceTypes.Damage, transform.position);
    }
  }

  //風属性攻撃スラッシュエフェクト
  protected void Skill_99()
  {
    var targetSlammer = FindLowerHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateSlashLv1Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 1.5f, 2, AttackForceTypes.Damage, transform.position);
    }
  }

  //風属性攻撃スラッシュエフェクト
  protected void Skill_100()
  {
    var targetSlammer = FindLowerHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateSlashLv2Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 2.0f, 2, AttackForceTypes.Damage, transform.position);
    }
  }

  //風属性攻撃スラッシュエフェクト
  protected void Skill_101()
  {
    var targetSlammer = FindLowerHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GenerateSlashLv3Effect(new Vector3(0, 2, 0), targetSlammer.transform);
      targetSlammer.HitAttack(this, 3.0f, 2, AttackForceTypes.Damage, transform.position);
    }
  }

  //無属性攻撃メテオ小サイズ１００％
  protected void Skill_102()
  {
    StartCoroutine(MeteoriteLv2AttackSmall(1.0f, 4, AttackForceTypes.Up,
      Singleton<NLParticleManager>.Instance.BottomPosition.transform.position,
      FindEnemySlammer()));
  }

  //無属性攻撃メテオ１３０％
  protected void Skill_103()
  {
    StartCoroutine(MeteoriteLv2Attack(1.3f, 4, AttackForceTypes.Up,
      Singleton<NLParticleManager>.Instance.BottomPosition.transform.position,
      FindEnemySlammer()));
  }

  //無属性攻撃メテオ大サイズ１５０％
  protected void Skill_104()
  {
    StartCoroutine(MeteoriteLv1AttackLarge(1.5f, 4, AttackForceTypes.Up,
      Singleton<NLParticleManager>.Instance.BottomPosition.transform.position,
      FindEnemySlammer()));
  }

  //無属性：猛毒付与（Lv2）味方全体５０％
  protected void Skill_105()
  {
    // allMember true gives the enchant to every friendly piece instead of just this one.
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Poison_Lv2, 0.5f, 3, true));
  }

  //無属性：猛毒付与（Lv2）味方全体７０％
  protected void Skill_106()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Poison_Lv2, 0.7f, 3, true));
  }

  //無属性：猛毒付与（Lv2）味方全体１００％
  protected void Skill_107()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Poison_Lv2, 1f, 3, true));
  }

  //防御力アップ 無属性：全属性防御力アップ３０％
  protected void Skill_108()
  {
    var targets = FindFriendSlammer();
    StartCoroutine(AttributeDefenceBuffAction(0.3f, 2, -1, targets));
  }

  //防御力アップ 無属性：全属性防御力アップ４０％
  protected void Skill_109()
  {
    var targets = FindFriendSlammer();
    StartCoroutine(AttributeDefenceBuffAction(0.4f, 2, -1, targets));
  }

  //防御力アップ 無属性：全属性防御力アップ５０％
  protected void Skill_110()
  {
    var targets = FindFriendSlammer();
    StartCoroutine(AttributeDefenceBuffAction(0.5f, 2, -1, targets));
  }

  //防御力アップ 無属性：スタン付与５０％
  protected void Skill_111()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Stun, 0.5f, 1, true));
  }

  //防御力アップ 無属性：スタン付与７０％
  protected void Skill_112()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Stun, 0.7f, 1, true));
  }

  //防御力アップ 無属性：スタン付与１００％
  protected void Skill_113()
  {
    StartCoroutine(EnchantAction(SlammerEnchantTypes.Stun, 1f, 1, true));
  }

  //リペア回復（５０００）
  protected void Skill_114()
  {
    var allys = FindFriendSlammer();
    foreach (var ally in allys)
    {
      if (!ally.IsHide)
      {
        Singleton<NLParticleManager>.Instance.GenerateRepairEffect(new Vector3(ally.transform.position.x, 1.0f, ally.transform.position.z));
      }
    }
    HealFixedValue(5000);
  }

  //リペア回復（１００００）
  protected void Skill_115()
  {
    var allys = FindFriendSlammer();
    foreach (var ally in allys)
    {
      if (!ally.IsHide)
      {
        Singleton<NLParticleManager>.Instance.GenerateRepairEffect(new Vector3(ally.transform.position.x, 1.0f, ally.transform.position.z));
      }
    }
    HealFixedValue(10000);
  }

  //リペア回復（１５０００）
  protected void Skill_116()
  {
    var allys = FindFriendSlammer();
    foreach (var ally in allys)
    {
      if (!ally.IsHide)
      {
        Singleton<NLParticleManager>.Instance.GenerateRepairEffect(new Vector3(ally.transform.position.x, 1.0f, ally.transform.position.z));
      }
    }
    HealFixedValue(15000);
  }

  //メテオ攻撃１３０％
  protected void Skill_117()
  {
    StartCoroutine(MeteoriteLv2Attack(1.3f, 3, AttackForceTypes.Up,
      Singleton<NLParticleManager>.Instance.BottomPosition.transform.position,
      FindEnemySlammer()));
  }

  //光属性攻撃力アップ３０％
  protected void Skill_118()
  {
    var targets = FindFriendSlammer();
    StartCoroutine(AttributeAttackBuffAction(0.3f, 3, 4, targets));
  }

  //光属性攻撃力アップ４０％
  protected void Skill_119()
  {
    var targets = FindFriendSlammer();
    StartCoroutine(AttributeAttackBuffAction(0.4f, 3, 4, targets));
  }

  //ヒール回復（５０００）
  protected void Skill_120()
  {
    var allys = FindFriendSlammer();
    foreach (var ally in allys)
    {
      if (!ally.IsHide)
      {
        Singleton<NLParticleManager>.Instance.GenerateRepairEffect(new Vector3(ally.transform.position.x, 1.0f, ally.transform.position.z));
      }
    }
    HealFixedValue(5000);
  }

  //ヒール回復（１００００）
  protected void Skill_121()
  {
    var allys = FindFriendSlammer();
    foreach (var ally in allys)
    {
      if (!ally.IsHide)
      {
        Singleton<NLParticleManager>.Instance.GenerateRepairEffect(new Vector3(ally.transform.position.x, 1.0f, ally.transform.position.z));
      }
    }
    HealFixedValue(10000);
  }

  //オクトパス攻撃
  protected void Skill_122()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GeneratePunchAttackLv1Effect(new Vector3(0, 3, 0), Color.green, targetSlammer.transform);
      targetSlammer.HitAttack(this, 1.5f, 0, AttackForceTypes.Damage, transform.position);
    }
  }

  //パンチ攻撃
  protected void Skill_123()
  {
    var targetSlammer = FindHigherHpSlammer();
    if (targetSlammer != null)
    {
      Singleton<NLParticleManager>.Instance.GeneratePunchAttackLv2Effect(new Vector3(0, 3, 0), Color.green, targetSlammer.transform);
      targetSlammer.HitAttack(this, 1.7f, 0, AttackForceTypes.Damage, transform.position);
    }
  }

  /* 敵スラマーの行動 */
  public IEnumerator EnemyAction1()
  {
    // yield return on StartCoroutine waits until the inner action finishes, so a caller yielding
    // on this action also waits for it.
    var target = FindNearestSlammer();
    yield return StartCoroutine(WordSingleAttack(target, 1, 1.0f, -1, AttackForceTypes.Damage));
  }

  public IEnumerator EnemyAction2()
  {
    var target = FindFurthestSlammer();
    yield return StartCoroutine(WordSingleAttack(target, 2, 1.0f, -1, AttackForceTypes.Damage));
  }

  public IEnumerator EnemyAction3()
  {
    // The flags are forward, back, right and left; this variant fires forward and right.
    yield return StartCoroutine(WaveLineAttack(1.5f, true, false, true, false, Vector3.zero));
  }

  public IEnumerator EnemyAction4()
  {
    yield return StartCoroutine(WaveLineAttack(1.5f, false, true, false, true, Vector3.zero));
  }

  public IEnumerator EnemyAction5()
  {
    var target = FindNearestSlammer();
    yield return StartCoroutine(MeteoriteLv1Attack(target, 1.0f, AttackForceTypes.Damage));
  }

  public IEnumerator EnemyAction6()
  {
    var target = FindNearestSlammer();
    yield return StartCoroutine(ThunderLv2Attack(target, 1.0f, AttackForceTypes.Damage));
  }

  public IEnumerator EnemyAction7()
  {
    var target = FindNearestSlammer();
    yield return StartCoroutine(AbsoluteZeroAttack(target, 1.0f, AttackForceTypes.Damage));
  }

  public IEnumerator EnemyAction8()
  {
    // Self-only attack buff lasting 5 turns; EnemyAction39 gives all allies a 2-turn buff instead.
    yield return StartCoroutine(AttackBuffAction(0.5f, 5, false));
  }

  public IEnumerator EnemyAction9()
  {
    var target = FindFurthestSlammer();
    yield return StartCoroutine(PoisonAttack(target, 0.5f, -1, PoisonTypes.Level1, 2, 1.0f));
  }

  public IEnumerator EnemyAction10()
  {
    var target = FindFurthestSlammer();
    yield return StartCoroutine(ParalysisAttack(target, 0.5f, -1, 1, 1.0f));
  }

  public IEnumerator EnemyAction11()
  {
    var target = FindFurthestSlammer();
    yield return StartCoroutine(StunAttack(target, 0.5f, -1, 1, 1.0f));
  }

  public IEnumerator EnemyAction12()
  {
    // Targets within three widths of this piece, of both sides. The range attack filters out its
    // own side.
    var targets = FindCircleRangeSlammer(transform.position, transform.localScale.x * 3.0f, 2.0f);
    yield return StartCoroutine(PoisonAttackRange(targets, 0.5f, -1, PoisonTypes.Level1, 1, 1.0f));
  }

  public IEnumerator EnemyAction13()
  {
    var targets = FindCircleRangeSlammer(transform.position, transform.localScale.x * 3.0f, 2.0f);
    yield return StartCoroutine(ParalysisAttackRange(targets, 0.5f, -1, 1, 1.0f));
  }

  public IEnumerator EnemyAction14()
  {
    var targets = FindCircleRangeSlammer(transform.position, transform.localScale.x * 3.0f, 2.0f);
    yield return StartCoroutine(StunAttackRange(targets, 0.5f, -1, 1, 1.0f));
  }

  public IEnumerator EnemyAction15()
  {
    // A 45 degree turn about y turns the four lines into diagonals.
    yield return StartCoroutine(WaveLineAttack(2.0f, true, true, true, true, new Vector3(0, 45.0f, 0)));
  }

  public IEnumerator EnemyAction16()
  {
    yield return StartCoroutine(WaveLineAttack(2.0f, true, true, true, true, Vector3.zero));
  }

  public IEnumerator EnemyAction17()
  {
    yield return StartCoroutine(CircleRangeAttack(3.0f, 2.0f));
  }

  public IEnumerator EnemyAction18()
  {
    yield return StartCoroutine(CircleRangeAttack(4.0f, 2.0f));
  }

  public IEnumerator EnemyAction19()
  {
    var target = FindNearestSlammer();
    yield return StartCoroutine(WordSingleAttack(target, 3, 1.5f, Parameter.AttackAttribute, AttackForceTypes.Blow));
  }

  public IEnumerator EnemyAction20()
  {
    var target = FindFurthestSlammer();
    yield return StartCoroutine(WordSingleAttack(target, 3, 1.5f, Parameter.AttackAttribute, AttackForceTypes.Blow));
  }

  public IEnumerator EnemyAction21()
  {
    var target = FindNearestSlammer();
    yield return StartCoroutine(WordSingleAttack(target, 4, 2.0f, Parameter.AttackAttribute, AttackForceTypes.Blow));
  }

  public IEnumerator EnemyAction22()
  {
    var target = FindFurthestSlammer();
    yield return StartCoroutine(WordSingleAttack(target, 4, 2.0f, Parameter.AttackAttribute, AttackForceTypes.Blow));
  }

  public IEnumerator EnemyAction23()
  {
    var target = FindNearestSlammer();
    yield return StartCoroutine(WordSingleAttack(target, 5, 3.0f, Parameter.AttackAttribute, AttackForceTypes.Blow));
  }

  public IEnumerator EnemyAction24()
  {
    var target = FindFurthestSlammer();
    yield return StartCoroutine(WordSingleAttack(target, 5, 3.0f, Parameter.AttackAttribute, AttackForceTypes.Blow));
  }

  public IEnumerator EnemyAction25()
  {
    var target = FindNearestSlammer();
    yield return StartCoroutine(WordSingleAttack(target, 6, 5.0f, Parameter.AttackAttribute, AttackForceTypes.Blow));
  }

  public IEnumerator EnemyAction26()
  {
    var target = FindFurthestSlammer();
    yield return StartCoroutine(WordSingleAttack(target, 6, 5.0f, Parameter.AttackAttribute, AttackForceTypes.Blow));
  }

  public IEnumerator EnemyAction27()
  {
    var targets = FindEnemySlammer();
    // The list overload plays one punch animation and then rolls poison and hits each opponent in
    // turn.
    yield return StartCoroutine(PoisonAttack(targets, 0.5f, Parameter.AttackAttribute, PoisonTypes.Level1, 3, 1.0f));
  }

  public IEnumerator EnemyAction28()
  {
    var targets = FindEnemySlammer();
    yield return StartCoroutine(PoisonAttack(targets, 0.5f, Parameter.AttackAttribute, PoisonTypes.Level2, 3, 1.0f));
  }

  public IEnumerator EnemyAction29()
  {
    var targets = FindEnemySlammer();
    yield return StartCoroutine(PoisonAttack(targets, 0.5f, Parameter.AttackAttribute, PoisonTypes.Level3, 3, 1.0f));
  }

  public IEnumerator EnemyAction30()
  {
    var targets = FindEnemySlammer();
    yield return StartCoroutine(ParalysisAttack(targets, 0.5f, Parameter.AttackAttribute, 1, 1.0f));
  }

  public IEnumerator EnemyAction31()
  {
    var targets = FindEnemySlammer();
    yield return StartCoroutine(StunAttack(targets, 0.5f, Parameter.AttackAttribute, 1, 1.0f));
  }

  public IEnumerator EnemyAction32()
  {
    // base.transform.position is this piece's own position, used as the blast centre.
    yield return StartCoroutine(MeteoriteLv2Attack(2.5f, Parameter.AttackAttribute, AttackForceTypes.Damage,
      base.transform.position, FindEnemySlammer()));
  }

  public IEnumerator EnemyAction33()
  {
    yield return StartCoroutine(ThunderLv2AttackAll(2.5f, AttackForceTypes.Damage));
  }

  public IEnumerator EnemyAction34()
  {
    yield return StartCoroutine(AbsoluteZeroGrandeAttack(2.5f, AttackForceTypes.Damage));
  }

  public IEnumerator EnemyAction35()
  {
    // The float literal selects the ratio-based RepairAction overload.
    yield return StartCoroutine(RepairAction(0.1f));
  }

  public IEnumerator EnemyAction36()
  {
    yield return StartCoroutine(RepairAction(0.3f));
  }

  public IEnumerator EnemyAction37()
  {
    yield return StartCoroutine(RepairAction(0.5f));
  }

  public IEnumerator EnemyAction38()
  {
    yield return StartCoroutine(Revive());
  }
  
  public IEnumerator EnemyAction39()
  {
    yield return StartCoroutine(AttackBuffAction(0.5f,2,true));
  }

  public IEnumerator EnemyAction40()
  {
    var target = FindNearestSlammer();
    yield return StartCoroutine(ThunderLv5Attack(target, 5f, AttackForceTypes.Damage));
  }

  /* エネミー用アクション */
  public IEnumerator WordSingleAttack(SlammerComponent targetSlammer, int wordNo, float attackRatio, int attackAttribute, AttackForceTypes forceType)
  {
    // Scripted dash with physics off. The transform moves 1.5 units per frame toward the target
    // until within 1 unit, the hit lands with beforePosition as the knockback centre, and the
    // piece moves back 1.2 per frame and snaps home.
    if (targetSlammer)
    {
      DisableRagdoll();
      Vector3 beforePosition = transform.position;
      Vector3 attackPosition = targetSlammer.transform.position;
      Vector3 direction = (attackPosition - beforePosition).normalized;
      while ((attackPosition - transform.position).sqrMagnitude > 1.0f)
      {
        transform.position += direction * 1.5f;
        yield return new WaitForEndOfFrame();
      }

      Singleton<NLParticleManager>.Instance.GenerateUIWordEffect(
        new Vector3(
          targetSlammer.transform.position.x + UnityEngine.Random.Range(-0.5f, 0.5f),
          targetSlammer.transform.position.y,
          targetSlammer.transform.position.z + UnityEngine.Random.Range(-0.5f, 0.5f)),
        Singleton<NLResourceManager>.Instance.GetWordSprite(wordNo));
      Singleton<NLSoundManager>.Instance.PlayBattleSE("se_direct", false);
      targetSlammer.HitAttack(this, attackRatio, attackAttribute, forceType, beforePosition);

      while ((transform.position - beforePosition).sqrMagnitude > 1.0f)
      {
        transform.position -= direction * 1.2f;
        yield return new WaitForEndOfFrame();
      }
      transform.position = beforePosition;
      EnableRagdoll();
      // Blow attacks hold the action for one more second before it ends.
      if (forceType == AttackForceTypes.Blow)
      {
        yield return new WaitForSeconds(1.0f);
      }
    }
  }

  public IEnumerator ThunderLv2Attack(SlammerComponent targetSlammer, float attackRatio, AttackForceTypes forceType)
  {
    if (targetSlammer)
    {
      Singleton<NLParticleManager>.Instance.GenerateThunderLv2Effect(new Vector3(targetSlammer.transform.position.x, 1.0f, targetSlammer.transform.position.z));
      targetSlammer.HitAttack(this, attackRatio, Parameter.AttackAttribute, forceType, transform.position);
      yield return new WaitForSeconds(0.8f);
    }
  }

  public IEnumerator ThunderLv2AttackAll(float attackRatio, AttackForceTypes forceType)
  {
    var targetSlammers = FindEnemySlammer();
    foreach (var target in targetSlammers)
    {
      Singleton<NLParticleManager>.Instance.GenerateThunderLv2Effect(new Vector3(target.transform.position.x, 1.0f, target.transform.position.z));
      target.HitAttack(this, attackRatio, Parameter.AttackAttribute, forceType, transform.position);
    }

    yield return new WaitForSeconds(0.8f);
  }

  public IEnumerator ThunderLv5Attack(SlammerComponent targetSlammer, float attackRatio, AttackForceTypes forceType)
  {
    if (targetSlammer)
    {
      Singleton<NLParticleManager>.Instance.GenerateThunderLv5Effect(targetSlammer.transform.position);
      // The hit lands 4.2 seconds after the effect starts and is followed by a camera shake.
      yield return new WaitForSeconds(4.2f);

      targetSlammer.HitAttack(this, attackRatio, Parameter.AttackAttribute, forceType, transform.position);
      Singleton<BattleBridgeManager>.Instance.ShakeCamera(1.0f);
    }
    yield return new WaitForEndOfFrame();
  }

  public IEnumerator MeteoriteLv1Attack(SlammerComponent targetSlammer, float attackRatio, AttackForceTypes forceType)
  {
    if (targetSlammer)
    {
      Singleton<NLParticleManager>.Instance.GenerateMeteoriteLv1Effect(targetSlammer.transform.position);
      yield return new WaitForSeconds(0.7f);
      targetSlammer.HitAttack(this, attackRatio, Parameter.AttackAttribute, forceType, transform.position);
      yield return new WaitForSeconds(0.8f);
    }
  }

  public IEnumerator MeteoriteLv1AttackLarge(float attackRatio, int attackAttribute, AttackForceTypes forceType, Vector3 targetPosition,
    List<SlammerComponent> targets)
  {
    // A null target list ends the action before the effect is spawned.
    if (targets == null)
    {
      yield break;
    }

    Singleton<NLParticleManager>.Instance.GenerateMeteoriteLv1LargeEffect(targetPosition);
    yield return new WaitForSeconds(0.8f);
      
    AllEnemyAttack(attackRatio, attackAttribute, forceType, targetPosition, targets);
    Singleton<BattleBridgeManager>.Instance.ShakeCamera(1.0f);
    yield return new WaitForSeconds(0.8f);
  }

  public IEnumerator MeteoriteLv2Attack(float attackRatio, int attackAttribute, AttackForceTypes forceType, Vector3 hypoCenter,
    List<SlammerComponent> targets)
  {
    Singleton<NLParticleManager>.Instance.GenerateMeteoriteLv2Effect();
    yield return new WaitForSeconds(0.6f);
    AllEnemyAttack(attackRatio, attackAttribute, forceType, hypoCenter, targets);
    Singleton<BattleBridgeManager>.Instance.ShakeCamera(1.0f);
    yield return new WaitForSeconds(1.2f);
  }

  public IEnumerator MeteoriteLv2AttackSmall(float attackRatio, int attackAttribute, AttackForceTypes forceType, Vector3 hypoCenter,
    List<SlammerComponent> targets)
  {
    Singleton<NLParticleManager>.Instance.GenerateMeteoriteLv2SmallEffect();
    yield return new WaitForSeconds(0.6f);
    AllEnemyAttack(attackRatio, attackAttribute, forceType, hypoCenter, targets);
    Singleton<BattleBridgeManager>.Instance.ShakeCamera(0.5f);
    yield return new WaitForSeconds(0.5f);
  }


  public IEnumerator AbsoluteZeroAttack(SlammerComponent targetSlammer, float attackRatio, AttackForceTypes forceType)
  {
    if (targetSlammer)
    {
      Singleton<NLParticleManager>.Instance.GenerateAbsoluteZeroEffect(targetSlammer.transform.position);
      yield return new WaitForSeconds(1.2f);
      targetSlammer.HitAttack(this, attackRatio, Parameter.AttackAttribute, forceType, transform.position);
      yield return new WaitForSeconds(0.5f);
    }
  }

  public IEnumerator AbsoluteZeroGrandeAttack(float attackRatio, AttackForceTypes forceType)
  {
    Singleton<NLParticleManager>.Instance.GenerateAbsoluteZeroGrandeEffect();
    yield return new WaitForSeconds(2.8f);
    // Targets are fetched after the 2.8 second wait. The 4-argument AllEnemyAttack uses this
    // piece's position as the blast centre.
    var targets = FindEnemySlammer();
    AllEnemyAttack(attackRatio, Parameter.AttackAttribute, forceType, targets);
    yield return new WaitForSeconds(1.0f);
  }

  //単属性攻撃の爆発２
  public IEnumerator ExplosionLv2Attack(float attackRatio, int attackAttribute, AttackForceTypes forceType, Vector3 hypoCenter,
    List<SlammerComponent> targets)
  {
    Singleton<NLParticleManager>.Instance.GenerateExplosionLv2Effect();
    // Levels 2 and 3 hit at the same moment the effect starts; level 4 waits 0.6 s first.
    AllEnemyAttack(attackRatio, attackAttribute, forceType, hypoCenter, targets);
    Singleton<BattleBridgeManager>.Instance.ShakeCamera(1.0f);
    yield return new WaitForSeconds(1.0f);
  }

  //単属性攻撃の爆発３
  public IEnumerator ExplosionLv3Attack(float attackRatio, int attackAttribute, AttackForceTypes forceType, Vector3 hypoCenter,
    List<SlammerComponent> targets)
  {
    Singleton<NLParticleManager>.Instance.GenerateExplosionLv3Effect();
    AllEnemyAttack(attackRatio, attackAttribute, forceType, hypoCenter, targets);
    Singleton<BattleBridgeManager>.Instance.ShakeCamera(1.0f);
    yield return new WaitForSeconds(1.0f);
  }

  //単属性攻撃の爆発４
  public IEnumerator ExplosionLv4Attack(float attackRatio, int attackAttribute, AttackForceTypes forceType, Vector3 hypoCenter,
    List<SlammerComponent> targets)
  {
    Singleton<NLParticleManager>.Instance.GenerateExplosionLv4Effect();
    yield return new WaitForSeconds(0.6f);
    AllEnemyAttack(attackRatio, attackAttribute, forceType, hypoCenter, targets);
    Singleton<BattleBridgeManager>.Instance.ShakeCamera(1.0f);
    yield return new WaitForSeconds(1.5f);
  }

  //スキル攻撃のサイレンス
  public IEnumerator CircleSilenceAttack(float attackRatio, int attackAttribute, AttackForceTypes forceType, Vector3 hypoCenter)
  {
    Singleton<NLParticleManager>.Instance.GenerateSilenceCircleEffect();
    yield return new WaitForSeconds(0.8f);

    var targets = FindEnemySlammer();
    AllEnemyAttack(attackRatio, attackAttribute, forceType, hypoCenter, targets);
    yield return new WaitForSeconds(1.0f);
  }

  public IEnumerator CircleRangeAttack(float rangeRatio, float attackRatio)
  {
    // The piece hops with an upward impulse of 10, and the blast is measured one second later from
    // wherever it is then. The radius is width times rangeRatio, so scale 1 with rangeRatio 3
    // gives radius 3 and a marker 6 across.
    _Rigidbody.AddForce(new Vector3(0, 10.0f, 0), ForceMode.Impulse);
    yield return new WaitForSeconds(1.0f);

    float radius = transform.localScale.x * rangeRatio;
    var targets = Physics.OverlapSphere(transform.position, radius, layerMask);

    Vector3 Hypocenter = new Vector3(transform.position.x, 0.0f, transform.position.z);
    if (Parameter.IsBoss)
    {
      Singleton<NLParticleManager>.Instance.GenerateRangeAttackEffectBoss(Hypocenter);
    }
    else
    {
      Singleton<NLParticleManager>.Instance.GenerateRangeAttackEffect(Hypocenter);
    }

    Singleton<NLParticleManager>.Instance.ShowWithinRange(Hypocenter, radius * 2.0f);

    foreach (var hit in targets)
    {
      if (hit.isTrigger)
      {
        continue;
      }
      GameObject go = hit.gameObject;

      if (go)
      {
        if (go.tag == "SlammerEnemy" || go.tag == "SlammerPlayer")
        {
          if (go != gameObject)
          {
            SlammerComponent slammer = go.GetComponent<SlammerComponent>();
            if (slammer && !slammer.IsAsphyxia && slammer.IsEnemy != IsEnemy)
            {
              if (slammer.IsMoving)
              {
                Singleton<NLParticleManager>.Instance.GenerateFlyText("Dodge", new Vector3(slammer.transform.position.x, slammer.transform.position.y, slammer.transform.position.z + slammer.transform.localScale.z / 2.0f), Color.gray, 35);
                continue;
              }

              // Unlike RangeAttack, this path does not count combos or pass on enchants.
              slammer.Damage(this, attackRatio, 0.6f);
              slammer.RangeAttackForce(this, Hypocenter, radius);
            }
          }
        }
      }
    }
    yield return new WaitForSeconds(0.5f);
  }

  public IEnumerator WaveLineAttack(float attackRatio, bool forward, bool back, bool right, bool left, Vector3 rotate)
  {
    // The line targets include this piece and its allies; only the other side is hit below.
    var targets = FindLineRangeSlammer(forward, back, right, left, Quaternion.Euler(rotate));
    Singleton<NLParticleManager>.Instance.GenerateWaveLineAttackEffect(new Vector3(transform.position.x, 1.0f, transform.position.z),
      rotate, forward, back, right, left, Parameter.AttackAttribute, Parameter.IsBoss);

    Singleton<NLSoundManager>.Instance.PlayBattleSE("sfx_earthmagic_01", false);
    foreach (var target in targets)
    {
      if (target.IsEnemy != IsEnemy)
      {
        target.HitAttack(this, attackRatio, Parameter.AttackAttribute, AttackForceTypes.Damage, transform.position);
      }
    }
    yield return new WaitForSeconds(0.6f);
  }

  public void AllEnemyAttack(float attackRatio, int attackAttribute, AttackForceTypes forceType, List<SlammerComponent> targets = null)
  {
    // A null list means every opponent, with this piece's position as the blast centre.
    if (targets == null)
    {
      targets = FindEnemySlammer();
    }
    AllEnemyAttack(attackRatio, attackAttribute, forceType, transform.position, targets);
  }

  public void AllEnemyAttack(float attackRatio, int attackAttribute, AttackForceTypes forceType, Vector3 hypoCenter, List<SlammerComponent> targets)
  {
    // targets is used as given; the side filtering happens in Damage.
    if (targets == null)
    {
      return;
    }
    foreach (var target in targets)
    {
      target.HitAttack(this, attackRatio, attackAttribute, forceType, hypoCenter);
    }
  }

  public void HitAttack(SlammerComponent attacker, float attackRatio, int attackAttribute, AttackForceTypes forceType, Vector3 hypoCenter)
  {
    // Moving targets still take damage, but get no combo, shake or knockback.
    if (!IsMoving)
    {
      CheckCombo();
      //属性防御は加える
      switch (forceType)
      {
        case AttackForceTypes.Damage:
          ParalysisMove(0.5f);
          break;
        case AttackForceTypes.Up:
          if (IsParalysis)
          {
            isParalysisForce = true;
          }
          else
          {
            isUpForce = true;
          }
          break;
        case AttackForceTypes.Blow:
          if (IsParalysis)
          {
            isParalysisForce = true;
          }
          else
          {
            // A blow pushes away from hypoCenter with half the direct forces, 10 sideways and 8 up
            // with the defaults, applied as an impulse.
            blowDirection = (transform.position - hypoCenter).normalized;
            blowDirection.y = 0.0f;
            blowDirection = blowDirection * DirectForce / 2.0f;
            blowDirection.y = DirectUpForce / 2.0f;
            isBlowForce = true;
          }
          break;
      }
    }
    // Damage uses the skill's attribute, not the attacker's own, for both the elemental ratio and
    // the attribute buff.
    Damage(attacker.IsEnemy, attacker.Parameter.Attack, attackAttribute, attackRatio, attacker.GetAttackBuffValue(), attacker.GetAttackAttributeBuffValue(attackAttribute));
  }

  public void StandardRangeAttack(float attackRatio, int attackAttribute, AttackForceTypes forceType)
  {
    Singleton<NLParticleManager>.Instance.GenerateAllAttackAttrEffect(attackAttribute);
    var targetSlammers = FindEnemySlammer();
    AllEnemyAttack(attackRatio, attackAttribute, forceType, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, targetSlammers);
  }

  public IEnumerator GiantStampAttack(float scale, float attackRatio, int attackAttribute, AttackForceTypes forceType, Vector3 hypoCenter,
    List<SlammerComponent> targets)
  {
    if (targets == null)
    {
      yield break;
    }

    // The dummy is requested with this piece's texture and its scale times the first argument. If
    // it cannot be created, the hit lands immediately at the bottom position.
    DummySlammerComponent dummy = Singleton<NLParticleManager>.Instance.GenerateDummySlammer(_MeshRenderer.material.mainTexture,
      new Vector3(0, 30, 0), transform.localScale * scale);
    if (dummy == null)
    {
      AllEnemyAttack(attackRatio, attackAttribute, forceType, Singleton<NLParticleManager>.Instance.BottomPosition.transform.position, targets);
      yield break;
    }

    // Waits for the stamp to finish, so the hit is centred where the dummy ended.
    yield return StartCoroutine(dummy.StampAction());
    AllEnemyAttack(attackRatio, attackAttribute, forceType, dummy.transform.position, targets);
  }

  public IEnumerator AttackBuffAction(float buffRatio, int turn, bool allMember)
  {
    var targets = new List<SlammerComponent>();
    if (allMember)
    {
      targets = FindFriendSlammer();
    }
    else
    {
      targets.Add(this);
    }

    foreach (var slammer in targets)
    {
      slammer.EffectBuffAttack();
      slammer.AddBuff(new SlammerStatus(SlammerStatusTypes.Attack, buffRatio, turn));
    }
    // Player-side buffs are also announced through PlayerManager.
    if (!IsEnemy)
    {
      Singleton<PlayerManager>.Instance.ShowEffectBuffAttack(targets);
    }
    yield return new WaitForSeconds(0.5f);
  }

  public IEnumerator AttributeAttackBuffAction(float buffRatio, int turn, int attr, List<SlammerComponent> targets)
  {
    if (targets == null)
    {
      yield break;
    }

    var buffTargets = new List<SlammerComponent>();
    foreach (var slammer in targets)
    {
      // Pieces whose attack attribute differs from attr (unless attr is -1) get neither the effect
      // nor the buff, and are left out of the announced list.
      if (!slammer.IsMatchAttackAttribute(attr))
      {
        continue;
      }
      slammer.EffectAttributeAttackBuff();
      slammer.AddBuffAttackAtrribute(buffRatio, turn, attr);
      buffTargets.Add(slammer);
    }
    if (!IsEnemy)
    {
      Singleton<PlayerManager>.Instance.ShowEffectBuff(buffTargets);
    }
    yield return new WaitForSeconds(0.5f);
  }

  public IEnumerator AttributeDefenceBuffAction(float buffRatio, int turn, int attr, List<SlammerComponent> targets)
  {
    if (targets == null)
    {
      yield break;
    }

    foreach (var slammer in targets)
    {
      slammer.EffectAttributeDefenceBuff();
      slammer.AddBuffDefenceAtrribute(buffRatio, turn, attr);
    }
    if (!IsEnemy)
    {
      Singleton<PlayerManager>.Instance.ShowEffectBuff(targets);
    }
    yield return new WaitForSeconds(0.5f);
  }

  public IEnumerator SkillCountBuffAction(List<SlammerComponent> targets, int count)
  {
    Singleton<NLParticleManager>.Instance.GenerateChronoCircelFastEffect(new Vector3(0, 2, 0));
    // Calls PlayerManager whichever side this piece is on.
    Singleton<PlayerManager>.Instance.SubtractSkillCount(targets, count);
    yield return new WaitForSeconds(0.5f);
  }

  public IEnumerator AttributeDefenceDeBuffAction(float debuffRatio, int turn, int attr, List<SlammerComponent> targets)
  {
    if (targets == null)
    {
      yield break;
    }

    foreach (var slammer in targets)
    {
      slammer.EffectBadStatus();
      slammer.AddDebuffDefenceAtrribute(debuffRatio, turn, attr);
    }
    yield return new WaitForSeconds(0.5f);
  }

  public IEnumerator EnchantAction(SlammerEnchantTypes enchantType, float ratio, int turn, bool allMember)
  {
    var targets = new List<SlammerComponent>();
    if (allMember)
    {
      targets = FindFriendSlammer();
    }
    else
    {
      targets.Add(this);
    }

    foreach (var slammer in targets)
    {
      slammer.EffectEnchant();
      slammer.AddEnchant(enchantType, ratio, turn);
    }
    if (!IsEnemy)
    {
      Singleton<PlayerManager>.Instance.ShowEffectEnchant(targets);
    }
    yield return new WaitForSeconds(0.5f);
  }

  /// <summary>
  /// The int overload heals a fixed amount; the float overload below heals by ratio through
  /// HealRatioValue.
  /// </summary>
  public IEnumerator RepairAction(int healValue)
  {
    var targets = FindFriendSlammer();
    foreach (var targetSlammer in targets)
    {
      if (targetSlammer.IsHide)
      {
        continue;
      }
      Singleton<NLParticleManager>.Instance.GenerateHealLv1Effect(new Vector3(targetSlammer.transform.position.x, 2, targetSlammer.transform.position.z));
    }
    // The heal lands two seconds after the effects, and a further second passes before the action
    // ends.
    yield return new WaitForSeconds(2.0f);
    HealFixedValue(healValue);
    yield return new WaitForSeconds(1.0f);
  }

  public IEnumerator RepairAction(float healRatio)
  {
    var targets = FindFriendSlammer();
    foreach (var targetSlammer in targets)
    {
      if (targetSlammer.IsHide)
      {
        continue;
      }
      Singleton<NLParticleManager>.Instance.GenerateHealLv1Effect(new Vector3(targetSlammer.transform.position.x, 2, targetSlammer.transform.position.z));
    }
    yield return new WaitForSeconds(2.0f);
    HealRatioValue(healRatio);
    yield return new WaitForSeconds(1.0f);
  }

  public IEnumerator PoisonAttack(SlammerComponent targetSlammer, float attackRatio, int attackAttribute, PoisonTypes poisonType, int turn, float poisonRatio = 1.0f)
  {
    if (targetSlammer == null)
    {
      yield break;
    }

    // Physics is off during the one-second punch animation and is restored after it.
    DisableRagdoll();
    iTween.PunchScale(gameObject, iTween.Hash(
      "z", 1.2f,
      "time", 1.0f
    ));
    yield return new WaitForSeconds(0.2f);
    // Random.value lies in 0..1, so a ratio of 1.0 always poisons and 0.5 poisons about half the
    // time. The hit lands whether or not the roll succeeds.
    if (poisonRatio >= UnityEngine.Random.value)
    {
      targetSlammer.Poison(poisonType, turn);
    }
    Singleton<NLParticleManager>.Instance.GeneratePoisonEffect(
      new Vector3(targetSlammer.transform.position.x, 2, targetSlammer.transform.position.z), poisonType);
    targetSlammer.HitAttack(this, attackRatio, attackAttribute, AttackForceTypes.Damage, transform.position);
    yield return new WaitForSeconds(1.0f);
    EnableRagdoll();
  }
    
  public IEnumerator PoisonAttack(List<SlammerComponent> targetSlammers, float attackRatio, int attackAttribute, PoisonTypes poisonType, int turn, float poisonRatio = 1.0f)
  {
    if (targetSlammers == null)
    {
      yield break;
    }

    DisableRagdoll();
    iTween.PunchScale(gameObject, iTween.Hash(
      "z", 1.2f,
      "time", 1.0f
    ));
    yield return new WaitForSeconds(0.2f);

    foreach (var targetSlammer in targetSlammers)
    {
      if (poisonRatio >= UnityEngine.Random.value)
      {
        targetSlammer.Poison(poisonType, turn);
      }
      Singleton<NLParticleManager>.Instance.GeneratePoisonEffect(
        new Vector3(targetSlammer.transform.position.x, 2, targetSlammer.transform.position.z), poisonType);
      targetSlammer.HitAttack(this, attackRatio, attackAttribute, AttackForceTypes.Damage, transform.position);
    }
    yield return new WaitForSeconds(1.0f);
    EnableRagdoll();
  }

  public IEnumerator PoisonAttackRange(List<SlammerComponent> targetSlammers, float attackRatio, int attackAttribute, PoisonTypes poisonType, int turn, float poisonRatio = 1.0f)
  {
    if (targetSlammers == null)
    {
      yield break;
    }

    Singleton<NLParticleManager>.Instance.GeneratePoisonRangeEffect(transform.position, poisonType, Parameter.IsBoss);
    yield return new WaitForSeconds(0.5f);

    foreach (var targetSlammer in targetSlammers)
    {
      // Range lists hold both sides and this piece, so same-side entries are skipped.
      if (targetSlammer.IsEnemy == IsEnemy)
      {
        continue;
      }

      if (poisonRatio >= UnityEngine.Random.value)
      {
        targetSlammer.Poison(poisonType, turn);
      }
      Singleton<NLParticleManager>.Instance.GeneratePoisonEffect(
        new Vector3(targetSlammer.transform.position.x, 2, targetSlammer.transform.position.z), poisonType);
      targetSlammer.HitAttack(this, attackRatio, attackAttribute, AttackForceTypes.Damage, transform.position);
    }
    yield return new WaitForSeconds(1.0f);
  }

  public IEnumerator ParalysisAttack(SlammerComponent targetSlammer, float attackRatio, int attackAttribute, int turn, float paralysisRatio = 1.0f)
  {
    if (targetSlammer == null)
    {
      yield break;
    }

    DisableRagdoll();
    iTween.PunchScale(gameObject, iTween.Hash(
      "z", 1.2f,
      "time", 1.0f
    ));
    yield return new WaitForSeconds(0.2f);
    if (paralysisRatio >= UnityEngine.Random.value)
    {
      targetSlammer.Paralysis(turn);
    }
    Singleton<NLParticleManager>.Instance.GenerateParalysisEffect(
      new Vector3(targetSlammer.transform.position.x, 2, targetSlammer.transform.position.z));
    targetSlammer.HitAttack(this, attackRatio, attackAttribute, AttackForceTypes.Damage, transform.position);
    yield return new WaitForSeconds(1.0f);
    EnableRagdoll();
  }

  public IEnumerator ParalysisAttack(List<SlammerComponent> targetSlammers, float attackRatio, int attackAttribute, int turn, float paralysisRatio = 1.0f)
  {
    if (targetSlammers == null)
    {
      yield break;
    }

    DisableRagdoll();
    iTween.PunchScale(gameObject, iTween.Hash(
      "z", 1.2f,
      "time", 1.0f
    ));
    yield return new WaitForSeconds(0.2f);
    foreach (var targetSlammer in targetSlammers)
    {
      if (paralysisRatio >= UnityEngine.Random.value)
      {
        targetSlammer.Paralysis(turn);
      }
      Singleton<NLParticleManager>.Instance.GenerateParalysisEffect(
        new Vector3(targetSlammer.transform.position.x, 2, targetSlammer.transform.position.z));
      targetSlammer.HitAttack(this, attackRatio, attackAttribute, AttackForceTypes.Damage, transform.position);
    }
    yield return new WaitForSeconds(1.0f);
    EnableRagdoll();
  }

  public IEnumerator ParalysisAttackRange(List<SlammerComponent> targetSlammers, float attackRatio, int attackAttribute, int turn, float paralysisRatio = 1.0f)
  {
    if (targetSlammers == null)
    {
      yield break;
    }

    Singleton<NLParticleManager>.Instance.GenerateParalysisRangeEffect(transform.position, Parameter.IsBoss);
    yield return new WaitForSeconds(0.5f);

    foreach (var targetSlammer in targetSlammers)
    {
      if (targetSlammer.IsEnemy == IsEnemy)
      {
        continue;
      }

      if (paralysisRatio >= UnityEngine.Random.value)
      {
        targetSlammer.Paralysis(turn);
      }
      Singleton<NLParticleManager>.Instance.GenerateParalysisEffect(
        new Vector3(targetSlammer.transform.position.x, 2, targetSlammer.transform.position.z));
      targetSlammer.HitAttack(this, attackRatio, attackAttribute, AttackForceTypes.Damage, transform.position);
    }
    yield return new WaitForSeconds(1.0f);
  }

  public IEnumerator StunAttack(SlammerComponent targetSlammer, float attackRatio, int attackAttribute, int turn, float stunRatio = 1.0f)
  {
    if (targetSlammer == null)
    {
      yield break;
    }

    DisableRagdoll();
    iTween.PunchScale(gameObject, iTween.Hash(
      "z", 1.2f,
      "time", 1.0f
    ));
    yield return new WaitForSeconds(0.2f);

    if (stunRatio >= UnityEngine.Random.value)
    {
      targetSlammer.Stun(turn);
    }
    Singleton<NLParticleManager>.Instance.GenerateStunEffect(
      new Vector3(targetSlammer.transform.position.x, 2, targetSlammer.transform.position.z));
    targetSlammer.HitAttack(this, attackRatio, attackAttribute, AttackForceTypes.Damage, transform.position);
    yield return new WaitForSeconds(1.0f);
    EnableRagdoll();
  }

  public IEnumerator StunAttack(List<SlammerComponent> targetSlammers, float attackRatio, int attackAttribute, int turn, float stunRatio = 1.0f)
  {
    if (targetSlammers == null)
    {
      yield break;
    }

    DisableRagdoll();
    iTween.PunchScale(gameObject, iTween.Hash(
      "z", 1.2f,
      "time", 1.0f
    ));
    yield return new WaitForSeconds(0.2f);

    foreach (var targetSlammer in targetSlammers)
    {
      if (stunRatio >= UnityEngine.Random.value)
      {
        targetSlammer.Stun(turn);
      }
      Singleton<NLParticleManager>.Instance.GenerateStunEffect(
        new Vector3(targetSlammer.transform.position.x, 2, targetSlammer.transform.position.z));
      targetSlammer.HitAttack(this, attackRatio, attackAttribute, AttackForceTypes.Damage, transform.position);
    }
    yield return new WaitForSeconds(1.0f);
    EnableRagdoll();
  }

  public IEnumerator StunAttackRange(List<SlammerComponent> targetSlammers, float attackRatio, int attackAttribute, int turn, float stunRatio = 1.0f)
  {
    if (targetSlammers == null)
    {
      yield break;
    }

    Singleton<NLParticleManager>.Instance.GenerateStunRangeEffect(transform.position, Parameter.IsBoss);
    // The stun range version waits one frame, where the poison and paralysis range versions wait
    // half a second.
    yield return new WaitForEndOfFrame();

    foreach (var targetSlammer in targetSlammers)
    {
      if (targetSlammer.IsEnemy == IsEnemy)
      {
        continue;
      }

      if (stunRatio >= UnityEngine.Random.value)
      {
        targetSlammer.Stun(turn);
      }
      Singleton<NLParticleManager>.Instance.GenerateStunEffect(
        new Vector3(targetSlammer.transform.position.x, 2, targetSlammer.transform.position.z));
      targetSlammer.HitAttack(this, attackRatio, attackAttribute, AttackForceTypes.Damage, transform.position);
    }
    yield return new WaitForSeconds(1.0f);
  }

  public IEnumerator Revive()
  {
    // Only enemy pieces can revive; a refused revive plays a shake instead.
    if (!IsEnemy)
    {
      yield break;
    }
    if (!Singleton<EnemyManager>.Instance.IsRevive())
    {
      ParalysisMove(0.9f);
      yield break;
    }
    yield return StartCoroutine(Singleton<EnemyManager>.Instance.Revive(new Vector3(transform.position.x, 2, transform.position.z)));
  }

  private SlammerComponent FindLowerHpSlammer()
  {
    // Player pieces ask EnemyManager. Enemy pieces scan the players themselves for the lowest
    // Parameter.HP, keeping the first on ties and skipping entries with no Parameter. Returns null
    // when there is no candidate.
    if (!IsEnemy)
    {
      return Singleton<EnemyManager>.Instance.GetLowerHPSlammer();
    }

    var targets = FindEnemySlammer();

    SlammerComponent target = null;
    int minHP = int.MaxValue;

    foreach (var slammer in targets)
    {
      if (slammer.Parameter != null)
      {
        if (minHP > slammer.Parameter.HP)
        {
          minHP = slammer.Parameter.HP;
          target = slammer;
        }
      }
    }
    return target;
  }

  private SlammerComponent FindHigherHpSlammer()
  {
    // Mirror of FindLowerHpSlammer that keeps the highest HP, starting from int.MinValue.
    if (!IsEnemy)
    {
      return Singleton<EnemyManager>.Instance.GetHigherHPSlammer();
    }

    var targets = FindEnemySlammer();

    SlammerComponent target = null;
    int maxHP = int.MinValue;

    foreach (var slammer in targets)
    {
      if (slammer.Parameter != null)
      {
        if (maxHP < slammer.Parameter.HP)
        {
          maxHP = slammer.Parameter.HP;
          target = slammer;
        }
      }
    }
    return target;
  }

  private SlammerComponent FindNearestSlammer()
  {
    var targets = FindEnemySlammer();
    // Squared distances are enough for comparison. Out-of-play and destroyed entries are skipped,
    // and nearDis 0 marks that no candidate has been taken yet.
    float dis = 0.0f;
    float nearDis = 0.0f;
    SlammerComponent slammer = null;
    foreach (var tar in targets)
    {
      if (tar)
      {
        if (tar.IsAsphyxia)
        {
          continue;
        }

        dis = (tar.transform.position - transform.position).sqrMagnitude;
        if (nearDis == 0.0f || nearDis > dis)
        {
          nearDis = dis;
          slammer = tar;
        }
      }
    }

    return slammer;
  }

  private SlammerComponent FindFurthestSlammer()
  {
    var targets = FindEnemySlammer();
    float dis = 0.0f;
    float farDis = 0.0f;
    SlammerComponent slammer = null;
    foreach (var tar in targets)
    {
      if (tar)
      {
        if (tar.IsAsphyxia)
        {
          continue;
        }

        dis = (tar.transform.position - transform.position).sqrMagnitude;
        if (farDis == 0.0f || farDis < dis)
        {
          farDis = dis;
          slammer = tar;
        }
      }
    }
    return slammer;
  }

  private List<SlammerComponent> FindCircleRangeSlammer(Vector3 hypocenter, float radius, float distance)
  {
    var slammers = new List<SlammerComponent>();

    // Returns the pieces of both sides under the sweep, this one included; callers filter by side.
    var targets = Physics.SphereCastAll(hypocenter, radius, Vector3.down, distance, layerMask);

    foreach (var hit in targets)
    {
      if (hit.collider.isTrigger)
      {
        continue;
      }
      GameObject go = hit.transform.gameObject;
      if (go)
      {
        if (go.tag == "SlammerEnemy" || go.tag == "SlammerPlayer")
        {
          SlammerComponent slammer = go.GetComponent<SlammerComponent>();
          if (slammer)
          {
            slammers.Add(slammer);
          }
        }
      }
    }
    return slammers;
  }

  private List<SlammerComponent> FindLineRangeSlammer(bool isForward, bool isBack, bool isRight, bool isLeft, Quaternion rotate)
  {
    var slammers = new List<SlammerComponent>();

    // Half the piece's world width is the box half-extent for every probe.
    float limit_distance = transform.lossyScale.x / 2.0f;

    if (isForward || isBack || isRight || isLeft)
    {
      // The overlap box at the piece's own position collects the pieces touching it before the
      // directional casts run.
      var hits = Physics.OverlapBox(transform.position, Vector3.one * limit_distance, transform.rotation, layerMask);
      foreach (var hit in hits)
      {
        if (hit.isTrigger)
        {
          continue;
        }
        GameObject go = hit.transform.gameObject;
        if (go)
        {
          if (go.tag == "SlammerEnemy" || go.tag == "SlammerPlayer")
          {
            SlammerComponent slammer = go.GetComponent<SlammerComponent>();
            if (slammer && !slammers.Contains(slammer))
            {
              slammers.Add(slammer);
            }
          }
        }
      }
    }
    if (isForward)
    {
      // Each enabled direction casts the same box 20 units along the rotated axis. The Contains
      // check keeps a piece from being listed twice.
      var hits = Physics.BoxCastAll(transform.position, Vector3.one * limit_distance, rotate * Vector3.forward, Quaternion.identity, 20.0f, layerMask);
      foreach (var hit in hits)
      {
        if (hit.collider.isTrigger)
        {
          continue;
        }
        GameObject go = hit.transform.gameObject;
        if (go)
        {
          if (go.tag == "SlammerEnemy" || go.tag == "SlammerPlayer")
          {
            SlammerComponent slammer = go.GetComponent<SlammerComponent>();
            if (slammer && !slammers.Contains(slammer))
            {
              slammers.Add(slammer);
            }
          }
        }
      }
    }
    if (isBack)
    {
      var hits = Physics.BoxCastAll(transform.position, Vector3.one * limit_distance, rotate * Vector3.back, Quaternion.identity, 20.0f, layerMask);
      foreach (var hit in hits)
      {
        if (hit.collider.isTrigger)
        {
          continue;
        }
        GameObject go = hit.transform.gameObject;
        if (go)
        {
          if (go.tag == "SlammerEnemy" || go.tag == "SlammerPlayer")
          {
            SlammerComponent slammer = go.GetComponent<SlammerComponent>();
            if (slammer && !slammers.Contains(slammer))
            {
              slammers.Add(slammer);
            }
          }
        }
      }
    }
    if (isRight)
    {
      var hits = Physics.BoxCastAll(transform.position, Vector3.one * limit_distance, rotate * Vector3.right, Quaternion.identity, 20.0f, layerMask);
      foreach (var hit in hits)
      {
        if (hit.collider.isTrigger)
        {
          continue;
        }
        GameObject go = hit.transform.gameObject;
        if (go)
        {
          if (go.tag == "SlammerEnemy" || go.tag == "SlammerPlayer")
          {
            SlammerComponent slammer = go.GetComponent<SlammerComponent>();
            if (slammer && !slammers.Contains(slammer))
            {
              slammers.Add(slammer);
            }
          }
        }
      }
    }
    if (isLeft)
    {
      var hits = Physics.BoxCastAll(transform.position, Vector3.one * limit_distance, rotate * Vector3.left, Quaternion.identity, 20.0f, layerMask);
      foreach (var hit in hits)
      {
        if (hit.collider.isTrigger)
        {
          continue;
        }
        GameObject go = hit.transform.gameObject;
        if (go)
        {
          if (go.tag == "SlammerEnemy" || go.tag == "SlammerPlayer")
          {
            SlammerComponent slammer = go.GetComponent<SlammerComponent>();
            if (slammer && !slammers.Contains(slammer))
            {
              slammers.Add(slammer);
            }
          }
        }
      }
    }
    return slammers;
  }

  private List<SlammerComponent> FindEnemySlammer()
  {
    var slammers = new List<SlammerComponent>();
    // Opponents come from the other side's manager: enemies target players, and players target
    // enemies.
    if (IsEnemy)
    {
      slammers = Singleton<PlayerManager>.Instance.GetAllPlayerSlammer();
    }
    else
    {
      slammers = Singleton<EnemyManager>.Instance.GetAllEnemySlammer();
    }
    return slammers;
  }

  private List<SlammerComponent> FindFriendSlammer()
  {
    // Allies come from this piece's own side's manager, and the list includes this piece's side as
    // a whole.
    var slammers = new List<SlammerComponent>();
    if (IsEnemy)
    {
      slammers = Singleton<EnemyManager>.Instance.GetAllEnemySlammer();
    }
    else
    {
      slammers = Singleton<PlayerManager>.Instance.GetAllPlayerSlammer();
    }
    return slammers;
  }
}
