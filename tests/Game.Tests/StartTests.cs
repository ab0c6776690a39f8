using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		// The start's boot against the game server stand-in: the resident root finishes its bring-up and
		// BootMain loads the title scene through the scene table.
		[Fact]
		public void BootFinishesAndLoadsTheTitle()
		{
			var server = TestDevice.Server(18181);
			server.Start();
			try
			{
				TestDevice.New("http://127.0.0.1:18181");
				Start.StartScenes.Boot("Title");
				var root = Engine.FindPath("brivovio").GetComponent<brivovio.BrivoVioInstance>();

				Assert.True(Engine.RunUntil(() => root.IsInitialize(), 600));
				Assert.Contains("Title", Start.StartScenes.Loaded);
				Assert.Null(Engine.FindPath("BootMain"));
				Assert.NotNull(Engine.FindPath("UserInfo"));
				Assert.True(UserInfo.Instance.bDownloadEnd);
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
