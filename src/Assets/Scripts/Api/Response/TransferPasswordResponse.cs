/*
 * Reads the data-transfer code returned by the API into Password after the base result fields; an
 * NG reply is accepted without it. OutputText prints the code only for OK results. SetTestData
 * parses a fixed sample marked APIResultCode.OK, so it runs the password branch.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class TransferPasswordResponse : APIResponse
{
	protected string password;  // データ移行コード

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TransferPasswordResponse() : base()
	{
	}

	public string Password { get { return password; } }

	/// <summary>
	/// json形式の文字列からデータを取得する
	/// </summary>
	/// <param name="dic">セットアップする情報</param>
	/// <returns>処理に成功 : true / 処理に失敗 : false</returns>
	public override bool DeserializeResponse( Dictionary<string, object> dic )
	{
		if ( !base.DeserializeResponse( dic ) ) {
			return false;
		}
		if ( ResultCode == APIResultCode.NG ) {
			return true;
		}
		// A missing or unparsable password key fails the whole parse, even though the base result
		// fields were read successfully.
		if ( !JsonConverter.TryParseString( dic, "password",out password ) )  { return false; }

		return true;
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
			sb.AppendLine( string.Format( "{0}:{1}", "password", Password ) );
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
		jsonDic.Add("password", "4a4f513eb71b1");

		return DeserializeResponse( jsonDic );
	}
}
