/// <summary>
/// 敵の行動種別
/// ActionN はサーバーの行動種別 (type) N。定義外の値は None (NLEnumUtility.GetEnemyActionType)
/// サーバーの値と重ならないよう、クライアント側の種別は 0 以下にする
/// </summary>
public enum EnemyActionTypes
{
    /// <summary>
    /// None is 0, the default value of the enum, so an unassigned field of this type reads as no
    /// action.
    /// </summary>
    None = 0,       // 行動なし
    Move = -1,      // 移動
    Skill = -2,     // スキル
    /// <summary>
    /// Each ActionN holds the value N, so a server type converts by plain value. For example, type
    /// 12 becomes Action12, and the numbered members stop at Action40.
    /// </summary>
    Action1 = 1,
    Action2 = 2,
    Action3 = 3,
    Action4 = 4,
    Action5 = 5,
    Action6 = 6,
    Action7 = 7,
    Action8 = 8,
    Action9 = 9,
    Action10 = 10,
    Action11 = 11,
    Action12 = 12,
    Action13 = 13,
    Action14 = 14,
    Action15 = 15,
    Action16 = 16,
    Action17 = 17,
    Action18 = 18,
    Action19 = 19,
    Action20 = 20,
    Action21 = 21,
    Action22 = 22,
    Action23 = 23,
    Action24 = 24,
    Action25 = 25,
    Action26 = 26,
    Action27 = 27,
    Action28 = 28,
    Action29 = 29,
    Action30 = 30,
    Action31 = 31,
    Action32 = 32,
    Action33 = 33,
    Action34 = 34,
    Action35 = 35,
    Action36 = 36,
    Action37 = 37,
    Action38 = 38,
    Action39 = 39,
    Action40 = 40,
}
