/*
 * Asks for confirmation before clearing the locally stored asset version list, then reports that
 * it is done. Choosing no does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestCache : MonoBehaviour
{
	public void CacheClearButtonTapped()
	{
		var modalWindow = Singleton<UIModalManager>.Instance.CreateModalWindow();
		modalWindow.ShowDoubleButtonWindow( "キャッシュをクリアします\nよろしいですか？", "はい", "いいえ", OkButtonTapped, null);
	}

	private void OkButtonTapped()
	{
		AssetBundles.AssetBatchLoader.Instance.DeleteLocalAssetVersion();
		var modalWindow = Singleton<UIModalManager>.Instance.CreateModalWindow();
		modalWindow.ShowSingleButtonWindow( "キャッシュをクリアしました", "OK", null);

	}
}
