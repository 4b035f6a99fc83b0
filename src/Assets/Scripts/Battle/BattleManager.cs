/*
 * Runs one quest battle from loading to result. Start takes the quest, deck and helper data from
 * DataManager, fills the name labels and launches BattleInitialize, which loads sounds, particles,
 * images and the background, sets up enemies and players, plays the intro logos and opens the
 * first player turn. After that, turns alternate between the StartPlayerTurn and StartEnemyTurn
 * coroutines, while other managers call back through FinishPlayerAttack, EnemyDead, PlayerDead,
 * EnemyAsphyxia and DropUnit. The fields isActive, playerTurn, isPause and menuEnable are shared
 * by all of these coroutines and decide which may go on; the stage and turn coroutines idle while
 * paused. A win goes through QuestClear and a loss through an optional continue or QuestGameOver;
 * both report to the server, refresh cached user data through BattleEndRequestAPI and load the
 * Main scene, or the Title scene on any failure.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overrides IsActive, PlayerTurn, IsPause and the battle callbacks of IBattleManager, and relies
/// on StartCoroutine and Instantiate from its base type for all of its timed flow.
/// </summary>
public class BattleManager : IBattleManager
{
    // エフェクト類
    public GameObject Prefab_Treasure;
    /// <summary>
    /// Chosen by DropUnit instead of Prefab_Treasure when the dropped unit's rarity is 4 or higher.
    /// </summary>
    public GameObject Prefab_TreasureRare;

    // 背景クオードリンク
    public Material BackGroundMaterial;

    // アリーナ名・クエスト名表示テキスト
    public Text StageNameText;
    /// <summary>
    /// Start writes both of these labels without a null check, so they must be assigned, unlike
    /// HighModeText and the drop labels, which Start only touches when they are set.
    /// </summary>
    public Text QuestNameText;

    // ハイモードクエスト表示テキスト
    public Text HighModeText;

    // dropの数を表示するテキスト
    public Text RareDropText;
    /// <summary>
    /// Start checks both drop labels for null, but DropUnit writes to them directly, so once drops
    /// can happen they are expected to be assigned.
    /// </summary>
    public Text NormalDropText;

    [SerializeField] private Text questTitleText;
    [SerializeField] private Text parameterText;

    #region 自クラス

    /// <summary>
    /// Loaded one by one in BattleInitialize in list order; a name whose load does not complete is
    /// skipped and is never registered with the sound manager.
    /// </summary>
    [SerializeField] protected List<string> preloadSeAudioNames;

    /// <summary>
    /// バトルスタート。（入場演出、ステージプレイヤー出現演出後）
    /// true:戦闘有効状態　もしくは　敵出現演出中
    /// </summary>
    protected bool isActive;

    /// <summary>
    /// true:プレイヤーターン　もしくは 敵出現演出中
    /// </summary>
    protected bool playerTurn;

    /// <summary>
    /// ポーズ中（タップ or Escキー）
    /// </summary>
    protected bool isPause;

    /// <summary>
    /// ハイモードフラグ
    /// </summary>
    protected bool highMode;

    /// <summary>
    /// クエストID
    /// </summary>
    protected int questId;

    /// <summary>
    /// クエスト名
    /// </summary>
    protected string questName;

    /// <summary>
    /// 施設名
    /// </summary>
    protected string stageName;

    /// <summary>
    /// コンティニューした回数
    /// </summary>
    protected int continueCount;

    /// <summary>
    /// コンティニューフラグ
    /// </summary>
    protected bool isContinue;

    /// <summary>
    /// 進行しているステージ
    /// </summary>
    protected int currentStage;

    /// <summary>
    /// TURN数
    /// </summary>
    protected int turnCount;

    /// <summary>
    /// レアドロップ数
    /// </summary>
    protected int rareDropCount;

    /// <summary>
    /// 通常ドロップ数
    /// </summary>
    protected int normalDropCount;

    /// <summary>
    /// クエスト開始APIのレスポンスデータ
    /// </summary>
    protected QuestStartResponse questData;

    /// <summary>
    /// バトル使用ユニットデータ
    /// </summary>
    protected UnitDeckData deckData;

    /// <summary>
    /// バトル使用助っ人データ
    /// </summary>
    protected QuestHelperData helperData;

    /// <summary>
    /// メニューボタン使用可能
    /// </summary>
    protected bool menuEnable;

    /// <summary>
    /// BGM名
    /// </summary>
    protected string battleBGM;

    /// <summary>
    /// ボスBGM名
    /// </summary>
    protected string battleBossBGM;

    #endregion

    /// <summary>
    /// ドロップユニットリスト
    /// </summary>
    private List<int> dropUnitList = new List<int>();

    /// <summary>
    /// ゲーム有効状態
    /// </summary>
    public override bool IsActive { get { return isActive && !isPause; } }

    /// <summary>
    /// プレイヤーターン有効状態
    /// </summary>
    public override bool PlayerTurn { get { return playerTurn; } }

    /// <summary>
    /// ゲームポーズ状態
    /// </summary>
    public override bool IsPause { get { return isPause; } }

    /// <summary>
    /// ラストステージかを示す。
    /// </summary>
    public bool IsLastStage
    {
        // Also reached before Start has filled questData, or when that data was missing, and in
        // those cases the answer is false.
        get
        {
            if (questData == null)
            {
                return false;
            }
            // With a BattleList of 3 entries this is true only when currentStage is 2; with an
            // empty list it compares against -1 and is never true.
            return currentStage == (questData.BattleList.Count - 1);
        }
    }

    void Awake()
    {
    }

    /// <summary>
    /// Reads everything the battle needs before any loading starts, so the labels show the right
    /// names while BattleInitialize runs.
    /// </summary>
    void Start()
    {
        // ロード待ちデータを受け取る ※ 戦闘終了時にクリア
        questData = DataManager.Instance.BattleData;
        // All three of these values must be present; if any is null the battle is not built and
        // the error path runs instead.
        deckData = DataManager.Instance.GetBattleDeck();
        helperData = DataManager.Instance.BattleHelper;

        // 空データ=>タイトルに戻る
        if (questData == null || deckData == null || helperData == null)
        {
            // BattleEndForError runs QuestGameOver, which sends a relogin notice and returns to
            // Title when questData is null, but posts a failed result when only the deck or helper
            // data is missing.
            BattleEndForError();
            return;
        }

        // Only QuestMode 1 turns on high mode; any other value is treated as a normal quest.
        highMode = questData.QuestMode == 1 ? true : false;
        questId = questData.QuestID;
        // Continuing stays off unless the matching master row exists and has continue_flag 1, so a
        // missing row means no continue and an empty quest name.
        isContinue = false;

        // マスタから追加情報を抜き出す
        questName = string.Empty;
        // Fallback stage label, kept when no event or school entry is found for the quest.
        stageName = "BATTLE START";
        // Event quests take their name and continue flag from the event quest table and the stage
        // label from the event itself; normal quests use the quest table and the school.
        if (DataManager.Instance.IsEventQuest)
        {
            var eventQuest = DataManager.Instance.GetEventQuestValueOfId(questId);
            if (eventQuest != null)
            {
                questName = eventQuest.name;
                isContinue = eventQuest.continue_flag == 1;

                var eventParam = DataManager.Instance.GetEventValueOfId(eventQuest.event_id);
                if (eventParam != null)
                {
                    stageName = eventParam.name;
                }
            }
        }
        else
        {
            var quest = DataManager.Instance.GetQuestValueOfId(questId);
            if (quest != null)
            {
                questName = quest.name;
                isContinue = quest.continue_flag == 1;

                var schoolParam = DataManager.Instance.GetSchoolValueOfId(quest.school_id);
                if (schoolParam != null)
                {
                    stageName = schoolParam.name;
                }
            }
        }
        // Set before BattleInitialize runs, because the loading screen is shown with these same
        // stageName and questName values.
        StageNameText.text = stageName;
        QuestNameText.text = questName;

        // Turns start at 1 and only AddTurn raises them, so a quest cleared in the first player
        // turn reports 1 turn.
        turnCount = 1;
        continueCount = 0;
        rareDropCount = 0;
        normalDropCount = 0;
        // A fresh list per battle, so drops from an earlier battle in this object are never sent
        // again.
        dropUnitList = new List<int>();

        // ドロップの数を読み込みテキストに反映する。
        if (RareDropText)
        {
            RareDropText.text = rareDropCount.ToString();
        }
        if (NormalDropText)
        {
            NormalDropText.text = normalDropCount.ToString();
        }        

        if (HighModeText)
        {
            HighModeText.gameObject.SetActive(highMode);
        }

        // Start returns at once; loading, setup and the first turn all happen across later frames
        // inside this coroutine.
        StartCoroutine(BattleInitialize());
    }

    /// <summary>
    /// バトル初期化
    /// </summary>
    private IEnumerator BattleInitialize()
    {
        // ロード開始
        BattleBridgeManager.Instance.ShowInitializeLoading(stageName, questName);

        // バトル開始までこの状態 ※ バトル終了時にも、この状態になる
        isActive = false;

        // メニューボタン（リタイア）使用不可
        menuEnable = false;

        // 現在のステージ番号
        currentStage = 0;

        // 戦闘BGM
        battleBGM = string.Empty;
        // Quest BGM is tried first and "bgm_battle1" is the fallback, used when NormalBGM is empty
        // or its load did not complete; if both fail battleBGM stays empty.
        if (!string.IsNullOrEmpty(questData.NormalBGM))
        {
            var bgmRequest = NLResourceManager.Instance.GetBGMAudioClip(questData.NormalBGM);
            yield return StartCoroutine(bgmRequest);

            // After the nested coroutine finishes, Current holds the last value it yielded, which
            // is the load result checked below.
            var res = bgmRequest.Current as ResourceLoadAudioClip;
            if (res.LoadCompleted)
            {
                NLSoundManager.Instance.RegistBattleBgmAudioSource(res.LoadAudioClip);
                battleBGM = questData.NormalBGM;
            }
        }
        if (string.IsNullOrEmpty(battleBGM))
        {
            var bgmRequest = NLResourceManager.Instance.GetBGMAudioClip("bgm_battle1");
            yield return StartCoroutine(bgmRequest);

            var res = bgmRequest.Current as ResourceLoadAudioClip;
            if (res.LoadCompleted)
            {
                NLSoundManager.Instance.RegistBattleBgmAudioSource(res.LoadAudioClip);
                battleBGM = "bgm_battle1";
            }
        }

        // 戦闘BGM（ボス）
        battleBossBGM = string.Empty;
        // Same pattern as the normal BGM: the quest's boss track first, then "bgm_battleboss1"
        // when that is empty or fails to load.
        if (!string.IsNullOrEmpty(questData.BossBGM))
        {
            var bgmRequest = NLResourceManager.Instance.GetBGMAudioClip(questData.BossBGM);
            yield return StartCoroutine(bgmRequest);

            var res = bgmRequest.Current as ResourceLoadAudioClip;
            if (res.LoadCompleted)
            {
                NLSoundManager.Instance.RegistBattleBgmAudioSource(res.LoadAudioClip);
                battleBossBGM = questData.BossBGM;
            }
        }
        if (string.IsNullOrEmpty(battleBossBGM))
        {
            var bgmRequest = NLResourceManager.Instance.GetBGMAudioClip("bgm_battleboss1");
            yield return StartCoroutine(bgmRequest);

            var res = bgmRequest.Current as ResourceLoadAudioClip;
            if (res.LoadCompleted)
            {
                NLSoundManager.Instance.RegistBattleBgmAudioSource(res.LoadAudioClip);
                battleBossBGM = "bgm_battleboss1";
            }
        }

        // Each name is awaited in turn, so a long list adds its full load time to the loading
        // screen.
        foreach (var seName in preloadSeAudioNames)
        {
            var seRequest = NLResourceManager.Instance.GetSEAudioClip(seName);
            yield return StartCoroutine(seRequest);

            var res = seRequest.Current as ResourceLoadAudioClip;
            if (res.LoadCompleted)
            {
                NLSoundManager.Instance.RegistBattleSeAudioSource(res.LoadAudioClip);
            }
        }

        // Particles are loaded for every battle in the quest at once, together with the three deck
        // units and the helper leader, so later stages need no loading.
        var particleLoad = NLParticleManager.Instance.LoadParticles(questData.BattleList, deckData.Unit1, deckData.Unit2, deckData.Unit3, helperData.LeaderUnit);
        yield return StartCoroutine(particleLoad);

        var deckImageLoad = DataManager.Instance.LoadBattleDeckImage(deckData.Unit1, deckData.Unit2, deckData.Unit3, helperData.LeaderUnit);
        yield return StartCoroutine(deckImageLoad);

        // 背景画像 ※ 後からロードされたら、上書き
        var bgTexture = NLResourceManager.Instance.EmptyBattleTexture;
        // EmptyBattleTexture stays on the material when the quest names no background or the load
        // result is null.
        if (!string.IsNullOrEmpty(questData.Background))
        {
            var textureRequest = NLResourceManager.Instance.GetBattleBackgroundTexture(questData.Background);
            yield return StartCoroutine(textureRequest);

            var res = textureRequest.Current as ResourceLoadTexture;
            if (res != null)
            {
                bgTexture = res.LoadTexture;
            }
        }
        BackGroundMaterial.mainTexture = bgTexture;

        // 初回敵のデータをセットアップ
        var battleData = GetStageEnemy(currentStage);
        // GetStageEnemy returns null when BattleList is empty, so a quest with no battles goes
        // straight to the error path.
        if (battleData == null)
        {
            BattleEndForError();
            yield break;
        }

        // 敵セットアップ
        yield return StartCoroutine(EnemyManager.Instance.SetupEnemies(battleData));
        // SetupEnemies reports failure only through EnemyManager.IsActive, so the check has to
        // come after the coroutine has finished.
        if (!EnemyManager.Instance.IsActive)
        {
            BattleEndForError();
            yield break;
        }

        // プレイヤーセットアップ
        yield return StartCoroutine(PlayerManager.Instance.SetupPlayers(deckData.Unit1, deckData.Unit2, deckData.Unit3, helperData.LeaderUnit));
        // Same check for the player side; both managers must be ready before the loading screen is
        // hidden.
        if (!PlayerManager.Instance.IsActive)
        {
            BattleEndForError();
            yield break;
        }

        // ローディング終了
        BattleBridgeManager.Instance.HideInitializeLoading();

        // システム処理が可能なようにフレーム開始まで待機
        yield return new WaitForEndOfFrame();

        // バトル開始

        // SE、BGMを再生
        if (IsLastStage && battleData.EnemyList.Exists(x => x.IsBoss == true))
        {
            // Boss BGM is used here only when the first stage is also the last and holds a boss,
            // as in a one-battle boss quest; in longer quests NextStage switches tracks later.
            NLSoundManager.Instance.BattleBGMPlay(battleBossBGM);
        }
        else
        {
            NLSoundManager.Instance.BattleBGMPlay(battleBGM);
        }

        // バトルスタートロゴ表示
        BattleBridgeManager.Instance.ShowStartLogo();
        // The start logo stays 3 seconds and is followed by a 0.5-second gap before the enemies
        // appear.
        yield return new WaitForSeconds(3.0f);

        // バトルスタートロゴを隠す
        BattleBridgeManager.Instance.HideStartLogo();
        yield return new WaitForSeconds(0.5f);

        // For a boss, the looping warning SE and alert logo run around the enemy entrance: 2
        // seconds of alert, the AppearStage coroutine, then 1 more second before both are stopped.
        if (IsLastStage && battleData.EnemyList.Exists(x => x.IsBoss == true))
        {
            BattleBridgeManager.Instance.ShowBossAlertLogo();
            NLSoundManager.Instance.PlayBattleSE("se_warning", true);
            yield return new WaitForSeconds(2.0f);
            yield return StartCoroutine(EnemyManager.Instance.AppearStage());
            yield return new WaitForSeconds(1.0f);
            NLSoundManager.Instance.StopBattleSE("se_warning");
            BattleBridgeManager.Instance.HideBossAlertLogo();
        }
        else
        {
            yield return StartCoroutine(EnemyManager.Instance.AppearStage());
            yield return new WaitForSeconds(1.0f);
        }

        // プレイヤー操作開始
        isActive = true;
        // playerTurn is still false at this point, so StartPlayerTurn passes its guard and begins
        // the first turn.
        StartCoroutine(StartPlayerTurn());
    }

    /// <summary>
    /// バトルエラー時に呼ぶ
    /// </summary>
    private void BattleEndForError()
    {
        // Clears any logo still on screen before the failed result is sent, so the error dialog is
        // not covered by battle logos.
        BattleBridgeManager.Instance.HideAllLogo();
        StartCoroutine(QuestGameOver());
    }

    /// <summary>
    /// 次のステージへ進む
    /// </summary>
    private IEnumerator NextStage(BattleData battleData)
    {
        // ゲームが意図せず終了しないために先に状態をfalseにしておく。
        isActive = false;

        // エラー
        if (battleData == null)
        {
            // A null stage ends the battle; isActive was already cleared above, so no input is
            // taken meanwhile.
            BattleEndForError();
            yield break;
        }

        // メニューボタン（リタイア）使用不可
        menuEnable = false;

        // ポーズ中ならここで待機
        while (IsPause)
        {
            // Holds the stage change while the retire dialog is open, checking again at the end of
            // every frame.
            yield return new WaitForEndOfFrame();
        }

        // 敵セットアップ
        yield return StartCoroutine(EnemyManager.Instance.SetupEnemies(battleData));
        // A setup failure on a later stage ends the quest as a failure, like a failure on the
        // first stage.
        if (!EnemyManager.Instance.IsActive)
        {
            BattleEndForError();
            yield break;
        }

        // 残存アイテムのクリア
        BattleBridgeManager.Instance.ItemAllDestroy();

        // BGMの切り替え
        if (IsLastStage && battleData.EnemyList.Exists(x => x.IsBoss == true))
        {
            // On the boss stage the normal track stops before the alert so the warning SE is heard
            // alone, and the boss track starts only after the alert logo is hidden.
            NLSoundManager.Instance.BattleBGMStop(battleBGM);

            BattleBridgeManager.Instance.ShowBossAlertLogo();
            NLSoundManager.Instance.PlayBattleSE("se_warning", true);
            yield return new WaitForSeconds(2.0f);
            yield return StartCoroutine(EnemyManager.Instance.AppearStage());
            yield return new WaitForSeconds(1.0f);
            NLSoundManager.Instance.StopBattleSE("se_warning");
            BattleBridgeManager.Instance.HideBossAlertLogo();

            NLSoundManager.Instance.BattleBGMPlay(battleBossBGM);
        }
        else
        {
            // Non-boss stages show the next stage logo for 2 seconds, then the enemy entrance,
            // then a 0.5-second gap.
            BattleBridgeManager.Instance.ShowNextStageLogo();
            yield return new WaitForSeconds(2.0f);
            BattleBridgeManager.Instance.HideNextStageLogo();

            yield return StartCoroutine(EnemyManager.Instance.AppearStage());
            yield return new WaitForSeconds(0.5f);
        }

        // ターン経過
        PlayerManager.Instance.TurnElapsed(false);
        // A stage change counts as a turn: the players get TurnElapsed(false) and turnCount goes
        // up by 1 before the next player turn.
        AddTurn();

        // プレイヤー操作開始
        isActive = true;
        // isActive is set again before StartPlayerTurn, which shows the turn logo and then waits
        // for the player's attack.
        StartCoroutine(StartPlayerTurn());
    }

    /// <summary>
    /// Returns null for any stage number at or past the end of BattleList, which callers treat as
    /// the end of the quest or as an error.
    /// </summary>
    private BattleData GetStageEnemy(int stageNo)
    {
        if (questData.BattleList.Count > stageNo)
        {
            return questData.BattleList[stageNo];
        }
        return null;
    }

    /// <summary>
    /// ユニットドロップ
    /// </summary>
    public override void DropUnit(int dropUnitId, Vector3 dropPosition)
    {
        // Every drop is recorded, duplicates included, and this list is what StageClear sends with
        // the clear result.
        dropUnitList.Add(dropUnitId);

        var unitMaster = DataManager.Instance.GetUnitCharacterDataOfId(dropUnitId);
        // Rarity defaults to 1 when the unit has no master entry, so an unknown unit is shown and
        // counted as a normal drop.
        var star = 1;
        if (unitMaster != null)
        {
            star = unitMaster.CharacterParam.rarity;
        }

        var prefab = Prefab_Treasure;
        // Rarity 4 and above counts as rare: rarity 4 gives the rare chest and raises
        // rareDropCount, while rarity 3 gives the normal chest and raises normalDropCount.
        if (star >= 4)
        {
            prefab = Prefab_TreasureRare;
        }
        
        var treasure = Instantiate(prefab);
        // The chest is placed on the effect canvas with its scale reset to 1, and the world drop
        // position is changed to a screen point so it shows where the enemy fell.
        treasure.transform.SetParent(BattleBridgeManager.Instance.Canvas_SlammerEffect);
        treasure.transform.localScale = Vector3.one;
        treasure.transform.position = BattleBridgeManager.Instance.WorldToScreenPoint(dropPosition);

        if (star >= 4)
        {
            rareDropCount++;
            RareDropText.text = rareDropCount.ToString();
        }
        else
        {
            normalDropCount++;
            NormalDropText.text = normalDropCount.ToString();
        }
    }

    /// <summary>
    /// プレイヤー死亡
    /// </summary>
    public override void PlayerDead()
    {
        // Input and the menu are switched off at once, before BattleLose starts its waits.
        isActive = false;
        menuEnable = false;

        StartCoroutine(BattleLose());
    }

    /// <summary>
    /// 窒息状態になった時に色々止める
    /// </summary>
    public override void EnemyAsphyxia()
    {
        // Clearing playerTurn here makes any later FinishPlayerAttack return early, and
        // StartEnemyTurn waits for as long as an enemy is still asphyxiated.
        isActive = false;
        menuEnable = false;

        playerTurn = false;
    }

    /// <summary>
    /// 敵死亡
    /// </summary>
    public override void EnemyDead()
    {
        // Each call starts a separate StageClear, which removes dead enemies and either moves to
        // the next stage or ends the quest as cleared.
        StartCoroutine(StageClear());
    }



    /// <summary>
    /// プレイヤーターン開始
    /// </summary>
    private IEnumerator StartPlayerTurn()
    {
        // Stops a second player turn from starting while one is already open.
        if (playerTurn)
        {
            yield break;
        }

        // メニューボタン（リタイア）使用不可
        menuEnable = false;

        // ポーズ中ならここで待機
        while (IsPause)
        {
            yield return new WaitForEndOfFrame();
        }

        // 演出で1秒使う
        BattleBridgeManager.Instance.ShowTurnLogo();
        // The turn logo takes 1 second, and playerTurn is only set after it, so an attack finished
        // during the logo is ignored.
        yield return new WaitForSeconds(1.0f);
        BattleBridgeManager.Instance.HideTurnLogo();

        // From here on FinishPlayerAttack is accepted and the retire menu can be used.
        playerTurn = true;

        // メニューボタン（リタイア）使用可能
        menuEnable = true;

        // 前回ダメージを受けたかをリセット
        EnemyManager.Instance.ResetDamageAttacked();

        // 攻撃可能になるのを待つ
        yield return StartCoroutine(PlayerManager.Instance.ReadyAttack());
    }

    /// <summary>
    /// プレイヤー攻撃終了
    /// </summary>
    public override void FinishPlayerAttack()
    {
        // Ignores calls outside a player turn, so only one enemy turn starts per player turn.
        if (!playerTurn)
        {
            return;
        }

        // プレイヤーターン終了
        playerTurn = false;

        // playerTurn is cleared before the enemy turn starts, so StartPlayerTurn's guard lets the
        // next player turn through later.
        StartCoroutine(StartEnemyTurn());
    }

    /// <summary>
    /// 敵のターン開始
    /// </summary>
    private IEnumerator StartEnemyTurn()
    {
        // メニューボタン（リタイア）使用不可
        menuEnable = false;

        // ポーズ中ならここで待機
        while (IsPause)
        {
            // The enemy turn does not start while the retire dialog is open.
            yield return new WaitForEndOfFrame();
        }

        // 窒息中は終了まで待機
        while (EnemyManager.Instance.ExistsAsphyxiaEnemy)
        {
            // Waits frame by frame until no enemy is asphyxiated any more, before dead enemies are
            // removed.
            yield return new WaitForEndOfFrame();
        }

        // 倒れた敵の削除
        EnemyManager.Instance.DeadEnemyDestroy();

        // 敵も待機中に、プレイヤーに状態異常ダメージ
        yield return StartCoroutine(PlayerManager.Instance.DamageOverTurn());
        // When status damage kills the player, the enemy turn stops here and no next player turn
        // is scheduled from this coroutine.
        if (PlayerManager.Instance.IsDead)
        {
            yield break;
        }

        // プレイヤーにターン経過
        if (EnemyManager.Instance.IsDamageAttacked)
        {
            // IsDamageAttacked was reset at the start of the player turn, so the players get
            // TurnElapsed(false) when an enemy was hit this turn and TurnElapsed(true) when none
            // was.
            PlayerManager.Instance.TurnElapsed(false);
        }
        else
        {
            PlayerManager.Instance.TurnElapsed(true);
        }
        // Each enemy turn adds one to turnCount, so three player/enemy rounds on one stage take
        // turnCount from 1 to 4.
        AddTurn();

        // プレイヤー状態異常解除
        PlayerManager.Instance.ResetCondition();

        // 敵の状態異常解除
        EnemyManager.Instance.ResetCondition();

        // 攻撃する必要がある敵のリストだけ受け取る
        List<SlammerEnemyAction> attackers = EnemyManager.Instance.ActionTurnElapsed();

        // 攻撃が必要な敵が居たら
        if (attackers.Count > 0)
        {
            // 次のターン開始待ち
            yield return new WaitForSeconds(0.8f);

            // ロゴ表示
            BattleBridgeManager.Instance.ShowEnemyAttackLogo();
            // With attackers present, the lead-in is 0.8 seconds, 1 second of attack logo and 0.5
            // seconds more before the first attack.
            yield return new WaitForSeconds(1.0f);
            BattleBridgeManager.Instance.HideEnemyAttackLogo();
            yield return new WaitForSeconds(0.5f);

            // Attackers act one after another; each attack coroutine is awaited before the next
            // enemy moves.
            foreach (SlammerEnemyAction enemy in attackers)
            {
                // プレイヤー死亡で攻撃中断
                if (PlayerManager.Instance.IsDead)
                {
                    // The player can die partway through the list, and the remaining attackers
                    // then do not act.
                    break;
                }

                // この間に倒れた敵はスキップ
                if (enemy.Enemy.IsDead || enemy.Enemy.IsAsphyxia)
                {
                    // An enemy that died or became asphyxiated after the list was built is skipped
                    // and its recast is not finished.
                    continue;
                }

                // A paralysed enemy skips its attack but still finishes the recast for that slot,
                // so the attack is used up.
                if (enemy.Enemy.IsParalysis)
                {
                    // 麻痺時は休む
                    enemy.Enemy.ParalysisMove();
                    yield return new WaitForSeconds(0.3f);
                    enemy.Enemy.FinishAttackRecast(enemy.RecastNo);
                }
                else
                {
                    // 敵に攻撃モーション指示 ※ ロングアタック時は待機
                    IEnumerator enemyAction = enemy.Action();
                    // An action that returns null has no animation to wait for, and the recast is
                    // still finished right after.
                    if (enemyAction != null)
                    {
                        yield return StartCoroutine(enemyAction);
                    }
                    enemy.Enemy.FinishAttackRecast(enemy.RecastNo);

                    // 次の敵の攻撃まで少し待つ
                    yield return new WaitForEndOfFrame();
                }
            }

            // 最後の攻撃を少し見せる
            yield return new WaitForSeconds(0.5f);
        }

        // プレイヤー死亡なら攻撃処理終了
        if (!PlayerManager.Instance.IsDead)
        {
            // 敵も状態異常ダメージ
            yield return StartCoroutine(EnemyManager.Instance.DamageOverTurn());
            // If enemy status damage asphyxiates them, this coroutine stops and no player turn is
            // scheduled from here.
            if (EnemyManager.Instance.IsAsphyxia)
            {
                yield break;
            }

            // 敵のターン経過
            EnemyManager.Instance.TurnElapsed();
            // A 0.5-second pause after the enemy turn count goes up, before both sides' conditions
            // are reset again.
            yield return new WaitForSeconds(0.5f);

            // プレイヤー状態異常解除
            PlayerManager.Instance.ResetCondition();

            // 敵状態異常解除
            EnemyManager.Instance.ResetCondition();

            // Only reached when the player is alive and no enemy is asphyxiated, which closes the
            // turn loop back to the player.
            StartCoroutine(StartPlayerTurn());
        }
    }

    /// <summary>
    /// ターン数を増やし、同時にプレイヤーに伝える。
    /// </summary>
    private void AddTurn()
    {
        // For example, turnCount 3 becomes 4 and PlayerManager is given 4, keeping its count the
        // same as the one later sent with the clear result.
        turnCount++;
        PlayerManager.Instance.SetTurnCount(turnCount);
    }

    /// <summary>
    /// ステージクリア
    /// </summary>
    private IEnumerator StageClear()
    {
        // ゲームが意図せず終了しないために先に状態をfalseにしておく。
        isActive = false;

        // メニューボタン（リタイア）使用不可
        menuEnable = false;

        // ポーズ中ならここで待機
        while (IsPause)
        {
            // A stage clear that happens while the retire dialog is open waits until the pause is
            // lifted.
            yield return new WaitForEndOfFrame();
        }

        // 倒れた敵の削除
        EnemyManager.Instance.DeadEnemyDestroy();

        // 次のステージに進める
        currentStage++;
        // With 3 battles, clearing stage 0 or 1 moves on to stage 1 or 2, and clearing stage 2
        // makes currentStage 3, which falls through to the victory sequence.
        if (questData.BattleList.Count > currentStage)
        {
            // A null entry inside the list also falls through, so it ends the quest as cleared and
            // not as an error.
            var battleData = GetStageEnemy(currentStage);
            if (battleData != null)
            {
                StartCoroutine(NextStage(battleData));
                yield break;
            }
        }

        // ロゴを表示するまで待機
        yield return new WaitForSeconds(2.0f);

        // プレイヤーに勝利モーションをさせて、花火のエフェクトを出す
        PlayerManager.Instance.WinningMove();

        // 花火
        NLParticleManager.Instance.GenerateRandomFireWork(new Vector3(15f, 5f, 25f));
        // Nine fireworks are launched at fixed points 0.3 seconds apart, with the win logo shown
        // after the second one.
        yield return new WaitForSeconds(0.3f);

        NLParticleManager.Instance.GenerateRandomFireWork(new Vector3(25f, 5f, 15f));
        yield return new WaitForSeconds(0.3f);

        // ロゴ表示
        BattleBridgeManager.Instance.ShowWinLogo();

        NLParticleManager.Instance.GenerateRandomFireWork(new Vector3(15f, 5f, 15f));
        yield return new WaitForSeconds(0.3f);

        NLParticleManager.Instance.GenerateRandomFireWork(new Vector3(25f, 5f, 25f));
        yield return new WaitForSeconds(0.3f);

        NLParticleManager.Instance.GenerateRandomFireWork(new Vector3(20f, 5f, 20f));
        yield return new WaitForSeconds(0.3f);

        NLParticleManager.Instance.GenerateRandomFireWork(new Vector3(15f, 5f, 25f));
        yield return new WaitForSeconds(0.3f);

        NLParticleManager.Instance.GenerateRandomFireWork(new Vector3(25f, 5f, 15f));
        yield return new WaitForSeconds(0.3f);

        NLParticleManager.Instance.GenerateRandomFireWork(new Vector3(16f, 5f, 23.5f));
        yield return new WaitForSeconds(0.3f);

        NLParticleManager.Instance.GenerateRandomFireWork(new Vector3(24f, 5f, 23.5f));
        yield return new WaitForSeconds(0.3f);

        // The last firework has no delay after it, so the clear request starts while it is still
        // playing.
        NLParticleManager.Instance.GenerateRandomFireWork(new Vector3(20f, 5f, 16.5f));


        // クエストクリアAPIコール
        StartCoroutine(QuestClear(dropUnitList));
    }

    /// <summary>
    /// Clears the same flags as PlayerDead, so it also holds when reached by another route.
    /// </summary>
    private IEnumerator BattleLose()
    {
        isActive = false;
        menuEnable = false;

        // ポーズ中ならここで待機
        while (IsPause)
        {
            yield return new WaitForEndOfFrame();
        }

        // 死亡を魅せるために少し待機
        yield return new WaitForSeconds(0.5f);

        // ロゴ表示
        BattleBridgeManager.Instance.ShowGameOverLogo();
        yield return new WaitForSeconds(2.0f);
        BattleBridgeManager.Instance.HideGameOverLogo();

        // Quests without the continue flag go straight to GameOver; the others ask the player
        // whether to spend a diamond.
        if (!isContinue)
        {
            StartCoroutine(GameOver());
        }
        else
        {
            var checkWindow = UIModalManager.Instance.CreateModalWindow();
            // The dialog shows the diamond count at the time it opens; the first button runs
            // BattleContinue and the second runs BattleNoContinue.
            checkWindow.ShowDoubleButtonWindow(string.Format("\nコンティニュー確認\n\nダイヤ１個でHP全回復\n所持ダイヤ数:{0}個\n\nコンティニューしますか？", DataManager.Instance.Dia), "はい", "いいえ", BattleContinue, BattleNoContinue);
        }
    }

    /// <summary>
    /// The diamond and login checks and the server request all happen inside QuestContinue, not
    /// here.
    /// </summary>
    private void BattleContinue()
    {
        // クエストコンティニューの呼び出し
        StartCoroutine(QuestContinue());
    }

    /// <summary>
    /// Declining the continue plays the game over sequence and then sends the failed result.
    /// </summary>
    private void BattleNoContinue()
    {
        StartCoroutine(GameOver());
    }

    /// <summary>
    /// ゲームオーバーのロゴを表示し終わったら、QuestGameOver()を呼び出す
    /// </summary>
    /// <returns></returns>
    private IEnumerator GameOver()
    {
        // When reached from BattleLose, the game over logo is shown a second time, now for 3
        // seconds, before the failed result is sent.
        BattleBridgeManager.Instance.ShowGameOverLogo();
        yield return new WaitForSeconds(3.0f);
        BattleBridgeManager.Instance.HideGameOverLogo();

        StartCoroutine(QuestGameOver());
    }

    /// <summary>
    /// メニューボタン、押下
    /// </summary>
    public void MenuButtonTapped()
    {
        // リタイア時の確認アラート表示。
        // 確認時にポーズ。
        if (!menuEnable || IsPause)
        {
            // Ignored while the menu is locked (during logos, stage changes and the enemy turn) or
            // while a dialog has already paused the game.
            return;
        }

        // SE再生
        NLSoundManager.Instance.SEButtonPlay();

        // ポーズ
        isPause = true;

        // The pause set just above freezes IsActive and the waiting coroutines until one of the
        // two buttons is pressed.
        var checkWindow = UIModalManager.Instance.CreateModalWindow();
        checkWindow.ShowDoubleButtonWindow("\nクエストリタイア\n取得した経験値、お金、宝箱は\n入手できなくなります。", "リタイア", "キャンセル", MenuRetireButtonTapped, MenuCancelButtonTapped);
    }

    /// <summary>
    /// Used as the cancel action of both retire dialogs, so cancelling at either step resumes the
    /// battle.
    /// </summary>
    private void MenuCancelButtonTapped()
    {
        // ポーズ解除
        isPause = false;
    }

    /// <summary>
    /// A second confirmation follows the first; isPause stays true between the two windows.
    /// </summary>
    private void MenuRetireButtonTapped()
    {
        var confirmWindow = UIModalManager.Instance.CreateModalWindow();
        confirmWindow.ShowDoubleButtonWindow("\nリタイアします。\n本当によろしいですか？\n", "リタイア", "キャンセル", MenuRetireConfirmButtonTapped, MenuCancelButtonTapped);
    }

    /// <summary>
    /// The pause is kept on purpose, so any coroutine waiting on IsPause stays stopped while
    /// GameOver, which does not check the pause, sends the failed result.
    /// </summary>
    private void MenuRetireConfirmButtonTapped()
    {
        isActive = false;
        menuEnable = false;

        // ポーズも解除しない。
        StartCoroutine(GameOver());
    }

    /// <summary>
    /// コンティニューボタン、押下
    /// </summary>
    public void ContinueButtonTapped()
    {
        // Does nothing for quests that cannot be continued.
        if (!isContinue)
        {
            return;
        }

        // Runs the continue request without the diamond check or the revival that QuestContinue
        // performs.
        StartCoroutine(TESTQuestContinue());
    }

    /// <summary>
    /// 戻るボタン、押下
    /// </summary>
    public void ReturnButtonTapped()
    {
        // クエスト失敗の呼び出し
        StartCoroutine(QuestGameOver());
    }

    /// <summary>
    /// テスト、クエストクリアボタン、押下（メドレクエストクリア画面出力用）
    /// </summary>
    public void QuestClearButtonTapped()
    {
        // Sends the drops collected so far, as if the quest had been cleared now.
        StartCoroutine(QuestClear(dropUnitList));
    }

    /// <summary>
    /// テスト、クエストクリアボタン、押下（メドレ獲得画面出力用）
    /// </summary>
    public void QuestClearRewardButtonTapped()
    {
        // Sends the reward unit list kept in DataManager in place of this battle's drops.
        StartCoroutine(QuestClear(DataManager.Instance.QuestRewardUnits));
    }

    /// <summary>
    /// テスト、クエストリトライボタン、押下
    /// </summary>
    public void GameOverButtonTapped()
    {
        // Clears the logos first, as BattleEndForError does, then sends the failed result.
        BattleBridgeManager.Instance.HideAllLogo();

        // クエスト失敗APIコール
        StartCoroutine(QuestGameOver());
    }

    /// <summary>
    /// クエストコンティニュー
    /// </summary>
    private IEnumerator QuestContinue()
    {
        // The checks run in order: continue allowed, at least 1 diamond, a player id present; the
        // first two fall back to GameOver, the third returns to Title.
        if (!isContinue)
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\nこのクエストはコンティニュー不可です\n", "OK"));
            }
            StartCoroutine(GameOver());
            yield break;
        }

        // IsCheckDia(1) checks that at least one diamond is held, the cost stated in the continue
        // dialog.
        if (!DataManager.Instance.IsCheckDia(1))
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\nダイヤが不足しています。\nコンティニューできません。", "OK"));
            }
            StartCoroutine(GameOver());
            yield break;
        }

        // Without a player id no request can be built, so the player is sent back to Title to log
        // in again.
        if (!DataManager.Instance.PlayerId.HasValue)
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
            }
            StartCoroutine(GameManager.Instance.ChangeScene("Title"));
            yield break;
        }

        // API-34-013
        // ローディング
        UIModalManager.Instance.StartLoadingAlpha(0.2f);
        // The loading overlay covers the request; the result is read from the enumerator's Current
        // once it has finished.
        var continueRequest = HTTPConnection.Instance.RetryRequestQuestContinue(DataManager.Instance.PlayerId.Value, questId, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(continueRequest);
        UIModalManager.Instance.StopLoading();
                
        var questContinueResponse = continueRequest.Current as NLResponse<QuestContinueResponse>;
        // A failed continue request returns to Title and does not fall back to the game over flow.
        if (questContinueResponse.IsError)
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(questContinueResponse.ErrorCode, questContinueResponse.ResponseErrorCode, "continue"));
            }
            StartCoroutine(GameManager.Instance.ChangeScene("Title"));
            yield break;
        }

        // コンティニュー数増やす
        continueCount++;

        // 所持ダイヤを更新
        DataManager.Instance.SetDiamond(questContinueResponse.Data.Point,questContinueResponse.Data.FreePoint,questContinueResponse.Data.PaidPoint);

        // 復活
        PlayerManager.Instance.Revival();

        // 敵攻撃リキャストリセット
        EnemyManager.Instance.ResetRecast();

        // プレイヤー操作開始
        isActive = true;
        // The revival, the enemy recast reset and isActive are set first so the new player turn
        // starts from a restored state.
        StartCoroutine(StartPlayerTurn());
    }

    /// <summary>
    /// クエストコンティニュー
    /// </summary>
    private IEnumerator TESTQuestContinue()
    {
        // Unlike QuestContinue, a refusal here only closes the dialog and leaves the battle as it
        // is.
        if (!isContinue)
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\nこのクエストはコンティニュー不可です\n", "OK"));
            }
            yield break;
        }

        if (!DataManager.Instance.PlayerId.HasValue)
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
            }
            StartCoroutine(GameManager.Instance.ChangeScene("Title"));
            yield break;
        }

        // API-34-013
        // ローディング
        UIModalManager.Instance.StartLoadingAlpha(0.2f);
        var continueRequest = HTTPConnection.Instance.RetryRequestQuestContinue(DataManager.Instance.PlayerId.Value, questId, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(continueRequest);
        UIModalManager.Instance.StopLoading();

        var questContinueResponse = continueRequest.Current as NLResponse<QuestContinueResponse>;
        if (questContinueResponse.IsError)
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(questContinueResponse.ErrorCode, questContinueResponse.ResponseErrorCode, "continue"));
            }
            // An API error shows the error window and stays in the battle.
            yield break;
        }

        // コンティニュー数増やす
        continueCount++;

        // Shows the new continue count, for example 1 after the first successful request.
        using (var window = UIModalManager.Instance.CreateModalWindow())
        {
            yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator(string.Format("\nコンティニュー{0}回目\n", continueCount), "OK"));
        }
    }

    /// <summary>
    /// クエストクリアAPIコール
    /// </summary>
    private IEnumerator QuestClear(List<int> dropList)
    {
        // クエストから離れる前に、キャッシュを消す
        NLSoundManager.Instance.ClearBattleBGM();
        // The battle sound caches are cleared before any check, so they are gone even when the
        // player is sent to Title.
        NLSoundManager.Instance.ClearBattleSE();

        // A missing player id means no result can be posted, so the player goes back to Title to
        // log in again.
        if (!DataManager.Instance.PlayerId.HasValue)
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
            }
            StartCoroutine(GameManager.Instance.ChangeScene("Title"));
            yield break;
        }

        // ローディング
        UIModalManager.Instance.StartLoadingAlpha(0.2f);

        // APIコール
        var questClearRequest = HTTPConnection.Instance.RetryRequestQuestResultClear(DataManager.Instance.PlayerId.Value, questId, turnCount, 0, 0, continueCount, DataManager.Instance.TotalAmbition, DataManager.Instance.IsEventQuest,questData.QuestIdentifier,dropList ?? new List<int>(), HTTPConnection.DefaultTimeout);
        // The request sends turnCount, two fixed zeros, continueCount, the total ambition, the
        // event flag, the quest identifier and the drop list, or an empty list when dropList is
        // null.
        yield return StartCoroutine(questClearRequest);

        // ローディング終了
        UIModalManager.Instance.StopLoading();

        var questResultResponse = questClearRequest.Current as NLResponse<QuestResultClearResponse>;
        // A failed clear request shows the API error window and returns to Title; no result screen
        // is shown.
        if (questResultResponse.IsError)
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(questResultResponse.ErrorCode, questResultResponse.ResponseErrorCode, "clear"));
            }
            StartCoroutine(GameManager.Instance.ChangeScene("Title"));
            yield break;
        }

        // クエスト結果データをマネージャーに格納
        DataManager.Instance.SetQuestResult(questResultResponse.Data);

        // メドレ・経験値・クエストクリア演出コール
        var resultView = BattleResultController.Instance.ShowResult(questResultResponse.Data, helperData, DataManager.Instance.IsEventQuest, DataManager.Instance.IsNotClear);
        // The result screen is awaited in full before the refresh requests start.
        yield return StartCoroutine(resultView);

        // ローディング再開
        UIModalManager.Instance.StartLoadingAlpha(0.2f);

        // ゲーム終了に伴って再取得、キャッシュしておきたいデータを持ってくる APIコール (エラー時はタイトルへ戻る)
        var battleEndRequest = BattleEndRequestAPI();
        yield return StartCoroutine(battleEndRequest);
        // BattleEndRequestAPI ends with true only after all four requests succeed; on an error it
        // has already started the move to Title and this coroutine simply stops.
        if (!(battleEndRequest.Current is bool))
        {
            yield break;
        }

        // ユニット情報、選択したデッキ3ユニットデータ
        var deckImageLoad = DataManager.Instance.LoadSelectedDeckImage();
        yield return StartCoroutine(deckImageLoad);

        // ローディング終了
        UIModalManager.Instance.StopLoading();
        // Main is loaded only after the deck images for the selected deck are ready.
        StartCoroutine(GameManager.Instance.ChangeScene("Main"));
    }

    /// <summary>
    /// クエスト失敗時のAPIコール
    /// </summary>
    private IEnumerator QuestGameOver()
    {
        // クエストから離れる前に、キャッシュを消す
        NLSoundManager.Instance.ClearBattleBGM();
        NLSoundManager.Instance.ClearBattleSE();

        // questData is checked too because this is also the error path from Start, where the quest
        // data may be missing.
        if (!DataManager.Instance.PlayerId.HasValue || questData == null)
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
            }
            StartCoroutine(GameManager.Instance.ChangeScene("Title"));
            yield break;
        }

        // ローディング
        UIModalManager.Instance.StartLoadingAlpha(0.2f);
        // The failed result sends neither turns nor drops, only the continue count, total
        // ambition, event flag and quest identifier.
        var questFailedRequest = HTTPConnection.Instance.RetryRequestQuestResultFailed(DataManager.Instance.PlayerId.Value, questId, continueCount, DataManager.Instance.TotalAmbition, DataManager.Instance.IsEventQuest,questData.QuestIdentifier, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(questFailedRequest);

        // ローディング終了
        UIModalManager.Instance.StopLoading();

        var questResultResponse = questFailedRequest.Current as NLResponse<QuestResultResponse>;
        // A failed request shows the API error window and returns to Title, without the refresh
        // requests.
        if (questResultResponse.IsError)
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(questResultResponse.ErrorCode, questResultResponse.ResponseErrorCode, "gameover"));
            }
            StartCoroutine(GameManager.Instance.ChangeScene("Title"));
            yield break;
        }

        // ローディング再開
        UIModalManager.Instance.StartLoadingAlpha(0.2f);

        // ゲーム終了に伴って再取得、キャッシュしておきたいデータを持ってくる APIコール (エラー時はタイトルへ戻る)
        var battleEndRequest = BattleEndRequestAPI();
        yield return StartCoroutine(battleEndRequest);
        // Same success check as in QuestClear: only a final true lets the flow reach the deck
        // image load and Main.
        if (!(battleEndRequest.Current is bool))
        {
            yield break;
        }

        // ユニット情報、選択したデッキ3ユニットデータ
        var deckImageLoad = DataManager.Instance.LoadSelectedDeckImage();
        yield return StartCoroutine(deckImageLoad);

        // ローディング終了
        UIModalManager.Instance.StopLoading();
        StartCoroutine(GameManager.Instance.ChangeScene("Main"));
    }

    /// <summary>
    /// Sends four refresh requests one after another (user info, missions, presents, friends) and
    /// stores each response before the next request; it assumes a player id was checked by the
    /// caller.
    /// </summary>
    private IEnumerator BattleEndRequestAPI()
    {
        // ユーザ情報（プレイヤー情報、ミニデッキ用）
        var userInfoRequest = HTTPConnection.Instance.RetryRequestUserInfo(DataManager.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(userInfoRequest);

        var userInfoResponse = userInfoRequest.Current as NLResponse<UserInfoResponse>;
        // Each failure shows its own error label, starts the move to Title and ends the coroutine
        // without yielding true.
        if (userInfoResponse.IsError)
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(userInfoResponse.ErrorCode, userInfoResponse.ResponseErrorCode, "UserInfo"));
            }
            StartCoroutine(GameManager.Instance.ChangeScene("Title"));
            yield break;
        }
        DataManager.Instance.SetUserInfo(userInfoResponse.Data);

        // ミッションリスト（ミッション）
        var missionListRequest = HTTPConnection.Instance.RetryRequestMissionList(DataManager.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(missionListRequest);

        var missionListResponse = missionListRequest.Current as NLResponse<MissionListResponse>;
        if (missionListResponse.IsError)
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(missionListResponse.ErrorCode, missionListResponse.ResponseErrorCode, "Mission"));
            }
            StartCoroutine(GameManager.Instance.ChangeScene("Title"));
            yield break;
        }
        DataManager.Instance.SetMissionList(missionListResponse.Data);

        // プレゼントリスト（お知らせ用）
        var presentListRequest = HTTPConnection.Instance.RetryRequestPresentList(DataManager.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(presentListRequest);

        var presentListResponse = presentListRequest.Current as NLResponse<PresentListResponse>;
        if (presentListResponse.IsError)
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(presentListResponse.ErrorCode, presentListResponse.ResponseErrorCode, "Present"));
            }
            StartCoroutine(GameManager.Instance.ChangeScene("Title"));
            yield break;
        }
        DataManager.Instance.SetPresentList(presentListResponse.Data);

        // フレンドリスト（フレンド通知）
        var friendListRequest = HTTPConnection.Instance.RetryRequestFriendList(DataManager.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(friendListRequest);

        var friendListResponse = friendListRequest.Current as NLResponse<FriendListResponse>;
        if (friendListResponse.IsError)
        {
            using (var window = UIModalManager.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(friendListResponse.ErrorCode, friendListResponse.ResponseErrorCode, "Friend"));
            }
            StartCoroutine(GameManager.Instance.ChangeScene("Title"));
            yield break;
        }
        DataManager.Instance.SetFriendList(friendListResponse.Data);
        // This last value is how callers tell success apart, since error paths end with yield
        // break and leave Current unset.
        yield return true;
    }
}
