using System;
using System.IO;
using System.Reflection;
using Xunit;

// The game keeps its state in statics and singletons, as on a device: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// A fresh device for one test: the engine reset, the device's persistent and streaming folders emptied
	// and filled as the start fills them, the game pointed at the given server.
	static class TestDevice
	{
		public static readonly string Repo = FindRepo();

		static GameServer.Server running;

		// The game server stand-in for one test; the one a test before left open (when it failed before
		// closing it) is closed first, so the port is free.
		public static GameServer.Server Server(int port)
		{
			if (running != null) running.Stop();
			return running = new GameServer.Server(port, Path.Combine(Repo, "data"));
		}

		public static string New(string server = "http://127.0.0.1:9")
		{
			string run = Path.Combine(Path.GetTempPath(), "game-tests", Environment.ProcessId.ToString());
			if (Directory.Exists(run)) Directory.Delete(run, true);
			Restart(run, server);
			return run;
		}

		// A new run of the program on the same device: its folders (saved flags, prefs) are kept.
		public static void Restart(string run, string server)
		{
			// A new program run: the scene-change subscribers of the last test's objects are gone with them.
			typeof(Common.Menu.CommonMoveScene).GetField("_moveSceneEvent", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			Battle.DataAccessor.ReleaseInstance();	// nor the last test's battle
			BattleDataInfo.InitBattleDataInfo.SetInitBattleType(BattleDataInfo.BATTLE_TYPE_ENUM.NULL);	// nor its type (a co-op one has the PvP editor load the co-op UI)
			// The seed user is past the tutorials (the stage select's, the matching top's, the evolution's; the user data
			// holds no tutorial state, the game keeps it for the session): a test of a tutorial sets its own.
			UserInfo.isTutorial = false;
			UserInfo.curTutorial = "TutorialRevoEnd";
			UserInfo.tutorial_state = 1;
			UserInfo.UnlockTutorialFlg = 8;
			Start.StartScenes.Setup(Repo, run, server);
			UnityEngine.Engine.LogWriter = null;
		}

		static string FindRepo()
		{
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Game.csproj"))) dir = Path.GetDirectoryName(dir);
			return dir;
		}
	}
}
