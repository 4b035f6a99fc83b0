/*
 * Keeps a list of owned unit IDs, where Add refuses duplicates, and converts it to and from a
 * dictionary under a single key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UnitCollectionData : ISaveData
{
	public List<int>	UnitCollectionList = new List<int>();
	
	public UnitCollectionData()
	{
	}
	
	public Dictionary<string, object> SerializeDictionary()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "UnitCollectionList", UnitCollectionList);
		return dic;
	}
	
	public bool DeserializeDictionary( Dictionary<string, object> dic )
	{
		// The list is cleared first, so a null input leaves it empty; a missing key, a non-list
		// value or unparsable entries still return true, e.g. ["3", 5, "x"] gives [3, 5].
		UnitCollectionList = new List<int>();

		if( dic == null )
		{
			return false;
		}

		if( dic.ContainsKey( "UnitCollectionList" ) )
		{
			IList list = dic["UnitCollectionList"] as IList;
			if( list != null )
			{
				foreach( var data in list )
				{
					int id = 0;
					if( int.TryParse( data.ToString(), out id ) )
					{
						UnitCollectionList.Add( id );
					}
				}
			}
		}
		return true;
	}
	
	public bool Add( int id )
	{
		if( Exists( id ) )
		{
			return false;
		}
		UnitCollectionList.Add( id );
		return true;
	}

	public bool Exists( int id )
	{
		return UnitCollectionList.Exists( x => x == id );
	}
}
