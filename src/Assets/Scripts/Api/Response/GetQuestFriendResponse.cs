using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// クエストリクエスト用のフレンド一覧取得レスポンス
/// </summary>
public class GetQuestFriendResponse : APIResponse
{
   //-------------------------------------------------------
   //	constructor / destructor
   //-------------------------------------------------------
   #region CONSTRUCTOR

	public GetQuestFriendResponse() {}

   #endregion

   //-------------------------------------------------------
   //	public
   //-------------------------------------------------------
	#region PUBLIC
	/// 人間リスト
	protected List<QuestHelperData> helperList = new List<QuestHelperData>();
	public List<QuestHelperData> HelperList {get {return this.helperList;}}

    // Jsonデータからオブジェクトへの変換
    public override bool DeserializeResponse(Dictionary<string, object> dic)
   {
		// A failed base parse is passed straight back. An NG result still counts as a successful
		// parse, but HelperList is not touched and keeps its earlier value.
		bool result = base.DeserializeResponse(dic);
		if(result == false) {
			return result;
		}
		if(this.ResultCode == APIResultCode.NG) {
			return true;
		}
		
		// 人間リスト
		this.helperList = new List<QuestHelperData>();
		// "friend_list" must be present and be a list, or the parse fails. Entries that fail are
		// logged and skipped and do not affect the result, unlike the unit list in
		// GachaPlayResponse.
		if( dic.ContainsKey("friend_list") ) {
			IList listJson = dic["friend_list"] as IList;
			if(listJson != null) {
				foreach ( object json in listJson ) {
					QuestHelperData info = new QuestHelperData();
					if(info.DeserializeResponse(json as Dictionary<string, object>)) {
						this.helperList.Add(info);
					}
					else {
						NLDebug.Log("QuestHelper DeserializeError");
					}
				}
			} else{
				result = false;
			}
		} else {
			result = false;
		}
		return result;
	}

    // 出力データの変換
    public override string OutputText()
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.AppendLine(string.Format("{0}[", GetType().Name));
        strBuilder.AppendLine(base.OutputText());
        if(this.ResultCode == APIResultCode.OK) {
            strBuilder.AppendLine(string.Format("{0}:[", "friend_list"));
            foreach(QuestHelperData work in this.HelperList) {
                strBuilder.Append("{");
                strBuilder.Append(string.Format("{0}:{1},", "player_id", work.PlayerID));
                strBuilder.Append(string.Format("{0}:{1},", "name", work.NickName));
                strBuilder.Append(string.Format("{0}:{1},", "level", work.PlayerLevel));
                strBuilder.Append(string.Format("{0}:{1},", "is_friend", work.IsFriend.ToString()));
                strBuilder.Append(string.Format("{0}:{1},", "friend_point", work.FriendPoint));

            	strBuilder.Append(string.Format("{0}:[", "leader_unit"));
            	strBuilder.Append(string.Format("{0}:{1},", "mst_unit_id", work.LeaderUnit.UnitID));
            	strBuilder.Append(string.Format("{0}:{1},", "type_id", work.LeaderUnit.UnitType));
            	strBuilder.Append(string.Format("{0}:{1},", "level", work.LeaderUnit.Level));
            	strBuilder.Append(string.Format("{0}:{1},", "hp", work.LeaderUnit.Hp));
            	strBuilder.Append(string.Format("{0}:{1},", "atk", work.LeaderUnit.Attack));
            	strBuilder.Append(string.Format("{0}:{1},", "heal", work.LeaderUnit.Heal));
            	strBuilder.Append(string.Format("{0}:{1},", "hp_add", work.LeaderUnit.HpAdd));
            	strBuilder.Append(string.Format("{0}:{1},", "atk_add", work.LeaderUnit.AttackAdd));
            	strBuilder.Append(string.Format("{0}:{1},", "heal_add", work.LeaderUnit.HealAdd));
            	// The leader_unit block closes with "]", then AppendLine closes the entry opened
            	// with "{".
            	strBuilder.Append(string.Format("{0}:{1}]", "ambition", work.LeaderUnit.Ambition));
            	strBuilder.AppendLine("}");
            }
            // Append, not AppendLine, so the outer closing "]" ends up on the same line as this
            // one.
            strBuilder.Append("]");
        }
        strBuilder.AppendLine("]");
        return strBuilder.ToString();
    }

    // テスト用データの作成
    public override bool SetTestData()
    {
        base.SetTestData();

 		Dictionary<string, object> dic = new Dictionary<string, object>();
		// Two sample helpers: one with is_friend 0 and friend_point 10, and one with is_friend 1
		// and friend_point 20 whose leader has nonzero adds.
		dic.Add("result", 0 );
		dic.Add("error_cd", string.Empty );
		
		// 人間リスト
		dic.Add("friend_list", new List<object>{
			new Dictionary<string, object>{
					{ "player_id", 1 },
					{ "name", "ユーザー１" },
					{ "level", 1 },
					{ "is_friend", 0 },
					{ "friend_point", 10 },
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
			},
			new Dictionary<string, object>{
			{ "player_id", 2 },
			{ "name", "ユーザー２" },
			{ "level", 1 },
			{ "is_friend", 1 },
			{ "friend_point", 20 },
			{ "leader_unit", new Dictionary<string, object>{
				{ "mst_unit_id", 4 },
				{ "type_id", (int)UnitType.AGILITY },
				{ "level", 10 },
				{ "hp", 1000 },
				{ "atk", 1000 },
				{ "heal", 1000 },
				{ "hp_add", 100 },
				{ "atk_add", 100 },
				{ "heal_add", 100 },
				{ "ambition", 99 }
			}}
		}});
		return DeserializeResponse(dic);
	}

   #endregion
}
