using UnityEngine;

/// <summary>
/// InfiniteScrollを使うリストの基底クラス
/// InfiniteScroll.Setup()から呼び出される。
/// </summary>
public class InfiniteScrollSetup : MonoBehaviour
{
	/// <summary>リストを更新 (2回目以降のSetup、ScrollResetから呼び出し).</summary>
	public virtual void OnScrollListUpdate()
	{
	}

	/// <summary>リストを再設定 (初回のSetupでノードを作る前に呼び出し).</summary>
	public virtual void OnPostSetupItems()
	{
	}

	/// <summary>ノードを更新 (InfiniteScrollから呼び出し).</summary>
	public virtual void OnUpdateItem(int itemCount, NodeController node)
	{
	}
}
