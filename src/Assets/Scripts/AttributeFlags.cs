/// <summary>
/// 属性フィルターのフラグ (PlayerPrefs に int で保存する)
/// </summary>
[System.Flags]
public enum AttributeFlags
{
	None = 0,
	Seiryu = (1 << 0),  // 青龍
	Byakko = (1 << 1),  // 白虎
	Suzaku = (1 << 2),  // 朱雀
	Genbu = (1 << 3),   // 玄武
	Kirin = (1 << 4),   // 麒麟
}
