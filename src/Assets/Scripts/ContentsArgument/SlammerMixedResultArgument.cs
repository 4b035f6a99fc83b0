/*
 * Carries a unit mix result: the base unit unique id, a result type number, whether a level up
 * happened, and a list of material ids that starts empty.
 */
using System.Collections.Generic;

public class SlammerMixedResultArgument : ContentsArgument
{
	protected long baseUnitUniqueId;
	protected int resultType;
	protected bool isLevelup;

	protected List<int> materialList = new List<int>();

	public SlammerMixedResultArgument() {}

	public long BaseUnitUniqueId
	{
		get { return baseUnitUniqueId; }
		set { baseUnitUniqueId = value; }
	}

	public List<int> MaterialList
	{
		get { return materialList; }
		set { materialList = value; }
	}

	public int ResultType
	{
		get { return resultType; }
		set { resultType = value; }
	}

	public bool IsLevelup
	{
		get { return isLevelup; }
		set { isLevelup = value; }
	}
}
