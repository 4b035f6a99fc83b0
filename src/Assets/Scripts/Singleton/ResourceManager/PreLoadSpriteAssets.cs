using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// メモリ常駐の画像 (アセットバンドル resource/preloadsprites の PreLoadSpriteAssets)
/// 驚獣アイコンサムネ "iconimage{キャラクターID}" など、名前で引く
/// </summary>
public class PreLoadSpriteAssets : ScriptableObject
{
	/// <summary>画像一覧</summary>
	public List<Sprite> sprites = new List<Sprite>();

	/// <summary>名前から画像を引く辞書</summary>
	private Dictionary<string, Sprite> spriteDictionary = new Dictionary<string, Sprite>();

	/// <summary>
	/// 画像一覧から名前の辞書を作る
	/// </summary>
	public void SettingDictionary()
	{
		// Rebuilt on each call. Until it is called, the dictionary is empty and every lookup gives
		// null.
		spriteDictionary = new Dictionary<string, Sprite>();
		if (sprites == null)
		{
			return;
		}
		foreach (var sprite in sprites)
		{
			if (sprite != null)
			{
				// The indexer is used, so with duplicate names the last sprite in the list wins
				// and nothing throws.
				spriteDictionary[sprite.name] = sprite;
			}
		}
	}

	/// <summary>
	/// 驚獣アイコンサムネ取得
	/// </summary>
	/// <returns>The slammer icon. 無ければnull</returns>
	/// <param name="spriteName">画像名 (iconimage{id})</param>
	public Sprite GetSlammerIcon(string spriteName)
	{
		Sprite sprite = null;
		if (spriteDictionary == null || string.IsNullOrEmpty(spriteName))
		{
			return null;
		}
		spriteDictionary.TryGetValue(spriteName, out sprite);
		return sprite;
	}
}
