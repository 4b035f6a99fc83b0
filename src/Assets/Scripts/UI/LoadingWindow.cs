using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// サーバー通信中などに表示するロード中画面
/// </summary>
public class LoadingWindow : MonoBehaviour
{
    /// <summary>
    /// 背景
    /// </summary>
    [SerializeField]
    protected Image background;

    /// <summary>
    /// ロード中...の文字
    /// </summary>
    [SerializeField]
    protected Text loadingText;

    /// <summary>
    /// 表示する
    /// </summary>
    /// <param name="bgAlpha">背景の透明度</param>
    public void Show(float bgAlpha)
    {
        var color = background.color;
        color.a = bgAlpha;
        background.color = color;
        loadingText.text = "Now Loading...";
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 非表示にする
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
