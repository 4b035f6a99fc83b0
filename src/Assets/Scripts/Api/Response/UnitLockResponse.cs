/*
 * Reads the reply to a unit lock request, which carries only the common result fields handled by
 * the base class. DeserializeResponse therefore returns true whenever the base parse succeeds,
 * whatever the result code, and SetTestData feeds it a result of 0 with an empty error code.
 */
using System.Collections.Generic;

/// <summary>
/// ユニットロックレスポンス
/// </summary>
public class UnitLockResponse : APIResponse
{
	public UnitLockResponse()
	{
	}
	
	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		if (!base.DeserializeResponse(dic)) { return false; }
		return true;
	}
	
	public override string OutputText()
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.AppendLine(string.Format ("{0}[", this.GetType().Name));
		builder.AppendLine(base.OutputText());
		builder.AppendLine("]");
		return builder.ToString();
	}
	
	public override bool SetTestData()
	{
		base.SetTestData();
		Dictionary<string, object> json = new Dictionary<string, object>();
		json.Add("result", 0);
		json.Add("error_cd", string.Empty);
		return DeserializeResponse(json);
	}
}
