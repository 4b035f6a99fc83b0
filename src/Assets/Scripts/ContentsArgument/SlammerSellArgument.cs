/*
 * Carries the unique ids of units chosen for selling. The copy override builds a fresh list, so
 * the copy's selection can change independently.
 */
using System.Collections.Generic;

public class SlammerSellArgument : ContentsArgument
{
	protected List<long> selectUnitList = new List<long>();

	public SlammerSellArgument() {}

	public List<long> SelectUnitList
	{
		get { return selectUnitList; }
		set { selectUnitList = value; }
	}

	public override ContentsArgument ArugumentCopy()
	{
		SlammerSellArgument copyArugument = new SlammerSellArgument();

		copyArugument.Sender = sender;
		// Throws ArgumentNullException if SelectUnitList was set to null.
		copyArugument.SelectUnitList = new List<long>(selectUnitList);

		return copyArugument;
	}
}
