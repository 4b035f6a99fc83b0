/// <summary>
/// 攻撃を受けた時の力のかかり方
/// </summary>
public enum AttackForceTypes
{
  Damage, // ダメージのみ
  Up,     // 上に打ち上げる
  Blow,   // 吹き飛ばす
}
