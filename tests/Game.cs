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

	/// <summary>The newest dialog's message.</summary>
	public static string Dialog()
	{
		NLModalWindow w = UnityEngine.Object.FindObjectsOfType<NLModalWindow>().LastOrDefault();
		return w == null ? null : w.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).FirstOrDefault(t => t.Length > 0 && t.Contains("\n"));
	}
}
