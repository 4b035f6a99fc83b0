/*
 * Holds the fixed names of the fifteen master-data asset bundles and hands them out as a list.
 */
using System.Collections.Generic;

namespace AssetBundles
{
	/// <summary>
	/// アセットバンドル名
	/// </summary>
	public static class AssetBundleKey
	{
		/// <summary>
		/// マスターデータのアセットバンドル (DataManager.InitialDataLoad が読むもの)
		/// </summary>
		private static readonly string[] MasterKeys =
		{
			"master/character", "master/unit", "master/type", "master/skill", "master/evolution",
			"master/area", "master/school", "master/quest", "master/event", "master/eventquest",
			"master/product", "master/mission", "master/loginbonus", "master/loginbonusinfo", "master/setting",
		};

		/// <summary>
		/// マスターデータのアセットバンドル名一覧
		/// </summary>
		public static List<string> GetMasterKeyList()
		{
			// A new list on each call, so callers can change it without touching MasterKeys.
			return new List<string>(MasterKeys);
		}
	}
}
