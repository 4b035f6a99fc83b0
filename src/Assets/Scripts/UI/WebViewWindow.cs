/*
 * Wraps a WebViewObject: the first LoadURL initialises it with a message callback and screen-based
 * margins, and every call then loads and shows a page. Messages from the page are stored and
 * handed to UIModalManager through a deferred Invoke, and Close blanks and hides the view.
 */
using UnityEngine;

/// <summary>
/// WebViewウィンドウを操作するクラス
/// </summary>
public class WebViewWindow : MonoBehaviour
{
    /// <summary>
    /// WebViewのオブジェクト
    /// </summary>
    [SerializeField]
    WebViewObject webViewObject;

    /// <summary>
    /// WebViewの内部SW
    /// </summary>
    int sw;
    /// <summary>
    /// WebViewの内部SH
    /// </summary>
    int sh;
    /// <summary>
    /// 初期化フラグ
    /// </summary>
    bool isInit = false;
    /// <summary>
    /// WebView上に配置するタグのURLタグ値を格納する
    /// </summary>
    string tagMsg;


    /// <summary>
    /// 指定されたURLをWebViewにて開く
    /// </summary>
    /// <param name="url"></param>
    public void LoadURL(string url)
    {
        //  初期化されていない場合は初期化を行う
        if(isInit == false)
        {
            //  初期化
            isInit = true;
            webViewObject.Init(
                (msg) =>
                {
                    tagMsg = msg;
                    // A zero-delay Invoke runs TagTapped from Unity's own update loop instead of
                    // inside the plugin callback.
                    Invoke ("TagTapped", 0f);
                });
            // Margins are 5% of the width on each side, 15% of the height on top and 10% at the
            // bottom; a 1080x1920 screen gives sw 54 and sh 96, so the margins are 54, 288, 54 and
            // 192.
            sw = Mathf.RoundToInt(Screen.width * 0.05f);
            sh = Mathf.RoundToInt((Screen.height) * 0.05f);
            webViewObject.SetMargins(sw, sh * 3, sw, sh * 2);
        }

        // Drops any message from the previous page before the new one loads.
        tagMsg = null;
        webViewObject.LoadURL(url);
        webViewObject.SetVisibility (true);
    }

    /// <summary>
    /// WebView画面を閉じる
    /// </summary>
    public void Close()
    {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();
        webViewObject.LoadURL(string.Empty);
        webViewObject.SetVisibility(false);
    }

    /// <summary>
    /// タグが押された際の処理
    /// </summary>
    void TagTapped ()
    {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();
        Singleton<UIModalManager>.Instance.WebViewUnityTagTapped (tagMsg);
    }
}
