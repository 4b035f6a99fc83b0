/*
 * Base class for battle managers: three abstract state flags, and virtual notification hooks with
 * empty default bodies that subclasses override only as needed.
 */
using UnityEngine;

public abstract class IBattleManager : MonoBehaviour
{
    public abstract bool IsActive { get; }
    public abstract bool PlayerTurn { get; }
    public abstract bool IsPause { get; }

    public virtual void FinishPlayerAttack() { }
    public virtual void EnemyAsphyxia() { }
    public virtual void EnemyDead() { }
    public virtual void PlayerDead() { }//プレイヤーの全滅時呼出
    public virtual void DropUnit(int dropUnitId, Vector3 dropPosition) { }
}
