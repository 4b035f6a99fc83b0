/*
 * Parses three point balances (free, paid and remaining) from an API response into fields behind
 * read-only properties. DeserializeResponse requires all three after the base class succeeds,
 * OutputText prints them, and SetTestData feeds an all-zero mock through DeserializeResponse.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class QuestContinueResponse : APIResponse
{
	#region Member

	/// <summary>保有ポイント数現</summary>
	protected int point;

	/// <summary>有償ポイント残</summary>
	protected int paidPoint;

	/// <summary>無償ポイント残</summary>
	protected int freePoint;

	#endregion Member


	#region Property	

	/// <summary>保有ポイント数現</summary>
	public int Point
	{
		get { return point; }
	}

	/// <summary>有償ポイント残</summary>
	public int PaidPoint
	{
		get { return paidPoint; }
	}

	/// <summary>無償ポイント残</summary>
	public int FreePoint
	{
		get { return freePoint; }
	}

	#endregion Property


	#region MethodPublic


	/// <summary>
	/// シリアライズ用メソッド
	/// </summary>
	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		if (!base.DeserializeResponse(dic)) return false;
		// An NG result returns true with the three balances unchanged.
		if (ResultCode == APIResultCode.NG)
		{
			return true;			
		}

		//無償ポイント
		if (!JsonConverter.TryParseInt(dic, "free_point", out this.freePoint)) return false;
		//有償ポイント
		if (!JsonConverter.TryParseInt(dic, "paid_point", out this.paidPoint)) return false;
		//残りポイント
		if (!JsonConverter.TryParseInt(dic, "rest_point", out this.point)) return false;		
		
		// Point is filled from the "rest_point" key, not from "point", and OutputText writes it
		// back under that same key. A missing key at any step returns false, with the earlier
		// balances already overwritten.
		return true;
	}
	
	/// <summary>
	/// Pythonリクエスト用のテキストを出力
	/// APIの開発に使用。
	/// テキストを出力する。
	/// </summary>
	/// <returns>The text.</returns>
	public override string OutputText()
	{
		StringBuilder _builder = new StringBuilder();
		_builder.AppendLine(string.Format("{0}[", this.GetType().Name));
		_builder.AppendLine(base.OutputText());

		if(this.ResultCode == APIResultCode.OK)
		{
			_builder.AppendLine(string.Format("{0}:{1}", "free_point", this.FreePoint));
			_builder.AppendLine(string.Format("{0}:{1}", "paid_point", this.PaidPoint));
			_builder.AppendLine(string.Format("{0}:{1}", "rest_point", this.Point));
		}
		_builder.AppendLine("]");

		return _builder.ToString();
	}
	
	/// <summary>
	/// テストデータ設定
	/// APIの開発に使用。
	/// 擬似データを設定する。
	/// </summary>
	public override bool SetTestData()
	{		
		base.SetTestData();

		Dictionary<string,object> json = new Dictionary<string, object>();
		json.Add("result", 0);
		json.Add("error_cd", string.Empty);		
		
		//無償ポイント
		json.Add("free_point", 0);
		//有償ポイント
		json.Add("paid_point", 0);
		//残りポイント
		json.Add("rest_point", 0);
		
		return this.DeserializeResponse(json);
	}

	//モックここまで
	#endregion MethodPublic

}
