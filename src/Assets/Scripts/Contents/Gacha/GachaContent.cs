/*
 * Shows the list of gacha banners. Activation loads banner data from DataManager into the list.
 * When the unit box is over capacity, it also opens a two-button dialog leading to the shop or the
 * slammer screen. Tapping a banner that has an Id opens the gacha detail screen for that Id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ガシャ一覧.
/// </summary>
public class GachaContent : NLContents
{
	/// <summary>
	/// バナーリスト.
	/// </summary>
	[SerializeField]
	private BannerListContent listContent;

	/// <summary>
	/// バナー表示情報.
	/// </summary>
	private List<BannerListNodeData> nodeDataList = new List<BannerListNodeData>();

	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive(arg);

		nodeDataList = Singleton<DataManager>.Instance.GetGachaNodeDataList();
		listContent.Active(this.contentType, nodeDataList, this.selectedNode);

		// The over-capacity check runs after the list is active, and the dialog is opened without
		// waiting for an answer, so activation finishes while it is still shown.
		if (Singleton<DataManager>.Instance.IsUnitCountOver())
		{
			var window = Singleton<UIModalManager>.Instance.CreateModalWindow();
			window.ShowDoubleButtonWindow("\nスラマーがいっぱいです。\nBOXの拡張を行うかスラマーの\n合成売却を行ってください", "拡張する", "合成売却", this.CallbackExtensionButtonTapped, this.CallBackSlammerButtonTapped);
		}
	}

	public override void ContentDeactive(ContentTypes nextContent)
	{
		// データをクリアしておく.
		nodeDataList.Clear();
		// The list is deactivated after its data is cleared and before the base deactivation.
		listContent.Deactive();

		base.ContentDeactive(nextContent);
	}

	/// <summary>
	/// ノードをタップしたときのコールバック.
	/// </summary>
	/// <param name="itemCount">アイテムのカウント数.</param>
	/// <param name="node">ノードクラス.</param>
	protected virtual void selectedNode(int itemCount, NodeController node)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		if (node is BannerListNodeController)
		{
			var nodeController = node as BannerListNodeController;
			// A banner without an Id does nothing beyond the button sound.
			if (nodeController.Id.HasValue)
			{
				var arg = new GachaDetailArgument();
				arg.Sender = this.contentType;
				arg.GachaId = nodeController.Id.Value;
				Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.GachaDetail, arg);
			}
		}
	}

	/// <summary>
	/// Callback for the dialog's first button (extend), which opens ShopMain.
	/// </summary>
	public void CallbackExtensionButtonTapped()
	{
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.ShopMain);
	}

	/// <summary>
	/// Callback for the dialog's second button (compose and sell), which opens SlammerMain.
	/// </summary>
	public void CallBackSlammerButtonTapped()
	{
		Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.SlammerMain);
	}
}
