/*
 * Shows the friend list. On activation it takes the friend node list from DataManager, hands it
 * with three callbacks to the shared PlayerListContent, and shows the count against
 * MaxFriendCount. Tapping a node opens FriendInfo in delete mode. Long-pressing an icon opens
 * SlammerDetail as a modal. Both handlers find the player by id in the stored list, which
 * deactivation clears before tearing down the view and the base.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// フレンド一覧
/// </summary>
public class FriendListContent : NLContents {

	#region serialize
	[SerializeField] private PlayerListContent listContent;
	#endregion

	#region Privateメンバ変数

	/// <summary>
	/// The selection and long-press handlers look players up here by id, so it must hold the same
	/// entries the view was given.
	/// </summary>
	private List<PlayerListNodeData> nodeDataList = new List<PlayerListNodeData>();

	#endregion

	#region Publicメソッド
	public override void ContentActive(ContentsArgument arg)
	{
		base.ContentActive(arg);

		nodeDataList = Singleton<DataManager>.Instance.GetFriendPlayerNodeList();
		listContent.Active(nodeDataList, contentType, selectedNode, selectedIcon, longPressIcon);
		listContent.SetCountText(nodeDataList.Count, Singleton<DataManager>.Instance.MaxFriendCount);
	}

	public override void ContentDeactive(ContentTypes nextContent)
	{
		nodeDataList.Clear();
		listContent.Deactive();

		base.ContentDeactive(nextContent);
	}
	#endregion

	#region イベント
	protected virtual void selectedNode(int itemCount, NodeController node)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		//詳細画面

		if (node is PlayerListNodeController)
		{
			PlayerListNodeController nodeController = node as PlayerListNodeController;
			// Nodes without an id are skipped and open nothing.
			if (nodeController.Id.HasValue)
			{
				FriendInfoArgument arg = new FriendInfoArgument();
				// If no entry has this id, Find returns the default value and that is what
				// FriendInfo receives.
				arg.SetData(nodeDataList.Find(x => x.Id == nodeController.Id.Value), FriendInfoTypes.Delete);
				arg.Sender = contentType;
				Singleton<ContentsManager>.Instance.ShowContents(ContentTypes.FriendInfo, arg);
			}
		}
	}

	/// <summary>
	/// Empty, so a plain tap on an icon does nothing unless a subclass overrides it.
	/// </summary>
	protected virtual void selectedIcon(int playerId)
	{

	}

	/// <summary>アイコン長押しで詳細を出す</summary>
	/// <param name="playerId"></param>
	protected virtual void longPressIcon(int playerId)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		this.ShowDetail(playerId);
	}

	protected void ShowDetail(int playerId)
	{
		FriendSlammerDetailArgument arg = new FriendSlammerDetailArgument();
		arg.FriendData = nodeDataList.Find(x => x.Id == playerId);
		arg.Sender = ContentType;
		Singleton<ContentsManager>.Instance.ShowModalContents(ContentTypes.SlammerDetail, arg);
	}
	#endregion
}
