/*
 * Tracks locked unit IDs as longs in a list kept free of duplicates by Add, with dictionary
 * conversion under the "LockList" key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UnitLockData : ISaveData
{
	public List<long>	LockList = new List<long>();

	public UnitLockData()
	{
	}

	public Dictionary<string, object> SerializeDictionary()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "LockList", LockList);
		return dic;
	}

	public bool DeserializeDictionary( Dictionary<string, object> dic )
	{
		// Same reading rules as the collection list: reset first, false only for a null
		// dictionary, and entries that fail long parsing are skipped.
		LockList = new List<long>();

		if( dic == null )
		{
			return false;
		}

		if( dic.ContainsKey( "LockList" ) )
		{
			IList list = dic["LockList"] as IList;
			if( list != null )
			{
				foreach( var data in list )
				{
					long id = 0;
					if( long.TryParse( data.ToString(), out id ) )
					{
						LockList.Add( id );
					}
				}
			}
		}
		return true;
	}

	public bool Add( long id )
	{
		if( IsLock( id ) )
		{
			return false;
		}

		LockList.Add( id );
		return true;
	}

	public bool Remove( long id )
	{
		// Removes every matching entry and reports whether any was found.
		return LockList.RemoveAll( x => x == id ) > 0;
	}
	
	public bool IsLock( long id )
	{
		return LockList.Exists( x => x == id );
	}
}
