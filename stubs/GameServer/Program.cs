// Stand-in web API's command line: GameServer [--port N] [--data <data folder>] [--user <character id>] [--new-user] (port also from GAMESERVER_PORT;
// defaults 18080 and ./data). --user serves another player: the state's user becomes that character (its name from "other_users"),
// as a co-op partner's own game server. --new-user: the user begins with no name yet, as a new player does. --state <file>: the state
// is kept in that file after each call and taken from it at the next run, as a server keeps its player over the game's restarts.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = int.TryParse(Environment.GetEnvironmentVariable("GAMESERVER_PORT"), out int p) ? p : 18080;
			string data = "data";
			int user = 0;
			bool newUser = false;
			string stateFile = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--new-user") newUser = true;
				else if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
				else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else if (args[i] == "--user" && i + 1 < args.Length) user = int.Parse(args[++i]);
				else if (args[i] == "--state" && i + 1 < args.Length) stateFile = args[++i];
				else { Console.Error.WriteLine("usage: GameServer [--port N] [--data <data folder>] [--user <character id>] [--new-user] [--state <file>]"); return 2; }
			}
			Server server = new Server(port, data);
			bool kept = stateFile != null && System.IO.File.Exists(stateFile);
			if (kept) server.State.Data = LitJson.JsonMapper.ToObject(System.IO.File.ReadAllText(stateFile));
			server.State.File = stateFile;
			if (user != 0)
			{
				LitJson.JsonData me = server.State.Data["user"];
				me["character_id"] = user;
				foreach (LitJson.JsonData u in server.State.Data["other_users"]) if ((int)u["character_id"] == user) me["name"] = u["name"];
			}
			if (newUser && !kept) server.State.Data["user"]["name"] = "";
			server.Start();
			Console.WriteLine("GameServer listening on " + server.State.BaseUrl + " (data " + server.State.DataDir + ")");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
