/// <summary>
/// Carries a single area id, plus the inherited sender.
/// </summary>
public class QuestSchoolArgument : ContentsArgument
{
	protected int areaId;
	
	public QuestSchoolArgument () {}
	
	public int AreaId
	{
		get{ return areaId; }
		set{ areaId = value; }
	}
}
