/// <summary>
/// タグ名
/// </summary>
public static class TagName
{
    /// <summary>
    /// The first seven are Unity's built-in tags. The project tags after them must also be defined
    /// in the Tag Manager, because Unity reports an error when code looks up a tag that is not
    /// defined there.
    /// </summary>
    public const string UNTAGGED = "Untagged";
    public const string RESPAWN = "Respawn";
    public const string FINISH = "Finish";
    public const string EDITOR_ONLY = "EditorOnly";
    public const string MAIN_CAMERA = "MainCamera";
    public const string PLAYER = "Player";
    public const string GAME_CONTROLLER = "GameController";
    // ゲームの進行状態を管理する
    // ゲームオブジェクトを効きに指定してくるメソッドをもつので
    // 生成はしない
    public const string GAME_MANAGER = "GameManager";
    // UIModal
    public const string UIMODAL = "UIModal";
    // スラマーSlammerスクロールビュー
    public const string SLAMMER_SCROLL_RECT = "SlammerScrollRect";
    // スラマー
    public const string SLAMMER = "Slammer";
    // グランド(床)
    public const string GROUND = "Ground";
    // ページを分けたスクロールビューの親
    public const string PAGE_CONTENT = "PageContent";
    //ネットワーク済ゲームマネジャー
    public const string NLPLAYER = "NLPlayer";
    /// <summary>
    /// Player and enemy tags come in pairs (NLPlayer/NLEnemy, SlammerPlayer/SlammerEnemy), so a new
    /// side-specific tag needs both halves.
    /// </summary>
    public const string NLENEMY = "NLEnemy";
    public const string SLAMMER_PLAYER = "SlammerPlayer";
    public const string SLAMMER_ENEMY = "SlammerEnemy";
    public const string ENEMY = "Enemy";
    /// <summary>
    /// These strings are checked only when the game runs, so a typo here compiles without error but
    /// matches no object.
    /// </summary>
    public const string BATTLE_ICON = "BattleIcon";
    public const string HEAL_ITEM = "HealItem";
    public const string FIRE = "Fire";
    public const string TUTORIAL_SWIPE = "TutorialSwipe";
}
