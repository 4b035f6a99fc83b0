using UnityEngine;

public class SettingData
{
	public const string BGM_Key			= "bgm";
	public const string SE_Key			= "se";

	/// <summary>
	/// Both default to on until set. This class only writes preferences and never reads them.
	/// </summary>
	protected bool	bgm					= true;
	protected bool	se					= true;

	public SettingData()
	{
	}
	
	/// <summary>
	/// BGMが有効かどうか
	/// </summary>
	/// <value><c>true</c> if b GM; otherwise, <c>false</c>.</value>
	public bool BGM
	{
		set
		{
			bgm = value;
		}
		get
		{
			return bgm;
		}
	}
	
	/// <summary>
	/// SEが有効かどうか
	/// </summary>
	/// <value><c>true</c> if s E; otherwise, <c>false</c>.</value>
	public bool SE
	{
		set
		{
			se = value;
		}
		get
		{
			return se;
		}
	}

	public void Save()
	{
		// Flags are stored as 1 or 0 under the public keys. PlayerPrefs.Save flushes them to
		// storage.
		PlayerPrefs.SetInt( BGM_Key, bgm ? 1 : 0 );
		PlayerPrefs.SetInt( SE_Key, se ? 1 : 0 );
		PlayerPrefs.Save();
	}
}
