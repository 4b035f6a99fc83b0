/*
 * Holds the parent transforms, canvases and camera that battle objects share. It builds player and
 * enemy slammers from prefabs and data, shakes the camera, toggles the logo and loading objects,
 * and forwards battle events to an IBattleManager. In Awake, any instance other than
 * Singleton<BattleBridgeManager>.Instance destroys its own game object. The battle manager and the
 * camera are resolved lazily on first use: an unset manager is searched for in the scene, and an
 * unset camera falls back to Camera.main. A camera shake remembers the camera's position before
 * moving it, so an overlapping shake restarts from that position rather than from a shaken one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// バトルの橋渡し役。
/// 戦闘中のオブジェクトが共有する親Transform・キャンバス・カメラを持ち、
/// スラマーの生成、ロゴの表示、敵やプレイヤーからの通知を有効なIBattleManagerへ伝える。
/// </summary>
public class BattleBridgeManager : Singleton<BattleBridgeManager>
{
    #region 親オブジェクト・キャンバス

    // エフェクトの親
    public Transform Parent_Effect;

    // アイテム（回復アイテム等）の親
    public Transform Parent_Item;

    // 最前面のUIパーティクル用キャンバス
    public Transform Canvas_FrontParticle;

    // 文字エフェクト用キャンバス
    public Transform Canvas_WordEffect;

    // ダメージ・飛び文字等のスラマーエフェクト用キャンバス
    public Transform Canvas_SlammerEffect;

    // スラマー情報（HP・状態）用キャンバス
    public Transform Canvas_SlammerInfo;

    // 宝箱の移動先
    public Transform TreasureTarget;

    #endregion

    #region カメラ

    // バトル用カメラ ※ 未設定時はメインカメラ
    public Camera BattleCamera;

    // カメラを揺らす幅
    [SerializeField] protected float shakeRange = 0.3f;

    #endregion

    #region スラマー生成

    // プレイヤースラマーのプレハブ
    public GameObject Prefab_PlayerSlammer;

    // 敵スラマーのプレハブ
    public GameObject Prefab_EnemySlammer;

    // プレイヤースラマーの大きさ
    [SerializeField] protected float playerSlammerScale = 1.2f;

    // 敵スラマーの大きさ（サイズ補正前）
    [SerializeField] protected float enemySlammerScale = 1.2f;

    // フィールドの中心（敵の配置位置の基準）
    [SerializeField] protected Vector3 fieldCenter = new Vector3(20.0f, 0.0f, 20.0f);

    // プレイヤースラマーの初期位置（プレイヤー番号1～4）
    [SerializeField] protected Vector3[] playerInitPositions = new Vector3[]
    {
        new Vector3(15.5f, 0.6f, 14.0f),
        new Vector3(18.5f, 0.6f, 14.0f),
        new Vector3(21.5f, 0.6f, 14.0f),
        new Vector3(24.5f, 0.6f, 14.0f),
    };

    // 停止とみなす速度（2乗値）
    [SerializeField] protected float sleepMagnitude = 0.05f;

    #endregion

    #region ロゴ

    // 初期化中のローディング表示
    [SerializeField] protected GameObject initializeLoading;
    /// <summary>
    /// ShowInitializeLoading writes the stage name and quest name into these texts. Either may be
    /// left unassigned, which only skips that text.
    /// </summary>
    [SerializeField] protected Text loadingStageNameText;
    [SerializeField] protected Text loadingQuestNameText;

    /// <summary>
    /// Each logo is shown by its Show method, and HideAllLogo hides all of them together. Any logo
    /// may be left unassigned because SetActive ignores missing objects.
    /// </summary>
    [SerializeField] protected GameObject startLogo;
    [SerializeField] protected GameObject turnLogo;
    [SerializeField] protected GameObject enemyAttackLogo;
    [SerializeField] protected GameObject playerAttackLogo;
    [SerializeField] protected GameObject nextStageLogo;
    [SerializeField] protected GameObject bossAlertLogo;
    [SerializeField] protected GameObject gameOverLogo;
    [SerializeField] protected GameObject winLogo;

    #endregion

    /// <summary>
    /// 戦闘を進めているマネージャー（BattleManager / TutorialManager）
    /// </summary>
    [SerializeField] protected IBattleManager battleManager;

    /// <summary>
    /// The running shake coroutine (null when idle) and the camera position captured when the
    /// latest shake began. ShakeCamera uses both to put the camera back before restarting a shake.
    /// </summary>
    private Coroutine shakeCoroutine;
    private Vector3 shakeBasePosition;

    /// <summary>
    /// 有効な戦闘マネージャー
    /// </summary>
    protected IBattleManager BattleManager
    {
        get
        {
            // FindObjectOfType runs only while nothing is cached. If no manager exists, the
            // property returns null and every notification below does nothing.
            if (battleManager == null)
            {
                battleManager = FindObjectOfType<IBattleManager>();
            }
            return battleManager;
        }
    }

    /// <summary>
    /// 変換に使うカメラ
    /// </summary>
    protected Camera ViewCamera
    {
        get
        {
            // Camera.main is stored into BattleCamera, so later calls reuse it instead of looking
            // it up again.
            if (BattleCamera == null)
            {
                BattleCamera = Camera.main;
            }
            return BattleCamera;
        }
    }

    void Awake()
    {
        // Only the registered singleton survives. A second bridge placed in a scene destroys its
        // whole game object before touching any logo.
        if (this != Singleton<BattleBridgeManager>.Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        // ロゴは全て非表示から
        HideAllLogo();
        // The loading display starts hidden along with the logos. ShowInitializeLoading turns it
        // on later.
        if (initializeLoading)
        {
            initializeLoading.SetActive(false);
        }
    }

    #region スラマー生成

    /// <summary>
    /// 敵スラマーの生成
    /// </summary>
    /// <param name="parent">親（SlammerEnemy）</param>
    /// <param name="enemyData">敵データ</param>
    /// <param name="unit">敵のユニットマスタ</param>
    public SlammerComponent GenerateSlammer(Transform parent, EnemyData enemyData, UnitCharacterData unit)
    {
        // The new slammer is parented under the given transform and tagged SlammerEnemy, and its
        // SlammerComponent is returned.
        var slammer = InstantiateSlammer(Prefab_EnemySlammer, parent, "SlammerEnemy");

        // サイズ補正（敵情報表示と同じ倍率）
        float sizeRatio = 1.0f;
        // SlammerSize 1 scales by 1.5 and SlammerSize 2 by 2.0. Any other value, including 0,
        // keeps 1.0. With the default enemySlammerScale of 1.2 and size 2, the final scale is 2.4.
        if (enemyData.SlammerSize == 1)
        {
            sizeRatio = 1.5f;
        }
        else if (enemyData.SlammerSize == 2)
        {
            sizeRatio = 2.0f;
        }
        float scale = enemySlammerScale * sizeRatio;
        slammer.transform.localScale = new Vector3(scale, scale, scale);
        slammer.transform.rotation = Quaternion.identity;
        // PositionX and PositionY offset the enemy from fieldCenter on x and z, and the height is
        // half the scale above fieldCenter.y. For example, with scale 2.4, PositionX 3 and
        // PositionY -2, the default center (20, 0, 20) gives (23, 1.2, 18).
        slammer.transform.position = new Vector3(fieldCenter.x + enemyData.PositionX, fieldCenter.y + scale * 0.5f, fieldCenter.z + enemyData.PositionY);

        // Missing master parameters fall back to fixed values: heal_min to 1, and attribute and
        // type_id to 0. An AngularDrag of 0 or less becomes 1.0.
        var param = new SlammerParameter(
            enemyData.SlammerSize,
            enemyData.AngularDrag > 0 ? enemyData.AngularDrag : 1.0f,
            enemyData.Hp,
            enemyData.Attack,
            unit.UnitParam != null ? unit.UnitParam.heal_min : 1,
            unit.CharacterParam != null ? unit.CharacterParam.attribute : 0,
            unit.UnitParam != null ? unit.UnitParam.type_id : 0,
            enemyData.HealCount,
            enemyData.IsBoss);

        slammer.IsEnemy = true;
        // Enemies all use player number 0, while players get the number passed by the caller.
        slammer.PlayerNo = 0;

        GameObject comboEffect = null;
        // The combo effect is optional, and without a particle manager null goes to InitSlammer.
        // The flag passed is true only when the size ratio is above 1, that is, for SlammerSize 1
        // or 2.
        if (Singleton<NLParticleManager>.Instance != null)
        {
            comboEffect = Singleton<NLParticleManager>.Instance.GenerateComboEffect(slammer.transform, sizeRatio > 1.0f);
        }
        slammer.InitSlammer(param, comboEffect, LayerMask.NameToLayer("EnemySlammer"));

        // Enemy bodies are non-kinematic with gravity from the moment they are created, so Unity
        // physics moves them right away.
        var body = slammer._Rigidbody;
        body.angularDrag = param.Angular_Drag;
        body.isKinematic = false;
        body.useGravity = true;

        return slammer;
    }

    /// <summary>
    /// プレイヤースラマーの生成
    /// </summary>
    /// <param name="playerData">ユニットデータ</param>
    /// <param name="parent">親（SlammerPlayer）</param>
    /// <param name="pos">初期位置</param>
    /// <param name="playerNo">プレイヤー番号</param>
    public SlammerComponent GenerateSlammer(UnitCoreData playerData, Transform parent, Vector3 pos, int playerNo)
    {
        var slammer = InstantiateSlammer(Prefab_PlayerSlammer, parent, "SlammerPlayer");

        // Player slammers use one fixed scale, unlike enemies, which are scaled by their size.
        slammer.transform.localScale = new Vector3(playerSlammerScale, playerSlammerScale, playerSlammerScale);
        slammer.transform.rotation = Quaternion.identity;
        slammer.transform.position = pos;

        var character = playerData.UnitCharacter;
        // Players use size 1 and angular drag 1.0, with HP, attack and heal taken from the unit
        // totals. The 0 and false sit where the enemy call passes HealCount and IsBoss.
        var param = new SlammerParameter(
            1,
            1.0f,
            playerData.TotalHp,
            playerData.TotalAttack,
            playerData.TotalHeal,
            character != null && character.CharacterParam != null ? character.CharacterParam.attribute : 0,
            playerData.UnitType,
            0,
            false);

        slammer.IsEnemy = false;
        slammer.PlayerNo = playerNo;
        slammer.InitSlammer(param, null, LayerMask.NameToLayer("PlayerSlammer"));

        // 攻撃するまではフィールドに干渉しない
        var body = slammer._Rigidbody;
        body.angularDrag = param.Angular_Drag;
        body.useGravity = true;
        // While the body is kinematic, forces and gravity do not move it. useGravity only takes
        // effect once isKinematic is switched off.
        body.isKinematic = true;

        return slammer;
    }

    /// <summary>
    /// プレハブからスラマーを生成
    /// </summary>
    private SlammerComponent InstantiateSlammer(GameObject prefab, Transform parent, string slammerTag)
    {
        // Instantiate without a parent, then SetParent, which keeps the world transform; callers
        // set position, rotation and scale afterwards. GetComponent returns null when the prefab
        // has no SlammerComponent.
        GameObject go = Instantiate(prefab);
        go.transform.SetParent(parent);
        go.tag = slammerTag;
        return go.GetComponent<SlammerComponent>();
    }

    /// <summary>
    /// プレイヤースラマーの初期位置
    /// </summary>
    /// <param name="playerNo">プレイヤー番号（1～4）</param>
    public Vector3 GetPlayerInitPosition(int playerNo)
    {
        // A missing or empty table returns fieldCenter. Otherwise the number is clamped into
        // range: playerNo 1 gives index 0, 0 or below gives the first entry, and 7 gives the last
        // entry (index 3 with the default four).
        if (playerInitPositions == null || playerInitPositions.Length == 0)
        {
            return fieldCenter;
        }
        int index = Mathf.Clamp(playerNo - 1, 0, playerInitPositions.Length - 1);
        return playerInitPositions[index];
    }

    #endregion

    #region カメラ・物理

    /// <summary>
    /// ワールド座標をスクリーン座標に変換
    /// </summary>
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        var cam = ViewCamera;
        // Without any camera the input comes back unchanged, so the caller receives world
        // coordinates instead of screen coordinates.
        if (cam == null)
        {
            return position;
        }
        return cam.WorldToScreenPoint(position);
    }

    /// <summary>
    /// 停止とみなせる速度か
    /// </summary>
    /// <param name="sqrMagnitude">速度の2乗</param>
    public bool IsSleepMagnitude(float sqrMagnitude)
    {
        // The threshold applies to a squared speed, so the default 0.05 matches a speed of about
        // 0.22.
        return sqrMagnitude <= sleepMagnitude;
    }

    /// <summary>
    /// カメラを揺らす
    /// </summary>
    /// <param name="time">揺らす時間（秒）</param>
    public void ShakeCamera(float time)
    {
        var cam = ViewCamera;
        // Durations of zero or less are ignored, which also keeps Shake from dividing by a zero
        // time.
        if (cam == null || time <= 0)
        {
            return;
        }

        if (shakeCoroutine != null)
        {
            // 揺れ中なら元の位置から揺らし直す
            StopCoroutine(shakeCoroutine);
            cam.transform.position = shakeBasePosition;
        }
        // The base position is captured after any restore above, so repeated calls never pile
        // offsets onto the camera's rest position.
        shakeBasePosition = cam.transform.position;
        shakeCoroutine = StartCoroutine(Shake(cam.transform, time));
    }

    private IEnumerator Shake(Transform target, float time)
    {
        float endTime = Time.time + time;
        while (Time.time < endTime && target != null)
        {
            // Strength falls linearly from shakeRange to 0 over the duration. With range 0.3 and
            // time 1, the offset 0.25 s in is at most ±0.225 on x and z, and y never moves.
            float power = shakeRange * ((endTime - Time.time) / time);
            target.position = shakeBasePosition + new Vector3(Random.Range(-power, power), 0.0f, Random.Range(-power, power));
            yield return null;
        }
        // The camera returns to its base position unless it was destroyed meanwhile. Clearing the
        // handle marks the shake as idle for the next ShakeCamera call.
        if (target != null)
        {
            target.position = shakeBasePosition;
        }
        shakeCoroutine = null;
    }

    #endregion

    #region アイテム

    /// <summary>
    /// フィールドに残っているアイテムを全て破棄
    /// </summary>
    public void ItemAllDestroy()
    {
        if (Parent_Item == null)
        {
            return;
        }
        // Unity's Destroy is deferred to the end of the frame, so the children are still attached
        // while this loop walks over them.
        foreach (Transform item in Parent_Item)
        {
            Destroy(item.gameObject);
        }
    }

    #endregion

    #region 戦闘マネージャーへの通知

    /// <summary>
    /// ユニットドロップ
    /// </summary>
    public void DropUnit(int dropUnitId, Vector3 dropPosition)
    {
        // Each notification is dropped without error when no battle manager can be found, here and
        // in the three methods below.
        if (BattleManager)
        {
            BattleManager.DropUnit(dropUnitId, dropPosition);
        }
    }

    /// <summary>
    /// 敵が全て窒息状態になった
    /// </summary>
    public void EnemyAsphyxia()
    {
        if (BattleManager)
        {
            BattleManager.EnemyAsphyxia();
        }
    }

    /// <summary>
    /// 敵が全滅した
    /// </summary>
    public void EnemyDead()
    {
        if (BattleManager)
        {
            BattleManager.EnemyDead();
        }
    }

    /// <summary>
    /// プレイヤーが全滅した
    /// </summary>
    public void PlayerDead()
    {
        if (BattleManager)
        {
            BattleManager.PlayerDead();
        }
    }

    #endregion

    #region ローディング・ロゴ

    /// <summary>
    /// 初期化中のローディング表示
    /// </summary>
    public void ShowInitializeLoading(string stageName, string questName)
    {
        // シーン切り替えのローディングから、バトルのローディングへ
        if (UIModalManager.Instance)
        {
            UIModalManager.Instance.StopLoading();
        }
        if (loadingStageNameText)
        {
            loadingStageNameText.text = stageName;
        }
        if (loadingQuestNameText)
        {
            loadingQuestNameText.text = questName;
        }
        // The names are written before the loading object is activated, so it shows them as soon
        // as it appears.
        SetActive(initializeLoading, true);
    }

    public void HideInitializeLoading()
    {
        SetActive(initializeLoading, false);
    }

    public void ShowStartLogo()
    {
        SetActive(startLogo, true);
    }

    public void HideStartLogo()
    {
        SetActive(startLogo, false);
    }

    public void ShowTurnLogo()
    {
        SetActive(turnLogo, true);
    }

    public void HideTurnLogo()
    {
        SetActive(turnLogo, false);
    }

    public void ShowEnemyAttackLogo()
    {
        SetActive(enemyAttackLogo, true);
    }

    public void HideEnemyAttackLogo()
    {
        SetActive(enemyAttackLogo, false);
    }

    public void ShowPlayerAttackLogo()
    {
        SetActive(playerAttackLogo, true);
    }

    public void HidePlayerAttackLogo()
    {
        SetActive(playerAttackLogo, false);
    }

    public void ShowNextStageLogo()
    {
        SetActive(nextStageLogo, true);
    }

    public void HideNextStageLogo()
    {
        SetActive(nextStageLogo, false);
    }

    public void ShowBossAlertLogo()
    {
        SetActive(bossAlertLogo, true);
    }

    public void HideBossAlertLogo()
    {
        SetActive(bossAlertLogo, false);
    }

    public void ShowGameOverLogo()
    {
        SetActive(gameOverLogo, true);
    }

    public void HideGameOverLogo()
    {
        SetActive(gameOverLogo, false);
    }

    public void ShowWinLogo()
    {
        SetActive(winLogo, true);
    }

    /// <summary>
    /// 全てのロゴを隠す
    /// </summary>
    public void HideAllLogo()
    {
        // This covers all eight logos, including winLogo, which is only ever hidden here.
        SetActive(startLogo, false);
        SetActive(turnLogo, false);
        SetActive(enemyAttackLogo, false);
        SetActive(playerAttackLogo, false);
        SetActive(nextStageLogo, false);
        SetActive(bossAlertLogo, false);
        SetActive(gameOverLogo, false);
        SetActive(winLogo, false);
    }

    /// <summary>
    /// A null-checked toggle shared by every logo and loading method. Unity's implicit bool also
    /// treats a destroyed object as missing.
    /// </summary>
    private static void SetActive(GameObject target, bool active)
    {
        if (target)
        {
            target.SetActive(active);
        }
    }

    #endregion
}
