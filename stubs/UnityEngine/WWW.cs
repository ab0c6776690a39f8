// Stand-in for UnityEngine.WWW and WWWForm (engine not available here): file:// reads the file, http(s):// does real HTTP
// (POST when data is given, headers from a Hashtable); Engine.Frame waits briefly for requests in flight.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient(new SocketsHttpHandler { UseCookies = false }) { Timeout = Timeout.InfiniteTimeSpan };
        static readonly List<WWW> inFlight = new List<WWW>();
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        Task task;
        byte[] _bytes;
        string _error;
        Dictionary<string, string> _headers = new Dictionary<string, string>();
        volatile bool finished;

        public string url { get; private set; }

        public WWW(string url) : this(url, null, (Hashtable)null) { }
        public WWW(string url, byte[] postData) : this(url, postData, (Hashtable)null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("/"))
            {
                var path = url.StartsWith("/") ? url : Uri.UnescapeDataString(url.Substring(7));
                try { _bytes = File.ReadAllBytes(path); }
                catch (Exception ex) { _error = "Couldn't open file " + path + " (" + ex.GetType().Name + ")"; }
                finished = true;
                return;
            }
            var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
            if (postData != null) req.Content = new ByteArrayContent(postData);
            bool typed = false;
            if (headers != null)
                foreach (DictionaryEntry h in headers)
                {
                    string k = h.Key.ToString(), v = h.Value?.ToString() ?? "";
                    if (k.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { typed = true; req.Content?.Headers.TryAddWithoutValidation(k, v); }
                    else if (!req.Headers.TryAddWithoutValidation(k, v)) req.Content?.Headers.TryAddWithoutValidation(k, v);
                }
            if (req.Content != null && !typed) req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            lock (inFlight) inFlight.Add(this);
            task = Run(req);
        }

        async Task Run(HttpRequestMessage req)
        {
            try
            {
                using (var resp = await http.SendAsync(req, cts.Token).ConfigureAwait(false))
                {
                    var body = await resp.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false);
                    var hs = new Dictionary<string, string> { ["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase };
                    foreach (var h in resp.Headers.Concat(resp.Content.Headers)) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    _headers = hs;
                    _bytes = body;
                    if (!resp.IsSuccessStatusCode) _error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (OperationCanceledException) { _error = "aborted"; }
            catch (Exception ex) { _error = ex.InnerException?.Message ?? ex.Message; }
            finally { lock (inFlight) inFlight.Remove(this); finished = true; }
        }

        internal static void WaitInFlight(float seconds)
        {
            Task[] ts;
            lock (inFlight) ts = inFlight.Select(w => w.task).Where(t => t != null).ToArray();
            if (ts.Length > 0) Task.WaitAny(ts, TimeSpan.FromSeconds(seconds));
        }

        public bool isDone { get { return finished; } }
        /// <summary>
        /// Unity's WWW reports a fraction that grows while the download runs; this stub reports
        /// only 0 until the request finishes and 1 after.
        /// </summary>
        public float progress { get { return finished ? 1f : 0f; } }
        public string error { get { return finished ? _error : null; } }
        public byte[] bytes { get { return finished ? _bytes ?? new byte[0] : new byte[0]; } }
        public string text { get { return finished && _bytes != null ? new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF') : ""; } }
        public Texture2D texture
        {
            get
            {
                var b = bytes;   // no image decoding: a blank texture of the PNG's size (8x8 otherwise)
                bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
                return new Texture2D(png ? b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19] : 8, png ? b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] : 8) { name = url };
            }
        }
        public Dictionary<string, string> responseHeaders { get { return finished ? _headers : new Dictionary<string, string>(); } }
        public void Dispose() { if (!finished) cts.Cancel(); }
        public override string ToString() { return "WWW " + url + (finished ? " done" + (_error != null ? " error: " + _error : "") : " loading"); }

        // Unity's escaping: UTF-8, space as '+', %xx (lower-case hex) for controls, non-ASCII and @&;:<>=?"'/\!#%+$,{}|^[]`
        const string forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
        public static string EscapeURL(string s)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                if (b == ' ') sb.Append('+');
                else if (b < 32 || b > 126 || forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
                else sb.Append((char)b);
            }
            return sb.ToString();
        }
        public static string UnEscapeURL(string s)
        {
            var bytes = new List<byte>();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '+') bytes.Add((byte)' ');
                else if (c == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2])) { bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16)); i += 2; }
                else bytes.AddRange(Encoding.UTF8.GetBytes(c.ToString()));
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();
        readonly string boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            files.Add(Tuple.Create(fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Hashtable headers
        {
            get
            {
                return new Hashtable { ["Content-Type"] = files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + boundary + "\"" };
            }
        }

        public byte[] data
        {
            get
            {
                if (files.Count == 0)
                    return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value))));
                var ms = new MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in fields)
                    W("--" + boundary + "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\nContent-disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                foreach (var f in files)
                {
                    W("--" + boundary + "\r\nContent-Type: " + f.Item4 + "\r\nContent-disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\n\r\n");
                    ms.Write(f.Item2, 0, f.Item2.Length);
                    W("\r\n");
                }
                W("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }
}
