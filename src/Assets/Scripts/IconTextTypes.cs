/// <summary>
/// アイコン下に表示するテキストの種類
/// </summary>
public enum IconTextTypes
{
    /// <summary>
    /// Chosen in IconController.SetupIcon; unlisted values show the Level text.
    /// </summary>
    Id,         // ユニークID
    Level,      // レベル
    Hp,         // 体力
    Attack,     // 攻撃力
    Heal,       // 治癒力
    Ambition,   // 野望
    Rare,       // レアリティ
}
