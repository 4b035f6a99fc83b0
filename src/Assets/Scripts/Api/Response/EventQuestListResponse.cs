/*
 * Parses an event quest list API response into a list of EventData, each holding its own list of
 * EventQuestData, and can copy events with master data attached.
 * EventQuestListResponse.DeserializeResponse walks "quest_list" and hands each row and its
 * position to EventData.DeserializeResponse, which walks "quest" the same way into
 * EventQuestData.DeserializeResponse. At each level, parsing stops at the first row that fails and
 * reports false, keeping the rows already parsed. The copy methods build new objects and look up
 * quest master data through DataManager. CompareByIndex gives both data types the same ordering.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// One event from the response: its id, remaining time, quests and master parameters, which only
/// the full constructor, and so EventDataCopy, fills in.
/// </summary>
[System.Serializable] public class EventData
{
	public EventData()
	{
	}

	public EventData( int index, int eventId, int restTime, List<EventQuestData> questList, Entity_EventMaster.Param masterData )
	{
		this.index = index;
		this.eventID = eventId;
		this.restTime = restTime;
		this.questList = questList;
		this.masterData = masterData;
	}

	public int Index { get { return this.index; } }
	public int EventID { get { return this.eventID; } }
	public int RestTime { get { return this.restTime; } }
	public List<EventQuestData> QuestList { get { return this.questList; } }
	public Entity_EventMaster.Param MasterData { get { return this.masterData; } }
	
	/// <summary>
	/// Fills this event from one row. index is the row's position and is stored before any field is
	/// checked, so it stays even when parsing fails. Returns false when the row is null, event_id
	/// or rest_time is missing or not an int, the "quest" key is absent, or any quest row fails. A
	/// "quest" value that is not a list yields true with an empty quest list.
	/// </summary>
	public virtual bool DeserializeResponse( Dictionary<string, object> dic, int index )
	{
		if( dic == null ) {
			return false;
		}

		this.index = index;

		if( ! JsonConverter.TryParseInt( dic, "event_id", out this.eventID ) ) {
			return false;
		}
		
		if( ! JsonConverter.TryParseInt( dic, "rest_time", out this.restTime ) ) {
			return false;
		}
		
		bool ret = true;
		this.questList = new List<EventQuestData>();
		if( dic.ContainsKey( "quest" ) ) {
			IList list = dic[ "quest" ] as IList;
			if( list != null ) {
				// cnt only advances on success, but a failure also ends the loop, so each stored
				// quest's index equals its position: rows 0, 1, 2 get indexes 0, 1, 2.
				int cnt = 0;
				foreach( object row in list ) {
					EventQuestData questData = new EventQuestData();
					if( questData.DeserializeResponse( row as Dictionary<string, object>, cnt ) ) {
						this.questList.Add( questData );
						cnt++;
					} else {
						ret = false;
						break;
					}
				}
			}
		} else {
			ret = false;
		}

		return ret;
	}

	/// <summary>
	/// Builds a new event from fresh quest copies and the given master. Any quest whose master
	/// lookup returns null is left out, so the copy can hold fewer quests than this event.
	/// </summary>
	public EventData EventDataCopy( Entity_EventMaster.Param master )
	{
		List<EventQuestData> copyQuest = new List<EventQuestData>();
		foreach(var item in questList)
		{
			var questCopy = item.EventQuestDataCopy();
			if(questCopy!=null)
				copyQuest.Add(questCopy);
		}

		return new EventData( this.index, this.eventID, this.restTime, copyQuest, master );
	}
	
	/// <summary>
	/// Null entries sort first, then higher Index before lower, with ties broken by ascending
	/// EventID. For example, indexes 0, 2, 1 sort as 2, 1, 0.
	/// </summary>
	public static int CompareByIndex( EventData x, EventData y )
	{
		if( x == null && y == null ) {
			return 0;
		}
		
		if( x == null ) {
			return -1;
		}
		
		if( y == null ) {
			return 1;
		}
		
		int ret = y.Index.CompareTo( x.Index );
		if( ret == 0 ) {
			return x.EventID.CompareTo( y.EventID );
		}
		
		return ret;
	}

	protected	int					index;
	protected	int					eventID;
	protected	int					restTime;
	protected	Entity_EventMaster.Param	masterData;
	protected	List<EventQuestData>		questList = new List<EventQuestData>();
}

/// <summary>
/// One quest of an event: the stamina it needs, its best achievement, its clear flag and, once
/// copied, its quest master parameters.
/// </summary>
[System.Serializable] public class EventQuestData
{
	public EventQuestData()
	{
	}
	
	public EventQuestData( int index, int questId, int stamina, QuestAchievementTypes achieve, bool clear, Entity_EventQuestMaster.Param questMaster )
	{
		this.index = index;
		this.questID = questId;
		this.needStamina = stamina;
		this.achievement = achieve;
		this.isClear = clear;
		this.questMasterData = questMaster;
	}
	
	public int Index { get { return this.index; } }
	public int QuestID { get { return this.questID; } }
	public int NeedStamina { get { return this.needStamina; } }
	public QuestAchievementTypes Achievement { get { return this.achievement; } }
	public bool IsClear { get { return this.isClear; } }
	public Entity_EventQuestMaster.Param QuestMasterData { get { return this.questMasterData; } }

	/// <summary>
	/// Follows the same pattern as the event parser. index is set first, then quest_id,
	/// need_stamina, achievement and is_clear must all be present and parse. Otherwise it returns
	/// false and leaves the fields read so far in place.
	/// </summary>
	public virtual bool DeserializeResponse( Dictionary<string, object> dic, int index )
	{
		if( dic == null ) {
			return false;
		}

		this.index = index;

		if( ! JsonConverter.TryParseInt( dic, "quest_id", out this.questID ) ) {
			return false;
		}
		
		if( ! JsonConverter.TryParseInt( dic, "need_stamina", out this.needStamina ) ) {
			return false;
		}
		
		int tempAchieve = -1;
		if( ! JsonConverter.TryParseInt( dic, "achievement", out tempAchieve ) ) {
			return false;
		}
		// The raw integer becomes a QuestAchievementTypes value through NLEnumUtility rather than
		// a direct cast.
		this.achievement = NLEnumUtility.GetQuestAchievementType( tempAchieve );
		
		if( ! JsonConverter.TryParseBool( dic, "is_clear", out this.isClear ) ) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns null when DataManager has no event quest master for this QuestID. EventDataCopy
	/// drops such quests.
	/// </summary>
	public EventQuestData EventQuestDataCopy()
	{
		Entity_EventQuestMaster.Param master = DataManager.Instance.GetEventQuestValueOfId(this.QuestID);
		if(master == null)
			return null;

		return new EventQuestData(this.index, this.questID, this.needStamina, this.achievement, this.isClear, master );
	}

	public void QuestClear()
	{
		this.isClear = true;
	}

	public void UpdateAchievement(QuestAchievementTypes clearAchievement)
	{
		// Keeps the higher of the stored and the given achievement by the enum's underlying order,
		// so a lower result never replaces a better one.
		this.achievement = (this.achievement < clearAchievement) ? clearAchievement : this.achievement;
	}

	/// <summary>
	/// Uses the same ordering as EventData.CompareByIndex, with QuestID as the tiebreak.
	/// </summary>
	public static int CompareByIndex( EventQuestData x, EventQuestData y )
	{
		if( x == null && y == null ) {
			return 0;
		}
		
		if( x == null ) {
			return -1;
		}
		
		if( y == null ) {
			return 1;
		}
		
		int ret = y.Index.CompareTo( x.Index );
		if( ret == 0 ) {
			return x.QuestID.CompareTo( y.QuestID );
		}
		
		return ret;
	}

	protected	int					index;
	protected	int					questID;
	protected	int					needStamina;
	protected	QuestAchievementTypes	achievement;
	protected	bool					isClear;
	protected	Entity_EventQuestMaster.Param	questMasterData;
}

public class EventQuestListResponse : APIResponse
{
	public EventQuestListResponse()
	{
	}

	public List<EventData> EventList { get { return this.eventList; } }

	/// <summary>
	/// After the base class parses the common fields, an NG result returns true without touching
	/// eventList, so the list keeps its previous contents. Otherwise the list is rebuilt. A missing
	/// "quest_list" key or a failing event row makes the result false, and a failing row stops the
	/// walk with the earlier events kept.
	/// </summary>
	public override bool DeserializeResponse( Dictionary<string, object> dic )
	{
		if( ! base.DeserializeResponse( dic ) ) {
			return false;
		}

		if( this.ResultCode == APIResultCode.NG ) {
			return true;
		}
		
		bool ret = true;
		this.eventList = new List<EventData>();
		
		if( dic.ContainsKey( "quest_list" ) ) {
			IList list = dic[ "quest_list" ] as IList;
			if( list != null ) {
				int cnt = 0;
				foreach( object row in list ) {
					EventData eventData = new EventData();
					if( eventData.DeserializeResponse( row as Dictionary<string, object>, cnt ) ) {
						this.eventList.Add( eventData );
						cnt++;
					} else {
						ret = false;
						break;
					}
				}
			}
		} else {
			ret = false;
		}

		return ret;
	}

	/// <summary>
	/// Renders a debug text of the parsed response. The event and quest section is written only
	/// when the result code is OK.
	/// </summary>
	public override string OutputText()
	{
		StringBuilder sb = new StringBuilder();
		
		sb.AppendLine( string.Format( "{0}[", GetType().Name ) );
		sb.AppendLine( base.OutputText() );
		
		if( ResultCode == APIResultCode.OK ) {
			sb.AppendLine( string.Format( "{0}:[", "quest_list" ) );
			sb.Append( "{" );
			foreach( var event_ in this.EventList )
			{
				sb.Append( string.Format( "{0}:{1},", "event_id", event_.EventID ) );
				sb.AppendLine( string.Format( "{0}:{1},", "rest_time", event_.RestTime ) );
				sb.Append( string.Format( "{0}:[", "quest" ) );
				sb.Append( "{" );
				foreach( var quest_ in event_.QuestList )
				{
					sb.Append( string.Format( "{0}:{1},", "quest_id", quest_.QuestID ) );
					sb.Append( string.Format( "{0}:{1},", "need_stamina", quest_.NeedStamina ) );
					sb.Append( string.Format( "{0}:{1},", "achievement", System.Enum.GetName( typeof(QuestAchievementTypes), quest_.Achievement ) ) );
					sb.Append( string.Format( "{0}:{1}", "is_clear", quest_.IsClear.ToString() ) );
				}
				sb.AppendLine( "}]" );
			}
			sb.Append( "}]" );
		}
		
		sb.AppendLine( "]" );
		
		return sb.ToString();
	}

	/// <summary>
	/// The test dictionary holds only result and error_cd, with no "quest_list". If the base parse
	/// succeeds and the code is not NG, the missing key makes DeserializeResponse return false.
	/// </summary>
	public override bool SetTestData()
	{
		base.SetTestData();
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "result", 1 );
		dic.Add( "error_cd", "E0002" );
		return DeserializeResponse( dic );
	}

	/// <summary>
	/// Starts empty so EventList is not null before any response is parsed.
	/// </summary>
	protected	List<EventData>	eventList = new List<EventData>();
}
