/*
 * Reads assets from the bundles AssetBatchLoader saved on the device and keeps each opened
 * AssetBundle in a dictionary by name. Later requests reuse the open bundle instead of reading the
 * file again. LoadAsset and LoadAllAssets open bundles through GetAssetBundle. UnloadAsset and
 * CompulsoryClean release bundles and drop them from the dictionary, so the next request reads the
 * file afresh.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// ダウンロード済みのアセットバンドル (persistentDataPath/AssetBundles/{プラットフォーム}Bundles/) からアセットを読み込む
	/// </summary>
	public class LocalAssetLoader : Singleton<LocalAssetLoader>
	{
		/// <summary>
		/// 読み込み中のアセットバンドル
		/// </summary>
		private Dictionary<string, AssetBundle> loadedAssetBundles = new Dictionary<string, AssetBundle>();

		void Awake()
		{
			if (this != Instance)
			{
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
		}

		/// <summary>
		/// アセットバンドルの保存先
		/// </summary>
		public static string GetLocalPath(string assetBundleName)
		{
			// Bundle names may contain slashes, such as master/character, which become subfolders
			// under the platform folder.
			return Path.Combine(Application.persistentDataPath, Utility.AssetBundlesOutputPath, Utility.GetPlatformName(), assetBundleName);
		}

		/// <summary>
		/// アセットを読み込む (アセットバンドルが無いか壊れている場合はnull)
		/// </summary>
		public AssetBundleLoadOperationLocalAsset LoadAsset<T>(string assetBundleName, string assetName) where T : Object
		{
			AssetBundle assetBundle = GetAssetBundle(assetBundleName);
			if (assetBundle == null)
			{
				return null;
			}
			T asset = assetBundle.LoadAsset<T>(assetName);
			// A bundle that lacks the asset is released, so the next call opens the file again,
			// yet a wrapper holding null is still returned rather than null.
			if (asset == null)
			{
				// 読めなかったアセットバンドルは残さない (ダウンロードし直したものを次に読む)
				UnloadAsset(assetBundleName);
			}
			return new AssetBundleLoadOperationLocalAsset(asset);
		}

		/// <summary>
		/// アセットバンドルの全アセットを読み込む (アセットバンドルが無いか壊れている場合はnull)
		/// </summary>
		public AssetBundleLoadOperationLocalAllAsset LoadAllAssets<T>(string assetBundleName) where T : Object
		{
			AssetBundle assetBundle = GetAssetBundle(assetBundleName);
			if (assetBundle == null)
			{
				return null;
			}
			return new AssetBundleLoadOperationLocalAllAsset(assetBundle.LoadAllAssets<T>());
		}

		/// <summary>
		/// アセットバンドルを解放する
		/// </summary>
		public void UnloadAsset(string assetBundleName)
		{
			AssetBundle assetBundle;
			if (loadedAssetBundles.TryGetValue(assetBundleName, out assetBundle))
			{
				// Unload(false) releases the bundle but leaves assets already loaded from it
				// alive.
				assetBundle.Unload(false);
				loadedAssetBundles.Remove(assetBundleName);
			}
		}

		/// <summary>
		/// 読み込み中のアセットバンドルをすべて解放する
		/// </summary>
		public void CompulsoryClean()
		{
			// Bundles are unloaded inside the loop and the dictionary is cleared afterward,
			// because removing entries while enumerating Values would throw.
			foreach (AssetBundle assetBundle in loadedAssetBundles.Values)
			{
				assetBundle.Unload(false);
			}
			loadedAssetBundles.Clear();
		}

		private AssetBundle GetAssetBundle(string assetBundleName)
		{
			AssetBundle assetBundle;
			if (!loadedAssetBundles.TryGetValue(assetBundleName, out assetBundle))
			{
				// Only bundles that opened are cached; a failed open is logged and tried again on
				// the next call.
				assetBundle = AssetBundle.LoadFromFile(GetLocalPath(assetBundleName));
				if (assetBundle == null)
				{
					NLDebug.Log("AssetBundle Load Null: " + assetBundleName);
					return null;
				}
				loadedAssetBundles.Add(assetBundleName, assetBundle);
			}
			return assetBundle;
		}
	}
}
