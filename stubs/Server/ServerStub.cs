// Stand-in for the game's servers (the info server and the backup API), working on this machine only.
// One small HTTP server on 127.0.0.1 that keeps users, tokens, saves and passwords in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Stubs
{
	/// <summary>One request the server saw.</summary>
	public class ServerRequest
	{
		/// <summary>
		/// Answers each request on one listener thread: Handle logs it into the shared request
		/// list, reads query and form (a form field wins over a query field of the same name),
		/// serves GET files and download tickets, and routes POSTs to the backup API under a lock
		/// on usersById, which also guards the upload and download maps. A client goes through the
		/// API in order: telvotro_user gives an id and a token; upload_params stores a random key
		/// with an HMAC-signed policy naming it; /upload takes the file only with that key, a
		/// matching signature and a policy naming the key, then drops the key. upload_complete
		/// needs a stored save and sets a password, and url with the right id and password hands
		/// out a ticket whose GET returns the saved bytes.
		/// </summary>
		public string Method;
		/// <summary>Path and query, e.g. "/api/data/url?telvotro_token=...&amp;input_id=...".</summary>
		public string Path;
		/// <summary>The Authorization header, or null when none came.</summary>
		public string Authorization;
	}

	public class ServerStub
	{
		class User
		{
			public int Id;
			public string Token;
			public byte[] Save;      // the last uploaded save, null before the first upload
			public string Password;  // set by upload_complete, null before
		}

		HttpListener listener;
		Thread thread;
		readonly List<ServerRequest> requests = new List<ServerRequest>();
		readonly Dictionary<int, User> usersById = new Dictionary<int, User>();
		readonly Dictionary<string, User> usersByToken = new Dictionary<string, User>();
		readonly Dictionary<string, User> pendingUploads = new Dictionary<string, User>(); // upload key -> user
		readonly Dictionary<string, byte[]> downloads = new Dictionary<string, byte[]>();   // download ticket -> bytes
		readonly byte[] secret = RandomNumberGenerator.GetBytes(32);
		readonly string infoDir;

		public int Port { get; private set; }

		/// <summary>A copy of the requests seen so far, oldest first.</summary>
		public List<ServerRequest> Requests
		{
			get { lock (requests) { return new List<ServerRequest>(requests); } }
		}

		ServerStub()
		{
			infoDir = Path.Combine(AppContext.BaseDirectory, "info");
			if (!Directory.Exists(infoDir))
				infoDir = Path.Combine(Path.GetDirectoryName(typeof(ServerStub).Assembly.Location), "info");
		}

		/// <summary>Binds 127.0.0.1 on a free port and serves on a background thread.</summary>
		public static ServerStub Start()
		{
			ServerStub s = new ServerStub();
			for (int attempt = 0; ; attempt++) {
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				HttpListener l = new HttpListener();
				l.Prefixes.Add("http://127.0.0.1:" + port + "/");
				try {
					l.Start();
				} catch (HttpListenerException) {
					l.Close();
					if (attempt >= 10) throw;
					continue;
				}
				s.listener = l;
				s.Port = port;
				break;
			}
			s.thread = new Thread(s.Loop) { IsBackground = true, Name = "ServerStub" };
			s.thread.Start();
			return s;
		}

		/// <summary>The server's own start: prints the host:port for GAME_SERVER and serves until stopped (Ctrl-C).</summary>
		public static void Main()
		{
			Console.WriteLine("127.0.0.1:" + Start().Port);
			Thread.Sleep(Timeout.Infinite);
		}

		public void Stop()
		{
			try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
			thread.Join(2000);
		}

		void Loop()
		{
			while (true) {
				HttpListenerContext ctx;
				try {
					ctx = listener.GetContext();
				} catch (Exception) {
					return; // stopped
				}
				try {
					Handle(ctx);
				} catch (Exception e) {
					Console.WriteLine("[server] error: " + e.Message);
					try { Send(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { }
				}
			}
		}

		string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

		void Handle(HttpListenerContext ctx)
		{
			HttpListenerRequest req = ctx.Request;
			string method = req.HttpMethod;
			string pathAndQuery = req.RawUrl;
			string auth = req.Headers["Authorization"];
			lock (requests) {
				requests.Add(new ServerRequest { Method = method, Path = pathAndQuery, Authorization = auth });
			}
			Console.WriteLine("[server] " + method + " " + pathAndQuery + (auth != null ? " auth=" + auth : ""));

			string path = req.Url.AbsolutePath;
			Dictionary<string, string> query = ParseUrlEncoded(req.Url.Query.TrimStart('?'));
			Dictionary<string, byte[]> form = ReadForm(req);

			// info: /hd_1/<file> from the info data folder (the key,url texts and the page they point to)
			if (method == "GET" && path.StartsWith("/hd_1/")) {
				string name = path.Substring("/hd_1/".Length);
				string file = Path.Combine(infoDir, name);
				if (name.Length == 0 || name.Contains("/") || name.Contains("..") || !File.Exists(file)) {
					Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
					return;
				}
				string type = name.EndsWith(".html") ? "text/html; charset=utf-8" : "text/plain; charset=utf-8";
				Send(ctx, 200, type, File.ReadAllBytes(file));
				return;
			}

			// the download: exactly the bytes uploaded
			if (method == "GET" && path.StartsWith("/download/")) {
				byte[] bytes;
				lock (usersById) { downloads.TryGetValue(path.Substring("/download/".Length), out bytes); }
				if (bytes == null)
					Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
				else
					Send(ctx, 200, "application/octet-stream", bytes);
				return;
			}

			if (method != "POST") {
				Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
				return;
			}

			lock (usersById) {
				switch (path) {
					case "/api/telvotro_user": CreateUser(ctx, query, form); return;
					case "/api/data/upload_params": UploadParams(ctx, query, form); return;
					case "/upload": Upload(ctx, form); return;
					case "/api/data/upload_complete": UploadComplete(ctx, query, form); return;
					case "/api/data/url": DownloadUrl(ctx, query, form); return;
					case "/api/data/download_complete": DownloadComplete(ctx, query, form); return;
				}
			}
			Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
		}

		// ---- backup API ----

		// game_id (query or form) -> a new 9-digit user id and a token
		void CreateUser(HttpListenerContext ctx, Dictionary<string, string> query, Dictionary<string, byte[]> form)
		{
			if (string.IsNullOrEmpty(Value("game_id", query, form))) {
				Error(ctx, 400, "game_id missing");
				return;
			}
			User u = new User();
			do { u.Id = RandomNumberGenerator.GetInt32(100000000, 1000000000); } while (usersById.ContainsKey(u.Id));
			u.Token = Convert.ToHexString(RandomNumberGenerator.GetBytes(20)).ToLowerInvariant();
			usersById[u.Id] = u;
			usersByToken[u.Token] = u;
			Ok(ctx, new Dictionary<string, object> { { "telvotro_user_id", u.Id }, { "telvotro_token", u.Token } });
		}

		// telvotro_token -> the upload URL on this server and the signed fields to post with the file
		void UploadParams(HttpListenerContext ctx, Dictionary<string, string> query, Dictionary<string, byte[]> form)
		{
			User u = UserOf(ctx, query, form);
			if (u == null) return;
			string key = "saves/" + u.Id + "/" + Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
			string policy = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"key\":\"" + key + "\",\"acl\":\"private\"}"));
			pendingUploads[key] = u;
			Dictionary<string, object> fields = new Dictionary<string, object> {
				{ "AWSAccessKeyId", "local" },
				{ "key", key },
				{ "policy", policy },
				{ "signature", Sign(policy) },
				{ "acl", "private" },
			};
			Ok(ctx, new Dictionary<string, object> { { "url", BaseUrl + "/upload" }, { "fields", fields } });
		}

		// multipart: the fields from upload_params, then "file" -> kept as that user's save
		void Upload(HttpListenerContext ctx, Dictionary<string, byte[]> form)
		{
			string key = Text(form, "key"), policy = Text(form, "policy"), signature = Text(form, "signature");
			User u;
			if (key == null || policy == null || signature != Sign(policy) || !pendingUploads.TryGetValue(key, out u)
				|| !form.ContainsKey("file") || Encoding.UTF8.GetString(Convert.FromBase64String(policy)).IndexOf("\"" + key + "\"") < 0) {
				Send(ctx, 403, "text/plain", Encoding.UTF8.GetBytes("upload refused"));
				return;
			}
			pendingUploads.Remove(key);
			u.Save = form["file"];
			Send(ctx, 204, null, new byte[0]);
		}

		// telvotro_token -> a new 12-character password for the uploaded save
		void UploadComplete(HttpListenerContext ctx, Dictionary<string, string> query, Dictionary<string, byte[]> form)
		{
			User u = UserOf(ctx, query, form);
			if (u == null) return;
			if (u.Save == null) {
				Error(ctx, 400, "nothing uploaded");
				return;
			}
			const string chars = "abcdefghijkmnpqrstuvwxyz23456789";
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < 12; i++) sb.Append(chars[RandomNumberGenerator.GetInt32(chars.Length)]);
			u.Password = sb.ToString();
			Ok(ctx, new Dictionary<string, object> { { "password", u.Password } });
		}

		// telvotro_token, input_id, password -> the download URL, or suspended_code
		// (1 no such id, 2 wrong password or none given)
		void DownloadUrl(HttpListenerContext ctx, Dictionary<string, string> query, Dictionary<string, byte[]> form)
		{
			if (UserOf(ctx, query, form) == null) return;
			string inputId = Value("input_id", query, form);
			string password = Text(form, "password");
			int id;
			User owner = null;
			if (inputId != null && int.TryParse(inputId, out id)) usersById.TryGetValue(id, out owner);
			int suspended = 0;
			if (owner == null) suspended = 1;
			else if (owner.Password == null || password != owner.Password) suspended = 2;
			string url = "";
			if (suspended == 0) {
				string ticket = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
				downloads[ticket] = owner.Save;
				url = BaseUrl + "/download/" + ticket;
			}
			Ok(ctx, new Dictionary<string, object> { { "url", url }, { "suspended_code", suspended } });
		}

		// telvotro_token, input_id -> acknowledged
		void DownloadComplete(HttpListenerContext ctx, Dictionary<string, string> query, Dictionary<string, byte[]> form)
		{
			if (UserOf(ctx, query, form) == null) return;
			int id;
			string inputId = Value("input_id", query, form);
			if (inputId == null || !int.TryParse(inputId, out id) || !usersById.ContainsKey(id)) {
				Error(ctx, 400, "unknown input_id");
				return;
			}
			Ok(ctx, new Dictionary<string, object> { { "suspended", false } });
		}

		User UserOf(HttpListenerContext ctx, Dictionary<string, string> query, Dictionary<string, byte[]> form)
		{
			string token = Value("telvotro_token", query, form);
			User u;
			if (token != null && usersByToken.TryGetValue(token, out u)) return u;
			Error(ctx, 401, "unknown telvotro_token");
			return null;
		}

		string Sign(string policy)
		{
			return Convert.ToHexString(HMACSHA256.HashData(secret, Encoding.UTF8.GetBytes(policy))).ToLowerInvariant();
		}

		// ---- answers ----

		void Ok(HttpListenerContext ctx, Dictionary<string, object> entities)
		{
			SendJson(ctx, 200, new Dictionary<string, object> {
				{ "status", "ok" }, { "entities", entities }, { "code", 200 }, { "message", "" } });
		}

		void Error(HttpListenerContext ctx, int code, string message)
		{
			SendJson(ctx, code, new Dictionary<string, object> {
				{ "status", "error" }, { "entities", new Dictionary<string, object>() }, { "code", code }, { "message", message } });
		}

		void SendJson(HttpListenerContext ctx, int status, object body)
		{
			Send(ctx, status, "application/json; charset=utf-8", JsonSerializer.SerializeToUtf8Bytes(body));
		}

		static void Send(HttpListenerContext ctx, int status, string contentType, byte[] body)
		{
			HttpListenerResponse res = ctx.Response;
			res.StatusCode = status;
			if (contentType != null) res.ContentType = contentType;
			res.ContentLength64 = body.Length;
			if (body.Length > 0) res.OutputStream.Write(body, 0, body.Length);
			res.Close();
		}

		// ---- request parsing ----

		static string Value(string name, Dictionary<string, string> query, Dictionary<string, byte[]> form)
		{
			string v = Text(form, name);
			if (v != null) return v;
			query.TryGetValue(name, out v);
			return v;
		}

		static string Text(Dictionary<string, byte[]> form, string name)
		{
			byte[] b;
			return form.TryGetValue(name, out b) ? Encoding.UTF8.GetString(b) : null;
		}

		static Dictionary<string, string> ParseUrlEncoded(string s)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach (string pair in s.Split('&')) {
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				string k = eq < 0 ? pair : pair.Substring(0, eq);
				string v = eq < 0 ? "" : pair.Substring(eq + 1);
				d[WebUtility.UrlDecode(k)] = WebUtility.UrlDecode(v);
			}
			return d;
		}

		// Form fields of a urlencoded or multipart/form-data body, as bytes.
		static Dictionary<string, byte[]> ReadForm(HttpListenerRequest req)
		{
			Dictionary<string, byte[]> form = new Dictionary<string, byte[]>();
			if (!req.HasEntityBody) return form;
			MemoryStream ms = new MemoryStream();
			req.InputStream.CopyTo(ms);
			byte[] body = ms.ToArray();
			string type = req.ContentType ?? "";
			if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase)) {
				foreach (KeyValuePair<string, string> kv in ParseUrlEncoded(Encoding.UTF8.GetString(body)))
					form[kv.Key] = Encoding.UTF8.GetBytes(kv.Value);
			} else if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)) {
				string boundary = Param(type, "boundary");
				if (boundary != null) ParseMultipart(body, boundary, form);
			}
			return form;
		}

		static void ParseMultipart(byte[] body, string boundary, Dictionary<string, byte[]> form)
		{
			byte[] delim = Encoding.ASCII.GetBytes("--" + boundary);
			byte[] nextDelim = Encoding.ASCII.GetBytes("\r\n--" + boundary);
			byte[] crlf2 = Encoding.ASCII.GetBytes("\r\n\r\n");
			int pos = IndexOf(body, delim, 0);
			while (pos >= 0) {
				int start = pos + delim.Length;
				if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') break; // closing delimiter
				int headersEnd = IndexOf(body, crlf2, start);
				if (headersEnd < 0) break;
				int dataStart = headersEnd + 4;
				int dataEnd = IndexOf(body, nextDelim, dataStart);
				if (dataEnd < 0) break;
				string headers = Encoding.UTF8.GetString(body, start, headersEnd - start);
				string name = null;
				foreach (string line in headers.Split("\r\n"))
					if (line.StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase))
						name = Param(line, "name");
				if (name != null) {
					byte[] data = new byte[dataEnd - dataStart];
					Array.Copy(body, dataStart, data, 0, data.Length);
					form[name] = data;
				}
				pos = dataEnd + 2;
			}
		}

		// A parameter of a header value, e.g. boundary=... or name="..." (not filename=).
		static string Param(string header, string name)
		{
			foreach (string part in header.Split(';')) {
				string p = part.Trim();
				if (p.StartsWith(name + "=", StringComparison.OrdinalIgnoreCase))
					return p.Substring(name.Length + 1).Trim('"');
			}
			return null;
		}

		static int IndexOf(byte[] hay, byte[] needle, int from)
		{
			for (int i = from; i <= hay.Length - needle.Length; i++) {
				int j = 0;
				while (j < needle.Length && hay[i + j] == needle[j]) j++;
				if (j == needle.Length) return i;
			}
			return -1;
		}
	}
}
