/*
 * Sends form posts to the game server's api/<name> endpoints and turns each reply into an
 * NLResponse<T> for the matching APIResponse type. Each public RetryRequestXxx only builds a
 * WWWForm, most starting from PlayerForm, and hands it to RetryRequest, which performs the post
 * with a timeout, asks the player whether to resend on a retryable error, and yields the final
 * response as its last value. The static IsXxxUpdateError helpers group server error codes by
 * which cached data must be fetched again. In Local mode nothing is sent and test data comes back
 * instead, and the single instance persists across scene loads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲームサーバーとの通信
/// 各 RetryRequestXxx はコルーチンで、最後に NLResponse&lt;XxxResponse&gt; を返す (呼び出し側は Current で受け取る)
/// 通信エラー (NLResponse.IsRetryError) の時はリトライを確認して再送する
/// </summary>
public class HTTPConnection : Singleton<HTTPConnection>
{
	/// <summary>サーバーURLの既定値 (環境変数 SLAMMER_SERVER_URL で変更)</summary>
	public const string DefaultServerURL = "http://127.0.0.1:8765/";

	/// <summary>タイムアウトの既定値 (秒)</summary>
	public const float DefaultTimeout = 62f;

	/// <summary>Local モード (サーバーに繋がずテストデータを返す)</summary>
	protected bool debugMode;

	/// <summary>Local モードかどうか</summary>
	public bool DebugMode { get { return this.debugMode; } }

	/// <summary>サーバーURL ("/" で終わる)</summary>
	public static string ServerURL
	{
		get
		{
			// Read on every access, so a change to the environment variable applies from the next
			// request; an unset or empty value falls back to the default.
			string url = Environment.GetEnvironmentVariable("SLAMMER_SERVER_URL");
			if (string.IsNullOrEmpty(url))
			{
				url = DefaultServerURL;
			}
			// A missing trailing slash is added so RetryRequest can append api/<name> directly; a
			// value ending in /game becomes /game/.
			return url.EndsWith("/") ? url : url + "/";
		}
	}

	void Awake()
	{
		//  破棄チェック
		if (this != Instance)
		{
			Destroy(gameObject);
			return;
		}
		//  シーン跨ぎを許可
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Local モードを切り替える
	/// </summary>
	/// <returns>切り替え後のモード (true: Local)</returns>
	public bool SetDebugMode()
	{
		// Each call flips the mode, so two calls restore it; the new state is returned.
		this.debugMode = !this.debugMode;
		return this.debugMode;
	}

	#region エラー種別
	/// <summary>ユーザー情報の再取得が必要なエラー</summary>
	public static bool IsUserInfoUpdateError(APIErrorCode error)
	{
		// FrameMax is also listed in IsUnitListUpdateError, so that code marks both user info and
		// the unit list for refetching.
		return error == APIErrorCode.GachaPoint ||
			error == APIErrorCode.StaminaShortage ||
			error == APIErrorCode.MoneyShortage ||
			error == APIErrorCode.StaminaMax ||
			error == APIErrorCode.DiaShortage ||
			error == APIErrorCode.FrameMax ||
			error == APIErrorCode.ReceiptDuplicate;
	}

	/// <summary>プレゼント一覧の再取得が必要なエラー</summary>
	public static bool IsPresentListUpdateError(APIErrorCode error)
	{
		return error == APIErrorCode.InvalidPresentId ||
			error == APIErrorCode.ReceivePresent;
	}

	/// <summary>イベントクエスト一覧の再取得が必要なエラー</summary>
	public static bool IsEventQuestListUpdateError(APIErrorCode error)
	{
		return error == APIErrorCode.EventQuestTimeout;
	}

	/// <summary>クエスト一覧の再取得が必要なエラー</summary>
	public static bool IsQuestListUpdateError(APIErrorCode error)
	{
		return error == APIErrorCode.InvalidQuestId;
	}

	/// <summary>ガチャ一覧の再取得が必要なエラー</summary>
	public static bool IsGachaListUpdateError(APIErrorCode error)
	{
		return error == APIErrorCode.GachaTimeout;
	}

	/// <summary>フレンド一覧の再取得が必要なエラー</summary>
	public static bool IsFriendListUpdateError(APIErrorCode error)
	{
		return error == APIErrorCode.InvalidUser ||
			error == APIErrorCode.AlreadyFriend ||
			error == APIErrorCode.FriendFrameMax ||
			error == APIErrorCode.OppFriendFrameMax ||
			error == APIErrorCode.PermitFriend ||
			error == APIErrorCode.RejectFriend ||
			error == APIErrorCode.OppCancelFriend;
	}

	/// <summary>ユニット一覧 (とデッキ) の再取得が必要なエラー</summary>
	public static bool IsUnitListUpdateError(APIErrorCode error)
	{
		return error == APIErrorCode.InvalidUnitUniqueId ||
			error == APIErrorCode.FrameMax;
	}

	/// <summary>いずれかのデータの再取得が必要なエラー</summary>
	public static bool IsDataUpdateError(APIErrorCode error)
	{
		// True if any group check matches; a code such as FrameMax belongs to more than one group.
		return IsUserInfoUpdateError(error) ||
			IsPresentListUpdateError(error) ||
			IsEventQuestListUpdateError(error) ||
			IsQuestListUpdateError(error) ||
			IsGachaListUpdateError(error) ||
			IsFriendListUpdateError(error) ||
			IsUnitListUpdateError(error);
	}
	#endregion

	#region アカウント
	public IEnumerator RetryRequestAppInfo(float timeout)
	{
		return RetryRequest<AppInfoResponse>("AppInfo", new WWWForm(), timeout);
	}

	public IEnumerator RetryRequestUserEntry(string name, float timeout)
	{
		// UserEntry, UserLogin and Transfer build a bare form without player_id; the other
		// requests here start from PlayerForm.
		WWWForm form = new WWWForm();
		form.AddField("name", name);
		return RetryRequest<UserEntryResponse>("UserEntry", form, timeout);
	}

	public IEnumerator RetryRequestUserLogin(string userId, float timeout)
	{
		WWWForm form = new WWWForm();
		form.AddField("user_id", userId);
		return RetryRequest<UserLoginResponse>("UserLogin", form, timeout);
	}

	public IEnumerator RetryRequestUserInfo(int playerId, float timeout)
	{
		return RetryRequest<UserInfoResponse>("UserInfo", PlayerForm(playerId), timeout);
	}

	public IEnumerator RetryRequestUserUpdate(int playerId, string name, string comment, float timeout = DefaultTimeout)
	{
		WWWForm form = PlayerForm(playerId);
		form.AddField("name", name);
		form.AddField("comment", comment);
		return RetryRequest<UserUpdateResponse>("UserUpdate", form, timeout);
	}

	public IEnumerator RetryRequestTransferPassword(int playerId, float timeout = DefaultTimeout)
	{
		return RetryRequest<TransferPasswordResponse>("TransferPassword", PlayerForm(playerId), timeout);
	}

	public IEnumerator RetryRequestTransfer(string password, float timeout = DefaultTimeout)
	{
		WWWForm form = new WWWForm();
		form.AddField("password", password);
		return RetryRequest<TransferResponse>("Transfer", form, timeout);
	}

	public IEnumerator RetryRequestTutorialEnd(int playerId, int tutorialStatus, float timeout)
	{
		WWWForm form = PlayerForm(playerId);
		form.AddField("tutorial_status", tutorialStatus);
		return RetryRequest<TutorialEndResponse>("TutorialEnd", form, timeout);
	}

	public IEnumerator RetryRequestDailyCheck(int playerId, float timeout)
	{
		return RetryRequest<DailyCheckResponse>("DailyCheck", PlayerForm(playerId), timeout);
	}

	public IEnumerator RetryRequestRecoveryPtAct(int playerId, float timeout)
	{
		return RetryRequest<RecoveryPtActResponse>("RecoveryPtAct", PlayerForm(playerId), timeout);
	}

	/// <summary>
	/// スラマーBOX拡張 (答えは拡張後のユーザー情報)
	/// </summary>
	public IEnumerator RetryRequestSlammerBoxExtension(int playerId, float timeout = DefaultTimeout)
	{
		// The box extension reply is parsed as UserInfoResponse, the same type the UserInfo
		// request uses.
		return RetryRequest<UserInfoResponse>("SlammerBoxExtension", PlayerForm(playerId), timeout);
	}
	#endregion

	#region 一覧
	public IEnumerator RetryRequestMissionList(int playerId, float timeout)
	{
		return RetryRequest<MissionListResponse>("MissionList", PlayerForm(playerId), timeout);
	}

	public IEnumerator RetryRequestPresentList(int playerId, float timeout = DefaultTimeout)
	{
		return RetryRequest<PresentListResponse>("PresentList", PlayerForm(playerId), timeout);
	}

	public IEnumerator RetryRequestPresentAllGet(int playerId, float timeout = DefaultTimeout)
	{
		return RetryRequest<PresentGetResponse>("PresentAllGet", PlayerForm(playerId), timeout);
	}

	public IEnumerator RetryRequestPresentGet(int playerId, int presentId, float timeout = DefaultTimeout)
	{
		WWWForm form = PlayerForm(playerId);
		form.AddField("present_id", presentId);
		return RetryRequest<PresentGetResponse>("PresentGet", form, timeout);
	}

	public IEnumerator RetryRequestGachaList(int playerId, float timeout)
	{
		return RetryRequest<GachaListResponse>("GachaList", PlayerForm(playerId), timeout);
	}

	public IEnumerator RetryRequestQuestList(int playerId, float timeout)
	{
		return RetryRequest<QuestListResponse>("QuestList", PlayerForm(playerId), timeout);
	}

	public IEnumerator RetryRequestEventQuestList(int playerId, float timeout)
	{
		return RetryRequest<EventQuestListResponse>("EventQuestList", PlayerForm(playerId), timeout);
	}

	public IEnumerator RetryRequestFriendList(int playerId, float timeout)
	{
		return RetryRequest<FriendListResponse>("FriendList", PlayerForm(playerId), timeout);
	}

	public IEnumerator RetryRequestFriendSearch(int playerId, string userId, float timeout = DefaultTimeout)
	{
		WWWForm form = PlayerForm(playerId);
		form.AddField("user_id", userId);
		return RetryRequest<FriendSearchResponse>("FriendSearch", form, timeout);
	}

	public IEnumerator RetryRequestUnitList(int playerId, float timeout)
	{
		return RetryRequest<UnitListResponse>("UnitList", PlayerForm(playerId), timeout);
	}

	public IEnumerator RetryRequestUnitDeckList(int playerId, float timeout)
	{
		return RetryRequest<UnitDeckListResponse>("UnitDeckList", PlayerForm(playerId), timeout);
	}
	#endregion

	#region ユニット
	/// <summary>
	/// デッキ更新 (deckNo: 選択するデッキ番号 1～5)
	/// </summary>
	public IEnumerator RetryRequestUnitDeckEdit(int playerId, DeckData deck1, DeckData deck2, DeckData deck3, DeckData deck4, DeckData deck5, int deckNo, float timeout)
	{
		WWWForm form = PlayerForm(playerId);
		form.AddField("deck_no", deckNo);
		// All five decks are sent whatever deckNo is; a null deck becomes a new DeckData so its
		// members go through IdText like any other deck.
		DeckData[] decks = { deck1, deck2, deck3, deck4, deck5 };
		for (int i = 0; i < decks.Length; i++)
		{
			DeckData deck = decks[i] ?? new DeckData();
			// Field names count from 1: index 2 gives deck3_unit1, deck3_unit2, deck3_unit3 and
			// deck3_leader.
			string prefix = string.Format("deck{0}_", i + 1);
			form.AddField(prefix + "unit1", IdText(deck.Member1));
			form.AddField(prefix + "unit2", IdText(deck.Member2));
			form.AddField(prefix + "unit3", IdText(deck.Member3));
			form.AddField(prefix + "leader", IdText(deck.Leader));
		}
		return RetryRequest<UnitDeckEditResponse>("UnitDeckEdit", form, timeout);
	}

	public IEnumerator RetryRequestUnitMixed(int playerId, long baseUnitId, List<long> materialUnitIds, int price, float timeout)
	{
		WWWForm form = PlayerForm(playerId);
		// The long id is sent as a string, because WWWForm.AddField takes a string or an int and a
		// long does not convert to int.
		form.AddField("base_unit_id", baseUnitId.ToString());
		form.AddField("material_unit_ids", IdsText(materialUnitIds));
		form.AddField("price", price);
		return RetryRequest<UnitMixedResponse>("UnitMixed", form, timeout);
	}

	public IEnumerator RetryRequestUnitEvolution(int playerId, int unitEvolutionId, long baseUnitId, List<long> materialUnitIds, int cost, float timeout)
	{
		WWWForm form = PlayerForm(playerId);
		form.AddField("unit_evolution_id", unitEvolutionId);
		form.AddField("base_unit_id", baseUnitId.ToString());
		form.AddField("material_unit_ids", IdsText(materialUnitIds));
		form.AddField("cost", cost);
		return RetryRequest<UnitEvolutionResponse>("UnitEvolution", form, timeout);
	}

	/// <summary>
	/// ユニット売却 (price: 売却額の合計 UnitData.GetSellMoney)
	/// </summary>
	public IEnumerator RetryRequestUnitSell(int playerId, List<long> unitIds, int price, float timeout = DefaultTimeout)
	{
		WWWForm form = PlayerForm(playerId);
		form.AddField("unit_ids", IdsText(unitIds));
		form.AddField("price", price);
		return RetryRequest<UnitSellResponse>("UnitSell", form, timeout);
	}
	#endregion

	#region ガチャ
	public IEnumerator RetryRequestGachaPlay(int playerId, int gachaId, float timeout = DefaultTimeout)
	{
		WWWForm form = PlayerForm(playerId);
		form.AddField("gacha_id", gachaId);
		return RetryRequest<GachaPlayResponse>("GachaPlay", form, timeout);
	}
	#endregion

	#region フレンド
	/// <summary>
	/// フレンド申請 (friendPlayerId: 相手のプレイヤーID)
	/// </summary>
	public IEnumerator RetryRequestFriendRequest(int playerId, int friendPlayerId, float timeout = DefaultTimeout)
	{
		return RetryRequest<FriendRequestResponse>("FriendRequest", FriendForm(playerId, friendPlayerId), timeout);
	}

	/// <summary>
	/// フレンド申請の許可
	/// </summary>
	public IEnumerator RetryRequestFriendPermit(int playerId, int friendPlayerId, float timeout = DefaultTimeout)
	{
		return RetryRequest<FriendPermitResponse>("FriendPermit", FriendForm(playerId, friendPlayerId), timeout);
	}

	/// <summary>
	/// フレンド申請の拒否／フレンド解消
	/// </summary>
	public IEnumerator RetryRequestFriendRelease(int playerId, int friendPlayerId, float timeout = DefaultTimeout)
	{
		return RetryRequest<FriendReleaseResponse>("FriendRelease", FriendForm(playerId, friendPlayerId), timeout);
	}

	/// <summary>
	/// フレンド申請の取り消し
	/// </summary>
	public IEnumerator RetryRequestFriendCancel(int playerId, int friendPlayerId, float timeout = DefaultTimeout)
	{
		return RetryRequest<FriendCancelResponse>("FriendCancel", FriendForm(playerId, friendPlayerId), timeout);
	}
	#endregion

	#region クエスト
	/// <summary>
	/// 助っ人一覧 (フレンドとその他のプレイヤー)
	/// </summary>
	public IEnumerator RetryRequestGetQuestFriend(int playerId, float timeout = DefaultTimeout)
	{
		return RetryRequest<GetQuestFriendResponse>("GetQuestFriend", PlayerForm(playerId), timeout);
	}

	/// <summary>
	/// クエスト開始 (deckNo: 出撃デッキ番号 1～5, helperPlayerId: 助っ人のプレイヤーID)
	/// </summary>
	public IEnumerator RetryRequestQuestStart(int playerId, int questId, int deckNo, int helperPlayerId, bool isEvent, float timeout = DefaultTimeout)
	{
		WWWForm form = PlayerForm(playerId);
		form.AddField("quest_id", questId);
		form.AddField("deck_no", deckNo);
		form.AddField("helper_player_id", helperPlayerId);
		// Booleans are sent as 1 or 0.
		form.AddField("is_event", isEvent ? 1 : 0);
		return RetryRequest<QuestStartResponse>("QuestStart", form, timeout);
	}

	public IEnumerator RetryRequestQuestContinue(int playerId, int questId, float timeout)
	{
		WWWForm form = PlayerForm(playerId);
		form.AddField("quest_id", questId);
		return RetryRequest<QuestContinueResponse>("QuestContinue", form, timeout);
	}

	/// <summary>
	/// クエストクリア (dropUnitIds: ドロップしたユニットID)
	/// </summary>
	public IEnumerator RetryRequestQuestResultClear(int playerId, int questId, int turn, int mode, int reserved, int continueCount, int ambition, bool isEvent, string identifier, List<int> dropUnitIds, float timeout)
	{
		WWWForm form = QuestResultForm(playerId, questId, continueCount, ambition, isEvent, identifier);
		form.AddField("turn", turn);
		form.AddField("mode", mode);
		form.AddField("reserved", reserved);
		// Drop ids are joined with commas the same way as IdsText; a null list sends an empty
		// field.
		form.AddField("drop_unit_ids", dropUnitIds == null ? string.Empty : string.Join(",", dropUnitIds.ConvertAll(x => x.ToString()).ToArray()));
		return RetryRequest<QuestResultClearResponse>("QuestResultClear", form, timeout);
	}

	public IEnumerator RetryRequestQuestResultFailed(int playerId, int questId, int continueCount, int ambition, bool isEvent, string identifier, float timeout)
	{
		return RetryRequest<QuestResultResponse>("QuestResultFailed", QuestResultForm(playerId, questId, continueCount, ambition, isEvent, identifier), timeout);
	}
	#endregion

	#region 共通
	/// <summary>
	/// api/&lt;name&gt; にフォームを送り、結果を NLResponse&lt;T&gt; で最後に返す
	/// 通信エラーはリトライ確認ウィンドウで「リトライ」(ButtonIndex 0) が選ばれる限り再送する
	/// </summary>
	protected IEnumerator RetryRequest<T>(string name, WWWForm form, float timeout) where T : APIResponse, new()
	{
		NLResponse<T> response;
		while (true)
		{
			// A fresh response on each attempt keeps an earlier error from carrying into the
			// resend.
			response = new NLResponse<T>();
			if (this.debugMode)
			{
				// Local mode fills the response with test data and leaves the loop at once, with
				// no network access and no retry window.
				response.SetTestData();
				break;
			}
			// The using block disposes the WWW when the attempt ends, also when it is still
			// running after a timeout.
			using (WWW www = new WWW(ServerURL + "api/" + name, form))
			{
				// The limit is set again on each attempt, so every resend gets the full timeout;
				// the wait checks once per frame.
				float limit = NLTime.realtimeSinceStartup + timeout;
				while (!www.isDone && NLTime.realtimeSinceStartup < limit)
				{
					yield return null;
				}
				// Checks run in this order: still running after the limit is a timeout, a
				// non-empty error string is a request error, and only then is the body handed to
				// SetResponseJson.
				if (!www.isDone)
				{
					response.SetErrorCode(NLHTTPError.Timeout);
				}
				else if (!string.IsNullOrEmpty(www.error))
				{
					response.SetErrorCode(NLHTTPError.Request);
				}
				else
				{
					response.SetResponseJson(www.text);
				}
			}
			// Any response that IsRetryError does not flag ends the loop and goes back to the
			// caller as it is.
			if (!response.IsRetryError)
			{
				break;
			}
			using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
			{
				// Waits for the player's choice: button 0 loops to a new attempt with the same
				// form, any other button returns the failed response.
				yield return StartCoroutine(window.ShowRetryApiErrorWindowEnumerator(response.ErrorCode));
				if (window.ButtonIndex != 0)
				{
					break;
				}
			}
		}
		// The response is the coroutine's last yielded value, so callers must run it to the end
		// and then read Current.
		yield return response;
	}

	protected static WWWForm PlayerForm(int playerId)
	{
		WWWForm form = new WWWForm();
		// player_id is the first field of every player-scoped request; the other form helpers add
		// their fields after it.
		form.AddField("player_id", playerId);
		return form;
	}

	protected static WWWForm FriendForm(int playerId, int friendPlayerId)
	{
		WWWForm form = PlayerForm(playerId);
		form.AddField("friend_player_id", friendPlayerId);
		return form;
	}

	protected static WWWForm QuestResultForm(int playerId, int questId, int continueCount, int ambition, bool isEvent, string identifier)
	{
		// Shared by the clear and fail reports; RetryRequestQuestResultClear adds turn, mode,
		// reserved and the drop ids on top.
		WWWForm form = PlayerForm(playerId);
		form.AddField("quest_id", questId);
		form.AddField("continue_count", continueCount);
		form.AddField("ambition", ambition);
		form.AddField("is_event", isEvent ? 1 : 0);
		form.AddField("identifier", identifier);
		return form;
	}

	protected static string IdText(long? id)
	{
		// A null id is sent as an empty field, not as 0.
		return id.HasValue ? id.Value.ToString() : string.Empty;
	}

	protected static string IdsText(List<long> ids)
	{
		// A null list gives an empty field; [10, 20] gives "10,20".
		return ids == null ? string.Empty : string.Join(",", ids.ConvertAll(x => x.ToString()).ToArray());
	}
	#endregion
}
