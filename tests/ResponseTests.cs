/*
 * Feeds raw answer text to NLResponse through SetResponseJson and reads the error fields back. The
 * tests show how result, error_cd and malformed bodies map to NLHTTPError and APIErrorCode values.
 */
using Xunit;

// NLResponse turns a server answer into the caller's response class, or into the error the caller tests.
public class ResponseTests
{
	/// <summary>
	/// Every answer made here is parsed as a TransferResponse.
	/// </summary>
	static NLResponse<TransferResponse> Answer(string text)
	{
		var response = new NLResponse<TransferResponse>();
		response.SetResponseJson(text);
		return response;
	}

	[Fact]
	public void AnNGAnswerCarriesItsErrorCode()
	{
		// A result of 1 marks the answer as NG. The error code then comes from error_cd, and E0006
		// counts as fatal, not retryable.
		var r = Answer("{\"result\": 1, \"error_cd\": \"E0006\"}");
		Assert.Equal(NLHTTPError.ResultError, r.ErrorCode);
		Assert.Equal(APIErrorCode.Inconsistent, r.ResponseErrorCode);
		Assert.True(r.IsFatalError);
		Assert.False(r.IsRetryError);

		Assert.Equal(APIErrorCode.StaminaShortage, Answer("{\"result\": 1, \"error_cd\": \"E0013\"}").ResponseErrorCode);
		// An error_cd with no mapping falls back to Another and does not fail.
		Assert.Equal(APIErrorCode.Another, Answer("{\"result\": 1, \"error_cd\": \"E0999\"}").ResponseErrorCode);
	}

	[Fact]
	public void AnAnswerThatDoesNotParseIsFatal()
	{
		// Three failures are told apart: a success answer holding only player_id fails the data
		// parse, a non-JSON body fails deserialisation, and an empty body counts as no response.
		Assert.Equal(NLHTTPError.DataParseError, Answer("{\"result\": 0, \"error_cd\": \"\", \"player_id\": 5}").ErrorCode);
		Assert.Equal(NLHTTPError.Deserialize, Answer("<html>502 Bad Gateway</html>").ErrorCode);
		Assert.Equal(NLHTTPError.NullResponse, Answer("").ErrorCode);
		Assert.True(Answer("").IsFatalError);
	}

	[Fact]
	public void ReceivedPresentsNeedNoUnits()
	{
		var r = new NLResponse<PresentGetResponse>();
		r.SetResponseJson("{\"result\": 0, \"error_cd\": \"\", \"money\": 100, \"free_point\": 0, \"paid_point\": 0, \"point\": 0, \"friend_point\": 0, \"present_list\": {\"money\": 100, \"point\": 0, \"friend_point\": 0}}");
		Assert.False(r.IsError);
		Assert.Equal(100, r.Data.PresentMoney);
		// A present_list with no units still gives an empty UnitList, neither null nor an error.
		Assert.Empty(r.Data.UnitList);
	}
}
