/*
 * Parses the reply to a unit sale into the sale price and the player's money, and prints both as
 * debug text. An NG result ends the parse right after the base fields, leaving both values
 * untouched.
 */
using System.Collections.Generic;

/// <summary>
/// ユニット売却レスポンス
/// </summary>
public class UnitSellResponse : APIResponse 
{
	/// <summary>
	/// 売却価格
	/// </summary>
	protected int sellPrice;
	
	/// <summary>
	/// 所持金
	/// </summary>
	protected int money;
	
	///	<summary>
	///	売却価格
	///	</summary>
	public int SellPrice { get { return this.sellPrice; } }
	
	///	<summary>
	///	所持金
	///	</summary>
	public int Money { get { return this.money; } }
	
	public UnitSellResponse()
	{
	}
	
	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		if (!base.DeserializeResponse(dic)) { return false; }
		// エラーの場合は、ここで終了
		if (this.ResultCode == APIResultCode.NG) { return true; }
		
		// success
		bool isSuccess = true;
		// The server key is price; it is read before money, and either one missing returns false
		// at once, so a reply missing money leaves the new price beside the old money.
		if (!JsonConverter.TryParseInt(dic, "price", out this.sellPrice)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "money", out this.money)) { return false; }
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
			builder.AppendLine(string.Format ("{0}:{1}", "price", SellPrice));
			builder.AppendLine(string.Format ("{0}:{1}", "money", Money));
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
		json.Add("money", 5000);
		json.Add("price", 100);
		return DeserializeResponse(json);
	}
}
