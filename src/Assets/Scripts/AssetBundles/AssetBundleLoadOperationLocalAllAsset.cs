/*
 * Wraps the assets already read from a bundle so a coroutine can yield on it and finish at once,
 * since MoveNext returns false; GetAsset then picks one by name.
 */
using System.Collections;
using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// LocalAssetLoader.LoadAllAssets の読み込み結果
	/// StartCoroutine で待てる (端末内のファイルから読むので待ちは無い)
	/// </summary>
	public class AssetBundleLoadOperationLocalAllAsset : IEnumerator
	{
		private Object[] assets;

		public AssetBundleLoadOperationLocalAllAsset(Object[] assets)
		{
			this.assets = assets;
		}

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return false;
		}

		public void Reset()
		{
		}

		/// <summary>
		/// 名前のアセット (無い場合はnull)
		/// </summary>
		public T GetAsset<T>(string name) where T : Object
		{
			foreach (Object asset in assets)
			{
				if (asset.name == name)
				{
					// The first name match is returned; if it is not a T, the result is null.
					return asset as T;
				}
			}
			return null;
		}
	}
}
