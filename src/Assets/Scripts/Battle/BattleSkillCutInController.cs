using UnityEngine;
using UnityEngine.UI;

/// <summary>
///   スキル発動時のカットイン
///   キャラクター画像とスキル名を一定時間表示する。
/// </summary>
public class BattleSkillCutInController : MonoBehaviour {

	/// <summary>
	///   カットイン全体（表示・非表示を切り替える）
	/// </summary>
	[SerializeField]
	GameObject cutInObject;
	[SerializeField]
	Image characterImage;
	[SerializeField]
	Text skillNameText;
	/// <summary>
	///   表示時間
	/// </summary>
	[SerializeField]
	float showTime = 1.5f;

	/// <summary>
	/// The cut-in starts hidden until the first Show.
	/// </summary>
	void Awake() {
		Hide();
	}

	/// <summary>
	///   カットイン表示
	/// </summary>
	/// <param name="characterSprite">キャラクター画像</param>
	/// <param name="skillName">スキル名</param>
	public void Show(Sprite characterSprite, string skillName) {
		if (characterImage) {
			characterImage.sprite = characterSprite;
		}
		if (skillNameText) {
			skillNameText.text = skillName;
		}
		if (cutInObject) {
			cutInObject.SetActive(true);
		}
		// Cancelling the pending Hide gives a second Show within showTime its full duration
		// instead of being cut short by the earlier timer.
		CancelInvoke("Hide");
		// Hide is invoked by name, so renaming it breaks the automatic close.
		Invoke("Hide", showTime);
	}

	/// <summary>
	///   カットイン非表示
	/// </summary>
	void Hide() {
		if (cutInObject) {
			cutInObject.SetActive(false);
		}
	}
}
