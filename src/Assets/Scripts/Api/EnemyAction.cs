/*
 * Holds one enemy action, its type and the turn it happens on, built directly or parsed from a
 * dictionary.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class EnemyAction
{
    protected EnemyActionTypes actionType;
    public EnemyActionTypes ActionType { get { return actionType; } }
    protected int turn;
    public int Turn { get { return turn; } }

    public EnemyAction()
    {
    }

    public EnemyAction(EnemyActionTypes action, int turn)
    {
        this.actionType = action;
        this.turn = turn;
    }
	
	public virtual bool DeserializeResponse(Dictionary<string, object> dic)
	{
        if (dic == null) return false;

        int intValue;
        if (!JsonConverter.TryParseInt(dic, "type", out intValue)) return false;
        // The raw "type" integer is mapped through NLEnumUtility before "turn" is read, so a bad
        // turn still leaves actionType set while turn becomes 0.
        actionType = NLEnumUtility.GetEnemyActionType(intValue);
        if (!JsonConverter.TryParseInt(dic, "turn", out turn)) return false;

		return true;
	}
}
