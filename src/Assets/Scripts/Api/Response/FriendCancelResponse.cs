/*
 * Handles a friend cancel response that carries nothing beyond the common API fields, so parsing
 * and debug output defer entirely to APIResponse, and SetTestData feeds a result of 0 with an
 * empty error code.
 */
using System.Collections.Generic;
using System.Text;

public class FriendCancelResponse : APIResponse
{
	public FriendCancelResponse()
	{
	}

	public override bool DeserializeResponse( Dictionary<string, object> dic )
	{
		if( ! base.DeserializeResponse( dic ) ) {
			return false;
		}
		return true;
	}

	public override string OutputText()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine( string.Format( "{0}[", GetType().Name ) );
		sb.AppendLine( base.OutputText() );
		sb.AppendLine( "]" );
		return sb.ToString();
	}

	public override bool SetTestData()
	{
		base.SetTestData();
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "result", 0 );
		dic.Add( "error_cd", string.Empty );
		return DeserializeResponse( dic );
	}
}
