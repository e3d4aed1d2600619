// Stands in for the game's HTTP auth server: POST of JSON on the /auth/ paths of the Api request classes, plus the asset images.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Api;
using Sfs2X.Entities.Data;

namespace StandIn
{
	public class AuthServer
	{
		const string SUCCESS = "SUCCESS";
		// A blank 1x1 PNG: the placeholder for every asset image.
		static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		readonly AccountStore _accounts;
		readonly string _dataDir;
		readonly int _gamePort;
		readonly HttpListener _listener = new HttpListener();
		readonly Dictionary<string, Account> _resets = new Dictionary<string, Account>();

		public int Port { get; }
		public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

		public AuthServer(AccountStore accounts, string dataDir, int port, int gamePort)
		{
			_accounts = accounts;
			_dataDir = dataDir;
			_gamePort = gamePort;
			Port = port;
		}

		public void Start()
		{
			_listener.Prefixes.Add(BaseUrl + "/");
			_listener.Start();
			new Thread(Loop) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			_listener.Close();
		}

		void Loop()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = _listener.GetContext(); }
				catch (Exception) { return; }
				Handle(ctx);
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			byte[] body;
			try
			{
				if (path.StartsWith("/asset/"))
				{
					ctx.Response.ContentType = "image/png";
					body = BlankPng;
				}
				else
				{
					string json = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
					string answer = Answer(path, SFSObject.NewFromJsonData(json));
					if (answer == null) ctx.Response.StatusCode = 404;
					ctx.Response.ContentType = "application/json";
					body = Encoding.UTF8.GetBytes(answer ?? "");
				}
			}
			catch (Exception e)
			{
				ctx.Response.StatusCode = 500;
				body = Encoding.UTF8.GetBytes(e.Message);
			}
			Console.WriteLine("auth: " + ctx.Request.HttpMethod + " " + path + " -> " + ctx.Response.StatusCode);
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}

		string Answer(string path, ISFSObject req)
		{
			switch (path)
			{
				case "/auth/version": return Version();
				case "/auth/signin": return Signin(new AuthSigninRequest(req));
				case "/auth/signup": return Signup(new AuthSignupRequest(req));
				case "/auth/signinfb": return Signinfb(new AuthSigninfbRequest(req));
				case "/auth/resetpwd": return Resetpwd(new AuthResetpwdRequest(req));
				case "/auth/doreset": return Doreset(req.GetUtfString("key"), req.GetUtfString("password"));
				case "/auth/emailconnect": return Emailconnect(new AuthEmailconnectRequest(req));
				case "/auth/connectfacebook": return Connectfacebook(new AuthConnectfacebookRequest(req));
				case "/auth/fcmkey": return Fcmkey(new AuthFcmkeyRequest(req));
			}
			return null;
		}

		/// <summary>
		/// The answer is the data file (env VERSION_FILE, default version.json) with the game server's
		/// address on this machine and asset URLs on this server. A file that does not read as the
		/// version answer is sent as it is.
		/// </summary>
		string Version()
		{
			string text = File.ReadAllText(Path.Combine(_dataDir, Environment.GetEnvironmentVariable("VERSION_FILE") ?? "version.json"));
			AuthVersionResponse res;
			try { res = new AuthVersionResponse(SFSObject.NewFromJsonData(text)); }
			catch (Exception) { return text; }
			res.sfs_addr = "127.0.0.1";
			res.sfs_port = _gamePort;
			foreach (AssetCode ac in res.assetCodes)
				if (ac.img_url != null && ac.img_url.StartsWith("/"))
					ac.img_url = BaseUrl + ac.img_url;
			return res.toJson();
		}

		/// <summary>A refusal: only the result code and message.</summary>
		static string Refuse(string code, string msg)
		{
			return new AuthDoresetResponse { result_code = code, result_msg = msg }.toJson();
		}

		Account ByEmail(string email)
		{
			return _accounts.Find(a => a.email != null && a.email.Equals(email, StringComparison.OrdinalIgnoreCase));
		}

		string Signin(AuthSigninRequest req)
		{
			Account a;
			if (req.type_account == "guest")
			{
				string name = "guest-" + req.device_id;
				a = _accounts.Find(x => x.account == name) ?? _accounts.Add(name, null);
			}
			else
			{
				a = ByEmail(req.account);
				if (a == null) return Refuse("NO_ACCOUNT", "No account with this email.");
				if (a.password != req.password) return Refuse("WRONG_PASSWORD", "The password is incorrect.");
			}
			return new AuthSigninResponse { result_code = SUCCESS, access_key = a.access_key, account = a.account }.toJson();
		}

		string Signup(AuthSignupRequest req)
		{
			if (ByEmail(req.account) != null) return Refuse("EMAIL_IN_USE", "This email already has an account.");
			Account a = _accounts.Add(req.account, req.account.Split('@')[0]);
			a.email = req.account;
			a.password = req.password;
			return new AuthSignupResponse { result_code = SUCCESS, access_key = a.access_key, account = a.account }.toJson();
		}

		/// <summary>Asks the Facebook stand-in's question: its token is the SHA-256 of the user id.</summary>
		static bool FbTokenValid(string fb_id, string token)
		{
			return fb_id != null && token == Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(fb_id))).ToLowerInvariant();
		}

		string Signinfb(AuthSigninfbRequest req)
		{
			if (!FbTokenValid(req.fb_id, req.fb_access_token)) return Refuse("FB_TOKEN", "The Facebook login could not be verified.");
			Account a = _accounts.Find(x => x.fb_id == req.fb_id);
			if (a == null)
			{
				a = _accounts.Add(req.fb_id, "FB" + req.fb_id);
				a.fb_id = req.fb_id;
				a.is_fb = true;
			}
			return new AuthSigninfbResponse { result_code = SUCCESS, access_key = a.access_key, account = a.account }.toJson();
		}

		/// <summary>
		/// Stands in for the reset mail: the link is printed here, and opening it (POST of key and new
		/// password to /auth/doreset) sets the password.
		/// </summary>
		string Resetpwd(AuthResetpwdRequest req)
		{
			Account a = ByEmail(req.account);
			if (a == null) return Refuse("NO_ACCOUNT", "No account with this email.");
			string key = Guid.NewGuid().ToString("N");
			lock (_resets) _resets[key] = a;
			Console.WriteLine("auth: mail to " + a.email + ": curl -d '{\"key\":\"" + key + "\",\"password\":\"NEW_PASSWORD\"}' " + BaseUrl + "/auth/doreset");
			return new AuthResetpwdResponse { result_code = SUCCESS, result_msg = "A link to reset your password was sent to " + a.email + ".", account = a.account }.toJson();
		}

		string Doreset(string key, string password)
		{
			Account a;
			lock (_resets)
				if (key == null || !_resets.Remove(key, out a)) return Refuse("INVALID_LINK", "This reset link is not valid.");
			a.password = password;
			return new AuthDoresetResponse { result_code = SUCCESS, result_msg = "Your password was changed." }.toJson();
		}

		string Emailconnect(AuthEmailconnectRequest req)
		{
			Account a = _accounts.FindByKey(req.access_key);
			if (a == null) return Refuse("INVALID_KEY", "Please log in again.");
			if (ByEmail(req.email) != null) return Refuse("EMAIL_IN_USE", "This email already has an account.");
			a.email = req.email;
			a.account = req.email;
			a.password = req.password;
			return new AuthEmailconnectResponse { result_code = SUCCESS, email = a.email, access_key = a.access_key }.toJson();
		}

		string Connectfacebook(AuthConnectfacebookRequest req)
		{
			Account a = _accounts.FindByKey(req.access_key);
			if (a == null) return Refuse("INVALID_KEY", "Please log in again.");
			if (!FbTokenValid(req.fid, req.fb_access_key)) return Refuse("FB_TOKEN", "The Facebook login could not be verified.");
			if (_accounts.Find(x => x.fb_id == req.fid) != null) return Refuse("FB_IN_USE", "This Facebook account already has an account.");
			a.fb_id = req.fid;
			a.account = req.fid;
			a.is_fb = true;
			return new AuthConnectfacebookResponse { result_code = SUCCESS, fid = a.fb_id, access_key = a.access_key }.toJson();
		}

		string Fcmkey(AuthFcmkeyRequest req)
		{
			Account a = _accounts.Find(x => x.account == req.account);
			if (a == null) return Refuse("NO_ACCOUNT", "No such account.");
			a.fcm_key = req.fcm_key;
			return new AuthFcmkeyResponse { result_code = SUCCESS, fcm_key = req.fcm_key, one_sig_key = req.one_sig_key }.toJson();
		}
	}
}
