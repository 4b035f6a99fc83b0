/*
 * Holds one purchase receipt record and converts it to and from a string-keyed dictionary whose
 * four keys match the field names.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ReceiptData : ISaveData
{
	public int		ItemId;
	public int		AgeCategory;
	public string	Receipt;
	public string	SignedData;
	
	public ReceiptData()
	{
	}

	public Dictionary<string, object> SerializeDictionary()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "ItemId", ItemId );
		dic.Add( "AgeCategory", AgeCategory );
		dic.Add( "Receipt", Receipt );
		dic.Add( "SignedData", SignedData );
		return dic;
	}
	
	/// <summary>
	/// Returns false for a null dictionary or at the first key, checked in field order, that does
	/// not parse; fields after it are then not read.
	/// </summary>
	public bool DeserializeDictionary( Dictionary<string, object> dic )
	{
		if( dic == null )
		{
			return false;
		}
		if( !JsonConverter.TryParseInt( dic, "ItemId", out ItemId ) )
		{
			return false;
		}
		if( !JsonConverter.TryParseInt( dic, "AgeCategory", out AgeCategory ) )
		{
			return false;
		}
		if( !JsonConverter.TryParseString( dic, "Receipt", out Receipt ) )
		{
			return false;
		}
		if( !JsonConverter.TryParseString( dic, "SignedData", out SignedData ) )
		{
			return false;
		}
		return true;
	}
}
