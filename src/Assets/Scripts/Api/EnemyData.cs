/*
 * Describes one enemy unit: its position, size, stats, action pattern, drops, boss flag and
 * special IDs. DeserializeResponse fills it from a response dictionary. It passes each "actions"
 * element to EnemyAction and each "drop_units" element to DropUnit. It returns false at the first
 * required field that is missing or unparsable, and fields read before that stay set.
 * SetTutorialEnemyData instead sets fields directly for tutorial battles.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class EnemyData
{
    protected int unitID;
    public int UnitID { get { return unitID; } }
    protected float positionX;
    public float PositionX { get { return positionX; } }
    protected float positionY;
    public float PositionY { get { return positionY; } }
    protected int slammerSize;
    public int SlammerSize { get { return slammerSize; } }
    protected float angularDrag;
    public float AngularDrag { get { return angularDrag; } }
    protected int hp;
    public int Hp { get { return hp; } }
    protected int attack;
    public int Attack { get { return attack; } }
    protected int healCount;
    public int HealCount { get { return healCount; } }
    protected List<EnemyAction> actionList = new List<EnemyAction>();
    public List<EnemyAction> ActionList { get { return actionList; } }
    protected List<DropUnit> dropList = new List<DropUnit>();
    public List<DropUnit> DropList { get { return dropList; } }
    protected bool isBoss;
    public bool IsBoss { get { return isBoss; } }
    protected string bossName;
    public string BossName { get { return bossName; } }
    protected List<int> specialIdList = new List<int>();
    public List<int> SpecialIdList { get { return specialIdList; } }
    /// <summary>
    /// Only SetTutorialEnemyData sets this to true. DeserializeResponse never touches it, so a
    /// freshly parsed enemy keeps false.
    /// </summary>
    protected bool isForcedHealDrop;
    public bool IsForcedHealDrop { get { return isForcedHealDrop; } }

    public EnemyData()
    {
    }

    /// <summary>
    /// チュートリアルデータ用設定関数
    /// </summary>
    /// <param name="unitId">ユニットID</param>
    /// <param name="pos">初期位置</param>
    /// <param name="hpValue">hp</param>
    /// <param name="atkValue">攻撃力</param>
    /// <param name="healCnt">Healカウント</param>
    /// <param name="actions">行動パターン</param>
    public void SetTutorialEnemyData(int unitId, Vector2 pos, int hpValue, int atkValue, int healCnt, List<EnemyAction> actions)
    {
        unitID = unitId;
        positionX = pos.x;
        positionY = pos.y;
        hp = hpValue;
        attack = atkValue;
        healCount = healCnt;
        // The actions list is stored by reference. slammerSize, dropList and specialIdList are
        // left untouched, so a new instance keeps size 0 and empty drop and special lists.
        actionList = actions;

        isBoss = false;
        bossName = string.Empty;
        isForcedHealDrop = true;
    }

	public virtual bool DeserializeResponse(Dictionary<string, object> dic)
	{
        if (dic == null) return false;

        if (!JsonConverter.TryParseInt(dic, "unit_id", out unitID)) return false;
        // Position must be a nested dictionary with both "x" and "y". A missing key or any other
        // value type fails the whole parse.
        if (dic.ContainsKey("position"))
        {
            var posDic = dic["position"] as Dictionary<string, object>;
            if (posDic != null)
            {
                if (!JsonConverter.TryParseFloat(posDic, "x", out positionX)) return false;
                if (!JsonConverter.TryParseFloat(posDic, "y", out positionY)) return false;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        // Size is the one optional numeric field: an absent or non-integer value falls back to 1.
        if (!JsonConverter.TryParseInt(dic, "size", out slammerSize)) slammerSize = 1;
        if (!JsonConverter.TryParseInt(dic, "hp", out hp)) return false;
        if (!JsonConverter.TryParseInt(dic, "atk", out attack)) return false;
        if (!JsonConverter.TryParseInt(dic, "heal_count", out healCount)) return false;

        bool isSuccess = true;
        actionList = new List<EnemyAction>();
        // The "actions" key is required, though a value that is not a list leaves actionList empty
        // without failing. A bad element stops the loop and keeps the actions already added.
        if (dic.ContainsKey("actions"))
        {
            var actionIList = dic["actions"] as IList;
            if (actionIList != null)
            {
                foreach (var o in actionIList)
                {
                    var actionData = new EnemyAction();
                    if (actionData.DeserializeResponse(o as Dictionary<string, object>))
                    {
                        actionList.Add(actionData);
                    }
                    else
                    {
                        isSuccess = false;
                        break;
                    }
                }
            }
        }
        else
        {
            isSuccess = false;
        }
        if (!isSuccess) return false;

        // drop_units follows the same rules as actions: the key is required and each element is
        // parsed by DropUnit.
        dropList = new List<DropUnit>();
        if (dic.ContainsKey("drop_units"))
        {
            var dropIList = dic["drop_units"] as IList;
            if (dropIList != null)
            {
                foreach (var o in dropIList)
                {
                    var dropUnitData = new DropUnit();
                    if (dropUnitData.DeserializeResponse(o as Dictionary<string, object>))
                    {
                        dropList.Add(dropUnitData);
                    }
                    else
                    {
                        isSuccess = false;
                        break;
                    }
                }
            }
        }
        else
        {
            isSuccess = false;
        }
        if (!isSuccess) return false;

        // is_boss goes through TryParseBool, so only the integer 1 means boss. boss_name must
        // parse even for non-bosses.
        if (!JsonConverter.TryParseBool(dic, "is_boss", out isBoss)) return false;
        if (!JsonConverter.TryParseString(dic, "boss_name", out bossName)) return false;

        specialIdList = new List<int>();
        // Unlike actions and drops, special_ids is optional: an absent key or a non-list value
        // gives an empty list. An element whose text is not an integer, such as "3a", fails the
        // parse.
        if (dic.ContainsKey("special_ids"))
        {
            var specialIList = dic["special_ids"] as IList;
            if (specialIList != null)
            {
                int id;
                foreach (var o in specialIList)
                {
                    if (int.TryParse(o.ToString(), out id))
                    {
                        specialIdList.Add(id);
                    }
                    else
                    {
                        isSuccess = false;
                        break;
                    }
                }
            }
        }
        if (!isSuccess) return false;

		return true;
    }
}
