/*
 * Shows the friend requests the player has received. On activation it gets the node list from
 * DataManager and gives it to the player list along with three callbacks. Tapping a node opens the
 * friend info screen in cancel mode, and long-pressing an icon opens a modal detail. Both look up
 * the player by Id in nodeDataList, so they rely on the data loaded at activation, which
 * deactivation clears.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 受け取ったフレンド申請画面.
/// </summary>
public class FriendRequestContent : NLContents
{
	[SerializeField]
	private PlayerListContent listContent;

	/// <summary>
	/// プレイヤーリスト表示情報.
	/// </summary>
	private List<PlayerListNodeData> nodeDataList = new List<PlayerListNodeData>();

	public override void ContentActive(ContentsArgument arg)
	{
		base.ContentActive(arg);

		// The list is replaced on each activation, so the callbacks search the latest fetch rather
		// than data from an earlier visit.
		nodeDataList = Singleton<DataManager>.Instance.GetRequestFriendPlayerNodeList();
		listContent.Active(nodeDataList, contentType, this.selectedNode, this.selectedIcon, this.longPressIcon);
	}

	public override void ContentDeactive(ContentTypes nextContent)
	{
		// データをクリアしておく.
		nodeDataList.Clear();

		listContent.Deactive();

		// The base deactivation runs last, after this screen has cleared its own data and list.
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
		if (node is PlayerListNodeController)
		{
			var nodeController = node as PlayerListNodeController;
			// A node without an Id opens nothing, although the button sound has already played.
			if (nodeController.Id.HasValue)
			{
				var arg = new FriendInfoArgument();
				// List.Find returns null when no entry has this Id, and that null is passed to
				// SetData unchanged.
				arg.SetData(nodeDataList.Find(x => x.Id == nodeController.Id.Value), FriendInfoTypes.Cancel);
				arg.Sender = this.contentType;
				Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.FriendInfo, arg);
			}
		}
	}

	/// <summary>
	/// アイコンをタップしたときのコールバック.
	/// </summary>
	/// <param name="playerId">プレイヤーID.</param>
	protected virtual void selectedIcon(int playerId)
	{
	}

	/// <summary>
	/// アイコンを長押ししたときのコールバック.
	/// </summary>
	/// <param name="playerId">プレイヤーID.</param>
	protected virtual void longPressIcon(int playerId)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		this.ShowDetail(playerId);
	}

	protected void ShowDetail(int playerId)
	{
		var arg = new FriendSlammerDetailArgument();
		// As in selectedNode, an Id not found in nodeDataList gives null FriendData.
		arg.FriendData = nodeDataList.Find(x => x.Id == playerId);
		arg.Sender = this.ContentType;
		// The node tap uses ShowContents, but this opens the detail through ShowModalContents.
		Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.SlammerDetail, arg);
	}
}
