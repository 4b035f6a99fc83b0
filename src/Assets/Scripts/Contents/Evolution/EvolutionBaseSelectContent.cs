/*
 * Lists the player's owned units so one can be picked as the evolution base. On activation it may
 * show a help window first, then loads icon data for this content type and hands it to the icon
 * list together with the tap and long-press callbacks. A tap saves the list's scroll position and
 * opens the evolution screen. A SlammerEvolutionArgument arriving back here restores that
 * position. A long press opens the detail modal, and when a SlammerDetailArgument comes back
 * through ContentCooperation, that icon's disabled state is recomputed. A changed sort order
 * reopens this same content without adding a history entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スラマー進化ベース選択コンテンツ
/// </summary>
public class EvolutionBaseSelectContent : NLContents 
{
	/// <summary>所持スラマーアイコンリスト</summary>
	[SerializeField]
	private IconListContent listContent;
	/// <summary>スラマーソートウィンドウ</summary>
	[SerializeField]
	private SlammerSortWindow sortWindow;
	/// <summary>スラマーソートテキスト</summary>
	[SerializeField]
	private Text orderText;
	/// <summary>ヘルプウィンドウ</summary>
	[SerializeField]
	private HelpWindow helpWindow;


	/// <summary>所持スラマーリスト</summary>
	List<UnitIconData> listData = new List<UnitIconData>();
		
	/// <summary>アクティブ</summary>
	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);
		
		// チュートリアル判定
		if( Singleton<DataManager>.Instance.HelpEvolution && helpWindow )
		{
			// The help is shown and then DataManager is told it was completed, both in the same
			// activation before the list is built.
			helpWindow.ShowHelp("helpevolution");
			DataManager.Instance.HelpEvolutionCompleted();
		}
		
		// A fresh entry uses 1, the top of a Unity vertical normalized scroll position. Only an
		// argument coming back from the evolution screen replaces it.
		float resetScroll = 1f;
		// 変更してきた場合は引数の値に変更
		if (arg is SlammerEvolutionArgument)
		{
			resetScroll = ((SlammerEvolutionArgument)arg).ScrollBarValue;
		}

		// データリストの取得
		listData = DataManager.Instance.GetUnitIconList(contentType);
		// True only when the player owns units but none survive the filter. For example, 5 owned
		// and 0 listed gives true, while 0 owned gives false. This lets the list tell "nothing
		// matches" apart from "nothing owned".
		bool isFilterEmpty = (listData.Count == 0 && DataManager.Instance.GetUnitCount() > 0);
		
		// リストのアクティブ状態
		listContent.Active(listData,contentType,selectedIcon,longPressIcon, isFilterEmpty, resetScroll);

		//カウント用ラベルを変更
		listContent.SetCountText(DataManager.Instance.GetUnitCount(), DataManager.Instance.MaxUnitCount);

		// ソート常態のテキスト変更
		orderText.text = Utility.GetSortString(DataManager.Instance.SortType);
	}
	
	/// <summary>非アクティブ</summary>
	public override void ContentDeactive(ContentTypes nextContent)
	{
		// リストコンテンツリセット
		listContent.Deactive();
		// The list is cleared after the icon list is deactivated, so a ContentCooperation call
		// arriving before the next activation finds no icon to update.
		listData.Clear();
		base.ContentDeactive(nextContent);
	}
	
	/// <summary>モーダルなどからの連携処理</summary>
	public override void ContentCooperation(ContentsArgument arg = null)
	{
		base.ContentCooperation(arg);
		
		// 外部から選択不可に変更される場合
		if(arg is SlammerDetailArgument)
		{
			SlammerDetailArgument param = (SlammerDetailArgument)arg;

			// ユニットユニークID確認
			if(param.UnitUniqueId.HasValue)
			{
				// Matches on the unit's unique ID. A unit that is not in the current list (for
				// example, one filtered out) leaves nothing to update.
				UnitIconData iconData = listData.Find(x=> x.Unit.UnitUniqueID == param.UnitUniqueId.Value);
				if(iconData != null)
				{
					// The disabled state is recomputed for this content type rather than forced to
					// a value, and IsUpdate then marks the icon to be redrawn.
					iconData.Disable = iconData.SetIconDisable(contentType);
					iconData.IsUpdate = true;
				}
			}
		}
	}
		
	/// <summary>所持スラマーアイコンが選択された時の処理</summary>
	protected virtual void selectedIcon(long uniqueId)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		
		// スラマー進化に遷移
		SlammerEvolutionArgument arg = new SlammerEvolutionArgument();
		arg.Sender = contentType;
		// The tapped unit's unique ID becomes the evolution base. Sender records which content
		// opened the evolution screen.
		arg.BaseUnitUniqueId = uniqueId;

		// リストのスクロール位置を記録
		arg.ScrollBarValue = listContent.VerticalScrollBarNormalizedPosition;

		// 遷移
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.Evolution, arg);
	}

	/// <summary>所持スラマーアイコンが長押しされた時の処理</summary>
	protected virtual void longPressIcon(long uniqueId)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		ShowDetail(uniqueId);
	}

	/// <summary>
	/// Opens the detail modal using only the unit's unique ID, with UnitId left null. This
	/// SlammerDetailArgument type is the same one ContentCooperation checks for when the modal
	/// closes.
	/// </summary>
	protected void ShowDetail(long uniqueId)
	{
		SlammerDetailArgument arg = new SlammerDetailArgument();
		arg.UnitUniqueId = uniqueId;
		arg.UnitId = null;
		arg.Sender = ContentType;
		Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.SlammerDetail, arg);	
	}

	/// <summary>表示順のモーダルウィンドウを閉じる時の処理</summary>
	protected void CloseSortWindow(bool isChange)
	{
		// Nothing happens when the sort window closes without a change.
		if (!isChange) return;
		// noStack is true, so reopening this same content does not push it onto history. The null
		// argument makes the scroll reset to the top, and ContentActive reloads listData in the
		// new order.
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.EvolutionBaseSelect, null, true);
	}

	/// <summary>表示順ボタンを押されたときの処理</summary>
	public void OrderButtonTapped()
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		// CloseSortWindow is passed as the callback, so the list is rebuilt only after the window
		// reports its result.
		sortWindow.ShowWindow(CloseSortWindow);
	}
}
