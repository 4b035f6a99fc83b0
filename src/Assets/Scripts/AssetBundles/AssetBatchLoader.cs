/*
 * Brings the downloaded asset bundles in line with the server. StartUp fetches the server's
 * version list and compares it with the saved local list and with the files on disk. It downloads
 * each out-of-date bundle to the path LocalAssetLoader reads from, then saves the updated local
 * list. The local list advances only after a bundle has been written, so an interrupted run
 * resumes with the rest. AssetBundlesLoadCompleted becomes true only at the end of a full StartUp;
 * Initialize, DeleteLocalAssetVersion and RemoveLocalAssetVersion reset it.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// アセットバンドルの一括ダウンロード
	/// サーバーのバージョン一覧 (AssetBundles/{プラットフォーム}Version/AssetVersionList.json) と端末のバージョン一覧 (AssetVersion) を比べ、
	/// バージョンの違うアセットバンドルを persistentDataPath/AssetBundles/{プラットフォーム}Bundles/ にダウンロードする
	/// </summary>
	public class AssetBatchLoader : Singleton<AssetBatchLoader>
	{
		private bool assetBundlesLoadCompleted = false;

		public bool AssetBundlesLoadCompleted
		{
			get { return assetBundlesLoadCompleted; }
		}

		private static string AssetBundlesUrl
		{
			get { return HTTPConnection.ServerURL + Utility.AssetBundlesOutputPath + "/"; }
		}

		void Awake()
		{
			// Only the first instance survives and persists across scenes; any later copy destroys
			// its own GameObject.
			if (this != Instance)
			{
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
		}

		public void Initialize()
		{
			assetBundlesLoadCompleted = false;
		}

		/// <summary>
		/// バージョンの違うアセットバンドルをダウンロードする (成功すると AssetBundlesLoadCompleted)
		/// </summary>
		public IEnumerator StartUp()
		{
			assetBundlesLoadCompleted = false;

			// サーバーのバージョン一覧
			AssetVersion serverVersion = new AssetVersion();
			using (WWW www = new WWW(AssetBundlesUrl + Utility.GetVersionPlatformName() + "/" + Utility.AssetVersionFileName))
			{
				yield return www;
				// A network error or a list that cannot be parsed ends the coroutine with
				// AssetBundlesLoadCompleted still false and nothing downloaded.
				if (!string.IsNullOrEmpty(www.error) || !serverVersion.DeserializeDictionary(MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>))
				{
					Debug.LogError("AssetVersionList Download Error: " + www.error);
					yield break;
				}
			}

			AssetVersion localVersion = ReadLocalAssetVersion();
			var downloadList = new List<string>();
			foreach (var version in serverVersion.AssetVersionList)
			{
				// A bundle is queued when the local list lacks it at the server's version or when
				// its file is missing, so a deleted file is fetched again even if the list says it
				// is current.
				if (!localVersion.ContainsAsset(version.Key, version.Value) || !File.Exists(LocalAssetLoader.GetLocalPath(version.Key)))
				{
					downloadList.Add(version.Key);
				}
			}
			NLDebug.SetAssetBundleCount(serverVersion.Count);
			NLDebug.SetAssetBundleUpdateCount(downloadList.Count);

			if (downloadList.Count > 0)
			{
				UIModalManager modalManager = Singleton<UIModalManager>.Instance;
				modalManager.AssetDownloadWindow_Show();
				modalManager.AssetDownloadWindow_StartDownload(downloadList.Count, 0);
				for (int i = 0; i < downloadList.Count; i++)
				{
					string assetBundleName = downloadList[i];
					using (WWW www = new WWW(AssetBundlesUrl + Utility.GetPlatformName() + "/" + assetBundleName))
					{
						while (!www.isDone)
						{
							// Overall progress counts finished files plus the current file's
							// fraction: with 4 files, the second file half done gives (1 + 0.5) /
							// 4 = 0.375.
							modalManager.AssetDownloadWindow_SetProgress((i + www.progress) / downloadList.Count);
							yield return null;
						}
						if (!string.IsNullOrEmpty(www.error) || !Utility.Write(www.bytes, LocalAssetLoader.GetLocalPath(assetBundleName)))
						{
							Debug.LogError(string.Format("AssetBundle Download Error: {0} {1}", assetBundleName, www.error));
							// ダウンロードできた分は記録して、次回は残りから
							SaveLocalAssetVersion(localVersion);
							modalManager.AssetDownloadWindow_Hide();
							yield break;
						}
						NLDebug.AddAssetBundleLoadSize(www.bytes.Length);
					}
					// Recorded only after the write succeeded; the server's version for this
					// bundle becomes the local one.
					localVersion.UpdateAssetBundle(assetBundleName, serverVersion.AssetVersionList[assetBundleName]);
					modalManager.AssetDownloadWindow_SetProgress((i + 1f) / downloadList.Count);
					modalManager.AssetDownloadWindow_SetFileCount(downloadList.Count, i + 1);
				}
				modalManager.AssetDownloadWindow_FinishDownload();
				modalManager.AssetDownloadWindow_Hide();
			}

			// Saved even when nothing was downloaded, which also rewrites a local list that was
			// cleared or could not be parsed.
			SaveLocalAssetVersion(localVersion);
			assetBundlesLoadCompleted = true;
		}

		/// <summary>
		/// 端末のバージョン一覧を消す (次の StartUp ですべてダウンロードし直す)
		/// </summary>
		public void DeleteLocalAssetVersion()
		{
			Utility.DeleteByFileName(Utility.AssetVersionFileName);
			assetBundlesLoadCompleted = false;
		}

		/// <summary>
		/// 端末のバージョン一覧から外す (次の StartUp でダウンロードし直す)
		/// </summary>
		public void RemoveLocalAssetVersion(List<string> assetBundleNames)
		{
			AssetVersion localVersion = ReadLocalAssetVersion();
			foreach (string assetBundleName in assetBundleNames)
			{
				localVersion.RemoveAssetBundle(assetBundleName);
			}
			SaveLocalAssetVersion(localVersion);
			NLDebug.SetAssetBundleRemoveCount(assetBundleNames.Count);
			assetBundlesLoadCompleted = false;
		}

		private AssetVersion ReadLocalAssetVersion()
		{
			AssetVersion localVersion = new AssetVersion();
			string json = Utility.Read(Utility.AssetVersionFileName);
			// A missing or empty file yields an empty list, so every bundle is downloaded; content
			// that cannot be parsed is cleared to the same effect.
			if (!string.IsNullOrEmpty(json) && !localVersion.DeserializeDictionary(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>))
			{
				localVersion.AllClear();
			}
			return localVersion;
		}

		private void SaveLocalAssetVersion(AssetVersion localVersion)
		{
			Utility.Write(MiniJSON.Json.Serialize(localVersion.SerializeDictionary()), Utility.AssetVersionFileName);
		}
	}
}
