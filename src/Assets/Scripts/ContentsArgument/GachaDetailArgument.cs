/// <summary>
/// Carries one gacha id to the next screen, plus the inherited sender.
/// </summary>
public class GachaDetailArgument : ContentsArgument
{
	/// <summary>
	/// ガチャID
	/// </summary> 
	protected int gachaId;
	
	public GachaDetailArgument () {}
	
	//ガチャID
	public int GachaId
	{
		get{ return gachaId; }
		set{ gachaId = value; }
	}
	
}
