/*
 * Reads the daily check reply from a parsed JSON dictionary into the helper reward's friend points
 * and a list of LoginBonusData. DeserializeResponse runs the base parse first and stops early on
 * an NG result; OutputText formats the parsed values as text, and SetTestData builds a sample
 * dictionary and sends it through the same parse.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// デイリーチェック(ログインボーナス)レスポンス
/// </summary>
public class DailyCheckResponse : APIResponse
{
	/// <summary>
	/// 助っ人報酬のフレンドポイント
	/// </summary>
	protected int helpFriendPoint;

	/// <summary>
	/// ログインボーナス一覧
	/// </summary>
	protected List<LoginBonusData> loginBonusList = new List<LoginBonusData>();

	///	<summary>
	///	助っ人報酬のフレンドポイント
	///	</summary>
	public int HelpFriendPoint { get { return this.helpFriendPoint; } }

	///	<summary>
	///	ログインボーナス一覧
	///	</summary>
	public List<LoginBonusData> LoginBonusList { get { return this.loginBonusList; } }

	public DailyCheckResponse()
	{
	}

	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		// A failed base parse fails the whole reply; an NG result counts as parsed and leaves the
		// fields as they were.
		if (!base.DeserializeResponse(dic)) { return false; }
		// エラーの場合は、ここで終了
		if (this.ResultCode == APIResultCode.NG) { return true; }
		// success
		if (!JsonConverter.TryParseInt(dic, "help_friend_point", out this.helpFriendPoint)) { return false; }
		// The list is replaced before reading, so a reused instance keeps no entries from an
		// earlier reply.
		this.loginBonusList = new List<LoginBonusData>();
		if (!dic.ContainsKey("login_bonus_list")) { return false; }
		// A value that is not a list leaves the bonus list empty and still succeeds; one entry
		// that fails to parse fails the reply.
		IList list = dic["login_bonus_list"] as IList;
		if (list != null)
		{
			foreach (object item in list)
			{
				LoginBonusData data = new LoginBonusData();
				if (!data.DeserializeResponse(item as Dictionary<string, object>)) { return false; }
				this.loginBonusList.Add(data);
			}
		}
		return true;
	}

	public override string OutputText()
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.AppendLine(string.Format ("{0}[", this.GetType().Name));
		builder.AppendLine(base.OutputText());
		if (this.ResultCode == APIResultCode.OK)
		{
			// success
			builder.AppendLine(string.Format ("{0}:{1}", "help_friend_point", HelpFriendPoint));
			builder.AppendLine(string.Format ("{0}:[", "login_bonus_list"));
			foreach (LoginBonusData data in LoginBonusList)
			{
				// Doubled braces print literally, giving lines such as
				// {login_bonus_id:1,add_no:1}.
				builder.AppendLine(string.Format ("{{{0}:{1},{2}:{3}}}", "login_bonus_id", data.LoginBonusId, "add_no", data.AddNo));
			}
			builder.AppendLine("]");
		}
		builder.AppendLine("]");
		return builder.ToString();
	}

	/// <summary>
	/// テストデータ作成
	/// </summary>
	public override bool SetTestData()
	{
		base.SetTestData();
		Dictionary<string, object> json = new Dictionary<string, object>();
		json.Add("result", 0);
		json.Add("error_cd", string.Empty);
		json.Add("help_friend_point", 10);
		json.Add("login_bonus_list", new List<object>
		{
			new Dictionary<string, object>
			{
				{ "login_bonus_id", 1 },
				{ "add_no", 1 },
			},
		});
		return DeserializeResponse(json);
	}
}
