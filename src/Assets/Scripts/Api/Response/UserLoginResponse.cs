/*
 * Parses the reply to a user login into a player id and a nickname, and prints both as debug text.
 * After the base parse and the NG early return, both keys are read even when the first one fails,
 * and either failure makes the result false.
 */
using System.Collections.Generic;

/// <summary>
/// ユーザーログインレスポンス
/// </summary>
public class UserLoginResponse : APIResponse 
{
	/// <summary>
	/// プレイヤーID
	/// </summary>
	protected int playerID;
	
	/// <summary>
	/// ニックネーム
	/// </summary>
	protected string nickName;
	
	///	<summary>
	///	プレイヤーID
	///	</summary>
	public int PlayerID { get { return this.playerID; } }
	
	///	<summary>
	///	ニックネーム
	///	</summary>
	public string NickName { get { return this.nickName; } }
	
	public UserLoginResponse()
	{
	}
	
	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		if (!base.DeserializeResponse(dic)) { return false; }
		// エラーの場合は、ここで終了
		if (this.ResultCode == APIResultCode.NG) { return true; }
		
		// success
		bool isSuccess = true;
		if (!JsonConverter.TryParseInt(dic, "player_id", out this.playerID)) { isSuccess = false; }
		// Unlike user_id in the registration reply, an empty nickname is accepted; only a missing
		// or unparsable key fails.
		if (!JsonConverter.TryParseString(dic, "nickname", out this.nickName)) { isSuccess = false; }
		return isSuccess;
	}
	
	public override string OutputText()
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.AppendLine(string.Format ("{0}[", this.GetType().Name));
		builder.AppendLine(base.OutputText());
		if (this.ResultCode == APIResultCode.OK)
		{
			// success
			builder.AppendLine(string.Format ("{0}:{1}", "player_id", PlayerID));
			builder.AppendLine(string.Format ("{0}:{1}", "nickname", NickName));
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
		json.Add("player_id", 1);
		json.Add("nickname", "プレイヤー１");
		return DeserializeResponse(json);
	}
}
