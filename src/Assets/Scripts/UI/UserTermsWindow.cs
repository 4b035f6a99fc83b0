/*
 * Terms-of-use consent screen. The terms button opens the terms URL in the shared web view, while
 * agree and decline both end the screen by setting IsDone and differ only in UserTermsCompleted.
 * Callers poll those flags and then call Dispose to remove the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 利用規約の画面
/// </summary>
public class UserTermsWindow : MonoBehaviour, IDisposable
{
    protected bool isDone = false;
    protected bool userTermsCompleted = false;

    public bool IsDone
    {
        get { return isDone; }
    }

    public bool UserTermsCompleted
    {
        get { return userTermsCompleted; }
    }

    /// <summary>
    /// 利用規約ボタンを押した際
    /// </summary>
    public void TermsButtonTapped()
    {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();
        // Opens the terms page without ending this screen; isDone stays unchanged.
        Singleton<UIModalManager>.Instance.ShowKiyakuView();
    }

    /// <summary>
    /// 同意する
    /// </summary>
    public void OkButtonTapped()
    {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();
        userTermsCompleted = true;
        isDone = true;
    }

    /// <summary>
    /// 同意しない
    /// </summary>
    public void CancelButtonTapped()
    {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();
        userTermsCompleted = false;
        isDone = true;
    }

    /// <summary>
    /// 画面の自身を削除する
    /// </summary>
    public void Dispose()
    {
        Destroy(this.gameObject);
    }
}
