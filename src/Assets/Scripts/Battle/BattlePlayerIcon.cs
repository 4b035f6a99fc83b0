/*
 * Displays one player's battle icon: the sprite, turns left until the skill, whether it attacks
 * next or has already attacked, an attack-up marker, and status effects through BattleStatusInfo.
 * SetPlayer assigns the player number and resets the display; the other methods each update one
 * part and are driven from outside. Optional objects go through a null-checked helper, while
 * statusInfo is called directly.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///   バトル画面のプレイヤーアイコン
///   スラマーの画像、スキル発動までのターン数、攻撃状態、状態異常・強化を表示する。
/// </summary>
public class BattlePlayerIcon : MonoBehaviour {

	[SerializeField]
	Image iconImage;
	[SerializeField]
	Text skillCountText;
	/// <summary>
	///   スキル発動可能表示
	/// </summary>
	[SerializeField]
	GameObject skillReadyObject;
	/// <summary>
	///   攻撃待ち（次に攻撃する）表示
	/// </summary>
	[SerializeField]
	GameObject readyAttackObject;
	/// <summary>
	///   攻撃済み表示
	/// </summary>
	[SerializeField]
	GameObject finishAttackObject;
	/// <summary>
	///   攻撃力アップ表示
	/// </summary>
	[SerializeField]
	GameObject buffAttackObject;
	/// <summary>
	///   状態異常・強化の表示（スラマーの上の状態表示と同じもの）
	/// </summary>
	[SerializeField]
	BattleStatusInfo statusInfo;

	/// <summary>
	/// This stays 0 until SetPlayer runs. BattleController skips icons whose number is not
	/// positive.
	/// </summary>
	int playerNo;
	/// <summary>
	/// The last count shown, already clamped to 0 or more. SetSkillCount compares against it to
	/// decide whether to animate.
	/// </summary>
	int skillCount;

	/// <summary>
	///   表示しているプレイヤー番号（未設定は0）
	/// </summary>
	public int PlayerNo {
		get {
			return playerNo;
		}
	}

	/// <summary>
	///   表示するプレイヤーの設定
	/// </summary>
	/// <param name="icon">アイコン画像</param>
	/// <param name="turn">スキル発動までのターン数</param>
	/// <param name="no">プレイヤー番号</param>
	public void SetPlayer(Sprite icon, int turn, int no) {
		playerNo = no;
		if (iconImage) {
			iconImage.sprite = icon;
		}
		// The count is set without animation, so assigning a player does not punch the counter.
		SetSkillCountNoAnimation(turn);
		SetActive(buffAttackObject, false);
		// The status display is hidden and the attack markers are cleared, so a reused icon shows
		// nothing left over from its previous player.
		statusInfo.HideStatus();
		Reset();
	}

	/// <summary>
	///   攻撃状態の表示を戻す
	/// </summary>
	public void Reset() {
		SetActive(readyAttackObject, false);
		SetActive(finishAttackObject, false);
	}

	/// <summary>
	///   次に攻撃するスラマー
	/// </summary>
	public void ReadyAttack() {
		SetActive(finishAttackObject, false);
		SetActive(readyAttackObject, true);
	}

	/// <summary>
	///   攻撃済み
	/// </summary>
	public void FinishAttack() {
		SetActive(readyAttackObject, false);
		SetActive(finishAttackObject, true);
	}

	/// <summary>
	///   強化エフェクト
	/// </summary>
	public void ShowEffectBuff() {
		// The effect spawns at the icon's world position, and only when a particle manager exists.
		if (Singleton<NLParticleManager>.Instance) {
			Singleton<NLParticleManager>.Instance.GenerateBuffAttackUIEffect(transform.position);
		}
	}

	/// <summary>
	///   エンチャントエフェクト
	/// </summary>
	public void ShowEnchant() {
		if (Singleton<NLParticleManager>.Instance) {
			Singleton<NLParticleManager>.Instance.GenerateEnchantUIEffect(transform.position);
		}
	}

	/// <summary>
	///   攻撃力アップの表示
	/// </summary>
	public void ShowBuffAttack() {
		SetActive(buffAttackObject, true);
		ShowEffectBuff();
	}

	/// <summary>
	///   スキル発動直後（次のターン経過まで数字を消す）
	/// </summary>
	public void EmptySkillCount() {
		SetActive(skillReadyObject, false);
		if (skillCountText) {
			skillCountText.text = string.Empty;
		}
	}

	/// <summary>
	///   スキル発動までのターン数（変化を演出）
	/// </summary>
	public void SetSkillCount(int count) {
		// The comparison uses the raw count. So -1 while 0 is shown still animates, even though
		// the text stays SKILL.
		bool changed = count != skillCount;
		SetSkillCountNoAnimation(count);
		if (changed && skillCountText) {
			// Any punch tween still running on the text is stopped before a new one starts.
			iTween.Stop(skillCountText.gameObject, "punch");
			iTween.PunchScale(skillCountText.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.5f));
		}
	}

	/// <summary>
	///   スキル発動までのターン数
	/// </summary>
	public void SetSkillCountNoAnimation(int count) {
		// Negative counts clamp to 0. A count of 0 shows SKILL and the ready marker, while 3 shows
		// "3" and hides the marker.
		skillCount = Mathf.Max(count, 0);
		if (skillCountText) {
			skillCountText.text = skillCount > 0 ? skillCount.ToString() : "SKILL";
		}
		SetActive(skillReadyObject, skillCount == 0);
	}

	/// <summary>
	///   状態異常の表示更新
	/// </summary>
	public void UpdateStatus(SlammerComponent slammer) {
		statusInfo.ShowStatus();
		statusInfo.UpdateStatus(slammer);
	}

	/// <summary>
	///   強化・弱体・エンチャントの表示更新
	/// </summary>
	public void UpdateBuffDebuff(SlammerComponent slammer) {
		if (slammer == null) {
			return;
		}
		bool buffAttack = false;
		// The attack-up marker shows whether any buff has type Attack. With no such buff, it is
		// hidden.
		foreach (SlammerStatus buff in slammer.BuffList) {
			if (buff.StatusType == SlammerStatusTypes.Attack) {
				buffAttack = true;
			}
		}
		SetActive(buffAttackObject, buffAttack);
		statusInfo.ShowStatus();
		statusInfo.UpdateBuffDebuff(slammer);
	}

	/// <summary>
	///   状態全体の表示更新（ターン経過時）
	/// </summary>
	public void UpdateStatusInfo(SlammerComponent slammer) {
		// Statuses are updated first, then buffs; both paths call ShowStatus.
		UpdateStatus(slammer);
		UpdateBuffDebuff(slammer);
	}

	static void SetActive(GameObject target, bool active) {
		if (target) {
			target.SetActive(active);
		}
	}
}
