using Xunit;

// NLResponse turns a server answer into the caller's response class, or into the error the caller tests.
public class ResponseTests
{
	static NLResponse<TransferResponse> Answer(string text)
	{
		var response = new NLResponse<TransferResponse>();
		response.SetResponseJson(text);
		return response;
	}

	[Fact]
	public void AGoodAnswerIsNotAnError()
	{
		var r = Answer("{\"result\": 0, \"error_cd\": \"\", \"player_id\": 5, \"user_id\": \"100000009\"}");
		Assert.False(r.IsError);
		Assert.Equal(APIErrorCode.None, r.ResponseErrorCode);
		Assert.Equal(5, r.Data.PlayerID);
		Assert.Equal("100000009", r.Data.UserID);
	}

	[Fact]
	public void AnNGAnswerCarriesItsErrorCode()
	{
		var r = Answer("{\"result\": 1, \"error_cd\": \"E0006\"}");
		Assert.Equal(NLHTTPError.ResultError, r.ErrorCode);
		Assert.Equal(APIErrorCode.Inconsistent, r.ResponseErrorCode);
		Assert.True(r.IsFatalError);
		Assert.False(r.IsRetryError);

		Assert.Equal(APIErrorCode.StaminaShortage, Answer("{\"result\": 1, \"error_cd\": \"E0013\"}").ResponseErrorCode);
		Assert.Equal(APIErrorCode.Another, Answer("{\"result\": 1, \"error_cd\": \"E0999\"}").ResponseErrorCode);
	}

	[Fact]
	public void AnAnswerThatDoesNotParseIsFatal()
	{
		Assert.Equal(NLHTTPError.DataParseError, Answer("{\"result\": 0, \"error_cd\": \"\", \"player_id\": 5}").ErrorCode);
		Assert.Equal(NLHTTPError.Deserialize, Answer("<html>502 Bad Gateway</html>").ErrorCode);
		Assert.Equal(NLHTTPError.NullResponse, Answer("").ErrorCode);
		Assert.True(Answer("").IsFatalError);
	}

	[Fact]
	public void AUnitListAnswerHoldsItsUnits()
	{
		var r = new NLResponse<UnitListResponse>();
		r.SetResponseJson("{\"result\": 0, \"error_cd\": \"\", \"unit_count\": 2, \"unit\": ["
			+ "{\"mst_unit_id\": 174, \"unit_id\": 9000000001, \"type_id\": 0, \"level\": 3, \"hp\": 1200, \"atk\": 300, \"heal\": 200, \"hp_add\": 10, \"atk_add\": 0, \"heal_add\": 0, \"exp\": 49, \"locked\": 1, \"ambition\": 4},"
			+ "{\"mst_unit_id\": 1, \"unit_id\": \"9000000002\", \"type_id\": 1, \"level\": 1, \"hp\": 800, \"atk\": 250, \"heal\": 150, \"hp_add\": 0, \"atk_add\": 0, \"heal_add\": 0, \"exp\": 0, \"locked\": 0, \"ambition\": 0}]}");

		Assert.False(r.IsError);
		Assert.Equal(2, r.Data.UnitCount);
		UnitData first = r.Data.UnitList[0], second = r.Data.UnitList[1];
		Assert.Equal(174, first.UnitID);
		Assert.Equal(9000000001L, first.UnitUniqueID);
		Assert.True(first.Locked);
		Assert.Equal(1210, first.TotalHp);
		Assert.Equal(9000000002L, second.UnitUniqueID);
		Assert.False(second.Locked);

		var broken = new NLResponse<UnitListResponse>();
		broken.SetResponseJson("{\"result\": 0, \"error_cd\": \"\", \"unit_count\": 1, \"unit\": [{\"mst_unit_id\": 174}]}");
		Assert.Equal(NLHTTPError.DataParseError, broken.ErrorCode);
	}
}
