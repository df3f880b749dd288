// Stand-in for the game's login web server (HTTP), on 127.0.0.1: the version XML (with the servers it names) and the
// settings XML, login (the token and the socket address), the login notice (if one is put up), SMS codes, register,
// phone binding, password changes, scan-to-login, the images named in the game data, and the pay calls, which answer unpaid.
// Requests signed with a key of the branch setting (src/Assets/Resources/Database/EvroTixPCPackage.json) are checked
// against the same key. The special user's messages (record_special_user_speak) wait until the operator publishes them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class WebServer
	{
		// the keys of the branch setting's serverSettings
		const string MobileLoginKey = "mlk-3d9f2a7c";
		const string MobileRegisterKey = "mrk-7a41e6d2";
		const string MobileIosRechargeKey = "irk-5c0e9b13";
		const string ScanDirectKey = "ScanKey0Local127Fish3dPC";

		static HttpListener listener;
		static string web;
		static readonly object gate = new object();
		static readonly Random random = new Random();
		static readonly Dictionary<string, string> sentCodes = new Dictionary<string, string>();		// phone -> SMS code
		static readonly Dictionary<string, string> boundPhones = new Dictionary<string, string>();		// puid -> phone
		static readonly Dictionary<string, string> secondPasswords = new Dictionary<string, string>();	// user name -> md5
		static JObject notice;			// the login notice put up, or null
		static string[] loginServers;	// what the version XML names, null: this server alone
		static string[] gameServers;	// null: 127.0.0.1
		static readonly Dictionary<string, string> scanLogins = new Dictionary<string, string>();		// scanned PC client id -> gameid

		public static void Start(int port)
		{
			web = "http://127.0.0.1:" + port + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(web);
			listener.Start();
			HttpListener running = listener;
			new Thread(() =>
			{
				while (true)
				{
					HttpListenerContext context;
					try { context = running.GetContext(); }
					catch (Exception) { return; }	// stopped
					try { Answer(context); }
					catch (Exception e)
					{
						Console.WriteLine("[WebServer] " + context.Request.Url + ": " + e);
						try { Send(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { }
					}
				}
			}) { IsBackground = true, Name = "WebServer" }.Start();
		}

		public static void Stop()
		{
			if (listener != null) listener.Close();
			listener = null;
		}

		/// <summary>The code that the SMS to this phone carried (the stand-in sends no SMS), or null.</summary>
		public static string SentCode(string phone)
		{
			lock (gate) { string code; return sentCodes.TryGetValue(phone, out code) ? code : null; }
		}

		/// <summary>Puts up the login notice that getLoginNotice serves, as the operator would: its text, its version and its
		/// showCount (1: once for each version).</summary>
		public static void PostLoginNotice(string content, int version, int showCount)
		{
			lock (gate) notice = new JObject { ["flag"] = 1, ["content"] = content, ["showCount"] = showCount, ["version"] = version };
		}

		/// <summary>Sets the servers that the version XML names, as the operator would: the login servers (the first is
		/// publicloginserver, the others its backups) and the game servers, the first of which a login hands out.</summary>
		public static void SetServers(string[] login, string[] game)
		{
			lock (gate) { loginServers = login; gameServers = game; }
		}

		/// <summary>The game id whose mobile client confirmed the scan of this PC client's code, or null.</summary>
		public static string ScannedBy(string scanClientId)
		{
			lock (gate) { string gameid; return scanLogins.TryGetValue(scanClientId, out gameid) ? gameid : null; }
		}

		internal static void Reset()
		{
			lock (gate)
			{
				sentCodes.Clear();
				scanLogins.Clear();
				specialSpeaks.Clear();
				boundPhones.Clear();
				secondPasswords.Clear();
				notice = null;
				loginServers = null;
				gameServers = null;
			}
		}

		// the version XML with the servers put in
		static string VersionXml()
		{
			string[] login = loginServers ?? new[] { web };
			string[] game = gameServers ?? new[] { "127.0.0.1" };
			var backups = new StringBuilder();
			for (int i = 1; i < login.Length; i++) backups.Append("<loginserver>").Append(login[i]).Append("</loginserver>");
			var games = new StringBuilder();
			foreach (string g in game) games.Append("<gameserver>").Append(g).Append("</gameserver>");
			return Resource("Version.xml").Replace("{login}", login[0]).Replace("{backups}", backups.ToString()).Replace("{games}", games.ToString());
		}

		static void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			var p = Parameters(request.Url.Query.TrimStart('?'));
			if (request.HttpMethod == "POST")
			{
				using (var body = new StreamReader(request.InputStream, Encoding.UTF8))
				{
					foreach (var pair in Parameters(body.ReadToEnd())) p[pair.Key] = pair.Value;
				}
			}
			string path = request.Url.AbsolutePath;
			int status = 200;
			string type = "text/plain";
			string reply;
			lock (gate)
			{
				switch (path)
				{
				case "/version.xml": type = "text/xml"; reply = VersionXml(); break;
				case "/settings.xml": type = "text/xml"; reply = Resource("Settings.xml"); break;
				case "/login":
				case "/login_pc": type = "application/json"; reply = Login(p, request.RemoteEndPoint.Address.ToString()); break;
				case "/getLoginNotice": type = "application/json"; reply = notice == null ? "{\"flag\":0}" : notice.ToString(Formatting.None); break;
				case "/mobile_login": reply = SendCode(p); break;
				case "/mobile_register": reply = Register(p); break;
				case "/get_phone_number":
					type = "application/json";
					if (Get(p, "m") != Md5(Get(p, "userid"), MobileLoginKey)) { status = 403; reply = "sign error"; break; }
					string phone;
					reply = boundPhones.TryGetValue(Get(p, "userid"), out phone)
						? new JObject { ["phonenum"] = phone, ["bind"] = 1 }.ToString(Formatting.None)
						: new JObject { ["phonenum"] = "", ["bind"] = 0 }.ToString(Formatting.None);
					break;
				case "/bind_phone": type = "application/json"; reply = BindPhone(p); break;
				case "/modify_user_info": reply = ModifyPassword(p); break;
				case "/scan_direct": reply = ScanLogin(p); break;
				case "/record_special_user_speak": reply = SpecialSpeak(p); break;
				case "/union_charge": type = "application/json"; reply = UnionCharge(p); break;
				case "/ios_recharge": type = "application/json"; reply = IosRecharge(p); break;
				case "/tencent_recharge":
					type = "application/json";
					reply = string.IsNullOrEmpty(Get(p, "billno"))
						? "{\"code\":-1,\"msg\":\"参数错误\"}"
						: "{\"code\":-2,\"msg\":\"余额不足，请先充值\"}";	// never paid
					break;
				default:
					if (path.StartsWith("/images/"))
					{
						Send(context, 200, "image/png", Convert.FromBase64String(BlankPng));
						return;
					}
					status = 404;
					reply = "not found";
					break;
				}
			}
			Send(context, status, type + "; charset=utf-8", Encoding.UTF8.GetBytes(reply));
		}

		// login?user_name&password&mac&plat_type&nickname&mid&sid&deviceType&version&loginType: a LoginServerStatus
		static string Login(Dictionary<string, string> p, string clientIp)
		{
			string userName = Get(p, "user_name");
			Accounts.Account a = string.IsNullOrEmpty(userName) ? null : Accounts.Login(userName, Get(p, "password") ?? "");
			if (a == null) return new JObject { ["status"] = -3, ["desc"] = "用户名或密码错误" }.ToString(Formatting.None);
			return new JObject
			{
				["status"] = 0,
				["desc"] = "",
				["token"] = a.token,
				["loginname"] = a.userName,
				["loginip"] = clientIp,
				["ipcheck"] = "0",
				["puid"] = a.puid,
				["reg_time"] = "",
				["loginType"] = Get(p, "loginType") == "1" ? "1" : "0",
				["info"] = new JObject
				{
					["jettyPort"] = "",
					["serverName"] = "local",
					["socketIp"] = gameServers == null ? "127.0.0.1" : gameServers[0],
					["socketPort"] = Servers.SocketPort.ToString(),
					["webSocketPort"] = "",
				},
			}.ToString(Formatting.None);
		}

		// mobile_login?type=1 (SMS login) | 3 (bind phone)&uid&phone&md5=md5(phone+key): "1|..." or "-1|..."
		static string SendCode(Dictionary<string, string> p)
		{
			string phone = Get(p, "phone");
			if (Get(p, "md5") != Md5(phone, MobileLoginKey)) return "-1|签名错误";
			if (string.IsNullOrEmpty(phone)) return "-1|手机号码错误";
			sentCodes[phone] = random.Next(100000, 1000000).ToString();
			return "1|验证码已发送";
		}

		// mobile_register, signed with the register key: type=7 (fast) | 1 (normal, uid idcard email) sends the phone a code;
		// type=6 (fast: the phone is the user name) | 2 (normal: uid) makes the account, pwd=Base64(password), with the code
		// sent: "1|..." or "-1|..."
		static string Register(Dictionary<string, string> p)
		{
			string kind = Get(p, "type"), phone = Get(p, "phone"), code;
			string sign = kind == "1" ? Md5(phone, Get(p, "idcard"), Get(p, "email"), MobileRegisterKey)
				: kind == "2" ? Md5(phone, Get(p, "idcard"), Get(p, "email"), Get(p, "mid"), Get(p, "sid"), Get(p, "mac"), MobileRegisterKey)
				: Md5(phone, Get(p, "pwd"), Get(p, "mid"), Get(p, "sid"), Get(p, "mac"), MobileRegisterKey);
			if (Get(p, "md5") != sign) return "-1|签名错误";
			if (string.IsNullOrEmpty(phone)) return "-1|手机号码错误";
			if (kind == "7" || kind == "1")
			{
				sentCodes[phone] = random.Next(100000, 1000000).ToString();
				return "1|验证码已发送";
			}
			if (kind != "6" && kind != "2") return "-1|参数错误";
			if (!sentCodes.TryGetValue(phone, out code) || code != Get(p, "code")) return "-1|验证码错误";
			string password = Encoding.UTF8.GetString(Convert.FromBase64String(Get(p, "pwd") ?? ""));
			if (Accounts.Register(kind == "6" ? phone : Get(p, "uid") ?? "", password) == null) return "-1|用户名已存在";
			sentCodes.Remove(phone);
			return kind == "6" ? "1|快速注册成功" : "1|注册成功";
		}

		// bind_phone: account, userID, pwd, phonenum, code, m=md5(userID+pwd+key)
		static string BindPhone(Dictionary<string, string> p)
		{
			string puid = Get(p, "userID"), phone = Get(p, "phonenum");
			string content;
			string code;
			Accounts.Account a = Accounts.OfName(Get(p, "account"));
			if (Get(p, "m") != Md5(puid, Get(p, "pwd"), MobileLoginKey)) content = "签名错误";
			else if (a == null || a.puid != puid) content = "用户不存在";
			else if (phone == null || !sentCodes.TryGetValue(phone, out code) || code != Get(p, "code")) content = "验证码错误";
			else
			{
				sentCodes.Remove(phone);
				boundPhones[puid] = phone;
				return new JObject { ["content"] = "绑定成功", ["result"] = true }.ToString(Formatting.None);
			}
			return new JObject { ["content"] = content, ["result"] = false }.ToString(Formatting.None);
		}

		// modify_user_info: type (3 login, 2 second password), account, param=md5(new), pwd=md5(old), m=md5(type+account+param+key).
		// The login password itself changes when the client sends password_update to the socket server.
		static string ModifyPassword(Dictionary<string, string> p)
		{
			string kind = Get(p, "type"), account = Get(p, "account");
			if (Get(p, "m") != Md5(kind, account, Get(p, "param"), MobileLoginKey)) return "-1|签名错误";
			Accounts.Account a = Accounts.OfName(account);
			if (a == null) return "-1|用户不存在";
			switch (kind)
			{
			case "3":
				return Get(p, "pwd") == Md5(a.password) ? "1|密码修改成功" : "-1|原密码错误";
			case "2":
				string now;
				if (!secondPasswords.TryGetValue(account, out now)) now = Md5(a.password);	// none set yet: the login password
				if (Get(p, "pwd") != now) return "-1|原二级密码错误";
				secondPasswords[account] = Get(p, "param");
				return "1|二级密码修改成功";
			}
			return "-1|参数错误";
		}

		// scan_direct: key=3DES("<scanClientId>|<gameid>|<seconds since 1970 on the local clock, as the client counts>", key), valid for five minutes
		static string ScanLogin(Dictionary<string, string> p)
		{
			string[] parts;
			try
			{
				using (TripleDES des = TripleDES.Create())
				{
					des.Key = Encoding.ASCII.GetBytes(ScanDirectKey);
					des.Mode = CipherMode.ECB;
					byte[] data = Convert.FromBase64String(Get(p, "key") ?? "");
					parts = Encoding.ASCII.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length)).Split('|');
				}
			}
			catch (Exception) { return "-1|参数错误"; }
			long seconds;
			if (parts.Length != 3 || parts[0].Length == 0 || !long.TryParse(parts[2], out seconds)
				|| Math.Abs((long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds - seconds) > 300) return "-1|二维码已失效";
			scanLogins[parts[0]] = parts[1];
			return "1|扫码登录成功";
		}

		// union_charge: act=configs (the shop's pay setting; no goods) | order (no goods, so no order)
		static string UnionCharge(Dictionary<string, string> p)
		{
			switch (Get(p, "act"))
			{
			case "configs":
				if (Get(p, "sign") != Md5(MobileIosRechargeKey, Get(p, "mjid"), Get(p, "psId"), Get(p, "gameid")))
					return "{\"code\":-1,\"msg\":\"签名错误\",\"status\":-1,\"data\":[],\"remark\":\"\"}";
				return "{\"code\":0,\"msg\":\"\",\"status\":1,\"data\":[],\"remark\":\"\"}";	// status 1: WeChat pays natively
			case "order":
				if (Get(p, "sign") != Md5(MobileIosRechargeKey, Get(p, "mjid"), Get(p, "psId"), Get(p, "version"), Get(p, "goodsid"),
					Get(p, "payType"), Get(p, "versdk"), Get(p, "gameid"), Get(p, "usrid"), Get(p, "deviceType")))
					return "{\"code\":-1,\"msg\":\"签名错误\"}";
				return "{\"code\":-1,\"msg\":\"商品不存在\"}";
			}
			return "{\"code\":-1,\"msg\":\"参数错误\"}";
		}

		// ios_recharge: the App Store receipt check; the stand-in has no App Store, so no receipt is ever paid
		static string IosRecharge(Dictionary<string, string> p)
		{
			Accounts.Account a = Accounts.OfName(Get(p, "userid"));
			if (Get(p, "sign") != Md5(MobileIosRechargeKey, Get(p, "majianame"), Get(p, "psId"), Get(p, "gameid"), Get(p, "version"))
				|| Get(p, "key") != Md5(Get(p, "userid"), Get(p, "pwd"), Get(p, "iosordernum"), Get(p, "receiptdata"), Get(p, "orderid"), MobileIosRechargeKey))
				return "{\"code\":-1,\"msg\":\"签名错误\"}";
			if (a == null || Get(p, "pwd") != Md5(a.password)) return "{\"code\":-1,\"msg\":\"用户名或密码错误\"}";
			return "{\"code\":-2,\"msg\":\"支付未完成\"}";
		}

		// a 1x1 transparent PNG: the game's images are not here
		const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";

		static void Send(HttpListenerContext context, int status, string type, byte[] body)
		{
			HttpListenerResponse response = context.Response;
			response.StatusCode = status;
			response.ContentType = type;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}

		#region Special messages
		static readonly Dictionary<string, bool> specialSpeaks = new Dictionary<string, bool>();	// gameid -> published

		/// <summary>Publishes the special messages taken, as the operator would.</summary>
		public static void PublishSpecialSpeaks()
		{
			lock (gate) foreach (string gameid in new List<string>(specialSpeaks.Keys)) specialSpeaks[gameid] = true;
		}

		// three texts of at most 20 characters each: "0" taken; a ping (the gameid alone): "0" waiting, "1" published; else "2"
		static string SpecialSpeak(Dictionary<string, string> p)
		{
			string gameid = Get(p, "gameid");
			bool published;
			if (string.IsNullOrEmpty(gameid)) return "2";
			if (!p.ContainsKey("speakContent1")) return specialSpeaks.TryGetValue(gameid, out published) ? (published ? "1" : "0") : "2";
			foreach (string key in new[] { "speakContent1", "speakContent2", "speakContent3" })
			{
				if ((Get(p, key) ?? "").Length > 20) return "2";
			}
			specialSpeaks[gameid] = false;
			return "0";
		}
		#endregion

		// a=1&b=2 (url-encoded; the client's "&&" leaves empty pieces)
		static Dictionary<string, string> Parameters(string text)
		{
			var p = new Dictionary<string, string>();
			foreach (string piece in text.Split('&'))
			{
				if (piece.Length == 0) continue;
				int eq = piece.IndexOf('=');
				if (eq < 0) p[WebUtility.UrlDecode(piece)] = "";
				else p[WebUtility.UrlDecode(piece.Substring(0, eq))] = WebUtility.UrlDecode(piece.Substring(eq + 1));
			}
			return p;
		}

		static string Get(Dictionary<string, string> p, string key)
		{
			string value;
			return p.TryGetValue(key, out value) ? value : null;
		}

		static string Resource(string name)
		{
			using (Stream stream = typeof(WebServer).Assembly.GetManifestResourceStream(name))
			using (var reader = new StreamReader(stream, Encoding.UTF8))
				return reader.ReadToEnd();
		}

		// lower-case hex MD5 of the UTF-8 concatenation, as the client signs
		static string Md5(params string[] parts)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(string.Concat(parts)));
				return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
			}
		}
	}
}
