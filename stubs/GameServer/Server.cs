// Stand-in for the game's web server (accounts and map publishing): an HttpListener on 127.0.0.1 that
// answers adduser.php, loguser.php, changename.php, publishmap.php, searchmap.php and ES2.php in the formats
// the game parses. Users, maps and uploaded files are kept in memory for the life of the process.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace GameServer
{
	public class Server
	{
		const string SecretKey = "YOUR_SECRET_KEY";
		// The game compares the publish reply with this text as its source file holds it.
		const string PublishFailed = "\u00C2\u00A7bad";

		class User { public string Name, Password, AccountType; }
		class Map { public string Id, Creator, Name, Description, Type, Size, Tier; }

		// Keyed by every name a user has had (lower case) and by e-mail (the last one registered with it).
		readonly Dictionary<string, User> users = new Dictionary<string, User>();
		readonly Dictionary<string, User> byEmail = new Dictionary<string, User>();
		readonly List<Map> maps = new List<Map>();
		readonly Dictionary<string, string> files = new Dictionary<string, string>();
		HttpListener listener;

		public string Url;

		public void Start()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Start();
			Task.Run(Serve);
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Close();
			listener = null;
		}

		async Task Serve()
		{
			HttpListener l = listener;
			while (l.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await l.GetContextAsync(); }
				catch (Exception) { return; }
				int status = 200;
				string reply;
				try { reply = Answer(ctx.Request, ref status); }
				catch (Exception e) { status = 500; reply = e.Message; }
				byte[] body = Encoding.UTF8.GetBytes(reply);
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = "text/plain; charset=utf-8";
				ctx.Response.ContentLength64 = body.Length;
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
		}

		string Answer(HttpListenerRequest request, ref int status)
		{
			NameValueCollection q = HttpUtility.ParseQueryString(request.Url.Query);
			string page = request.Url.AbsolutePath.Substring(request.Url.AbsolutePath.LastIndexOf('/') + 1);
			string hash = q["hash"];
			string body;
			using (var reader = new System.IO.StreamReader(request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			// the account pages take the password in the request body
			NameValueCollection form = HttpUtility.ParseQueryString(body);
			User user;
			switch (page)
			{
				case "adduser.php":
					if (hash != Md5(q["email"] + form["password"] + q["username"] + q["accounttype"] + SecretKey))
						return "Invalid request.";
					if (string.IsNullOrEmpty(q["username"]) || users.ContainsKey(q["username"].ToLowerInvariant()))
						return "This username is already taken.";
					user = new User { Name = q["username"], Password = form["password"], AccountType = q["accounttype"] };
					users[user.Name.ToLowerInvariant()] = user;
					byEmail[q["email"] ?? ""] = user;
					return "";

				case "loguser.php":
					if (hash != Md5(q["username"] + form["password"] + SecretKey))
						return "Invalid request.";
					if (!users.TryGetValue((q["username"] ?? "").ToLowerInvariant(), out user) || user.Password != form["password"])
						return "Wrong username or password.";
					return "OK/" + user.Name + "/" + user.AccountType;

				case "changename.php":
					string email = q["email"] ?? "", name = q["username"] ?? "";
					status = 400;
					if (hash != Md5(email + name + SecretKey)) return "Invalid request.";
					if (!users.TryGetValue(email.ToLowerInvariant(), out user) && !byEmail.TryGetValue(email, out user))
						return "Unknown account.";
					if (name.Length == 0 || users.TryGetValue(name.ToLowerInvariant(), out User other) && other != user)
						return "This username is already taken.";
					status = 200;
					user.Name = name;
					users[name.ToLowerInvariant()] = user;
					return "";

				case "publishmap.php":
					string creator = q["Creator"] ?? "", mapName = q["Name"] ?? "";
					if (hash != Md5(creator + mapName + SecretKey) || creator.Length == 0
						|| creator.Equals("Guest", StringComparison.OrdinalIgnoreCase) || mapName.Trim().Length == 0)
						return PublishFailed;
					var map = new Map { Id = (maps.Count + 1).ToString(), Creator = creator, Name = mapName,
						Description = q["Description"], Type = q["Type"], Size = q["Size"], Tier = q["Tier"] };
					maps.Add(map);
					return map.Id;

				// the maps whose id is Code and whose name and creator hold Name and Creator (an empty one matches any)
				case "searchmap.php":
					string code = q["Code"] ?? "";
					return string.Concat(maps.Where(m => (code.Length == 0 || m.Id == code) && m.Name.Contains(q["Name"] ?? "", StringComparison.OrdinalIgnoreCase)
						&& m.Creator.Contains(q["Creator"] ?? "", StringComparison.OrdinalIgnoreCase)).Select(m => string.Join("\t", m.Id, m.Name, m.Creator, m.Type, m.Size, m.Tier) + "\n"));

				case "ES2.php":
					string file = q["webfilename"] ?? "";
					if (request.HttpMethod == "POST")
					{
						files[file] = body;
						return "";
					}
					if (files.TryGetValue(file, out string text)) return text;
					status = 404;
					return "No such file.";
			}
			status = 404;
			return "Not found.";
		}

		static string Md5(string s)
		{
			return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
		}
	}
}
