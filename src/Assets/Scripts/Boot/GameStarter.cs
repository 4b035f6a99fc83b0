/*
 * Runs the title screen and the start-up sequence. Once the splash screen ends, it initialises
 * loading, the game manager and the title music, then waits for a tap outside the GUI to start the
 * GameStart coroutine. GameStart checks the server's app info for errors, a required update and
 * maintenance, and runs the terms and entry flow for an unregistered user. It then lets
 * GameManager start, loads user data through a chain of requests, and changes to the Tutorial or
 * Main scene. The readyStart flag gates taps, the transfer window and cache clearing so that one
 * begins at a time. The first-play and start-play coroutines pass their outcome back through two
 * bool fields.
 */
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using Lean;
using UnityEngine;
using UnityEngine.UI;

public class GameStarter : MonoBehaviour
{
    [SerializeField]
    protected Text versionText;

    [SerializeField]
    protected GameObject startLogo;

    [SerializeField]
    protected Transform menuWindowParent;

    [SerializeField]
    protected GameObject prefabUserEntry;

    [SerializeField]
    protected GameObject prefabTransfer;

    [SerializeField]
    protected GameObject prefabUserTerms;

    /// <summary>
    /// Names of sound effects that are loaded in list order at the end of StartPlay; a name that
    /// fails to load is skipped and does not stop start-up.
    /// </summary>
    [SerializeField]
    protected List<string> preloadSeAudioNames;

    /// <summary>
    /// True only while the title screen accepts input. Start, ReadyStart and the failure exits of
    /// GameStart set it; a tap, the transfer button and the cache-clear button clear it before
    /// acting.
    /// </summary>
    private bool                    readyStart = false;
    /// <summary>
    /// Data from the last successful AppInfo request, kept for the version, maintenance and asset
    /// bundle version checks that follow it in GameStart.
    /// </summary>
    private AppInfoResponse         appInfo = null;
    /// <summary>
    /// Non-null while GameStart is running; OnFingerTap starts a new run only when this is null,
    /// and every exit of GameStart sets it back to null.
    /// </summary>
    private Coroutine               gameStartCoroutine = null;
    /// <summary>
    /// FirstPlay and StartPlay each reset their flag to false on entry and set it true only on
    /// their last line, so any early exit leaves it false for GameStart to read.
    /// </summary>
    private bool                    firstPlayCompleted = false;
    private bool                    startPlayCompleted = false;

    /// <summary>
    /// The open transfer window, or null; while it is set, TransferButtonTapped does nothing.
    /// </summary>
    private TransferWindow transferWindow = null;

    /// <summary>
    /// Start runs as a coroutine and yields one frame at a time until Unity's splash screen has
    /// finished, so the setup and title music below begin after it.
    /// </summary>
    private IEnumerator Start()
    {
        versionText.text = string.Format("VER.{0}", PlayerSettingsValue.BUNDLE_VERSION);

        while (Application.isShowingSplashScreen)
        {
            yield return null;
        }

        // readyStart becomes true only after these initialisers have run, so taps made before this
        // point are ignored.
        Singleton<AssetBatchLoader>.Instance.Initialize();
        Singleton<GameManager>.Instance.Initialize();
        Singleton<NLSoundManager>.Instance.TitleBGMPlay();
        this.readyStart = true;
        this.startLogo.SetActive(true);
    }

    protected virtual void OnEnable()
    {
        // Hook into the OnFingerTap event
        LeanTouch.OnFingerTap += OnFingerTap;
    }

    protected virtual void OnDisable()
    {
        // Unhook into the OnFingerTap event
        LeanTouch.OnFingerTap -= OnFingerTap;
    }

    /// <summary>
    /// Taps over GUI elements return early, so pressing the transfer or cache-clear buttons does
    /// not also start the game.
    /// </summary>
    private void OnFingerTap(LeanFinger finger)
    {
        if (finger.IsOverGui == true)
        {
            return;
        }

        if (this.readyStart == false)
        {
            return;
        }

        // readyStart is cleared before the coroutine starts so repeated taps during start-up do
        // nothing; GameStart sets it true again on every failure exit.
        this.readyStart = false;

        Singleton<NLSoundManager>.Instance.SEButtonPlay();

        if (this.gameStartCoroutine == null)
        {
            this.gameStartCoroutine = StartCoroutine(GameStart());
        }
    }

    /// <summary>
    /// Called by name through Invoke with a one-second delay, so renaming this method breaks those
    /// string lookups.
    /// </summary>
    protected void ReadyStart()
    {
        this.readyStart = true;
    }

    /// <summary>
    /// Ignored while a transfer window is already open or input is not ready. The OnWindowClosed
    /// subscription is how input gets re-enabled after the window closes.
    /// </summary>
    public void TransferButtonTapped()
    {
        if (this.transferWindow != null)
        {
            return;
        }

        if (this.readyStart == false)
        {
            return;
        }

        Singleton<NLSoundManager>.Instance.SEButtonPlay();

        this.transferWindow = CreateTransferWindow();
        this.transferWindow.OnWindowClosed += TransferWindowClosed;
        this.readyStart = false;
    }

    /// <summary>
    /// Unsubscribes before dropping the reference so a later window doesn't fire this handler
    /// twice, then re-enables input one second later.
    /// </summary>
    protected void TransferWindowClosed()
    {
        if (this.transferWindow != null)
        {
            this.transferWindow.OnWindowClosed -= TransferWindowClosed;
        }

        this.transferWindow = null;

        Invoke("ReadyStart", 1f);
    }

    /// <summary>
    /// Shows a yes/no confirmation. "Yes" runs OkCacheClear and "no" runs CancelCacheClear; input
    /// stays disabled until one of them re-enables it.
    /// </summary>
    public void CacheClearButtonTapped()
    {
        if (this.readyStart == false)
        {
            return;
        }

        this.readyStart = false;

        Singleton<NLSoundManager>.Instance.SEButtonPlay();

        NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow();
        window.ShowDoubleButtonWindow(
            "キャッシュをクリアします。\n"
                + "ログイン時に再度、\nデータダウンロードが発生します。\n\n"
                + "本当によろしいですか？",
            "はい",
            "いいえ",
            OkCacheClear,
            CancelCacheClear);
    }

    protected void OkCacheClear()
    {
        // Deletes the locally stored asset version. The notice's OK button reuses CancelCacheClear
        // to restore input.
        Singleton<AssetBatchLoader>.Instance.DeleteLocalAssetVersion();

        NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow();
        window.ShowSingleButtonWindow("\nキャッシュをクリアしました。\n", "OK", CancelCacheClear);
    }

    /// <summary>
    /// Shared by the "no" button and by the OK on the cache-cleared notice; both paths restore
    /// input after one second.
    /// </summary>
    protected void CancelCacheClear()
    {
        Invoke("ReadyStart", 1f);
    }

    /// <summary>
    /// The start-up sequence: app info, update check, maintenance check, optional first play,
    /// GameManager start, user data load, then the scene change. Each failure exit shows a window
    /// or waits, pauses one second, and resets gameStartCoroutine and readyStart so the player can
    /// tap again.
    /// </summary>
    IEnumerator GameStart()
    {
        // Loading開始
        Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);

        // リクエスト
        IEnumerator appInfoRequest = Singleton<HTTPConnection>.Instance.RetryRequestAppInfo(HTTPConnection.DefaultTimeout);
        // Running the request as a nested coroutine and then reading Current takes the last value
        // the request yielded as the response; the as cast gives null if it is another type.
        yield return StartCoroutine(appInfoRequest);
        NLResponse<AppInfoResponse> appInfoResponse = appInfoRequest.Current as NLResponse<AppInfoResponse>;

        if (appInfoResponse.IsError == true)
        {
            Singleton<UIModalManager>.Instance.StopLoading();

            // The using block disposes the modal window once the error dialog coroutine has
            // finished.
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                // エラーウィンドウを表示する
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(appInfoResponse.ErrorCode, appInfoResponse.ResponseErrorCode, "AppInfo"));
            }
            yield return new WaitForSeconds(1f);
            this.gameStartCoroutine = null;
            this.readyStart = true;
            yield break;
        }
        // Stored before the checks below because they, and the asset version update later, all
        // read appInfo.
        this.appInfo = appInfoResponse.Data;

        // サーバー時間をセット
        Singleton<GameManager>.Instance.UpdateServerTimeAndContentDisabled(this.appInfo);

        // バージョンチェック
        if (Singleton<GameManager>.Instance.CheckAppVersion(this.appInfo.AppVersion, this.appInfo.ReviewAppVersion) == false)
        {
            Singleton<UIModalManager>.Instance.StopLoading();

            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                // 強制アップデートのウィンドウを表示する
                yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator("\n新しいバージョンがあります。\nアップデートを行ってください。", "更新する"));
            }

            // Opens the store URL held by GameManager after the update window is dismissed, then
            // abandons start-up.
            Application.OpenURL(Singleton<GameManager>.Instance.StoreURL_Android);

            yield return new WaitForSeconds(1f);
            this.gameStartCoroutine = null;
            this.readyStart = true;
            yield break;
        }

        // メンテナンスチェック
        if (appInfo.IsMaintenance == true)
        {
            Singleton<UIModalManager>.Instance.StopLoading();

            // Fallback text used when the server sends no maintenance message; a non-empty message
            // replaces the "end time undetermined" line.
            string maintenanceText = "\nただいまメンテナンス中です。\n\n終了時間は未定となっております。";
            if (appInfo.Maintenance != null && string.IsNullOrEmpty(appInfo.Maintenance.Message) == false)
            {
                maintenanceText = string.Format("ただいまメンテナンス中です。\n\n{0}", appInfo.Maintenance.Message);
            }
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowSingleButtonWindowEnumerator(maintenanceText, "OK"));
            }

            yield return new WaitForSeconds(1f);
            this.gameStartCoroutine = null;
            this.readyStart = true;
            yield break;
        }

        // Loading stops here so the terms and entry windows of FirstPlay appear without the
        // loading overlay.
        Singleton<UIModalManager>.Instance.StopLoading();

        // 初回起動
        if (Singleton<DataManager>.Instance.IsUserEntry == false)
        {
            // FirstPlay reports its outcome only through firstPlayCompleted, which is checked
            // straight after it finishes.
            yield return StartCoroutine(FirstPlay());

            if (this.firstPlayCompleted == false)
            {
                yield return new WaitForSeconds(1f);
                this.gameStartCoroutine = null;
                this.readyStart = true;
                yield break;
            }
        }

        // ゲームスタート（ユーザー生成、アカウント連携など）
        yield return StartCoroutine(Singleton<GameManager>.Instance.GameStart());

        // ゲームスタートをしていなかったら戻る
        if (Singleton<GameManager>.Instance.GameStartReady == false)
        {
            yield return new WaitForSeconds(1f);
            this.gameStartCoroutine = null;
            this.readyStart = true;
            yield break;
        }

        // ゲーム始め
        Singleton<DataManager>.Instance.UpdateAssetVersion(appInfo.AssetBundleVersion);

        // Now Loading...開始
        Singleton<UIModalManager>.Instance.StartLoading();

        // ユーザー情報取得
        yield return StartCoroutine(StartPlay());

        // スタートプレイを完了できなかった場合は戻る
        if (this.startPlayCompleted == false)
        {
            // On failure the loading indicator started before StartPlay stays up through the
            // one-second wait and is then stopped.
            yield return new WaitForSeconds(1f);

            Singleton<UIModalManager>.Instance.StopLoading();

            this.gameStartCoroutine = null;
            this.readyStart = true;
            yield break;
        }

        // Now Loading...終了
        Singleton<UIModalManager>.Instance.StopLoading();

        // 簡易お知らせ
        Singleton<DataManager>.Instance.ShowInformationFlg = true;

        // チュートリアル or メインへ
        if (Singleton<DataManager>.Instance.TutorialStatus == 0)
        {
            StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Tutorial"));
        }
        else
        {
            StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Main"));
        }

        // コルーチン完了
        this.gameStartCoroutine = null;
    }

    /// <summary>
    /// First-run flow: the terms window, then the entry window. Each is polled once per frame until
    /// IsDone and disposed after its result is read. Declining the terms skips the entry window.
    /// Either failure leaves firstPlayCompleted false.
    /// </summary>
    IEnumerator FirstPlay()
    {
        // 起動完了フラグ初期化
        this.firstPlayCompleted = false;

        // 利用規約ウィンドウ
        bool termsCompleted = false;
        using (UserTermsWindow userTerms = CreateUserTermsWindow())
        {
            // 利用規約ウィンドウが終わるまで待つ
            while (userTerms.IsDone == false)
            {
                yield return new WaitForEndOfFrame();
            }

            // 利用規約ウィンドウの結果
            termsCompleted = userTerms.UserTermsCompleted;
        }

        // ユーザー承諾しなかったらキャンセル
        if (termsCompleted == false)
        {
            yield break;
        }

        // ログイン認証
        bool entryCompleted = false;
        using (UserEntryWindow userEntry = CreateUserEntryWindow())
        {
            // HTTP通信が終わるまで待つ
            while (userEntry.IsDone == false)
            {
                yield return new WaitForEndOfFrame();
            }

            // ログインできたか取得
            entryCompleted = userEntry.UserEntryCompleted;
        }

        // ログインできなかったらキャンセル
        if (entryCompleted == false)
        {
            yield break;
        }

        // 起動完了
        this.firstPlayCompleted = true;
    }

    /// <summary>
    /// Logs in, then fetches each kind of user data one request at a time and stores it in
    /// DataManager. On the first request that fails, it shows an API error window labelled with
    /// that request's name and stops, leaving startPlayCompleted false. After the data requests it
    /// loads images and audio.
    /// </summary>
    IEnumerator StartPlay()
    {
        startPlayCompleted = false;

        float startTime = NLDebug.StartTime();

        // ログイン
        IEnumerator loginRequest = Singleton<HTTPConnection>.Instance.RetryRequestUserLogin(Singleton<DataManager>.Instance.UserId, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(loginRequest);
        NLResponse<UserLoginResponse> loginResponse = loginRequest.Current as NLResponse<UserLoginResponse>;
        if (loginResponse.IsError == true)
        {
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(loginResponse.ErrorCode, loginResponse.ResponseErrorCode, "Login"));
            }
            yield break;
        }
        // Every later request reads DataManager's PlayerId.Value after this call, so the login
        // step must stay first.
        Singleton<DataManager>.Instance.SetLoginInfo(loginResponse.Data);

        // ログインボーナス情報取得
        IEnumerator loginBonusRequest = Singleton<HTTPConnection>.Instance.RetryRequestDailyCheck(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(loginBonusRequest);
        NLResponse<DailyCheckResponse> loginBonusResponse = loginBonusRequest.Current as NLResponse<DailyCheckResponse>;
        if (loginBonusResponse.IsError == true)
        {
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(loginBonusResponse.ErrorCode, loginBonusResponse.ResponseErrorCode, "Bonus"));
            }
            yield break;
        }
        Singleton<DataManager>.Instance.SetLoginBonusData(loginBonusResponse.Data);

        // ユーザーステータス情報取得
        IEnumerator userInfoRequest = Singleton<HTTPConnection>.Instance.RetryRequestUserInfo(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(userInfoRequest);
        NLResponse<UserInfoResponse> userInfoResponse = userInfoRequest.Current as NLResponse<UserInfoResponse>;
        if (userInfoResponse.IsError == true)
        {
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(userInfoResponse.ErrorCode, userInfoResponse.ResponseErrorCode, "UserInfo"));
            }
            yield break;
        }
        Singleton<DataManager>.Instance.SetUserInfo(userInfoResponse.Data);

        // ミッション情報取得
        IEnumerator missionListRequest = Singleton<HTTPConnection>.Instance.RetryRequestMissionList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(missionListRequest);
        NLResponse<MissionListResponse> missionListResponse = missionListRequest.Current as NLResponse<MissionListResponse>;
        if (missionListResponse.IsError == true)
        {
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(missionListResponse.ErrorCode, missionListResponse.ResponseErrorCode, "Mission"));
            }
            yield break;
        }
        Singleton<DataManager>.Instance.SetMissionList(missionListResponse.Data);

        // プレゼント情報取得
        IEnumerator presentListRequest = Singleton<HTTPConnection>.Instance.RetryRequestPresentList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(presentListRequest);
        NLResponse<PresentListResponse> presentListResponse = presentListRequest.Current as NLResponse<PresentListResponse>;
        if (presentListResponse.IsError == true)
        {
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(presentListResponse.ErrorCode, presentListResponse.ResponseErrorCode, "Present"));
            }
            yield break;
        }
        Singleton<DataManager>.Instance.SetPresentList(presentListResponse.Data);

        // ガチャ情報取得
        IEnumerator gachaListRequest = Singleton<HTTPConnection>.Instance.RetryRequestGachaList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(gachaListRequest);
        NLResponse<GachaListResponse> gachaListResponse = gachaListRequest.Current as NLResponse<GachaListResponse>;
        if (gachaListResponse.IsError == true)
        {
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(gachaListResponse.ErrorCode, gachaListResponse.ResponseErrorCode, "Gacha"));
            }
            yield break;
        }
        Singleton<DataManager>.Instance.SetGachaList(gachaListResponse.Data);

        // クエスト情報取得
        IEnumerator questListRequest = Singleton<HTTPConnection>.Instance.RetryRequestQuestList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(questListRequest);
        NLResponse<QuestListResponse> qestListResponse = questListRequest.Current as NLResponse<QuestListResponse>;
        if (qestListResponse.IsError == true)
        {
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(qestListResponse.ErrorCode, qestListResponse.ResponseErrorCode, "Quest"));
            }
            yield break;
        }
        Singleton<DataManager>.Instance.SetQuestList(qestListResponse.Data);

        // イベント情報取得
        IEnumerator eventQuestListRequest = Singleton<HTTPConnection>.Instance.RetryRequestEventQuestList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(eventQuestListRequest);
        NLResponse<EventQuestListResponse> eventQuestListResponse = eventQuestListRequest.Current as NLResponse<EventQuestListResponse>;
        if (eventQuestListResponse.IsError == true)
        {
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(eventQuestListResponse.ErrorCode, eventQuestListResponse.ResponseErrorCode, "EventQuest"));
            }
            yield break;
        }
        Singleton<DataManager>.Instance.SetEventQuestList(eventQuestListResponse.Data);

        // フレンド一覧取得（ここはデータだけ持っていきフレンドへタップしたときにAPIをたたく）
        IEnumerator friendListRequest = Singleton<HTTPConnection>.Instance.RetryRequestFriendList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(friendListRequest);
        NLResponse<FriendListResponse> friendListResponse = friendListRequest.Current as NLResponse<FriendListResponse>;
        if (friendListResponse.IsError == true)
        {
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(friendListResponse.ErrorCode, friendListResponse.ResponseErrorCode, "Friend"));
            }
            yield break;
        }
        Singleton<DataManager>.Instance.SetFriendList(friendListResponse.Data);

        // ユニット一覧取得
        IEnumerator unitListRequest = Singleton<HTTPConnection>.Instance.RetryRequestUnitList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(unitListRequest);
        NLResponse<UnitListResponse> unitListResponse = unitListRequest.Current as NLResponse<UnitListResponse>;
        if (unitListResponse.IsError == true)
        {
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(unitListResponse.ErrorCode, unitListResponse.ResponseErrorCode, "Unit"));
            }
            yield break;
        }
        Singleton<DataManager>.Instance.SetUnitList(unitListResponse.Data);

        // デッキ一覧取得
        IEnumerator deckRequest = Singleton<HTTPConnection>.Instance.RetryRequestUnitDeckList(Singleton<DataManager>.Instance.PlayerId.Value, HTTPConnection.DefaultTimeout);
        yield return StartCoroutine(deckRequest);
        NLResponse<UnitDeckListResponse> deckResponse = deckRequest.Current as NLResponse<UnitDeckListResponse>;
        if (deckResponse.IsError == true)
        {
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return StartCoroutine(window.ShowApiErrorWindowEnumerator(deckResponse.ErrorCode, deckResponse.ResponseErrorCode, "Deck"));
            }
            yield break;
        }
        Singleton<DataManager>.Instance.SetDeckList(deckResponse.Data);

        // 選択デッキの画像ロード
        IEnumerator deckImageLoad = Singleton<DataManager>.Instance.LoadSelectedDeckImage();
        yield return StartCoroutine(deckImageLoad);

        // ガチャバナーの画像ロード
        IEnumerator gachaImageLoad = Singleton<DataManager>.Instance.LoadGachaBannerImage();
        yield return StartCoroutine(gachaImageLoad);

        // BGMロード
        IEnumerator bgmRequest = Singleton<NLResourceManager>.Instance.GetBGMAudioClip("bgm_home");
        yield return StartCoroutine(bgmRequest);
        ResourceLoadAudioClip bgmResponse = bgmRequest.Current as ResourceLoadAudioClip;
        // A home BGM that fails to load is simply not registered; start-up continues.
        if (bgmResponse.LoadCompleted == true)
        {
            Singleton<NLSoundManager>.Instance.RegistHomeBgm(bgmResponse.LoadAudioClip);
        }

        // SEロード
        foreach (string seName in this.preloadSeAudioNames)
        {
            IEnumerator seRequest = Singleton<NLResourceManager>.Instance.GetSEAudioClip(seName);
            yield return StartCoroutine(seRequest);
            ResourceLoadAudioClip response = seRequest.Current as ResourceLoadAudioClip;
            if (response.LoadCompleted == true)
            {
                Singleton<NLSoundManager>.Instance.RegistSeAudioSource(response.LoadAudioClip);
            }
        }

        // クエスト画面が開かれている可能性がある
        Singleton<DataManager>.Instance.ClearQuestHelper();

        // プレイ開始ロード終了時間
        NLDebug.ElapsedTime(startTime, "Start APIRequest LoadTime");

        // Reached only when every request above succeeded.
        this.startPlayCompleted = true;
    }

    /// <summary>
    /// Creates a window from its prefab under menuWindowParent and makes it the last sibling so it
    /// draws above the other children. Zero position and offsets with unit scale make the
    /// RectTransform match its parent's anchor area. The transfer and terms factories below differ
    /// only in prefab and returned component.
    /// </summary>
    protected UserEntryWindow CreateUserEntryWindow()
    {
        // 生成
        GameObject obj = Instantiate<GameObject>(this.prefabUserEntry);
        obj.transform.SetParent(this.menuWindowParent);
        obj.transform.SetAsLastSibling();
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        RectTransform rect = obj.GetComponent<RectTransform>();
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        return obj.GetComponent<UserEntryWindow>();
    }

    protected TransferWindow CreateTransferWindow()
    {
        // 生成
        GameObject obj = Instantiate<GameObject>(this.prefabTransfer);
        obj.transform.SetParent(this.menuWindowParent);
        obj.transform.SetAsLastSibling();
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        RectTransform rect = obj.GetComponent<RectTransform>();
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        return obj.GetComponent<TransferWindow>();
    }

    protected UserTermsWindow CreateUserTermsWindow()
    {
        // 生成
        GameObject obj = Instantiate<GameObject>(this.prefabUserTerms);
        obj.transform.SetParent(this.menuWindowParent);
        obj.transform.SetAsLastSibling();
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        RectTransform rect = obj.GetComponent<RectTransform>();
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        return obj.GetComponent<UserTermsWindow>();
    }
}
