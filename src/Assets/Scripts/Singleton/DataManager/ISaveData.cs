using System.Collections.Generic;

/// <summary>
/// 端末に保存するデータ
/// Dictionary に変換して JSON で保存し、読み込んだ Dictionary から復元する
/// </summary>
public interface ISaveData
{
	/// <summary>
	/// シリアライズしてDictionaryで返す
	/// </summary>
	Dictionary<string, object> SerializeDictionary();

	/// <summary>
	/// Dictionaryからデシリアライズする
	/// </summary>
	/// <returns>true 成功</returns>
	bool DeserializeDictionary(Dictionary<string, object> dic);
}
