/*
 * Tests JsonConverter's TryParse helpers on dictionaries that MiniJSON produces, which are the
 * same shapes the game reads from server answers. It covers each kind of value an answer carries
 * and the cases the helpers refuse.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using Xunit;

// JsonConverter reads the server's answers as MiniJSON parses them: numbers, flags as 0/1, empty ids, times.
public class JsonConverterTests
{
	static Dictionary<string, object> Parse(string json) => (Dictionary<string, object>)Json.Deserialize(json);

	[Fact]
	public void ReadsTheKindsOfValueThatAnswersCarry()
	{
		var dic = Parse("{\"player_id\": 12, \"unit_unique_id\": \"9000000001\", \"exp\": 1.5, \"lock\": 1, \"leader\": \"\", \"name\": \"たろう\", \"login_time\": \"2026-12-10 09:30:00\", \"gone\": null}");

		Assert.True(JsonConverter.TryParseInt(dic, "player_id", out int id) && id == 12);
		// The unique id arrives as a string, so TryParseLong has to accept numeric strings as well
		// as numbers.
		Assert.True(JsonConverter.TryParseLong(dic, "unit_unique_id", out long unique) && unique == 9000000001L);
		Assert.True(JsonConverter.TryParseFloat(dic, "exp", out float exp) && exp == 1.5f);
		Assert.True(JsonConverter.TryParseBool(dic, "lock", out bool locked) && locked);
		// An empty string for a nullable id counts as a successful parse to null, not a failure.
		Assert.True(JsonConverter.TryParseNullableLong(dic, "leader", out long? leader) && leader == null);
		Assert.True(JsonConverter.TryParseString(dic, "name", out string name) && name == "たろう");
		Assert.True(JsonConverter.TryParseTime(dic, "login_time", out DateTime? time) && time == new DateTime(2026, 12, 10, 9, 30, 0));
	}

	[Fact]
	public void RefusesWhatIsMissingNullOrOfAnotherKind()
	{
		var dic = Parse("{\"gone\": null, \"name\": \"abc\", \"big\": 9000000001}");

		Assert.False(JsonConverter.TryParseInt(dic, "absent", out _));
		Assert.False(JsonConverter.TryParseString(dic, "gone", out string s));
		// A failed string parse still sets the out value, to an empty string rather than null.
		Assert.Equal(string.Empty, s);
		Assert.False(JsonConverter.TryParseInt(dic, "name", out _));
		// 9000000001 is above int's maximum of 2147483647, so the int parse refuses it instead of
		// wrapping.
		Assert.False(JsonConverter.TryParseInt(dic, "big", out _));
		Assert.False(JsonConverter.TryParseNullableInt(dic, "name", out int? n));
		Assert.Null(n);
	}
}
