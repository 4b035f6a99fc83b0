/*
 * Builds and sizes a message window with zero, one or two buttons. Each Show method goes through a
 * Setting method that stores the callbacks, sets the text and button visibility, and ends in
 * SetWindowSize, which reads the buttons' active state and so must run after that. Callback
 * variants set isDestroy so that a tap destroys the window. Enumerator variants clear it, reset
 * buttonIndex to -1 and yield until a tap writes 0 or 1, which callers then read through
 * ButtonIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class NLModalWindow : MonoBehaviour, IDisposable {
	
	/// <summary>
	/// FontWidth multiplies the widest row's GetByteCount result and RowHeight multiplies the row
	/// count to size the text. MaxWindowSize caps the final window.
	/// </summary>
	public float FontWidth = 21.5f;
	public float RowHeight = 55f;
	public Vector2 MaxWindowSize = new Vector2(920f, 920f);

	[SerializeField] protected RectTransform WindowRectTransform;
	[SerializeField] protected Button OkButton;
	[SerializeField] protected Button NgButton;
	[SerializeField] protected Text OkButtonText;
	[SerializeField] protected Text NgButtonText;
	[SerializeField] protected Text MessageText;
	[SerializeField] protected RectTransform OkButtonRectTransform;
	[SerializeField] protected RectTransform NgButtonRectTransform;
	[SerializeField] protected RectTransform MessageTextRectTransform;
	private onButtonTapped okButtonCallback;
	private onButtonTapped ngButtonCallback;
	
	/// <summary>
	/// -1 means no tap yet, 0 is OK and 1 is NG.
	/// </summary>
	protected int buttonIndex = -1;
	public int ButtonIndex { get { return buttonIndex; } }

	/// <summary>
	/// When true, a tap destroys the whole game object after its callback runs.
	/// </summary>
	private bool isDestroy;
	
	//=================================↓パブリック↓=================================
	/// <summary>
	/// ボタンが存在しないウィンドウを表示
	/// </summary>
	public void ShowNoneButtonWindow( string message ) {

		// Leaves isDestroy and buttonIndex as earlier calls set them.
		SettingNoneButtonWindow( message );
	}
	
	/// <summary>
	/// ボタンが1つのウィンドウを表示
	/// </summary>
	public void ShowSingleButtonWindow( string message, string buttonText, onButtonTapped callback) {
		
		isDestroy = true;
		
		SettingSingleButtonWindow( message, buttonText, callback );
	}
	
	/// <summary>
	/// ボタンが2つのウィンドウを表示
	/// </summary>
	public void ShowDoubleButtonWindow( string message, string okButtonText, string ngButtonText, onButtonTapped okCallback, onButtonTapped ngCallback = null ) {
		
		isDestroy = true;
		
		SettingDoubleButtonWindow( message, okButtonText, ngButtonText, okCallback, ngCallback );
	}
	
	/// <summary>
	/// ボタンが1つのウィンドウを表示とその値を取得
	/// </summary>
	public IEnumerator ShowSingleButtonWindowEnumerator( string message, string buttonText ) {
		
		isDestroy = false;
		
		// Reset before showing, so a value left by an earlier tap does not end the wait loop at
		// once.
		buttonIndex = -1;
		
		SettingSingleButtonWindow( message, buttonText, null );
		
		// Yields one frame at a time and ends only after a tap handler sets buttonIndex.
		while (buttonIndex == -1) {
			yield return null;
		}
	}
	
	/// <summary>
	/// ボタンが2つのウィンドウを表示とその値を取得
	/// </summary>
	public IEnumerator ShowDoubleButtonWindowEnumerator( string message, string okButtonText, string ngButtonText ) {
		
		isDestroy = false;
		
		buttonIndex = -1;
		
		SettingDoubleButtonWindow( message, okButtonText, ngButtonText, null, null );
		
		while (buttonIndex == -1) {
			yield return null;
		}
	}
	
	/// <summary>
	/// APIエラーのウィンドウを表示とその値を取得
	/// </summary>
	public IEnumerator ShowApiErrorWindowEnumerator( NLHTTPError httpError, APIErrorCode apiError, string tag ) {
		
		isDestroy = false;
		
		buttonIndex = -1;
		
		SettingSingleButtonWindow( Utility.GetErrorMessage( httpError, apiError ), "OK", null );
		
		while (buttonIndex == -1) {
			yield return null;
		}
	}

	/// <summary>
	/// リトライエラーのウィンドウを表示とその値を取得
	/// </summary>
	public IEnumerator ShowRetryApiErrorWindowEnumerator( NLHTTPError httpError ) {
		
		isDestroy = false;
		
		buttonIndex = -1;

		SettingSingleButtonWindow( string.Format("\n通信エラーが発生しました。\n通信環境の良い場所で\nもう一度お試しください。\ncode:{0}", (int)httpError), "リトライ", null );
		
		while (buttonIndex == -1) {
			yield return null;
		}
	}

	//=================================↑パブリック↑=================================
	//================================↓アサイン関数↓================================
	public void okButtonTapped() {
		
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		
		buttonIndex = 0;
		
		if ( okButtonCallback != null )
		{
			okButtonCallback();
		}
		
		// Cleared after the call, so a second tap before the deferred Destroy, or on a kept
		// window, sets the index but does not run the callback again.
		okButtonCallback = null;
		
		if( isDestroy ) {
			
			Destroy( gameObject );
		}
	}
	
	public void ngButtonTapped() {
		
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		
		buttonIndex = 1;
		
		if ( ngButtonCallback != null )
		{
			ngButtonCallback();
		}
		
		ngButtonCallback = null;
		
		if( isDestroy ) {
			
			Destroy( gameObject );
		}
	}
	//===============================↑アサイン関数↑===============================
	//=================================↓プライベート↓=================================
	private void SettingNoneButtonWindow( string message ) {
		
		okButtonCallback = null;
		ngButtonCallback = null;
		
		// メッセージの設定
		SetMessageText( message );
		
		OkButton.gameObject.SetActive( false );
		NgButton.gameObject.SetActive( false );
		
		SetWindowSize();
	}
	
	private void SettingSingleButtonWindow( string message, string buttonText, onButtonTapped callback ) {
		
		okButtonCallback = callback;
		ngButtonCallback = null;
		
		// メッセージの設定
		SetMessageText( message );
		
		OkButtonText.text = buttonText;
		// One button sits centred at x 0. The two-button layout puts OK at x 210 and NG at x -210,
		// all at y 90.
		OkButtonRectTransform.anchoredPosition = new Vector2(0f, 90f);
		
		OkButton.gameObject.SetActive( true );
		NgButton.gameObject.SetActive( false );
		
		SetWindowSize();
	}
	
	private void SettingDoubleButtonWindow( string message, string okButtonText, string ngButtonText, onButtonTapped okCallback, onButtonTapped ngCallback ) {
		
		okButtonCallback = okCallback;
		ngButtonCallback = ngCallback;
		
		// メッセージの設定
		SetMessageText( message );
		
		OkButtonText.text = okButtonText;
		NgButtonText.text = ngButtonText;
		OkButtonRectTransform.anchoredPosition = new Vector2(210f, 90f);
		NgButtonRectTransform.anchoredPosition = new Vector2(-210f, 90f);
		
		OkButton.gameObject.SetActive( true );
		NgButton.gameObject.SetActive( true );
		
		SetWindowSize();
	}

	//=================================メッセージやウィンドウを調整するメソッド=================================
	/// <summary>
	/// メッセージの設定
	/// </summary>
	private void SetMessageText( string message ) {
		
		// 改行で切る
		string[] stringRow = message.Replace( "\r\n", "\n" ).Split( '\n' );
		
		// The text box is FontWidth times the largest per-row count by RowHeight times the row
		// count. With the defaults, 3 rows whose widest count is 20 give 430 by 165. CRLF is
		// turned into LF first, so it counts as one break.
		int rowLength = 0;

		foreach ( string str in stringRow )
		{
			// 文字列をバイト単位に変換してMax値を取得
			rowLength = Mathf.Max( rowLength, str.GetByteCount() );
		}
		
		// 文字列の行が長すぎる場合、サイズを調整
		MessageTextRectTransform.sizeDelta = new Vector2( FontWidth * rowLength, RowHeight * (float)stringRow.Length );
		
		// テキスト反映
		MessageText.text = message;
	}

	/// <summary>
	/// ウィンドウサイズ調整
	/// </summary>
	private void SetWindowSize(){

		// 初期値
		float width = MessageTextRectTransform.sizeDelta.x + 200f;
		// The window starts at the text size plus 200 wide and 100 tall. Continuing 430 by 165
		// with two buttons: 630 rises to the 900 minimum, and 265 gains 120 to make 385. Both stay
		// under the 920 cap.
		float height = MessageTextRectTransform.sizeDelta.y + 100f;
		
		// Text sits at y 0 without buttons and is moved to y 60 when any button is shown.
		MessageTextRectTransform.SetLocalPositionY( 0f );

		// アクティブステータスをチェックしてウィンドウサイズ調整
		bool isOkButton = OkButton.gameObject.activeSelf;
		bool isNgButton = NgButton.gameObject.activeSelf;
		
		if (isOkButton || isNgButton) {
			
			height += 120f;
			MessageTextRectTransform.SetLocalPositionY( 60f );
			
			if( isOkButton && isNgButton ){
				
				// Two buttons at x ±210 need at least 900 width. One button needs 480.
				width = Mathf.Max( width, 900f );
				
			} else {
				
				width = Mathf.Max( width, 480f );
			}
		}
		
		// 最大サイズは制限する
		WindowRectTransform.sizeDelta = new Vector2( Mathf.Min( width, MaxWindowSize.x ), Mathf.Min( height, MaxWindowSize.y ) );
	}

	public delegate void onButtonTapped();

	#region IDisposable implementation
	/// <summary>
	/// Destroys the whole game object, not only this component.
	/// </summary>
	public void Dispose ()
	{
		Destroy (this.gameObject);
	}
	#endregion
}
