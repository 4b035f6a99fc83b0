/// <summary>
/// Carries a player's profile to a friend info screen, filled by one of two SetData overloads from
/// either a player list node or a friend record. Both overloads set the info type and the friend
/// reference first. They copy id, user id, nickname, level and leader unit only when the source is
/// not null. A null source therefore leaves those five fields with their previous values.
/// </summary>
public class FriendInfoArgument : ContentsArgument
{
	protected FriendInfoTypes infoType;

	protected int playerId;

	protected string userId;

	protected string nickName;

	protected int playerLevel;

	protected UnitCoreData leaderUnit;

	protected FriendData friend;

	public FriendInfoArgument() {}

	public FriendInfoTypes InfoType
	{
		get { return infoType; }
		set { infoType = value; }
	}

	public int PlayerId
	{
		get { return playerId; }
		set { playerId = value; }
	}

	public string UserId
	{
		get { return userId; }
		set { userId = value; }
	}

	public string NickName
	{
		get { return nickName; }
		set { nickName = value; }
	}

	public int PlayerLevel
	{
		get { return playerLevel; }
		set { playerLevel = value; }
	}

	public UnitCoreData LeaderUnit
	{
		get { return leaderUnit; }
		set { leaderUnit = value; }
	}

	public FriendData Friend
	{
		get { return friend; }
		set { friend = value; }
	}

	public void SetData(PlayerListNodeData nodeData, FriendInfoTypes type)
	{
		infoType = type;
		// Cleared here so a record set by the FriendData overload does not stay attached to
		// node-based data.
		friend = null;

		if (nodeData != null)
		{
			playerId = nodeData.Id;
			userId = nodeData.UserId;
			nickName = nodeData.NickName;
			playerLevel = nodeData.PlayerLevel;
			leaderUnit = nodeData.CoreData;
		}
	}

	public void SetData(FriendData friendData, FriendInfoTypes type)
	{
		infoType = type;
		friend = friendData;

		if (friendData != null)
		{
			playerId = friendData.PlayerID;
			userId = friendData.UserID;
			nickName = friendData.NickName;
			playerLevel = friendData.PlayerLevel;
			leaderUnit = friendData.LeaderUnit;
		}
	}
}
