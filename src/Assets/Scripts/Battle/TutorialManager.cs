/*
 * Runs a fixed, scripted tutorial battle as one long coroutine started from Start. It builds two
 * hard-coded enemy waves and a four-unit party, and loads sound effects, particles, deck images
 * and a background. It then plays the turns by aiming the party's attackers at set points and
 * firing them. Between steps it polls flags that button, tap and swipe handlers set, so player
 * input only moves the script forward; the aim points never come from the player. EnemyDead sets
 * the flag that ends the first wave, and TutorialEnd reports completion to the server before the
 * closing dialog appears.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using Lean;

/// <summary>
/// チュートリアル戦闘用
/// </summary>
public class TutorialManager : IBattleManager
{
	/// <summary>
	/// Shows numbered messages; ShowMessage and HideMessage drive it between the steps of the
	/// script.
	/// </summary>
	[SerializeField]
	private TutorialMessageController messageController;

	/// <summary>
	/// Activated once TutorialStart's call to TutorialEnd returns; GameStartButtonTapped hides it
	/// again before the scene changes to Main.
	/// </summary>
	[SerializeField]
	private GameObject endDialogWindow;

	/// <summary>
	/// Its main texture is replaced during loading with the stage background, or with the resource
	/// manager's empty battle texture if the request yields no texture.
	/// </summary>
	public Material BackGroundMaterial;

	public Text StageNameText;

	public Text QuestNameText;

	/// <summary>
	/// Advances a message. ShowMessage turns it on only after the message's wait time, and
	/// MessageSkipTapped turns it off.
	/// </summary>
	[SerializeField]
	private GameObject skipObject;

	/// <summary>
	/// Each of the four tap markers is placed at the screen point under one scripted aim. Its own
	/// Tapped handler hides it and releases the matching wait loop.
	/// </summary>
	[SerializeField]
	private GameObject firstTapObject;

	[SerializeField]
	private GameObject secondTapObject;

	[SerializeField]
	private GameObject thirdTapObject;

	[SerializeField]
	private GameObject fourthTapObject;

	/// <summary>
	/// Swipe prompt, moved to swipeTransform's position before the skill step and hidden once a
	/// swipe starts on a UI object tagged TutorialSwipe.
	/// </summary>
	[SerializeField]
	private GameObject swipeObject;

	[SerializeField]
	private Transform swipeTransform;

	/// <summary>
	/// Sound effects loaded and registered with the sound manager before the battle; a name whose
	/// load does not complete is not registered.
	/// </summary>
	[SerializeField]
	protected List<string> preloadSeAudioNames;

	/// <summary>
	/// False during loading and set true only after the first enemy wave appears; IsActive combines
	/// it with isPause.
	/// </summary>
	protected bool isActive;
	/// <summary>
	/// Set true at the start of each scripted player turn; cleared by the script after the first
	/// turn's attacks, or by FinishPlayerAttack.
	/// </summary>
	protected bool playerTurn;
	protected bool isPause;

	protected List<BattleData> battleList = new List<BattleData>();

	protected string questName;
	protected string stageName;
	protected int currentStage;
	protected int turnCount;

	protected UnitCoreData member1;
	protected UnitCoreData member2;
	protected UnitCoreData member3;
	protected UnitCoreData helperData;

	protected bool isEnemyDead; //敵が死亡したか
	/// <summary>
	/// ShowMessage sets isSkip to arm the skip button. MessageSkipTapped only counts a tap while it
	/// is set and then clears it, so one tap releases exactly one message.
	/// </summary>
	protected bool isMessageSkip; //メッセージスキップされたか
	protected bool isSkip; //スキップボタンが押されたか

	/// <summary>
	/// Each flag is set by its input handler and polled once per frame by a wait loop in
	/// TutorialStart.
	/// </summary>
	protected bool isFirstTapped;
	protected bool isSecondTapped;
	protected bool isThirdTapped;
	protected bool isFourthTapped;
	protected bool isSkillSwipe;

	/// <summary>
	/// Reads false while paused, even after the battle has started.
	/// </summary>
	public override bool IsActive
	{
		get { return isActive && !isPause; }
	}

	public override bool PlayerTurn
	{
		get { return playerTurn; }
	}

	public override bool IsPause
	{
		get { return isPause; }
	}

	void Awake()
	{
	}
		
	// Use this for initialization
	void Start()
	{
		// Sets the stage and quest labels and the turn count, then starts the tutorial coroutine;
		// StageNameText and QuestNameText must be assigned in the scene.
		questName = "スラマーバトル";
		stageName = "チュートリアル";
		StageNameText.text = stageName;
		QuestNameText.text = questName;
		turnCount = 1;

		StartCoroutine(TutorialStart());
	}

	/// <summary>
	/// チュートリアル開始処理
	/// </summary>
	/// <returns>The start.</returns>
	private IEnumerator TutorialStart()
	{
		// The loading overlay stays up until the party has been set up; the error exits leave
		// through BattleEndForError.
		Singleton<UIModalManager>.Instance.StartLoading();
		isActive = false;

		// currentStage stays 0 throughout; the second wave is taken directly from battleList[1].
		currentStage = 0;
		isFirstTapped = false;
		isSecondTapped = false;
		isThirdTapped = false;
		isSkillSwipe = false;
		isMessageSkip = false;
		isSkip = false;

		// Builds the two waves in order: battleList[0] is set up first, and battleList[1] only
		// after an enemy of the first wave dies.
		battleList = new List<BattleData>();
		var enemyList1 = new List<EnemyData>();
		var enemy1_1 = new EnemyData();
		enemy1_1.SetTutorialEnemyData(4, new Vector2(0, 0), 100, 100, 0, new List<EnemyAction> {
			new EnemyAction(EnemyActionTypes.Action1, 2)
		});
		enemyList1.Add(enemy1_1);

		var enemy1_2 = new EnemyData();
		enemy1_2.SetTutorialEnemyData(4, new Vector2(-3, 4), 1000, 100, 0, new List<EnemyAction> {
			new EnemyAction(EnemyActionTypes.Action1, 1)
		});
		enemyList1.Add(enemy1_2);

		var enemy1_3 = new EnemyData();
		enemy1_3.SetTutorialEnemyData(4, new Vector2(3, 4), 4000, 100, 1, new List<EnemyAction> {
			new EnemyAction(EnemyActionTypes.Action17, 1)
		});
		enemyList1.Add(enemy1_3);

		var battleData1 = new BattleData();
		battleData1.SetBattleData(1, enemyList1);
		battleList.Add(battleData1);

	
		var enemyList2 = new List<EnemyData>();
		var enemy2_1 = new EnemyData();
		enemy2_1.SetTutorialEnemyData(4, new Vector2(0, -2), 12000, 100, 0, new List<EnemyAction> {
			new EnemyAction(EnemyActionTypes.Action1, 2)
		});
		enemyList2.Add(enemy2_1);

		var enemy2_2 = new EnemyData();
		enemy2_2.SetTutorialEnemyData(4, new Vector2(-3, 4), 800, 100, 0, new List<EnemyAction> {
			new EnemyAction(EnemyActionTypes.Action1, 1)
		});
		enemyList2.Add(enemy2_2);

		var enemy2_3 = new EnemyData();
		enemy2_3.SetTutorialEnemyData(4, new Vector2(3, 4), 800, 100, 0, new List<EnemyAction> {
			new EnemyAction(EnemyActionTypes.Action17, 1)
		});
		enemyList2.Add(enemy2_3);

		var battleData2 = new BattleData();
		battleData2.SetBattleData(2, enemyList2);
		battleList.Add(battleData2);

		//1体目
		UnitCharacterData unit1CharacterData = Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(174);
		// Each of the four units is looked up by a fixed id and built from its minimum hp, attack
		// and heal values. A missing id sends the game back to the title scene.
		if(unit1CharacterData == null)
		{                                          
			BattleEndForError();
			yield break;
		}                                                                                                
		member1 = new UnitCoreData(unit1CharacterData.UnitId, unit1CharacterData.UnitParam.type_id, 1, unit1CharacterData.UnitParam.hp_min, unit1CharacterData.UnitParam.atk_min, unit1CharacterData.UnitParam.heal_min, 0, 0, 0, 1, unit1CharacterData);
		
		//2体目
		UnitCharacterData unit2CharacterData = Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(1);
		if(unit2CharacterData == null)
		{                                          
			BattleEndForError();
			yield break;
		}                                                                                                
		member2 = new UnitCoreData(unit2CharacterData.UnitId, unit2CharacterData.UnitParam.type_id, 1, unit2CharacterData.UnitParam.hp_min, unit2CharacterData.UnitParam.atk_min, unit2CharacterData.UnitParam.heal_min, 0, 0, 0, 1, unit2CharacterData);
		
		//3体目
		UnitCharacterData unit3CharacterData = Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(17);
		if(unit3CharacterData == null)
		{                                          
			BattleEndForError();
			yield break;
		}                                                                                                
		member3 = new UnitCoreData(unit3CharacterData.UnitId, unit3CharacterData.UnitParam.type_id, 1, unit3CharacterData.UnitParam.hp_min, unit3CharacterData.UnitParam.atk_min, unit3CharacterData.UnitParam.heal_min, 0, 0, 0, 1, unit3CharacterData);
		
		//助っ人
		UnitCharacterData helperCharacterData = Singleton<DataManager>.Instance.GetUnitCharacterDataOfId(10);
		if(helperCharacterData == null)
		{                                          
			BattleEndForError();
			yield break;
		}                                                                                                
		helperData = new UnitCoreData(helperCharacterData.UnitId, helperCharacterData.UnitParam.type_id, 1, helperCharacterData.UnitParam.hp_min, helperCharacterData.UnitParam.atk_min, helperCharacterData.UnitParam.heal_min, 0, 0, 0, 1, helperCharacterData);

		// SEの準備を行う
		foreach (string seName in preloadSeAudioNames)
		{
			// Each load runs as a nested coroutine, and its last yielded value, read through
			// Current, is the load result.
			IEnumerator seRequest = Singleton<NLResourceManager>.Instance.GetSEAudioClip(seName);
			yield return StartCoroutine(seRequest);
			var response = seRequest.Current as ResourceLoadAudioClip;
			if (response.LoadCompleted)
			{
				Singleton<NLSoundManager>.Instance.RegistBattleSeAudioSource(response.LoadAudioClip);
			}
		}

		//パーティクルの準備をする
		IEnumerator particleLoad = Singleton<NLParticleManager>.Instance.LoadParticles(battleList, member1, member2, member3, helperData);
		// Particles are loaded for both waves and all four units before anything is set up.
		yield return StartCoroutine(particleLoad);

		//デッキに表示させるユニットの画像のロードをする
		IEnumerator deckImageLoad = Singleton<DataManager>.Instance.LoadBattleDeckImage(member1, member2, member3, helperData);
		yield return StartCoroutine(deckImageLoad);

		//背景テクスチャのロードをする
		Texture bgTexture = Singleton<NLResourceManager>.Instance.EmptyBattleTexture;
		// Starts from the empty texture, so the material still gets a texture when the request
		// yields none.
		IEnumerator textureRequest = Singleton<NLResourceManager>.Instance.GetBattleBackgroundTexture("stage_bg1");
		yield return StartCoroutine(textureRequest);
		var bgResponse = textureRequest.Current as ResourceLoadTexture;
		if (bgResponse != null)
		{
			bgTexture = bgResponse.LoadTexture;
		}
		BackGroundMaterial.mainTexture = bgTexture;

		BattleData battleData = battleList[0];
		if(battleData == null)
		{
			BattleEndForError();
			yield break;
		}

		//敵の出現準備
		yield return StartCoroutine(Singleton<EnemyManager>.Instance.SetupEnemies(battleData));
		// SetupEnemies and SetupPlayers report failure through their manager's IsActive, which is
		// checked right after each one finishes.
		if (!Singleton<EnemyManager>.Instance.IsActive)
		{
			BattleEndForError();
			yield break;
		}

		//プレイヤーの準備
		yield return StartCoroutine(Singleton<PlayerManager>.Instance.SetupPlayers(member1, member2, member3, helperData));
		if (!Singleton<PlayerManager>.Instance.IsActive)
		{
			BattleEndForError();
			yield break;
		}
		// Player number 3's skill count is reduced by one less than its SkillTurnCount, never by a
		// negative amount. For example, a SkillTurnCount of 5 subtracts 4, and a SkillTurnCount of
		// 0 subtracts 0.
		var skillPlayer = Singleton<PlayerManager>.Instance.GetPlayerOfNo(3);
		skillPlayer.SubtractSkillCount(Mathf.Max(skillPlayer.SkillTurnCount - 1, 0));

		Singleton<UIModalManager>.Instance.StopLoading();

		// モデルがシーンに配置される前にBGMが再生されると1フレームだけ見化ろう現象が起こる(Unityのバグ)
		yield return new WaitForEndOfFrame();
		Singleton<NLSoundManager>.Instance.HomeBGMPlay();

		Singleton<BattleBridgeManager>.Instance.ShowStartLogo();
		yield return new WaitForSeconds(3.0f);
		Singleton<BattleBridgeManager>.Instance.HideStartLogo();
		yield return new WaitForSeconds(0.5f);

		//敵の出現開始
		yield return StartCoroutine(Singleton<EnemyManager>.Instance.AppearStage());
		yield return new WaitForSeconds(1.0f);
		// Set only after the first wave has appeared, so IsActive reads false through loading and
		// the opening logo.
		isActive = true;

		Singleton<BattleBridgeManager>.Instance.ShowTurnLogo();
		yield return new WaitForSeconds(1.0f);
		Singleton<BattleBridgeManager>.Instance.HideTurnLogo();
		Singleton<EnemyManager>.Instance.ResetDamageAttacked();

		// Every scripted turn starts in the same order: turn logo, ResetDamageAttacked,
		// PlayerManager.ReadyAttack, then GetAttacker and ReadyAttack with a fixed aim point.
		playerTurn = true;
		yield return StartCoroutine(Singleton<PlayerManager>.Instance.ReadyAttack());
		SlammerPlayer attackerSlammer = Singleton<PlayerManager>.Instance.GetAttacker();
		attackerSlammer.ReadyAttack(new Vector3(21.0f, 20.0f, 21.0f));

		// ShowMessage waits its given time and then holds until the skip button is tapped, so each
		// duration is the minimum time before the player can advance.
		yield return StartCoroutine(ShowMessage(0, 2.55f));
		yield return StartCoroutine(ShowMessage(1, 3.65f));
		yield return StartCoroutine(ShowMessage(2, 3.50f));
		messageController.HideMessage();
		// The marker goes to the screen point of the aim's ground position: the same x and z, with
		// y set to 0.
		firstTapObject.transform.position = Singleton<BattleBridgeManager>.Instance.WorldToScreenPoint(new Vector3(21.0f, 0, 21.0f));
		firstTapObject.SetActive(true);
		// The attack fires only after FirstTapped sets the flag, which is checked once per frame.
		while (!isFirstTapped)
		{
			yield return new WaitForEndOfFrame();
		}
		// FinishAttack runs before GetAttacker is called again, and that call supplies the
		// attacker aimed for the next step.
		attackerSlammer.Fire();
		Singleton<PlayerManager>.Instance.FinishAttack(attackerSlammer.PlayerNo);
		attackerSlammer = Singleton<PlayerManager>.Instance.GetAttacker();
		attackerSlammer.ReadyAttack(new Vector3(20.0f, 20.0f, 24.0f));
		yield return new WaitForSeconds(2.5f);

		yield return StartCoroutine(ShowMessage(3, 4.10f));
		yield return StartCoroutine(ShowMessage(4, 3.50f));
		messageController.HideMessage();
		secondTapObject.transform.position = Singleton<BattleBridgeManager>.Instance.WorldToScreenPoint(new Vector3(20.0f, 0, 24.0f));
		secondTapObject.SetActive(true);
		while (!isSecondTapped)
		{
			yield return new WaitForEndOfFrame();
		}
		attackerSlammer.Fire();
		Singleton<PlayerManager>.Instance.FinishAttack(attackerSlammer.PlayerNo);

		yield return new WaitForSeconds(2.5f);
		yield return StartCoroutine(ShowMessage(5, 3.75f));
		yield return StartCoroutine(ShowMessage(6, 4.20f));
		yield return StartCoroutine(ShowMessage(7, 4.70f));
		messageController.HideMessage();
		// The third and fourth shots of this turn fire without waiting for any input.
		attackerSlammer = Singleton<PlayerManager>.Instance.GetAttacker();
		attackerSlammer.ReadyAttack(new Vector3(15.0f, 20.0f, 15.0f));
		attackerSlammer.Fire();
		Singleton<PlayerManager>.Instance.FinishAttack(attackerSlammer.PlayerNo);

		yield return new WaitForSeconds(0.5f);
		attackerSlammer = Singleton<PlayerManager>.Instance.GetAttacker();
		attackerSlammer.ReadyAttack(new Vector3(25.0f, 20.0f, 15.0f));
		attackerSlammer.Fire();
		Singleton<PlayerManager>.Instance.FinishAttack(attackerSlammer.PlayerNo);

		// The turn is cleared here directly, and the enemy phase follows.
		playerTurn = false;

		yield return new WaitForSeconds(2.0f);

		// Waits until EnemyManager no longer reports an asphyxia enemy, and only then destroys the
		// dead enemies.
		while (Singleton<EnemyManager>.Instance.ExistsAsphyxiaEnemy)
		{
			yield return new WaitForEndOfFrame();
		}

		Singleton<EnemyManager>.Instance.DeadEnemyDestroy();

		// Advances the party's turn state and clears both sides' conditions before the enemies
		// act.
		Singleton<PlayerManager>.Instance.TurnElapsed(false);
		Singleton<PlayerManager>.Instance.ResetCondition();
		Singleton<EnemyManager>.Instance.ResetCondition();

		// An empty attacker list skips the enemy attack logo and the attack loop.
		var enemyAttackers = Singleton<EnemyManager>.Instance.ActionTurnElapsed();
		if (enemyAttackers.Count > 0)
		{
			yield return new WaitForSeconds(0.8f);
			Singleton<BattleBridgeManager>.Instance.ShowEnemyAttackLogo();

			//敵の攻撃アニメーション
			yield return new WaitForSeconds(1.0f);

			Singleton<BattleBridgeManager>.Instance.HideEnemyAttackLogo();
			yield return new WaitForSeconds(0.5f);

			// The loop stops as soon as the party is dead. Dead or asphyxiated enemies are skipped
			// without finishing their recast, and paralysed ones play ParalysisMove and then
			// finish it. All others run their action coroutine, if one is returned, and then
			// finish it.
			foreach (var enemyAttacker in enemyAttackers)
			{
				if (Singleton<PlayerManager>.Instance.IsDead)
				{
					break;
				}

				if (enemyAttacker.Enemy.IsDead || enemyAttacker.Enemy.IsAsphyxia)
				{
					continue;
				}

				else if(enemyAttacker.Enemy.IsParalysis)
				{
					enemyAttacker.Enemy.ParalysisMove();
					yield return new WaitForSeconds(0.3f);
					enemyAttacker.Enemy.FinishAttackRecast(enemyAttacker.RecastNo);
				}
				else
				{
					IEnumerator enemyAction = enemyAttacker.Action();
					if(enemyAction != null)
					{
						yield return StartCoroutine(enemyAction);
					}
					enemyAttacker.Enemy.FinishAttackRecast(enemyAttacker.RecastNo);
					yield return new WaitForEndOfFrame();
				}
			}
			yield return new WaitForSeconds(0.5f);
		}

		// TurnElapsed and the second condition reset run only if the party survived; the script
		// continues into the next turn either way.
		if (!Singleton<PlayerManager>.Instance.IsDead)
		{
			Singleton<EnemyManager>.Instance.TurnElapsed();
			yield return new WaitForSeconds(0.5f);
			Singleton<PlayerManager>.Instance.ResetCondition();
			Singleton<EnemyManager>.Instance.ResetCondition();
		}

		Singleton<BattleBridgeManager>.Instance.ShowTurnLogo();
		yield return new WaitForSeconds(1.0f);
		Singleton<BattleBridgeManager>.Instance.HideTurnLogo();
		playerTurn = true;
		Singleton<EnemyManager>.Instance.ResetDamageAttacked();
		yield return StartCoroutine(Singleton<PlayerManager>.Instance.ReadyAttack());
		attackerSlammer = Singleton<PlayerManager>.Instance.GetAttacker();
		attackerSlammer.ReadyAttack(new Vector3(23.5f, 20.0f, 22.5f));
		yield return new WaitForSeconds(1.0f);

		yield return StartCoroutine(ShowMessage(8, 4.50f));
		yield return StartCoroutine(ShowMessage(9, 4.00f));
		messageController.HideMessage();
		// The third and fourth taps use the same marker-and-wait pattern at new aim points.
		thirdTapObject.transform.position = Singleton<BattleBridgeManager>.Instance.WorldToScreenPoint(new Vector3(23.5f, 0, 22.5f));
		thirdTapObject.SetActive(true);
		while (!isThirdTapped)
		{
			yield return new WaitForEndOfFrame();
		}
		attackerSlammer.Fire();
		Singleton<PlayerManager>.Instance.FinishAttack(attackerSlammer.PlayerNo);
		attackerSlammer = Singleton<PlayerManager>.Instance.GetAttacker();
		attackerSlammer.ReadyAttack(new Vector3(24.71f, 20.0f, 26.15f));
		yield return new WaitForSeconds(2.0f);

		yield return StartCoroutine(ShowMessage(10, 4.40f));
		messageController.HideMessage();
		fourthTapObject.transform.position = Singleton<BattleBridgeManager>.Instance.WorldToScreenPoint(new Vector3(24.71f, 0, 26.15f));
		fourthTapObject.SetActive(true);
		while (!isFourthTapped)
		{
			yield return new WaitForEndOfFrame();
		}
		attackerSlammer.Fire();
		Singleton<PlayerManager>.Instance.FinishAttack(attackerSlammer.PlayerNo);
		attackerSlammer = Singleton<PlayerManager>.Instance.GetAttacker();
		attackerSlammer.ReadyAttack(new Vector3(20.0f, 20.0f, 20.0f));
		yield return new WaitForSeconds(2.0f);

		yield return StartCoroutine(ShowMessage(11, 4.20f));
		messageController.HideMessage();

		yield return StartCoroutine(ShowMessage(12, 3.90f));
		yield return StartCoroutine(ShowMessage(13, 3.65f));
		yield return StartCoroutine(ShowMessage(14, 4.50f));
		messageController.HideMessage();

		// Cleared just before the skill step, so only an EnemyDead call after this point ends the
		// first wave.
		isEnemyDead = false;
		// The swipe prompt takes swipeTransform's position as it is, while the tap markers are
		// converted from world to screen points.
		swipeObject.transform.position = swipeTransform.position;
		swipeObject.SetActive(true);
		while (!isSkillSwipe)
		{
			yield return new WaitForEndOfFrame();
		}
		// SkillFire is called on the last attacker readied, which was aimed at 20, 20, 20.
		attackerSlammer.SkillFire();
		yield return new WaitForSeconds(3.0f);
		yield return StartCoroutine(ShowMessage(15, 1.75f));
		messageController.HideMessage();

		// Holds until EnemyDead is called; while no enemy dies, the script stays here.
		while (!isEnemyDead)
		{
			yield return new WaitForEndOfFrame();
		}

		Singleton<EnemyManager>.Instance.DeadEnemyDestroy();
		// The second wave is set up from battleList[1], and its failure check follows.
		yield return StartCoroutine(Singleton<EnemyManager>.Instance.SetupEnemies(battleList[1]));
		//敵の出現準備
		if (!Singleton<EnemyManager>.Instance.IsActive)
		{
			BattleEndForError();
			yield break;
		}   

		// Items are cleared before the next stage logo is shown.
		Singleton<BattleBridgeManager>.Instance.ItemAllDestroy();

		Singleton<BattleBridgeManager>.Instance.ShowNextStageLogo();
		yield return new WaitForSeconds(2.0f);
		Singleton<BattleBridgeManager>.Instance.HideNextStageLogo();

		//敵の出現開始
		yield return StartCoroutine(Singleton<EnemyManager>.Instance.AppearStage());
		yield return new WaitForSeconds(0.5f);
		// Cleared again after the second wave appears.
		isEnemyDead = false;
		Singleton<PlayerManager>.Instance.TurnElapsed(false);

		Singleton<BattleBridgeManager>.Instance.ShowTurnLogo();
		yield return new WaitForSeconds(1.0f);
		Singleton<BattleBridgeManager>.Instance.HideTurnLogo();

		playerTurn = true;
		Singleton<EnemyManager>.Instance.ResetDamageAttacked();
		yield return StartCoroutine(Singleton<PlayerManager>.Instance.ReadyAttack());
		attackerSlammer = Singleton<PlayerManager>.Instance.GetAttacker();
		attackerSlammer.ReadyAttack(new Vector3(20.0f, 20.0f, 20.2f));
		// This turn's four shots fire on timers, without tap markers.
		yield return StartCoroutine(ShowMessage(16, 2.55f));
		yield return StartCoroutine(ShowMessage(17, 5.25f));
		yield return StartCoroutine(ShowMessage(18, 5.50f));
		yield return StartCoroutine(ShowMessage(19, 1.90f));
		messageController.HideMessage();

		yield return new WaitForSeconds(1.0f);
		attackerSlammer.Fire();
		Singleton<PlayerManager>.Instance.FinishAttack(attackerSlammer.PlayerNo);

		attackerSlammer = Singleton<PlayerManager>.Instance.GetAttacker();
		attackerSlammer.ReadyAttack(new Vector3(20.0f, 20.0f, 21.5f));
		yield return new WaitForSeconds(2.5f);
		attackerSlammer.Fire();
		Singleton<PlayerManager>.Instance.FinishAttack(attackerSlammer.PlayerNo);

		attackerSlammer = Singleton<PlayerManager>.Instance.GetAttacker();
		attackerSlammer.ReadyAttack(new Vector3(20.0f, 20.0f, 22.5f));
		yield return new WaitForSeconds(1.6f);
		attackerSlammer.Fire();
		Singleton<PlayerManager>.Instance.FinishAttack(attackerSlammer.PlayerNo);

		attackerSlammer = Singleton<PlayerManager>.Instance.GetAttacker();
		attackerSlammer.ReadyAttack(new Vector3(22.2f, 20.0f, 27.0f));
		yield return new WaitForSeconds(1.6f);
		attackerSlammer.Fire();

		yield return new WaitForSeconds(2.0f);

		yield return StartCoroutine(ShowMessage(20, 4.30f));
		messageController.HideMessage();

		// TutorialEnd can return early on error, and endDialogWindow is activated on every path
		// once it returns.
		yield return StartCoroutine(TutorialEnd());
		endDialogWindow.SetActive(true);
	}

	/// <summary>
	/// 指定されたメッセージを表示する
	/// </summary>
	private IEnumerator ShowMessage(int messageNo, float waitTime)
	{
		// The skip button appears only after waitTime. isMessageSkip is cleared first, so a tap
		// from an earlier message cannot release this one, and isSkip arms MessageSkipTapped.
		messageController.ShowMessage(messageNo);
		yield return new WaitForSeconds(waitTime);
		isMessageSkip = false;
		skipObject.SetActive(true);
		isSkip = true;
		while (!isMessageSkip)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	#region 敵オブジェクトからのイベント

	public override void DropUnit(int dropUnitId, Vector3 dropPosition)
	{
	}

	public override void PlayerDead()
	{
	}

	public override void EnemyAsphyxia()
	{
	}

	public override void EnemyDead()
	{
		// Sets the flag TutorialStart polls to end the first wave; the death of any enemy sets it.
		isEnemyDead = true;
	}

	public override void FinishPlayerAttack()
	{
		// Only a true playerTurn is cleared; a call during the enemy phase changes nothing.
		if (!playerTurn)
		{
			return;
		}
		playerTurn = false;
	}

	#endregion

	private void BattleEndForError()
	{
		// Hides the logos and starts the change to the title scene; each caller then uses yield
		// break, so the script stops.
		Singleton<BattleBridgeManager>.Instance.HideAllLogo();
		StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
	}
		
	public void ReturnButtonTapped()
	{
		// Returns to the title scene without contacting the server.
		StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
	}

	/// <summary>
	/// チュートリアル戦闘を終了する
	/// </summary>
	public void TutorialEndButtonTapped()
	{
		// Runs the server report on its own coroutine; unlike the end of TutorialStart, it does
		// not show endDialogWindow afterwards.
		StartCoroutine(TutorialEnd());
	}
	private IEnumerator TutorialEnd()
	{
		// Battle sound effects are cleared before any check, on every path.
		Singleton<NLSoundManager>.Instance.ClearBattleSE();

		//正常にスキップされていない場合のエラー
		if (!Singleton<DataManager>.Instance.PlayerId.HasValue)
		{
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
			}
			StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			yield break;
		}

		// Sends the completion report for the stored player id with the literal 1 and the default
		// timeout, and starts the loading overlay with 0.2 while the request runs.
		var request = Singleton<HTTPConnection>.Instance.RetryRequestTutorialEnd(Singleton<DataManager>.Instance.PlayerId.Value, 1, HTTPConnection.DefaultTimeout);
		Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);

		yield return StartCoroutine(request);
		Singleton<UIModalManager>.Instance.StopLoading();

		// On error the API error window is shown. A fatal error then goes to the title scene; any
		// other error just ends this coroutine and leaves the local status unchanged.
		var response = request.Current as NLResponse<TutorialEndResponse>;
		if (response.IsError)
		{
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(response.ErrorCode, response.ResponseErrorCode, "turorial"));
			}

			if (response.IsFatalError)
			{
				StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			}
			yield break;
		}
		Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);

		// The local tutorial status is set to 1 only after the server has accepted the report.
		Singleton<DataManager>.Instance.SetTutorialStatus(1);

		//デッキに表示させるユニットの画像のロードをする
		IEnumerator deckImageLoad = Singleton<DataManager>.Instance.LoadSelectedDeckImage();
		yield return StartCoroutine(deckImageLoad);
		Singleton<UIModalManager>.Instance.StopLoading();
	}

	/// <summary>
	/// メッセージをスキップする
	/// </summary>
	public void MessageSkipTapped()
	{
		// The button hides on any tap, but only an armed tap sets isMessageSkip. isSkip is then
		// cleared, so further taps do nothing until the next message arms it.
		skipObject.SetActive(false);
		if (isSkip)
		{
			isMessageSkip = true;
		}
		isSkip = false;
	}

	/// <summary>
	/// チュートリアル（1回目のタップ）のタップ
	/// </summary>
	public void FirstTapped()
	{
		// Hides this marker and releases TutorialStart's wait loop for the first tap; the other
		// three tap handlers work the same way.
		firstTapObject.SetActive(false);
		isFirstTapped = true;
	}

	/// <summary>
	/// チュートリアル（2回目のタップ）のタップ
	/// </summary>
	public void SecondTapped()
	{
		secondTapObject.SetActive(false);
		isSecondTapped = true;
	}

	/// <summary>
	/// チュートリアル（3回目のタップ）のタップ
	/// </summary>
	public void ThirdTapped()
	{
		thirdTapObject.SetActive(false);
		isThirdTapped = true;
	}

	/// <summary>
	/// チュートリアル（4回目のタップ）のタップ
	/// </summary>
	public void FourthTapped()
	{
		fourthTapObject.SetActive(false);
		isFourthTapped = true;
	}

	/// <summary>
	/// チュートリアルを終了してゲームを開始する
	/// </summary>
	public void GameStartButtonTapped()
	{
		endDialogWindow.SetActive(false);
		StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Main"));
	}

	protected virtual void OnEnable()
	{
		// Subscribes to the static swipe event while enabled; OnDisable removes the same handler,
		// so a disabled manager stops reacting to swipes.
		LeanTouch.OnFingerSwipe += OnfingerSwipe;
	}
	protected virtual void OnDisable()
	{
		LeanTouch.OnFingerSwipe -= OnfingerSwipe;
	}

	private void OnfingerSwipe(LeanFinger finger)
	{
		//ICONをスワイプしたらSkill発動
		GameObject iconObject = GetRaycastIcon(finger.StartScreenPosition);
		// Uses where the swipe started, not where it ended; a hit on any UI object tagged
		// TutorialSwipe counts.
		if(iconObject)
		{
			swipeObject.SetActive(false);
			isSkillSwipe = true;
		}
	}

	/// <summary>
	/// 指定位置にあるスワイプ対象のアイコンを取得する
	/// </summary>
	private GameObject GetRaycastIcon(Vector2 pos)
	{
		// Raycasts all UI under the screen point through the current EventSystem. When nothing has
		// the tag, Find returns a default RaycastResult whose gameObject is null, so the caller's
		// check fails.
		var pointer = new PointerEventData(EventSystem.current);
		pointer.position = pos;
		var results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointer, results);

		return results.Find(
			x =>
			{
				return x.gameObject.CompareTag("TutorialSwipe") == true;
			}
		).gameObject;
	}
}
