/*
 * Wraps one asset already read from a bundle so a coroutine can yield on it and finish at once,
 * since MoveNext returns false. GetAsset casts it, giving null when it was not read or is not a T.
 */
using System.Collections;
using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// LocalAssetLoader.LoadAsset の読み込み結果
	/// StartCoroutine で待てる (端末内のファイルから読むので待ちは無い)
	/// </summary>
	public class AssetBundleLoadOperationLocalAsset : IEnumerator
	{
		private Object asset;

		public AssetBundleLoadOperationLocalAsset(Object asset)
		{
			this.asset = asset;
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
		/// 読み込んだアセット (読めなかった場合はnull)
		/// </summary>
		public T GetAsset<T>() where T : Object
		{
			return asset as T;
		}
	}
}
