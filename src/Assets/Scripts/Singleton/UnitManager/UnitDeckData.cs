/*
 * Models one numbered deck with three unit slots and a leader slot marker. Slots are filled either
 * from UnitData objects or by looking up unit IDs in DataManager, and the ID-based path sets the
 * leader to the first filled slot. UpdateDeckUnit edits a slot in place, swapping rather than
 * duplicating a unit already in the deck. ReplaceDeckUnit overwrites a matching slot, while
 * EquealDeck, IsDeckMember and the totals read the slots by unique ID.
 */
using UnityEngine;

[System.Serializable]
public class UnitDeckData
{
	protected int				deckNo;
	
	protected UnitData unit1;
	protected UnitData unit2;
	protected UnitData unit3;
	
	/// <summary>
	/// Set only by construction, SetDeckData and Reset; later slot edits do not move it.
	/// </summary>
	protected DeckLeaderTypes	leaderType;
	
	public UnitDeckData( int no, long? unit1Id, long? unit2Id, long? unit3Id, long? leaderId )
	{
		deckNo = no;
		SetDeckData( unit1Id, unit2Id, unit3Id, leaderId );
	}

	public UnitDeckData( int no, DeckData deckData )
	{
		deckNo = no;
		SetDeckData( deckData );
	}
	
	public UnitDeckData( int no, UnitData u1, UnitData u2, UnitData u3 )
	{
		deckNo = no;
		unit1 = u1;
		unit2 = u2;
		unit3 = u3;
		// The leader is Unit1 here even when u1 is null.
		leaderType = DeckLeaderTypes.Unit1;
	}
	#region Get/Set
	
	public int DeckNo
	{
		get{ return deckNo; }
	}
	
	public UnitData Unit1
	{
		get{ return unit1; }
	}
	
	public UnitData Unit2
	{
		get{ return unit2; }
	}
	
	public UnitData Unit3
	{
		get{ return unit3; }
	}
	
	public DeckLeaderTypes	LeaderType
	{
		get{ return leaderType; }
	}
	
	/// <summary>
	/// デッキが全員空かどうか
	/// </summary>
	/// <value><c>true</c> if this instance is empty deck; otherwise, <c>false</c>.</value>
	public bool IsEmptyDeck
	{
		get
		{
			return ( unit1 == null && unit2 == null && unit3 == null );
		}
	}

	#endregion
	
	#region Public

	/// <summary>
	/// デッキデータをコピー
	/// </summary>
	/// <returns>The unit deck data copy.</returns>
	public UnitDeckData UnitDeckDataCopy()
	{
		long? unit1Id;
		long? unit2Id;
		long? unit3Id;
		unit1Id = null;
		unit2Id = null;
		unit3Id = null;
		if( unit1 != null )
		{
			unit1Id = unit1.UnitUniqueID;
		}
		if( unit2 != null )
		{
			unit2Id = unit2.UnitUniqueID;
		}
		if( unit3 != null )
		{
			unit3Id = unit3.UnitUniqueID;
		}
		// The copy is rebuilt from unique IDs, so its units are fetched again from DataManager and
		// its leader is derived again from the filled slots instead of being copied.
		return new UnitDeckData( deckNo, unit1Id, unit2Id, unit3Id, unit1Id );
	}
	
	/// <summary>
	/// 指定したデッキにユニットデータを設定
	/// </summary>
	/// <param name="deckData">Deck data.</param>
	private void SetDeckData( long? unit1Id, long? unit2Id, long? unit3Id, long? leaderId )
	{
		// A null ID empties its slot; a present ID is resolved through DataManager and the result
		// is stored as returned.
		if( unit1Id.HasValue )
		{
			unit1 = Singleton<DataManager>.Instance.GetUnitDataOfId( unit1Id.Value );
		}
		else
		{
			unit1 = null;
		}
		
		if( unit2Id.HasValue )
		{
			unit2 = Singleton<DataManager>.Instance.GetUnitDataOfId( unit2Id.Value );
		}
		else
		{
			unit2 = null;
		}

		if( unit3Id.HasValue )
		{
			unit3 = Singleton<DataManager>.Instance.GetUnitDataOfId( unit3Id.Value );
		}
		else
		{
			unit3 = null;
		}

		// 各ユニットIDはあるのにLeaderIDが指定されていないパターンがあるので、調整。
		leaderType = DeckLeaderTypes.Unit1;
		// The leader defaults to Unit1 and moves only when slot 1 is empty, e.g. slots (empty, A,
		// B) give Unit2 and (empty, empty, B) give Unit3; a deck with every slot empty stays
		// Unit1.
		if( unit1 == null )
		{
			if( unit2 != null )
			{
				leaderType = DeckLeaderTypes.Unit2;
			}
			else if( unit3 != null )
			{
				leaderType = DeckLeaderTypes.Unit3;
			}
		}
	}
	
	public void SetDeckData( DeckData deckData )
	{
		// A null deck clears every slot, the same as Reset.
		if( deckData == null )
		{
			unit1 = null;
			unit2 = null;
			unit3 = null;
			leaderType = DeckLeaderTypes.Unit1;
		} else {
			SetDeckData( deckData.Member1, deckData.Member2, deckData.Member3, deckData.Leader );
		}
	}

	/// <summary>
	/// Updates the deck unit.
	/// </summary>
	/// <param name="deckUnitType">Deck unit type.</param>
	/// <param name="uniqueId">Unique identifier.</param>
	public void UpdateDeckUnit( DeckUnitTypes deckUnitType, long uniqueId )
	{
		// Placing a unit that already sits in another slot swaps those two slots so it never
		// appears twice, e.g. Main with the Sub2 unit's ID exchanges slots 1 and 3; placing it in
		// its own slot does nothing. The leader marker is not updated.
		switch( deckUnitType )
		{
		case DeckUnitTypes.Main:
		{
			if( EqualMainUnit( uniqueId ) == false )
			{
				if( EqualSub1Unit( uniqueId ) )
				{
					SwapUnit( ref unit1, ref unit2 );
				}
				else if( EqualSub2Unit( uniqueId ) )
				{
					SwapUnit( ref unit1, ref unit3 );
				}
				else
				{
					// Only a unit not yet in the deck is fetched from DataManager.
					unit1 = Singleton<DataManager>.Instance.GetUnitDataOfId( uniqueId );
				}
			}
			break;
		}
		case DeckUnitTypes.Sub1:
		{
			if( EqualSub1Unit( uniqueId ) == false )
			{
				if( EqualMainUnit( uniqueId ) )
				{
					SwapUnit( ref unit1, ref unit2 );
				}
				else if( EqualSub2Unit( uniqueId ) )
				{
					SwapUnit( ref unit2, ref unit3 );
				}
				else
				{
					unit2 = Singleton<DataManager>.Instance.GetUnitDataOfId( uniqueId );
				}
			}
			break;
		}
		case DeckUnitTypes.Sub2:
		{
			if( EqualSub2Unit( uniqueId ) == false )
			{
				if( EqualMainUnit( uniqueId ) )
				{
					SwapUnit( ref unit1, ref unit3 );
				}
				else if( EqualSub1Unit( uniqueId ) )
				{
					SwapUnit( ref unit2, ref unit3 );
				}
				else
				{
					unit3 = Singleton<DataManager>.Instance.GetUnitDataOfId( uniqueId );
				}
			}
			break;
		}
		}
	}
	
	/// <summary>
	/// デッキリストにあるユニットを置き換える。
	/// </summary>
	/// <param name="beforeId">Before identifier.</param>
	/// <param name="replaceUnit">Replace unit.</param>
	public void ReplaceDeckUnit( long beforeId, UnitData replaceUnit )
	{
		// Only the first slot, in order 1 to 3, that holds beforeId is replaced; with no match the
		// deck is unchanged.
		if( unit1 != null && unit1.UnitUniqueID == beforeId )
		{
			unit1 = replaceUnit;
			return;
		}
		if( unit2 != null && unit2.UnitUniqueID == beforeId )
		{
			unit2 = replaceUnit;
			return;
		}
		if( unit3 != null && unit3.UnitUniqueID == beforeId )
		{
			unit3 = replaceUnit;
			return;
		}
	}
	
	/// <summary>
	/// デッキデータを初期化する
	/// </summary>
	public void Reset()
	{
		unit1 = null;
		unit2 = null;
		unit3 = null;
		leaderType = DeckLeaderTypes.Unit1;
	}

	/// <summary>
	/// デッキに存在しているかどうか
	/// </summary>
	/// <returns><c>true</c>, if deck member was ised, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	public bool IsDeckMember( long	id )
	{
		if( unit1 != null && unit1.UnitUniqueID == id )
		{
			return true;
		}
		if( unit2 != null && unit2.UnitUniqueID == id )
		{
			return true;
		}
		if( unit3 != null && unit3.UnitUniqueID == id )
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// デッキ内ユニットのHP総合値
	/// </summary>
	/// <returns>The hp.</returns>
	public int TotalHp()
	{
		// Empty slots add nothing, so an empty deck totals 0; TotalAmbition below sums the same
		// way.
		int totalHp = 0;
		if( unit1 != null )
		{
			totalHp += unit1.TotalHp;
		}
		if( unit2 != null )
		{
			totalHp += unit2.TotalHp;
		}
		if( unit3 != null )
		{
			totalHp += unit3.TotalHp;
		}
		return totalHp;
	}

	/// <summary>
	/// デッキ内ユニットの野望値総合
	/// </summary>
	/// <returns>The ambition.</returns>
	public int TotalAmbition()
	{
		int totalAmb = 0;
		if( unit1 != null )
		{
			totalAmb += unit1.Ambition;
		}
		if( unit2 != null )
		{
			totalAmb += unit2.Ambition;
		}
		if( unit3 != null )
		{
			totalAmb += unit3.Ambition;
		}
		return totalAmb;
	}

	/// <summary>
	/// デッキが一緒かどうか
	/// </summary>
	/// <returns><c>true</c>, if equeal deck was equealed, <c>false</c> otherwise.</returns>
	/// <param name="deckData">Deck data.</param>
	public bool EquealDeck( UnitDeckData deckData )
	{
		// Compares the deck number and each slot's unique ID position by position; the same units
		// in another order count as different, and the leader marker is not compared.
		if( deckData == null )
		{
			return false;
		}

		if( deckNo != deckData.DeckNo )
		{
			return false;
		}

		if( unit1 == null )
		{
			if( deckData.Unit1 != null )
			{
				return false;
			}
		}
		else
		{
			if( deckData.Unit1 == null )
			{
				return false;
			}
			if( unit1.UnitUniqueID != deckData.Unit1.UnitUniqueID )
			{
				return false;
			}
		}

		if( unit2 == null )
		{
			if( deckData.Unit2 != null )
			{
				return false;
			}
		}
		else
		{
			if( deckData.Unit2 == null )
			{
				return false;
			}
			if( unit2.UnitUniqueID != deckData.Unit2.UnitUniqueID )
			{
				return false;
			}
		}

		if( unit3 == null )
		{
			if( deckData.Unit3 != null )
			{
				return false;
			}
		}
		else
		{
			if( deckData.Unit3 == null )
			{
				return false;
			}
			if( unit3.UnitUniqueID != deckData.Unit3.UnitUniqueID )
			{
				return false;
			}
		}
		return true;
	}

	#endregion
	
	#region Private
	/// <summary>
	/// 該当しているデッキユニットかどうか
	/// </summary>
	/// <returns><c>true</c>, if main unit was equealed, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	protected bool EqualMainUnit( long id )
	{
		// An empty slot never matches, whatever the ID.
		return ( unit1 != null && unit1.UnitUniqueID == id );
	}
	
	protected bool EqualSub1Unit( long id )
	{
		return ( unit2 != null && unit2.UnitUniqueID == id );
	}
	
	protected bool EqualSub2Unit( long id )
	{
		return ( unit3 != null && unit3.UnitUniqueID == id );
	}
	
	/// <summary>
	/// Exchanges the references held in two slot fields in place through ref.
	/// </summary>
	protected void SwapUnit( ref UnitData x, ref UnitData y )
	{
		UnitData temp = x;
		x = y;
		y = temp;
	}
	#endregion
}
