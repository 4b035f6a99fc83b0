/// <summary>
/// Const values are compiled into referencing code, so rebuild callers after changing them.
/// </summary>
public static class PlayerSettingsValue
{
	/// <summary>
	/// アプリケーションプロダクト名（アプリ名はこの値を参照する）
	/// </summary>
	public const string PRODUCT_NAME = "てっぺん";
	
	/// <summary>
	/// アプリケーションバージョン
	/// </summary>
	public const string BUNDLE_VERSION = "1.0";
}
