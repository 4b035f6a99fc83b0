using UnityEngine;

/// <summary>
/// 下に落ちて消えていく文字（能力ダウン等）.
/// </summary>
public class BattleFlyDownText : BattleFlyText
{
    // 落ちる向き.
    protected override Vector3 FlyDirection { get { return Vector3.down; } }
}
