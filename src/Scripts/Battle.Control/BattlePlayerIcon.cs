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
	[SerializeField]
	Image poisonImage;
	[SerializeField]
	Image paralysisImage;
	[SerializeField]
	Image stunImage;
	[SerializeField]
	Image buffImage;
	[SerializeField]
	Image debuffImage;
	[SerializeField]
	Image enchantImage;
	/// <summary>
	///   状態の文字表示
	/// </summary>
	[SerializeField]
	Text statusText;

	int playerNo;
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
		SetSkillCountNoAnimation(turn);
		SetActive(buffAttackObject, false);
		SetActive(poisonImage, false);
		SetActive(paralysisImage, false);
		SetActive(stunImage, false);
		SetActive(buffImage, false);
		SetActive(debuffImage, false);
		SetActive(enchantImage, false);
		if (statusText) {
			statusText.text = string.Empty;
		}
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
		bool changed = count != skillCount;
		SetSkillCountNoAnimation(count);
		if (changed && skillCountText) {
			iTween.Stop(skillCountText.gameObject, "punch");
			iTween.PunchScale(skillCountText.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.5f));
		}
	}

	/// <summary>
	///   スキル発動までのターン数
	/// </summary>
	public void SetSkillCountNoAnimation(int count) {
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
		if (slammer == null) {
			return;
		}
		NLParticleManager particle = Singleton<NLParticleManager>.Instance;
		if (poisonImage) {
			if (slammer.IsPoison && particle) {
				poisonImage.sprite = particle.GetPoisonIconImage(slammer.PoisonLevel);
			}
			poisonImage.gameObject.SetActive(slammer.IsPoison);
		}
		if (paralysisImage) {
			if (slammer.IsParalysis && particle) {
				paralysisImage.sprite = particle.ParalysisSprite;
			}
			paralysisImage.gameObject.SetActive(slammer.IsParalysis);
		}
		if (stunImage) {
			if (slammer.IsStun && particle) {
				stunImage.sprite = particle.StunSprite;
			}
			stunImage.gameObject.SetActive(slammer.IsStun);
		}
		UpdateStatusText(slammer);
	}

	/// <summary>
	///   強化・弱体・エンチャントの表示更新
	/// </summary>
	public void UpdateBuffDebuff(SlammerComponent slammer) {
		if (slammer == null) {
			return;
		}
		NLParticleManager particle = Singleton<NLParticleManager>.Instance;
		bool buffAttack = false;
		foreach (SlammerStatus buff in slammer.BuffList) {
			if (buff.StatusType == SlammerStatusTypes.Attack) {
				buffAttack = true;
			}
		}
		SetActive(buffAttackObject, buffAttack);

		if (buffImage) {
			if (slammer.BuffList.Count > 0 && particle) {
				buffImage.sprite = particle.GetBuffStatusTypeImage(slammer.BuffList[0].StatusType);
			}
			buffImage.gameObject.SetActive(slammer.BuffList.Count > 0);
		}
		if (debuffImage) {
			if (slammer.DeBuffList.Count > 0 && particle) {
				debuffImage.sprite = particle.GetDeBuffStatusTypeImage(slammer.DeBuffList[0].StatusType);
			}
			debuffImage.gameObject.SetActive(slammer.DeBuffList.Count > 0);
		}
		if (enchantImage) {
			if (slammer.EnchantList.Count > 0 && particle) {
				enchantImage.sprite = particle.GetEnchantTypeImage(slammer.EnchantList[0].EnchantType);
			}
			enchantImage.gameObject.SetActive(slammer.EnchantList.Count > 0);
		}
		UpdateStatusText(slammer);
	}

	/// <summary>
	///   状態全体の表示更新（ターン経過時）
	/// </summary>
	public void UpdateStatusInfo(SlammerComponent slammer) {
		UpdateStatus(slammer);
		UpdateBuffDebuff(slammer);
	}

	void UpdateStatusText(SlammerComponent slammer) {
		if (!statusText) {
			return;
		}
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		if (slammer.IsPoison) {
			sb.Append(PoisonName(slammer.PoisonLevel)).Append(slammer.PoisonTurn).Append(' ');
		}
		if (slammer.IsParalysis) {
			sb.Append("麻痺").Append(slammer.ParalysisTurn).Append(' ');
		}
		if (slammer.IsStun) {
			sb.Append("スタン").Append(slammer.StunTurn).Append(' ');
		}
		if (slammer.BuffList.Count > 0) {
			sb.Append("強化").Append(slammer.BuffList.Count).Append(' ');
		}
		if (slammer.DeBuffList.Count > 0) {
			sb.Append("弱体").Append(slammer.DeBuffList.Count).Append(' ');
		}
		if (slammer.EnchantList.Count > 0) {
			sb.Append("Enchant").Append(' ');
		}
		statusText.text = sb.ToString().TrimEnd();
	}

	static string PoisonName(PoisonTypes poisonType) {
		switch (poisonType) {
		case PoisonTypes.Level2:
			return "猛毒";
		case PoisonTypes.Level3:
			return "激毒";
		default:
			return "毒";
		}
	}

	static void SetActive(GameObject target, bool active) {
		if (target) {
			target.SetActive(active);
		}
	}

	static void SetActive(Component target, bool active) {
		if (target) {
			target.gameObject.SetActive(active);
		}
	}
}
