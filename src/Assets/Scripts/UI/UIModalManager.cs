/*
 * Scene-persistent hub for overlay screens. It forwards show, hide and progress calls to a
 * download window and a loading window, and instantiates modal windows under a shared parent. It
 * also opens a web view either on a given URL or on one of three URLs set in the Inspector. Only
 * one copy survives, because Awake destroys any object that is not the cached Instance. A tag
 * tapped inside the web page closes the view and, for "title", starts the change to the Title
 * scene.
 */
using UnityEngine;

/// <summary>
/// お知らせやダウンロード中などの画面を管理するマネージャー
/// </summary>
public class UIModalManager : Singleton<UIModalManager>
{
    /// <summary>
    /// ロード用ダウンロードPeview
    /// </summary>
    [SerializeField]
    private AssetDownloadWindow assetDownloadWindow;
    
    /// <summary>
    /// ローディング画面
    /// </summary>
    [SerializeField]
    protected LoadingWindow loadingWindow;

    /// <summary>
    /// モーダルウィンドウ
    /// </summary>
    [SerializeField]
    protected Transform modalWIndowParent;
    /// <summary>
    /// モーダルウィンドウのプレハブ
    /// </summary>
    [SerializeField]
    protected GameObject prefabModalWindow;

    /// <summary>
    /// WebView
    /// </summary>
    [SerializeField]
    protected GameObject webViewModalWindow;
    [SerializeField]
    protected WebViewWindow webViewWindow;

    [SerializeField]
    private string informationURL;
    [SerializeField]
    private string kiyakuURL;
    [SerializeField]
    private string privacypolicyURL;

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        //  破棄チェック
        if (this != Instance)
        {
            // Instance caches whichever object the lookup found first; a duplicate that arrives
            // with a new scene is destroyed here, and the return skips DontDestroyOnLoad for it.
            Destroy(gameObject);
            return;
        }
        //  シーン跨ぎを許可
        DontDestroyOnLoad(gameObject);
    }

    #region サーバー通信中やロード中のアセットバンドルのダウンロード画面
    /// <summary>
    /// アセットバンドルのダウンロード画面表示
    /// </summary>
    public void AssetDownloadWindow_Show()
    {
        // These methods only forward to assetDownloadWindow.
        assetDownloadWindow.Show();
    }

    /// <summary>
    /// アセットバンドルのダウンロード画面非表示
    /// </summary>
    public void AssetDownloadWindow_Hide()
    {
        assetDownloadWindow.Hide();
    }

    /// <summary>
    /// アセットバンドルのダウンロードを開始する
    /// </summary>
    /// <param name="totalCount"></param>
    /// <param name="loadCount"></param>
    public void AssetDownloadWindow_StartDownload(int totalCount, int loadCount)
    {
        assetDownloadWindow.StartDownload(totalCount, loadCount);
    }

    public void AssetDownloadWindow_FinishDownload()
    {
        assetDownloadWindow.FinishDownload();
    }

    /// <summary>
    /// アセットバンドルのダウンロード数を設定する
    /// </summary>
    /// <param name="totalCount"></param>
    /// <param name="loadCount"></param>
    public void AssetDownloadWindow_SetFileCount(int totalCount, int loadCount)
    {
        assetDownloadWindow.SetFileCount(totalCount, loadCount);
    }

    /// <summary>
    /// アセットバンドルのダウンロード進捗状況を設定する
    /// </summary>
    /// <param name="progress"></param>
    public void AssetDownloadWindow_SetProgress(float progress)
    {
        assetDownloadWindow.SetProgress(progress);
    }
    #endregion

    /// <summary>
    /// ロード中...を表示する
    /// </summary>
    public void StartLoading()
    {
        // Always uses a background alpha of 1.0, while StartLoadingAlpha defaults to 0.2.
        loadingWindow.Show(1.0f);
    }
    /// <summary>
    /// ロード中...を表示する
    /// </summary>
    /// <param name="bgAlpha">背景の透明度</param>
    public void StartLoadingAlpha(float bgAlpha = 0.2f)
    {
        loadingWindow.Show(bgAlpha);
    }

    /// <summary>
    /// ロード中..を非表示にする
    /// </summary>
    public void StopLoading()
    {
        loadingWindow.Hide();
    }

    #region ModalWindow
    /// <summary>
    /// モーダルウィンドウを生成する
    /// </summary>
    /// <returns></returns>
    public NLModalWindow CreateModalWindow()
    {
        var modalObject = Instantiate(prefabModalWindow);
        // A null result is passed back, so callers must check it before using the window.
        if (modalObject == null)
        {
            return null;
        }
        // SetParent keeps the world position by default, so local position and scale are reset
        // afterwards to put the window at the parent's origin with no scaling.
        modalObject.transform.SetParent(modalWIndowParent);
        modalObject.transform.localPosition = Vector3.zero;
        modalObject.transform.localScale = Vector3.one;
        var rectTransform = modalObject.GetComponent<RectTransform>();
        // Zero offsets put the rect's edges on its anchors, so with stretch anchors it fills the
        // parent.
        rectTransform.offsetMax = Vector2.zero;
        rectTransform.offsetMin = Vector2.zero;
        // The last sibling draws on top, so the newest modal covers any earlier ones.
        rectTransform.SetAsLastSibling();
        
        return  modalObject.GetComponent<NLModalWindow>();
    }
    #endregion

    /// <summary>
    /// 指定されたWebブラウザページを開く
    /// </summary>
    /// <param name="url"></param>
    public void ShowWebView(string url)
    {
        webViewModalWindow.SetActive(true);
        this.webViewWindow.LoadURL(url);
    }

    #region Public Method
    public void ShowInformationView()
    {
        webViewModalWindow.SetActive(true);
        this.webViewWindow.LoadURL(this.informationURL);
    }

    public void ShowKiyakuView()
    {
        webViewModalWindow.SetActive(true);
        this.webViewWindow.LoadURL(this.kiyakuURL);
    }

    public void ShowPrivacyPolicyView()
    {
        webViewModalWindow.SetActive(true);
        this.webViewWindow.LoadURL(this.privacypolicyURL);
    }

    public void CloseWebView()
    {
        // WebViewWindow.Close plays the button sound, blanks the page and hides the view; only
        // then is the holder deactivated, reversing the order used in ShowWebView.
        webViewWindow.Close();
        webViewModalWindow.SetActive(false);
    }

    public void WebViewUnityTagTapped(string tag)
    {
        CloseWebView();

        if (tag == "title")
        {
            // The coroutine runs on this object, which survives scene loads, so the scene change
            // does not cut it off.
            StartCoroutine(Singleton<GameManager>.Instance.ChangeScene("Title"));
        }
    }
    #endregion
}
