/*
 * Turns a friend-search reply into an optional FriendData and prints it. DeserializeResponse runs
 * the base parse and returns early on failure or NG; only after that does it read friend_info,
 * with the Unknown friend condition. OutputText prints that data, and SetTestData feeds a sample
 * dictionary through the same parse.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// フレンド検索レスポンス
/// </summary>
public class FriendSearchResponse : APIResponse
{
   //-------------------------------------------------------
   //	constructor / destructor
   //-------------------------------------------------------
   #region CONSTRUCTOR

	public FriendSearchResponse() {}

   #endregion

   //-------------------------------------------------------
   //	public
   //-------------------------------------------------------
	#region PUBLIC
	/// フレンド情報
	protected FriendData friendInfo;
	/// <summary>
	/// Null until an OK reply with a readable friend_info is parsed; an NG reply returns before the
	/// reset below, so it keeps the previous value.
	/// </summary>
	public FriendData FriendInfo {get {return this.friendInfo;}}

    // Jsonデータからオブジェクトへの変換
    public override bool DeserializeResponse(Dictionary<string, object> dic)
   {
	   // ResultCode is checked only after this base parse, so the order must stay.
	   bool result = base.DeserializeResponse(dic);
		if(result == false) {
			return result;
		}
		// NG is reported as a successful parse with nothing read; callers tell the cases apart by
		// ResultCode.
		if(this.ResultCode == APIResultCode.NG) {
			return true;
		}
		
		// フレンド情報
		this.friendInfo = null;
		// A missing friend_info key is not an error: FriendInfo stays null and true is returned.
		if( dic.ContainsKey("friend_info") ) {
			this.friendInfo = new FriendData();
			// Unknown is passed as the condition, where the permit reply passes Friend. A
			// non-dictionary value becomes null through the as cast, and any failed parse drops
			// the object.
			if(this.friendInfo.DeserializeResponse(dic["friend_info"] as Dictionary<string, object>, FriendCondition.Unknown) == false) {
				this.friendInfo = null;
			}
		}
		// True at this point, because each failing case has returned above.
		return result;
	}

    // 出力データの変換
    public override string OutputText()
    {
        StringBuilder strBuilder = new StringBuilder();
        // The output layout is TypeName[ base text, friend_info:[fields] ], closed by the bracket
        // added at the end.
        strBuilder.AppendLine(string.Format("{0}[", GetType().Name));
        strBuilder.AppendLine(base.OutputText());
        // The friend block is printed only for OK replies; other codes show just the base text.
        if(this.ResultCode == APIResultCode.OK) {
            strBuilder.AppendLine("friend_info:[");
            if(this.FriendInfo != null) {
                strBuilder.Append(string.Format("{0}:{1},", "player_id", this.FriendInfo.PlayerID));
                strBuilder.Append(string.Format("{0}:{1},", "user_id", this.FriendInfo.UserID));
                strBuilder.Append(string.Format("{0}:{1},", "name", this.FriendInfo.NickName));
                strBuilder.Append(string.Format("{0}:{1},", "level", this.FriendInfo.PlayerLevel));
                strBuilder.Append(string.Format("{0}:{1},", "elapsed_time", this.FriendInfo.ElapsedTime));

            	// Leader unit stats are nested in their own brackets, with the final ambition
            	// field closing the group.
            	strBuilder.Append(string.Format("{0}:[", "leader_unit"));
            	strBuilder.Append(string.Format("{0}:{1},", "mst_unit_id", this.FriendInfo.LeaderUnit.UnitID));
            	strBuilder.Append(string.Format("{0}:{1},", "type_id", this.FriendInfo.LeaderUnit.UnitType));
            	strBuilder.Append(string.Format("{0}:{1},", "level", this.FriendInfo.LeaderUnit.Level));
            	strBuilder.Append(string.Format("{0}:{1},", "hp", this.FriendInfo.LeaderUnit.Hp));
            	strBuilder.Append(string.Format("{0}:{1},", "atk", this.FriendInfo.LeaderUnit.Attack));
            	strBuilder.Append(string.Format("{0}:{1},", "heal", this.FriendInfo.LeaderUnit.Heal));
            	strBuilder.Append(string.Format("{0}:{1},", "hp_add", this.FriendInfo.LeaderUnit.HpAdd));
            	strBuilder.Append(string.Format("{0}:{1},", "atk_add", this.FriendInfo.LeaderUnit.AttackAdd));
            	strBuilder.Append(string.Format("{0}:{1},", "heal_add", this.FriendInfo.LeaderUnit.HealAdd));
            	strBuilder.AppendLine(string.Format("{0}:{1}]", "ambition", this.FriendInfo.LeaderUnit.Ambition));
            }
        }
        strBuilder.AppendLine("]");
        return strBuilder.ToString();
    }

    // テスト用データの作成
    public override bool SetTestData()
    {
        // The base setup runs first, and the result is that of parsing the sample below.
        base.SetTestData();

 		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("result", 0 );
		dic.Add("error_cd", string.Empty );
		
		// フレンド情報
		dic.Add("friend_info", new Dictionary<string, object>{
			{ "player_id", 1 },
			{ "user_id", "user1" },
			{ "name", "検索ユーザー１" },
			{ "level", 1 },
			{ "elapsed_time", 30 },
			{ "leader_unit", new Dictionary<string, object>{
				{ "mst_unit_id", 1 },
				{ "type_id", (int)UnitType.NORMAL },
				{ "level", 1 },
				{ "hp", 100 },
				{ "atk", 100 },
				{ "heal", 100 },
				{ "hp_add", 0 },
				{ "atk_add", 0 },
				{ "heal_add", 0 },
				{ "ambition", 1 }
			}
		}
	});
		
		// The sample includes friend_info and leader_unit, so the FriendData parse is exercised
		// too.
		return DeserializeResponse(dic);
	}

   #endregion
}
