/*
 * Holds one unit's entry in a unit list window, with its selection number, flags for deck
 * membership and base-unit use, and whether the icon is greyed out. The constructor works out the
 * initial disabled state from the content type. Each selection-related setter raises IsUpdate so
 * the view knows to redraw. CompareBySelectNumber gives a sort order that puts selected icons in
 * pick order.
 */
using System;

public class UnitIconData
{
	/// <summary>
	/// Raised by the Disable, SelectNumber and SelectOver setters; nothing here clears it.
	/// </summary>
	protected bool isUpdate;
	/// <summary>
	/// アイコンの非アクティブ化.
	/// </summary>
	protected bool disable;
	/// <summary>
	/// 選択した時の番号.
	/// </summary>
	protected int? selectNumber;
	/// <summary>
	/// 選択数最大時の非アクティブ化.
	/// </summary>
	protected bool selectOver;
	/// <summary>
	/// 現デッキに選ばれているユニットか.
	/// </summary>
	protected bool isDeckMember;
	/// <summary>
	/// ベースユニットに選択できるか.
	/// </summary>
	protected bool isBaseUnit;
	/// <summary>
	/// ユニットデータ.
	/// </summary>
	protected UnitData unit;
	public UnitIconData(ContentTypes contentType, UnitData unitData, bool deckMember, bool baseUnit)
	{
		unit = unitData;
		isDeckMember = deckMember;
		isBaseUnit = baseUnit;
		// At this point SelectNumber is null and SelectOver is false, so the select-limit term in
		// SetIconDisable is false until it is re-evaluated.
		disable = SetIconDisable(contentType);
	}

	public bool IsUpdate
	{
		get
		{
			return isUpdate;
		}
		set
		{
			isUpdate = value;
		}
	}
	public bool Disable
	{
		get
		{
			return disable;
		}
		set
		{
			// Only a real change marks the icon for redraw, whereas SelectNumber and SelectOver
			// mark it on every assignment, even with the same value.
			if (disable != value)
				IsUpdate = true;
			disable = value;
		}
	}
	public int? SelectNumber
	{
		get
		{
			return selectNumber;
		}
		set
		{
			IsUpdate = true;
			selectNumber = value;
		}
	}
	public bool SelectOver
	{
		get
		{
			return selectOver;
		}
		set
		{
			IsUpdate = true;
			selectOver = value;
		}
	}
	public bool IsDeckMember
	{
		get
		{
			return isDeckMember;
		}
	}
	public bool IsBaseUnit
	{
		get
		{
			return isBaseUnit;
		}
	}
	public UnitData Unit
	{
		get
		{
			return unit;
		}
	}
	/// <summary>
	/// Returns the computed state and leaves the field alone; callers assign the result to Disable
	/// to apply it. Content types not listed give false.
	/// </summary>
	public bool SetIconDisable(ContentTypes contentType)
	{
		bool disable = false;
		switch(contentType)
		{
		case ContentTypes.EvolutionBaseSelect:
			disable = (unit.UnitCharacter.UnitParam.evolution_flag != 1); // flagが0だと選択不可.
			break;
		case ContentTypes.SellSlammer:
			// An icon that is already selected stays enabled when the limit is reached, so the
			// user can still deselect it.
			disable = (unit.Locked || isDeckMember || (!SelectNumber.HasValue && SelectOver));
			break;
		case ContentTypes.MixedSelect:
			disable = (unit.Locked || isDeckMember || (!SelectNumber.HasValue && SelectOver) || isBaseUnit);
			break;
		}
		return disable;
	}
	/// <summary>
	/// Order: null entries first, then unselected icons, then selected ones by ascending number;
	/// for example, unselected, 2 and 1 sort to unselected, 1, 2.
	/// </summary>
	public static int CompareBySelectNumber(UnitIconData x, UnitIconData y)
	{
		if(x == null && y == null)
			return 0;
		if(x == null)
			return -1;
		if(y == null)
			return 1;
		
		if(!x.SelectNumber.HasValue && !y.SelectNumber.HasValue)
			return 0;
		if(!x.SelectNumber.HasValue)
			return -1;
		if(!y.SelectNumber.HasValue)
			return 1;
		return x.SelectNumber.Value.CompareTo(y.SelectNumber.Value);
	}
}
