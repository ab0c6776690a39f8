// Stand-in RPC servers' command line: BattleServer [--entry-port N] [--battle-port N] (also BATTLESERVER_ENTRY_PORT / BATTLESERVER_BATTLE_PORT; defaults 17301 and 17302).
using System;
using System.Threading;

namespace BattleServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int entry = int.TryParse(Environment.GetEnvironmentVariable("BATTLESERVER_ENTRY_PORT"), out int e) ? e : 17301;
			int battle = int.TryParse(Environment.GetEnvironmentVariable("BATTLESERVER_BATTLE_PORT"), out int b) ? b : 17302;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--entry-port") entry = int.Parse(args[i + 1]);
				else if (args[i] == "--battle-port") battle = int.Parse(args[i + 1]);
				else { Console.Error.WriteLine("usage: BattleServer [--entry-port N] [--battle-port N]"); return 2; }
			}
			CoopServer server = new CoopServer(entry, battle);
			server.Start();
			Console.WriteLine("BattleServer: entry on 127.0.0.1:" + server.EntryPort + ", battle on 127.0.0.1:" + server.BattlePort);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
