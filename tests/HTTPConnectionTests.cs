/*
 * Checks HTTPConnection end to end against the in-process server. The tests cover the registration
 * login chain filling DataManager, a refused connection reaching the caller as a retryable request
 * error, and debug mode answering from local test data. Each test starts a fresh device through
 * Game. Requests run as coroutines on the HTTPConnection singleton and are driven by
 * Player.Settle, and the result is read from the enumerator's Current.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// Every server call goes through HTTPConnection's coroutines; the callers read the answer from .Current.
public class HTTPConnectionTests
{
	/// <summary>Runs a request as a script does (yield return StartCoroutine) and answers what it yielded last.</summary>
	static NLResponse<T> Request<T>(IEnumerator request) where T : APIResponse, new()
	{
		// Starting the coroutine and then settling lets the request run to its end; Current then
		// holds the last value it yielded, and the cast assumes that value is an NLResponse of T.
		Singleton<HTTPConnection>.Instance.StartCoroutine(request);
		Player.Settle();
		return (NLResponse<T>)request.Current;
	}

	[Fact]
	public void TheLoginChainFillsDataManager()
	{
		Game.NewDevice();
		Game.Register("ログイン");
		DataManager data = Singleton<DataManager>.Instance;

		Assert.Equal("ログイン", data.NickName);
		Assert.Equal(10000, data.Money);
		Assert.Equal(20, data.Stamina);
		Assert.Equal(9, data.UnitList.Count);
		Assert.Equal(5, data.DeckList.Count);
		Assert.Equal(2, data.FriendList.Count);
		Assert.Single(data.RequestFriendList);
		Assert.Single(data.ConfirmFriendList);
		Assert.Equal(2, data.NormalQuestList.Count);
		Assert.Single(data.EventQuestList);
		Assert.Equal(5, data.MissionList.Count);
		Assert.NotEmpty(data.PresentList);
		Assert.NotEmpty(data.LoginBonusList);
	}

	[Fact]
	public void ARefusedConnectionReachesTheCallerAsAnError()
	{
		Game.NewDevice();
		Game.Register();
		int player = Singleton<DataManager>.Instance.PlayerId.Value;

		string url = System.Environment.GetEnvironmentVariable("SLAMMER_SERVER_URL");
		// The URL is switched to a loopback port that the test expects to refuse the connection.
		// The finally block puts the server's URL back, because the variable is process-wide state
		// that later tests read.
		System.Environment.SetEnvironmentVariable("SLAMMER_SERVER_URL", "http://127.0.0.1:9/");
		try
		{
			IEnumerator refused = Singleton<HTTPConnection>.Instance.RetryRequestUserInfo(player, 62f);
			Singleton<HTTPConnection>.Instance.StartCoroutine(refused);
			Player.Settle();
			Assert.Contains("通信エラーが発生しました", Game.Message());
			// The error dialog is dismissed with its ng button before Current is read, so the
			// response checked below is the one left after that choice.
			Player.Run("call NLModalWindow.ngButtonTapped");
			Assert.Equal(NLHTTPError.Request, ((NLResponse<UserInfoResponse>)refused.Current).ErrorCode);
			Assert.True(((NLResponse<UserInfoResponse>)refused.Current).IsRetryError);
		}
		finally { System.Environment.SetEnvironmentVariable("SLAMMER_SERVER_URL", url); }
	}

	[Fact]
	public void LocalModeAnswersFromTheTestData()
	{
		Game.NewDevice();
		// SetDebugMode is called again in finally to leave debug mode, since it is singleton state
		// that would otherwise keep later tests' requests on local data.
		Assert.True(Singleton<HTTPConnection>.Instance.SetDebugMode());
		try
		{
			var info = Request<UserInfoResponse>(Singleton<HTTPConnection>.Instance.RetryRequestUserInfo(1, 62f));
			Assert.False(info.IsError);
			Assert.Equal("てすとゆーざー", info.Data.NickName);
			// In local mode Data is filled from the test data while Response is expected to stay
			// null.
			Assert.Null(info.Response);
		}
		finally { Singleton<HTTPConnection>.Instance.SetDebugMode(); }
	}
}
