using UnityEngine;

/// <summary>
/// 設定値 (アセットバンドル master/setting の SettingDataAssets)
/// </summary>
public class SettingDataAssets : ScriptableObject
{
	/// <summary>課金商品のバージョン</summary>
	public int ProductVersion = 1;
	/// <summary>スタミナ回復に使うダイヤ数</summary>
	public int StaminaRepairPoint = 1;
	/// <summary>スラマーBOXの最大拡張数</summary>
	public int SlammerBoxMaxExtension = 300;
	/// <summary>スラマーBOXの拡張に使うダイヤ数</summary>
	public int SlammerBoxExtensionPoint = 1;
	/// <summary>スラマーBOXの1回の拡張数</summary>
	public int SlammerBoxExtensionCount = 5;
}
