// NetworkManager against the game server stand-in (started in this process on a free loopback port).
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class NetworkManagerTests
	{
		/// <summary>
		/// Binding to port 0 lets the system pick an unused loopback port, which is read and then
		/// released; nothing listens on it until a server is started there.
		/// </summary>
		static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		// A fresh engine with the two managers; AppInfo points at the port. Requests run on NetworkManager.
		static MonoBehaviour Setup(int port)
		{
			// Both managers are cleared before CreateInstance so each test gets new ones on the
			// reset engine, not the previous test's.
			Engine.Reset();
			NetworkManager.instance = null;
			ErrorDlgManager.instance = null;
			NetworkManager.CreateInstance();
			ErrorDlgManager.CreateInstance();
			AppInfo.Initialize();
			// Set after AppInfo.Initialize so the loopback address is the one the request uses.
			AppInfo.access_url = "http://127.0.0.1:" + port;
			// Cleared so a result seen afterwards can only come from this request.
			AppInfo.NetResult = null;
			return NetworkManager.instance;
		}

		static GameServer.Server StartServer(out int port)
		{
			port = FreePort();
			GameServer.Server server = TestDevice.Server(port);
			server.Start();
			return server;
		}

		[Fact]
		public void AppInfoRequestFillsAppInfo()
		{
			GameServer.Server server = StartServer(out int port);
			try
			{
				MonoBehaviour owner = Setup(port);
				NetworkManager.instance.RegisterClient(new NHandleAppInfo(owner, (code, status) => true));
				NetworkManager.instance.StartRequest();
				// IsRunning turns false once every registered client has finished; 600 is the most
				// the engine is stepped.
				Assert.True(Engine.RunUntil(() => !NetworkManager.instance.IsRunning(), 600));

				Assert.True(AppInfo.NetResult.result);
				Assert.Equal("http://127.0.0.1:" + port, AppInfo.access_url);
				// resource_url and help are filled from the server's reply, so they follow the
				// same port.
				Assert.Equal("http://127.0.0.1:" + port + "/files", AppInfo.resource_url);
				Assert.EndsWith("/web/help.html", AppInfo.help);
				Assert.False(ErrorDlgManager.instance.IsRegisteredError());
			}
			finally { server.Stop(); }
		}

		// A server error: a handler that shows its own dialog (confirmErrorMethod) is only asked; any other's is shown here.
		[Fact]
		public void ServerErrorIsShownUnlessTheHandlerAnswersForIt()
		{
			GameServer.Server server = StartServer(out int port);
			// Kept so the finally block can put the shared handler back for the other tests.
			GameServer.Handler appliGet = GameServer.Api.Handlers["main/appli/get"];
			// Every appli/get request now answers with error E0000100, control code 18, a header
			// and a text.
			GameServer.Api.Handlers["main/appli/get"] = (path, fields, state) => GameServer.Api.Error("E0000100", 18, "Maintenance", "Closed for maintenance");
			try
			{
				MonoBehaviour owner = Setup(port);
				string askedCode = null;
				int askedStatus = 0, closedButton = -1;
				// The first client answers the error itself; its callback records what it was
				// asked and returns true.
				NetworkManager.instance.RegisterClient(new NHandleAppInfo(owner, (code, status) => { askedCode = code; askedStatus = status; return true; }));
				// The second has no confirm callback, so ErrorDlgManager shows its error;
				// dlgEndCallback records which button closed it.
				NHandleAppInfo h = new NHandleAppInfo(owner, null);
				h.dlgEndCallback = (button) => closedButton = button;
				NetworkManager.instance.RegisterClient(h);
				NetworkManager.instance.StartRequest();
				Assert.True(Engine.RunUntil(() => !NetworkManager.instance.IsRunning(), 600));

				Assert.Equal("E0000100", askedCode);
				Assert.Equal(18, askedStatus);
				Assert.False(AppInfo.NetResult.result);
				Assert.Equal(18, ErrorDlgManager.instance.CurrentServerErrorControlCode());
				GameObject dlg = Engine.FindPath("ErrorDlgManager/ErrorDialog");
				Assert.Equal("Maintenance", dlg.transform.Find("Label_DialogHeader").GetComponent<UILabel>().text);
				Assert.Equal("Closed for maintenance", dlg.transform.Find("Label_Text_001").GetComponent<UILabel>().text);

				// Btn_Dialog_C closes the dialog and reports button 0 to dlgEndCallback.
				Engine.Click(Engine.FindPath("ErrorDlgManager/ErrorDialog/Btn_Dialog_C"));
				Engine.Frame();
				Assert.Equal(0, closedButton);
				Assert.False(ErrorDlgManager.instance.IsRegisteredError());	// one dialog for the two errors
			}
			finally
			{
				// Handlers is static and shared by every test, so it is restored even when an
				// assertion fails.
				GameServer.Api.Handlers["main/appli/get"] = appliGet;
				server.Stop();
			}
		}

		[Fact]
		public void ClosedPortEndsInFailed()
		{
			// FreePort's port has just been released, so the connection is refused and the client
			// ends in its failed path.
			MonoBehaviour owner = Setup(FreePort());
			NetworkManager.instance.RegisterClient(new NHandleAppInfo(owner, (code, status) => true));
			NetworkManager.instance.StartRequest();
			Assert.True(Engine.RunUntil(() => !NetworkManager.instance.IsRunning(), 600));

			// NHandleAppInfo's failed method leaves an empty result.
			Assert.NotNull(AppInfo.NetResult);
			Assert.False(AppInfo.NetResult.result);
			Assert.Equal(string.Empty, AppInfo.NetResult.ErrorCode);
			// A connection failure raises no server error, so no dialog is registered.
			Assert.False(ErrorDlgManager.instance.IsRegisteredError());
		}
	}
}
