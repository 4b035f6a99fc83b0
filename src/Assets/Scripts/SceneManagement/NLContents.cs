/*
 * Base class for one screen. Its serialized settings tell the manager how to handle it: which tab,
 * whether it is modal, whether it slides, whether to wait on DeactiveProcess, and whether to clear
 * or push the return stack. These settings are read through get-only properties. The virtual
 * methods are hooks: by default ContentActive and ContentDeactive only switch the GameObject on
 * and off, ContentCooperation does nothing, ReturnContentsArgument gives null and DeactiveProcess
 * ends at once.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// コンテンツ(画面)基底クラス
/// ContentsManagerから表示・非表示を切り替えられる。
/// 各画面はContentActive / ContentDeactiveなどをoverrideして中身を作る。
/// </summary>
public class NLContents : MonoBehaviour
{
	#region SerializeField
	/// <summary>コンテンツ種別</summary>
	[SerializeField]
	protected ContentTypes contentType = ContentTypes.None;

	/// <summary>タブ番号 (表示時にアクティブにするタブ)</summary>
	[SerializeField]
	protected int tabNumber = 0;

	/// <summary>モーダルコンテンツかどうか (ShowModalContentsで表示する)</summary>
	[SerializeField]
	protected bool modalContents = false;

	/// <summary>切り替え時にスライド演出をするか</summary>
	[SerializeField]
	protected bool isContentsSlider = false;

	/// <summary>非表示前にDeactiveProcessを待つか</summary>
	[SerializeField]
	protected bool isDeactiveProcess = false;

	/// <summary>表示時に戻り先スタックを初期化するか (タブのメイン画面など)</summary>
	[SerializeField]
	protected bool resetStack = false;

	/// <summary>次の画面へ移る時に戻り先としてスタックに積むか</summary>
	[SerializeField]
	protected bool isStack = true;
	#endregion

	#region Property
	/// <summary>コンテンツ種別</summary>
	public ContentTypes ContentType
	{
		get { return contentType; }
	}

	/// <summary>タブ番号</summary>
	public int TabNumber
	{
		get { return tabNumber; }
	}

	/// <summary>モーダルコンテンツかどうか</summary>
	public bool ModalContents
	{
		get { return modalContents; }
	}

	/// <summary>切り替え時にスライド演出をするか</summary>
	public bool IsContentsSlider
	{
		get { return isContentsSlider; }
	}

	/// <summary>非表示前にDeactiveProcessを待つか</summary>
	public bool IsDeactiveProcess
	{
		get { return isDeactiveProcess; }
	}

	/// <summary>表示時に戻り先スタックを初期化するか</summary>
	public bool ResetStack
	{
		get { return resetStack; }
	}

	/// <summary>戻り先としてスタックに積むか</summary>
	public bool IsStack
	{
		get { return isStack; }
	}
	#endregion

	#region Virtual Methods
	/// <summary>
	/// コンテンツが表示された時
	/// </summary>
	public virtual void ContentActive(ContentsArgument arg = null)
	{
		// An override that builds the screen must still call this or activate the object itself;
		// nothing else in this class shows it.
		gameObject.SetActive(true);
	}

	/// <summary>
	/// コンテンツが非表示になった時
	/// </summary>
	public virtual void ContentDeactive(ContentTypes nextContent)
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// モーダルコンテンツが閉じられた時の連動処理
	/// </summary>
	public virtual void ContentCooperation(ContentsArgument arg = null)
	{
	}

	/// <summary>
	/// 戻る時に戻り先へ渡す引数
	/// </summary>
	public virtual ContentsArgument ReturnContentsArgument()
	{
		// Null means the screen being returned to receives no argument.
		return null;
	}

	/// <summary>
	/// 非表示前の処理 (IsDeactiveProcessの時、終了を待ってからContentDeactiveが呼ばれる)
	/// </summary>
	public virtual IEnumerator DeactiveProcess(ContentTypes nextContent)
	{
		// The default finishes on its first step, so waiting on it adds no delay.
		yield break;
	}
	#endregion
}
