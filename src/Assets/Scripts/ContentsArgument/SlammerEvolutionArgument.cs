/*
 * Carries the state of an evolution step: base and evolved unit unique ids, the base character id,
 * a scroll position and a list of material ids.
 */
using System.Collections.Generic;

public class SlammerEvolutionArgument : ContentsArgument
{
	protected long baseUnitUniqueId;

	protected long evolutionUnitUniqueId;

	protected int baseUnitCharacterId;

	/// <summary>
	/// Defaults to 1 until a caller sets it.
	/// </summary>
	protected float scrollBarValue = 1f;

	/// <summary>
	/// A copy made with the inherited ArugumentCopy keeps only Sender, not this list or the ids.
	/// </summary>
	protected List<int> materialList = new List<int> ();

	public SlammerEvolutionArgument () {}

	public long BaseUnitUniqueId
	{
		get{ return baseUnitUniqueId; }
		set{ baseUnitUniqueId = value; }
	}
	
	public long EvolutionUnitUniqueId
	{
		get{ return evolutionUnitUniqueId; }
		set{ evolutionUnitUniqueId = value; }
	}

	public float ScrollBarValue
	{
		get { return scrollBarValue; }
		set { scrollBarValue = value; }
	}

	public int BaseUnitCharacterId
	{
		get{ return baseUnitCharacterId; }
		set{ baseUnitCharacterId = value; }
	}

	public List<int> MaterialList
	{
		get { return materialList; }
		set { materialList = value; }
	}
	
}
