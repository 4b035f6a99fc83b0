/*
 * Turns touch input during the player turn into slammer attacks. ReadyAttack takes the first
 * attacker from PlayerManager and enables control. A finger down aims the attacker above the
 * touched field point, and a tap or swipe on the field fires there. A tap on a player icon
 * switches the attacker, and a swipe that starts on an icon fires that player's skill. After each
 * shot the next attacker is requested; once none remain, a coroutine waits for the slammers to
 * stop and then calls FinishPlayerAttack.
 */
using UnityEngine;
using System.Collections;
using Lean;

/// <summary>
///   プレイヤーターンの操作
///   フィールドをタップ（またはフリック）した位置に攻撃するスラマーを落とす。
///   プレイヤーアイコンのタップで攻撃するスラマーを切り替え、アイコンからのスワイプでスキルを発動する。
///   全員の攻撃が終わり、スラマーが止まったら戦闘マネージャーにプレイヤー攻撃終了を伝える。
/// </summary>
public class BattleController : MonoBehaviour {

	/// <summary>
	///   攻撃前にスラマーを構える高さ
	/// </summary>
	[SerializeField]
	float aimHeight = 20.0f;

	/// <summary>
	///   フィールド（地面）の高さ
	/// </summary>
	[SerializeField]
	float fieldHeight = 0.0f;

	/// <summary>
	///   狙える範囲（x, z）
	/// </summary>
	[SerializeField]
	Vector2 fieldMin = new Vector2(12.0f, 12.0f);
	/// <summary>
	/// Together with fieldMin, this is the rectangle every aim point is clamped into. Its y
	/// component holds the z range.
	/// </summary>
	[SerializeField]
	Vector2 fieldMax = new Vector2(28.0f, 28.0f);

	/// <summary>
	///   最後の攻撃から停止判定を始めるまでの時間
	/// </summary>
	[SerializeField]
	float settleTime = 1.0f;

	/// <summary>
	///   スラマーの停止を待つ最長時間
	/// </summary>
	[SerializeField]
	float sleepTimeout = 15.0f;

	/// <summary>
	///   戦闘マネージャー ※ 未設定時はシーンから探す
	/// </summary>
	[SerializeField]
	IBattleManager battleManager;

	/// <summary>
	/// The slammer that fires next. It is null while control is off or once every player has
	/// attacked.
	/// </summary>
	SlammerPlayer attacker;
	bool isControl;
	Coroutine finishCoroutine;

	IBattleManager BattleManager {
		get {
			if (battleManager == null) {
				battleManager = FindObjectOfType<IBattleManager>();
			}
			return battleManager;
		}
	}

	bool IsPlayerTurn {
		get {
			return BattleManager != null && BattleManager.PlayerTurn;
		}
	}

	/// <summary>
	///   操作を受け付けるか
	/// </summary>
	bool CanControl {
		// Input is accepted only while control is on, an attacker exists, the manager is active on
		// the player turn, and PlayerManager does not report the players dead.
		get {
			if (!isControl || attacker == null) {
				return false;
			}
			if (BattleManager == null || !BattleManager.IsActive || !BattleManager.PlayerTurn) {
				return false;
			}
			return !Singleton<PlayerManager>.Instance.IsDead;
		}
	}

	void OnEnable() {
		// Handlers are added here and removed in OnDisable, so a disabled controller receives no
		// touch events.
		LeanTouch.OnFingerDown  += OnFingerDown;
		LeanTouch.OnFingerTap   += OnFingerTap;
		LeanTouch.OnFingerSwipe += OnFingerSwipe;
	}

	void OnDisable() {
		LeanTouch.OnFingerDown  -= OnFingerDown;
		LeanTouch.OnFingerTap   -= OnFingerTap;
		LeanTouch.OnFingerSwipe -= OnFingerSwipe;
		isControl = false;
	}

	/// <summary>
	///   攻撃可能になった（プレイヤーターン開始）
	/// </summary>
	public void ReadyAttack() {
		StopFinish();
		isControl = false;
		attacker = null;
		// The state is cleared before the enabled check, so even a disabled controller drops its
		// previous attacker.
		if (!isActiveAndEnabled) {
			return;
		}

		PlayerManager manager = Singleton<PlayerManager>.Instance;
		if (manager == null || !manager.IsActive) {
			return;
		}

		attacker = manager.GetAttacker();
		if (attacker == null) {
			// 全員麻痺などで攻撃できるスラマーがいない
			StartFinish();
			return;
		}
		isControl = true;
	}

	/// <summary>
	///   ターン経過（プレイヤーターンの終了）
	/// </summary>
	public void TurnElapsed() {
		StopFinish();
		isControl = false;
		attacker = null;
	}

	void OnFingerDown(LeanFinger finger) {
		if (!CanControl) {
			return;
		}
		// A touch that starts on GUI or on a player icon does not aim. Icon taps and skill swipes
		// therefore leave the attacker's aim alone.
		if (finger.IsOverGui || GetIcon(finger.StartScreenPosition) != null) {
			return;
		}

		// 指の位置の上に構える
		Vector3 point;
		if (ScreenToField(finger, out point)) {
			Aim(point);
		}
	}

	void OnFingerTap(LeanFinger finger) {
		// アイコンのタップ：攻撃するスラマーの切り替え、フィールドのタップ：その位置に攻撃
		Touched(finger, finger.ScreenPosition, ChangeAttacker);
	}

	void OnFingerSwipe(LeanFinger finger) {
		// アイコンからのスワイプ：スキル発動、フィールドのフリック：指を離した位置に攻撃
		Touched(finger, finger.StartScreenPosition, SkillFire);
	}

	/// <summary>
	/// Taps look for an icon at the release position, and swipes look for one at the start
	/// position. An icon hit is handled before the GUI check, so only touches that miss both icons
	/// and other GUI reach the field.
	/// </summary>
	void Touched(LeanFinger finger, Vector2 iconPosition, System.Action<int> iconTouched) {
		if (!CanControl) {
			return;
		}
		BattlePlayerIcon icon = GetIcon(iconPosition);
		if (icon != null) {
			iconTouched(icon.PlayerNo);
			return;
		}
		if (finger.IsOverGui) {
			return;
		}
		Vector3 point;
		if (ScreenToField(finger, out point)) {
			Attack(point);
		}
	}

	/// <summary>
	///   攻撃するスラマーを指定位置の上に構える
	/// </summary>
	void Aim(Vector3 point) {
		// The attacker hovers at aimHeight straight above the clamped field point.
		Vector3 aimPosition = new Vector3(point.x, aimHeight, point.z);
		attacker.ReadyAttack(aimPosition);
		attacker.LockOn(aimPosition);
	}

	/// <summary>
	///   指定位置に攻撃し、次のスラマーへ
	/// </summary>
	void Attack(Vector3 point) {
		PlayerManager manager = Singleton<PlayerManager>.Instance;

		// The attacker is re-aimed at the release point before firing, so a flick fires where the
		// finger lifted, not where it went down.
		Aim(point);
		attacker.Fire();
		// FinishAttack is called before GetAttacker. When GetAttacker then returns null, input
		// stops and the wait for slammers to stop begins.
		manager.FinishAttack(attacker.PlayerNo);

		attacker = manager.GetAttacker();
		if (attacker == null) {
			// 全員攻撃した
			isControl = false;
			StartFinish();
		}
	}

	void ChangeAttacker(int playerNo) {
		// Tapping the current attacker's icon does nothing. An icon whose player GetAttacker does
		// not return is also ignored.
		if (attacker.PlayerNo == playerNo) {
			return;
		}
		PlayerManager manager = Singleton<PlayerManager>.Instance;
		SlammerPlayer next = manager.GetAttacker(playerNo);
		if (next == null) {
			return;
		}
		manager.ChangeAttacker(attacker.PlayerNo, playerNo);
		attacker = next;
	}

	void SkillFire(int playerNo) {
		PlayerManager manager = Singleton<PlayerManager>.Instance;
		SlammerPlayer player = manager.GetAttacker(playerNo);
		// A skill fires only for a player that GetAttacker returns and whose SkillReady is set.
		// The current attacker does not change.
		if (player == null || !player.SkillReady) {
			return;
		}
		manager.SkillFire(playerNo);
	}

	void StartFinish() {
		// Any earlier wait is cancelled first, so at most one finish coroutine runs at a time.
		StopFinish();
		finishCoroutine = StartCoroutine(WaitFinishAttack());
	}

	void StopFinish() {
		if (finishCoroutine != null) {
			StopCoroutine(finishCoroutine);
			finishCoroutine = null;
		}
	}

	/// <summary>
	///   スラマーが止まるのを待ってプレイヤー攻撃終了
	/// </summary>
	IEnumerator WaitFinishAttack() {
		// After settleTime, all slammers are polled every 0.1 s. Once sleepTimeout (15 s by
		// default) passes, the attack finishes even if something is still moving.
		yield return new WaitForSeconds(settleTime);

		float limitTime = Time.time + sleepTimeout;
		while (!IsAllSleep() && Time.time < limitTime) {
			// If the player turn ends while waiting, the coroutine quits without reporting
			// anything.
			if (!IsPlayerTurn) {
				// ステージクリア等でターンが終わった
				finishCoroutine = null;
				yield break;
			}
			yield return new WaitForSeconds(0.1f);
		}

		// ポーズ中は待機
		while (BattleManager != null && BattleManager.IsPause) {
			yield return null;
		}

		finishCoroutine = null;
		// Nothing is reported if the turn ended during the pause wait or the players are dead.
		if (!IsPlayerTurn || Singleton<PlayerManager>.Instance.IsDead) {
			yield break;
		}
		BattleManager.FinishPlayerAttack();
	}

	bool IsAllSleep() {
		if (!Singleton<PlayerManager>.Instance.CheckSleep()) {
			return false;
		}
		EnemyManager enemyManager = Singleton<EnemyManager>.Instance;
		// A missing EnemyManager counts as stopped, so only the players decide the check.
		return enemyManager == null || enemyManager.CheckSleep();
	}

	/// <summary>
	///   スクリーン座標の下にあるフィールド上の位置
	/// </summary>
	bool ScreenToField(LeanFinger finger, out Vector3 point) {
		// Two points on the touch ray, taken at distances 1 and 100, give its direction, and the
		// ray is cut with the plane y = fieldHeight. Example: near (20, 10, 5) and far (20, -90,
		// 105) give t = (0 - 10) / -100 = 0.1 and the point (20, 0, 15).
		Vector3 near = finger.GetWorldPosition(1.0f);
		Vector3 far  = finger.GetWorldPosition(100.0f);
		Vector3 direction = far - near;
		point = near;
		if (direction.sqrMagnitude < 0.0001f) {
			return false;
		}
		// A ray nearly parallel to the field keeps the near point. In either case x and z are
		// clamped into the field and y is set to fieldHeight.
		if (Mathf.Abs(direction.y) > 0.0001f) {
			point = near + direction * ((fieldHeight - near.y) / direction.y);
		}
		point.x = Mathf.Clamp(point.x, fieldMin.x, fieldMax.x);
		point.y = fieldHeight;
		point.z = Mathf.Clamp(point.z, fieldMin.y, fieldMax.y);
		return true;
	}

	/// <summary>
	///   スクリーン座標にあるプレイヤーアイコン
	/// </summary>
	BattlePlayerIcon GetIcon(Vector2 screenPosition) {
		PlayerManager manager = Singleton<PlayerManager>.Instance;
		if (manager == null) {
			return null;
		}
		// Icons are checked in the order main, sub1, sub2, helper. The first active icon with a
		// player number above 0 that contains the point is returned.
		BattlePlayerIcon[] icons = { manager.MainPlayerIcon, manager.Sub1PlayerIcon, manager.Sub2PlayerIcon, manager.HelperPlayerIcon };
		foreach (BattlePlayerIcon icon in icons) {
			if (icon && icon.isActiveAndEnabled && icon.PlayerNo > 0 && ContainsScreenPoint(icon.transform as RectTransform, screenPosition)) {
				return icon;
			}
		}
		return null;
	}

	static bool ContainsScreenPoint(RectTransform rect, Vector2 screenPosition) {
		if (rect == null) {
			return false;
		}
		// A raw screen position is mapped through the icon's transform. This matches its rect only
		// when world units equal screen pixels, as on a Screen Space Overlay canvas.
		Vector3 local = rect.InverseTransformPoint(screenPosition);
		return rect.rect.Contains(local);
	}
}
