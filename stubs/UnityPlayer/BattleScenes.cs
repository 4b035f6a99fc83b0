// Stand-in for the scene files of the Tutorial and Battle scenes: the battle field seen from above, the managers of the
// battle with their prefabs (discs carrying SlammerComponent, their status and damage UI, the enemy info, the effects),
// the UI of the battle, and the tutorial's messages and tap marks. Also the project's layer collision matrix, which
// Unity keeps in its settings: a player's disc passes through every other disc (it strikes when it lands on the
// ground), the enemies' discs knock each other, items touch no disc.
//
// The camera looks straight down on the field: a world point (x, y, z) is on the screen at
// (375 + (x - 20) * 50, 667 + (z - 20) * 50); the field spans 11..29 in x and z, its centre (20, 20) is the screen's centre.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Screen positions of the player icons (players 1-4), along the bottom of the screen.</summary>
	public static readonly Vector2[] PlayerIconPositions = { new Vector2(150, 150), new Vector2(300, 150), new Vector2(450, 150), new Vector2(600, 150) };

	static void Tutorial()
	{
		IBattleManager manager = BattleField(typeof(TutorialManager));

		// the tutorial plays its own turns: no free control of the discs
		PlayerManager players = UnityEngine.Object.FindObjectOfType<PlayerManager>();
		players.Controller.gameObject.SetActive(false);
		Get<Image>(players.Sub2PlayerIcon, "iconImage").tag = "TutorialSwipe";

		Engine.Fill(manager.gameObject);
		GameObject messages = Get<TutorialMessageController>(manager, "messageController").gameObject;
		var items = new List<GameObject>();
		foreach (string text in TutorialMessages)
		{
			GameObject item = Obj("message" + items.Count, messages.transform, typeof(Text));
			item.GetComponent<Text>().text = text;
			item.SetActive(false);
			items.Add(item);
		}
		Set(messages.GetComponent<TutorialMessageController>(), "MessageItems", items.ToArray());
		messages.SetActive(false);

		TutorialManager tutorial = (TutorialManager)manager;
		Mark(Get<GameObject>(manager, "skipObject"), "▼ 次へ").AddComponent<Button>().onClick.AddListener(tutorial.MessageSkipTapped);
		string[] marks = { "firstTapObject", "secondTapObject", "thirdTapObject", "fourthTapObject" };
		UnityAction[] tapped = { tutorial.FirstTapped, tutorial.SecondTapped, tutorial.ThirdTapped, tutorial.FourthTapped };
		for (int i = 0; i < marks.Length; i++) Mark(Get<GameObject>(manager, marks[i]), "ここをタップ").AddComponent<Button>().onClick.AddListener(tapped[i]);
		Mark(Get<GameObject>(manager, "swipeObject"), "アイコンを上にスワイプ");
		Get<Transform>(manager, "swipeTransform").position = PlayerIconPositions[2];
		GameObject end = Mark(Get<GameObject>(manager, "endDialogWindow"), "チュートリアル完了！");
		LabelledButton(Obj("GameStartButton", end.transform), "ゲームスタート", tutorial.GameStartButtonTapped);
	}

	static void Battle()
	{
		IBattleManager manager = BattleField(typeof(BattleManager));
		Engine.Fill(manager.gameObject);
		Set(manager, "Prefab_Treasure", Prefab("Treasure", typeof(Image)));
		Set(manager, "Prefab_TreasureRare", Prefab("TreasureRare", typeof(Image)));
		Get<GameObject>(manager, "Prefab_Treasure").GetComponent<Image>().sprite = (Sprite)Asset.Blank(typeof(Sprite), "treasure");
		Get<GameObject>(manager, "Prefab_TreasureRare").GetComponent<Image>().sprite = (Sprite)Asset.Blank(typeof(Sprite), "treasure_rare");
		Get<Text>(manager, "HighModeText").text = "HIGH MODE";
		LabelledButton(Obj("MenuButton", manager.transform), "MENU", ((BattleManager)manager).MenuButtonTapped);

		BattleResultController result = Obj("BattleResultController", null, typeof(BattleResultController)).GetComponent<BattleResultController>();
		Engine.Fill(result.gameObject);
		Under(Get<GameObject>(result, "resultWindow"), result, "titleText", "expText", "moneyText", "levelText", "levelUpObject", "achievementText", "dropText", "rewardObject", "rewardText", "helperText", "tapObject");
		Mark(Get<GameObject>(result, "levelUpObject"), "LEVEL UP!");
		Mark(Get<GameObject>(result, "tapObject"), "タップで次へ");
	}

	/// <summary>What the two scenes share: camera, field, the battle's managers and UI; answers the scene's IBattleManager.</summary>
	static IBattleManager BattleField(Type managerType)
	{
		int player = LayerMask.NameToLayer("PlayerSlammer"), enemy = LayerMask.NameToLayer("EnemySlammer"), item = LayerMask.NameToLayer("Item");
		Physics.IgnoreLayerCollision(player, enemy);
		Physics.IgnoreLayerCollision(player, player);
		Physics.IgnoreLayerCollision(item, player);
		Physics.IgnoreLayerCollision(item, enemy);

		Camera camera = Obj("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(20, 30, 20);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		Obj("EventSystem", null, typeof(EventSystem));

		// the field: the ground and four walls around it
		GameObject ground = Obj("Field", null, typeof(BoxCollider));
		ground.tag = "Ground";
		ground.transform.position = new Vector3(20, -0.5f, 20);
		ground.GetComponent<BoxCollider>().size = new Vector3(18, 1, 18);
		foreach (Vector3 side in new[] { Vector3.left, Vector3.right, Vector3.forward, Vector3.back })
		{
			GameObject wall = Obj("Wall", ground.transform, typeof(BoxCollider));
			wall.transform.position = new Vector3(20, 20, 20) + side * 9.5f;
			wall.GetComponent<BoxCollider>().size = side.x != 0 ? new Vector3(1, 40, 20) : new Vector3(20, 40, 1);
		}

		IBattleManager manager = (IBattleManager)Obj(managerType.Name, null, managerType).GetComponent(managerType);
		Set(manager, "preloadSeAudioNames", new List<string> { "se_direct", "se_warning", "sfx_earthmagic_01" });

		BattleBridgeManager bridge = Obj("BattleBridgeManager", null, typeof(BattleBridgeManager)).GetComponent<BattleBridgeManager>();
		Engine.Fill(bridge.gameObject);
		bridge.BattleCamera = camera;
		bridge.Prefab_PlayerSlammer = Disc("PlayerDisc", typeof(SlammerComponent));
		bridge.Prefab_EnemySlammer = Disc("EnemyDisc", typeof(SlammerComponent));
		string[] logos = { "startLogo", "BATTLE START", "turnLogo", "PLAYER TURN", "enemyAttackLogo", "ENEMY ATTACK", "playerAttackLogo", "ATTACK!",
			"nextStageLogo", "NEXT STAGE", "bossAlertLogo", "WARNING", "gameOverLogo", "GAME OVER", "winLogo", "YOU WIN!" };
		for (int i = 0; i < logos.Length; i += 2) Mark(Get<GameObject>(bridge, logos[i]), logos[i + 1]);
		Under(Get<GameObject>(bridge, "initializeLoading"), bridge, "loadingStageNameText", "loadingQuestNameText");

		PlayerManager players = Obj("PlayerManager", null, typeof(PlayerManager)).GetComponent<PlayerManager>();
		Engine.Fill(players.gameObject);
		players.Prefab_SlammerPlayer = Prefab("SlammerPlayer", typeof(SlammerPlayer));
		BattlePlayerIcon[] icons = { players.MainPlayerIcon, players.Sub1PlayerIcon, players.Sub2PlayerIcon, players.HelperPlayerIcon };
		for (int i = 0; i < icons.Length; i++)
		{
			icons[i].transform.position = PlayerIconPositions[i];
			icons[i].GetComponent<RectTransform>().sizeDelta = new Vector2(140, 140);
			Get<Image>(icons[i], "iconImage").rectTransform.sizeDelta = new Vector2(140, 140);
			Mark(Get<GameObject>(icons[i], "skillReadyObject"), "SKILL OK");
			Mark(Get<GameObject>(icons[i], "readyAttackObject"), "▶ NEXT");
			Mark(Get<GameObject>(icons[i], "finishAttackObject"), "DONE");
			Mark(Get<GameObject>(icons[i], "buffAttackObject"), "ATK UP");
		}
		BattleSkillCutInController cutIn = players.SkillCutInController;
		Engine.Fill(cutIn.gameObject);
		Under(Get<GameObject>(cutIn, "cutInObject"), cutIn, "characterImage", "skillNameText");

		EnemyManager enemies = Obj("EnemyManager", null, typeof(EnemyManager)).GetComponent<EnemyManager>();
		enemies.Prefab_SlammerEnemy = Prefab("SlammerEnemy", typeof(SlammerEnemy));
		enemies.Prefab_SlammerEnemy.GetComponent<SlammerEnemy>().Prefab_EnemyInfo = Prefab("EnemyInfo", typeof(BattleEnemyInfo));

		NLParticleManager particles = Obj("NLParticleManager", null, typeof(NLParticleManager)).GetComponent<NLParticleManager>();
		Engine.Fill(particles.gameObject);
		foreach (FieldInfo f in typeof(NLParticleManager).GetFields())
			if (f.FieldType == typeof(GameObject) && f.Name.StartsWith("Prefab_")) f.SetValue(particles, Prefab(f.Name.Substring(7), typeof(AutoDestroy)));
		particles.Prefab_FlyText = Prefab("FlyText", typeof(BattleFlyText));
		particles.Prefab_FlyDownText = Prefab("FlyDownText", typeof(BattleFlyDownText));
		particles.Prefab_WordEffect = Prefab("WordEffect", typeof(BattleWordEffect), typeof(AutoDestroy));
		particles.Prefab_ComboWordEffect = Prefab("ComboWordEffect", typeof(BattleComboWordEffect), typeof(AutoDestroy));
		particles.Prefab_ComboEffect = Prefab("ComboEffect");
		particles.Prefab_ComboEffect2x = Prefab("ComboEffect2x");
		particles.Prefab_DummySlammer = Disc("DummySlammer", typeof(DummySlammerComponent));
		particles.Prefab_HealItem = Prefab("HealItem", typeof(Rigidbody), typeof(SphereCollider), typeof(Image));
		particles.Prefab_HealItem.tag = "HealItem";
		particles.Prefab_HealItem.layer = item;
		particles.Prefab_HealItem.GetComponent<Image>().sprite = (Sprite)Asset.Blank(typeof(Sprite), "heal_item");
		particles.WithinRange.SetActive(false);
		particles.TopPosition.transform.position = new Vector3(20, 0, 28);
		particles.MiddlePosition.transform.position = new Vector3(20, 0, 20);
		particles.BottomPosition.transform.position = new Vector3(20, 0, 12);
		return manager;
	}

	/// <summary>A disc prefab: the SlammerComponent (sub)class with what it requires, its status and damage UI.</summary>
	static GameObject Disc(string name, Type slammer)
	{
		GameObject disc = Prefab(name, typeof(MeshRenderer), typeof(MeshCollider), typeof(Rigidbody), slammer);
		disc.GetComponent<Rigidbody>().drag = 1;
		SlammerComponent component = (SlammerComponent)disc.GetComponent(slammer);
		component.Prefab_StatusUI = Prefab("StatusInfo", typeof(BattleStatusInfo));
		component.Prefab_DamageUI = Prefab("Damage", typeof(SlammerDamage));
		return disc;
	}

	/// <summary>Gives a plain object (a logo, a mark) the text it shows.</summary>
	static GameObject Mark(GameObject go, string text)
	{
		go.AddComponent<Text>().text = text;
		go.SetActive(false);
		return go;
	}

	/// <summary>Moves the owner's parts (fields) under the window that shows them.</summary>
	static void Under(GameObject window, object owner, params string[] fields)
	{
		foreach (string f in fields)
		{
			object part = Get<object>(owner, f);
			(part is GameObject ? ((GameObject)part).transform : ((Component)part).transform).SetParent(window.transform, false);
		}
	}

	static readonly string[] TutorialMessages =
	{
		"ようこそ、スラマーバトルへ！",
		"スラマーを上から落として、敵のスラマーをふっとばそう！",
		"まずは光っている場所をタップして、スラマーを落としてみよう！",
		"やったね！敵を倒したよ！",
		"次のスラマーも、光っている場所をタップして落としてみよう！",
		"敵に直接当たらなくても、落ちた場所のまわりの敵にダメージを与えられるよ！",
		"残りのスラマーは、今回はこちらで落とすね。",
		"全員が攻撃し終わると、敵のターンになるよ。",
		"敵の上の数字は、攻撃してくるまでのターン数だよ。",
		"光っている場所をタップして、敵をねらおう！",
		"もう一度、光っている場所をタップしよう！",
		"スキルの準備ができたよ！",
		"アイコンの数字は、スキルが使えるまでのターン数だよ。",
		"数字が消えて「SKILL」になると、スキルが使えるよ。",
		"光っているアイコンを上にスワイプして、スキルを使ってみよう！",
		"すごい！",
		"次のステージだよ！",
		"敵のふちをねらうとクリティカル！大ダメージを与えられるよ。",
		"敵を倒すと、仲間になるスラマーを落とすことがあるよ。",
		"さあ、攻撃！",
		"これでチュートリアルはおしまい！さっそく冒険に出かけよう！",
	};
}
