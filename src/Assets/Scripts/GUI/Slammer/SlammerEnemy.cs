/*
 * Drives one enemy in a slammer battle. Init loads the enemy's data, texture and slammer body,
 * sets up to five recast timers and a floating info panel, and keeps the enemy hidden until
 * AppearStage shows it. Each turn, ActionTurnElapsed counts the timers down and returns
 * SlammerEnemyAction objects, whose Action hands back the enumerator from Attack to start the
 * matching slammer action. Hits come from the slammer's damageHandler into Damage. At zero HP,
 * Damage raises asphyxiaHandler, and after a second it rolls drops and raises deadHandler. The
 * isActive flag is set only at the end of a complete Init, and most calls check it first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds one queued enemy action: the enemy, which recast slot (1 to 5) fired, and the action type
/// to run.
/// </summary>
public class SlammerEnemyAction
{
	public SlammerEnemy Enemy;
	public int RecastNo;
	public EnemyActionTypes ActionType;


	public SlammerEnemyAction(SlammerEnemy enemy, int recastNo, EnemyActionTypes actionType)
	{
		Enemy = enemy;
		RecastNo = recastNo;
		ActionType = actionType;
	}


	/// <summary>
	/// Returns the enumerator from the enemy's Attack without running it, so the caller must run
	/// it. It is null for an action type that Attack does not handle.
	/// </summary>
	public IEnumerator Action()
	{
		return Enemy.Attack(ActionType, RecastNo);
	}
}


public class SlammerEnemyDrop
{
	public int UnitId;
	public float DropRate;


	public SlammerEnemyDrop(int unitId, float dropRate)
	{
		UnitId = unitId;
		DropRate = dropRate;
	}


	/// <summary>
	/// A rate of exactly zero never drops. Otherwise Random.value, which lies in 0 to 1, is
	/// compared inclusively, so a rate of 1 always drops.
	/// </summary>
	public bool IsDrop()
	{
		if(DropRate == 0.00f)
			return false;

		return Random.value <= DropRate;
	}
}


public class SlammerEnemy : MonoBehaviour
{
	public delegate void DamageHandler();
	public event DamageHandler damageHandler;

	public delegate void Deadhandler(SlammerEnemy enemy);
	public event Deadhandler deadHandler;
	public event Deadhandler asphyxiaHandler;

	public GameObject Prefab_EnemyInfo;

	protected BattleEnemyInfo battleEnemyInfo;

	protected SlammerComponent slammer;
	public SlammerComponent Slammer
	{
		get
		{
			return slammer;
		}
	}

	protected bool generateCompleted = false;
	public bool GeneratCompleted
	{
		get
		{
			return generateCompleted;
		}
	}

	protected List<SlammerEnemyDrop> dropList = new List<SlammerEnemyDrop>();
	protected int maxHp;
	protected int hp;
	public int Hp
	{
		get
		{
			return hp;
		}
	}

	protected bool isDead = false;
	public bool IsDead
	{
		get
		{
			return isDead;
		}
	}

	protected bool isAsphyxia = false;
	public bool IsAsphyxia
	{
		get
		{
			return isAsphyxia;
		}
	}

	protected bool isBoss;
	public bool IsBoss
	{
		get
		{
			return isBoss;
		}
	}

	public bool IsParalysis
	{
		get
		{
			if(slammer)
				return slammer.IsParalysis;

			return false;
		}
	}

	protected EnemyData enemyData;
	public EnemyData Data
	{
		get
		{
			return enemyData;
		}
	}

	/// <summary>
	/// A null count means that recast slot has no action. Otherwise it holds the turns left before
	/// that slot's action fires.
	/// </summary>
	protected int? recast1Count;
	protected int? recast2Count;
	protected int? recast3Count;
	protected int? recast4Count;
	protected int? recast5Count;

	/// <summary>
	/// Slots 1 to 5 take the first five entries of the data's action list, in order.
	/// </summary>
	protected EnemyAction recast1Action;
	protected EnemyAction recast2Action;
	protected EnemyAction recast3Action;
	protected EnemyAction recast4Action;
	protected EnemyAction recast5Action;

	/// <summary>
	/// Set only when Init completes and cleared by lethal damage or Dead. While it is false, turn,
	/// heal, damage and position updates do nothing.
	/// </summary>
	protected bool isActive = false;

	protected UnitCharacterData unit = null;

	/// <summary>
	/// A coroutine that stops early when the data or its unit cannot be found. It then leaves
	/// generateCompleted and isActive false, so the enemy stays inert.
	/// </summary>
	public IEnumerator Init(EnemyData data, bool revive = false)
	{
		generateCompleted = false;

		enemyData = data;

		if(enemyData == null)
			yield break;

		unit = Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(enemyData.UnitID);

		if(unit == null)
			yield break;

		var textureRequest = Singleton<NLResourceManager>.Instance.GetEnemyMaterialTexture(unit.CharacterParam.character_id);

		yield return StartCoroutine(textureRequest);

		// If the loaded result is not a ResourceLoadTexture, the empty enemy texture is used
		// instead.
		var response = textureRequest.Current as ResourceLoadTexture;

		Texture slammerTexture = null;

		if (response == null)
		{
			slammerTexture = Singleton<NLResourceManager>.Instance.EmptyEnemyTexture;
		}
		else
		{
			slammerTexture = response.LoadTexture;
		}

		slammer = Singleton<BattleBridgeManager>.Instance.GenerateSlammer(this.transform, enemyData, unit);
		// From here on, hits reported by the slammer reach Damage.
		slammer.damageHandler += Damage;

		slammer.SetMaterialTexture(slammerTexture);
		slammer.IsForcedHealDrop = enemyData.IsForcedHealDrop;

		hp = enemyData.Hp;
		maxHp = hp;
		isBoss = enemyData.IsBoss;

		recast1Action = enemyData.ActionList.Count > 0 ? enemyData.ActionList[0] : null;
		recast2Action = enemyData.ActionList.Count > 1 ? enemyData.ActionList[1] : null;
		recast3Action = enemyData.ActionList.Count > 2 ? enemyData.ActionList[2] : null;
		recast4Action = enemyData.ActionList.Count > 3 ? enemyData.ActionList[3] : null;
		recast5Action = enemyData.ActionList.Count > 4 ? enemyData.ActionList[4] : null;

		recast1Count = null;
		recast2Count = null;
		recast3Count = null;
		recast4Count = null;
		recast5Count = null;

		// Each timer starts at its action's Turn value, so an action with Turn 3 first fires on
		// the third counted turn.
		if(recast1Action != null)
			recast1Count = recast1Action.Turn;

		if(recast2Action != null)
			recast2Count = recast2Action.Turn;

		if(recast3Action != null)
			recast3Count = recast3Action.Turn;

		if(recast4Action != null)
			recast4Count = recast4Action.Turn;

		if(recast5Action != null)
			recast5Count = recast5Action.Turn;

		dropList = new List<SlammerEnemyDrop>();

		// A revived enemy gets an empty drop list, so it cannot drop units again.
		if(!revive)
		{
			foreach(var drop in enemyData.DropList)
			{
				dropList.Add(new SlammerEnemyDrop(drop.UnitID, drop.DropRate));
			}
		}

		var enemyInfo = Instantiate(Prefab_EnemyInfo);
		enemyInfo.transform.SetParent(Singleton<BattleBridgeManager>.Instance.Canvas_SlammerInfo);

		var rt = enemyInfo.GetComponent<RectTransform>();
		rt.localScale = Vector3.one;
		var slammerTransform = slammer.transform;
		var uiPosition = new Vector3(slammerTransform.position.x, slammerTransform.position.y, slammerTransform.position.z);
		rt.position = Singleton<BattleBridgeManager>.Instance.WorldToScreenPoint(uiPosition);

		battleEnemyInfo = enemyInfo.GetComponent<BattleEnemyInfo>();

		float infoSize = 1f;

		// SlammerSize 1 scales the info panel by 1.5, SlammerSize 2 by 2, and any other size keeps
		// 1.
		if(data.SlammerSize == 1)
		{
			infoSize = 1.5f;
		}
		else if(data.SlammerSize == 2)
		{
			infoSize = 2f;
		}

		battleEnemyInfo.Init(hp, recast1Count, recast2Count, recast3Count, recast4Count, recast5Count, infoSize);

		// The body and panel stay hidden until AppearStage shows them.
		HideSlammer();

		isDead = false;
		isAsphyxia = false;

		generateCompleted = true;

		isActive = true;
	}


	public IEnumerator AppearStage()
	{
		if(!isActive)
			yield break;

		if(slammer)
		{
			// The spawn effect is placed at height 1, shifted along z by half the slammer's z
			// scale. It plays half a second before the slammer appears.
			Singleton<NLParticleManager>.Instance.GenerateSpawnEffect(new Vector3(slammer.transform.position.x, 1f, slammer.transform.position.z - slammer.transform.localScale.z / 2f), IsBoss);

			yield return new WaitForSeconds(0.5f);

			slammer.OutOfSlammer();
			slammer.ShowSlammer();
		}

		if(battleEnemyInfo)
		{
			battleEnemyInfo.Show();
		}
	}


	/// <summary>
	/// Is the sleep.
	/// </summary>
	/// <returns><c>true</c>, if sleep was ised, <c>false</c> otherwise.</returns>
	public bool IsSleep()
	{
		// Treated as asleep when dead, asphyxiated or without a slammer body. Otherwise the
		// slammer's own sleep state decides.
		if(IsDead || IsAsphyxia)
			return true;

		if(slammer)
			return slammer.IsSleep;

		return true;
	}


	/// <summary>
	/// Hides the slammer.
	/// </summary>
	public void HideSlammer()
	{
		if(slammer)
			slammer.HideSlammer();

		if(battleEnemyInfo)
			battleEnemyInfo.Hide();
	}


	/// <summary>
	/// Paralysiss the move.
	/// </summary>
	public void ParalysisMove()
	{
		if(!isActive)
			return;

		if(slammer)
			slammer.ParalysisMove(0.9f);
	}


	/// <summary>
	/// Damages the over turn.
	/// </summary>
	/// <returns>The over turn.</returns>
	public IEnumerator DamageOverTurn()
	{
		if(!isActive)
			yield break;
		
		if(slammer)
		{
			yield return StartCoroutine(slammer.DamageOverTurn());
		}
	}


	public void TurnElapsed()
	{
		if(!isActive)
			return;
		
		if(slammer)
			slammer.TurnElapsed();
	}


	public List<SlammerEnemyAction> ActionTurnElapsed()
	{
		var actionList = new List<SlammerEnemyAction>();

		// An inactive or stunned enemy returns an empty list and its timers do not advance that
		// turn.
		if(!isActive)
			return actionList;

		if(slammer.IsStun)
			return actionList;

		if(recast1Count.HasValue)
			recast1Count = recast1Count - 1;

		if(recast2Count.HasValue)
			recast2Count = recast2Count - 1;

		if(recast3Count.HasValue)
			recast3Count = recast3Count - 1;

		if(recast4Count.HasValue)
			recast4Count = recast4Count - 1;

		if(recast5Count.HasValue)
			recast5Count = recast5Count - 1;


		// The panel gets the counts after the decrement, so a timer that fires this turn shows
		// zero or less before it is reloaded below.
		if(battleEnemyInfo)
			battleEnemyInfo.SetRecast(recast1Count, recast2Count, recast3Count, recast4Count, recast5Count);

		// Each slot that reaches zero or less is reloaded to its Turn value and queued, in slot
		// order 1 to 5. For example, Turn 2 fires on every second counted turn, and Turn 0 or less
		// fires on every turn.
		if(recast1Action != null)
		{
			if(recast1Count.HasValue && recast1Count.Value <= 0)
			{
				recast1Count = recast1Action.Turn;
				actionList.Add(new SlammerEnemyAction(this, 1, recast1Action.ActionType));
			}
		}

		if(recast2Action != null)
		{
			if(recast2Count.HasValue && recast2Count.Value <= 0)
			{
				recast2Count = recast2Action.Turn;
				actionList.Add(new SlammerEnemyAction(this, 2, recast2Action.ActionType));
			}
		}

		if(recast3Action != null)
		{
			if(recast3Count.HasValue && recast3Count.Value <= 0)
			{
				recast3Count = recast3Action.Turn;
				actionList.Add(new SlammerEnemyAction(this, 3, recast3Action.ActionType));
			}
		}

		if(recast4Action != null)
		{
			if(recast4Count.HasValue && recast4Count.Value <= 0)
			{
				recast4Count = recast4Action.Turn;
				actionList.Add(new SlammerEnemyAction(this, 4, recast4Action.ActionType));
			}
		}

		if(recast5Action != null)
		{
			if(recast5Count.HasValue && recast5Count.Value <= 0)
			{
				recast5Count = recast5Action.Turn;
				actionList.Add(new SlammerEnemyAction(this, 5, recast5Action.ActionType));
			}
		}

		return actionList;
	}


	public void ResetCondition()
	{
		if(slammer)
			slammer.ResetCondition();
	}


	/// <summary>
	/// Attack with the specified action type.
	/// </summary>
	/// <returns>The attack.</returns>
	/// <param name="actionType">Action type.</param>
	/// <param name="recastNo">Recast number.</param>
	public IEnumerator Attack(EnemyActionTypes actionType, int recastNo)
	{
		// This method does not yield, so ResetObverse and the panel's attack display run at call
		// time, even though the chosen slammer action runs only when the caller runs the returned
		// enumerator.
		slammer.ResetObverse();

		if(battleEnemyInfo)
			battleEnemyInfo.Attack(recastNo);

		IEnumerator response = null;

		// Each action type maps to the slammer action of the same number. Any other value returns
		// null.
		switch(actionType)
		{
			case EnemyActionTypes.Action1:
				response = slammer.EnemyAction1();
				break;
			case EnemyActionTypes.Action2:
				response = slammer.EnemyAction2();
				break;
			case EnemyActionTypes.Action3:
				response = slammer.EnemyAction3();
				break;
			case EnemyActionTypes.Action4:
				response = slammer.EnemyAction4();
				break;
			case EnemyActionTypes.Action5:
				response = slammer.EnemyAction5();
				break;
			case EnemyActionTypes.Action6:
				response = slammer.EnemyAction6();
				break;
			case EnemyActionTypes.Action7:
				response = slammer.EnemyAction7();
				break;
			case EnemyActionTypes.Action8:
				response = slammer.EnemyAction8();
				break;
			case EnemyActionTypes.Action9:
				response = slammer.EnemyAction9();
				break;
			case EnemyActionTypes.Action10:
				response = slammer.EnemyAction10();
				break;
			case EnemyActionTypes.Action11:
				response = slammer.EnemyAction11();
				break;
			case EnemyActionTypes.Action12:
				response = slammer.EnemyAction12();
				break;
			case EnemyActionTypes.Action13:
				response = slammer.EnemyAction13();
				break;
			case EnemyActionTypes.Action14:
				response = slammer.EnemyAction14();
				break;
			case EnemyActionTypes.Action15:
				response = slammer.EnemyAction15();
				break;
			case EnemyActionTypes.Action16:
				response = slammer.EnemyAction16();
				break;
			case EnemyActionTypes.Action17:
				response = slammer.EnemyAction17();
				break;
			case EnemyActionTypes.Action18:
				response = slammer.EnemyAction18();
				break;
			case EnemyActionTypes.Action19:
				response = slammer.EnemyAction19();
				break;
			case EnemyActionTypes.Action20:
				response = slammer.EnemyAction20();
				break;
			case EnemyActionTypes.Action21:
				response = slammer.EnemyAction21();
				break;
			case EnemyActionTypes.Action22:
				response = slammer.EnemyAction22();
				break;
			case EnemyActionTypes.Action23:
				response = slammer.EnemyAction23();
				break;
			case EnemyActionTypes.Action24:
				response = slammer.EnemyAction24();
				break;
			case EnemyActionTypes.Action25:
				response = slammer.EnemyAction25();
				break;
			case EnemyActionTypes.Action26:
				response = slammer.EnemyAction26();
				break;
			case EnemyActionTypes.Action27:
				response = slammer.EnemyAction27();
				break;
			case EnemyActionTypes.Action28:
				response = slammer.EnemyAction28();
				break;
			case EnemyActionTypes.Action29:
				response = slammer.EnemyAction29();
				break;
			case EnemyActionTypes.Action30:
				response = slammer.EnemyAction30();
				break;
			case EnemyActionTypes.Action31:
				response = slammer.EnemyAction31();
				break;
			case EnemyActionTypes.Action32:
				response = slammer.EnemyAction32();
				break;
			case EnemyActionTypes.Action33:
				response = slammer.EnemyAction33();
				break;
			case EnemyActionTypes.Action34:
				response = slammer.EnemyAction34();
				break;
			case EnemyActionTypes.Action35:
				response = slammer.EnemyAction35();
				break;
			case EnemyActionTypes.Action36:
				response = slammer.EnemyAction36();
				break;
			case EnemyActionTypes.Action37:
				response = slammer.EnemyAction37();
				break;
			case EnemyActionTypes.Action38:
				response = slammer.EnemyAction38();
				break;
			case EnemyActionTypes.Action39:
				response = slammer.EnemyAction39();
				break;
			case EnemyActionTypes.Action40:
				response = slammer.EnemyAction40();
				break;
			default:
				response = null;
				break;
		}

		return response;
	}


	public void AttackRecast(int recastNo)
	{
		if(battleEnemyInfo)
			battleEnemyInfo.Attack(recastNo);
	}


	/// <summary>
	/// The slot's current count is passed on, which is the reloaded Turn value when
	/// ActionTurnElapsed has just fired that slot. Slot numbers outside 1 to 5 do nothing.
	/// </summary>
	public void FinishAttackRecast(int recastNo)
	{
		if(battleEnemyInfo)
		{
			switch(recastNo)
			{
				case 1:
					battleEnemyInfo.FinishAttack(recastNo, recast1Count);
					break;
				case 2:
					battleEnemyInfo.FinishAttack(recastNo, recast2Count);
					break;
				case 3:
					battleEnemyInfo.FinishAttack(recastNo, recast3Count);
					break;
				case 4:
					battleEnemyInfo.FinishAttack(recastNo, recast4Count);
					break;
				case 5:
					battleEnemyInfo.FinishAttack(recastNo, recast5Count);
					break;
			}
		}
	}


	public void ResetRecast()
	{
		if(battleEnemyInfo)
			battleEnemyInfo.SetRecast(recast1Count, recast2Count, recast3Count, recast4Count, recast5Count);
	}


	public void SlammerDestroy()
	{
		// Dead runs first, so the info panel is destroyed and the state is marked dead before the
		// body goes. Clearing the events afterwards drops all subscribers.
		Dead();

		if(slammer)
		{
			slammer.SlammerDestroy();
		}

		slammer = null;

		damageHandler = null;
		deadHandler = null;
		asphyxiaHandler = null;

		Destroy(this.gameObject);
	}


	/// <summary>
	/// Returns false and heals nothing when inactive. HP is capped at maxHp, but the floating text
	/// shows the full requested amount.
	/// </summary>
	public bool HealFixedValue(int heal)
	{
		if(!isActive)
			return false;

		hp += heal;
		if(hp > maxHp)
		{
			hp = maxHp;
		}

		Singleton<NLParticleManager>.Instance.GenerateFlyText(string.Format("+{0}", heal.ToString("N0")),
			slammer.transform.position, Singleton<EnemyManager>.Instance.HealTextColor, 28);

		if(battleEnemyInfo)
		{
			battleEnemyInfo.SetHp(hp);
		}

		return true;
	}


	public bool Heal(float healRatio)
	{
		if(!isActive)
			return false;
		
		// The amount is truncated. For example, maxHp 1000 with ratio 0.25 heals 250, and ratio
		// 0.0015 heals 1, since 1.5 is cut down to 1.
		var heal = (int)((float)maxHp * healRatio);
		hp += heal;
		if(hp > maxHp)
		{
			hp = maxHp;
		}

		Singleton<NLParticleManager>.Instance.GenerateFlyText(string.Format("+{0}", heal.ToString("N0")),
			slammer.transform.position, Singleton<EnemyManager>.Instance.HealTextColor, 28);

		if(battleEnemyInfo)
		{
			battleEnemyInfo.SetHp(hp);
		}

		return true;
	}


	/// <summary>
	/// Called through the slammer's damageHandler. HP is clamped at zero, and damageHandler is
	/// raised on every hit, including the lethal one.
	/// </summary>
	private void Damage(int damage)
	{
		if(!isActive)
			return;
		
		hp -= damage;
		if(hp < 0)
		{
			hp = 0;
		}

		if(battleEnemyInfo)
			battleEnemyInfo.SetHp(hp);

		if(damageHandler != null)
			damageHandler();

		// The lethal hit clears isActive, so later hits and heals are ignored and the death
		// sequence starts only once. asphyxiaHandler fires now, and deadHandler about a second
		// later from DeadEffect.
		if(hp <= 0)
		{
			isAsphyxia = true;
			isActive = false;

			if(battleEnemyInfo)
				battleEnemyInfo.HideInfo();
			
			if(slammer)
				slammer.Asphyxia();

			if(asphyxiaHandler != null)
				asphyxiaHandler(this);

			StartCoroutine(DeadEffect());
		}
	}

	private IEnumerator DeadEffect()
	{
		yield return new WaitForSeconds(1f);
		
		Singleton<NLParticleManager>.Instance.GenerateDeadEffect(new Vector3(slammer.transform.position.x, slammer.transform.position.y + 1f, slammer.transform.position.z));
		
		// Entries are tried in list order with a strict comparison. The first success drops its
		// unit and stops, so at most one unit drops.
		foreach(var drop in dropList)
		{
			if(drop.DropRate <= 0.00f)
				continue;
			
			if(Random.value < drop.DropRate)
			{
				Singleton<BattleBridgeManager>.Instance.DropUnit(drop.UnitId, slammer.transform.position);
				break;
			}
		}
		
		Dead();
		
		if(deadHandler != null)
			deadHandler(this);
	}

	private void Dead()
	{
		isActive = false;
		isDead = true;

		if(battleEnemyInfo)
			battleEnemyInfo.DestroyInfo();

		if(slammer)
			slammer.Dead();
		
		// Clearing the reference makes later panel calls skip, since they all check it first.
		battleEnemyInfo = null;
	}


	/// <summary>
	/// Each frame while active, the info panel is moved to the screen point of the slammer's world
	/// position.
	/// </summary>
	void Update()
	{
		if(!isActive)
			return;

		if(battleEnemyInfo && slammer)
		{
			var slammerTransform = slammer.transform;
			var position = new Vector3(slammerTransform.position.x, slammerTransform.position.y, slammerTransform.position.z);
			battleEnemyInfo.SetPosition(Singleton<BattleBridgeManager>.Instance.WorldToScreenPoint(position));
		}
	}
}
