/*
 * Parses a friend list API response into three FriendData lists, for friends, requests and
 * confirmations, each entry tagged with its FriendCondition.
 * FriendListResponse.DeserializeResponse reads "friend_list", "request_list" and "confirm_list" in
 * turn and passes every row to FriendData.DeserializeResponse. Rows that fail are logged and
 * skipped rather than stopping the parse. The three counts are taken from the parsed lists
 * afterwards, so they always match the list lengths. FriendDataCopy builds a copy whose leader
 * unit is rebuilt from supplied unit master data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// One player entry in a friend list: identity, level, elapsed time, leader unit, and the
/// FriendCondition of the list it came from.
/// </summary>
[System.Serializable] public class FriendData
{
	public FriendData()
	{
	}

	public FriendData( int playerId, string userId, string nickName, int playerLevel, int elapsedTime, UnitCoreData leaderUnit, FriendCondition condition )
	{
		this.playerID = playerId;
		this.userID = userId;
		this.nickName = nickName;
		this.playerLevel = playerLevel;
		this.elapsedTime = elapsedTime;
		this.leaderUnit = leaderUnit;
		this.condition = condition;
	}

	public int PlayerID { get { return this.playerID; } }
	public string UserID { get { return this.userID; } }
	public string NickName { get { return this.nickName; } }
	public int PlayerLevel { get { return this.playerLevel; } }
	public int ElapsedTime { get { return this.elapsedTime; } }
	public UnitCoreData LeaderUnit { get { return this.leaderUnit; } }
	public FriendCondition Condition { get { return this.condition; } }
	
	/// <summary>
	/// Fills this entry from one row. fc is stored first, so the entry is tagged even if parsing
	/// then fails. player_id, user_id, name, level, elapsed_time and leader_unit are all required,
	/// and leader_unit must itself parse through UnitCoreData; otherwise it returns false. Every
	/// entry that returns true therefore has a non-null LeaderUnit.
	/// </summary>
	public virtual bool DeserializeResponse( Dictionary<string, object> dic, FriendCondition fc )
	{
		if( dic == null ) {
			return false;
		}

		this.condition = fc;
		
		if( ! JsonConverter.TryParseInt( dic, "player_id", out this.playerID ) ) {
			return false;
		}
		
		if( ! JsonConverter.TryParseString( dic, "user_id", out this.userID ) ) {
			return false;
		}
		
		if( ! JsonConverter.TryParseString( dic, "name", out this.nickName ) ) {
			return false;
		}
		
		if( ! JsonConverter.TryParseInt( dic, "level", out this.playerLevel ) ) {
			return false;
		}

		if( ! JsonConverter.TryParseInt( dic, "elapsed_time", out this.elapsedTime ) ) {
			return false;
		}

		// leaderUnit is assigned before its own parse runs, so an entry that fails here still
		// holds a partly filled unit.
		if( dic.ContainsKey( "leader_unit" ) ) {
			this.leaderUnit = new UnitCoreData();
			if( ! this.leaderUnit.DeserializeResponse( dic[ "leader_unit" ] as Dictionary<string, object> ) ) {
				return false;
			}
		} else {
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// Copies the scalar fields and condition, and replaces the leader unit with UnitCoreDataCopy
	/// using masterData. leaderUnit must already be set, as it is after a successful parse or the
	/// full constructor, or this throws a NullReferenceException.
	/// </summary>
	public FriendData FriendDataCopy( UnitCharacterData masterData )
	{
		UnitCoreData unit = this.leaderUnit.UnitCoreDataCopy( masterData );
		return new FriendData( this.playerID, this.userID, this.nickName, this.playerLevel, this.elapsedTime, unit, this.condition );
	}

	protected	int					playerID;
	protected	string				userID;
	protected	string				nickName;
	protected	int					playerLevel;
	protected	int					elapsedTime;
	protected	UnitCoreData		leaderUnit;
	protected	FriendCondition		condition;
}

public class FriendListResponse : APIResponse
{
	public FriendListResponse()
	{
	}
	
	public List<FriendData> FriendList { get { return this.friendList; } }
	public List<FriendData> RequestList { get { return this.requestList; } }
	public List<FriendData> ConfirmList { get { return this.confirmList; } }
	public int FriendCount { get { return this.friendCount; } }
	public int RequestCount { get { return this.requestCount; } }
	public int ConfirmCount { get { return this.confirmCount; } }

	/// <summary>
	/// Unlike the event parser, a bad row here is logged and skipped. A missing list key only marks
	/// the result false, and the remaining lists are still parsed. An NG result returns true and
	/// leaves all three lists and counts as they were. A key whose value is not a list gives an
	/// empty list without changing the result.
	/// </summary>
	public override bool DeserializeResponse( Dictionary<string, object> dic )
	{
		bool ret = base.DeserializeResponse( dic );
		if( ! ret ) {
			return ret;
		}
		
		if( this.ResultCode == APIResultCode.NG ) {
			return true;
		}
		
		// Each list is replaced with a new one before parsing, so entries from an earlier response
		// never carry over.
		this.friendList = new List<FriendData>();
		if( dic.ContainsKey( "friend_list" ) ) {
			IList list = dic[ "friend_list" ] as IList;
			if( list != null ) {
				foreach( object row in list ) {
					FriendData friend = new FriendData();
					// A row that is not a dictionary becomes null through the cast. FriendData
					// rejects null, so such a row is logged and skipped.
					if( friend.DeserializeResponse( row as Dictionary<string, object>, FriendCondition.Friend ) ) {
						this.friendList.Add( friend );
					} else {
						NLDebug.Log( "friend_list FriendList DeserializeError" );
					}
				}
			}
		} else {
			ret = false;
		}
		
		// The count comes from the entries that parsed, not from any friend_num field, so skipped
		// rows are not counted. For example, three rows with one failing give 2.
		this.friendCount = this.friendList.Count;
		
		this.requestList = new List<FriendData>();
		if( dic.ContainsKey( "request_list" ) ) {
			IList list = dic[ "request_list" ] as IList;
			if( list != null ) {
				foreach( object row in list ) {
					FriendData friend = new FriendData();
					if( friend.DeserializeResponse( row as Dictionary<string, object>, FriendCondition.Request ) ) {
						this.requestList.Add( friend );
					} else {
						NLDebug.Log( "friend_list RequestList DeserializeError" );
					}
				}
			}
		} else {
			ret = false;
		}
		
		this.requestCount = this.requestList.Count;

		this.confirmList = new List<FriendData>();
		if( dic.ContainsKey( "confirm_list" ) ) {
			IList list = dic[ "confirm_list" ] as IList;
			if( list != null ) {
				foreach( object row in list ) {
					FriendData friend = new FriendData();
					if( friend.DeserializeResponse( row as Dictionary<string, object>, FriendCondition.Confirm ) ) {
						this.confirmList.Add( friend );
					} else {
						NLDebug.Log( "friend_list ConfirmList DeserializeError" );
					}
				}
			}
		} else {
			ret = false;
		}
		
		this.confirmCount = this.confirmList.Count;

		return ret;
	}
	
	/// <summary>
	/// Writes the counts, then each list's entries with their leader unit stats, and only for an OK
	/// result. LeaderUnit is read without a null check; this works because only entries that
	/// parsed, and so have a leader unit, reach the lists.
	/// </summary>
	public override string OutputText()
	{
		StringBuilder sb = new StringBuilder();
		
		sb.AppendLine( string.Format( "{0}[", GetType().Name ) );
		sb.AppendLine( base.OutputText() );
		
		if( ResultCode == APIResultCode.OK ) {
			sb.Append( string.Format( "{0}:{1},", "friend_num", this.FriendCount ) );
			sb.Append( string.Format( "{0}:{1},", "request_num", this.RequestCount ) );
			sb.AppendLine( string.Format( "{0}:{1},", "confirm_num", this.ConfirmCount ) );

			// The friend_list, request_list and confirm_list blocks are written identically; only
			// the source list differs.
			sb.AppendLine( string.Format( "{0}:[", "friend_list" ) );
			foreach( var friend in this.FriendList )
			{
				sb.Append( "{" );

				sb.Append( string.Format( "{0}:{1},", "player_id", friend.PlayerID ) );
				sb.Append( string.Format( "{0}:{1},", "user_id", friend.UserID ) );
				sb.Append( string.Format( "{0}:{1},", "name", friend.NickName ) );
				sb.Append( string.Format( "{0}:{1},", "level", friend.PlayerLevel ) );
				sb.Append( string.Format( "{0}:{1},", "elapsed_time", friend.ElapsedTime ) );
				sb.Append( string.Format( "{0}:[", "leader_unit" ) );
				sb.Append( string.Format( "{0}:{1},", "mst_unit_id", friend.LeaderUnit.UnitID ) );
				sb.Append( string.Format( "{0}:{1},", "type_id", friend.LeaderUnit.UnitType ) );
				sb.Append( string.Format( "{0}:{1},", "level", friend.LeaderUnit.Level ) );
				sb.Append( string.Format( "{0}:{1},", "hp", friend.LeaderUnit.Hp ) );
				sb.Append( string.Format( "{0}:{1},", "atk", friend.LeaderUnit.Attack ) );
				sb.Append( string.Format( "{0}:{1},", "heal", friend.LeaderUnit.Heal ) );
				sb.Append( string.Format( "{0}:{1},", "hp_add", friend.LeaderUnit.HpAdd ) );
				sb.Append( string.Format( "{0}:{1},", "atk_add", friend.LeaderUnit.AttackAdd ) );
				sb.Append( string.Format( "{0}:{1},", "heal_add", friend.LeaderUnit.HealAdd ) );
				sb.Append( string.Format( "{0}:{1}]", "ambition", friend.LeaderUnit.Ambition ) );

				sb.AppendLine( "}" );
			}
			sb.AppendLine( "]" );

			sb.AppendLine( string.Format( "{0}:[", "request_list" ) );
			foreach( var friend in this.RequestList )
			{
				sb.Append( "{" );
				
				sb.Append( string.Format( "{0}:{1},", "player_id", friend.PlayerID ) );
				sb.Append( string.Format( "{0}:{1},", "user_id", friend.UserID ) );
				sb.Append( string.Format( "{0}:{1},", "name", friend.NickName ) );
				sb.Append( string.Format( "{0}:{1},", "level", friend.PlayerLevel ) );
				sb.Append( string.Format( "{0}:{1},", "elapsed_time", friend.ElapsedTime ) );
				sb.Append( string.Format( "{0}:[", "leader_unit" ) );
				sb.Append( string.Format( "{0}:{1},", "mst_unit_id", friend.LeaderUnit.UnitID ) );
				sb.Append( string.Format( "{0}:{1},", "type_id", friend.LeaderUnit.UnitType ) );
				sb.Append( string.Format( "{0}:{1},", "level", friend.LeaderUnit.Level ) );
				sb.Append( string.Format( "{0}:{1},", "hp", friend.LeaderUnit.Hp ) );
				sb.Append( string.Format( "{0}:{1},", "atk", friend.LeaderUnit.Attack ) );
				sb.Append( string.Format( "{0}:{1},", "heal", friend.LeaderUnit.Heal ) );
				sb.Append( string.Format( "{0}:{1},", "hp_add", friend.LeaderUnit.HpAdd ) );
				sb.Append( string.Format( "{0}:{1},", "atk_add", friend.LeaderUnit.AttackAdd ) );
				sb.Append( string.Format( "{0}:{1},", "heal_add", friend.LeaderUnit.HealAdd ) );
				sb.Append( string.Format( "{0}:{1}]", "ambition", friend.LeaderUnit.Ambition ) );

				sb.AppendLine( "}" );
			}
			sb.AppendLine( "]" );

			sb.AppendLine( string.Format( "{0}:[", "confirm_list" ) );
			foreach( var friend in this.ConfirmList )
			{
				sb.Append( "{" );
				
				sb.Append( string.Format( "{0}:{1},", "player_id", friend.PlayerID ) );
				sb.Append( string.Format( "{0}:{1},", "user_id", friend.UserID ) );
				sb.Append( string.Format( "{0}:{1},", "name", friend.NickName ) );
				sb.Append( string.Format( "{0}:{1},", "level", friend.PlayerLevel ) );
				sb.Append( string.Format( "{0}:{1},", "elapsed_time", friend.ElapsedTime ) );
				sb.Append( string.Format( "{0}:[", "leader_unit" ) );
				sb.Append( string.Format( "{0}:{1},", "mst_unit_id", friend.LeaderUnit.UnitID ) );
				sb.Append( string.Format( "{0}:{1},", "type_id", friend.LeaderUnit.UnitType ) );
				sb.Append( string.Format( "{0}:{1},", "level", friend.LeaderUnit.Level ) );
				sb.Append( string.Format( "{0}:{1},", "hp", friend.LeaderUnit.Hp ) );
				sb.Append( string.Format( "{0}:{1},", "atk", friend.LeaderUnit.Attack ) );
				sb.Append( string.Format( "{0}:{1},", "heal", friend.LeaderUnit.Heal ) );
				sb.Append( string.Format( "{0}:{1},", "hp_add", friend.LeaderUnit.HpAdd ) );
				sb.Append( string.Format( "{0}:{1},", "atk_add", friend.LeaderUnit.AttackAdd ) );
				sb.Append( string.Format( "{0}:{1},", "heal_add", friend.LeaderUnit.HealAdd ) );
				sb.Append( string.Format( "{0}:{1}]", "ambition", friend.LeaderUnit.Ambition ) );

				sb.AppendLine( "}" );
			}
			sb.AppendLine( "]" );
		}
		
		sb.AppendLine( "]" );
		
		return sb.ToString();
	}
	
	/// <summary>
	/// Builds a sample with two friends, one request and one confirmation, then parses it. If the
	/// result is not treated as NG and the leader unit rows parse, FriendCount becomes 2 and
	/// RequestCount and ConfirmCount become 1. The friend_num, request_num and confirm_num entries
	/// are never read by DeserializeResponse.
	/// </summary>
	public override bool SetTestData()
	{
		base.SetTestData();
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "result", 0 );
		dic.Add( "error_cd", string.Empty );
		dic.Add( "friend_num", 2 );
		dic.Add( "request_num", 1 );
		dic.Add( "confirm_num", 1 );
		dic.Add( "friend_list", new List<object>( new Dictionary<string, object>[]
		       {
			new Dictionary<string, object>() {
				{ "player_id", 1 },
			 	{ "user_id", "user1" },
				{ "name", "ユーザー１" },
				{ "level", 1 },
				{ "elapsed_time", 20000 },
				{ "leader_unit", new Dictionary<string, object>(){
						{ "mst_unit_id", 1 },
						{ "type_id", 1 },
						{ "level", 1 },
						{ "hp", 100 },
						{ "atk", 100 },
						{ "heal", 100 },
						{ "hp_add", 0 },
						{ "atk_add", 0 },
						{ "heal_add", 0 },
						{ "ambition", 1 },
					}
				}
			},
			new Dictionary<string, object>() {
				{ "player_id", 2 },
			 	{ "user_id", "user2" },
				{ "name", "ユーザー２" },
				{ "level", 1 },
				{ "elapsed_time", 90 },
				{ "leader_unit", new Dictionary<string, object>(){
						{ "mst_unit_id", 2 },
						{ "type_id", 1 },
						{ "level", 2 },
						{ "hp", 200 },
						{ "atk", 200 },
						{ "heal", 200 },
						{ "hp_add", 2 },
						{ "atk_add", 2 },
						{ "heal_add", 2 },
						{ "ambition", 2 },
					}
				}
			}
		       } ) );
		dic.Add( "request_list", new List<object>( new Dictionary<string, object>[]
		       {
			new Dictionary<string, object>() {
				{ "player_id", 3 },
			 	{ "user_id", "user3" },
				{ "name", "ユーザー３" },
				{ "level", 1 },
				{ "elapsed_time", 30 },
				{ "leader_unit", new Dictionary<string, object>(){
						{ "mst_unit_id", 3 },
						{ "type_id", 1 },
						{ "level", 3 },
						{ "hp", 300 },
						{ "atk", 300 },
						{ "heal", 300 },
						{ "hp_add", 3 },
						{ "atk_add", 3 },
						{ "heal_add", 3 },
						{ "ambition", 3 },
					}
				}
			}
		       } ) );
		dic.Add( "confirm_list", new List<object>( new Dictionary<string, object>[]
		       {
			new Dictionary<string, object>() {
				{ "player_id", 4 },
				{ "user_id", "user4" },
				{ "name", "ユーザー４" },
				{ "level", 1 },
				{ "elapsed_time", 30 },
				{ "leader_unit", new Dictionary<string, object>(){
						{ "mst_unit_id", 1 },
						{ "type_id", 1 },
						{ "level", 4 },
						{ "hp", 400 },
						{ "atk", 400 },
						{ "heal", 400 },
						{ "hp_add", 4 },
						{ "atk_add", 4 },
						{ "heal_add", 4 },
						{ "ambition", 4 },
					}
				}
			}
		       } ) );
		return DeserializeResponse( dic );
	}

	/// <summary>
	/// Set only by DeserializeResponse from the parsed list lengths; they stay 0 until a non-NG
	/// response has been parsed.
	/// </summary>
	protected	int						friendCount;
	protected	int						requestCount;
	protected	int						confirmCount;
	/// <summary>
	/// Start empty so the list getters are never null, even before parsing or after an NG response.
	/// </summary>
	protected	List<FriendData>		friendList = new List<FriendData>();
	protected	List<FriendData>		requestList = new List<FriendData>();
	protected	List<FriendData>		confirmList = new List<FriendData>();
}
