/*
 * Parses the reply to a new user registration into a player id and a user id string, and prints
 * both as debug text. After the NG early return both fields are attempted, and a failure only
 * clears the success flag instead of returning at once.
 */
using System.Collections.Generic;

/// <summary>
/// ユーザー新規登録レスポンス
/// </summary>
public class UserEntryResponse : APIResponse 
{
	/// <summary>
	/// プレイヤーID
	/// </summary>
	protected int playerID;
	
	/// <summary>
	/// ユーザーID
	/// </summary>
	protected string userID;
	
	///	<summary>
	///	プレイヤーID
	///	</summary>
	public int PlayerID { get { return this.playerID; } }
	
	///	<summary>
	///	ユーザーID
	///	</summary>
	public string UserID { get { return this.userID; } }
	
	public UserEntryResponse()
	{
	}
	
	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		if (!base.DeserializeResponse(dic)) { return false; }
		// エラーの場合は、ここで終了
		if (this.ResultCode == APIResultCode.NG) { return true; }
		
		// success
		bool isSuccess = true;
		// A bad player_id does not stop the user_id read, so userID is still filled even though
		// the method will return false.
		if (!JsonConverter.TryParseInt(dic, "player_id", out this.playerID)) { isSuccess = false; }
		// A null or empty user_id counts as a failure even when the key parses, so a reply without
		// a usable id returns false.
		if (!JsonConverter.TryParseString(dic, "user_id", out this.userID)) { isSuccess = false; }
		else if (string.IsNullOrEmpty(this.userID)) { isSuccess = false; }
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
			builder.AppendLine(string.Format ("{0}:{1}", "user_id", UserID));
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
		json.Add("user_id", "user1");
		return DeserializeResponse(json);
	}
}
