/*
 * Carries optional area, school and event ids. Each is nullable, so null means not given, which is
 * distinct from an id of zero.
 */
using UnityEngine;

public class QuestHelperArgument : ContentsArgument
{
	protected int? areaId;
	
	protected int? schoolId;
	
	protected int? eventId;
	
	public QuestHelperArgument () {}
	
	public int? AreaId
	{
		get{ return areaId; }
		set{ areaId = value; }
	}
	
	public int? SchoolId
	{
		get{ return schoolId; }
		set{ schoolId = value; }
	}
	
	public int? EventId
	{
		get{ return eventId; }
		set{ eventId = value; }
	}
}
