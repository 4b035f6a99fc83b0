using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using SlammerServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The Tutorial and Battle scenes' jobs played through the host (taps and swipes on the field), and the damage and
// status rules of SlammerComponent that the battle rests on.
public class BattleTests
{
	const string Skip = "call skipObject.OnPointerClick";

	[Fact]
	public void TheTutorialRunsFromItsFirstMessageToItsEndAndMain()
	{
		Game.NewDevice();
		Assert.Contains("message0: \"ようこそ、スラマーバトルへ！\"", Game.Register());
		Game.Play("wait 5", Skip, Skip, Skip);
		Assert.Equal(3, EnemiesInSight());
		Assert.Contains("やったね！敵を倒したよ！", Game.Play("call firstTapObject.OnPointerClick"));
		Assert.Equal(2, EnemiesInSight());
		Game.Play(Skip, Skip);
		Assert.Contains("DamageText", Game.Play("call secondTapObject.OnPointerClick"));
		// the enemy turn, after which the third player's skill is ready
		Assert.Contains("SKILL OK", Game.Play(Skip, Skip, Skip, "wait 10", Skip, Skip, "call thirdTapObject.OnPointerClick", Skip,
			"call fourthTapObject.OnPointerClick", Skip, Skip, Skip, Skip));
		string screen = Game.Play("swipe 450 150 450 400");
		Assert.Contains("すごい！", screen);
		Assert.Equal(0, EnemiesInSight());
		Assert.Contains("次のステージだよ！", Game.Play(Skip));
		Assert.Equal(0, Game.Server.State.FindPlayer(Game.PlayerId).TutorialStatus);

		Assert.Contains("endDialogWindow: \"チュートリアル完了！\"", Game.Play(Skip, Skip, Skip, Skip, "wait 5", Skip));
		Assert.Equal(1, Game.Server.State.FindPlayer(Game.PlayerId).TutorialStatus);
		Assert.StartsWith("== Main ==", Game.Play("call GameStartButton.OnPointerClick"));
	}

	[Fact]
	public void AQuestIsWonStageByStageWithASkillPoisonAndADrop()
	{
		WithBattle(b =>
		{
			SeedEnemy first = b.Stages[0].Enemies[0], boss = b.Stages[1].Enemies[0];
			first.Hp = 4000;                     // lives through the first turn, and its action poisons the party
			first.Actions = Actions(27);         // Action27: poison attack on every player
			first.DropUnits = new List<SeedDrop> { new SeedDrop { UnitId = 20, Rate = 1 } };
			b.Stages[0].Enemies[1].DropUnits.Clear();
			boss.Hp = 8000;                      // lasts until a skill is ready
			boss.DropUnits.Clear();
		}, () =>
		{
			// the second player is コダマ (attribute 0), whose skill raises attribute-0 attacks (the deck's ホムラ, attribute 3,
			// has a skill for attribute 1, which would show nothing)
			string screen = StartQuest(p => p.Decks[0].Unit2 = p.Units.Find(u => u.MstUnitId == 3).UnitId);
			Assert.Contains("hpText: \"4,000\"", screen);
			screen = Game.Play(AtEnemy());
			Assert.Contains("DamageText", screen);
			Assert.DoesNotContain("hpText: \"4,000\"", screen);

			var seen = new StringBuilder(screen);
			int skilled = 0;
			for (int turn = 1; !screen.Contains("QUEST CLEAR"); turn++)
			{
				Assert.True(turn <= 8, "not won in 8 turns:\n" + screen);
				// a player yet to attack whose skill is ready: a swipe up from its icon
				SlammerPlayer ready = Enumerable.Range(1, 4).Select(Singleton<PlayerManager>.Instance.GetPlayerOfNo).FirstOrDefault(p => p != null && p.SkillReady);
				if (skilled == 0 && ready != null && screen.Contains("▶ NEXT"))
				{
					BattlePlayerIcon icon = Icons()[ready.PlayerNo - 1];
					Assert.True(SkillOk(icon));
					Vector2 at = Scenes.PlayerIconPositions[ready.PlayerNo - 1];
					Game.Play(string.Format(CultureInfo.InvariantCulture, "swipe {0} {1} {0} 400", at.x, at.y));
					Assert.False(SkillOk(icon));
					Assert.Contains("強化1", Scenes.Get<Text>(Scenes.Get<BattleStatusInfo>(icon, "statusInfo"), "statusText").text);
					skilled = ready.PlayerNo;
				}
				for (int tap = 0; tap < 4 && screen.Contains("▶ NEXT") && EnemiesInSight() > 0; tap++)
				{
					seen.Append(screen = Game.Play(AtEnemy()));
				}
				seen.Append(screen = Game.Play("wait 5"));
			}
			string all = seen.ToString();
			Assert.Equal(2, skilled);
			Assert.Contains("statusText: \"毒3\"", all);
			Assert.Matches(new Regex("hpText: \"([0-9,]+) / (?!\\1\")"), all);   // the party lost hp
			Assert.Contains("NormalDropText: \"1\"", all);
			Assert.Contains("Treasure(Clone): <treasure>", all);
			Assert.Contains("hpText: \"8,000\"", all);                          // the next stage: the boss
			Assert.Contains("winLogo: \"YOU WIN!\"", screen);
			Assert.Contains("dropText: \"ドロップ 1体 マメタ\"", screen);

			SlammerServer.Player me = Game.Server.State.FindPlayer(Game.PlayerId);
			Assert.True(me.ClearedQuests.ContainsKey(1));
			Assert.Single(me.Units, u => u.MstUnitId == 20);
			Assert.Null(me.Playing);
			Assert.StartsWith("== Main ==", Game.Play("tap"));
			Assert.Contains(Singleton<DataManager>.Instance.UnitList, u => u.UnitID == 20);
		});
	}

	[Fact]
	public void ADefeatContinuesForOneDiamondUntilNoneIsLeft()
	{
		WithBattle(Deadly, () =>
		{
			StartQuest(p => { p.FreePoint = 1; p.PaidPoint = 0; });
			PlayATurnAndLose();
			Assert.Contains("コンティニュー確認", Game.Message());
			Assert.Contains("所持ダイヤ数:1個", Game.Message());
			string screen = Game.Play("call NLModalWindow.okButtonTapped");
			Assert.Equal(0, Game.Server.State.FindPlayer(Game.PlayerId).Point);
			Assert.Equal(0, Singleton<DataManager>.Instance.Dia);
			Assert.Null(Game.Message());
			Assert.Contains("hpText: \"6,500 / 6,500\"", screen);
			Assert.Contains("▶ NEXT", screen);

			PlayATurnAndLose();
			Assert.Contains("所持ダイヤ数:0個", Game.Message());
			Game.Play("call NLModalWindow.okButtonTapped");
			Assert.Contains("ダイヤが不足しています", Game.Message());
			Assert.True(Singleton<PlayerManager>.Instance.IsDead);
			Assert.NotNull(Game.Server.State.FindPlayer(Game.PlayerId).Playing);
		});
	}

	[Fact]
	public void ADefeatNotContinuedIsAGameOver()
	{
		WithBattle(Deadly, () =>
		{
			StartQuest();
			PlayATurnAndLose();
			Assert.StartsWith("== Main ==", Game.Play("call NLModalWindow.ngButtonTapped"));
			SlammerServer.Player me = Game.Server.State.FindPlayer(Game.PlayerId);
			Assert.Null(me.Playing);
			Assert.False(me.ClearedQuests.ContainsKey(1));
			Assert.Equal(10, me.Point);
		});
	}

	[Fact]
	public void ABattleWithoutQuestDataGoesBackToTheTitle()
	{
		Game.OnMain();
		SceneManager.LoadScene("Battle");
		Game.Play("wait 1");
		Assert.Contains("タイトル画面へ戻ります", Game.Message());
		Assert.StartsWith("== Title ==", Game.Play("call NLModalWindow.okButtonTapped", "wait 5"));
	}

	[Fact]
	public void TheMenuRetiresFromTheQuest()
	{
		StartQuest();
		Game.Play("call MenuButton.OnPointerClick");
		Assert.Contains("クエストリタイア", Game.Message());
		Game.Play("call NLModalWindow.okButtonTapped");
		Assert.Contains("本当によろしいですか", Game.Message());
		Assert.StartsWith("== Main ==", Game.Play("call NLModalWindow.okButtonTapped"));
		SlammerServer.Player me = Game.Server.State.FindPlayer(Game.PlayerId);
		Assert.Null(me.Playing);
		Assert.False(me.ClearedQuests.ContainsKey(1));
	}

	// ---- the battle's jobs: helpers ----

	/// <summary>Plays with the first quest's battle changed; the server's seed is shared, so it is put back after.</summary>
	static void WithBattle(Action<SeedBattle> change, Action play)
	{
		List<SeedBattle> battles = Game.Server.State.Seed.Battles;
		SeedBattle original = battles[0];
		battles[0] = JsonSerializer.Deserialize<SeedBattle>(JsonSerializer.Serialize(original));
		change(battles[0]);
		try { play(); }
		finally { battles[0] = original; }
	}

	static List<SeedEnemyAction> Actions(int type) { return new List<SeedEnemyAction> { new SeedEnemyAction { Type = type, Turn = 1 } }; }

	/// <summary>First-stage enemies that outlast a turn and wipe the party out in theirs.</summary>
	static void Deadly(SeedBattle b)
	{
		foreach (SeedEnemy e in b.Stages[0].Enemies)
		{
			e.Hp = 100000;
			e.Atk = 100000;
			e.Actions = Actions(1);
		}
	}

	/// <summary>A player on Main starts the first quest; answers the screen at the first player turn.</summary>
	static string StartQuest(Action<SlammerServer.Player> setup = null)
	{
		Game.OnMain(setup: setup);
		Game.Play("call TabController.ChangeTab 1", "call AreaNode0.CellTapped", "call SchoolNode0.CellTapped", "call QuestNode0.CellTapped",
			"call PlayerNode0.CellTapped", "call DeckSelectContent.DecideButtonTapped", "call QuestDetailContent.StartButtonTapped");
		Assert.Equal("Battle", SceneManager.GetActiveScene().name);
		UnityEngine.Random.InitState(11);
		return Game.Play("wait 5");
	}

	/// <summary>All four players drop their discs away from the enemies; the enemy turn follows.</summary>
	static void PlayATurnAndLose()
	{
		Game.Play("tap 375 300", "tap 375 300", "tap 375 300", "tap 375 300", "wait 5");
		Assert.True(Singleton<PlayerManager>.Instance.IsDead);
	}

	static BattlePlayerIcon[] Icons()
	{
		PlayerManager m = Singleton<PlayerManager>.Instance;
		return new[] { m.MainPlayerIcon, m.Sub1PlayerIcon, m.Sub2PlayerIcon, m.HelperPlayerIcon };
	}

	static bool SkillOk(BattlePlayerIcon icon) { return Scenes.Get<GameObject>(icon, "skillReadyObject").activeSelf; }

	static IEnumerable<SlammerComponent> Enemies()
	{
		return UnityEngine.Object.FindObjectsOfType<SlammerComponent>().Where(s => s.IsEnemy && !s.IsHide && !s.IsAsphyxia);
	}

	static int EnemiesInSight() { return Enemies().Count(); }

	/// <summary>A tap on the first enemy in sight.</summary>
	static string AtEnemy()
	{
		Vector3 p = Camera.main.WorldToScreenPoint(Enemies().First().transform.position);
		return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y);
	}

	// ---- SlammerComponent's rules ----

	[Theory]
	[InlineData(300, -1, 0, 1.0f, 0f, 0f, 300)]     // a plain hit: attack × ratio
	[InlineData(300, 1, 0, 1.0f, 0f, 0f, 450)]      // a strong attribute: × 1.5
	[InlineData(305, 1, 2, 1.0f, 0f, 0f, 213)]      // a weak attribute: × 0.7
	[InlineData(300, 0, 4, 1.0f, 0f, 0f, 450)]      // strong across the ends of the attribute ring
	[InlineData(305, 4, 0, 1.0f, 0f, 0f, 213)]      // weak across the ends
	[InlineData(300, 1, 3, 1.0f, 0.5f, 0.2f, 540)]  // the attacker's attack buff and attribute attack buff
	[InlineData(0, -1, 0, 1.0f, 0f, 0f, 1)]         // at least 1
	public void DamageFollowsAttackRatioBuffsAndAttributes(int attack, int attackerAttr, int targetAttr, float ratio, float attackBuff, float attributeBuff, int expected)
	{
		EmptyField();
		SlammerComponent enemy = Disc(true, targetAttr);
		List<int> damages = Damages(enemy);
		enemy.Damage(false, attack, attackerAttr, ratio, attackBuff, attributeBuff);
		Assert.Equal(new[] { expected }, damages);
	}

	[Fact]
	public void TheTargetsSideComboGuardAndFaceChangeTheDamage()
	{
		EmptyField();
		SlammerComponent enemy = Disc(true, 3);
		List<int> damages = Damages(enemy);
		enemy.Damage(true, 300, -1, 1, 0, 0);           // from its own side: nothing
		enemy.FixedDamage(true, 300);
		enemy.SetCombo(2);                              // +50% a combo
		enemy.Damage(false, 300, -1, 1, 0, 0);
		enemy.ResetCombo();
		enemy.AddBuffDefenceAtrribute(0.5f, 1, 1);      // guards against attribute 1 only
		enemy.Damage(false, 300, 1, 1, 0, 0);
		enemy.Damage(false, 300, 0, 1, 0, 0);
		enemy.FixedDamage(false, 77);                   // fixed damage takes no rule
		enemy.transform.rotation = Quaternion.Euler(180, 0, 0);
		Engine.Step();                                  // face down: double
		enemy.Damage(false, 300, -1, 1, 0, 0);
		Assert.Equal(new[] { 600, 150, 300, 77, 600 }, damages);
	}

	[Fact]
	public void HitsDealTheAttackersPowerTwiceOnTheRimAndMissMovingOrOwnDiscs()
	{
		EmptyField();
		SlammerComponent player = Disc(false, 3, attack: 300), other = Disc(false, 3), enemy = Disc(true, 3);
		List<int> damages = Damages(enemy), own = Damages(other);
		Assert.True(enemy.DirectAttack(player, Vector3.zero));
		Assert.True(enemy.CriticalDirectAttack(player, Vector3.zero));
		Assert.False(other.DirectAttack(player, Vector3.zero));
		enemy.IsMoving = true;
		Assert.False(enemy.DirectAttack(player, Vector3.zero));
		Assert.False(enemy.CriticalDirectAttack(player, Vector3.zero));
		enemy.IsMoving = false;
		enemy.Asphyxia();
		Assert.False(enemy.DirectAttack(player, Vector3.zero));
		Assert.Equal(new[] { 300, 600 }, damages);
		Assert.Empty(own);
	}

	[Fact]
	public void BuffsAndDebuffsChangeHitsAndHealsUntilTheyWearOff()
	{
		EmptyField();
		SlammerComponent player = Disc(false, 3, attack: 300, heal: 100), enemy = Disc(true, 3);
		List<int> damages = Damages(enemy), heals = new List<int>();
		player.healHandler += h => heals.Add(h);

		player.AddBuff(SlammerStatusTypes.Attack, 0.5f, 2);
		player.AddDebuff(SlammerStatusTypes.Attack, 0.25f, 1);
		player.AddBuff(SlammerStatusTypes.Attack, 0.5f, 0);           // no turns: ignored
		player.AddBuff(SlammerStatusTypes.Attack, 0f, 3);             // no value: ignored
		player.AddBuffAttackAtrribute(0.2f, 3, 1);                    // not its attribute: ignored
		player.AddBuff(SlammerStatusTypes.Heal, 0.5f, 1);
		enemy.DirectAttack(player, Vector3.zero);
		player.Heal(Vector3.zero);
		player.TurnElapsed();                                         // the debuff and heal buff wear off
		enemy.DirectAttack(player, Vector3.zero);
		player.Heal(Vector3.zero);
		player.TurnElapsed();                                         // the buff wears off
		enemy.DirectAttack(player, Vector3.zero);
		player.AddBuffAttackAtrribute(0.2f, 1, 3);                    // its own attribute
		enemy.DirectAttack(player, Vector3.zero);
		player.AddDebuff(SlammerStatusTypes.Heal, 2f, 1);
		player.Heal(Vector3.zero);                                    // at least 1

		Assert.Equal(new[] { 375, 450, 300, 360 }, damages);
		Assert.Equal(new[] { 150, 100, 1 }, heals);
	}

	[Theory]
	[InlineData(false, PoisonTypes.Level1, 1000, 50)]
	[InlineData(false, PoisonTypes.Level2, 1000, 100)]
	[InlineData(false, PoisonTypes.Level3, 1000, 150)]
	[InlineData(true, PoisonTypes.Level1, 1000, 20)]
	[InlineData(true, PoisonTypes.Level2, 1000, 30)]
	[InlineData(true, PoisonTypes.Level3, 1000, 50)]
	[InlineData(true, PoisonTypes.Level1, 10, 1)]
	public void PoisonTakesAShareOfHpEachTurnByLevelAndSide(bool isEnemy, PoisonTypes level, int hp, int expected)
	{
		EmptyField();
		SlammerComponent disc = Disc(isEnemy, 0, hp: hp);
		List<int> damages = Damages(disc);
		disc.Poison(level, 2);
		disc.StartCoroutine(disc.DamageOverTurn());
		Assert.Equal(new[] { expected }, damages);
	}

	[Fact]
	public void PoisonAndParalysisKeepTheStrongerOrLongerAndWearOffWithTurns()
	{
		EmptyField();
		SlammerComponent disc = Disc(false, 0);
		Assert.True(disc.Poison(PoisonTypes.Level1, 2));
		Assert.False(disc.Poison(PoisonTypes.Level1, 2));             // not longer
		Assert.True(disc.Poison(PoisonTypes.Level1, 3));
		Assert.True(disc.Poison(PoisonTypes.Level2, 1));              // stronger, though shorter
		Assert.False(disc.Poison(PoisonTypes.Level1, 5));             // weaker
		Assert.Equal(PoisonTypes.Level2, disc.PoisonLevel);
		Assert.Equal(1, disc.PoisonTurn);

		Assert.False(disc.Paralysis(0));
		Assert.True(disc.Paralysis(2));
		Assert.False(disc.Paralysis(1));
		Assert.True(disc.Paralysis(3));

		disc.TurnElapsed();
		Assert.False(disc.IsPoison);
		Assert.True(disc.IsParalysis);
		List<int> damages = Damages(disc);
		disc.StartCoroutine(disc.DamageOverTurn());                   // worn off: no poison damage
		Assert.Empty(damages);
		disc.TurnElapsed();
		Assert.True(disc.IsParalysis);
		disc.TurnElapsed();
		Assert.False(disc.IsParalysis);

		disc.Poison(PoisonTypes.Level3, 3);
		disc.Paralysis(3);
		disc.ResetStatus();                                           // a continue's revival
		Assert.False(disc.IsPoison);
		Assert.False(disc.IsParalysis);
	}

	// ---- SlammerComponent's rules: helpers ----

	/// <summary>No scene, only the particle manager that hits and poison call (it makes nothing without prefabs).</summary>
	static void EmptyField()
	{
		Engine.Reset();
		new GameObject("NLParticleManager", typeof(NLParticleManager));
	}

	/// <summary>A disc as BattleBridgeManager makes it: its side and parameters.</summary>
	static SlammerComponent Disc(bool isEnemy, int attribute, int attack = 100, int hp = 1000, int heal = 100)
	{
		var go = new GameObject(isEnemy ? "EnemyDisc" : "PlayerDisc", typeof(MeshRenderer), typeof(MeshCollider), typeof(Rigidbody), typeof(SlammerComponent));
		SlammerComponent disc = go.GetComponent<SlammerComponent>();
		disc.IsEnemy = isEnemy;
		disc.InitSlammer(new SlammerParameter(1, 1f, hp, attack, heal, attribute, 0, 0, false), null, 0);
		return disc;
	}

	/// <summary>The damages that the disc reports to its manager.</summary>
	static List<int> Damages(SlammerComponent disc)
	{
		var damages = new List<int>();
		disc.damageHandler += d => damages.Add(d);
		return damages;
	}
}
