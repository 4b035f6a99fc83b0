/*
 * Keeps nodeList ordered so that a node's list index equals its data number. UpdateItems reuses
 * the node at each index, or creates one when the index reaches the end of the list. SelectNode
 * reports a tapped node by that same index. Setup and ScrollReset rerun UpdateItems after the
 * parent InfiniteScrollSetup callback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ノードを並べるスクロールリスト
/// ノードのプレハブを複製して自身の子に置き、データ番号ごとにonUpdateItemでリストへ中身を更新させる。
/// リストはデータ範囲外の番号のノードを非表示(ObjectDeactivate)にするので、そこで並べ終わる。
/// </summary>
public class InfiniteScroll : MonoBehaviour
{
	#region Delegate
	/// <summary>ノード更新・選択の通知.</summary>
	public delegate void OnNodeEvent(int itemCount, NodeController node);

	/// <summary>ノードを更新する時に呼ばれる.</summary>
	public event OnNodeEvent onUpdateItem;

	/// <summary>ノードが選択された時に呼ばれる.</summary>
	public event OnNodeEvent onSelectedNode;
	#endregion

	#region SerializeField
	/// <summary>ノードのプレハブ (NodeControllerを持つ)</summary>
	[SerializeField]
	private GameObject itemPrefab = null;

	/// <summary>ノード1つ分の大きさ (並び方向)</summary>
	[SerializeField]
	private float itemScale = 100f;

	/// <summary>並べるノード数 (ノードを非表示にしないリストの数はシーンが決める)</summary>
	[SerializeField]
	private int maxItemCount = int.MaxValue;
	#endregion

	/// <summary>作ったノード (データ番号順)</summary>
	private List<NodeController> nodeList = new List<NodeController>();

	/// <summary>セットアップ済みか</summary>
	private bool isSetup = false;

	/// <summary>ノード1つ分の大きさ</summary>
	public float ItemScale
	{
		get { return itemScale; }
	}

	/// <summary>
	/// リストのセットアップ
	/// 初回はOnPostSetupItems、2回目以降はOnScrollListUpdateを呼んでからノードを更新する。
	/// </summary>
	/// <returns>初回のセットアップだったか</returns>
	public bool Setup()
	{
		InfiniteScrollSetup setup = GetComponentInParent<InfiniteScrollSetup>();
		// isSetup only ever becomes true, so only the first Setup call gets OnPostSetupItems;
		// ScrollReset does not change it.
		bool first = !isSetup;
		isSetup = true;

		if (setup != null)
		{
			if (first)
			{
				setup.OnPostSetupItems();
			}
			else
			{
				setup.OnScrollListUpdate();
			}
		}

		UpdateItems();
		return first;
	}

	/// <summary>
	/// スクロール位置を先頭に戻して更新
	/// </summary>
	public void ScrollReset()
	{
		InfiniteScrollSetup setup = GetComponentInParent<InfiniteScrollSetup>();
		if (setup != null)
		{
			setup.OnScrollListUpdate();
		}
		UpdateItems();
	}

	/// <summary>
	/// ノードを初期化して非表示にする
	/// </summary>
	public void ResetNode()
	{
		foreach (NodeController node in nodeList)
		{
			if (node == null)
			{
				continue;
			}
			node.Deactivate();
			node.Reset();
			node.ObjectDeactivate();
		}
	}

	/// <summary>
	/// ノードが選択された (NodeController.OnNodeSelectedから)
	/// </summary>
	internal void SelectNode(NodeController node)
	{
		int index = nodeList.IndexOf(node);
		if (index >= 0 && onSelectedNode != null)
		{
			onSelectedNode(index, node);
		}
	}

	/// <summary>
	/// データ番号0から順にノードを更新する。リストがノードを非表示にしたら終わり。
	/// </summary>
	private void UpdateItems()
	{
		// Destroyed nodes compare equal to null in Unity and are dropped first, which shifts later
		// nodes down one index.
		nodeList.RemoveAll(node => node == null);

		int count = 0;
		// Without a handler count stays 0, and every existing node is hidden below.
		if (onUpdateItem != null)
		{
			// The loop stops at maxItemCount or when the handler hides a node. With three data
			// items, nodes 0 to 2 stay shown, node 3 is created or reused and then hidden, and
			// count ends at 3.
			while (count < maxItemCount)
			{
				// count never exceeds nodeList.Count, so CreateNode is reached only when count
				// equals it and appends at exactly this index.
				NodeController node = (count < nodeList.Count) ? nodeList[count] : CreateNode(count);
				node.ObjectActivate();
				onUpdateItem(count, node);
				if (!node.gameObject.activeSelf)
				{
					break;
				}
				count++;
			}
		}

		// 使わないノードは隠す
		for (int i = count; i < nodeList.Count; i++)
		{
			nodeList[i].ObjectDeactivate();
		}
	}

	/// <summary>
	/// ノードを作る
	/// </summary>
	private NodeController CreateNode(int index)
	{
		// Instantiated under this object without keeping world position and named after the prefab
		// plus its index, so index 3 of a prefab named Item becomes Item3. The prefab must carry a
		// NodeController.
		GameObject item = Instantiate(itemPrefab, transform, false);
		item.name = string.Format("{0}{1}", itemPrefab.name, index);
		NodeController node = item.GetComponent<NodeController>();
		node.ownerScroll = this;

		NLScrollRect scrollRect = GetComponentInParent<NLScrollRect>();
		if (scrollRect != null)
		{
			node.SetScrollRect(scrollRect);
		}

		nodeList.Add(node);
		return node;
	}
}
