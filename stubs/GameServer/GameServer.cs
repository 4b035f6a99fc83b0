// Stand-in for the game's server: HTTP on 127.0.0.1 only. POST /api/<Name> (form fields) answers the JSON that
// the game's <Name>Response reads; GET /AssetBundles/<path> serves the asset bundle folder. State is in memory,
// saved as JSON to the state file (setting SLAMMER_SERVER_STATE, default server-state.json in the data folder
// SLAMMER_DATA_DIR) after each request that changes it, and read from there at the start.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace SlammerServer
{
	public sealed partial class GameServer
	{
		public const int DefaultPort = 8765;

		readonly HttpListener listener = new HttpListener();
		readonly Thread thread;
		readonly string assetRoot;
		readonly GameState state;
		readonly string statePath;
		readonly object gate = new object();
		/// <summary>The state as the state file last held it.</summary>
		string savedJson;

		static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public int Port { get; }
		/// <summary>The server's base URL, ending in "/".</summary>
		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }
		public GameState State { get { return state; } }

		GameServer(int port, string seedFile, string assetRoot)
		{
			Port = port;
			statePath = DefaultStatePath();
			state = LoadState(Seed.Load(seedFile ?? FindSeedFile()), statePath);
			savedJson = state.ToJson();
			this.assetRoot = assetRoot ?? FindUp("AssetBundles", true);
			listener.Prefixes.Add(Url);
			thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
		}

		/// <summary>Starts listening on 127.0.0.1:port. seedFile defaults to seed.json beside the program; assetRoot to the repo's AssetBundles folder.</summary>
		public static GameServer Start(int port, string seedFile = null, string assetRoot = null)
		{
			var server = new GameServer(port, seedFile, assetRoot);
			server.listener.Start();
			server.thread.Start();
			return server;
		}

		public void Stop()
		{
			if (!listener.IsListening)
			{
				return;
			}
			listener.Stop();
			listener.Close();
			thread.Join(5000);
		}

		public static void Main()
		{
			int port;
			if (!int.TryParse(Environment.GetEnvironmentVariable("SLAMMER_SERVER_PORT"), out port))
			{
				port = DefaultPort;
			}
			GameServer server = Start(port);
			Console.WriteLine("GameServer listening on " + server.Url + " (assets: " + (server.assetRoot ?? "none") + ", state: " + server.statePath + ")");
			var stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
			stop.WaitOne();
			server.Stop();
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				try
				{
					Handle(context);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("GameServer: " + context.Request.Url + ": " + e);
					TryWrite(context.Response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
				}
			}
		}

		void Handle(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
			if (path.StartsWith("/api/", StringComparison.Ordinal) && request.HttpMethod == "POST")
			{
				string body;
				using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
				{
					body = reader.ReadToEnd();
				}
				Dictionary<string, object> answer;
				lock (gate)
				{
					answer = Call(path.Substring("/api/".Length), HttpUtility.ParseQueryString(body));
					SaveIfChanged();
				}
				if (answer == null)
				{
					TryWrite(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("no such api"));
					return;
				}
				TryWrite(context.Response, 200, "application/json; charset=utf-8", JsonSerializer.SerializeToUtf8Bytes(answer, JsonOptions));
			}
			else if (path.StartsWith("/AssetBundles/", StringComparison.Ordinal) && (request.HttpMethod == "GET" || request.HttpMethod == "HEAD"))
			{
				string file = AssetFile(path.Substring("/AssetBundles/".Length));
				if (file == null)
				{
					TryWrite(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
					return;
				}
				TryWrite(context.Response, 200, "application/octet-stream", request.HttpMethod == "HEAD" ? new byte[0] : File.ReadAllBytes(file));
			}
			else
			{
				TryWrite(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
			}
		}

		/// <summary>SLAMMER_SERVER_STATE, else server-state.json in the data folder the engine uses (SLAMMER_DATA_DIR, else slammer-data in the temp folder).</summary>
		static string DefaultStatePath()
		{
			string path = Environment.GetEnvironmentVariable("SLAMMER_SERVER_STATE");
			if (!string.IsNullOrEmpty(path))
			{
				return Path.GetFullPath(path);
			}
			string dir = Environment.GetEnvironmentVariable("SLAMMER_DATA_DIR");
			if (string.IsNullOrEmpty(dir))
			{
				dir = Path.Combine(Path.GetTempPath(), "slammer-data");
			}
			return Path.GetFullPath(Path.Combine(dir, "server-state.json"));
		}

		/// <summary>The saved state; an unreadable file is moved aside to <path>.bad and the state starts from the seed.</summary>
		static GameState LoadState(Seed seed, string path)
		{
			try
			{
				return GameState.Load(seed, path);
			}
			catch (Exception e) when (e is JsonException || e is InvalidDataException || e is NotSupportedException)
			{
				Console.Error.WriteLine("GameServer: " + path + " can't be read (" + e.Message + "); it is moved to " + path + ".bad and the state starts from the seed");
				File.Move(path, path + ".bad", true);
				return new GameState(seed);
			}
		}

		/// <summary>Writes the state file when the last request changed the state (a new file, then renamed over the old one).</summary>
		void SaveIfChanged()
		{
			string json = state.ToJson();
			if (json == savedJson)
			{
				return;
			}
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(statePath));
				string temp = statePath + ".tmp";
				File.WriteAllText(temp, json, new UTF8Encoding(false));
				File.Move(temp, statePath, true);
				savedJson = json;
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				Console.Error.WriteLine("GameServer: can't save the state to " + statePath + ": " + e.Message);
			}
		}

		/// <summary>The file under the asset root for a relative path, or null (missing, or outside the root).</summary>
		string AssetFile(string relative)
		{
			if (assetRoot == null)
			{
				return null;
			}
			string root = Path.GetFullPath(assetRoot) + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(Path.Combine(root, relative));
			return full.StartsWith(root, StringComparison.Ordinal) && File.Exists(full) ? full : null;
		}

		static void TryWrite(HttpListenerResponse response, int status, string contentType, byte[] body)
		{
			try
			{
				response.StatusCode = status;
				response.ContentType = contentType;
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
				response.Close();
			}
			catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
			{
			}
		}

		static string FindSeedFile()
		{
			string beside = Path.Combine(AppContext.BaseDirectory, "seed.json");
			return File.Exists(beside) ? beside : FindUp(Path.Combine("stubs", "GameServer", "seed.json"), false)
				?? throw new FileNotFoundException("seed.json not found beside the program or under stubs/GameServer");
		}

		/// <summary>Walks up from the current directory, then from the program's folder, to find a folder or file.</summary>
		static string FindUp(string relative, bool directory)
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string candidate = Path.Combine(d.FullName, relative);
					if (directory ? Directory.Exists(candidate) : File.Exists(candidate))
					{
						return candidate;
					}
				}
			}
			return null;
		}

		static int Int(NameValueCollection form, string key)
		{
			int value;
			if (!int.TryParse(form[key], out value))
			{
				throw new ApiError(ErrorCodes.Parameter);
			}
			return value;
		}

		static long Long(NameValueCollection form, string key)
		{
			long value;
			if (!long.TryParse(form[key], out value))
			{
				throw new ApiError(ErrorCodes.Parameter);
			}
			return value;
		}

		/// <summary>Empty or missing is null; anything else must be a number.</summary>
		static long? NullableLong(NameValueCollection form, string key)
		{
			return string.IsNullOrEmpty(form[key]) ? (long?)null : Long(form, key);
		}

		/// <summary>Comma-separated numbers; empty is an empty list.</summary>
		static List<long> Longs(NameValueCollection form, string key)
		{
			var list = new List<long>();
			foreach (string s in (form[key] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
			{
				long value;
				if (!long.TryParse(s, out value))
				{
					throw new ApiError(ErrorCodes.Parameter);
				}
				list.Add(value);
			}
			return list;
		}
	}

	/// <summary>An NG answer: result 1 with this error_cd.</summary>
	public sealed class ApiError : Exception
	{
		public readonly string Code;
		public ApiError(string code) : base(code) { Code = code; }
	}

	/// <summary>The error_cd values, named as the game's APIErrorCode names them (NLEnumUtility.GetErrorCode).</summary>
	public static class ErrorCodes
	{
		public const string Parameter = "E0002";
		public const string Login = "E0004";
		public const string GachaPoint = "E0005";
		public const string Inconsistent = "E0006";
		public const string Maintenance = "E0007";
		public const string InvalidPresentId = "E0011";
		public const string ReceivePresent = "E0012";
		public const string StaminaShortage = "E0013";
		public const string EventQuestTimeout = "E0014";
		public const string InvalidQuestId = "E0015";
		public const string InvalidUnitUniqueId = "E0016";
		public const string MoneyShortage = "E0017";
		public const string StaminaMax = "E0018";
		public const string DiaShortage = "E0019";
		public const string GachaTimeout = "E0020";
		public const string FrameMax = "E0021";
		public const string InvalidUser = "E0022";
		public const string AlreadyFriend = "E0023";
		public const string FriendFrameMax = "E0024";
		public const string OppFriendFrameMax = "E0025";
		public const string PermitFriend = "E0026";
		public const string OppCancelFriend = "E0028";
	}
}
