// Stand-in for the game's HTTP servers (time, asset-bundle CDN, campaigns, coupons, events) on 127.0.0.1.
// Routes by path only; replies in the shapes TimeManager, NetWork_script, CouponManager and TimeEventManager parse.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

public sealed class GameServer : IDisposable
{
	public const string OK = "31000000";
	const string BundleDir = "/Android/", ImagePath = "/images/";
	static readonly byte[] BlankPng = Convert.FromBase64String(
		"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

	readonly HttpListener listener = new HttpListener();
	readonly JsonNode campaigns, coupons, events;
	readonly HashSet<string> usedCoupons = new HashSet<string>(), confirmedEvents = new HashSet<string>();
	readonly object gate = new object();

	public int Port { get; private set; }
	public string Url { get { return "http://127.0.0.1:" + Port; } }
	public List<string> Requests { get; } = new List<string>();

	GameServer(string dataDir)
	{
		campaigns = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "campaigns.json")));
		coupons = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "coupons.json")));
		events = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "events.json")));
	}

	public static GameServer Start(int port = 0, string dataDir = null)
	{
		var server = new GameServer(dataDir ?? Path.Combine(AppContext.BaseDirectory, "data"));
		for (int attempt = 0; ; attempt++)
		{
			int p = port;
			if (p == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				p = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			server.listener.Prefixes.Clear();
			server.listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
			try { server.listener.Start(); server.Port = p; break; }
			catch (HttpListenerException) when (port == 0 && attempt < 5) { }
		}
		Task.Run(server.Loop);
		return server;
	}

	public void Dispose()
	{
		try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
	}

	async Task Loop()
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(() => Handle(ctx));
		}
	}

	void Handle(HttpListenerContext ctx)
	{
		var req = ctx.Request;
		string body = req.HasEntityBody ? new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd() : "";
		string path = "/" + string.Join("/", req.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries));
		lock (Requests) Requests.Add(req.HttpMethod + " " + path + req.Url.Query + (body.Length > 0 ? " " + body : ""));

		// Values from the query and from a url-encoded form body alike.
		NameValueCollection q = HttpUtility.ParseQueryString(req.Url.Query);
		if (body.Length > 0) q.Add(HttpUtility.ParseQueryString(body));

		int status = 200;
		string type = "application/json";
		byte[] reply;
		try
		{
			if (path.Contains(BundleDir) && !path.EndsWith("/"))
			{
				type = "application/octet-stream";
				reply = Encoding.ASCII.GetBytes("BLANKBUNDLE" + path.Substring(path.LastIndexOf('/') + 1));
			}
			else if (path.StartsWith(ImagePath) && path.Length > ImagePath.Length)
			{
				type = "image/png";
				reply = BlankPng;
			}
			else
			{
				JsonNode json = Route(path, q);
				if (json == null) { status = 404; type = "text/plain"; }
				reply = Encoding.UTF8.GetBytes(json == null ? "not found" : json.ToJsonString());
			}
		}
		catch (Exception e)
		{
			status = 500; type = "text/plain";
			reply = Encoding.UTF8.GetBytes(e.Message);
		}
		try
		{
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = reply.Length;
			ctx.Response.OutputStream.Write(reply, 0, reply.Length);
			ctx.Response.Close();
		}
		catch (Exception) { }
	}

	JsonNode Route(string path, NameValueCollection q)
	{
		// Routed by the last part of the path: the game's hosts and folders differ per service.
		switch (path.Substring(path.LastIndexOf('/') + 1))
		{
			case "GetServerTimer":
				return new JsonObject { ["Item"] = new JsonArray(new JsonObject { ["servertime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }) };
			case "excuteGetPackage.ctv": return Campaign("package", q);
			case "excuteGetBounus.ctv": return Campaign("bonus", q);
			case "excuteGetCan.ctv": return Campaign("can", q);
			
			case "excuteGenerateUser.ctv":
				return Reply(OK, "success", "userId", Guid.NewGuid().ToString("N"));
			case "excuteChkCoupon.ctv": return Coupon(q, false);
			case "excuteUseCoupon.ctv": return Coupon(q, true);
			case "excuteUseCouponConf.ctv":
				lock (gate)
					return usedCoupons.Contains(q["userId"] + "\n" + Code(q["couponNum"]))
						? Reply(OK, "success", "certFlag", q["certFlag"] ?? "")
						: Reply("31000104", "coupon not used");
			case "excuteGetEvt.ctv": return Events(q["userId"]);
			case "excuteConfEvtOne.ctv": return ConfirmEvent(q["userId"], q["evtId"]);
		}
		return null;
	}

	static JsonObject Reply(string code, string desc, string key = null, JsonNode value = null)
	{
		var o = new JsonObject { ["code"] = code, ["desc"] = desc };
		if (key != null) o[key] = value;
		return o;
	}

	// A campaign is in the reply when start_dt <= today <= end_dt (by date) and, unless isTest=True, it is not a test one.
	JsonObject Campaign(string kind, NameValueCollection q)
	{
		DateTime today;
		if (!DateTime.TryParse(q["today"], out today)) return Reply("31000002", "bad today");
		bool test = string.Equals(q["isTest"], "True", StringComparison.OrdinalIgnoreCase);
		var data = new JsonArray();
		foreach (JsonNode c in campaigns[kind].AsArray())
		{
			if (DateTime.Parse((string)c["start_dt"]).Date <= today.Date && today.Date <= DateTime.Parse((string)c["end_dt"]).Date
				&& (test || c["is_test"]?.GetValue<bool>() != true))
				data.Add(c.DeepClone());
		}
		return data.Count > 0 ? Reply(OK, "success", "data", data) : Reply("31000001", "no campaign");
	}

	static string Code(string couponNum) { return (couponNum ?? "").Trim().ToUpperInvariant(); }

	// Check answers with the coupon's rewards; use also marks it used by this user. Each code once per user.
	JsonObject Coupon(NameValueCollection q, bool use)
	{
		string user = q["userId"], code = Code(q["couponNum"]);
		if (string.IsNullOrEmpty(user)) return Reply("31000100", "no user");
		JsonNode coupon = coupons.AsArray().FirstOrDefault(c => Code((string)c["couponNum"]) == code);
		if (coupon == null) return Reply("31000101", "unknown coupon");
		lock (gate)
		{
			if (usedCoupons.Contains(user + "\n" + code)) return Reply("31000102", "coupon already used");
			if (use) usedCoupons.Add(user + "\n" + code);
		}
		return Reply(OK, "success", "compList", coupon["compList"].DeepClone());
	}

	// This user's events ("*" = every user) that the user has not confirmed yet.
	JsonObject Events(string user)
	{
		if (string.IsNullOrEmpty(user)) return Reply("31000100", "no user");
		var data = new JsonArray();
		lock (gate)
			foreach (JsonNode e in events.AsArray())
				if (((string)e["userId"] == "*" || (string)e["userId"] == user) && !confirmedEvents.Contains(user + "\n" + (string)e["evtId"]))
				{
					var copy = e.DeepClone().AsObject();
					copy.Remove("userId");
					data.Add(copy);
				}
		return Reply(OK, "success", "data", data);
	}

	JsonObject ConfirmEvent(string user, string evtId)
	{
		if (string.IsNullOrEmpty(user)) return Reply("31000100", "no user");
		if (!events.AsArray().Any(e => (string)e["evtId"] == evtId)) return Reply("31000201", "unknown event");
		lock (gate) confirmedEvents.Add(user + "\n" + evtId);
		return Reply(OK, "success");
	}
}
