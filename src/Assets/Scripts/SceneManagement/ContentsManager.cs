/*
 * Holds every screen ("content") as a serialized NLContents field and switches between them as a
 * singleton. ShowContents starts the ChangeContents coroutine, which can push the outgoing type
 * onto a history stack. It then waits for the slide-out and the deactivation process, activates
 * the new content, updates the header, slides in and selects the tab. isActiveContents stays false
 * for that whole coroutine, so overlapping switches are refused. Modal contents are shown over the
 * current page without replacing currentContent, and while one is open page switches are also
 * refused. ReturnContents pops the history and switches back without pushing again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// コンテンツ管理処理クラス
/// </summary>
public class ContentsManager : Singleton<ContentsManager>
{
	/// <summary>RectTransform</summary>
	protected RectTransform rectTransform;
	/// <summary>UIRectTransform</summary>
	public RectTransform ContentsRectTransform
	{
		get
		{
			// The RectTransform is looked up once, on first access, and cached.
			if (rectTransform == null)
			{
				rectTransform = GetComponent<RectTransform>();
			}
			return rectTransform;
		}
	}
	/// <summary>コンテンツ横幅</summary>
	public float ContentWidth
	{
		get
		{
			// The width is read from the current rect on every access, so it reflects later layout
			// changes.
			return this.ContentsRectTransform.rect.width;
		}
	}

	/// <summary>ヘッダー情報</summary>
	[SerializeField]
	private GameObject header;

	/// <summary>タブ情報</summary>
	[SerializeField]
	private GameObject tab;

	/// <summary>コンテンツスライダー</summary>
	[SerializeField]
	private ContentsSlider contentsSlider;

	/// <summary>ヘッダー情報</summary>
	[SerializeField]
	private ContentHeader contentsHeader;

	/// <summary>タブ情報</summary>
	[SerializeField]
	private TabController tabController;

	/// <summary>モーダルトランジション情報</summary>
	[SerializeField]
	private ModalTransition modalTransition;

	// HOME
	/// <summary>HOME</summary>
	[SerializeField]
	private NLContents HomeMain;

	// PRESENT
	/// <summary>プレゼントリスト</summary>
	[SerializeField]
	private NLContents PresentList;

	/// <summary>プレゼント詳細</summary>
	[SerializeField]
	private NLContents PresentDetail;
	
	// QUEST
	/// <summary>クエストメイン</summary>
	[SerializeField]
	private NLContents MissionList;

	/// <summary>クエストエリア</summary>
	[SerializeField]
	private NLContents QuestArea;

	/// <summary>クエストスクール</summary>
	[SerializeField]
	private NLContents QuestSchool;

	/// <summary>クエストリスト</summary>
	[SerializeField]
	private NLContents QuestList;

	/// <summary>イベントリスト</summary>
	[SerializeField]
	private NLContents EventList;

	/// <summary>イベントクエストリスト</summary>
	[SerializeField]
	private NLContents EventQuestList;

	/// <summary>クエストヘルパー</summary>
	[SerializeField]
	private NLContents QuestHelper;

	/// <summary>クエスト詳細</summary>
	[SerializeField]
	private NLContents QuestDetail;


	// SLAMMER
	/// <summary>スラマー</summary>
	[SerializeField]
	private NLContents SlammerMain;

	/// <summary>所持スラマーリスト</summary>
	[SerializeField]
	private NLContents SlammerList;
	
	/// <summary>スラマー詳細</summary>
	[SerializeField]
	private NLContents SlammerDetail;

	/// <summary>スラマーデッキ編集</summary>
	[SerializeField]
	private NLContents DeckEdit;

	/// <summary>スラマー担当時選択</summary>
	[SerializeField]
	private NLContents DeckSelect;

	/// <summary>スラマー合成ベース選択</summary>
	[SerializeField]
	private NLContents MixedBaseSelect;

	/// <summary>スラマー合成</summary>
	[SerializeField]
	private NLContents Mixed;

	/// <summary>スラマー合成素体選択</summary>
	[SerializeField]
	private NLContents MixedSelect;

	/// <summary>スラマー合成演出</summary>
	[SerializeField]
	private NLContents MixedEffect;

	/// <summary>スラマー合成結果</summary>
	[SerializeField]
	private NLContents MixedResult;

	/// <summary>スラマー進化ベース選択</summary>
	[SerializeField]
	private NLContents EvolutionBaseSelect;

	/// <summary>スラマー進化</summary>
	[SerializeField]
	private NLContents Evolution;
	
	/// <summary>スラマー進化演出</summary>
	[SerializeField]
	private NLContents EvolutionEffect;

	/// <summary>スラマー進化結果</summary>
	[SerializeField]
	private NLContents EvolutionResult;

	/// <summary>スラマー売却</summary>
	[SerializeField]
	private NLContents SellSlammer;


	// SHOP
	/// <summary>ショップ</summary>
	[SerializeField]
	private NLContents ShopMain;

	/// <summary>商品一覧</summary>
	[SerializeField]
	private NLContents ProductList;

	
	// GACHA
	/// <summary>ガチャメイン</summary>
	[SerializeField]
	private NLContents GachaMain;

	/// <summary>ガチャ詳細</summary>
	[SerializeField]
	private NLContents GachaDetail;

	/// <summary>ガチャ抽選演出</summary>
	[SerializeField]
	private NLContents GachaEffect;

	/// <summary>ガチャ結果</summary>
	[SerializeField]
	private NLContents GachaResult;

	/// <summary>ガチャ開封演出</summary>
	[SerializeField]
	private NLContents GachaOpenEffect;
	

	// FRIEND
	/// <summary>フレンド</summary>
	[SerializeField]
	private NLContents FriendMain;

	/// <summary>フレンドリスト</summary>
	[SerializeField]
	private NLContents FriendList;

	/// <summary>フレンド検索</summary>
	[SerializeField]
	private NLContents FriendSearch;

	/// <summary>フレンドリクエスト許可</summary>
	[SerializeField]
	private NLContents FriendPermit;

	/// <summary>フレンドリクエスト</summary>
	[SerializeField]
	private NLContents FriendRequest;

	/// <summary>フレンド情報</summary>
	[SerializeField]
	private NLContents FriendInfo;
	

	// OTHER
	/// <summary>その他</summary>
	[SerializeField]
	private NLContents OtherMain;

	/// <summary>チュートリアルヘルプ</summary>
	[SerializeField]
	private NLContents Help;

	/// <summary>ユーザー情報引き継ぎ</summary>
	[SerializeField]
	private NLContents TransferPassword;

	/// <summary>お問い合わせ</summary>
	[SerializeField]
	private NLContents Support;

	// SETTINGS
	/// <summary>設定</summary>
	[SerializeField]
	private NLContents Settings;

	/// <summary>
	/// The user info edit content, returned by GetContents for ContentTypes.UserInfoEdit.
	/// </summary>
	[SerializeField]
	private NLContents UserInfoEdit;


	/// <summary>コンテンツ切り替え判定</summary>
	bool isActiveContents;

	/// <summary>モーダルコンテンツ表示判定</summary>
	bool showModalContents;

	/// <summary>コンテンツタイプスタック情報</summary>
	protected Stack<ContentTypes> contentsStack = new Stack<ContentTypes>();

	/// <summary>コンテンツ非表示判定</summary>
	protected bool uiDisabled;
	/// <summary>コンテンツ非表示判定</summary>
	public bool UIDisabled
	{
		// Only SetUIEnable writes this value; nothing in this class reads it.
		get{ return uiDisabled; }
	}

	/// <summary>現在リストされているコンテンツ</summary>
	NLContents currentContent;
	/// <summary>現在リストされているコンテンツ</summary>
	public NLContents CurrentContent
	{
		get{ return currentContent;}
	}

	/// <summary>Awake</summary>
	void Awake()
	{
		// Keeps a single manager: any instance that is not the one the Singleton reports destroys
		// its own GameObject and skips the rest of Awake.
		if (this != Singleton<ContentsManager>.Instance)
		{
			Destroy(gameObject);
			return;
		}
	}

	/// <summary>Start</summary>
	void Start () 
	{
		// The flag defaults to false, so every ShowContents call before Start is refused. It is
		// set before ChangeTab so that a switch requested by the tab change is accepted.
		isActiveContents = true;
		// ホームコンテンツをタブにセット
		tabController.ChangeTab(0, true);
	}

	/// <summary>UIの有効化</summary>
	public void SetUIEnable(bool uiEnable)
	{
		uiDisabled = !uiEnable;
	}

	/// <summary>現在表示されているコンテンツかどうか</summary>
	public bool IsCurrentContent(ContentTypes contentType)
	{
		// currentContent stays null until the first switch completes its activation step.
		if (currentContent == null)
		{
			return false;
		}

		return (currentContent.ContentType == contentType);
	}

    /// <summary>
    /// 縦サイズに基づいて横幅を変更する
    /// </summary>
    public void ContentsSizeFit(float width, float height)
    {
        contentsSlider.ContentsSizeFit(width, height);
    }

	/// <summary>コンテンツの表示切替</summary>
	public bool ShowContents(ContentTypes contentType,ContentsArgument arg = null)
	{
		// The short overload always records the outgoing content in history.
		return ShowContents(contentType, arg, false);
	}

	/// <summary>コンテンツの表示切替</summary>
	public bool ShowContents(ContentTypes contentType,ContentsArgument arg, bool noStack)
	{
		// 切り替え時に操作を受け付けない
		if (isActiveContents == false || showModalContents) 
		{
			// A refused request is dropped, not queued, so the caller must retry if it needs the
			// switch.
			return false;
		}
		
		// 切り替え実行
		StartCoroutine(ChangeContents(contentType, arg, noStack));

		// True only means the coroutine was started. ChangeContents can still exit without
		// switching if the target is missing or is a modal content.
		return true;
	}

	/// <summary>返却演出時の表示切替</summary>
	public bool ReturnContents()
	{
		// 切り替え時に操作を受け付けない (履歴は取り出さない)
		if (isActiveContents == false || showModalContents)
		{
			return false;
		}
		// The outgoing content supplies the argument for the screen being returned to, for example
		// a saved scroll position.
		ContentsArgument arg = null;
		if (currentContent != null)
		{
			arg = currentContent.ReturnContentsArgument();
		}
		// noStack is true so that going back does not push the page being left, which would make
		// back toggle between two pages. With empty history PopContents gives None, which
		// GetContents maps to HomeMain.
		return ShowContents(PopContents(), arg, true);
	}

	/// <summary>コンテンツの表示切替</summary>
	protected IEnumerator ChangeContents(ContentTypes contentType, ContentsArgument arg, bool noStack)
	{
		// 表示対象のコンテンツ
		NLContents nextContents = GetContents(contentType);
		
		// コンテンツが存在しない、モーダルコンテンツの場合は処理をしない
		if(nextContents == null || nextContents.ModalContents)
		{
			// This exit is silent even though ShowContents already returned true. No flag has
			// changed yet.
			yield break;
		}
			
		// 非アクティブ状態にする
		isActiveContents = false;

		// 表示されていたコンテンツ
		if(currentContent != null)
		{
			if (!noStack)
			{
				// The outgoing type is pushed before it is deactivated. PushContents skips
				// contents that are not stackable.
				PushContents(currentContent);
			}

			// 非表示アニメーションは終了を待つ
			if(currentContent.IsContentsSlider)
			{
				// The slide-out finishes before DeactiveProcess runs, and ContentDeactive comes
				// last, after both waits.
				yield return StartCoroutine(contentsSlider.DeactiveAnimation());
			}

			// 非アクティブ時の処理
			if(currentContent.IsDeactiveProcess)
			{
				yield return StartCoroutine(currentContent.DeactiveProcess(nextContents.ContentType));
			}
			// The outgoing content learns which content comes next, so it can react to the
			// destination.
			currentContent.ContentDeactive(nextContents.ContentType);
		}
		
		// カレントコンテンツの切り替え
		currentContent = nextContents;
		// The new content is activated before any history reset and before the header is set.
		currentContent.ContentActive(arg);

		if (currentContent.ResetStack)
		{
			// Clearing happens after the push above, so an entry just pushed is also discarded.
			// For example, going from a stackable page to a content with ResetStack leaves no
			// history.
			ResetStack();
		}
		
		// ヘッダ情報をセット
		contentsHeader.SetHeaderInfo(currentContent, IsStack());
		
		// 表示アニメーションは終了を待つ
		if(currentContent.IsContentsSlider)
		{
			// The tab change and the unlock both wait until this slide-in animation ends.
			yield return StartCoroutine(contentsSlider.ActiveAnimation());
		}
		
		// タブのアクティブ状態変更
		tabController.ActiveTab(currentContent.TabNumber);
				
		// アクティブ状態にする
		isActiveContents = true;
	}

	/// <summary>モーダルの表示切替</summary>
	public void ShowModalContents(ContentTypes contentType, ContentsArgument arg = null)
	{
		// 切り替え対象のモーダルコンテンツが存在しない場合は処理を抜ける
		NLContents nextContents = GetContents(contentType);
		// Only contents flagged as modal are accepted here. Ordinary pages must go through
		// ShowContents.
		if(nextContents == null || !nextContents.ModalContents)
		{
			return;
		}
		
		// 表示処理
		StartCoroutine(modalTransition.StartTransition());
		
		// While this is true, ShowContents and ReturnContents return false, until
		// HideModalContents clears it.
		showModalContents = true;
		
		// The header and tab are hidden for the duration of the modal.
		header.SetActive(false);
		tab.SetActive(false);
		
		// The modal is not stored in currentContent, so the history stack and the underlying
		// page's state stay untouched.
		nextContents.ContentActive(arg);
	} 

	/// <summary>モーダルの非表示</summary>
	public void HideModalContents(ContentsArgument arg = null)
	{
		// 非表示処理
		StartCoroutine(modalTransition.StartTransition());
		
		// The flag is cleared even if no modal was open, and the transition starts regardless.
		showModalContents = false;

		// 表示されていたコンテンツ存在確認
		if(currentContent != null)
		{
			// ヘッダ、タブ
			header.SetActive(!currentContent.ModalContents);
			// The header and tab are restored based on the current page, not the modal. The page
			// then receives the modal's result through ContentCooperation, for example the unit ID
			// that a detail modal returns.
			tab.SetActive(!currentContent.ModalContents);
			
			// モーダルを閉じた時の連動処理
			currentContent.ContentCooperation(arg);
		}
	} 

	/// <summary>スタック情報の初期化</summary>
	private void ResetStack()
	{
		// This clears only the history of content types. It does not change currentContent.
		contentsStack.Clear();
	}

	/// <summary>スタック情報の取出し(コンテンツ)</summary>
	private ContentTypes PopContents()
	{
		// スタックが空の場合は何もせずに終了
		if (contentsStack.Count == 0)
		{
			// An empty history yields None, which GetContents treats as HomeMain.
			return ContentTypes.None;
		}
		
		// Returns the most recently pushed type, so back steps retrace the path in reverse.
		return contentsStack.Pop();
	}
	
	/// <summary>スタック情報の登録</summary>
	private void PushContents( NLContents contens)
	{
		// Contents whose IsStack is false are never recorded, so back skips over them.
		if (contens.IsStack)
		{
			contentsStack.Push(contens.ContentType);
		}
	}

	/// <summary>スタック要素の確認</summary>
	private bool IsStack()
	{
		// This flag is what SetHeaderInfo receives after each switch.
		return contentsStack.Count > 0;
	}

	/// <summary>コンテンツ情報を取得する</summary>
	protected NLContents GetContents(ContentTypes contentType)
	{
		NLContents retContents = null;

		// None falls through to HomeMain. Any type not listed leaves null, which ChangeContents
		// and ShowModalContents both treat as "do nothing".
		switch(contentType)
		{
			// HOME
			case ContentTypes.None:
			case ContentTypes.HomeMain:				retContents = HomeMain;				break;
			// PRESENT
			case ContentTypes.PresentList:			retContents = PresentList;			break;
			case ContentTypes.PresentDetail:		retContents = PresentDetail;		break;
			// QUEST
			case ContentTypes.MissionList:			retContents = MissionList;			break;
			case ContentTypes.QuestArea:			retContents = QuestArea;			break;
			case ContentTypes.QuestSchool:			retContents = QuestSchool;			break;
			case ContentTypes.QuestList:			retContents = QuestList;			break;
			case ContentTypes.EventList:			retContents = EventList;			break;
			case ContentTypes.EventQuestList:		retContents = EventQuestList;		break;
			case ContentTypes.QuestHelper:			retContents = QuestHelper;			break;
			case ContentTypes.QuestDetail:			retContents = QuestDetail;			break;

			// SLAMMER
			case ContentTypes.SlammerMain:			retContents = SlammerMain;			break;
			case ContentTypes.SlammerList:			retContents = SlammerList;			break;
			case ContentTypes.SlammerDetail:		retContents = SlammerDetail;		break;
			case ContentTypes.DeckEdit:				retContents = DeckEdit;				break;
			case ContentTypes.DeckSelect:			retContents = DeckSelect;			break;
			case ContentTypes.MixedBaseSelect:		retContents = MixedBaseSelect;		break;
			case ContentTypes.Mixed:				retContents = Mixed;				break;
			case ContentTypes.MixedSelect:			retContents = MixedSelect;			break;
			case ContentTypes.MixedEffect:			retContents = MixedEffect;			break;
			case ContentTypes.MixedResult:			retContents = MixedResult;			break;
			case ContentTypes.EvolutionBaseSelect:	retContents = EvolutionBaseSelect;	break;
			case ContentTypes.Evolution:			retContents = Evolution;			break;
			case ContentTypes.EvolutionEffect:		retContents = EvolutionEffect;		break;
			case ContentTypes.EvolutionResult:		retContents = EvolutionResult;		break;
			case ContentTypes.SellSlammer:			retContents = SellSlammer;			break;

			// SHOP
			case ContentTypes.ShopMain:				retContents = ShopMain;				break;
			case ContentTypes.ProductList:			retContents = ProductList;			break;

			// GACHA
			case ContentTypes.GachaMain:			retContents = GachaMain;			break;
			case ContentTypes.GachaDetail:			retContents = GachaDetail;			break;
			case ContentTypes.GachaEffect:			retContents = GachaEffect;			break;
			case ContentTypes.GachaResult:			retContents = GachaResult;			break;
			case ContentTypes.GachaOpenEffect:		retContents = GachaOpenEffect;		break;
			
			// FRIEND
			case ContentTypes.FriendMain:			retContents = FriendMain;			break;
			case ContentTypes.FriendList:			retContents = FriendList;			break;
			case ContentTypes.FriendSearch:			retContents = FriendSearch;			break;
			case ContentTypes.FriendPermit:			retContents = FriendPermit;			break;
			case ContentTypes.FriendRequest:		retContents = FriendRequest;		break;
			case ContentTypes.FriendInfo:			retContents = FriendInfo;			break;

			// OTHER
			case ContentTypes.OtherMain:			retContents = OtherMain;			break;
			case ContentTypes.Help:					retContents = Help;					break;
			case ContentTypes.Settings:				retContents = Settings;				break;
			case ContentTypes.TransferPassword:		retContents = TransferPassword;		break;
			case ContentTypes.Support:				retContents = Support;				break;
				
			// SETTING
			case ContentTypes.UserInfoEdit:			retContents = UserInfoEdit;			break;

		}
		
		// The result is null both when the type is unmapped and when its serialized field is
		// unassigned.
		return retContents;
	}
}
