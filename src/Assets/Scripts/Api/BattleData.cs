/*
 * Holds one battle's number and its enemy list. The list is filled either by SetBattleData for
 * tutorial data or by DeserializeResponse, which hands each element of the "units" array to
 * EnemyData.DeserializeResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class BattleData
{
    protected int battleNo;
    public int BattleNo { get { return battleNo; } }
    protected List<EnemyData> enemyList = new List<EnemyData>();
    public List<EnemyData> EnemyList { get { return enemyList; } }

    public BattleData()
    {
    }

    /// <summary>
    /// チュートリアルデータ用設定関数
    /// </summary>
    /// <param name="no">戦闘番号</param>
    /// <param name="enemyData">敵データリスト</param>
    public void SetBattleData(int no, List<EnemyData> enemyData)
    {
        // The caller's list is stored by reference, so later changes to that list show through
        // EnemyList.
        battleNo = no;
        enemyList = enemyData;
    }

	public virtual bool DeserializeResponse(Dictionary<string, object> dic)
	{
        if (dic == null) return false;

        if (!JsonConverter.TryParseInt(dic, "battle_no", out battleNo)) return false;

        bool isSuccess = true;
        // Any previous enemies are dropped here. On failure the list keeps only the units parsed
        // before the bad one; for example, it holds two entries if the third fails.
        enemyList = new List<EnemyData>();
        if (dic.ContainsKey("units"))
        {
            var unitsIList = dic["units"] as IList;
            if (unitsIList != null)
            {
                foreach (var o in unitsIList)
                {
                    var enemyData = new EnemyData();
                    if (enemyData.DeserializeResponse(o as Dictionary<string, object>))
                        enemyList.Add(enemyData);
                    else
                    {
                        isSuccess = false;
                        break;
                    }
                }
            }
            else
            {
                isSuccess = false;
            }
        }
        else
        {
            // A missing "units" key fails the parse, while an empty array succeeds with no
            // enemies.
            isSuccess = false;
        }
        return isSuccess;
    }
}
