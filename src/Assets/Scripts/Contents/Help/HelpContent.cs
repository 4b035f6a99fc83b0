/*
 * Builds a fixed table of ten help topics keyed 0 to 9, shows their titles as list nodes when the
 * content becomes active, and opens the matching help asset in the help window when a node is
 * tapped. The dictionary key is what ties a tapped node back to its asset name.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class HelpListData
{
	public string Title;
	public string AssetName;

	public HelpListData(string title,string assetName)
	{
		this.Title = title;
		this.AssetName = assetName;
	}
}

public class HelpContent : NLContents {
    
	[SerializeField]
	ListContent listContent = null;
	[SerializeField]
	private HelpWindow helpWindow = null;

	/// <summary>
	/// Filled once in the constructor; its keys double as the list node ids.
	/// </summary>
	Dictionary<int,HelpListData> helpList = null;

	public HelpContent()
	{
		helpList = new Dictionary<int, HelpListData> ();
		helpList.Add (0, new HelpListData ("デッキ編成", "helpdeck"));
		helpList.Add (1, new HelpListData ("合成１", "helpmixed"));
		helpList.Add (2, new HelpListData ("合成２", "helpmixed2"));
		helpList.Add (3, new HelpListData ("進化", "helpevolution"));
		helpList.Add (4, new HelpListData ("属性", "helpattribute"));
		helpList.Add (5, new HelpListData ("バトル１", "helpbattle1"));
		helpList.Add (6, new HelpListData ("バトル２", "helpbattle2"));
		helpList.Add (7, new HelpListData ("バトル３", "helpbattle3"));
		helpList.Add (8, new HelpListData ("バトル４", "helpbattle4"));
		helpList.Add (9, new HelpListData ("状態異常", "helpstatus"));
	}

	/// <summary>
	/// コンテンツが表示された時
	/// </summary>
	public override void ContentActive(ContentsArgument arg = null)
	{
		base.ContentActive (arg);
		List<ListNodeData> list = new List<ListNodeData> ();
		
		foreach (var listData in helpList) {
			// The key is passed for both of the first two arguments; selectedNode expects the
			// node's Id to equal a helpList key.
			ListNodeData nodeData = new ListNodeData (listData.Key, listData.Key, listData.Value.Title, null, false, null, false, false, 0, false, ContentTypes.None);
			list.Add (nodeData);
		}
		listContent.Active (contentType, list, selectedNode);
	}

	/// <summary>
	/// コンテンツが非表示になった時
	/// </summary>
	public override void ContentDeactive(ContentTypes nextContent)
	{
		// The list is shut down before the base deactivation runs.
		listContent.Deactive ();
		base.ContentDeactive (nextContent);
	}

	protected virtual void selectedNode(int itemCount, NodeController node)
	{
		Singleton<NLSoundManager>.Instance.SEButtonPlay();
		if (node is ListNodeController) {
			ListNodeController listNode = node as ListNodeController;
			HelpListData nodeData;
			// Nodes with no Id, an unknown key or an empty asset name only play the button sound
			// and open no help.
			if (listNode.Id.HasValue && helpList.TryGetValue (listNode.Id.Value, out nodeData) && !string.IsNullOrEmpty(nodeData.AssetName)) {
				helpWindow.ShowHelp(nodeData.AssetName);
			}
		}
	}
}
