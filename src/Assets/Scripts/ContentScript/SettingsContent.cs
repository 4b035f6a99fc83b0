/*
 * Shows the stored BGM and SE on/off settings on two toggles and saves both, with a button sound,
 * when the player flips one.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 設定 (BGM・SEのON/OFF)
/// </summary>
public class SettingsContent : NLContents
{
	[SerializeField]
	private Toggle bgmToggle;
	[SerializeField]
	private Toggle seToggle;

	/// <summary>表示の反映中 (トグルの変更を保存しない)</summary>
	private bool isSetup;

	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);

		// Setting isOn raises the toggles' change event; the flag keeps that refresh from saving
		// the settings or playing a sound.
		isSetup = true;
		bgmToggle.isOn = Singleton<DataManager>.Instance.Setting.BGM;
		seToggle.isOn = Singleton<DataManager>.Instance.Setting.SE;
		isSetup = false;
	}

	/// <summary>トグルの変更: 保存してサウンドへ反映する</summary>
	public void ToggleValueChanged(bool isOn)
	{
		if (isSetup)
		{
			return;
		}
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		Singleton<DataManager>.Instance.UpdateSetting(bgmToggle.isOn, seToggle.isOn);
	}
}
