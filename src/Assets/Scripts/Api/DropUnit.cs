/*
 * Parses one drop entry from a dictionary: "unit_id" as an int and "rate" as a float. It returns
 * false as soon as either is missing or unparsable, and rate is not read if unit_id fails.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class DropUnit
{
    protected int unitID;
    public int UnitID { get { return unitID; } }
    protected float dropRate;
    public float DropRate { get { return dropRate; } }

    public DropUnit()
    {
    }
	
	public virtual bool DeserializeResponse(Dictionary<string, object> dic)
	{
        if (dic == null) return false;

        if (!JsonConverter.TryParseInt(dic, "unit_id", out unitID)) return false;
        if (!JsonConverter.TryParseFloat(dic, "rate", out dropRate)) return false;

		return true;
	}
}
