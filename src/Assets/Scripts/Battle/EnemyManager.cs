/*
 * Spawns, tracks and drives the battle's enemies as a group, one SlammerEnemy per EnemyData row.
 * SetupEnemies rebuilds the list from a BattleData plan and subscribes to each enemy's dead,
 * asphyxia and damage events; those handlers record asphyxiated enemies for Revive, raise the
 * damage flag and tell BattleBridgeManager when every enemy is down. Most turn, heal and query
 * methods do nothing, or return empty or null, while isActive is false. isActive is false during
 * setup and after a wipe-out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class EnemyManager : Singleton<EnemyManager>
{
    /// <summary>
    /// Template cloned once per enemy by GenerateEnemy; Parent_SlammerEnemy becomes each clone's
    /// transform parent.
    /// </summary>
    public GameObject Prefab_SlammerEnemy;

    public Transform Parent_SlammerEnemy;

    public Color HealTextColor = new Color(1f, 0.7529412f, 0.79607844f, 1f);

    protected bool isActive = false;
    /// <summary>
    /// Set by any enemy's damage event and cleared only by ResetDamageAttacked, so callers must
    /// reset it themselves between checks.
    /// </summary>
    protected bool isDamageAttacked = false; // ダメージを喰らったフラグ
    
    private List<SlammerEnemy> enemies = new List<SlammerEnemy>();
    /// <summary>
    /// Data of enemies that asphyxiated, filled only by EnemyAsphyxia; Revive respawns these and
    /// then clears the list.
    /// </summary>
    private List<EnemyData> deadEnemies = new List<EnemyData>();

    public bool IsActive
    {
        get { return this.isActive; }
    }

    public bool IsAsphyxia
    {
        get
        {
            // True when no enemy is still breathing, so an empty list also counts as all
            // asphyxiated.
            return !enemies.Exists(x => x.IsAsphyxia == false);
        }
    }

    public bool IsDead
    {
        get
        {
            // True when no enemy is still alive; like IsAsphyxia, an empty list gives true.
            return !enemies.Exists(x => x.IsDead == false);
        }
    }

    public bool ExistsAsphyxiaEnemy
    {
        get
        {
            return enemies.Exists(x => x.IsAsphyxia == true && x.IsDead == false);
        }
    }

    public bool IsDamageAttacked
    {
        get { return this.isDamageAttacked; }
    }

    public List<SlammerComponent> GetAllEnemySlammer()
    {
        List<SlammerComponent> slammers = new List<SlammerComponent>();

        if (IsActive == false)
        {
            return slammers;
        }

        foreach (SlammerEnemy enemy in enemies)
        {
            if (enemy.IsAsphyxia == true || enemy.IsDead == true)
            {
                // 窒息・死亡している場合はNG
                continue;
            }

            if (enemy.Slammer != null)
            {
                slammers.Add(enemy.Slammer);
            }
        }

        return slammers;
    }

    /// <summary>
    /// Picks the living, breathing enemy with the lowest Hp; the strict comparison keeps the first
    /// in list order on ties, e.g. Hp 30, 20, 20 returns the first 20. Returns null if none qualify
    /// or the manager is inactive.
    /// </summary>
    public SlammerComponent GetLowerHPSlammer()
    {
        SlammerComponent targetSlammer = null;

        if (IsActive == false)
        {
            return targetSlammer;
        }

        int targetHP = int.MaxValue;
        foreach (SlammerEnemy enemy in enemies)
        {
            if (enemy.IsAsphyxia == true || enemy.IsDead == true)
            {
                // 窒息・死亡している場合はNG
                continue;
            }

            if (enemy.Slammer != null && targetHP > enemy.Hp)
            {
                targetHP = enemy.Hp;
                targetSlammer = enemy.Slammer;
            }
        }

        return targetSlammer;
    }

    public SlammerComponent GetHigherHPSlammer()
    {
        SlammerComponent targetSlammer = null;

        if (IsActive == false)
        {
            return targetSlammer;
        }

        // Starting at int.MinValue lets any Hp win the first comparison; ties again keep the
        // earlier enemy.
        int targetHP = int.MinValue;
        foreach (SlammerEnemy enemy in enemies)
        {
            if (enemy.IsAsphyxia == true || enemy.IsDead == true)
            {
                // 窒息・死亡している場合はNG
                continue;
            }

            if (enemy.Slammer != null && targetHP < enemy.Hp)
            {
                targetHP = enemy.Hp;
                targetSlammer = enemy.Slammer;
            }
        }

        return targetSlammer;
    }

    private void Awake()
    {
        // A second EnemyManager destroys its whole GameObject so only the registered instance
        // stays.
        if (this != Singleton<EnemyManager>.Instance)
        {
            Destroy(this.gameObject);
            return;
        }
    }

    /// <summary>
    /// エネミーの生成
    /// </summary>
    /// <param name="plan">作戦情報</param>
    public IEnumerator SetupEnemies(BattleData plan)
    {
        // Cleared first so the other methods stay idle while the old enemies are torn down and new
        // ones load.
        this.isActive = false;
        if (plan == null)
        {
            yield break;
        }

        // Iterates a copy so the loop does not rely on enemies staying unchanged while each
        // SlammerDestroy runs.
        foreach (SlammerEnemy enemy in enemies.ToList())
        {
            enemy.SlammerDestroy();
        }

        enemies.Clear();
        deadEnemies.Clear();

        foreach (EnemyData row in plan.EnemyList)
        {
            GameObject go = GenerateEnemy();
            if (go == null)
            {
                continue;
            }

            SlammerEnemy enemy = go.GetComponent<SlammerEnemy>();
            if (enemy == null)
            {
                GameObject.Destroy(go);
                continue;
            }

            // Each enemy's Init finishes before the next is created, so enemies load one at a
            // time.
            yield return StartCoroutine(enemy.Init(row, false));

            // Only enemies that finish generating get handlers and join the list; failed ones are
            // destroyed.
            if (enemy.GeneratCompleted == true)
            {
                enemy.deadHandler += EnemyDead;
                enemy.asphyxiaHandler += EnemyAsphyxia;
                enemy.damageHandler += EnemyDamageHandler;

                enemies.Add(enemy);
            }
            else
            {
                GameObject.Destroy(go);
                continue;
            }
        }

        this.isActive = true;
    }

    /// <summary>
    /// 蘇生可能か
    /// </summary>
    /// <returns></returns>
    public bool IsRevive()
    {
        return (deadEnemies.Count > 0);
    }

    /// <summary>
    /// エネミーの蘇生
    /// </summary>
    public IEnumerator Revive(Vector3 position)
    {
        Singleton<NLParticleManager>.Instance.GenerateHealLv5Effect(position);

        List<SlammerEnemy> reviveEnemies = new List<SlammerEnemy>();
        // Deadline 3.5 seconds from now, so the heal effect plays for that long whatever time the
        // respawns take.
        float waitTime = Time.time + 3.5f;

        foreach (EnemyData row in deadEnemies)
        {
            GameObject go = GenerateEnemy();
            if (go == null)
            {
                continue;
            }

            SlammerEnemy enemy = go.GetComponent<SlammerEnemy>();
            if (enemy == null)
            {
                GameObject.Destroy(go);
                continue;
            }

            yield return StartCoroutine(enemy.Init(row, false));

            if (enemy.GeneratCompleted == true)
            {
                enemy.deadHandler += EnemyDead;
                enemy.asphyxiaHandler += EnemyAsphyxia;
                enemy.damageHandler += EnemyDamageHandler;

                enemies.Add(enemy);
                reviveEnemies.Add(enemy);
            }
            else
            {
                GameObject.Destroy(go);
                continue;
            }
        }

        deadEnemies.Clear();

        // Converts the deadline into time left, e.g. 1.2 s spent initialising leaves a 2.3 s wait;
        // 0.1 s or less is skipped.
        waitTime = (waitTime - Time.time);
        if (waitTime > 0.1f)
        {
            yield return new WaitForSeconds(waitTime);
        }

        foreach (SlammerEnemy enemy in reviveEnemies)
        {
            // Started without waiting, so every revived enemy appears at once; the final
            // one-second wait gives them time to play.
            StartCoroutine(enemy.AppearStage());
        }

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// 固定値回復
    /// </summary>
    /// <param name="healValue"></param>
    public void HealFixedValue(int healValue)
    {
        if (IsActive == false)
        {
            return;
        }

        foreach (SlammerEnemy enemy in enemies)
        {
            // Applies to every listed enemy with no asphyxia or death filter, unlike the turn
            // methods.
            enemy.HealFixedValue(healValue);
        }
    }

    /// <summary>
    /// 最大HP回復
    /// </summary>
    public void Heal(float healRatio)
    {
        if (IsActive == false)
        {
            return;
        }

        foreach (SlammerEnemy enemy in enemies)
        {
            enemy.Heal(healRatio);
        }
    }

    public IEnumerator AppearStage()
    {
        if (IsActive == false)
        {
            yield break;
        }

        foreach (SlammerEnemy enemy in enemies)
        {
            // All appear coroutines run in parallel; the camera shake follows at the end of the
            // frame, not after they finish.
            StartCoroutine(enemy.AppearStage());
        }

        yield return new WaitForEndOfFrame();

        Singleton<BattleBridgeManager>.Instance.ShakeCamera(0.5f);
    }

    /// <summary>
    /// ターン経過ダメージ
    /// </summary>
    public IEnumerator DamageOverTurn()
    {
        if (IsActive == false)
        {
            yield break;
        }

        // Snapshot of enemies that can act when the turn starts.
        List<SlammerEnemy> activeEnemyList = enemies.FindAll(x => x.IsAsphyxia == false && x.IsDead == false);

        foreach (SlammerEnemy enemy in activeEnemyList)
        {
            // Rechecked because an earlier enemy's damage coroutine can change the others' state
            // before their turn.
            if (enemy == null || enemy.IsAsphyxia == true || enemy.IsDead == true)
            {
                continue;
            }

            yield return StartCoroutine(enemy.DamageOverTurn());

            // A wipe-out during a damage tick clears isActive through the dead or asphyxia
            // handler, which ends the loop.
            if (IsActive == false)
            {
                break;
            }
        }
    }

    /// <summary>
    /// ターン経過
    /// </summary>
    public void TurnElapsed()
    {
        if (IsActive == false)
        {
            return;
        }

        foreach (SlammerEnemy enemy in enemies)
        {
            if (enemy.IsAsphyxia == true || enemy.IsDead == true)
            {
                continue;
            }

            enemy.TurnElapsed();
        }
    }

    /// <summary>
    /// アクションのターン経過
    /// </summary>
    public List<SlammerEnemyAction> ActionTurnElapsed()
    {
        List<SlammerEnemyAction> actions = new List<SlammerEnemyAction>();

        if (IsActive == false)
        {
            return actions;
        }

        foreach (SlammerEnemy enemy in enemies)
        {
            if (enemy.IsAsphyxia == true || enemy.IsDead == true)
            {
                continue;
            }

            actions.AddRange(enemy.ActionTurnElapsed());
        }

        return actions;
    }

    /// <summary>
    /// 全エネミーが睡眠中か
    /// </summary>
    public bool CheckSleep()
    {
        // No IsActive check and no death filter; an empty list reports that all are asleep.
        bool isSleep = true;

        foreach (SlammerEnemy enemy in enemies)
        {
            if (enemy.IsSleep() == false)
            {
                isSleep = false;
                break;
            }
        }

        return isSleep;
    }

    /// <summary>
    /// リキャストのリセット
    /// </summary>
    public void ResetRecast()
    {
        if (IsActive == false)
        {
            return;
        }

        foreach (SlammerEnemy enemy in enemies)
        {
            enemy.ResetRecast();
        }
    }

    /// <summary>
    /// 各ステータスの状態異常リセット
    /// </summary>
    public void ResetCondition()
    {
        if (IsActive == false)
        {
            return;
        }

        foreach (SlammerEnemy enemy in enemies)
        {
            enemy.ResetCondition();
        }
    }

    /// <summary>
    /// ダメージフラグを戻す
    /// </summary>
    public void ResetDamageAttacked()
    {
        isDamageAttacked = false;
    }

    /// <summary>
    /// ダメージフラグON
    /// </summary>
    private void EnemyDamageHandler()
    {
        isDamageAttacked = true;
    }

    /// <summary>
    /// エネミー消去(死亡）
    /// </summary>
    public void DeadEnemyDestroy()
    {
        // Collected before removal so the removed enemies can still be destroyed.
        List<SlammerEnemy> deadEnemyList = enemies.FindAll(x => x.IsDead == true);
        enemies.RemoveAll(x => x.IsDead == true);

        foreach (SlammerEnemy enemy in deadEnemyList)
        {
            enemy.SlammerDestroy();
        }
    }

    /// <summary>
    /// エネミー窒息
    /// </summary>
    private void EnemyAsphyxia(SlammerEnemy enemy)
    {
        // Stores the enemy's data so Revive can respawn it later.
        if (enemy != null && enemy.Data != null)
        {
            deadEnemies.Add(enemy.Data);
        }

        // Only fires once every listed enemy is asphyxiated; a dead but not asphyxiated enemy
        // blocks it.
        if (IsAsphyxia == true)
        {
            //全滅
            isActive = false;
            Singleton<BattleBridgeManager>.Instance.EnemyAsphyxia();
        }
    }

    /// <summary>
    /// エネミー死亡
    /// </summary>
    private void EnemyDead(SlammerEnemy enemy)
    {
        // The enemy argument is not used; only the check that every enemy is dead matters.
        if (IsDead == true)
        {
            //全滅
            isActive = false;
            Singleton<BattleBridgeManager>.Instance.EnemyDead();
        }
    }

    /// <summary>
    /// エネミー生成
    /// </summary>
    private GameObject GenerateEnemy()
    {
        GameObject go = GameObject.Instantiate(Prefab_SlammerEnemy);
        // After parenting, position is set in world space and scale in local space.
        go.transform.SetParent(Parent_SlammerEnemy);
        go.transform.position = Vector3.zero;
        go.transform.rotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;

        return go;
    }
}
