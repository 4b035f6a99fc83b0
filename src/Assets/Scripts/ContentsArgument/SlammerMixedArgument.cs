/*
 * Carries the base unit unique id, the material unit ids and a scroll position. It overrides the
 * copy so a duplicate stands apart from its source.
 */
using System.Collections.Generic;

public class SlammerMixedArgument : ContentsArgument
{
	protected long baseUnitUniqueId;

	protected List<long> materialUnitList = new List<long>();

	protected float scrollBarValue = 1f;

	public SlammerMixedArgument() {}

	public long BaseUnitUniqueId
	{
		get { return baseUnitUniqueId; }
		set { baseUnitUniqueId = value; }
	}

	public List<long> MaterialUnitList
	{
		get { return materialUnitList; }
		set { materialUnitList = value; }
	}

	public float ScrollBarValue
	{
		get { return scrollBarValue; }
		set { scrollBarValue = value; }
	}

	public override ContentsArgument ArugumentCopy()
	{
		SlammerMixedArgument copyArugument = new SlammerMixedArgument();

		copyArugument.Sender = sender;
		copyArugument.BaseUnitUniqueId = baseUnitUniqueId;
		// A new list is built, so adding or removing materials on the copy leaves this list
		// unchanged. If MaterialUnitList was set to null, this constructor throws
		// ArgumentNullException.
		copyArugument.MaterialUnitList = new List<long>(materialUnitList);
		copyArugument.ScrollBarValue = scrollBarValue;

		return copyArugument;
	}
}
