// 5章属性のフラグを用意
[System.FlagsAttribute]
public enum TypeFlags
{
    /// <summary>
    /// None is bit 0 (value 1), not zero, so a default TypeFlags of 0 matches no member. For
    /// example, Type0 | Type2 is 10.
    /// </summary>
    None = (1 << 0),
    Type0 = (1 << 1),
    Type1 = (1 << 2),
    Type2 = (1 << 3),
}

// 移動方法を集めたEnum
public enum eMoveMethod
{
    LeftRight,  // 左右に移動
    UpDown,  // 上下に移動
    CircularXY_Clockwise,   // 円運動(XY)(時計回り)
    CircularXY_CounterClockwise, // 円運動(XY)(反時計回り)
    CircularXZ_Clockwise,   // 円運動(XZ)(時計回り)
    CircularXZ_CounterClockwise, // 円運動(XZ)(反時計回り)
    CircularYZ_Clockwise,   // 円運動(YZ)(時計回り)
    CircularYZ_CounterClockwise, //円運動(YZ))(反時計回り)
}

// 球体移動用列挙型
public enum RandomMoveCoordinates
{
    None,  // 変な値が入っていたら
    XY, // 2次元平面
    XZ, // 床にぶつけてジャンプする坂道・床・壁など
    YZ, // 壁にぶつけてジャンプする床・壁など
    XYZ, // 制限なし。上記を含む
}

// 毒の威力
public enum PoisonTypes
{
    None = 0,
    Level1 = 1,
    Level2 = 2,
    Level3 = 3,
}

// スラマーが持つエンチャント効果の種類
public enum SlammerEnchantTypes
{
    Poison_Lv1,
    Poison_Lv2,
    Poison_Lv3,
    Paralysis, //麻痺
    Stun, //スタン
}

// エフェクトフラグ
public enum ParticleEvent
{
    None,
    Attack,
    UI,
}
