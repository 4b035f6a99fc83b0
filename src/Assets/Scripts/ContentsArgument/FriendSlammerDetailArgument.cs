/// <summary>
/// Hands a single PlayerListNodeData to the next screen, alongside the inherited sender.
/// </summary>
public class FriendSlammerDetailArgument : ContentsArgument
{
	protected PlayerListNodeData friendData;

	public FriendSlammerDetailArgument() {}

	public PlayerListNodeData FriendData
	{
		get { return friendData; }
		set { friendData = value; }
	}
}
