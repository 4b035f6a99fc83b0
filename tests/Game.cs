using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SlammerServer;
using UnityEngine;
using Xunit;

// The engine and the managers are static, as in Unity: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game as a user plays it: the server stand-in in-process, the player started on a device (a data folder).</summary>
public static class Game
{
	static GameServer server;

	public static GameServer Server
	{
		get
		{
			if (server != null) return server;
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string root = Path.Combine(Path.GetTempPath(), "slammer-tests-" + port);
			Environment.SetEnvironmentVariable("SLAMMER_SERVER_STATE", Path.Combine(root, "server-state.json"));
			Environment.SetEnvironmentVariable("SLAMMER_SERVER_URL", "http://127.0.0.1:" + port + "/");
			server = GameServer.Start(port);
			return server;
		}
	}

	/// <summary>A new device: an empty data folder, and the player started on Title.</summary>
	public static void NewDevice()
	{
		GameServer s = Server;
		Environment.SetEnvironmentVariable("SLAMMER_DATA_DIR", Path.Combine(Path.GetTempPath(), "slammer-tests", Guid.NewGuid().ToString("N")));
		Player.Start();
	}

	/// <summary>The player started again on the same device.</summary>
	public static void Restart() { Player.Start(); }

	/// <summary>Runs the commands and answers the screen that `show` prints after them.</summary>
	public static string Play(params string[] commands)
	{
		foreach (string c in commands) Player.Run(c);
		return Player.Screen();
	}

	/// <summary>A new player through the title: terms, then the name.</summary>
	public static string Register(string name = "テスト")
	{
		return Play("tap", "call UserTermsWindow.OkButtonTapped", "type nameInputField " + name, "call UserEntryWindow.OkButtonTapped");
	}

	/// <summary>A request to the server stand-in as HTTPConnection sends it; answers the parsed JSON.</summary>
	public static System.Collections.Generic.Dictionary<string, object> Api(string name, params string[] fields)
	{
		var form = new System.Collections.Generic.Dictionary<string, string>();
		for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
		using (var client = new System.Net.Http.HttpClient())
		{
			string text = client.PostAsync(Server.Url + "api/" + name, new System.Net.Http.FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
			return (System.Collections.Generic.Dictionary<string, object>)MiniJSON.Json.Deserialize(text);
		}
	}

	public static int PlayerId { get { return Singleton<DataManager>.Instance.PlayerId.Value; } }

	/// <summary>A registered player past the tutorial, started again and on the Main scene's home.</summary>
	public static string OnMain(string name = "テスト", Action<SlammerServer.Player> setup = null)
	{
		NewDevice();
		Register(name);
		Api("TutorialEnd", "player_id", PlayerId.ToString(), "tutorial_status", "1");
		if (setup != null) setup(Server.State.FindPlayer(PlayerId));
		Restart();
		return Play("tap", "call UIModalManager.CloseWebView");
	}

	/// <summary>The unique id of the player's n-th unit of that master id.</summary>
	public static long Unit(int unitId, int nth = 0)
	{
		return Singleton<DataManager>.Instance.UnitList.FindAll(u => u.UnitID == unitId)[nth].UnitUniqueID;
	}

	/// <summary>The message of the newest dialog.</summary>
	public static string Message()
	{
		NLModalWindow w = Player.Find<NLModalWindow>("NLModalWindow");
		return w == null ? null : Scenes.Get<UnityEngine.UI.Text>(w, "MessageText").text;
	}

}
