/*
 * Reads the transfer API reply, a player number and a user identifier, after the base result
 * fields. Unlike the other responses here, DeserializeResponse tries both keys before reporting
 * failure. SetTestData parses a fixed OK sample through the same path.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class TransferResponse : APIResponse
{
	protected int playerID;
	protected string userID;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TransferResponse() : base()
	{
	}

	public int PlayerID { get { return playerID; } }
	public string UserID { get { return userID; } }

	/// <summary>
	/// json形式の文字列からデータを取得する
	/// </summary>
	/// <param name="dic">セットアップする情報</param>
	/// <returns>処理に成功 : true / 処理に失敗 : false</returns>
	public override bool DeserializeResponse( Dictionary<string, object> dic )
	{
		bool ret = base.DeserializeResponse( dic );
		if ( !ret ) {
			return ret;
		}
		if ( ResultCode == APIResultCode.NG ) {
			return true;
		}
		// A failure only clears ret instead of returning, so user_id is still parsed when
		// player_id is missing. The result is false if either key fails; for example, no player_id
		// but a valid user_id gives false with UserID set.
		if ( !JsonConverter.TryParseInt( dic, "player_id", out playerID ) ) { ret = false; }
		if ( !JsonConverter.TryParseString( dic, "user_id", out userID ) ) { ret = false; }

		return ret;
	}

	/// <summary>
	/// リクエスト結果の内容を文字列で取得
	/// ※デバッグ用
	/// </summary>
	public override string OutputText()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine( string.Format( "{0}[", GetType().Name ) );
		sb.AppendLine( base.OutputText() );
		if ( ResultCode == APIResultCode.OK ) {
			sb.AppendLine( string.Format( "{0}:{1}", "player_id", PlayerID ) );
			sb.AppendLine( string.Format( "{0}:{1}", "user_id", UserID ) );
		}
		sb.AppendLine( "]" );
		return sb.ToString();
	}

	/// <summary>
	/// テスト用のデータをセットする
	/// </summary>
	/// <returns>処理に成功 : true / 処理に失敗 : false</returns>
	public override bool SetTestData()
	{
		base.SetTestData();

		Dictionary<string, object> jsonDic = new Dictionary<string, object>();
		jsonDic.Add("result", ((int)APIResultCode.OK));
		jsonDic.Add("error_cd", string.Empty);
		jsonDic.Add ("player_id", 2);
		jsonDic.Add ("user_id", "user2");

		return DeserializeResponse( jsonDic );
	}
}
