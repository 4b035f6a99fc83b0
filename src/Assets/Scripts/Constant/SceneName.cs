/// <summary>
/// Scene names for loading by name. SceneNo below holds matching numbers, and nothing links the two
/// classes, so edit both together.
/// </summary>
public static class SceneName
{
	// タイトルシーン名
	public const string TITLE = "Title";
	// メインシーン名
	public const string MAIN = "Main";
	// Battleシーン名
	public const string BATTLE = "Battle";
	// チュートリアルシーン名
	public const string TUTORIAL = "Tutorial";
}

public static class SceneNo
{
	// タイトルシーン名
	public const int TITLE = 0;
	// メインシーン名
	public const int MAIN = 1;
	// Battleシーン名
	public const int BATTLE = 2;
	// チュートリアルシーン名
	public const int TUTORIAL = 3;
}
