// Stand-in for the game's web API host: HTTP on 127.0.0.1; POST (or GET, no fields) /app/api/<path> runs a handler, GET /files/<path> serves the file area.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
	// What handlers see: the state (seeded from <data>/server/state.json, kept in memory, and in File after each call when one is given) and the URLs.
	public class ServerState
	{
		public JsonData Data;
		public string DataDir, FilesDir, BaseUrl, FilesUrl, File;
	}

	public class Server
	{
		readonly HttpListener listener = new HttpListener();
		public readonly ServerState State;

		public Server(int port, string dataDir)
		{
			dataDir = Path.GetFullPath(dataDir);
			string baseUrl = "http://127.0.0.1:" + port;
			State = new ServerState
			{
				Data = JsonMapper.ToObject(File.ReadAllText(Path.Combine(dataDir, "server", "state.json"))),
				DataDir = dataDir, FilesDir = Path.Combine(dataDir, "files"), BaseUrl = baseUrl, FilesUrl = baseUrl + "/files",
			};
			listener.Prefixes.Add(baseUrl + "/");
		}

		public void Start()
		{
			listener.Start();
			new Thread(Loop) { IsBackground = true, Name = "GameServer" }.Start();
		}

		public void Stop() { listener.Close(); }

		// One request at a time, so handlers need no locking.
		void Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); } catch (Exception) { return; }
				try { Serve(ctx); }
				catch (Exception e) { Console.WriteLine("GameServer: " + e); try { ctx.Response.StatusCode = 500; } catch (Exception) { } }	// stopped mid-request: the response is gone
				try { ctx.Response.Close(); } catch (Exception) { }
			}
		}

		void Serve(HttpListenerContext ctx)
		{
			string url = ctx.Request.Url.AbsolutePath;
			if (url.StartsWith(WWWApiPrefix))	// POST with fields, or GET when WWWClient has none (main/appli/get)
			{
				string path = url.Substring(WWWApiPrefix.Length);
				string body;
				using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
				Dictionary<string, string> fields = Codec.ParseForm(body);
				Console.WriteLine("POST " + path + " " + JsonMapper.ToJson(fields));
				string reply = Codec.EncodeReply(Api.Call(path, fields, State).ToJson());
				if (State.File != null) { JsonWriter w = new JsonWriter(); State.Data.ToJson(w); File.WriteAllText(State.File, w.ToString()); }	// ToJson() would give the text cached at its first call
				Reply(ctx, "text/plain", Encoding.ASCII.GetBytes(reply));
			}
			else if (ctx.Request.HttpMethod == "GET" && url.StartsWith("/files/"))
			{
				string file = Path.GetFullPath(Path.Combine(State.FilesDir, Uri.UnescapeDataString(url.Substring(7))));
				bool ok = file.StartsWith(State.FilesDir + Path.DirectorySeparatorChar) && File.Exists(file);
				Console.WriteLine("GET " + url + (ok ? "" : " (not found)"));
				if (ok) Reply(ctx, "application/octet-stream", File.ReadAllBytes(file));
				else ctx.Response.StatusCode = 404;
			}
			else ctx.Response.StatusCode = 404;
		}

		const string WWWApiPrefix = "/app/api/";

		static void Reply(HttpListenerContext ctx, string type, byte[] body)
		{
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
		}
	}
}
