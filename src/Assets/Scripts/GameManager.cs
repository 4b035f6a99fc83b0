/*
 * Runs the app's startup and session upkeep from one persistent object. GameStart runs asset
 * download, master data load and resource load in that order, stops at the first failure, and
 * records the outcome in GameStartReady and IsActive. VersionMaintenance fetches app info from the
 * server and turns an app-version, maintenance, date or asset-version mismatch into a modal
 * message plus a flag telling the caller to go back to the title scene. RecoveryAPIError refetches
 * each data list that a given API error code marks as stale. Each of these coroutines hands its
 * result back as the last value it yields, and callers read it through IEnumerator.Current.
 */
using AssetBundles;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class GameManager : Singleton<GameManager> {

	//===================================
	// メンバ定義
	//===================================
	private bool gameStartReady = false;
	/// <summary>
	/// Cleared by PreGameStart and set only by PostGameStart, so it stays false for the whole of
	/// GameStart and ends true only after all three load steps succeed.
	/// </summary>
	private bool isActive = false;
	/// <summary>
	/// Written only by UpdateServerTimeAndContentDisabled. VersionMaintenance reads it through
	/// CheckChangeDate but never writes it, so it keeps the server time of the last full app-info
	/// update.
	/// </summary>
	private DateTime? serverTime = null;
	/// <summary>
	/// The three content flags start false, so quest, gacha and purchase read as disabled until an
	/// app-info response has been applied.
	/// </summary>
	private bool gachaEnable = false;
	private bool questEnable = false;
	private bool purchaseEnable = false;

	/// <summary>
	/// Keeps Update from opening a new quit dialog on every frame while Escape is held. Only the
	/// cancel handler resets it.
	/// </summary>
	private bool showApplicationQuitWindow = false;

	/// <summary>
	/// VersionMaintenance opens one of these two URLs when the installed version is outdated. The
	/// iOS one is used on iPhone players and the Android one on every other platform.
	/// </summary>
	public string StoreURL_iOS = "https://itunes.apple.com/jp/app/example-app/id0000000000?l=ja&ls=1&mt=8";
	public string StoreURL_Android = "market://details?id=com.example.Slammer";

	#region プロパティ
	public bool GameStartReady { get { return gameStartReady; } }
	public bool IsActive 		{ get { return isActive; } }
	public DateTime? ServerTime { get { return serverTime; } }
	public bool GachaEnable { get { return gachaEnable; } }
	public bool QuestEnable { get { return questEnable; } }
	public bool PurchaseEnable { get { return purchaseEnable; } }
	#endregion

	//===================================
	// Unityイベント
	//===================================
	private void Awake() {
		// Any second copy, for example one placed in a scene that is loaded again, destroys its
		// own GameObject, so only the first instance survives scene changes.
		if (this != Singleton<GameManager>.Instance) {
			Destroy(this.gameObject);
			return;
		}

		// シーンが変わっても破棄しない
		DontDestroyOnLoad(this.gameObject);
	}

	private void Start() {
		// Turns multi-touch off for the whole app, so only one touch is reported at a time.
		Input.multiTouchEnabled = false;
	}

	private void Update() {
		// Applies only on Android, where Escape is the back key. The dialog's OK quits the app and
		// its cancel re-arms this check.
		if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape) && !showApplicationQuitWindow) {
			showApplicationQuitWindow = true;
			NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow();
			window.ShowDoubleButtonWindow("\nアプリケーションを終了します\nよろしいですか？\n\nクエスト途中で終了すると、\nリタイアとなります。",
				"OK", "キャンセル", ApplicationQuitTapped, ApplicationQuitCancelTapped);	
		}
	}

	//===================================
	// パブリックメソッド
	//===================================
	// ゲームとして必要なサービスを起動
	public void Initialize() {
		// Starts the data manager and then the resource manager. GameStart's master and resource
		// load steps use both of them.
		Singleton<DataManager>.Instance.Initialize();
		Singleton<NLResourceManager>.Instance.Initialize();
	}

	public bool CheckAppVersion(string appVersion, string reviewVersion) {
		// Accepts either the released version or the review version. For example, a bundle version
		// of 1.2.0 with app 1.3.0 and review 1.2.0 passes, while 1.1.0 fails.
		if (PlayerSettingsValue.BUNDLE_VERSION != appVersion && PlayerSettingsValue.BUNDLE_VERSION != reviewVersion) {
			return false;
		}
		return true;
	}

	public bool CheckAssetBundleVersion(string assetVersion) {
		// This is an exact string comparison against the version the data manager holds, so any
		// difference at all counts as a mismatch.
		if (Singleton<DataManager>.Instance.AssetBundleVersion != assetVersion) {
			return false;
		}
		return true;
	}

	public bool CheckChangeDate(DateTime time) {
		// Returns true only when a server time is already stored and falls on the same calendar
		// day as the argument. With no stored time, the result is always false.
		if (ServerTime != null) {
			if (ServerTime.Value.Date.CompareTo(time.Date) == 0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Use this for a full refresh that also stores the server time. UpdateContentDisabled changes
	/// only the flags and leaves the stored server time alone.
	/// </summary>
	public void UpdateServerTimeAndContentDisabled(AppInfoResponse appInfo) {
		serverTime = appInfo.ServerTime;
		questEnable = !appInfo.QuestDisabled;
		gachaEnable = !appInfo.GachaDisabled;
		purchaseEnable = !appInfo.PurchaseDisabled;
	}

	public void UpdateContentDisabled(AppInfoResponse appInfo) {
		questEnable = !appInfo.QuestDisabled;
		gachaEnable = !appInfo.GachaDisabled;
		purchaseEnable = !appInfo.PurchaseDisabled;
	}

	//===================================
	// ゲームMain
	//===================================
	/// <summary>
	/// 起動時のゲームメインループ
	/// </summary>
	public IEnumerator GameStart() {
		// 非アクティブ状機から開始
		PreGameStart();

		/* アセットダウンロード開始 */
		yield return StartCoroutine(AssetDownload());
		// AssetDownload gives up after repeated failures without throwing, so the loader's
		// completion flag is the only signal of success here.
		if (Singleton<AssetBatchLoader>.Instance.AssetBundlesLoadCompleted == false) {
			PostGameStart(false);
			yield break;
		}

		// マスターリソースの読み込み中はローディングを継続させる
		Singleton<UIModalManager>.Instance.StartLoading();

		/* マスターデータロード開始 */
		yield return StartCoroutine(MasterLoad());
		// The loading overlay was started just before this step, so each failure exit after that
		// point stops it before reporting.
		if (Singleton<DataManager>.Instance.MasterLoadCompleted == false) {
			Singleton<UIModalManager>.Instance.StopLoading();
			PostGameStart(false);
			yield break;
		}

		/* リソースデータロード開始 */
		yield return StartCoroutine(ResourceLoad());
		if (Singleton<NLResourceManager>.Instance.ResourceLoadCompleted == false) {
			Singleton<UIModalManager>.Instance.StopLoading();
			PostGameStart(false);
			yield break;
		}

		// ローディング終了
		Singleton<UIModalManager>.Instance.StopLoading();
		// This is reached only when all three steps report completion, and it marks the manager
		// ready and active.
		PostGameStart(true);
	}

	// ゲームループ開始前の初期化を行う
	private void PreGameStart() {
		gameStartReady = false;
		isActive = false;
		// A higher frame rate is used while loading. PostGameStart drops it to 30 whether the
		// loading succeeded or not.
		Application.targetFrameRate = 60;
	}

	// ゲームループ開始処理の終了時に状態を設定する
	private void PostGameStart(bool isCompleted) {
		Application.targetFrameRate = 30;
		gameStartReady = isCompleted;
		isActive = isCompleted;
	}

	/// <summary>
	/// アセットバンドルの読み込みを開始
	/// </summary>
	private IEnumerator AssetDownload() {

		// After two failed retries the third failure ends the download, so there are at most three
		// attempts in total.
		int retryCount = 0;

		while (Singleton<AssetBatchLoader>.Instance.AssetBundlesLoadCompleted == false) {
			NLDebug.StartAssetBundleLoad();
			yield return StartCoroutine(Singleton<AssetBatchLoader>.Instance.StartUp());
			
			// アセットバンドルのダウンロードに失敗した場合
			if (Singleton<AssetBatchLoader>.Instance.AssetBundlesLoadCompleted == false) {
				// While retries remain, the player confirms a retry message and the loop tries
				// StartUp again. Otherwise a final message is shown and the coroutine ends,
				// leaving the completion flag false for GameStart to see.
				if (retryCount < 2) {
					using (var retryWindow = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
						yield return StartCoroutine(retryWindow.ShowSingleButtonWindowEnumerator("\nダウンロードに失敗しました\n通信環境の良い場所で\nもう一度お試しください", "リトライ"));
					}
					retryCount++;
					// Waits one frame before the loop condition is checked again and the download
					// restarts.
					yield return null;
				}
				else {
					using (var retryWindow = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
						yield return StartCoroutine(retryWindow.ShowSingleButtonWindowEnumerator("\nダウンロードに失敗しました\nしばらく時間を置いてから\nもう一度お試しください", "OK"));
					}
					yield break;
				}
			}

			// This also runs after a failed attempt that is about to be retried, so each attempt
			// is closed before the next start marker.
			NLDebug.EndAssetBundleLoad();
		}
	}

	// マスターデータ読み込み
	private IEnumerator MasterLoad() {
		yield return StartCoroutine(Singleton<DataManager>.Instance.InitialDataLoad());

		// マスターデータの読み込みに失敗した場合
		if (Singleton<DataManager>.Instance.MasterLoadCompleted == false) {
			// After telling the player, it clears the local versions of only the master-data asset
			// bundles, so those bundles are downloaded again the next time the loader starts up.
			using (var retryWindow = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(retryWindow.ShowSingleButtonWindowEnumerator("\nデータの読み込みに失敗しました\nデータが破損している可能性がある為\nデータ修復からやり直します", "OK"));
			}
			// マスターに関わるアセットバンドルのバージョンをリセットして、次回の起動の際にMasterのダウンロードからやり直させる
			Singleton<AssetBatchLoader>.Instance.RemoveLocalAssetVersion(AssetBundleKey.GetMasterKeyList());
		}
	}

	// アプリケーションリソース読み込み
	private IEnumerator ResourceLoad() {
		yield return StartCoroutine(Singleton<NLResourceManager>.Instance.InitialResourceLoad());
		
		// リソースの読み込みに失敗した場合
		if (Singleton<NLResourceManager>.Instance.ResourceLoadCompleted == false) {
			// A resource failure clears every local asset bundle version rather than only the
			// master ones, so everything is downloaded again next time.
			using (var retryWindow = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(retryWindow.ShowSingleButtonWindowEnumerator("\nリソースの読み込みに失敗しました\nデータが破損している可能性がある為\nデータ修復からやり直します", "OK"));
			}
			// アセットバンドルバージョンを全てリセットして、次回の起動の際にDownloadからやり直させる
			Singleton<AssetBatchLoader>.Instance.DeleteLocalAssetVersion();
		}
	}

	/// <summary>
	/// シーンの遷移
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	public IEnumerator ChangeScene(string sceneName) {

		// シーン読み込み開始
		Singleton<UIModalManager>.Instance.StartLoading();

		// Collects garbage and unloads unreferenced assets before the next scene loads, so both
		// scenes' assets are not held in memory at once.
		System.GC.Collect();
		yield return Resources.UnloadUnusedAssets();

		// タイトルに戻ってくる場合はAssetBundleをクリアする
		if (sceneName == "Title") {
			// Returning to the title scene forces a cleanup in the local asset loader before the
			// title scene is loaded.
			Singleton<LocalAssetLoader>.Instance.CompulsoryClean();
		}

		// シーンを切り換える
		var async = SceneManager.LoadSceneAsync(sceneName);

		// シーン切り替えを抑制する
		async.allowSceneActivation = false;

		// With activation held back, Unity's load progress stops at 0.9 until activation is
		// allowed, so this loop waits for the load itself to finish.
		while (async.progress < 0.9f) {
			yield return new WaitForEndOfFrame();
		}

		// BGM切り換え
		if( sceneName == "Battle" ) {
			// Music changes before the new scene activates. Entering battle only stops the home
			// music, and any other scene name leaves the music unchanged.
			Singleton<NLSoundManager>.Instance.HomeBGMStop ();
		}
		else if( sceneName == "Title" ) {
			Singleton<NLSoundManager>.Instance.TitleBGMPlay ();
		}
		else if( sceneName == "Main" ) {
			Singleton<NLSoundManager>.Instance.HomeBGMPlay ();
		}

		// シーンを切り替える
		async.allowSceneActivation = true;
	}


	protected void ApplicationQuitTapped() {
		// Quits the application; the quit dialog stays open until then.
		Application.Quit();
	}

	protected void ApplicationQuitCancelTapped() {
		showApplicationQuitWindow = false;
		// Re-arms the Escape check so the dialog can be opened again.
		Application.CancelQuit();
	}

	#region VersionMaintenance
	public IEnumerator VersionMaintenance() {

		VersionMaintenanceResponse response = new VersionMaintenanceResponse();

		// アプリケーション情報の取得
		IEnumerator appInfoRequest = Singleton<HTTPConnection>.Instance.RetryRequestAppInfo(HTTPConnection.DefaultTimeout);
		// The retry request is run to completion, and its final yielded value is the response read
		// below.
		yield return StartCoroutine(appInfoRequest);

		// This is cast to the app-info response type, so a different final value would come back
		// as null here.
		var appInfoResponse = appInfoRequest.Current as NLResponse<AppInfoResponse>;
		if (appInfoResponse.IsError == true) {
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(appInfoResponse.ErrorCode, appInfoResponse.ResponseErrorCode, "AppInfo"));
			}
			// A failed request always sets IsError, but it asks for a return to the title scene
			// only when the error is marked fatal.
			response.ChangeTitleScene = appInfoResponse.IsFatalError;
			response.IsError = true;
			yield return response;
			yield break;
		}

		AppInfoResponse appInfo = appInfoResponse.Data;

		// Only the content flags are updated here. The stored server time is kept so that the date
		// check below compares it with the fresh one.
		UpdateContentDisabled(appInfo);

		// アプリケーションバージョンがサーバーと一致するかチェック
		if (CheckAppVersion(appInfo.AppVersion, appInfo.ReviewAppVersion) == false) {
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n新しいバージョンがあります。\nアップデートを行ってください。", "更新する"));
			}
			// The store page opens after the player dismisses the message, and the caller is told
			// to return to the title scene.
			Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? StoreURL_iOS : StoreURL_Android);

			response.ChangeTitleScene = true;
			yield return response;
			yield break;
		}

		// メンテナンス中であれば内部で終了
		if (appInfo.IsMaintenance == true) {
			string maintenanceText = "\nただいまメンテナンス中です。\n\n終了時間は未定となっております。";
			// A server-supplied message replaces the default text, which says the end time is
			// undecided. A null maintenance block or an empty message keeps the default.
			if (appInfo.Maintenance != null && !string.IsNullOrEmpty(appInfo.Maintenance.Message)) {
				maintenanceText = string.Format("ただいまメンテナンス中です。\n\n{0}", appInfo.Maintenance.Message);
			}
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator(maintenanceText, "OK"));
			}

			response.ChangeTitleScene = true;
			yield return response;
			yield break;
		}

		// 前回起動時と日付変更が無いかチェック
		if (CheckChangeDate((DateTime)appInfo.ServerTime) == false) {
			// This fires when the server's day differs from the stored one. For example, a stored
			// time of 23:50 and a server time of 00:10 the next day fail the check and force a
			// re-login. A missing stored time fails it as well.
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n再ログインが必要です。\nタイトル画面へ戻ります。", "OK"));
			}

			response.ChangeTitleScene = true;
			yield return response;
			yield break;
		}
		
		// 前回起動時とバージョン変更が無いかチェック
		if (Singleton<DataManager>.Instance.CheckAssetVersion(appInfo.AssetBundleVersion) == false) {
			// A changed asset bundle version on the server sends the player back to the title
			// scene with IsError left false. The title flow then runs the download again.
			using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
				yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n最新の更新データがあります。\nタイトル画面へ戻ります。", "OK"));
			}

			response.ChangeTitleScene = true;
			yield return response;
			yield break;
		}

		// On success, both flags are still false.
		yield return response;

	}
	#endregion

	#region RecoveryAPIError
	/// <summary>
	/// 通信エラーのリカバリー
	/// </summary>
	public IEnumerator RecoveryAPIError(APIErrorCode apiError, bool isEvent = false) {

		// Each refresh block below is tested independently, so one error code can trigger several
		// refetches in this fixed order. The first refetch that fails ends the coroutine with its
		// result.
		RecoveryAPIErrorResponse response = new RecoveryAPIErrorResponse();

		// UserInfoのものが有ればUserInfoを再取得する
		if (HTTPConnection.IsUserInfoUpdateError(apiError) == true) {
			// Every refetch is wrapped in a loading overlay at 0.2 alpha, and the overlay is
			// stopped before the response is examined.
			Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
			IEnumerator userInfoRequest = Singleton<HTTPConnection>.Instance.RetryRequestUserInfo(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
			yield return StartCoroutine(userInfoRequest);
			Singleton<UIModalManager>.Instance.StopLoading();

			NLResponse<UserInfoResponse> userInfoResponse = userInfoRequest.Current as NLResponse<UserInfoResponse>;
			if (userInfoResponse.IsError == true) {
				using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
					yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(userInfoResponse.ErrorCode, userInfoResponse.ResponseErrorCode, "UserInfo"));
				}
				response.ChangeTitleScene = userInfoResponse.IsFatalError;
				response.IsError = true;
				yield return response;
				yield break;
			}
			// The new data is stored only when the request succeeds, so a failed refetch leaves
			// the old data in place.
			Singleton<DataManager>.Instance.SetUserInfo(userInfoResponse.Data);
		}

		// Presentのものが有ればPresentのListを再取得する
		if (HTTPConnection.IsPresentListUpdateError(apiError) == true) {
			Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
			IEnumerator presentListRequest = Singleton<HTTPConnection>.Instance.RetryRequestPresentList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
			yield return StartCoroutine(presentListRequest);
			Singleton<UIModalManager>.Instance.StopLoading();

			NLResponse<PresentListResponse> presentListResponse = presentListRequest.Current as NLResponse<PresentListResponse>;
			if (presentListResponse.IsError == true) {
				using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
					yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(presentListResponse.ErrorCode, presentListResponse.ResponseErrorCode, "Present"));
				}
				response.ChangeTitleScene = presentListResponse.IsFatalError;
				response.IsError = true;
				yield return response;
				yield break;
			}
			Singleton<DataManager>.Instance.SetPresentList(presentListResponse.Data);

		}

		// EventQuestのものが有ればEventQuestのListを再取得する
		// イベント中だった場合は、EventQuestListを取得する
		if (HTTPConnection.IsEventQuestListUpdateError(apiError) == true ||
			(HTTPConnection.IsQuestListUpdateError(apiError) == true && isEvent == true)) {
			// A quest-list error raised during an event is routed here to the event quest list.
			// The normal quest list is refreshed below only when isEvent is false.
			Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
			IEnumerator eventQuestListRequest = Singleton<HTTPConnection>.Instance.RetryRequestEventQuestList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
			yield return StartCoroutine(eventQuestListRequest);
			Singleton<UIModalManager>.Instance.StopLoading();

			NLResponse<EventQuestListResponse> eventQuestListResponse = eventQuestListRequest.Current as NLResponse<EventQuestListResponse>;
			if (eventQuestListResponse.IsError == true) {
				using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
					yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(eventQuestListResponse.ErrorCode, eventQuestListResponse.ResponseErrorCode, "EventQuest"));
				}
				response.ChangeTitleScene = eventQuestListResponse.IsFatalError;
				response.IsError = true;
				yield return response;
				yield break;
			}
			Singleton<DataManager>.Instance.SetEventQuestList(eventQuestListResponse.Data);
		}

		// Questのものが有ればQuestのListを再取得する(通常クエストの場合)
		if (HTTPConnection.IsQuestListUpdateError(apiError) == true && isEvent == false) {
			Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
			IEnumerator questListRequest = Singleton<HTTPConnection>.Instance.RetryRequestQuestList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
			yield return StartCoroutine(questListRequest);
			Singleton<UIModalManager>.Instance.StopLoading();

			NLResponse<QuestListResponse> qestListResponse = questListRequest.Current as NLResponse<QuestListResponse>;
			if (qestListResponse.IsError == true) {
				using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
					yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(qestListResponse.ErrorCode, qestListResponse.ResponseErrorCode, "Quest"));
				}
				response.ChangeTitleScene = qestListResponse.IsFatalError;
				response.IsError = true;
				yield return response;
				yield break;
			}
			Singleton<DataManager>.Instance.SetQuestList(qestListResponse.Data);
		}

		// Gachaのものが有ればGachaのListを再取得する
		if (HTTPConnection.IsGachaListUpdateError(apiError) == true) {
			// A successful gacha refetch also reloads the banner images before moving on. Any
			// failure of that image load is not checked here.
			Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
			IEnumerator gachaListRequest = Singleton<HTTPConnection>.Instance.RetryRequestGachaList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
			yield return StartCoroutine(gachaListRequest);
			Singleton<UIModalManager>.Instance.StopLoading();

			NLResponse<GachaListResponse> gachaListResponse = gachaListRequest.Current as NLResponse<GachaListResponse>;
			if (gachaListResponse.IsError == true) {
				using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
					yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(gachaListResponse.ErrorCode, gachaListResponse.ResponseErrorCode, "Gacha"));
				}
				response.ChangeTitleScene = gachaListResponse.IsFatalError;
				response.IsError = true;
				yield return response;
				yield break;
			}
			Singleton<DataManager>.Instance.SetGachaList(gachaListResponse.Data);

			// バナー画像の読み込み
			IEnumerator gachaImageLoad = Singleton<DataManager>.Instance.LoadGachaBannerImage();
			yield return StartCoroutine(gachaImageLoad);

		}

		// Friendのものが有ればFriendListを再取得する
		if (HTTPConnection.IsFriendListUpdateError(apiError) == true) {
			Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
			IEnumerator friendListRequest = Singleton<HTTPConnection>.Instance.RetryRequestFriendList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
			yield return StartCoroutine(friendListRequest);
			Singleton<UIModalManager>.Instance.StopLoading();

			NLResponse<FriendListResponse> friendListResponse = friendListRequest.Current as NLResponse<FriendListResponse>;
			if (friendListResponse.IsError == true) {
				using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
					yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(friendListResponse.ErrorCode, friendListResponse.ResponseErrorCode, "Friend"));
				}
				response.ChangeTitleScene = friendListResponse.IsFatalError;
				response.IsError = true;
				yield return response;
				yield break;
			}
			Singleton<DataManager>.Instance.SetFriendList(friendListResponse.Data);

		}

		// Unitのものが有ればUnitListを再取得する
		if (HTTPConnection.IsUnitListUpdateError(apiError) == true) {
			// A unit-list refresh is followed by a deck-list refresh, because deck contents can
			// depend on the units. A deck failure still ends the whole coroutine.
			Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
			IEnumerator unitListRequest = Singleton<HTTPConnection>.Instance.RetryRequestUnitList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
			yield return StartCoroutine(unitListRequest);
			Singleton<UIModalManager>.Instance.StopLoading();

			NLResponse<UnitListResponse> unitListResponse = unitListRequest.Current as NLResponse<UnitListResponse>;
			if (unitListResponse.IsError == true) {
				using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
					yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(unitListResponse.ErrorCode, unitListResponse.ResponseErrorCode, "Unit"));
				}
				response.ChangeTitleScene = unitListResponse.IsFatalError;
				response.IsError = true;
				yield return response;
				yield break;
			}
			Singleton<DataManager>.Instance.SetUnitList(unitListResponse.Data);

			// Unitが変わった可能性があるのでDeckListも取得と共に再取得する
			Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);
			IEnumerator deckRequest = Singleton<HTTPConnection>.Instance.RetryRequestUnitDeckList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
			yield return StartCoroutine(deckRequest);
			Singleton<UIModalManager>.Instance.StopLoading();

			NLResponse<UnitDeckListResponse> deckResponse = deckRequest.Current as NLResponse<UnitDeckListResponse>;
			if (deckResponse.IsError == true) {
				using (var window = Singleton<UIModalManager>.Instance.CreateModalWindow()) {
					yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(deckResponse.ErrorCode, deckResponse.ResponseErrorCode, "Deck"));
				}
				response.ChangeTitleScene = deckResponse.IsFatalError;
				response.IsError = true;
				yield return response;
				yield break;
			}
			Singleton<DataManager>.Instance.SetDeckList(deckResponse.Data);
		}

		// This is reached only when no refetch failed, and the response keeps both flags false.
		yield return response;
	}
	#endregion
}

#region Response
/// <summary>
/// VersionMaintenance can set ChangeTitleScene with IsError still false, for example on maintenance
/// or an outdated version. Callers should check both fields.
/// </summary>
public class VersionMaintenanceResponse {
	public bool				IsError;			// エラーの有無
	public bool				ChangeTitleScene;	// タイトル遷移の要否(基本的にエラーと同値だが、Successの遷移制御用に扱う)
}

/// <summary>
/// Error results set ChangeTitleScene only when the failing response was fatal, so IsError can be
/// true while no change to the title scene is requested.
/// </summary>
public class RecoveryAPIErrorResponse {
	public bool IsError;					// エラーの有無
	public bool ChangeTitleScene;			// タイトル遷移の要否(基本的にエラーと同値だが、Successの遷移制御用に扱う)
}
#endregion
