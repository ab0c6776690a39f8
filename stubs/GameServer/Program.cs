// Stand-in web API's command line: GameServer [--port N] [--data <data folder>] [--new-user] (port also from GAMESERVER_PORT; defaults 18080
// and ./data; --new-user: the user begins with no name yet, as a new player does).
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
			bool newUser = false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--new-user") newUser = true;
				else if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
				else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else { Console.Error.WriteLine("usage: GameServer [--port N] [--data <data folder>] [--new-user]"); return 2; }
			}
			Server server = new Server(port, data);
			if (newUser) server.State.Data["user"]["name"] = "";
			server.Start();
			Console.WriteLine("GameServer listening on " + server.State.BaseUrl + " (data " + server.State.DataDir + ")");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
