/*
 * Builds UnitData straight from hand-made master rows, with no game running. It checks stats,
 * level and experience, money values, the fusion forecast and the sort comparers. Master makes the
 * rows and Unit wraps them, so every number asserted below follows from the figures in Master.
 */
using System.Collections.Generic;
using Xunit;

// The unit rules that the list, fusion and sale screens rest on, from the master rows.
public class UnitDataTests
{
	static UnitCharacterData Master(int id, int ambition = 1, int hpMixed = 30, int hpAddLimit = 50)
	{
		var unit = new Entity_UnitMaster.Param { mst_unit_id = id, character_id = id, hp_min = 100, hp_max = 1000, atk_min = 10, atk_max = 100, heal_min = 10, heal_max = 100, hp_add_limit = hpAddLimit, atk_add_limit = 99, heal_add_limit = 99 };
		var character = new Entity_CharacterMaster.Param { character_id = id, ambition_id = ambition, level_max = 10, exp_base = 2.0, money_mixed = 100, gain_exp = 10, gain_money = 50, hp_mixed = hpMixed, attribute = 2 };
		return new UnitCharacterData(id, unit, character, new Entity_TypeMaster.Param(), new Entity_SkillMaster.Param());
	}

	static UnitData Unit(long unique, int id, int level, int exp = 0, int ambition = 0, UnitCharacterData master = null)
	{
		// The stats checked below are filled in by UpdateFromMasterParameter after construction.
		var u = new UnitData(unique, exp, false, id, 0, level, 0, 0, 0, 0, 0, 0, ambition, master ?? Master(id));
		u.UpdateFromMasterParameter();
		return u;
	}

	[Fact]
	public void StatsAndLevelFollowTheMasterRows()
	{
		Assert.Equal(100, Unit(1, 1, 1).Hp);
		// Level 2 gives 120, not the 200 that even steps from 100 to 1000 over nine levels would
		// give, so hp does not rise in a straight line.
		Assert.Equal(120, Unit(2, 1, 2).Hp);
		Assert.Equal(1000, Unit(3, 1, 10).Hp);
		Assert.True(Unit(3, 1, 10).IsLevelMax());
		Assert.Equal(7, Unit(4, 1, 1).GetNextLevelExp());
		Assert.Equal(0, Unit(5, 1, 10).GetNextLevelExp());
		Assert.Equal(3, Unit(6, 1, 1).AttainedLevel(49));
		// At level 3 the sale price is 150 and the fusion cost is 300, equal to 3 × gain_money 50
		// and 3 × money_mixed 100. Gained experience is 30 for an argument of 1 and 45 for 2.
		Assert.Equal(150, Unit(7, 1, 3).GetSellMoney());
		Assert.Equal(300, Unit(7, 1, 3).GetMixedMoney());
		Assert.Equal(30, Unit(7, 1, 3).GetGainExp(1));
		Assert.Equal(45, Unit(7, 1, 3).GetGainExp(2));
		Assert.Equal(0, Utility.AddtionalParameterValue(1, 900, 1));   // a unit of one level grows nothing
	}

	[Fact]
	public void TheFusionForecastStopsAtTheLimits()
	{
		UnitData baseUnit = Unit(1, 1, 1, ambition: 90);
		// Ambitions 90 + 6 + 7 already pass 99, and the third material has another ambition_id, so
		// the forecast caps at 99. Three materials with hp_mixed 30 give 90, which is above
		// hp_add_limit 50.
		var materials = new List<UnitData> { Unit(2, 2, 1, ambition: 6), Unit(3, 3, 1, ambition: 7), Unit(4, 4, 1, ambition: 50, master: Master(4, ambition: 2)) };

		AttainedParameter p = baseUnit.GetAttainedParameter(49, materials);
		Assert.False(p.IsError);
		Assert.Equal(3, p.Level);
		Assert.Equal(102, p.NextLevelExp);
		Assert.Equal(60, p.Hp);
		Assert.Equal(50, p.HpAdd);
		Assert.True(p.IsHpAddOver);
		Assert.Equal(99, p.Ambition);
		Assert.True(p.IsAmbitionAddOver);
		Assert.True(p.IsLimitOver);

		AttainedParameter small = baseUnit.GetAttainedParameter(1, new List<UnitData> { Unit(5, 5, 1) });
		Assert.Equal(1, small.Level);
		Assert.False(small.IsLimitOver);

		// A huge experience gain with no materials stops at level_max 10.
		AttainedParameter max = baseUnit.GetAttainedParameter(1000000, new List<UnitData>());
		Assert.Equal(10, max.Level);
		Assert.True(max.IsLevelMax);
		Assert.Equal(900, max.Hp);
	}

	[Fact]
	public void TheSortsPutTheStrongestFirst()
	{
		var units = new List<UnitData> { Unit(1, 5, 2), Unit(2, 3, 9), Unit(3, 7, 2), Unit(4, 7, 2) };
		units.Sort(UnitData.CompareByLevel);
		// Level 9 comes first, and among the level 2 units character 7 comes before 5. List.Sort
		// is not stable, so putting 3 before 4 rests on the comparer.
		Assert.Equal(new long[] { 2, 3, 4, 1 }, units.ConvertAll(u => u.UnitUniqueID));

		units.Sort(UnitData.CompareByHp);
		Assert.Equal(2, units[0].UnitUniqueID);
		units.Add(null);
		units.Sort(UnitData.CompareById);
		// CompareById accepts null and sorts it to the front.
		Assert.Null(units[0]);
	}
}
