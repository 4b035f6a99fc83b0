/*
 * Carries quest selection state: area, school and event ids that default to zero, and quest, event
 * quest and helper ids that stay null until set. It also holds a deck number and an event banner
 * sprite.
 */
using UnityEngine;

public class QuestListArgument : ContentsArgument
{
	protected int areaId;
	
	protected int schoolId;
	
	protected int eventId;

	/// <summary>
	/// Nullable, so having no quest chosen differs from an id of zero.
	/// </summary>
	protected int? questId;

	protected int? eventQuestId;

	protected int? helperId;

	protected int deckNo;

	/// <summary>
	/// イベントバナーの画像
	/// </summary>
	protected Sprite eventBannerImage;
	
	public QuestListArgument () {}
	
	public int AreaId
	{
		get{ return areaId; }
		set{ areaId = value; }
	}
	
	public int SchoolId
	{
		get{ return schoolId; }
		set{ schoolId = value; }
	}
	
	public int EventId
	{
		get{ return eventId; }
		set{ eventId = value; }
	}

	public int? QuestId
	{
		get{ return questId; }
		set{ questId = value; }
	}

	public int? EventQuestId
	{
		get{ return eventQuestId; }
		set{ eventQuestId = value; }
	}

	public int? HelperId
	{
		get{ return helperId; }
		set{ helperId = value; }
	}

	public int DeckNo
	{
		get{ return deckNo; }
		set{ deckNo = value; }
	}
	
	public Sprite EventBannerImage
	{
		get{ return eventBannerImage; }
		set{ eventBannerImage = value; }
	}
}
