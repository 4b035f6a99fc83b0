/*
 * Holds the client's game state in one persistent singleton. It has three kinds of data: master
 * tables loaded once from local asset bundles, device preferences kept in PlayerPrefs and two
 * local JSON files, and server responses turned into lists linked to master rows. Initialize
 * resets the load flags, reads the settings and creates five empty decks. The InitialDataLoad
 * coroutine then loads fifteen master assets in a fixed order and builds the joined unit-character
 * list. Every Set* method resolves its items against that joined list or against the masters and
 * drops items it cannot resolve, so server data must be applied after the masters finish loading.
 * Stamina ticks up locally in a coroutine, and deck edits go to a copy of the decks that is sent
 * to the server only when the edit session ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;

/// <summary>
/// Only the first instance survives (see Awake), so every field below lasts for the whole app
/// session and is shared by all scenes that reach it through Instance.
/// </summary>
public class DataManager : Singleton<DataManager> {

	// api_status一時保存
	public QuestStartResponse BattleData;
	// バトル時のデッキ番号
	public int BattleDeckNo;
	// バトル時のクエストID;
	public int BattleQuestId;
	// バトル時のクエストがイベントかどうか
	public bool IsEventQuest;
	// バトル時のクエストクリアかどうか
	public bool IsNotClear;
	// バトル時の野望値合計
	public int TotalAmbition;
	// バトル時のヘルパー情報
	public QuestHelperData BattleHelper;
	// クエスト情報引き渡し用
	public QuestListArgument QuestDetail;

	private const string USER_TERMS = "term";
	private const string PLAYERID_KEY = "pid";
	private const string USERID_KEY = "uid";
	private const string ASSETVERSION_KEY = "abver";
	private const string SORT_KEY = "sort";
	private const string FILTER_ATTR_KEY = "fattr";
	private const string FILTER_TYPE_KEY = "ftype";
	private const string HELP_DECK = "helpdeck";
	private const string HELP_MIXED = "helpmixed";	
	private const string HELP_EVOLUTION = "helpevolution";

	/// <summary>
	/// Public upper bounds for unit stats: floats for HP, attack and heal, and an int for ambition.
	/// </summary>
	public const float UNIT_MAX_HP = 30000f;
	public const float UNIT_MAX_ATTACK = 30000f;
	public const float UNIT_MAX_HEAL = 30000f;
	public const int UNIT_MAX_AMBITION = 99;

	/// <summary>
	/// Each master accessor returns null until InitialDataLoad reaches its step. A failure stops
	/// the loader, so every master after the failing one stays null.
	/// </summary>
	public Entity_CharacterMaster CharacterMaster {
		get { return characterMaster; }
	}
	public Entity_UnitMaster UnitMaster {
		get { return unitMaster; }
	}
	public Entity_TypeMaster TypeMaster {
		get { return typeMaster; }
	}
	public Entity_SkillMaster SkillMaster {
		get { return skillMaster; }
	}
	public Entity_EvolutionMaster EvolutionMaster {
		get { return evolutionMaster; }
	}
	public Entity_AreaMaster AreaMaster {
		get { return areaMaster; }
	}
	public Entity_SchoolMaster SchoolMaster {
		get { return schoolMaster; }
	}
	public Entity_QuestMaster QuestMaster {
		get { return questMaster; }
	}
	public Entity_EventMaster EventMaster {
		get { return eventMaster; }
	}
	public Entity_EventQuestMaster EventQuestMaster {
		get { return eventQuestMaster; }
	}
	public Entity_ProductMaster ProductMaster {
		get { return productMaster; }
	}
	public Entity_MissionMaster MissionMaster {
		get { return missionMaster; }
	}
	public Entity_LoginBonusMaster LoginBonusMaster {
		get { return loginBonusMaster; }
	}
	public Entity_LoginBonusInfoMaster LoginBonusInfoMaster {
		get { return loginBonusInfoMaster; }
	}
	public SettingDataAssets SettingMaster {
		get { return settingMaster; }
	}

	public bool UserTerm {
		get { return userTerm; }
	}
	/// <summary>
	/// Set to true only at the end of InitialDataLoad, after all fifteen masters and the derived
	/// unit and product lists are built. Both Initialize and InitialDataLoad set it to false first,
	/// so polling callers see false while a load is running.
	/// </summary>
	public bool MasterLoadCompleted {
		get { return masterLoadCompleted; }
	}
	/// <summary>
	/// Set by SetUserInfo and cleared by Initialize; nothing else in this class changes it.
	/// </summary>
	public bool UserInfoLoadCompleted {
		get { return userInfoLoadCompleted; }
	}
	public bool ShowInformationFlg {
		get { return showInformationFlg;}
		set { showInformationFlg = value; }
	}

	// アカウント系
	public int? PlayerId {
		// Null until LoadSetting finds the stored player id or UpdatePlayerId is called. The
		// network coroutines here check HasValue and send the player back to the Title scene when
		// it is null.
		get { return playerId; }
	}
	public string UserId {
		get { return userId; }
	}
	public string NickName {
		get { return nickName; }
	}
	public string AssetBundleVersion {
		get{ return assetBundleVersion; }
	}
	public SettingData Setting {
		get { return setting; }
	}
	public bool HelpDeck {
		get { return helpDeck; }
	}
	public bool HelpMixed {
		get { return helpMixed; }
	}
	public bool HelpEvolution {
		get { return helpEvolution; }
	}

	// ソート
	public SortTypes SortType {
		get { return sortType; }
	}
	public AttributeFlags AttributeFlag {
		get { return attributeFlag; }
	}
	public TypeFlags TypeFlag {
		get { return typeFlag; }
	}
	public bool FilterMissionListComplete {
		get { return filterMissionListComplete; }
	}

	// 設定データ有無
	public bool IsUserEntry {
		// Checks only whether the user id key exists, not its value. After ResetSetting deletes
		// every key this is false until UpdateUserId runs again.
		get { return PlayerPrefs.HasKey(USERID_KEY); }
	}

	// 共通ユーザー情報
	public bool IsStaminaRecovery {
		// Counts as full when at or above the cap. Before SetUserInfo sets maxStamina (still 0),
		// any stamina value counts as full, so StaminaReflection starts no monitor.
		get { return Stamina >= MaxStamina; }
	}
	public int PlayerLevel {
		get{ return playerLevel; }
	}
	public int Money {
		get{ return money; }
	}
	public int Dia {
		get{ return dia; }
	}
	public int FreeDia {
		get{ return freeDia; }
	}
	public int PaidDia {
		get{ return paidDia; }
	}
	public int FriendPoint {
		get{ return friendPoint; }
	}
	public int Stamina {
		get{ return stamina;}
	}
	/// <summary>
	/// Seconds needed to regain one stamina point: 180 until SetUserInfo copies the server value.
	/// </summary>
	public float StaminaUpdateTime {
		get{ return staminaUpdateTime; }
	}
	/// <summary>
	/// Seconds left until the next point; StaminaMonitor counts it down and resets it to 0 when
	/// stamina is full.
	/// </summary>
	public float NextStaminaRepair {
		get{ return nextStaminaRepair; }
	}
	public int MaxStamina {
		get{ return maxStamina; }
	}
	public int MaxUnitCount {
		get{ return maxUnitCount; }
	}
	public int MaxFriendCount {
		get{ return maxFriendCount; }
	}
	public int SelectDeckNo {
		get{ return selectDeckNo; }
	}
	public int TutorialStatus {
		get { return tutorialStatus; }
	}
	public int Exp {
		get{ return exp; }
	}
	public int NextExp {
		get{ return nextExp; }
	}
	public int BillingAmount {
		get { return billingAmount; }
	}
	public bool IsUpdateUserInfo {
		get{ return isUpdateUserInfo; }
		set{ isUpdateUserInfo = value; }
	}
	/// <summary>
	/// These settings getters fall back to fixed defaults (1, 1, 300, 1, 5) while the setting
	/// master is still unloaded, so they can be read before InitialDataLoad finishes.
	/// </summary>
	public int ProductVersion {
		get {
			if (settingMaster != null) {
				return settingMaster.ProductVersion;
			}
			return 1;
		}
	}
	public int StaminaRepairPoint {
		get {
			if (settingMaster != null) {
				return settingMaster.StaminaRepairPoint;
			}
			return 1;
		}
	}
	public int SlammerBoxMaxExtension {
		get {
			if (settingMaster != null) {
				return settingMaster.SlammerBoxMaxExtension;
			}
			return 300;
		}
	}
	public int SlammerBoxExtensionPoint {
		get {
			if (settingMaster != null) {
				return settingMaster.SlammerBoxExtensionPoint;
			}
			return 1;
		}
	}
	public int SlammerBoxExtensionCount {
		get {
			if (settingMaster != null) {
				return settingMaster.SlammerBoxExtensionCount;
			}
			return 5;
		}
	}
	public bool IsSlammerBoxMaxExtension {
		// True once the unit box has reached the extension cap. With the fallback cap of 300 and
		// MaxUnitCount 300 this is true; at 295 it is false.
		get { return SlammerBoxMaxExtension <= MaxUnitCount;}
	}

	// ユニット関連
	public List<UnitData> UnitList {
		// These properties hand out the live lists. The Set* methods empty them with Clear rather
		// than replacing them, so a reference a caller kept keeps seeing the current contents.
		get { return unitList; }
	}
	public List<UnitDeckData> DeckList {
		get { return deckList; }
	}
	public List<FriendData> FriendList {
		get { return friendList; }
	}
	public List<FriendData> RequestFriendList {
		get { return requestFriendList; }
	}
	public List<FriendData> ConfirmFriendList {
		get { return confirmFriendList; }
	}
	public List<AreaData> NormalQuestList {
		get { return normalQuestList; }
	}
	public List<EventData> EventQuestList {
		get { return eventQuestList; }
	}
	public List<QuestHelperData> HelperList {
		get { return helperList; }
	}
	public List<MissionData> MissionList {
		get { return missionList; }
	}
	public List<PresentData> PresentList {
		get { return presentList; }
	}

	/// <summary>
	/// Friend points granted for helping, set from the daily check response and reset to 0 by
	/// ResetHelpFriendPoint.
	/// </summary>
	public int HelpFriendPoint {
		get { return helpFriendPoint; }
	}
	public List<LoginBonusData> LoginBonusList {
		get { return loginBonusList; }
	}

	public List<int> QuestRewardUnits = new List<int>();

	protected Entity_CharacterMaster characterMaster;
	protected Entity_UnitMaster unitMaster;
	protected Entity_TypeMaster typeMaster;
	protected Entity_SkillMaster skillMaster;
	protected Entity_EvolutionMaster evolutionMaster;
	protected Entity_AreaMaster areaMaster;
	protected Entity_SchoolMaster schoolMaster;
	protected Entity_QuestMaster questMaster;
	protected Entity_EventMaster eventMaster;
	protected Entity_EventQuestMaster eventQuestMaster;
	protected Entity_ProductMaster productMaster;
	protected Entity_MissionMaster missionMaster;
	protected Entity_LoginBonusMaster loginBonusMaster;
	protected Entity_LoginBonusInfoMaster loginBonusInfoMaster;
	protected SettingDataAssets settingMaster;

	private bool userTerm = false;
	private bool masterLoadCompleted = false;
	private bool userInfoLoadCompleted = false;
	private bool showInformationFlg = false;

	// 起動直後取得
	private int? playerId;
	private string userId;
	private string nickName;
	private string assetBundleVersion;
	/// <summary>
	/// Sound on/off flags. LoadSetting fills them from the "bgm" and "se" keys, and UpdateSetting
	/// stores changes through setting.Save.
	/// </summary>
	private SettingData setting = new SettingData();
	private bool helpDeck = false;
	private bool helpMixed = false;
	private bool helpEvolution = false;

	// ユーザー共通
	private int playerLevel = 1;
	private int money;
	private int dia;
	private int freeDia;
	private int paidDia;
	private int friendPoint;
	private int stamina;
	/// <summary>
	/// Default interval of 180 seconds per point until the server interval arrives in SetUserInfo.
	/// </summary>
	private float staminaUpdateTime = 180f;
	private float nextStaminaRepair;
	private int maxStamina;
	private int maxUnitCount;
	private int maxFriendCount;
	/// <summary>
	/// Deck numbers run from 1 to 5 (see Initialize), so 1 refers to the first deck.
	/// </summary>
	private int selectDeckNo = 1;
	private	int tutorialStatus;
	private int exp;
	private int nextExp;
	private int billingAmount;
	private bool isUpdateUserInfo = false;  // ユーザー情報更新フラグ

	// 一覧並び替え
	private SortTypes sortType = SortTypes.Attribute;
	/// <summary>
	/// The default filter includes all five attributes; LoadSetting writes the same combination
	/// when no stored value exists.
	/// </summary>
	private AttributeFlags attributeFlag = AttributeFlags.Seiryu | AttributeFlags.Byakko | AttributeFlags.Suzaku | AttributeFlags.Genbu | AttributeFlags.Kirin;
	private TypeFlags typeFlag = TypeFlags.Type0 | TypeFlags.Type1 | TypeFlags.Type2;
	private bool filterMissionListComplete = false;

	// ユニット
	private List<UnitData> unitList = new List<UnitData>();
	/// <summary>
	/// Lock state per unit, keyed by the long unique id and kept in locklist.txt rather than on the
	/// server.
	/// </summary>
	private UnitLockData lockData = new UnitLockData();
	/// <summary>
	/// Units ever owned, keyed by the int master unit id and kept in collectionlist.txt.
	/// </summary>
	private UnitCollectionData unitCollectionData = new UnitCollectionData();
	// デッキ
	private List<UnitDeckData> deckList = new List<UnitDeckData>();
	// 編集用デッキ
	private List<UnitDeckData> editDeckList = new List<UnitDeckData>();
	/// <summary>
	/// Deck chosen during an edit session; SetEditDeckNo accepts only 1 to 5, and EndDeckEdit sends
	/// it to the server as the selected deck.
	/// </summary>
	private int editDeckNo = 1;
	// フレンド
	private List<FriendData> friendList = new List<FriendData>();
	private List<FriendData> requestFriendList = new List<FriendData>();
	private List<FriendData> confirmFriendList = new List<FriendData>();

	// 通常クエスト
	private List<AreaData> normalQuestList = new List<AreaData>();

	// イベントクエスト
	private List<EventData> eventQuestList = new List<EventData>();

	// ヘルパーリスト
	private List<QuestHelperData> helperList = new List<QuestHelperData>();

	// 使徒の記録
	private List<MissionData> missionList = new List<MissionData>();

	// プレゼント
	private List<PresentData> presentList = new List<PresentData>();

	// ログインボーナス
	private List<LoginBonusData> loginBonusList = new List<LoginBonusData>();
	/// <summary>
	/// Zero until a daily check response supplies a value.
	/// </summary>
	private int helpFriendPoint = 0;

	// ガチャ
	protected Dictionary<int, Sprite> gachaBannerImageDictionary = new Dictionary<int, Sprite>();
	// バトルデッキ表示用
	public Sprite MainCharacterSprite {
		get{ return mainCharacterSprite; }
	}
	public Sprite Sub1CharacterSprite {
		get { return sub1CharacterSprite; }
	}
	public Sprite Sub2CharacterSprite {
		get { return sub2CharacterSprite; }
	}
	public Sprite HelperCharacterSprite {
		get { return helperCharacterSprite; }
	}
	/// <summary>
	/// Sprites filled by LoadSelectedDeckImage or LoadBattleDeckImage and read through
	/// GetBattleDeckImage by slot number 1 to 4.
	/// </summary>
	protected Sprite mainCharacterSprite;
	protected Sprite sub1CharacterSprite;
	protected Sprite sub2CharacterSprite;
	protected Sprite helperCharacterSprite;

	// ガチャオブジェクト
	private List<GachaData> gachaList = new List<GachaData>();
	// ユニットキャラクター情報
	private List<UnitCharacterData> unitCharacterList = new List<UnitCharacterData>();
	// 課金商品一覧
	private List<Entity_ProductMaster.Param> productList = new List<Entity_ProductMaster.Param>();

	// スタミナ回復用
	private Coroutine staminaMonitorCoroutine = null;

	// デッキ編集中
	private bool isDeckEdit;

	// ヘルパー取得間隔
	private float helperIntervalTime = 1800f;
	/// <summary>
	/// SetQuestHelper sets this to the current real time plus helperIntervalTime (1800 s, i.e. 30
	/// minutes), and IsGetHelper compares it with Time.realtimeSinceStartup.
	/// </summary>
	private float helperNextTime;

	// イベントリスト取得間隔
	private float eventListIntervalTime = 60f;
	/// <summary>
	/// SetEventQuestList sets this to now plus 60 seconds, and IsGetEventList uses it to space out
	/// event list refreshes.
	/// </summary>
	private float eventListNextTime;

	/// <summary>
	/// A duplicate created by loading a scene again destroys its own GameObject and returns, so
	/// DontDestroyOnLoad is applied only to the instance that Instance returns.
	/// </summary>
	void Awake() {
		if (this != DataManager.Instance) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
	}

	/// <summary>
	/// Sets both load flags to false and reads the local settings; this calls into the
	/// NLSoundManager singleton, so that singleton must already exist.
	/// </summary>
	public void Initialize() {
		masterLoadCompleted = false;
		userInfoLoadCompleted = false;

		// 設定記録
		LoadSetting();

		// デッキ用
		deckList = new List<UnitDeckData>();
		// Creates decks 1 to 5 up front. SetDeck only fills a deck it finds by number, so without
		// these entries SetDeckList and SetDeckEdit would do nothing.
		deckList.Add(new UnitDeckData(1, null));
		deckList.Add(new UnitDeckData(2, null));
		deckList.Add(new UnitDeckData(3, null));
		deckList.Add(new UnitDeckData(4, null));
		deckList.Add(new UnitDeckData(5, null));
	}

	/// <summary>
	/// Loads the masters one at a time. Each step ends the coroutine early if the load request or
	/// its asset is null, leaving masterLoadCompleted false and the later masters unassigned, so
	/// callers must check MasterLoadCompleted rather than assume the load worked.
	/// </summary>
	public IEnumerator InitialDataLoad() {
		float startTime = NLDebug.StartTime();
		masterLoadCompleted = false;

		// Each step has the same pattern: request the asset by bundle path and asset name, wait
		// for the request, take the typed asset, and unload the bundle only after the asset has
		// been taken.
		var request = LocalAssetLoader.Instance.LoadAsset<Entity_CharacterMaster>("master/character", "CharacterMaster");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		characterMaster = request.GetAsset<Entity_CharacterMaster>();
		if (characterMaster == null) {
			NLDebug.Log("CharacterMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/character");
		NLDebug.Log("CharacterMaster Asset Load Complete");

		request = LocalAssetLoader.Instance.LoadAsset<Entity_UnitMaster>("master/unit", "UnitMaster");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		unitMaster = request.GetAsset<Entity_UnitMaster>();
		if (unitMaster == null) {
			NLDebug.Log("UnitMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/unit");
		NLDebug.Log("UnitMaster Asset Load Complete");

		request = LocalAssetLoader.Instance.LoadAsset<Entity_TypeMaster>("master/type", "TypeMaster");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		typeMaster = request.GetAsset<Entity_TypeMaster>();
		if (typeMaster == null) {
			NLDebug.Log("TypeMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/type");
		NLDebug.Log("TypeMaster Asset Load Complete");

		request = LocalAssetLoader.Instance.LoadAsset<Entity_SkillMaster>("master/skill", "SkillMaster");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		skillMaster = request.GetAsset<Entity_SkillMaster>();
		if (skillMaster == null) {
			NLDebug.Log("SkillMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/skill");
		NLDebug.Log("SkillMaster Asset Load Complete");

		request = LocalAssetLoader.Instance.LoadAsset<Entity_EvolutionMaster>("master/evolution", "EvolutionMaster");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		evolutionMaster = request.GetAsset<Entity_EvolutionMaster>();
		if (evolutionMaster == null) {
			NLDebug.Log("EvolutionMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/evolution");
		NLDebug.Log("EvolutionMaster Asset Load Complete");

		request = LocalAssetLoader.Instance.LoadAsset<Entity_AreaMaster>("master/area", "AreaMaster");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		areaMaster = request.GetAsset<Entity_AreaMaster>();
		if (areaMaster == null) {
			NLDebug.Log("AreaMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/area");
		NLDebug.Log("AreaMaster Asset Load Complete");

		request = LocalAssetLoader.Instance.LoadAsset<Entity_SchoolMaster>("master/school", "SchoolMaster");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		schoolMaster = request.GetAsset<Entity_SchoolMaster>();
		if (schoolMaster == null) {
			NLDebug.Log("SchoolMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/school");
		NLDebug.Log("SchoolMaster Asset Load Complete");

		request = LocalAssetLoader.Instance.LoadAsset<Entity_QuestMaster>("master/quest", "QuestMaster");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		questMaster = request.GetAsset<Entity_QuestMaster>();
		if (questMaster == null) {
			NLDebug.Log("QuestMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/quest");
		NLDebug.Log("QuestMaster Asset Load Complete");

		request = LocalAssetLoader.Instance.LoadAsset<Entity_EventMaster>("master/event", "EventMaster");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		eventMaster = request.GetAsset<Entity_EventMaster>();
		if (eventMaster == null) {
			NLDebug.Log("EventMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/event");
		NLDebug.Log("EventMaster Asset Load Complete");

		request = LocalAssetLoader.Instance.LoadAsset<Entity_EventQuestMaster>("master/eventquest", "EventQuestMaster");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		eventQuestMaster = request.GetAsset<Entity_EventQuestMaster>();
		if (eventQuestMaster == null) {
			NLDebug.Log("EventQuestMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/eventquest");
		NLDebug.Log("EventQuestMaster Asset Load Complete");

		request = LocalAssetLoader.Instance.LoadAsset<Entity_ProductMaster>("master/product", "ProductMaster");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		productMaster = request.GetAsset<Entity_ProductMaster>();
		if (productMaster == null) {
			NLDebug.Log("ProductMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/product");
		NLDebug.Log("ProductMaster Asset Load Complete");

		request = LocalAssetLoader.Instance.LoadAsset<Entity_MissionMaster>("master/mission", "MissionMaster");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		missionMaster = request.GetAsset<Entity_MissionMaster>();
		if (missionMaster == null) {
			NLDebug.Log("MissionMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/mission");
		NLDebug.Log("MissionMaster Asset Load Complete");

		request = LocalAssetLoader.Instance.LoadAsset<Entity_LoginBonusMaster>("master/loginbonus", "LoginBonusMaster");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		loginBonusMaster = request.GetAsset<Entity_LoginBonusMaster>();
		if (loginBonusMaster == null) {
			NLDebug.Log("LoginBonusMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/loginbonus");
		NLDebug.Log("LoginBonusMaster Asset Load Complete");

		request = LocalAssetLoader.Instance.LoadAsset<Entity_LoginBonusInfoMaster>("master/loginbonusinfo", "LoginBonusInfoMaster");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		loginBonusInfoMaster = request.GetAsset<Entity_LoginBonusInfoMaster>();
		if (loginBonusInfoMaster == null) {
			NLDebug.Log("LoginBonusInfoMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/loginbonusinfo");
		NLDebug.Log("LoginBonusInfoMaster Asset Load Complete");

		// The setting master loads last, so the fallback values in the settings getters apply
		// until this step succeeds.
		request = LocalAssetLoader.Instance.LoadAsset<SettingDataAssets>("master/setting", "SettingDataAssets");
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		settingMaster = request.GetAsset<SettingDataAssets>();
		if (settingMaster == null) {
			NLDebug.Log("SettingMaster Asset Load Null");
			yield break;
		}
		LocalAssetLoader.Instance.UnloadAsset("master/setting");
		NLDebug.Log("SettingMaster Asset Load Complete");

		// Joins each unit row with its character, skill and type rows. A unit with any of the
		// three missing is left out. For example, a unit whose skill_id is not in SkillMaster is
		// never returned by GetUnitCharacterDataOfId, so unit, present, friend and helper data
		// that use it are dropped later.
		unitCharacterList.Clear();
		foreach (var unit in unitMaster.param) {
			Entity_CharacterMaster.Param character = GetCharacterValueOfId(unit.character_id);
			Entity_SkillMaster.Param skill = GetSkillValueOfId(unit.skill_id);
			Entity_TypeMaster.Param type = GetTypeValueOfId(unit.type_id);
			if (character != null && skill != null && type != null) {
				unitCharacterList.Add(new UnitCharacterData(unit.mst_unit_id, unit, character, type, skill));
			}
		}

		productList.Clear();
		// Platform code for product rows: 1 for iPhone, 2 for Android and 0 for any other platform
		// such as the editor. Only matching rows go into productList, so the editor sees only rows
		// with device_type 0.
		int deviceType = 0;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			deviceType = 1;
		}
		if (Application.platform == RuntimePlatform.Android) {
			deviceType = 2;
		}
		foreach (var product in productMaster.param) {
			if (product.device_type == deviceType) {
				productList.Add(product);
			}
		}

		// マスターデータ読み込み完了
		masterLoadCompleted = true;
		// Reached only when every step above succeeded; logs the total elapsed time from
		// startTime.
		NLDebug.ElapsedTime(startTime, "Master LoadTime");
	}

	#region Save Load Setting
	/// <summary>
	/// Reads every stored preference. Each missing key is written with its default so later reads
	/// find it, and the final PlayerPrefs.Save commits all of them together.
	/// </summary>
	private void LoadSetting() {
		if (PlayerPrefs.HasKey(PLAYERID_KEY)) {
			this.playerId = PlayerPrefs.GetInt(PLAYERID_KEY);
		}
		else {
			this.playerId = null;
		}
		if (PlayerPrefs.HasKey (USERID_KEY)) {
			userId = PlayerPrefs.GetString (USERID_KEY);
		} else {
			userId = string.Empty;
	    }
		if (PlayerPrefs.HasKey (ASSETVERSION_KEY)) {
			assetBundleVersion = PlayerPrefs.GetString(ASSETVERSION_KEY);
		} else {
			assetBundleVersion = string.Empty;
	    }

		// サウンドON/OFF
		if (PlayerPrefs.HasKey("bgm")) {
			// The stored value 1 means on and any other integer means off. The inverse of the on
			// flag is what the sound manager receives.
			setting.BGM = (PlayerPrefs.GetInt("bgm") == 1);
		}
		else {
			PlayerPrefs.SetInt("bgm", 1);
			setting.BGM = true;
		}
		Singleton<NLSoundManager>.Instance.SetBGMVolume (!setting.BGM);

		if (PlayerPrefs.HasKey("se")) {
			setting.SE = (PlayerPrefs.GetInt("se") == 1);
		}
		else {
			PlayerPrefs.SetInt(	"se", 1);
			setting.SE = true;
		}
		Singleton<NLSoundManager>.Instance.SetSEVolume(!setting.SE);

		// 並び順
		if (PlayerPrefs.HasKey(SORT_KEY)) {
			// Stored as an int and turned back into the enum by NLEnumUtility. A fresh install
			// stores 0 and keeps Attribute in memory.
			sortType = NLEnumUtility.GetSortTypes(PlayerPrefs.GetInt(SORT_KEY));
		}
		else {
			PlayerPrefs.SetInt(SORT_KEY, 0);
			sortType = SortTypes.Attribute;
		}
		if (PlayerPrefs.HasKey(FILTER_ATTR_KEY)) {
			attributeFlag = NLEnumUtility.GetAttributeFlags(PlayerPrefs.GetInt(FILTER_ATTR_KEY));
		}
		else {
			attributeFlag = AttributeFlags.Seiryu | AttributeFlags.Byakko | AttributeFlags.Suzaku | AttributeFlags.Genbu | AttributeFlags.Kirin;
			// The flag combination is stored as its int value, so UpdateSortFilter and this
			// default share one format.
			PlayerPrefs.SetInt(FILTER_ATTR_KEY, (int)attributeFlag);
		}
		if (PlayerPrefs.HasKey(FILTER_TYPE_KEY)) {
			typeFlag = NLEnumUtility.GetTypeFlags(PlayerPrefs.GetInt(FILTER_TYPE_KEY));
		}
		else {
			typeFlag = TypeFlags.Type0 | TypeFlags.Type1 | TypeFlags.Type2;
			PlayerPrefs.SetInt(FILTER_TYPE_KEY, (int)typeFlag);
		}

		// ヘルプ記録
		if (PlayerPrefs.HasKey(HELP_DECK)) {
			// A stored 1 means the help screen is still pending. The Help*Completed methods write
			// 0, so the help is shown once per install until ResetSetting deletes the keys.
			helpDeck = (PlayerPrefs.GetInt(HELP_DECK) == 1);
		}
		else {
			PlayerPrefs.SetInt(HELP_DECK, 1);
			helpDeck = true;
		}
		if (PlayerPrefs.HasKey(HELP_MIXED)) {
			helpMixed = (PlayerPrefs.GetInt(HELP_MIXED) == 1);
		}
		else {
			PlayerPrefs.SetInt(HELP_MIXED, 1);
			helpMixed = true;
		}
		if (PlayerPrefs.HasKey(HELP_EVOLUTION)) {
			helpEvolution = (PlayerPrefs.GetInt(HELP_EVOLUTION) == 1);
		}
		else {
			PlayerPrefs.SetInt(HELP_EVOLUTION, 1);
			helpEvolution = true;
		}

		// One Save commits all defaults written above, so a later crash does not lose them.
		PlayerPrefs.Save();

		// ローカル信頼データ
		ReadLockData();
		// The two local files are read after the prefs. When ResetSetting has just deleted them,
		// both sets start empty.
		ReadUnitCollectionData();
	}
	/// <summary>
	/// Looks up the in-memory lock set that ReadLockData loaded.
	/// </summary>
	private bool IsLockUnit(long id) {
		return lockData.IsLock (id);
	}
	/// <summary>
	/// Starts from a fresh empty object, so a missing or empty file means nothing is locked. If
	/// deserializing fails, the list is cleared, so partly read data is never kept.
	/// </summary>
	private void ReadLockData() {
		lockData = new UnitLockData();

		string jsonString = Utility.Read("locklist.txt");
		if (!string.IsNullOrEmpty(jsonString)) {
			var res = lockData.DeserializeDictionary(MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>);
			if (!res) {
				lockData.LockList.Clear();
			}
		}
	}
	/// <summary>
	/// Writes only when serialization gives a non-empty string. LockUnit and UnlockUnit change
	/// memory only, so SaveLock must be called for a change to reach the file.
	/// </summary>
	private void SaveLockData() {
		var serializeString = MiniJSON.Json.Serialize(lockData.SerializeDictionary());
		if (!string.IsNullOrEmpty(serializeString)) {
			Utility.Write(serializeString, "locklist.txt");
		}
	}
	/// <summary>
	/// Removes the lock file; the in-memory lock set is untouched until ReadLockData runs again (as
	/// in ResetSetting).
	/// </summary>
	public void DeleteLockData() {
		Utility.DeleteByFileName("locklist.txt");
	}
	/// <summary>
	/// Same rules as ReadLockData: a missing file gives an empty collection, and a failed parse
	/// clears whatever was partly loaded.
	/// </summary>
	private void ReadUnitCollectionData() {
		unitCollectionData = new UnitCollectionData();
		var jsonString = Utility.Read("collectionlist.txt");
		if (!string.IsNullOrEmpty(jsonString)) {
			var res = unitCollectionData.DeserializeDictionary(MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>);
			if (!res) {
				unitCollectionData.UnitCollectionList.Clear();
			}
		}
	}
	/// <summary>
	/// Writes the collection to collectionlist.txt. SetUnitList and AddUnits call it through
	/// SaveUnitCollection after adding entries.
	/// </summary>
	private void SaveUnitCollectionData() {
		var serializeString = MiniJSON.Json.Serialize(unitCollectionData.SerializeDictionary());
		if (!string.IsNullOrEmpty(serializeString)) {
			Utility.Write(serializeString, "collectionlist.txt");
		}
	}
	public void DeleteUnitCollectionData() {
		Utility.DeleteByFileName("collectionlist.txt");
	}
	/// <summary>
	/// Saved to PlayerPrefs at once, so the id survives a restart; SetLoginInfo uses this after
	/// each login.
	/// </summary>
	public void UpdatePlayerId(int newId) {
		playerId = newId;
		PlayerPrefs.SetInt(PLAYERID_KEY, playerId.Value);
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Saved at once; storing the key also makes IsUserEntry true.
	/// </summary>
	public void UpdateUserId(string newId) {
		userId = newId;
		PlayerPrefs.SetString(USERID_KEY, userId);
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Saves the asset bundle version that CheckAssetVersion compares against.
	/// </summary>
	public void UpdateAssetVersion(string newVersion) {
		assetBundleVersion = newVersion;
		PlayerPrefs.SetString(ASSETVERSION_KEY, assetBundleVersion);
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Unlike the other settings this one is saved through setting.Save, and the sound manager
	/// again receives the inverse of each on flag.
	/// </summary>
	public void UpdateSetting(bool isBGM, bool isSE) {
		setting.BGM = isBGM;
		setting.SE = isSE;
		setting.Save();

		Singleton<NLSoundManager>.Instance.SetBGMVolume (!setting.BGM);
		Singleton<NLSoundManager>.Instance.SetSEVolume (!setting.SE);
	}
	/// <summary>
	/// An exact string comparison. On a first run the stored version is empty, so any non-empty
	/// server version does not match.
	/// </summary>
	public bool CheckAssetVersion(string version) {
		if (assetBundleVersion != version) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns lockData.Add's result and changes memory only. The Locked flag of units already in
	/// unitList is set only when SetUnitList or AddUnit builds them.
	/// </summary>
	public bool LockUnit(long id) {
		return lockData.Add(id);
	}

	public bool UnlockUnit(long id) {
		return lockData.Remove(id);
	}

	public void SaveLock() {
		SaveLockData ();
	}

	public bool ExistsCollectionUnit(int id) {
		return unitCollectionData.Exists(id);
	}

	/// <summary>
	/// Returns true when the id is new to the collection; AddUnits relies on this to find
	/// first-time units.
	/// </summary>
	public bool AddCollectionUnit(int id) {
		return unitCollectionData.Add(id);
	}

	public void SaveUnitCollection() {
		SaveUnitCollectionData();
	}

	/// <summary>
	/// All three values are stored together, then saved with one PlayerPrefs.Save.
	/// </summary>
	public void UpdateSortFilter(SortTypes sort, AttributeFlags aFlag, TypeFlags tFlag) {
		sortType = sort;
		attributeFlag = aFlag;
		typeFlag = tFlag;
		PlayerPrefs.SetInt(SORT_KEY, (int)sortType);
		PlayerPrefs.SetInt(FILTER_ATTR_KEY, (int)attributeFlag);
		PlayerPrefs.SetInt(FILTER_TYPE_KEY, (int)typeFlag);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Kept in memory only, so it falls back to false on every launch.
	/// </summary>
	public void UpdateMissionListFilter(bool completed) {
		filterMissionListComplete = completed;
	}

	/// <summary>
	/// DeleteAll removes every key, including the player and user ids. The two local files are
	/// deleted before LoadSetting runs, so the reload gives a null player id, an empty user id,
	/// default filters and empty lock and collection sets.
	/// </summary>
	public void ResetSetting() {
		PlayerPrefs.DeleteAll();
		DeleteLockData ();
		DeleteUnitCollectionData();
		LoadSetting();
	}

	/// <summary>
	/// Each Help*Completed method clears its flag and stores 0, so LoadSetting keeps it cleared on
	/// the next launch.
	/// </summary>
	public void HelpDeckCompleted() {
		helpDeck = false;
		PlayerPrefs.SetInt(HELP_DECK, 0);
		PlayerPrefs.Save();
	}
	public void HelpMixedCompleted() {
		helpMixed = false;
		PlayerPrefs.SetInt(HELP_MIXED, 0);
		PlayerPrefs.Save();
	}
	public void HelpEvolutionCompleted() {
		helpEvolution = false;
		PlayerPrefs.SetInt(HELP_EVOLUTION, 0);
		PlayerPrefs.Save();
	}
	#endregion

	#region Stamina
	/// <summary>
	/// Subtracts and lets StaminaReflection clamp at zero: 5 stamina minus a cost of 8 gives 0.
	/// </summary>
	public void StaminaConsumption(int value) {
		StaminaReflection(Stamina - value);
	}
	/// <summary>
	/// Does nothing when already full; otherwise adds a full MaxStamina to the current value, so 3
	/// with a cap of 50 becomes 53.
	/// </summary>
	public void StaminaRepair() {
		if (Stamina < MaxStamina) {
			StaminaReflection(Stamina + MaxStamina);
		}
	}

	/// <summary>
	/// Clamps negatives to 0, then always stops any running monitor before deciding, so at most one
	/// StaminaMonitor runs. The handle is set to null here because a stopped coroutine never
	/// reaches its own cleanup line.
	/// </summary>
	public void StaminaReflection(int st) {
		stamina = st;
		if (stamina < 0) {
			stamina = 0;
		}
		// スタミナ自動回復監視
		if (staminaMonitorCoroutine != null) {
			StopCoroutine(staminaMonitorCoroutine);
			staminaMonitorCoroutine = null;
		}
		// A monitor runs only while below the cap. At or above the cap the countdown is zeroed, so
		// a later drop starts a full interval.
		if (!IsStaminaRecovery) {
			staminaMonitorCoroutine = StartCoroutine(StaminaMonitor());
		}
		else {
			nextStaminaRepair = 0f;
		}
	}
	/// <summary>
	/// Counts stamina up using real elapsed time. A countdown of 0 is replaced with a full
	/// interval, then the time of full recovery is predicted. With cap 50, stamina 47, interval 180
	/// and 60 s left, completedTime = start + (50-47-1)*180 + 60 = start + 420.
	/// </summary>
	private IEnumerator StaminaMonitor() {
		float startTime = NLTime.realtimeSinceStartup;
		if (nextStaminaRepair <= 0f) {
			nextStaminaRepair += staminaUpdateTime;
		}
		// 全回復予想完了時間
		float completedTime = startTime + ((MaxStamina - Stamina - 1) * staminaUpdateTime) + nextStaminaRepair;
		while (!IsStaminaRecovery) {
			float nextStartTime = NLTime.realtimeSinceStartup;
			// 予想完了時間より前か？
			if (nextStartTime < completedTime) {
				// スタミナの回復
				nextStaminaRepair -= (nextStartTime - startTime);
				// Catches up several points after a long gap. With 60 s left and 400 s elapsed:
				// -340 gives a point and becomes -160, which gives a point and becomes 20, so two
				// points are added.
				while (nextStaminaRepair <= 0f) {
					stamina++;
					if (IsStaminaRecovery) {
						nextStaminaRepair = 0f;
						break;
					}
					nextStaminaRepair += staminaUpdateTime;
				}
				startTime = nextStartTime;
				// Waits about a second between passes. The point count comes from the real-time
				// difference, so the exact wait length does not change the result.
				yield return new WaitForSeconds(1f);
			}
			else {
				// 後ろ
				stamina = MaxStamina;
				nextStaminaRepair = 0f;
				break;
			}
		}
		// Reached only when the loop finishes normally; when stopped, StaminaReflection clears the
		// handle instead.
		staminaMonitorCoroutine = null;
	}

	/// <summary>
	/// Asks the server to refill stamina. It needs a player id; without one it shows a message and
	/// returns to Title. Only the server response changes local stamina and diamonds; the local
	/// StaminaRepair is not used here.
	/// </summary>
	public IEnumerator StaminaRepairEnumerator() {
		if (!Singleton<DataManager>.Instance.PlayerId.HasValue) {
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
			}
			StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			yield break;
		}
		// The loading overlay covers the request, and StopLoading runs before any result is looked
		// at.
		Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
		var repairRequest = Singleton<HTTPConnection>.Instance.RetryRequestRecoveryPtAct(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
		yield return StartCoroutine(repairRequest);
		Singleton<UIModalManager>.Instance.StopLoading();
		var recoveryPtActResponse = repairRequest.Current as NLResponse<RecoveryPtActResponse>;

		// On error: a fatal error returns to Title. A data-update error gives GameManager a chance
		// to recover, which may also return to Title. Other errors just end the coroutine with
		// local state unchanged.
		if (recoveryPtActResponse.IsError) {
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(recoveryPtActResponse.ErrorCode, recoveryPtActResponse.ResponseErrorCode, "Recovery"));
			}
			// 致命的なエラーは終了
			if (recoveryPtActResponse.IsFatalError) {
				StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
				yield break;
			}
			if (HTTPConnection.IsDataUpdateError(recoveryPtActResponse.ResponseErrorCode)) {
				var recoveryApiRequest = Singleton<GameManager>.Instance.RecoveryAPIError(recoveryPtActResponse.ResponseErrorCode, false);
				yield return StartCoroutine(recoveryApiRequest);
				RecoveryAPIErrorResponse raeResponse = recoveryApiRequest.Current as RecoveryAPIErrorResponse;
				if (raeResponse.ChangeTitleScene) {
					StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
					yield break;
				}
			}
			yield break;
		}

		RecoveryPtActResponse response = recoveryPtActResponse.Data;
		// The server values replace the local diamond counts and stamina; StaminaReflection
		// restarts the monitor if stamina is below the cap.
		Singleton<DataManager>.Instance.SetDiamond(response.Point, response.FreePoint, response.PaidPoint);
		Singleton<DataManager>.Instance.StaminaReflection(response.Stamina);
		using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
			yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\nスタミナが全回復しました。\n", "OK"));
		}
	}
	#endregion

	#region Reflect User Data
	/// <summary>
	/// A null response changes nothing; otherwise the player id is saved to PlayerPrefs and the
	/// nickname kept in memory.
	/// </summary>
	public void SetLoginInfo(UserLoginResponse loginInfo) {
		if (loginInfo == null) {
			return;
		}
		UpdatePlayerId(loginInfo.PlayerID);
		nickName = loginInfo.NickName;
	}
	/// <summary>
	/// Raises isUpdateUserInfo for code that polls it to refresh the display.
	/// </summary>
	public void SetNickName(string name) {
		nickName = name;
		isUpdateUserInfo = true;
	}
	/// <summary>
	/// The order matters: maxStamina, staminaUpdateTime and nextStaminaRepair are set before
	/// StaminaReflection because the monitor reads them when it starts. A null response leaves
	/// everything, including the completion flag, unchanged.
	/// </summary>
	public void SetUserInfo(UserInfoResponse userInfo) {
		if (userInfo == null) {
			return;
		}
		nickName = userInfo.NickName;
		playerLevel = userInfo.PlayerLevel;
		money = userInfo.Money;
		dia = userInfo.Point;
		freeDia = userInfo.FreePoint;
		paidDia = userInfo.PaidPoint;
		friendPoint = userInfo.FriendPoint;
		maxStamina = userInfo.MaxStamina;
		staminaUpdateTime = userInfo.UpdateStaminaSec;
		// Reduces the server countdown to less than one interval: 200 s with a 180 s interval
		// gives 20 s.
		nextStaminaRepair = (userInfo.NextUpdateStaminaSec % staminaUpdateTime);
		StaminaReflection(userInfo.Stamina);
		UnitFrameReflection(userInfo.MaxUnitCount);
		maxFriendCount = userInfo.MaxFriendCount;
		selectDeckNo = userInfo.SelectedDeck;
		tutorialStatus = userInfo.TutorialStatus;
		exp = userInfo.Exp;
		nextExp = userInfo.NextExp;
		billingAmount = userInfo.BillingAmount;

		userInfoLoadCompleted = true;
		isUpdateUserInfo = true;
	}

	/// <summary>
	/// Rebuilds the mission list from scratch. Missions without a master row are dropped, and so
	/// are unit rewards whose unit has no joined character data; a null response leaves the list
	/// empty.
	/// </summary>
	public void SetMissionList(MissionListResponse response) {
		missionList.Clear();
		if (response != null) {
			foreach (var item in response.MissionList) {
				Entity_MissionMaster.Param missionMaster = GetMissionValueOfId(item.MissionID);
				if (missionMaster != null) {
					UnitCharacterData unitCharData = null;
					// アイテムがユニットの場合
					if (missionMaster.reward_type == RewardType.Unit) {
						unitCharData = GetUnitCharacterDataOfId(missionMaster.unit_id);
						if (unitCharData == null) {
							continue;
						}
					}
					MissionData data = item.MissionDataCopy(missionMaster, unitCharData);
					missionList.Add(data);
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the present list. Unit presents whose unit cannot be resolved are dropped, while
	/// other present types need no lookup.
	/// </summary>
	public void SetPresentList(PresentListResponse response) {
		presentList.Clear();
		if (response != null) {
			foreach (var item in response.PresentList) {
				UnitCharacterData unitCharData = null;
				// アイテムがユニットの場合
				if (item.PresentType == PresentTypes.Unit) {
					unitCharData = GetUnitCharacterDataOfId(item.UnitID);
					if (unitCharData == null) {
						continue;
					}
				}
				PresentData data = item.PresentDataCopy(unitCharData);
				presentList.Add(data);
			}
		}
	}
	/// <summary>
	/// Clears and refills all three friend lists with the same rule: entries with no leader unit,
	/// or whose leader unit has no joined character data, are dropped.
	/// </summary>
	public void SetFriendList(FriendListResponse response) {
		friendList.Clear();
		requestFriendList.Clear();
		confirmFriendList.Clear();
		if (response != null) {
			foreach (var item in response.FriendList) {
				if (item.LeaderUnit == null) {
					continue;
				}
				UnitCharacterData lunit = GetUnitCharacterDataOfId(item.LeaderUnit.UnitID);
				if (lunit != null) {
					friendList.Add(item.FriendDataCopy(lunit));
				}
			}
			foreach (var item in response.RequestList) {
				if (item.LeaderUnit == null) {
					continue;
				}
				UnitCharacterData lunit = GetUnitCharacterDataOfId(item.LeaderUnit.UnitID);
				if (lunit != null) {
					requestFriendList.Add(item.FriendDataCopy(lunit));
				}
			}
			foreach (var item in response.ConfirmList) {
				if(item.LeaderUnit == null) {
					continue;
				}
				UnitCharacterData lunit = GetUnitCharacterDataOfId(item.LeaderUnit.UnitID);
				if (lunit != null) {
					confirmFriendList.Add(item.FriendDataCopy(lunit));
				}
			}
		}
	}
	/// <summary>
	/// Copies the gacha entries only. Banner sprites are stored separately, so LoadGachaBannerImage
	/// has to run again for new gacha ids to get images.
	/// </summary>
	public void SetGachaList(GachaListResponse response) {
		gachaList.Clear();
		if (response != null) {
			foreach (var item in response.GachaList) {
				gachaList.Add(item.GachaDataCopy());
			}
		}
	}
	/// <summary>
	/// Keeps only areas found in the area master; schools and quests come from AreaDataCopy.
	/// </summary>
	public void SetQuestList(QuestListResponse response) {
		normalQuestList.Clear();
		if (response != null) {
			foreach (var item in response.AreaList) {
				Entity_AreaMaster.Param areaMaster = GetAreaValueOfId(item.AreaID);
				if (areaMaster != null) {
					AreaData data = item.AreaDataCopy(areaMaster);
					normalQuestList.Add(data);
				}
			}
		}
	}
	public void SetEventQuestList(EventQuestListResponse response) {
		eventQuestList.Clear();
		// The refresh timer is reset even for a null response. The list is then empty, and
		// IsGetEventList returns true for an empty list anyway.
		eventListNextTime = Time.realtimeSinceStartup + eventListIntervalTime;
		if (response != null) {
			foreach (var item in response.EventList) {
				Entity_EventMaster.Param eventMaster = GetEventValueOfId(item.EventID);
				if (eventMaster != null) {
					EventData data = item.EventDataCopy(eventMaster);
					eventQuestList.Add(data);
				}
			}
		}
	}
	/// <summary>
	/// Deck numbers 1 to 5 are fixed; each deck from the response is copied into the existing entry
	/// with that number.
	/// </summary>
	public void SetDeckList(UnitDeckListResponse response) {
		if (response != null) {
			selectDeckNo = response.SelectedDeck;
			SetDeck(1, response.Deck1);
			SetDeck(2, response.Deck2);
			SetDeck(3, response.Deck3);
			SetDeck(4, response.Deck4);
			SetDeck(5, response.Deck5);
		}
	}
	/// <summary>
	/// Same update as SetDeckList, for the response that follows a deck edit.
	/// </summary>
	public void SetDeckEdit(UnitDeckEditResponse response) {
		if (response != null) {
			selectDeckNo = response.SelectedDeck;
			SetDeck(1, response.Deck1);
			SetDeck(2, response.Deck2);
			SetDeck(3, response.Deck3);
			SetDeck(4, response.Deck4);
			SetDeck(5, response.Deck5);
		}
	}
	/// <summary>
	/// Updates the existing deck object in place, so references held elsewhere see the new members.
	/// A number with no deck is ignored.
	/// </summary>
	protected void SetDeck(int no, DeckData deck) {
		UnitDeckData currentDeck = GetUnitDeckOfNo(no);
		if (currentDeck != null) {
			currentDeck.SetDeckData(deck);
		}
	}
	/// <summary>
	/// Rebuilds the unit list. Each unit gets its Locked flag from the local lock file and is added
	/// to the collection, and the collection file is written once after the loop, only for a
	/// non-null response.
	/// </summary>
	public void SetUnitList(UnitListResponse response) {
		unitList.Clear();
		if (response != null) {
			foreach(var item in response.UnitList) {
				UnitCharacterData data = GetUnitCharacterDataOfId(item.UnitID);
				if (data != null) {
					UnitData unit = item.UnitDataCopy(data);
					unit.Locked = IsLockUnit(unit.UnitUniqueID);
					unitList.Add(unit);
					AddCollectionUnit(unit.UnitID);
				}
			}
			SaveUnitCollection();
		}
	}
	/// <summary>
	/// Rebuilds helpers and restarts the 30-minute refresh timer; helpers with no leader, or with
	/// an unresolvable leader unit, are dropped.
	/// </summary>
	public void SetQuestHelper(GetQuestFriendResponse response) {
		helperList.Clear();
		helperNextTime = Time.realtimeSinceStartup + helperIntervalTime;
		if (response != null) {
			foreach(var item in response.HelperList) {
				if (item.LeaderUnit == null) {
					continue;
				}
				UnitCharacterData unitchar = GetUnitCharacterDataOfId(item.LeaderUnit.UnitID);
				if (unitchar != null) {
					helperList.Add(item.QuestHelperDataCopy(unitchar));
				}
			}
		}
	}
	/// <summary>
	/// An entry needs both its bonus master row and the info row that matches its id and AddNo. A
	/// unit reward whose unit cannot be resolved is dropped.
	/// </summary>
	public void SetLoginBonusData(DailyCheckResponse response) {
		loginBonusList.Clear();
		helpFriendPoint = 0;
		if (response != null) {
			helpFriendPoint = response.HelpFriendPoint;
			foreach (var item in response.LoginBonusList) {
				Entity_LoginBonusMaster.Param lbMaster = GetLoginBonusValueOfId(item.LoginBonusId);
				if (lbMaster != null) {
					Entity_LoginBonusInfoMaster.Param lbInfoMaster = GetLoginBonusInfoValueOfId(item.LoginBonusId, item.AddNo);
					if (lbInfoMaster != null) {
						UnitCharacterData unitCharData = null;
						// アイテムがユニットの場合
						if (lbInfoMaster.reward_type == RewardType.Unit) {
							unitCharData = GetUnitCharacterDataOfId(lbInfoMaster.unit_id);
							if (unitCharData == null) {
								continue;
							}
						}
						LoginBonusData data = item.LoginBonusDataCopy(lbMaster, lbInfoMaster, unitCharData);
						loginBonusList.Add(data);
					}
				}
			}
		}
	}
	#endregion

	#region "Master Find"
	/// <summary>
	/// Each finder does a linear Find over the master rows. It returns null if the master is not
	/// loaded yet or the id is absent, and the first row if an id appears more than once.
	/// </summary>
	public Entity_AreaMaster.Param GetAreaValueOfId(int id) {
		if (areaMaster == null) {
			return null;
		}
		return areaMaster.param.Find(x => x.area_id == id);
	}
	public Entity_CharacterMaster.Param GetCharacterValueOfId(int id) {
		if (characterMaster == null) {
			return null;
		}
		return characterMaster.param.Find(x => x.character_id == id);
	}
	public Entity_EventMaster.Param GetEventValueOfId(int id) {
		if (eventMaster == null) {
			return null;
		}
		return eventMaster.param.Find(x => x.event_id == id);
	}
	public Entity_EventQuestMaster.Param GetEventQuestValueOfId(int id) {
		if (eventQuestMaster == null) {
			return null;
		}
		return eventQuestMaster.param.Find(x => x.event_quest_id == id);
	}
	public Entity_EvolutionMaster.Param GetEvolutionValueOfId(int id) {
		if (evolutionMaster == null) {
			return null;
		}
		return evolutionMaster.param.Find(x => x.unit_evolution_id == id);
	}

	/// <summary>
	/// ベースIDの進化情報を取得する
	/// </summary>
	/// <returns>The evolution value of base identifier.</returns>
	/// <param name="baseId">Base identifier.</param>
	public Entity_EvolutionMaster.Param GetEvolutionValueOfBaseId(int baseId) {
		if (evolutionMaster == null) {
			return null;
		}
		return evolutionMaster.param.Find(x => x.base_id == baseId);
	}

	public Entity_LoginBonusMaster.Param GetLoginBonusValueOfId(int id) {
		if (loginBonusMaster == null) {
			return null;
		}
		return loginBonusMaster.param.Find(x => x.login_bonus_id == id);
	}
	/// <summary>
	/// Matches on two keys, the bonus id and the step number, because one bonus has several info
	/// rows.
	/// </summary>
	public Entity_LoginBonusInfoMaster.Param GetLoginBonusInfoValueOfId(int id, int addNo) {
		if (loginBonusInfoMaster == null) {
			return null;
		}
		return loginBonusInfoMaster.param.Find(x => x.login_bonus_id == id && x.add_no == addNo);
	}
	public Entity_MissionMaster.Param GetMissionValueOfId(int id) {
		if (missionMaster == null) {
			return null;
		}
		return missionMaster.param.Find(x => x.mission_id == id);
	}
	public Entity_ProductMaster.Param GetProductValueOfId(int id) {
		if (productMaster == null) {
			return null;
		}
		return productMaster.param.Find(x => x.payment_item_id == id);
	}
	public Entity_QuestMaster.Param GetQuestValueOfId(int id) {
		if (questMaster == null) {
			return null;
		}
		return questMaster.param.Find(x => x.quest_id == id);
	}
	public Entity_SchoolMaster.Param GetSchoolValueOfId(int id) {
		if (schoolMaster == null) {
			return null;
		}
		return schoolMaster.param.Find(x => x.school_id == id);
	}
	public Entity_SkillMaster.Param GetSkillValueOfId(int id) {
		if (skillMaster == null) {
			return null;
		}
		return skillMaster.param.Find(x => x.skill_id == id);
	}
	public Entity_TypeMaster.Param GetTypeValueOfId(int id) {
		if (typeMaster == null) {
			return null;
		}
		return typeMaster.param.Find(x => x.type_id == id);
	}
	public Entity_UnitMaster.Param GetUnitValueOfId(int id) {
		if (unitMaster == null) {
			return null;
		}
		return unitMaster.param.Find(x => x.mst_unit_id == id);
	}
	#endregion

	#region UserData
	#region "Gacha"
	/// <summary>
	/// Node numbers count from 0 in list order. The banner sprite is null for gachas that
	/// LoadGachaBannerImage has not loaded.
	/// </summary>
	public List<BannerListNodeData> GetGachaNodeDataList() {
		List<BannerListNodeData> list = new List<BannerListNodeData>();
		int no = 0;
		foreach (var item in gachaList) {
			BannerListNodeData data = new BannerListNodeData(no, item.GachaID, GetGachaBadgeCount(item.CostType, item.CostNum), GetGachaBannerImage(item.GachaID));
			list.Add(data);
			no++;
		}
		return list;
	}
	public GachaData GetGachaData(int id) {
		return gachaList.Find(x => x.GachaID == id);
	}
	/// <summary>
	/// Number of pulls the player can afford, by integer division: 250 diamonds at a cost of 100
	/// gives 2. A cost of zero or less returns 0 before any division, and an unknown cost type also
	/// gives 0.
	/// </summary>
	public int GetGachaBadgeCount(int costType, int cost) {
		int result = 0;
		if (cost <= 0) {
			return 0;
		}
		switch (costType) {
			case (int)GachaCostType.topaz: result = FriendPoint / cost; break;
			case (int)GachaCostType.dia: result = Dia / cost; break;
		}
		return result;
	}
	#endregion

	#region "Unit Deck"
	/// <summary>
	/// Returns null if the selected number matches none of the decks created in Initialize.
	/// </summary>
	public UnitDeckData GetSelectedUnitDeck() {
		return GetUnitDeckOfNo(selectDeckNo);
	}
	public UnitDeckData GetUnitDeckOfNo(int deckNo) {
		return deckList.Find(x => x.DeckNo == deckNo);
	}
	/// <summary>
	/// True if the unit is in any of the saved decks, not the edit copies.
	/// </summary>
	public bool IsDeckMember(long id) {
		return deckList.Exists (x => {
			return x.IsDeckMember(id);
		});
	}
	public bool IsDeckMember(long id, int deckNo) {
		return deckList.Exists (x => {
			return x.DeckNo == deckNo && x.IsDeckMember(id);
		});
	}
	public List<DeckSelectListNodeData> GetDeckSelectNodeData(QuestHelperData helper) {
		List<DeckSelectListNodeData> list = new List<DeckSelectListNodeData>();
		foreach (var item in deckList) {
			DeckSelectListNodeData data = new DeckSelectListNodeData(item.DeckNo, item, helper);
			list.Add(data);
		}
		return list;
	}
	/// <summary>
	/// Looks up the replacement in unitList and passes the result, which may be null, to every deck
	/// to swap out beforeId.
	/// </summary>
	public void ReplaceDeckUnit(long beforeId, long afterId) {
		UnitData unit = GetUnitDataOfId(afterId);
		foreach (var item in deckList) {
			item.ReplaceDeckUnit(beforeId, unit);
		}
	}

	/// <summary>
	/// 外から取得するのに使用する。
	/// 編集中のデッキ番号ではなく操作中のものが選ばれていればそれを返す。
	/// </summary>
	/// <param name="deckNo">Deck no.</param>
	public void SetEditDeckNo(int deckNo) {
		// Numbers outside 1 to 5 are ignored and the previous choice is kept.
		if (deckNo >= 1 && deckNo <= 5) {
			editDeckNo = deckNo;
		}
	}
	/// <summary>
	/// Outside an edit session the chosen deck is simply the selected one.
	/// </summary>
	public int GetEditDeckNo() {
		if (!isDeckEdit) {
			return selectDeckNo;
		}
		return editDeckNo;
	}
	public UnitDeckData GetEditDeckOfNo(int deckNo) {
		return editDeckList.Find(x => x.DeckNo == deckNo);
	}

	public List<DeckEditListNodeData> GetDeckEditNodeData() {
		List<DeckEditListNodeData> list = new List<DeckEditListNodeData>();
		foreach(var item in editDeckList) {
			DeckEditListNodeData data = new DeckEditListNodeData(item.DeckNo, item);
			list.Add(data);
		}
		return list;
	}

	/// <summary>
	/// Checks the edit copy of one deck, so unsaved changes show up in membership.
	/// </summary>
	public bool IsEditDeckMember(long id, int deckNo) {
		return editDeckList.Exists (x => {
			return x.DeckNo == deckNo && x.IsDeckMember(id);
		});
	}

	/// <summary>
	/// A second call during a session returns the existing copies without copying again, so edits
	/// already made survive. The first call copies every deck so changes stay out of deckList until
	/// the server accepts them.
	/// </summary>
	public List<DeckEditListNodeData> StartDeckEdit() {
		if (isDeckEdit) {
			return GetDeckEditNodeData();
		}
		isDeckEdit = true;
		editDeckNo = selectDeckNo;
		editDeckList.Clear();
		foreach (var item in deckList) {
			editDeckList.Add(item.UnitDeckDataCopy());
		}
		return GetDeckEditNodeData();
	}

	/// <summary>
	/// Changes only the edit copy; an unknown deck number is ignored.
	/// </summary>
	public void UpdateEditDeck(int deckNo, long uniqueId, DeckUnitTypes deckUnitType) {
		UnitDeckData deck = editDeckList.Find(x => x.DeckNo == deckNo);
		if(deck != null) {
			deck.UpdateDeckUnit(deckUnitType, uniqueId);
		}
	}
	/// <summary>
	/// Resets only the edit copy of the deck; the saved deck in deckList keeps its members until
	/// EndDeckEdit succeeds.
	/// </summary>
	public void ResetEditDeck(int deckNo) {
		UnitDeckData deck = GetEditDeckOfNo(deckNo);
		if(deck != null) {
			deck.Reset();
		}
	}
	/// <summary>
	/// Ends the session in every path. With no change it just clears the copies. Otherwise it takes
	/// snapshots, ends the session, checks the login and deck 1, and sends the update. On success
	/// the server response replaces the decks and the selected deck's sprites are reloaded; on
	/// failure the edits are lost.
	/// </summary>
	public IEnumerator EndDeckEdit() {
		if (!IsChangeDeck()) {
			NLDebug.Log("デッキ更新なし");
			editDeckNo = selectDeckNo;
			editDeckList.Clear();
			isDeckEdit = false;
			yield break;
		}

		NLDebug.Log("デッキ更新あり");

		// Kept before the reset below, because editDeckNo is set back to selectDeckNo right after.
		int deckNo = editDeckNo;
		// Snapshots are taken before editDeckList is cleared, because clearing would lose the
		// edited decks.
		DeckData deck1 = new DeckData(editDeckList.Find(x => x.DeckNo == 1));
		DeckData deck2 = new DeckData(editDeckList.Find(x => x.DeckNo == 2));
		DeckData deck3 = new DeckData(editDeckList.Find(x => x.DeckNo == 3));
		DeckData deck4 = new DeckData(editDeckList.Find(x => x.DeckNo == 4));
		DeckData deck5 = new DeckData(editDeckList.Find(x => x.DeckNo == 5));

		editDeckNo = selectDeckNo;
		editDeckList.Clear();
		isDeckEdit = false;
		if (!playerId.HasValue) {
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
			}
			StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			yield break;
		}
		// The server update is refused on the client when deck 1 has no main member, and a message
		// is shown instead.
		if ( deck1.Member1.HasValue == false) {
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\nデッキ１のメインが未設定のため、\n更新できません。","OK"));
			}
			yield break;
		}
		var editDeckRequest = Singleton<HTTPConnection>.Instance.RetryRequestUnitDeckEdit(playerId.Value,
														   deck1, deck2, deck3, deck4, deck5, deckNo, HTTPConnection.DefaultTimeout);
		Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
		yield return StartCoroutine(editDeckRequest);
		Singleton<UIModalManager>.Instance.StopLoading();
		var unitDeckEditResponse = editDeckRequest.Current as NLResponse<UnitDeckEditResponse>;

		if (unitDeckEditResponse.IsError) {
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(unitDeckEditResponse.ErrorCode, unitDeckEditResponse.ResponseErrorCode, "DeckEdit"));
			}
			// 致命的なエラーは終了
			if (unitDeckEditResponse.IsFatalError) {
				StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
			}
			yield break;
		}

		// Applies the server's decks and selection rather than the local copies, then loads images
		// for the deck that is now selected.
		SetDeckEdit(unitDeckEditResponse.Data);
		var deckImageLoad = LoadSelectedDeckImage();
		yield return StartCoroutine(deckImageLoad);
	}

	/// <summary>
	/// A change of selected deck alone counts as a change, even if no members moved.
	/// </summary>
	private bool IsChangeDeck() {
		// デッキの大本が変更になった場合
		if (this.editDeckNo != this.selectDeckNo) {
			return true;
		}
		if(IsChangeDeck(1)) {
			return true;
		}
		if(IsChangeDeck(2)) {
			return true;
		}
		if(IsChangeDeck(3)) {
			return true;
		}
		if(IsChangeDeck(4)) {
			return true;
		}
		if(IsChangeDeck(5)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// デッキNoによるデッキデータの比較
	/// </summary>
	/// <returns><c>true</c>, デッキデータは異なる <c>false</c> , デッキデータは同じ</returns>
	/// <param name="deckNo">Deck no.</param>
	private bool IsChangeDeck(int deckNo) {
		// A deck missing from either list counts as changed, so an incomplete copy is still sent
		// to the server.
		UnitDeckData editDeck = editDeckList.Find(x => x.DeckNo == deckNo);
		if (editDeck == null) {
			return true;
		}
		UnitDeckData beforeDeck = GetUnitDeckOfNo(deckNo);
		if (beforeDeck == null) {
			return true;
		}
		return (!editDeck.EquealDeck(beforeDeck));
	}
	#endregion

	#region "Money Dia FriendPoint"
	/// <summary>
	/// Each setter raises isUpdateUserInfo so code that polls it can refresh the display.
	/// </summary>
	public void SetMoney(int value) {
		money = value;
		isUpdateUserInfo = true;
	}
	/// <summary>
	/// For a non-negative value, saturates at int.MaxValue instead of wrapping. The check is
	/// written as a subtraction so the test itself cannot overflow: with Money at MaxValue-10 and
	/// value 20, MaxValue-20 &lt; Money, so money becomes MaxValue.
	/// </summary>
	public void AddMoney (int value) {
		if (int.MaxValue - value < Money) {
			money = int.MaxValue;
		}
		else {
			money += value;
		}
		isUpdateUserInfo = true;
	}
	/// <summary>
	/// Clamps at 0, so subtracting 500 from 300 leaves 0.
	/// </summary>
	public void SubtractionMoney (int value) {
		money -= value;
		if (money < 0) {
			money = 0;
		}
		isUpdateUserInfo = true;
	}
	public bool IsCheckMoney(int value) {
		return this.Money >= value;
	}

	/// <summary>
	/// Takes all three counts from the server as given; the total is not recomputed from the free
	/// and paid parts.
	/// </summary>
	public void SetDiamond(int value, int free, int paid) {
		dia = value;
		freeDia = free;
		paidDia = paid;
		isUpdateUserInfo = true;
	}

	public bool IsCheckDia(int value) {
		return this.Dia >= value;
	}

	/// <summary>
	/// Unlike money and diamonds, this setter does not raise isUpdateUserInfo.
	/// </summary>
	public void SetFriendPoint(int value) {
		friendPoint = value;
	}

	public bool IsCheckFriendPoint(int value) {
		return this.FriendPoint >= value;
	}
	#endregion

	#region "Unit and Unit Character"
	/// <summary>
	/// Looks up by the long unique id of one owned copy, not by the master unit id.
	/// </summary>
	public UnitData GetUnitDataOfId(long id) {
		return unitList.Find(x => x.UnitUniqueID == id);
	}

	/// <summary>
	/// Returns every owned copy of one master unit as a new list.
	/// </summary>
	public List<UnitData> GetUnitDataOfUnitId(int unitId) {
		return unitList.Where(x => x.UnitID == unitId).ToList();
	}

	/// <summary>
	/// ユニット(共通クラス)一覧を取得する
	/// </summary>
	/// <returns>The unit icon.</returns>
	public List<UnitIconData> GetUnitIconList(ContentTypes contentType, long baseId = -1) {
		// Builds icons in filtered and sorted order. Deck membership checks all saved decks, and
		// the default baseId of -1 marks no unit as base unless some unit has that id.
		List<UnitIconData> list = new List<UnitIconData>();
		List<UnitData> unitDataList = GetSortFilterUnitList();
		foreach (var item in unitDataList) {
			bool isDeckMember = IsDeckMember(item.UnitUniqueID);
			bool isBase = item.UnitUniqueID == baseId;
			list.Add(new UnitIconData(contentType, item, isDeckMember, isBase));
		}
		return list;
	}

	/// <summary>
	/// 既に選択済みの物込みでユニット一覧を取得する
	/// </summary>
	/// <returns>The unit icon with select.</returns>
	/// <param name="contentType">Content type.</param>
	/// <param name="selectList">Select list.</param>
	public List<UnitIconData> GetUnitIconListWithSelect(ContentTypes contentType, List<long> selectList, long baseId = -1) {
		// Selected units hidden by the current filter are added after the sorted units, so a
		// selection stays visible. Ids not in unitList are skipped, and units already shown are
		// not added twice.
		List<UnitIconData> list = new List<UnitIconData>();
		List<UnitData> unitDataList = GetSortFilterUnitList();
		foreach (var item in selectList) {
			UnitData unit = GetUnitDataOfId(item);
			if (unit != null && !unitDataList.Exists(x => x.UnitUniqueID == unit.UnitUniqueID)) {
				unitDataList.Add(unit);
			}
		}
		foreach (var item in unitDataList) {
			bool isDeckMember = IsDeckMember(item.UnitUniqueID);
			bool isBase = item.UnitUniqueID == baseId;
			UnitIconData iconData = new UnitIconData(contentType, item, isDeckMember, isBase);
			list.Add(iconData);
		}
		return list;
	}
	/// <summary>
	/// デッキデータ編集用
	/// </summary>
	/// <returns>The unit icon for deck.</returns>
	/// <param name="contentType">Content type.</param>
	/// <param name="deckNo">Deck no.</param>
	public List<UnitIconData> GetUnitIconListForDeck(ContentTypes contentType, int deckNo, long baseId = -1) {
		// Same as GetUnitIconList, but membership is read from the edit copy of the given deck.
		List<UnitIconData> list = new List<UnitIconData>();
		List<UnitData> unitDataList = GetSortFilterUnitList();
		foreach (var item in unitDataList) {
			bool isDeckMember = IsEditDeckMember(item.UnitUniqueID, deckNo);
			bool isBase = item.UnitUniqueID == baseId;
			list.Add(new UnitIconData(contentType, item, isDeckMember, isBase));
		}
		return list;
	}

	/// <summary>
	/// 選択済みのフィルターを適用した後マルチキーソートされたユニットリストを取得する
	/// </summary>
	/// <returns>The sort filter unit list.</returns>
	public List<UnitData> GetSortFilterUnitList() {
		// フィルター
		List<int> attributeFilter = new List<int>();
		// Turns each attribute flag into the attribute value stored on characters: Seiryu 2,
		// Byakko 1, Suzaku 3, Genbu 0, Kirin 4.
		if ((AttributeFlag & AttributeFlags.Seiryu) == AttributeFlags.Seiryu) {
			attributeFilter.Add(2);
		}
		if ((AttributeFlag & AttributeFlags.Byakko) == AttributeFlags.Byakko) {
			attributeFilter.Add(1);
		}
		if ((AttributeFlag & AttributeFlags.Suzaku) == AttributeFlags.Suzaku) {
			attributeFilter.Add(3);
		}
		if ((AttributeFlag & AttributeFlags.Genbu) == AttributeFlags.Genbu) {
			attributeFilter.Add(0);
		}
		if ((AttributeFlag & AttributeFlags.Kirin) == AttributeFlags.Kirin) {
			attributeFilter.Add(4);
		}
		List<int> typeFilter = new List<int>();
		// Each type flag covers unit types: Type0 covers 0 and 1, Type1 covers 2 and 3, Type2
		// covers 4.
		if ((TypeFlag & TypeFlags.Type0) == TypeFlags.Type0) {
			typeFilter.Add(0);
			typeFilter.Add(1);
		}
		if ((TypeFlag & TypeFlags.Type1) == TypeFlags.Type1) {
			typeFilter.Add(2);
			typeFilter.Add(3);
		}
		if ((TypeFlag & TypeFlags.Type2) == TypeFlags.Type2) {
			typeFilter.Add(4);
		}

		// A unit must pass both filters; with no attribute flag or no type flag set the list is
		// empty.
		List<UnitData> list = unitList.Where(x => attributeFilter.Contains(x.UnitCharacter.CharacterParam.attribute))
			.Where((x) => typeFilter.Contains(x.UnitType)).ToList();
		// ソート
		switch (SortType) {
			// Sorts with the UnitData comparison for the chosen key. A sort type without a case
			// keeps the unitList order of the filtered units.
			case SortTypes.Attribute: list.Sort(UnitData.CompareByAttribute); break;
			case SortTypes.Level: list.Sort(UnitData.CompareByLevel); break;
			case SortTypes.Rare: list.Sort(UnitData.CompareByRare); break;
			case SortTypes.Hp: list.Sort(UnitData.CompareByHp); break;
			case SortTypes.Attack: list.Sort(UnitData.CompareByAttack); break;
			case SortTypes.Heal: list.Sort(UnitData.CompareByHeal); break;
			case SortTypes.Ambition: list.Sort(UnitData.CompareByAmbition); break;
			case SortTypes.Type: list.Sort(UnitData.CompareByType); break;
			case SortTypes.Number: list.Sort(UnitData.CompareById); break;
		}
		return list;
	}
	/// <summary>
	/// ユニットIDからスロ内ユニット数を取得する
	/// </summary>
	/// <returns>The unit count of identifier.</returns>
	/// <param name="unitId">Unit identifier.</param>
	public int GetUnitCountOfId(int unitId) {
		// Counts owned copies of one master unit; 0 when none are owned.
		return unitList.Where(x => x.UnitID == unitId).Count();
	}

	/// <summary>
	/// ユニットマスター情報 相当 キャラクタ情報
	/// </summary>
	/// <returns>The unit character data of identifier.</returns>
	/// <param name="id">Identifier.</param>
	public UnitCharacterData GetUnitCharacterDataOfId(int id) {
		// Empty until InitialDataLoad builds the joined list, so every lookup returns null before
		// then.
		return unitCharacterList.Find(x => x.UnitId == id);
	}

	public bool UnitExists(long uniqueId) {
		return unitList.Exists(x => x.UnitUniqueID == uniqueId);
	}
	/// <summary>
	/// Ignores null, a unit whose unique id is already held, and a unit whose master cannot be
	/// resolved. The stored object is a copy with the joined master data and the local lock flag.
	/// </summary>
	public void AddUnit(UnitData addUnit) {
		if (addUnit == null) {
			return;
		}
		if (!UnitExists(addUnit.UnitUniqueID)) {
			UnitCharacterData unitchar = GetUnitCharacterDataOfId(addUnit.UnitID);
			if (unitchar != null) {
				UnitData unit = addUnit.UnitDataCopy(unitchar);
				unit.Locked = IsLockUnit(unit.UnitUniqueID);
				unitList.Add(unit);
			}
		}
	}

	/// <summary>
	/// Returns the unique ids of units whose master id is new to the collection. If two copies of
	/// the same new unit arrive, only the first copy's id is returned. The collection file is
	/// written only when something new was added.
	/// </summary>
	public List<long> AddUnits (List<UnitData> addUnitList) {
		var uniqueIdList = new List<long>();
		if (addUnitList == null || addUnitList.Count < 1)
			return uniqueIdList;
		bool addedUnitToCollection = false;
		foreach(var item in addUnitList) {
			AddUnit(item);
			if (AddCollectionUnit(item.UnitID)) {
				addedUnitToCollection = true;
				uniqueIdList.Add(item.UnitUniqueID);
			}
		}
		// 図鑑に新規ユニットが登録されたのでセーブ
		if (addedUnitToCollection) {
			SaveUnitCollection();
		}
		return uniqueIdList;
	}
	/// <summary>
	/// Removes every entry with that unique id; decks are not updated here.
	/// </summary>
	public void RemoveUnit(long id) {
		unitList.RemoveAll(x => x.UnitUniqueID == id);
	}
	/// <summary>
	/// Removes each listed unique id in turn; ids not held are ignored.
	/// </summary>
	public void RemoveUnits(List<long> ids) {
		foreach (var item in ids) {
			RemoveUnit(item);
		}
	}
	/// <summary>
	/// Updates the stored unit with the same unique id in place, so decks holding that object see
	/// the new values.
	/// </summary>
	public void UpdateUnit(UnitData updateUnit) {
		if (updateUnit == null) {
			return;
		}
		UnitData unit = GetUnitDataOfId(updateUnit.UnitUniqueID);
		unit.UpdateUnitData(updateUnit);
	}

	/// <summary>
	/// Strictly greater: holding exactly MaxUnitCount units is not over.
	/// </summary>
	public bool IsUnitCountOver() {
		return unitList.Count > MaxUnitCount;
	}
	public int GetUnitCount() {
		return unitList.Count;
	}
	/// <summary>
	/// Stores the unit box size that IsUnitCountOver and IsSlammerBoxMaxExtension compare against.
	/// </summary>
	public void UnitFrameReflection(int frameCount) {
		maxUnitCount = frameCount;
	}
	/// <summary>
	/// Returns one more than the highest unique id held.
	/// </summary>
	public long Test_GetUnitUniqueId() {
		return unitList.Select(x => x.UnitUniqueID).Max() + 1;
	}
	#endregion

	#region "Product"
	/// <summary>
	/// Returns the live list filtered by platform during InitialDataLoad.
	/// </summary>
	public List<Entity_ProductMaster.Param> GetProductList() {
		return productList;
	}
	public void SetBillingAmount(int amount) {
		billingAmount = amount;
	}
	#endregion

	#region "Friend Player"
	/// <summary>
	/// フレンド数
	/// </summary>
	/// <returns>The friend count.</returns>
	public int GetFriendCount() {
		return friendList.Count;
	}
	/// <summary>
	/// プレイヤー一覧ノードデータを取得する
	/// </summary>
	/// <returns>The friend player node list.</returns>
	public List<PlayerListNodeData> GetFriendPlayerNodeList() {
		// Node numbers count from 0. Friend point is passed as 0 for friends; only helper nodes
		// carry a value.
		List<PlayerListNodeData> list = new List<PlayerListNodeData>();
		int no = 0;
		foreach (var item in friendList) {
			PlayerListNodeData data = new PlayerListNodeData(no, item.PlayerID, item.UserID, item.NickName, item.PlayerLevel, item.ElapsedTime, 0, item.Condition, item.LeaderUnit);
			list.Add(data);
			no++;
		}
		return list;
	}

	/// <summary>
	/// 要求数
	/// </summary>
	/// <returns>The request friend count.</returns>
	public int GetRequestFriendCount() {
		return requestFriendList.Count;
	}
	/// <summary>
	/// 要求中一覧ノードデータを取得する
	/// </summary>
	/// <returns>The request friend player node list.</returns>
	public List<PlayerListNodeData> GetRequestFriendPlayerNodeList() {
		List<PlayerListNodeData> list = new List<PlayerListNodeData>();
		int no = 0;
		foreach (var item in requestFriendList) {
			PlayerListNodeData data = new PlayerListNodeData(no, item.PlayerID, item.UserID, item.NickName, item.PlayerLevel, item.ElapsedTime, 0, item.Condition, item.LeaderUnit);
			list.Add(data);
			no++;
		}
		return list;
	}

	/// <summary>
	/// 被要求数
	/// </summary>
	/// <returns>The confirm friend count.</returns>
	public int GetConfirmFriendCount() {
		return confirmFriendList.Count;
	}
	/// <summary>
	/// 被要求中一覧ノードデータを取得する
	/// </summary>
	/// <returns>The confirm friend player node list.</returns>
	public List<PlayerListNodeData> GetConfirmFriendPlayerNodeList() {
		List<PlayerListNodeData> list = new List<PlayerListNodeData>();
		int no = 0;
		foreach (var item in confirmFriendList) {
			PlayerListNodeData data = new PlayerListNodeData(no, item.PlayerID, item.UserID, item.NickName, item.PlayerLevel, item.ElapsedTime, 0, item.Condition, item.LeaderUnit);
			list.Add(data);
			no++;
		}
		return list;
	}

	/// <summary>
	/// フレンド追加
	/// </summary>
	/// <param name="friend">Friend.</param>
	public void AddFriend(FriendData friend) {
		if (friend != null && !friendList.Exists(x => x.PlayerID == friend.PlayerID)) {
			friendList.Add(friend);
		}
	}

	/// <summary>
	/// フレンド削除
	/// </summary>
	/// <param name="friendPlayerId">Friend player identifier.</param>
	public void DeleteFriend(int friendPlayerId) {
		friendList.RemoveAll(x => x.PlayerID == friendPlayerId);
	}

	/// <summary>
	/// 要求追加
	/// </summary>
	/// <param name="friend">Friend.</param>
	public void AddRequestFriend(FriendData friend) {
		if (friend != null && !requestFriendList.Exists(x => x.PlayerID == friend.PlayerID)) {
			requestFriendList.Add(friend);
		}
	}
	/// <summary>
	/// 要求削除
	/// </summary>
	/// <param name="friendPlayerId">Friend player identifier.</param>
	public void DeleteRequestFriend(int friendPlayerId) {
		requestFriendList.RemoveAll(x => x.PlayerID == friendPlayerId);
	}
	/// <summary>
	/// 被要求を削除
	/// Accept,Rejectの実行後に呼ばれる
	/// </summary>
	/// <param name="friendPlayerId"></param>
	public void DeleteConfirmFriend(int friendPlayerId) {
		confirmFriendList.RemoveAll(x => x.PlayerID == friendPlayerId);
	}
	/// <summary>
	/// 要求リストに指定プレイヤーがいるかどうか
	/// </summary>
	/// <returns></returns>
	public bool ExistRequestFriend(int playerId) {
		return requestFriendList.Exists(x => x.PlayerID == playerId);
	}
	/// <summary>
	/// 被要求リストに指定プレイヤーがいるかどうか
	/// </summary>
	/// <param name="playerId"></param>
	/// <returns></returns>
	public bool ExistConfirmFriend(int playerId) {
		return confirmFriendList.Exists(x => x.PlayerID == playerId);
	}
	#endregion

	#region "Quest Area School"
	/// <summary>
	/// Only released areas are listed. viewNo counts only shown rows, so the numbers stay
	/// contiguous: released, unreleased, released areas get 0 and 1.
	/// </summary>
	public List<ListNodeData> GetAreaNodeList() {
		List<ListNodeData> list = new List<ListNodeData>();
		int viewNo = 0;
		foreach (var item in normalQuestList) {
			if (!item.IsRelease) {
				continue;
			}
			ListNodeData data = new ListNodeData(viewNo, item.AreaID, item.MasterData.name, null, false, null, false, false, 0, item.AllQuestClear(), ContentTypes.QuestArea);
			list.Add(data);
			viewNo++;
		}
		return list;
	}
	/// <summary>
	/// Returns an empty list for an unknown area; otherwise lists released schools with contiguous
	/// numbers.
	/// </summary>
	public List<ListNodeData> GetSchoolNodeList(int areaId) {
		List<ListNodeData> list = new List<ListNodeData>();
		AreaData area = normalQuestList.Find(x => x.AreaID == areaId);
		if(area != null) {
			int viewNo = 0;
			foreach (var item in area.SchoolList) {
				if (!item.IsRelease) {
					continue;
				}
				ListNodeData data = new ListNodeData(viewNo, item.SchoolID, item.SchoolMasterData.name, null, false, null, false, false, 0, item.AllQuestClear(), ContentTypes.QuestSchool);
				list.Add(data);
				viewNo++;
			}
		}
		return list;
	}
	/// <summary>
	/// Returns empty when the area or school is unknown; otherwise lists released quests with
	/// contiguous numbers and marks them as not event quests.
	/// </summary>
	public List<QuestIndentListNodeData> GetQuestNodeList(int areaId, int schoolId) {
		List<QuestIndentListNodeData> list = new List<QuestIndentListNodeData>();
		AreaData area = normalQuestList.Find(x => x.AreaID == areaId);
		if(area != null) {
			SchoolData school = area.SchoolList.Find(x => x.SchoolID == schoolId);
			if(school != null) {
				int viewNo = 0;
				foreach (var item in school.QuestList) {
					if (!item.IsRelease) {
						continue;
					}
					QuestIndentListNodeData data = new QuestIndentListNodeData(viewNo, item.QuestID, item.NeedStamina, item.QuestMasterData.name, item.Achievement, item.IsClear, false);
					list.Add(data);
					viewNo++;
				}
			}
		}
		return list;
	}
	public AreaData GetAreaDataOfId(int id) {
		return normalQuestList.Find (x => x.AreaID == id);
	}
	/// <summary>
	/// Searches every area and returns the first school with the id, or null.
	/// </summary>
	public SchoolData GetSchoolDataOfId(int id) {
		SchoolData school = null;
		foreach (var item in normalQuestList) {
			school = item.SchoolList.Find (x => x.SchoolID == id);
			if(school != null) {
				break;
			}
		}
		return school;
	}
	/// <summary>
	/// Both loops stop at the first match, so the first quest with the id across all areas and
	/// schools is returned.
	/// </summary>
	public QuestData GetQuestDataOfId(int id) {
		QuestData quest = null;
		foreach (var item in normalQuestList) {
			foreach (var school in item.SchoolList) {
				quest = school.QuestList.Find (x => x.QuestID == id);
				if (quest != null) {
					break;
				}
			}
			if (quest != null) {
				break;
			}
		}
		return quest;
	}
	public EventData GetEventDataOfId(int id) {
		return eventQuestList.Find(x => x.EventID == id);
	}
	/// <summary>
	/// Searches each event's quest list and returns the first match, or null.
	/// </summary>
	public EventQuestData GetEventQuestDataOfId(int id) {
		EventQuestData quest = null;
		foreach (var item in eventQuestList) {
			quest = item.QuestList.Find (x => x.QuestID == id);
			if (quest != null) {
				break;
			}
		}
		return quest;
	}

	/// <summary>
	/// Marks the quest cleared and then records the achievement; an unknown id is ignored.
	/// </summary>
	public void QuestClear(int id, QuestAchievementTypes clearAchievement) {
		QuestData quest = GetQuestDataOfId(id);
		if(quest != null) {
			quest.QuestClear ();
			quest.UpdateAchievement(clearAchievement);
		}
	}

	public void EventQuestClear(int id, QuestAchievementTypes clearAchievement) {
		EventQuestData quest = GetEventQuestDataOfId(id);
		if(quest != null) {
			quest.QuestClear ();
			quest.UpdateAchievement(clearAchievement);
		}
	}

	/// <summary>
	/// These three unlock an area, school or quest by id, and unknown ids are ignored.
	/// SetQuestResult calls them with ids from the clear response.
	/// </summary>
	public void NewOpenArea(int id) {
		AreaData data = GetAreaDataOfId (id);
		if(data != null) {
			data.UpdateIsRelease (true);
		}
	}
	public void NewOpenSchool(int id) {
		SchoolData data = GetSchoolDataOfId (id);
		if(data != null) {
			data.UpdateIsRelease (true);
		}
	}
	public void NewOpenQuest(int id) {
		QuestData data = GetQuestDataOfId (id);
		if(data != null) {
			data.UpdateIsRelease (true);
		}
	}
	/// <summary>
	/// An empty helper list always asks for a fetch; otherwise a fetch is due once 30 minutes have
	/// passed since the last SetQuestHelper.
	/// </summary>
	public bool IsGetHelper() {
		if (helperList.Count == 0) {
			return true;
		}
		return (helperNextTime < Time.realtimeSinceStartup );
	}

	public void ClearQuestHelper() {
		helperList.Clear();
	}

	public QuestHelperData GetQuestHelper(int id) {
		return helperList.Find(x => x.PlayerID == id);
	}

	/// <summary>
	/// Helper nodes have no user id and an elapsed time of 0. IsFriend maps to Friend or Unknown.
	/// </summary>
	public List<PlayerListNodeData> GetHelperNodeList() {
		List<PlayerListNodeData> list = new List<PlayerListNodeData>();
		int no = 0;
		foreach (var item in helperList) {
		    PlayerListNodeData data = new PlayerListNodeData(no, item.PlayerID, string.Empty, item.NickName, item.PlayerLevel, 0, item.FriendPoint, item.IsFriend ? FriendCondition.Friend : FriendCondition.Unknown, item.LeaderUnit);
			list.Add(data);
			no++;
		}
		return list;
	}
	/// <summary>
	/// An empty event list always asks for a fetch; otherwise one is due 60 seconds after the last
	/// SetEventQuestList.
	/// </summary>
	public bool IsGetEventList() {
		if (eventQuestList.Count == 0) {
			return true;
		}
		return (eventListNextTime < Time.realtimeSinceStartup);
	}

	public List<EventBannerListNodeData> GetEventNodeList() {
		List<EventBannerListNodeData> list = new List<EventBannerListNodeData>();
		int no = 0;
		foreach (var item in eventQuestList) {
			// The all-clear flag is true when no quest is uncleared, so an event with no quests
			// also counts as cleared.
			EventBannerListNodeData data = new EventBannerListNodeData(no, item.EventID, item.MasterData.name, Utility.GetLimitTimeString(item.RestTime), !item.QuestList.Exists(x => !x.IsClear), null);
			list.Add(data);
			no++;
		}
		return list;
	}

	public EventData GetEventDataById(int id) {
		return eventQuestList.Find(x => x.EventID == id);
	}

	/// <summary>
	/// Unlike GetQuestNodeList, no release check is made here, and each node is marked as an event
	/// quest.
	/// </summary>
	public List<QuestIndentListNodeData> GetEventQuestNodeList(int eventId) {
		List<QuestIndentListNodeData> list = new List<QuestIndentListNodeData>();
		EventData data = GetEventDataById(eventId);
		if (data != null) {
			int viewNo = 0;
			foreach (var item in data.QuestList) {
				QuestIndentListNodeData cell = new QuestIndentListNodeData(viewNo, item.QuestID, item.NeedStamina, item.QuestMasterData.name, item.Achievement, item.IsClear, true);
				list.Add(cell);
				viewNo++;
			}
		}
		return list;
	}
	#endregion

	#region "Mission"
	public MissionData GetMissionDataById(int id) {
		return missionList.Find(x => x.MissionID == id);
	}
	/// <summary>
	/// true maps to Achieved and false to NotAchieved; missions with any other status appear in
	/// neither list.
	/// </summary>
	public List<MissionPageListNodeData> GetMissionNodeList(bool completed) {
		MissionStatusTypes statusType = MissionStatusTypes.Achieved;
		if (!completed) {
			statusType = MissionStatusTypes.NotAchieved;
		}

		var missions = missionList.Where(x => x.Status == statusType).ToList();

		List<MissionPageListNodeData> list = new List<MissionPageListNodeData>();
		int no = 0;
		foreach (var item in missions) {
			MissionPageListNodeData data = new MissionPageListNodeData(no, item.MissionID, item);
			list.Add(data);
			no++;
		}
		return list;
	}
	#endregion

	#region "Present"
	/// <summary>
	/// Money, diamonds and friend points are replaced with the server's totals, and received units
	/// go through AddUnits. The present list is not changed here.
	/// </summary>
	public void ReceivePresent(PresentGetResponse response) {
		if (response == null) {
			return;
		}
		SetMoney(response.Money);
		SetDiamond(response.Point, response.FreePoint, response.PaidPoint);
		SetFriendPoint(response.FriendPoint);
		AddUnits(response.UnitList);
	}


	public int GetPresentCount() {
		return presentList.Count;
	}

	public PresentData GetPresentDataById(int id) {
		return presentList.Find(x => x.PresentID == id);

	}

	public void RemoveAllPresent() {
		presentList.Clear();
	}
	/// <summary>
	/// Removes every present with that id; an unknown id removes nothing.
	/// </summary>
	public void RemovePresent(int id) {
		presentList.RemoveAll(x => x.PresentID == id);
	}
	/// <summary>
	/// Wraps each present with a 0-based position for the list display.
	/// </summary>
	public List<PresentPageListNodeData> GetPresentNodeList() {
		List<PresentPageListNodeData> list = new List<PresentPageListNodeData>();
		int no = 0;
		foreach (var item in presentList) {
			PresentPageListNodeData data = new PresentPageListNodeData(no, item.PresentID, item);
			list.Add(data);
			no++;
		}
		return list;
	}
	#endregion
	#endregion

	#region "Tourial"
	/// <summary>
	/// Changes memory only; nothing here sends or saves it.
	/// </summary>
	public void SetTutorialStatus(int status) {
		tutorialStatus = status;
	}
	#endregion

	#region Quest Param
	public void SetQuestDetail(QuestListArgument questDetail) {
		QuestDetail = questDetail;
	}
	#endregion

	#region "Battle Parameter"
	/// <summary>
	/// Kept for the battle and result steps; SetQuestResult reads IsEventQuest to decide which
	/// quest tree gets the clear.
	/// </summary>
	public void SetBattleParameter(bool isEvent, bool isNotClear, int questId, int ambition, int deckNo, QuestHelperData helper, QuestStartResponse response) {
		BattleData = response;
		BattleDeckNo = deckNo;
		BattleQuestId = questId;
		IsEventQuest = isEvent;
		IsNotClear = isNotClear;
		TotalAmbition = ambition;
		BattleHelper = helper;
	}

	/// <summary>
	/// Looks up the current deckList by number, so decks applied after SetBattleParameter are used.
	/// </summary>
	public UnitDeckData GetBattleDeck() {
		return GetUnitDeckOfNo(BattleDeckNo);
	}

	/// <summary>
	/// Adds any reward units first, then marks the clear. Only normal quests get the area, school
	/// and quest unlocks sent with the response.
	/// </summary>
	public void SetQuestResult(QuestResultClearResponse response) {
		if (response == null) {
			return;
		}
		// ユニット追加
		AddUnits (response.UnitList);

		if (IsEventQuest) {
			EventQuestClear(response.QuestID, response.Achievement);
		}
		else {
			QuestClear(response.QuestID, response.Achievement);
			// クエストを進めた時点で次のエリア、校舎、クエストのNew解放情報が来る
			if (response.NextAreaID != null) {
				NewOpenArea(response.NextAreaID.Value);
			}
			if (response.NextSchoolID != null) {
				NewOpenSchool(response.NextSchoolID.Value);
			}
			if (response.NextQuestID != null) {
				NewOpenQuest(response.NextQuestID.Value);
			}
		}
	}

	#endregion

	#region  Daily Check
	public void ResetHelpFriendPoint() {
		helpFriendPoint = 0;
	}

	public void ResetLoginBonus() {
		loginBonusList.Clear();
	}
	#endregion

	#region Battle Image
	/// <summary>
	/// Clears all four slots, including the helper, then loads main and sub images in order for the
	/// selected deck. The helper slot stays null, and a failed load leaves its slot null.
	/// </summary>
	public IEnumerator LoadSelectedDeckImage() {
		mainCharacterSprite = null;
		sub1CharacterSprite = null;
		sub2CharacterSprite = null;
		helperCharacterSprite = null;
		UnitDeckData deck = GetSelectedUnitDeck();
		if(deck == null) {
			yield break;
		}
		if(deck.Unit1 != null) {
			var imageRequest = Singleton<NLResourceManager>.Instance.GetSlammerImage(deck.Unit1.UnitCharacter.CharacterParam.character_id);
			yield return StartCoroutine(imageRequest);
			ResourceLoadResponse response = imageRequest.Current as ResourceLoadResponse;
			if(response.LoadCompleted) {
				mainCharacterSprite = response.LoadImage;
			}
		}
		if(deck.Unit2 != null) {
			var imageRequest = Singleton<NLResourceManager>.Instance.GetSlammerImage(deck.Unit2.UnitCharacter.CharacterParam.character_id);
			yield return StartCoroutine(imageRequest);
			ResourceLoadResponse response = imageRequest.Current as ResourceLoadResponse;
			if(response.LoadCompleted) {
				sub1CharacterSprite = response.LoadImage;
			}
		}
		if(deck.Unit3 != null) {
			var imageRequest = Singleton<NLResourceManager>.Instance.GetSlammerImage(deck.Unit3.UnitCharacter.CharacterParam.character_id);
			yield return StartCoroutine(imageRequest);
			ResourceLoadResponse response = imageRequest.Current as ResourceLoadResponse;
			if(response.LoadCompleted) {
				sub2CharacterSprite = response.LoadImage;
			}
		}
		// 気持ちメモリ消しておく
		yield return Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// バトル情報によるデッキ画像の取得
	/// </summary>
	/// <returns>The selected deck image.</returns>
	public IEnumerator LoadBattleDeckImage(UnitCoreData member1, UnitCoreData member2, UnitCoreData member3, UnitCoreData helper) {
		mainCharacterSprite = null;
		sub1CharacterSprite = null;
		sub2CharacterSprite = null;
		helperCharacterSprite = null;
		if(member1 != null) {
			var imageRequest = Singleton<NLResourceManager>.Instance.GetSlammerImage(member1.UnitCharacter.CharacterParam.character_id);
			yield return StartCoroutine(imageRequest);
			ResourceLoadResponse response = imageRequest.Current as ResourceLoadResponse;
			if(response.LoadCompleted) {
				mainCharacterSprite = response.LoadImage;
			}
		}
		if(member2 != null) {
			var imageRequest = Singleton<NLResourceManager>.Instance.GetSlammerImage(member2.UnitCharacter.CharacterParam.character_id);
			yield return StartCoroutine(imageRequest);
			ResourceLoadResponse response = imageRequest.Current as ResourceLoadResponse;
			if(response.LoadCompleted) {
				sub1CharacterSprite = response.LoadImage;
			}
		}
		if(member3 != null) {
			var imageRequest = Singleton<NLResourceManager>.Instance.GetSlammerImage(member3.UnitCharacter.CharacterParam.character_id);
			yield return StartCoroutine(imageRequest);
			ResourceLoadResponse response = imageRequest.Current as ResourceLoadResponse;
			if(response.LoadCompleted) {
				sub2CharacterSprite = response.LoadImage;
			}
		}
		if (helper != null) {
			var imageRequest = Singleton<NLResourceManager>.Instance.GetSlammerImage(helper.UnitCharacter.CharacterParam.character_id);
			yield return StartCoroutine(imageRequest);
			ResourceLoadResponse response = imageRequest.Current as ResourceLoadResponse;
			if(response.LoadCompleted) {
				helperCharacterSprite = response.LoadImage;
			}

		}
		// 気持ちメモリ消しておく
		yield return Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// プレイヤーデッキ用
	/// </summary>
	/// <returns>The battle deck image.</returns>
	/// <param name="playerNo">Player no.</param>
	public Sprite GetBattleDeckImage(int playerNo) {
		Sprite sprite = null;
		switch (playerNo) {
			case 1: sprite = mainCharacterSprite; break;
			case 2: sprite = sub1CharacterSprite; break;
			case 3: sprite = sub2CharacterSprite; break;
			case 4: sprite = helperCharacterSprite; break;
		}
		return sprite;
	}
	/// <summary>
	/// ガチャ用バナー取得
	/// </summary>
	/// <returns>The gacha banner image.</returns>
	public IEnumerator LoadGachaBannerImage() {
		// Empties the cache, then loads banners one at a time; gachas whose load fails have no
		// entry, so GetGachaBannerImage returns null for them.
		gachaBannerImageDictionary.Clear();
		foreach (var item in gachaList) {
			var imageRequest = Singleton<NLResourceManager>.Instance.GetGachaBannerImage(item.GachaID);
			yield return StartCoroutine(imageRequest);
			ResourceLoadResponse response = imageRequest.Current as ResourceLoadResponse;
			if(response.LoadCompleted) {
				gachaBannerImageDictionary[item.GachaID] = response.LoadImage;
			}
		}
	}
	/// <summary>
	/// TryGetValue sets sprite to null on a miss, so an unknown id returns null instead of
	/// throwing.
	/// </summary>
	public Sprite GetGachaBannerImage(int gachaId) {
		Sprite sprite = null;
		gachaBannerImageDictionary.TryGetValue(gachaId, out sprite);
		return sprite;
	}

	#endregion
}
