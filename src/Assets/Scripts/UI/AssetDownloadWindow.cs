/*
 * Drives a download progress screen. StartDownload resets the message, file count and bar, then
 * shows the window. SetFileCount and SetProgress update it as files load. FinishDownload marks
 * completion but leaves the window visible until Hide is called.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アセットバンドルのダウンロード画面
/// </summary>
public class AssetDownloadWindow : MonoBehaviour
{
    /// <summary>
    /// ダウンロード状況の文字
    /// </summary>
    [SerializeField]
    protected Text messageText;

    /// <summary>
    /// ダウンロード数（読込済み / 全体）
    /// </summary>
    [SerializeField]
    protected Text fileCountText;

    /// <summary>
    /// 進捗（％）
    /// </summary>
    [SerializeField]
    protected Text progressText;

    /// <summary>
    /// 進捗バー
    /// </summary>
    [SerializeField]
    protected Slider progressBar;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// ダウンロードを開始する
    /// </summary>
    public void StartDownload(int totalCount, int loadCount)
    {
        messageText.text = "データをダウンロードしています";
        SetFileCount(totalCount, loadCount);
        SetProgress(0f);
        Show();
    }

    /// <summary>
    /// ダウンロードを終了する
    /// </summary>
    public void FinishDownload()
    {
        messageText.text = "ダウンロードが完了しました";
        SetProgress(1f);
    }

    /// <summary>
    /// ダウンロード数を設定する
    /// </summary>
    public void SetFileCount(int totalCount, int loadCount)
    {
        // Takes the total first but prints the loaded count first: total 20 and loaded 5 show
        // "5/20".
        fileCountText.text = string.Format("{0}/{1}", loadCount, totalCount);
    }

    /// <summary>
    /// 進捗状況を設定する
    /// </summary>
    public void SetProgress(float progress)
    {
        progressBar.value = progress;
        // Progress runs from 0 to 1 and the percentage is floored, so 0.456 shows 45% and 100%
        // appears only at exactly 1.
        progressText.text = string.Format("{0}%", Mathf.FloorToInt(progress * 100f));
    }
}
