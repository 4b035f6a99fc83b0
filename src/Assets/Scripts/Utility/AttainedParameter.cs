/// <summary>
/// ユニット合成時の成長予測値 (UnitData.GetAttainedParameter)
/// Hp/Attack/Heal はレベルアップによる上昇分、HpAdd/AttackAdd/HealAdd は素材による上昇分
/// </summary>
public class AttainedParameter
{
    /// <summary>合成後の経験値</summary>
    public int Exp { get; set; }
    /// <summary>次のレベルに必要な総経験値 (レベルMAXは0)</summary>
    public int NextExp { get; set; }
    /// <summary>合成後のレベルから次のレベルまでの経験値 (レベルMAXは0)</summary>
    public int NextLevelExp { get; set; }
    /// <summary>合成後のレベル</summary>
    public int Level { get; set; }
    /// <summary>体力の上昇値</summary>
    public int Hp { get; set; }
    /// <summary>攻撃力の上昇値</summary>
    public int Attack { get; set; }
    /// <summary>治癒力の上昇値</summary>
    public int Heal { get; set; }
    /// <summary>素材による体力の上昇値</summary>
    public int HpAdd { get; set; }
    /// <summary>素材による攻撃力の上昇値</summary>
    public int AttackAdd { get; set; }
    /// <summary>素材による治癒力の上昇値</summary>
    public int HealAdd { get; set; }
    /// <summary>合成後の野望値</summary>
    public int Ambition { get; set; }

    /// <summary>合成後にレベルMAXか</summary>
    public bool IsLevelMax { get; set; }
    /// <summary>素材による体力の上昇が限界値を超えたか</summary>
    public bool IsHpAddOver { get; set; }
    /// <summary>素材による攻撃力の上昇が限界値を超えたか</summary>
    public bool IsAttackAddOver { get; set; }
    /// <summary>素材による治癒力の上昇が限界値を超えたか</summary>
    public bool IsHealAddOver { get; set; }
    /// <summary>野望値が上限を超えたか</summary>
    public bool IsAmbitionAddOver { get; set; }
    /// <summary>計算に失敗したか</summary>
    public bool IsError { get; set; }

    /// <summary>
    /// いずれかの値が限界値を超えたか (合成確認で限界値超過の注意を出す)
    /// </summary>
    public bool IsLimitOver
    {
        // True when any of the four over-limit flags is set. IsError and IsLevelMax play no part,
        // so a failed calculation or a level-capped result on its own reports no limit overrun.
        get { return IsHpAddOver || IsAttackAddOver || IsHealAddOver || IsAmbitionAddOver; }
    }
}
