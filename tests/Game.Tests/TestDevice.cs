using System;
using System.IO;
using Xunit;

// The game keeps its state in statics and singletons, as on a device: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// A fresh device for one test: the engine reset, new persistent and streaming folders filled as
	// the start fills them, the game pointed at the given server.
	static class TestDevice
	{
		public static readonly string Repo = FindRepo();

		public static string New(string server = "http://127.0.0.1:9")
		{
			string run = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Start.StartScenes.Setup(Repo, run, server);
			UnityEngine.Engine.LogWriter = null;
			return run;
		}

		static string FindRepo()
		{
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Game.csproj"))) dir = Path.GetDirectoryName(dir);
			return dir;
		}
	}
}
