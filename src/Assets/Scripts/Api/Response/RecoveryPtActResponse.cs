/*
 * Reads the point-recovery API reply: after the base result fields come four integers for
 * remaining, paid and free points and for stamina. An NG reply returns true without reading them.
 * OutputText prints them only for OK results, and SetTestData parses a fixed sample through the
 * same path.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class RecoveryPtActResponse : APIResponse
{
	protected int point = 0;
	protected int paidPoint = 0;
	protected int freePoint = 0;
	protected int stamina = 0;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public RecoveryPtActResponse() : base()
	{
	}

	public int Point { get { return point; } }
	public int PaidPoint { get { return paidPoint; } }
	public int FreePoint { get { return freePoint; } }
	public int Stamina { get { return stamina; } }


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

		// Keys are read in this order, and the first missing or unparsable one returns false,
		// leaving the later fields at their prior values.
		if ( !JsonConverter.TryParseInt( dic, "free_point", out freePoint ) )  { return false; }
		if ( !JsonConverter.TryParseInt( dic, "paid_point", out paidPoint ) )  { return false; }
		// point is taken from rest_point as sent and is not computed from the other two, though in
		// the sample 15 + 5 = 20.
		if ( !JsonConverter.TryParseInt( dic, "rest_point", out point ) )  { return false; }
		if ( !JsonConverter.TryParseInt( dic, "stamina", out stamina ) )  { return false; }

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
			sb.AppendLine( string.Format( "{0}:{1}", "free_point", FreePoint ) );
			sb.AppendLine( string.Format( "{0}:{1}", "paid_point", PaidPoint ) );
			sb.AppendLine( string.Format( "{0}:{1}", "rest_point", Point ) );
			sb.AppendLine( string.Format( "{0}:{1}", "stamina", Stamina ) );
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
		// The base call's result is ignored; only the parse of the dictionary below decides the
		// return value.
		base.SetTestData();

		Dictionary<string, object> jsonDic = new Dictionary<string, object>();
		jsonDic.Add ("result", 0);
		jsonDic.Add ("error_cd", string.Empty);
		jsonDic.Add ("free_point", 15);
		jsonDic.Add ("paid_point", 5);
		jsonDic.Add ("rest_point", 20);
		jsonDic.Add ("stamina", 38);

		return DeserializeResponse( jsonDic );
	}
}
