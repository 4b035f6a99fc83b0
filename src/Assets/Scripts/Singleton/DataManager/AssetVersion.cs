using System.Collections.Generic ;

/// <summary>
/// アセットバンドルバージョン情報管理クラス
/// </summary>
[ System.Serializable ]
public class AssetVersion : ISaveData
{
	/// <summary>
	/// アセットバンドル一覧とCRC情報
	/// </summary>
	public Dictionary< string , uint > 	AssetVersionList = new Dictionary< string , uint >();
	/// <summary>
	/// データの数
	/// </summary>
	public int Count { get { return AssetVersionList.Count; } } 



	/// <summary>
	/// キーだけで保持しているか判定
	/// </summary>
	/// <returns>The asset key.</returns>
	/// <param name="key">Key.</param>
	public bool ContainsAssetKey(string key)
	{
		// With no entries, a null key gives false here instead of the ArgumentNullException that
		// ContainsKey throws.
		if (Count == 0)
			return false ;
		return AssetVersionList.ContainsKey( key ) ;
	}


	/// <summary>
	/// 引数で指定したキーのアセットが存在するかどうか
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="crc">Crc.</param>
	public bool ContainsAsset( string key , uint crc )
	{
		if( Count == 0 )
			return false ;

		//key&crcで判定
		var result = false ;
		// A known key with a different CRC gives false, so a changed bundle counts as not held.
		if (AssetVersionList.ContainsKey(key) == true)
			result = AssetVersionList[key] == crc ;

		return result ;
	}


	/// <summary>
	/// アセットバンドルを追加する
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="crc">Crc.</param>
	public void AddAssetBundle( string path , uint crc )
	{
		// Null or empty paths are ignored. A path already held keeps its old CRC; use
		// UpdateAssetBundle to overwrite it.
		if( string.IsNullOrEmpty( path ) == true )
			return ;
		// 当初は追記のみ
		if ( ! AssetVersionList.ContainsKey( path ) )
		{
			AssetVersionList.Add( path , crc ) ;
		}
	}


	/// <summary>
	/// アセットバンドルを更新する
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="crc">Crc.</param>
	public void UpdateAssetBundle( string path , uint crc )
	{
		if( string.IsNullOrEmpty( path ) == true )
			return ;


		if( AssetVersionList.ContainsKey( path ) )
			AssetVersionList[ path ] = crc ;
		else
			AssetVersionList.Add( path , crc ) ;
	}


	/// <summary>
	/// アセットバンドルを削除する
	/// </summary>
	/// <param name="path">Path.</param>
	public void RemoveAssetBundle( string path )
	{
		if( string.IsNullOrEmpty( path ) == true )
			return ;
		// Removing a path that is not held does nothing.
		AssetVersionList.Remove( path ) ;
	}


	/// <summary>
	/// 初期化
	/// </summary>
	public void AllClear()
	{
		AssetVersionList.Clear();
	}

	#region ISaveData implementation

	/// <summary>
	/// シリアライズしてDictionaryで返す
	/// </summary>
	/// <returns>The dictionary.</returns>
	public Dictionary< string , object > SerializeDictionary()
	{
		Dictionary< string , object > save = new Dictionary< string , object >() ;
		
		foreach( KeyValuePair< string , uint > pair in AssetVersionList )
		{
			save.Add( pair.Key , pair.Value );
		}
		return save;
	}



	/// <summary>
	/// Dictionaryからデシリアライズする
	/// </summary>
	/// <returns>true 成功</returns>
	/// <param name="dic">Dic.</param>
	public bool DeserializeDictionary( Dictionary< string , object > dic )
	{
		if( dic == null )
			return false ;
		var isError = false ;
		// The list is replaced before parsing. On a bad value it keeps the entries read before it,
		// not the earlier contents.
		AssetVersionList = new Dictionary<string, uint>();
		foreach ( KeyValuePair< string , object> pair in dic )
		{
			uint data ;
			// Values are parsed from their text, so "-1" or "4294967296" fail the whole load.
			if ( ! uint.TryParse ( pair.Value.ToString() , out data) ) {
				isError = true ;
				break ;
			}
			AssetVersionList.Add ( pair.Key , data );
		}
		return ! isError ; 
	}

	#endregion
}
