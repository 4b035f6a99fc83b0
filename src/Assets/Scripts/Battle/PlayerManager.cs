/*
 * Runs the player's party in battle as one shared hit-point pool. SetupPlayers spawns up to four
 * slammers from the prefab, subscribes to each one's damage and heal events, and adds their
 * TotalHp into maxHp. Damage and heals from any slammer change the shared currentHp, which is
 * mirrored to PlayerInfo and, when it reaches zero, reported to BattleBridgeManager. Player
 * numbers 1 to 4 map to the main, first sub, second sub and helper icons, and the switch-based
 * helpers route per-player icon effects through that mapping. isActive is false during setup and
 * after death, gates most HP and effect calls, and is set again by Revival.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PlayerManager : Singleton<PlayerManager> {

	public BattleController Controller;

	public GameObject Prefab_SlammerPlayer;
	public Transform Parent_SlammerPlayer;

	public BattlePlayerInfo PlayerInfo;
	public BattlePlayerIcon MainPlayerIcon;
	public BattlePlayerIcon Sub1PlayerIcon;
	public BattlePlayerIcon Sub2PlayerIcon;
	public BattlePlayerIcon HelperPlayerIcon;

	public BattleSkillCutInController SkillCutInController;

	/// <summary>
	/// Holds only slammers whose Init reported GeneratCompleted; lookups by PlayerNo use List.Find,
	/// so the first match in setup order wins.
	/// </summary>
	List<SlammerPlayer> players = new List<SlammerPlayer>();
	/// <summary>
	/// The sum of TotalHp over every successfully generated member, helper included; heals cap
	/// currentHp at this value and Damage floors it at 0.
	/// </summary>
	protected int maxHp;
	protected int currentHp;
	protected bool isDead;
	protected bool isActive;


	public int CurrentHp {
		get {
			return currentHp;
		}
	}

	public bool IsDead {
		get {
			return isDead;
		}
	}

	public bool IsActive {
		get {
			return isActive;
		}
	}

	/// <summary>
	/// Returns an empty list while inactive (during setup or after death), so callers targeting the
	/// party find nothing then.
	/// </summary>
	public List<SlammerComponent> GetAllPlayerSlammer() {
		List<SlammerComponent> slammers = new List<SlammerComponent>();
		if (!IsActive) {
			return slammers;
		}
		foreach (SlammerPlayer player in players) {
			if (player.Slammer != null) {
				slammers.Add(player.Slammer);
			}
		}
		return slammers;
	}

	void Awake() {
		// Only the singleton instance survives; any extra copy destroys its whole GameObject.
		if (this != Singleton<PlayerManager>.Instance) {
			Destroy(this.gameObject);
			return;
		}
	}

	/// <summary>
	/// Coroutine that returns early, with isActive false and the previous party untouched, if the
	/// helper is null or all three members are null; for example member1 plus helper proceeds, but
	/// three members without a helper do not.
	/// </summary>
	public IEnumerator SetupPlayers(UnitCoreData member1, UnitCoreData member2, UnitCoreData member3, UnitCoreData helper) {
		isActive = false;
		if ((member1 == null && member2 == null && member3 == null) || helper == null) {
			yield break;
		}

		// Existing slammers are destroyed and the list cleared, so calling setup again replaces
		// the party rather than adding to it.
		foreach (SlammerPlayer player in players) {
			player.SlammerDestroy();
		}
		players.Clear();
		maxHp = 0;

		if (member1 != null) {
			SlammerPlayer player = GeneratePlayer();
			MainPlayerIcon.SetPlayer(Singleton<NLResourceManager>.Instance.GetSlammerIcon(member1.UnitCharacter.CharacterParam.character_id), member1.UnitCharacter.SkillParam.turn, 1);
			// Each Init is awaited before the next member starts; a member whose GeneratCompleted
			// is false is left out of players and its TotalHp is not counted, although its icon
			// was already set above.
			yield return StartCoroutine(player.Init(member1, 1, Singleton<BattleBridgeManager>.Instance.GetPlayerInitPosition(1), MainPlayerIcon));
			if (player.GeneratCompleted) {
				// These subscriptions route this slammer's damage and heal into the shared pool
				// below.
				player.damageHandler    += Damage;
				player.healHandler      +=HealFixedValue;
				players.Add(player);
				maxHp += member1.TotalHp;
			}
		}

		if (member2 != null) {
			SlammerPlayer player = GeneratePlayer();
			Sub1PlayerIcon.SetPlayer(Singleton<NLResourceManager>.Instance.GetSlammerIcon(member2.UnitCharacter.CharacterParam.character_id), member2.UnitCharacter.SkillParam.turn, 2);
			yield return StartCoroutine(player.Init(member2, 2, Singleton<BattleBridgeManager>.Instance.GetPlayerInitPosition(2), Sub1PlayerIcon));
			if (player.GeneratCompleted) {
				player.damageHandler    += Damage;
				player.healHandler      += HealFixedValue;
				players.Add(player);
				maxHp += member2.TotalHp;
			}
		}

		if (member3 != null) {
			SlammerPlayer player = GeneratePlayer();
			Sub2PlayerIcon.SetPlayer(Singleton<NLResourceManager>.Instance.GetSlammerIcon(member3.UnitCharacter.CharacterParam.character_id), member3.UnitCharacter.SkillParam.turn, 3);
			yield return StartCoroutine(player.Init(member3, 3, Singleton<BattleBridgeManager>.Instance.GetPlayerInitPosition(3), Sub2PlayerIcon));
			if (player.GeneratCompleted) {
				player.damageHandler    += Damage;
				player.healHandler      += HealFixedValue;
				players.Add(player);
				maxHp += member3.TotalHp;
			}
		}

		if (helper != null) {
			SlammerPlayer player = GeneratePlayer();
			HelperPlayerIcon.SetPlayer(Singleton<NLResourceManager>.Instance.GetSlammerIcon(helper.UnitCharacter.CharacterParam.character_id), helper.UnitCharacter.SkillParam.turn, 4);
			yield return StartCoroutine(player.Init(helper, 4, Singleton<BattleBridgeManager>.Instance.GetPlayerInitPosition(4), HelperPlayerIcon));
			if (player.GeneratCompleted) {
				player.damageHandler    += Damage;
				player.healHandler      += HealFixedValue;
				players.Add(player);
				maxHp += helper.TotalHp;
			}
		}

		// The pool starts full; for example members with 1000, 1200 and 800 HP plus an 900 HP
		// helper give maxHp and currentHp of 3900.
		currentHp = maxHp;
		PlayerInfo.Init(maxHp);
		isDead = false;
		isActive = true;
		yield break;
	}

	/// <summary>
	///   自分のスラマーのターン数を変更する
	/// </summary>
	public void SetTurnCount(int turn) {
		if (PlayerInfo) {
			PlayerInfo.SetTurnCount(turn);
		}
	}

	/// <summary>
	/// Once the pool reaches 0 it marks the party dead, deactivates it and notifies
	/// BattleBridgeManager; because isActive is then false, later damage returns early, so
	/// PlayerDead fires once per life.
	/// </summary>
	void Damage(int damage) {
		if (!IsActive) {
			return;
		}

		currentHp -= damage;
		if (currentHp < 0) {
			currentHp = 0;
		}
		if (PlayerInfo) {
			PlayerInfo.SetHp(currentHp);
		}

		if (currentHp <= 0) {
			isDead = true;
			isActive = false;
			Singleton<BattleBridgeManager>.Instance.PlayerDead();
		}
	}

	/// <summary>
	/// The recovery text shows the requested heal amount, not the amount actually restored after
	/// capping at maxHp.
	/// </summary>
	public void HealFixedValue(int heal) {
		if (!IsActive) {
			return;
		}

		currentHp += heal;
		if (currentHp > maxHp) {
			currentHp = maxHp;
		}
		ShowEffectRecovery(heal);
		if (PlayerInfo) {
			PlayerInfo.SetHp(currentHp);
		}
	}

	/// <summary>
	/// The heal is a fraction of maxHp truncated to int: with maxHp 3900 and healRatio 0.25, value
	/// is 975.
	/// </summary>
	public void Heal(float healRatio) {
		if (!IsActive) {
			return;
		}
		int value = (int)(maxHp * healRatio);
		currentHp += value;
		if (currentHp > maxHp) {
			currentHp = maxHp;
		}
		ShowEffectRecovery(value);
		if (PlayerInfo) {
			PlayerInfo.SetHp(currentHp);
		}
	}

	/// <summary>
	/// Runs whether or not the party is active, then refills HP to maxHp and reactivates it; HP is
	/// not pushed to PlayerInfo here.
	/// </summary>
	public void Revival() {
		if (PlayerInfo) {
			PlayerInfo.Revival();
		}
		foreach(SlammerPlayer player in players) {
			player.Revival();
		}

		ResetCondition();
		currentHp = maxHp;
		isDead = false;
		isActive = true;
	}

	public void AppearStage() {
		if (!IsActive) {
			return;
		}
		foreach (SlammerPlayer player in players) {
			player.AppearStage();
		}
	}

	/// <summary>
	/// Returns true when every slammer reports IsSleep, and also when the party is empty.
	/// </summary>
	public bool CheckSleep() {
		bool sleep = true;
		foreach (SlammerPlayer player in players) {
			if (!player.IsSleep()) {
				sleep = false;
				break;
			}
		}
		return sleep;
	}

	/// <summary>
	/// Coroutine. Paralysed slammers cancel their attack, have their icon marked finished and play
	/// their paralysis move, 0.2 s apart. The rest get ready, and the attack logo is shown for 0.5
	/// s after a 0.5 s wait only if at least one is not paralysed; Controller.ReadyAttack runs
	/// either way.
	/// </summary>
	public IEnumerator ReadyAttack() {
		MainPlayerIcon.Reset();
		Sub1PlayerIcon.Reset();
		Sub2PlayerIcon.Reset();
		HelperPlayerIcon.Reset();

		foreach (SlammerPlayer paralysisPlayer in players.Where(x => x.IsParalysis == true)) {
			paralysisPlayer.CancelAttack();
			FinishAttack(paralysisPlayer.PlayerNo);
			paralysisPlayer.ParalysisMove();
			yield return new WaitForSeconds(0.2f);
		}

		bool attack = false;
		foreach (SlammerPlayer player in players) {
			if (player.IsParalysis) {
				continue;
			}
			attack = true;
			player.ReadyEffect();
			player.ReadyAttack(new Vector3(0, 30, 0));
		}

		if (attack) {
			yield return new WaitForSeconds(0.5f);
			Singleton<BattleBridgeManager>.Instance.ShowPlayerAttackLogo();
			yield return new WaitForSeconds(0.5f);
			Singleton<BattleBridgeManager>.Instance.HidePlayerAttackLogo();
		}

		if (Controller) {
			Controller.ReadyAttack();
		}
	}

	public bool SkillReady() {
		return players.Exists(x => x.SkillReady == true);
	}

	/// <summary>
	/// Targets are matched by PlayerNo; targets with no matching slammer are skipped, and a target
	/// listed twice is counted twice.
	/// </summary>
	public void AddSkillCount(List<SlammerComponent> targets, int count) {
		foreach (SlammerComponent target in targets) {
			SlammerPlayer player = players.Find(x => x.PlayerNo == target.PlayerNo);
			if (player != null) {
				player.AddSkillCount(count);
			}
		}
	}

	public void SubtractSkillCount(List<SlammerComponent> targets, int count) {
		foreach (SlammerComponent target in targets) {
			SlammerPlayer player = players.Find(x => x.PlayerNo == target.PlayerNo);
			if (player != null) {
				player.SubtractSkillCount(count);
			}
		}
	}

	/// <summary>
	/// Goes through GetAttacker(playerNo), so the skill fires only for a slammer that has not
	/// attacked yet this turn.
	/// </summary>
	public void SkillFire(int playerNo) {
		SlammerPlayer player = GetAttacker(playerNo);
		if(player){
			player.SkillFire();
		}
	}

	public void ShowSkillCutIn(int playerNo, string skillName) {
		if(SkillCutInController){
			SkillCutInController.Show(Singleton<DataManager>.Instance.GetBattleDeckImage(playerNo), skillName);
		}
	}

	/// <summary>
	/// Picks the first slammer in setup order that has not attacked and highlights its icon;
	/// returns null once all have attacked.
	/// </summary>
	public SlammerPlayer GetAttacker() {
		SlammerPlayer attacker = players.Find(x => !x.IsAttacked);
		if (attacker) {
			ReadyAttack(attacker.PlayerNo);
		}
		return attacker;
	}

	public SlammerPlayer GetAttacker(int playerNo) {
		return players.Find(x => !x.IsAttacked && x.PlayerNo == playerNo);
	}

	/// <summary>
	/// Numbers outside 1 to 4 reset no icon, and ReadyAttack(int) ignores them as well.
	/// </summary>
	public void ChangeAttacker(int beforePlayerNo, int afterPlayerNo) {
		switch (beforePlayerNo) {
		case 1:
			MainPlayerIcon.Reset();
			break;
		case 2:
			Sub1PlayerIcon.Reset();
			break;
		case 3:
			Sub2PlayerIcon.Reset();
			break;
		case 4:
			HelperPlayerIcon.Reset();
			break;
		}
		ReadyAttack (afterPlayerNo);
	}

	public void FinishAttack(int playerNo) {
		switch (playerNo) {
		case 1:
			MainPlayerIcon.FinishAttack();
			break;
		case 2:
			Sub1PlayerIcon.FinishAttack();
			break;
		case 3:
			Sub2PlayerIcon.FinishAttack();
			break;
		case 4:
			HelperPlayerIcon.FinishAttack();
			break;
		}
	}

	/// <summary>
	/// Runs each slammer's damage-over-turn coroutine in order and stops once the pool reaches 0,
	/// so slammers later in the list skip their turn damage.
	/// </summary>
	public IEnumerator DamageOverTurn() {
		if (!IsActive) {
			yield break;
		}
		foreach (SlammerPlayer player in players) {
			yield return StartCoroutine(player.DamageOverTurn());
			if (IsDead) {
				break;
			}
		}
	}

	/// <summary>
	/// Runs even while inactive; the penalty flag is passed to every slammer before the controller
	/// is told.
	/// </summary>
	public void TurnElapsed(bool penalty = false) {
		foreach (SlammerPlayer player in players) {
			player.TurnElapsed(penalty);
		}
		if (Controller) {
			Controller.TurnElapsed ();
		}
	}

	/// <summary>
	/// True when every slammer has attacked, and also when the party is empty.
	/// </summary>
	public bool IsTurnEnd() {
		bool end = true;
		foreach (SlammerPlayer player in players) {
			if (!player.IsAttacked) {
				end = false;
				break;
			}
		}
		return end;
	}

	public void ResetCondition() {
		foreach(SlammerPlayer player in players) {
			player.ResetCondition();
		}
	}

	public void ResetCombo() {
		foreach(SlammerPlayer player in players) {
			player.ResetCombo();
		}
	}

	public void HidePlayer() {
		foreach(SlammerPlayer player in players) {
			player.HideSlammer();
		}
	}

	public SlammerPlayer GetPlayerOfNo(int playerNo) {
		return players.Find(x => x.PlayerNo == playerNo);
	}

	public void WinningMove() {
		foreach (SlammerPlayer player in players) {
			player.WinningMove();
		}
	}

	/// <summary>
	/// Private per-player overload used by GetAttacker and ChangeAttacker; it only highlights the
	/// icon, unlike the public coroutine of the same name.
	/// </summary>
	void ReadyAttack(int playerNo) {
		switch (playerNo) {
		case 1:
			MainPlayerIcon.ReadyAttack();
			break;
		case 2:
			Sub1PlayerIcon.ReadyAttack();
			break;
		case 3:
			Sub2PlayerIcon.ReadyAttack();
			break;
		case 4:
			HelperPlayerIcon.ReadyAttack();
			break;
		}
	}

	/// <summary>
	/// Resets world position and rotation and local scale after parenting; the returned component
	/// is what SetupPlayers calls Init on.
	/// </summary>
	SlammerPlayer GeneratePlayer() {
		GameObject generate = Instantiate(Prefab_SlammerPlayer);
		generate.transform.SetParent(Parent_SlammerPlayer);
		generate.transform.position = Vector3.zero;
		generate.transform.rotation = Quaternion.identity;
		generate.transform.localScale = Vector3.one;
		return generate.GetComponent<SlammerPlayer>();
	}

	/// <summary>
	/// Ignored while inactive; each target's PlayerNo selects the icon that shows the effect.
	/// </summary>
	public void ShowEffectBuffAttack(List<SlammerComponent> targets) {
		if (!IsActive) {
			return;
		}
		foreach (SlammerComponent component in targets) {
			ShowEffectBuffAttack(component.PlayerNo);
		}
	}

	void ShowEffectBuffAttack(int playerNo) {
		switch (playerNo) {
		case 1:
			MainPlayerIcon.ShowBuffAttack();
			break;
		case 2:
			Sub1PlayerIcon.ShowBuffAttack();
			break;
		case 3:
			Sub2PlayerIcon.ShowBuffAttack();
			break;
		case 4:
			HelperPlayerIcon.ShowBuffAttack();
			break;
		}
	}

	public void ShowEffectBuff(List<SlammerComponent> targets) {
		if (!IsActive) {
			return;
		}
		foreach(SlammerComponent component in targets) {
			ShowEffectBuff(component.PlayerNo);
		}
	}

	void ShowEffectBuff(int playerNo) {
		switch (playerNo) {
		case 1:
			MainPlayerIcon.ShowEffectBuff();
			break;
		case 2:
			Sub1PlayerIcon.ShowEffectBuff();
			break;
		case 3:
			Sub2PlayerIcon.ShowEffectBuff();
			break;
		case 4:
			HelperPlayerIcon.ShowEffectBuff();
			break;
		}
	}

	public void ShowEffectEnchant(List<SlammerComponent> targets) {
		if (!IsActive) {
			return;
		}
		foreach(SlammerComponent component in targets) {
			ShowEffectEnchant(component.PlayerNo);
		}
	}

	void ShowEffectEnchant(int playerNo) {
		switch (playerNo) {
		case 1:
			MainPlayerIcon.ShowEnchant();
			break;
		case 2:
			Sub1PlayerIcon.ShowEnchant();
			break;
		case 3:
			Sub2PlayerIcon.ShowEnchant();
			break;
		case 4:
			HelperPlayerIcon.ShowEnchant();
			break;
		}
	}

	/// <summary>
	/// Channels are written as byte values over 0xFF to get Unity's 0 to 1 range; alpha defaults to
	/// 1.
	/// </summary>
	public Color HealTextColor = new Color(1, (float)0xC0 / 0xFF, (float)0xCB / 0xFF);
	/// <summary>
	/// Does nothing without PlayerInfo; the amount is formatted with N0, so it has group separators
	/// and no decimals, and is prefixed with a plus sign.
	/// </summary>
	public void ShowEffectRecovery(int healValue) {
		if (PlayerInfo) {
			Singleton<NLParticleManager>.Instance.GenerateRecoveryUIEffect(PlayerInfo.CenterPosition);
			Singleton<NLParticleManager>.Instance.GenerateFlyTextUI("+" + healValue.ToString("N0"), PlayerInfo.HPSliderPosition, HealTextColor, 35);
		}
	}
}
