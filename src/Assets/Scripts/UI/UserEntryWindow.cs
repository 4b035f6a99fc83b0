/*
 * Window where the player enters a name and registers it. Editing trims and validates the text to
 * enable the OK button, and OK cleans the name again and runs the entry request as a coroutine.
 * The request shows the loading overlay, waits on the HTTP retry coroutine, then either stores the
 * returned player and user IDs or shows an error dialog. Callers poll IsDone, which turns true
 * once the request ends either way, and UserEntryCompleted, which is true only on success; Dispose
 * destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユーザ登録ウィンドウ
/// </summary>
public class UserEntryWindow : MonoBehaviour, IDisposable
{
    public delegate void onUserEntryCompleted();

    [SerializeField]
    protected InputField nameInputField;
    [SerializeField]
    protected Text exceptionLabel;
    [SerializeField]
    protected Button okButton;

    protected bool isDone = false;
    protected bool userEntryCompleted = false;

    public bool IsDone
    {
        get { return isDone; }
    }

    public bool UserEntryCompleted
    {
        get { return userEntryCompleted; }
    }

    /// <summary>
    /// 名前入力完了時の処理
    /// </summary>
    /// <param name="name"></param>
    public void EndEdit(string name)
    {
        if (name != null)
        {
            name = name.Trim();
            // Writes the trimmed text back so the field shows exactly what gets validated.
            nameInputField.text = name;
        }
        if (this.IsValidName(name))
        {
            okButton.interactable = true;	//有効にする
        }
        else
        {
            okButton.interactable = false;	//無効にする
        }
    }

    /// <summary>
    /// OKボタンタップ処理
    /// </summary>
    public void OkButtonTapped()
    {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();
        // Disabled first so a second tap can't start another request; nothing in this method
        // re-enables it.
        okButton.interactable = false;
        var name = nameInputField.text.Trim();
        name = Utility.ReplaceIllegalCharacters(name);
        nameInputField.text = name;
        if (this.IsValidName(name))
        {
            StartCoroutine(this.RequestEntry(name));

        }
    }

    public void Dispose()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 名前の入力チェック
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private bool IsValidName(string name)
    {
        this.exceptionLabel.text = string.Empty;
        if (string.IsNullOrEmpty(name))
        {
            this.exceptionLabel.text = "\n名前が入力されていません。\n";
            return false;
        }
        else if (name.IsSurrogate())
        {
            this.exceptionLabel.text = "\n特殊文字は使用できません。\n";
            return false;
        }
        return true;
    }

    /// <summary>
    /// サーバーにユーザー登録をリクエスト
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private IEnumerator RequestEntry(string name)
    {
        Singleton<UIModalManager>.Instance.StartLoadingAlpha(0.2f);

        // Cleared at the start of each request so the flag reflects only this attempt.
        this.userEntryCompleted = false;
        IEnumerator requestEnumerator = Singleton<HTTPConnection>.Instance.RetryRequestUserEntry(name, HTTPConnection.DefaultTimeout);

        // Yielding on StartCoroutine waits for the request to finish; its last yielded value, read
        // from Current below, is the response.
        yield return this.StartCoroutine(requestEnumerator);

        Singleton<UIModalManager>.Instance.StopLoading();

        NLResponse<UserEntryResponse> response = requestEnumerator.Current as NLResponse<UserEntryResponse>;
        if (response.IsError)
        {
            using (NLModalWindow window = Singleton<UIModalManager>.Instance.CreateModalWindow())
            {
                yield return this.StartCoroutine(window.ShowSingleButtonWindowEnumerator(
                    string.Format("\nユーザ登録処理に失敗しました\nもういちど通信環境のよい場所で\nおためしください\ncode:{0}/{1}", (int)response.ErrorCode, (int)response.ResponseErrorCode), "OK"));
            }
        }
        else
        {
            // The IDs are stored only when the response carries no error.
            Singleton<DataManager>.Instance.UpdatePlayerId(response.Data.PlayerID);
            Singleton<DataManager>.Instance.UpdateUserId(response.Data.UserID);
            this.userEntryCompleted = true;
        }
        // Set on both paths, after the error dialog closes or after the IDs are stored.
        isDone = true;
    }
}
