/*
 * Holds one owned unit's per-player state (unique ID, experience, lock flag) on top of the shared
 * core stats, and builds it either from a parsed server dictionary or from explicit values. Seven
 * static comparers match the Comparison<UnitData> signature and sort by one key each, then fall
 * back through ambition_id, unit ID, level and unique ID so that equal primary keys still get a
 * fixed order. CompareById uses the unique ID alone. The other methods work out synthesis, sale
 * and level-up figures from master data reached through UnitCharacter, so that reference must be
 * set before any of them is called. Level previews climb the cumulative thresholds from
 * Utility.NextLevelTotalExp, starting at the current level, until the experience runs out or
 * level_max is reached.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ユニットのユーザーデータ
/// </summary>
[System.Serializable]
public class UnitData : UnitCoreData
{
    /// <summary>
    /// ユニットのユニークID
    /// </summary>
    protected long unitUniqueID;
    /// <summary>
    /// Read-only outside the class; it is set only by the full constructor or by
    /// DeserializeResponse from the "unit_id" key.
    /// </summary>
    public long UnitUniqueID { get { return unitUniqueID; } }
    /// <summary>
    /// 経験値
    /// </summary>
    protected int exp;
    /// <summary>
    /// Accumulated experience, compared against the cumulative thresholds from
    /// Utility.NextLevelTotalExp rather than against per-level amounts.
    /// </summary>
    public int Exp { get { return exp; } }
    /// <summary>
    /// ロック状態
    /// </summary>
    protected bool locked;
    /// <summary>
    /// Writable so the lock can be toggled locally; a locked unit fails MaterialCheck.
    /// </summary>
    public bool Locked { get { return locked; } set { this.locked = value; } }

    /// <summary>
    /// Leaves every field at its default with no master data attached, ready to be filled later
    /// through DeserializeResponse.
    /// </summary>
    public UnitData()
    {
    }

    /// <summary>
    /// Assigns every user and core field directly without validation; masterData becomes
    /// UnitCharacter, which later calculations dereference.
    /// </summary>
    public UnitData(long uniqueId, int exp, bool locked, int unitId, int unitType, int level, int hp,
        int attack, int heal, int hpAdd, int attackAdd, int healAdd, int ambition, UnitCharacterData masterData)
    {
        this.unitUniqueID = uniqueId;
        this.exp = exp;
        this.locked = locked;
        this.unitID = unitId;
        this.unitType = unitType;
        this.level = level;
        this.hp = hp;
        this.attack = attack;
        this.heal = heal;
        this.hpAdd = hpAdd;
        this.attackAdd = attackAdd;
        this.healAdd = healAdd;
        this.ambition = ambition;
        this.unitCharacter = masterData;
    }

    /// <summary>
    /// Runs the base parse first, then reads unit_id, exp and locked in that order, returning false
    /// at the first failure; fields read before the failure keep their parsed values.
    /// </summary>
    public override bool DeserializeResponse(Dictionary<string, object> dic)
    {
        if (dic == null)
        {
            return false;
        }
        if (!base.DeserializeResponse(dic))
        {
            return false;
        }
        // The "unit_id" key feeds the unique instance ID here, not the unitID field that the
        // constructor assigns separately.
        if (!JsonConverter.TryParseLong(dic, "unit_id", out this.unitUniqueID))
        {
            return false;
        }
        if (!JsonConverter.TryParseInt(dic, "exp", out this.exp))
        {
            // A missing or unparsable exp forces the field back to 0 before failure is reported.
            this.exp = 0;
            return false;
        }
        if (!JsonConverter.TryParseBool(dic, "locked", out this.locked))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Produces a new instance with identical values but the supplied master data, so the same user
    /// record can be paired with different character data.
    /// </summary>
    public UnitData UnitDataCopy(UnitCharacterData masterData)
    {
        return new UnitData(this.unitUniqueID, this.exp, this.locked, this.unitID, this.unitType, this.level, this.hp,
            this.attack, this.heal, this.hpAdd, this.attackAdd, this.healAdd, this.ambition, masterData);
    }

    /// <summary>
    /// Null sorts before any unit. Higher level comes first: with x at level 10 and y at level 5,
    /// 5.CompareTo(10) is negative, so x precedes y. Ties go to the lower ambition_id, then the
    /// higher UnitID, then the lower unique ID.
    /// </summary>
    public static int CompareByLevel(UnitData x, UnitData y)
    {
        if (x == null && y == null)
        {
            return 0;
        }
        else if (x == null)
        {
            return -1;
        }
        else if (y == null)
        {
            return 1;
        }
        int compareResult = y.Level.CompareTo(x.Level);
        if (compareResult == 0)
        {
            // Tie-breakers after the primary key read master data, so both units need
            // UnitCharacter set even when their levels differ only sometimes.
            compareResult = x.UnitCharacter.CharacterParam.ambition_id.CompareTo(y.UnitCharacter.CharacterParam.ambition_id);
        }
		if (compareResult == 0)
		{
			compareResult = y.UnitID.CompareTo(x.UnitID);
		}
		if (compareResult == 0)
		{
			compareResult = x.UnitUniqueID.CompareTo(y.UnitUniqueID);
		}
		return compareResult;
    }

    /// <summary>
    /// Lower attribute value first, then lower ambition_id, higher UnitID, higher level and finally
    /// lower unique ID; nulls sort first as in the other comparers.
    /// </summary>
    public static int CompareByAttribute(UnitData x, UnitData y)
    {
        if (x == null && y == null)
        {
            return 0;
        }
        else if (x == null)
        {
            return -1;
        }
        else if (y == null)
        {
            return 1;
        }
        int compareResult = x.UnitCharacter.CharacterParam.attribute.CompareTo(y.UnitCharacter.CharacterParam.attribute);
        if (compareResult == 0)
        {
            compareResult = x.UnitCharacter.CharacterParam.ambition_id.CompareTo(y.UnitCharacter.CharacterParam.ambition_id);
        }        
        if (compareResult == 0)
        {
            compareResult = y.UnitID.CompareTo(x.UnitID);
        }
        if (compareResult == 0)
        {
            compareResult = y.Level.CompareTo(x.Level);
        }
        if (compareResult == 0)
        {
            compareResult = x.UnitUniqueID.CompareTo(y.UnitUniqueID);
        }
        return compareResult;
    }

    /// <summary>
    /// Higher rarity first, because y is compared to x; the remaining tie-breakers match
    /// CompareByAttribute.
    /// </summary>
    public static int CompareByRare(UnitData x, UnitData y)
    {
        if (x == null && y == null)
        {
            return 0;
        }
        else if (x == null)
        {
            return -1;
        }
        else if (y == null)
        {
            return 1;
        }
        int compareResult = y.UnitCharacter.CharacterParam.rarity.CompareTo(x.UnitCharacter.CharacterParam.rarity);
        if (compareResult == 0)
        {
            compareResult = x.UnitCharacter.CharacterParam.ambition_id.CompareTo(y.UnitCharacter.CharacterParam.ambition_id);
        }        
        if (compareResult == 0)
        {
            compareResult = y.UnitID.CompareTo(x.UnitID);
        }
        if (compareResult == 0)
        {
            compareResult = y.Level.CompareTo(x.Level);
        }
        if (compareResult == 0)
        {
            compareResult = x.UnitUniqueID.CompareTo(y.UnitUniqueID);
        }
        return compareResult;
    }

    /// <summary>
    /// Higher TotalHp first; TotalHp comes from the base class, so what it sums is decided there.
    /// The tie-breakers match CompareByAttribute.
    /// </summary>
    public static int CompareByHp(UnitData x, UnitData y)
    {
        if (x == null && y == null)
        {
            return 0;
        }
        else if (x == null)
        {
            return -1;
        }
        else if (y == null)
        {
            return 1;
        }
        int compareResult = y.TotalHp.CompareTo(x.TotalHp);
        if (compareResult == 0)
        {
            compareResult = x.UnitCharacter.CharacterParam.ambition_id.CompareTo(y.UnitCharacter.CharacterParam.ambition_id);
        }        
        if (compareResult == 0)
        {
            compareResult = y.UnitID.CompareTo(x.UnitID);
        }
        if (compareResult == 0)
        {
            compareResult = y.Level.CompareTo(x.Level);
        }
        if (compareResult == 0)
        {
            compareResult = x.UnitUniqueID.CompareTo(y.UnitUniqueID);
        }
        return compareResult;
    }

    /// <summary>
    /// Higher TotalAttack first, followed by the same tie-breakers as CompareByAttribute.
    /// </summary>
    public static int CompareByAttack(UnitData x, UnitData y)
    {
        if (x == null && y == null)
        {
            return 0;
        }
        else if (x == null)
        {
            return -1;
        }
        else if (y == null)
        {
            return 1;
        }
        int compareResult = y.TotalAttack.CompareTo(x.TotalAttack);
        if (compareResult == 0)
        {
            compareResult = x.UnitCharacter.CharacterParam.ambition_id.CompareTo(y.UnitCharacter.CharacterParam.ambition_id);
        }        
        if (compareResult == 0)
        {
            compareResult = y.UnitID.CompareTo(x.UnitID);
        }
        if (compareResult == 0)
        {
            compareResult = y.Level.CompareTo(x.Level);
        }
        if (compareResult == 0)
        {
            compareResult = x.UnitUniqueID.CompareTo(y.UnitUniqueID);
        }
        return compareResult;
    }

    /// <summary>
    /// Higher TotalHeal first, followed by the same tie-breakers as CompareByAttribute.
    /// </summary>
    public static int CompareByHeal(UnitData x, UnitData y)
    {
        if (x == null && y == null)
        {
            return 0;
        }
        else if (x == null)
        {
            return -1;
        }
        else if (y == null)
        {
            return 1;
        }
        int compareResult = y.TotalHeal.CompareTo(x.TotalHeal);
        if (compareResult == 0)
        {
            compareResult = x.UnitCharacter.CharacterParam.ambition_id.CompareTo(y.UnitCharacter.CharacterParam.ambition_id);
        }        
        if (compareResult == 0)
        {
            compareResult = y.UnitID.CompareTo(x.UnitID);
        }
        if (compareResult == 0)
        {
            compareResult = y.Level.CompareTo(x.Level);
        }
        if (compareResult == 0)
        {
            compareResult = x.UnitUniqueID.CompareTo(y.UnitUniqueID);
        }
        return compareResult;
    }

    /// <summary>
    /// Higher ambition value first, then ascending ambition_id and the same remaining tie-breakers.
    /// </summary>
    public static int CompareByAmbition(UnitData x, UnitData y)
    {
        if (x == null && y == null)
        {
            return 0;
        }
        else if (x == null)
        {
            return -1;
        }
        else if (y == null)
        {
            return 1;
        }
        int compareResult = y.Ambition.CompareTo(x.Ambition);
        if (compareResult == 0)
        {
            compareResult = x.UnitCharacter.CharacterParam.ambition_id.CompareTo(y.UnitCharacter.CharacterParam.ambition_id);
        }        
        if (compareResult == 0)
        {
            compareResult = y.UnitID.CompareTo(x.UnitID);
        }
        if (compareResult == 0)
        {
            compareResult = y.Level.CompareTo(x.Level);
        }
        if (compareResult == 0)
        {
            compareResult = x.UnitUniqueID.CompareTo(y.UnitUniqueID);
        }
        return compareResult;
    }

    /// <summary>
    /// Lower UnitType first; like attribute, this key is ascending, unlike level, rarity and the
    /// stat totals.
    /// </summary>
    public static int CompareByType(UnitData x, UnitData y)
    {
        if (x == null && y == null)
        {
            return 0;
        }
        else if (x == null)
        {
            return -1;
        }
        else if (y == null)
        {
            return 1;
        }
        int compareResult = x.UnitType.CompareTo(y.UnitType);
        if (compareResult == 0)
        {
            compareResult = x.UnitCharacter.CharacterParam.ambition_id.CompareTo(y.UnitCharacter.CharacterParam.ambition_id);
        }
        if (compareResult == 0)
        {
            compareResult = y.UnitID.CompareTo(x.UnitID);
        }
        if (compareResult == 0)
        {
            compareResult = y.Level.CompareTo(x.Level);
        }
        if (compareResult == 0)
        {
            compareResult = x.UnitUniqueID.CompareTo(y.UnitUniqueID);
        }
        return compareResult;
    }

    /// <summary>
    /// Ascending unique ID only, with nulls first; it reads no master data, so it works on units
    /// without UnitCharacter.
    /// </summary>
    public static int CompareById(UnitData x, UnitData y)
    {
        if (x == null && y == null)
        {
            return 0;
        }
        else if (x == null)
        {
            return -1;
        }
        else if (y == null)
        {
            return 1;
        }
        return x.UnitUniqueID.CompareTo(y.UnitUniqueID);
    }

    /// <summary>
    /// ユニットデータを更新
    /// </summary>
    public void UpdateUnitData(UnitData updateData)
    {
        // A null update is ignored and leaves this instance unchanged.
        if (updateData == null)
        {
            return;
        }
        // Only experience, lock state and the core data are refreshed; the unique ID is never
        // overwritten, even if updateData carries a different one.
        this.exp = updateData.Exp;
        this.locked = updateData.Locked;
        UpdateUnitCoreData(updateData);
    }

    /// <summary>
    /// 素材ユニットチェック
    /// ロック・デッキ編成中の場合は使用不可
    /// </summary>
    public bool MaterialCheck()
    {
        // DataManager is asked on every call, so the result follows current deck membership rather
        // than a stored flag.
        return !Locked && !Singleton<DataManager>.Instance.IsDeckMember(UnitUniqueID);
    }

    /// <summary>
    /// 合成した際に出費する初期入手金額
    /// *個数分の掛け算は考慮しない
    /// </summary>
    public int GetMixedMoney()
    {
        // Scales linearly with level: money_mixed 100 at level 3 gives 300.
        return UnitCharacter.CharacterParam.money_mixed * Level;
    }

    /// <summary>
    /// 合成した際に獲得できる経験値
    /// </summary>
    /// <param name="attribute">隊士の属性</param>
    public int GetGainExp(int attribute)
    {
        // The base gain is gain_exp times level, and a matching attribute multiplies it by 1.5,
        // rounded via Utility.Round. For example, gain_exp 10 at level 3 gives 30, or 45 when the
        // attributes match.
        int gainExp = UnitCharacter.CharacterParam.gain_exp * Level;
        if (UnitCharacter.CharacterParam.attribute == attribute)
        {
            gainExp = Utility.Round(gainExp * 1.5);
        }
        return gainExp;
    }

    /// <summary>
    /// 売却時の獲得金額
    /// * 個数分の掛け算は考慮しない
    /// </summary>
    public int GetSellMoney()
    {
        // Linear in level, like GetMixedMoney.
        return UnitCharacter.CharacterParam.gain_money * Level;
    }

    /// <summary>
    /// ユニット合成時の成長予測値取得
    /// </summary>
    public AttainedParameter GetAttainedParameter(int addExp, List<UnitData> materialUnits)
    {
        // Builds a preview without changing this unit. Any SystemException during the calculation,
        // including a NullReferenceException from a null materialUnits list or missing master
        // data, is caught; the result then has IsError set and holds only the fields filled so
        // far.
        AttainedParameter attainedParameter = new AttainedParameter();
        try
        {
            attainedParameter.Exp = addExp + this.Exp;
            int currentLevel = this.Level;
            double expBase = this.UnitCharacter.CharacterParam.exp_base;
            // Climbs one level per pass while total experience reaches the current level's
            // threshold; at level_max with enough experience, NextExp becomes 0 to mean there is
            // no further level.
            while (true)
            {
                attainedParameter.NextExp = Utility.NextLevelTotalExp(currentLevel, expBase);
                if (attainedParameter.NextExp <= attainedParameter.Exp)
                {
                    if (currentLevel < this.UnitCharacter.CharacterParam.level_max)
                    {
                        currentLevel++;
                        continue;
                    }
                    else
                    {
                        attainedParameter.NextExp = 0;
                    }
                }
                break;
            }
            attainedParameter.Level = currentLevel;
            // prevExp is the threshold that ended the previous level, or 0 at level 1, so
            // NextLevelExp is the width of the attained level's band: a threshold of 160 at level
            // 5 and 100 at level 4 gives 60.
            int prevExp = 0;
            if (currentLevel - 1 > 0)
            {
                prevExp = Utility.NextLevelTotalExp(currentLevel - 1, expBase);
            }
            attainedParameter.NextLevelExp = (attainedParameter.NextExp == 0) ? 0 : attainedParameter.NextExp - prevExp;

            // ステータス共通計算
            if (attainedParameter.Level >= this.UnitCharacter.CharacterParam.level_max)
            {
                // On reaching level_max, the gain is simply the distance from the current base
                // stats to the master maximums.
                attainedParameter.Hp = this.UnitCharacter.UnitParam.hp_max - this.Hp;
                attainedParameter.Attack = this.UnitCharacter.UnitParam.atk_max - this.Attack;
                attainedParameter.Heal = this.UnitCharacter.UnitParam.heal_max - this.Heal;
            }
            else
            {
                // Below the cap, gains are summed level by level from the level after the current
                // one through the attained level, each step taken from
                // Utility.AddtionalParameterValue over the min-to-max spread. When no level is
                // gained, the loop adds nothing.
                int levelMax = this.UnitCharacter.CharacterParam.level_max;
                int hpDiff = this.UnitCharacter.UnitParam.hp_max - this.UnitCharacter.UnitParam.hp_min;
                int attackDiff = this.UnitCharacter.UnitParam.atk_max - this.UnitCharacter.UnitParam.atk_min;
                int healDiff = this.UnitCharacter.UnitParam.heal_max - this.UnitCharacter.UnitParam.heal_min;
                for (int i = this.level + 1; i <= attainedParameter.Level; i++)
                {
                    attainedParameter.Hp += Utility.AddtionalParameterValue(i, hpDiff, levelMax);
                    attainedParameter.Attack += Utility.AddtionalParameterValue(i, attackDiff, levelMax);
                    attainedParameter.Heal += Utility.AddtionalParameterValue(i, healDiff, levelMax);
                }
            }

            // 上昇パラメータ
            attainedParameter.Ambition = this.Ambition;

            // Ambition starts from this unit's own value, so the later cap applies to the combined
            // total. Every material adds its master hp_mixed, atk_mixed and heal_mixed bonuses,
            // but its ambition counts only when its ambition_id matches this unit's.
            foreach (UnitData unit in materialUnits)
            {
                attainedParameter.HpAdd += unit.UnitCharacter.CharacterParam.hp_mixed;
                attainedParameter.AttackAdd += unit.UnitCharacter.CharacterParam.atk_mixed;
                attainedParameter.HealAdd += unit.UnitCharacter.CharacterParam.heal_mixed;

                // 素材の野望が同じ場合上昇
                if (unit.UnitCharacter.CharacterParam.ambition_id == this.UnitCharacter.CharacterParam.ambition_id)
                {
                    attainedParameter.Ambition += unit.Ambition;
                }
            }

            // Reflects the attained level, not the current one.
            attainedParameter.IsLevelMax = (attainedParameter.Level >= this.UnitCharacter.CharacterParam.level_max);

            // 能力値上限チェック
            if (attainedParameter.HpAdd + this.HpAdd > this.UnitCharacter.UnitParam.hp_add_limit)
            {
                // The cap keeps stored bonus plus preview at the limit: with hp_add_limit 100,
                // current HpAdd 90 and materials giving 20, 110 exceeds 100, so HpAdd becomes 10
                // and IsHpAddOver is set. Attack and heal follow the same rule.
                attainedParameter.IsHpAddOver = true;
                attainedParameter.HpAdd = this.UnitCharacter.UnitParam.hp_add_limit - this.HpAdd;
            }

            if (attainedParameter.AttackAdd + this.AttackAdd > this.UnitCharacter.UnitParam.atk_add_limit)
            {
                attainedParameter.IsAttackAddOver = true;
                attainedParameter.AttackAdd = this.UnitCharacter.UnitParam.atk_add_limit - this.AttackAdd;
            }

            if (attainedParameter.HealAdd + this.HealAdd > this.UnitCharacter.UnitParam.heal_add_limit)
            {
                attainedParameter.IsHealAddOver = true;
                attainedParameter.HealAdd = this.UnitCharacter.UnitParam.heal_add_limit - this.HealAdd;
            }

            // 野望上限チェック
            if (attainedParameter.Ambition > DataManager.UNIT_MAX_AMBITION)
            {
                // Ambition here is already a total, so it is clamped to
                // DataManager.UNIT_MAX_AMBITION directly rather than reduced by the stored value.
                attainedParameter.IsAmbitionAddOver = true;
                attainedParameter.Ambition = DataManager.UNIT_MAX_AMBITION;
            }
        }
        catch (SystemException)
        {
            attainedParameter.IsError = true;
        }
        return attainedParameter;
    }

    /// <summary>
    /// 経験値加算時の到達レベルを計算
    /// </summary>
    public int AttainedLevel(int addExp)
    {
        // Repeats the level climb of GetAttainedParameter without building a preview, and stops at
        // level_max however much experience is added. With addExp 0 it returns the current level,
        // unless stored experience already passes the threshold.
        int currentLevel = this.Level;
        int nextExp = addExp + this.Exp;
        int needExp;
        double expBase = this.UnitCharacter.CharacterParam.exp_base;
        while (true)
        {
            needExp = Utility.NextLevelTotalExp(currentLevel, expBase);
            if (needExp <= nextExp)
            {
                if (currentLevel < this.UnitCharacter.CharacterParam.level_max)
                {
                    currentLevel++;
                    continue;
                }
            }
            break;
        }
        return currentLevel;
    }

    /// <summary>
    /// 次のレベルまでに必要な経験値
    /// </summary>
    public int GetNextLevelExp()
    {
        // At or above level_max there is nothing left to earn, so the result is 0.
        if (this.Level >= this.UnitCharacter.CharacterParam.level_max)
        {
            return 0;
        }
        // Clamped at 0, so stored experience past the threshold never shows as a negative
        // remainder.
        return Mathf.Max(Utility.NextLevelTotalExp(this.Level, this.UnitCharacter.CharacterParam.exp_base) - this.Exp, 0);
    }

    /// <summary>
    /// 現在のレベル開始から必要な経験値
    /// </summary>
    public int GetBeforeLevelExp()
    {
        // A unit at level 1, or at a non-positive level, starts its band from 0 experience.
        if (this.Level - 1 <= 0)
        {
            return 0;
        }
        // The previous level's threshold is where the current level's band begins.
        return Mathf.Max(Utility.NextLevelTotalExp(this.Level - 1, this.UnitCharacter.CharacterParam.exp_base), 0);
    }

    /// <summary>
    /// 次のレベルに必要な総経験値を取得
    /// </summary>
    public int GetNextLevelTotalExp()
    {
        if (this.Level >= this.UnitCharacter.CharacterParam.level_max)
        {
            // At or above the cap, the threshold for level_max itself is returned rather than one
            // for a level beyond the cap.
            return Mathf.Max(Utility.NextLevelTotalExp(this.UnitCharacter.CharacterParam.level_max, this.UnitCharacter.CharacterParam.exp_base), 0);
        }
        return Mathf.Max(Utility.NextLevelTotalExp(this.Level, this.UnitCharacter.CharacterParam.exp_base), 0);
    }
}
