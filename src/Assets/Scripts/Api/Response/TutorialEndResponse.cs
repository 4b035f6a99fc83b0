/*
 * Handles the tutorial-end reply, which carries no fields beyond the base result. Parsing and
 * output just delegate to the base class, and OutputText wraps the base text in brackets.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// チュートリアル終了API
/// </summary>
public class TutorialEndResponse : APIResponse
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TutorialEndResponse() : base()
	{
	}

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
		sb.AppendLine( "]" );
		return sb.ToString();
	}

	/// <summary>
	/// The sample reply is an NG result with an error code, so this runs the error path; its
	/// success depends only on the base parse.
	/// </summary>
	public override bool SetTestData()
	{
		base.SetTestData();
		Dictionary<string, object> jsonDic = new Dictionary<string, object>();
		jsonDic.Add ("result", ((int)APIResultCode.NG)); 
		jsonDic.Add ("error_cd", "E0003");
		return DeserializeResponse( jsonDic );
	}
}
