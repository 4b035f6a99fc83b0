/// <summary>
/// Carries a single present id, plus the inherited sender.
/// </summary>
public class PresentListArgument : ContentsArgument
{
	protected int presentId;
	
	public PresentListArgument () {}
	
	public int PresentId
	{
		get{ return presentId; }
		set{ presentId = value; }
	}
	
}
