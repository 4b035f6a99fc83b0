// Stand-in for the Unity player's start: starts the game server stand-in (unless SLAMMER_SERVER_URL names one
// already running), loads the Title scene, then runs one command a line from standard input.
using System;
using SlammerServer;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		GameServer server = null;
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SLAMMER_SERVER_URL")))
		{
			int port;
			if (!int.TryParse(Environment.GetEnvironmentVariable("SLAMMER_SERVER_PORT"), out port)) port = 8765;
			server = GameServer.Start(port);
			Environment.SetEnvironmentVariable("SLAMMER_SERVER_URL", server.Url);
		}
		try
		{
			Player.Start();
			Console.Write(Player.Screen());
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit" && !Application.QuitRequested)
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
				Console.WriteLine("> " + line.Trim());
				try { Console.Write(Player.Run(line)); }
				catch (Exception e) { Console.WriteLine("error: " + e.Message); }
			}
		}
		finally
		{
			if (server != null) server.Stop();
		}
		return 0;
	}
}
