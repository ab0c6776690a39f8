// Stand-in web API's command line: GameServer [--port N] [--data <data folder>] (port also from GAMESERVER_PORT; defaults 18080 and ./data).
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
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
				else if (args[i] == "--data") data = args[i + 1];
				else { Console.Error.WriteLine("usage: GameServer [--port N] [--data <data folder>]"); return 2; }
			}
			Server server = new Server(port, data);
			server.Start();
			Console.WriteLine("GameServer listening on " + server.State.BaseUrl + " (data " + server.State.DataDir + ")");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
