// Stands in for the game's SmartFoxServer: TCP on 127.0.0.1, one JSON line {"cmd", "params"} per message; logins checked against the auth stand-in's access keys, each extension request answered by the messages scripted in data/<cmd>.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace StandIn
{
	public class GameServer
	{
		readonly AccountStore _accounts;
		readonly string _dataDir;
		readonly int _port;
		readonly List<Client> _clients = new List<Client>();
		/// <summary>Every request served after a login, as its line came, oldest first.</summary>
		public readonly List<string> Received = new List<string>();
		TcpListener _listener;

		class Client
		{
			public TcpClient Tcp;
			public StreamWriter Writer;
			public Account Account;
			public Dictionary<string, int> Asked = new Dictionary<string, int>();
		}

		public GameServer(AccountStore accounts, string dataDir, int port)
		{
			_accounts = accounts;
			_dataDir = dataDir;
			_port = port;
		}

		/// <summary>The port listened on (the given one, or the one the system chose for 0).</summary>
		public int Port { get { return _listener == null ? _port : ((IPEndPoint)_listener.LocalEndpoint).Port; } }

		public void Start()
		{
			_listener = new TcpListener(IPAddress.Loopback, _port);
			_listener.Start();
			Thread t = new Thread(AcceptLoop);
			t.IsBackground = true;
			t.Start();
		}

		public void Stop()
		{
			_listener.Stop();
			DropAll();
		}

		/// <summary>Sends one message to every logged-in client.</summary>
		public void Push(string cmd, string paramsJson)
		{
			foreach (Client c in Snapshot())
			{
				if (c.Account != null)
					Send(c, cmd, paramsJson, c.Account);
			}
		}

		/// <summary>Closes every connection, as a dropped network would.</summary>
		public void DropAll()
		{
			foreach (Client c in Snapshot())
				c.Tcp.Close();
		}

		List<Client> Snapshot()
		{
			lock (_clients)
				return new List<Client>(_clients);
		}

		void AcceptLoop()
		{
			while (true)
			{
				TcpClient tcp;
				try { tcp = _listener.AcceptTcpClient(); }
				catch (SocketException) { return; }
				catch (ObjectDisposedException) { return; }
				Client c = new Client { Tcp = tcp, Writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" } };
				lock (_clients)
					_clients.Add(c);
				Thread t = new Thread(() => Serve(c));
				t.IsBackground = true;
				t.Start();
			}
		}

		void Serve(Client c)
		{
			try
			{
				StreamReader reader = new StreamReader(c.Tcp.GetStream(), Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Length > 0)
						Handle(c, line);
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			lock (_clients)
				_clients.Remove(c);
			c.Tcp.Close();
		}

		void Handle(Client c, string line)
		{
			string cmd;
			string accessKey = null;
			Dictionary<string, string> req = new Dictionary<string, string>();
			using (JsonDocument doc = JsonDocument.Parse(line))
			{
				cmd = doc.RootElement.GetProperty("cmd").GetString();
				JsonElement p, inner, key;
				if (doc.RootElement.TryGetProperty("params", out p) && p.ValueKind == JsonValueKind.Object)
				{
					foreach (JsonProperty prop in p.EnumerateObject())
						req["\"$req." + prop.Name + "\""] = prop.Value.GetRawText();
					if (cmd == "login" && p.TryGetProperty("params", out inner) && inner.ValueKind == JsonValueKind.Object
						&& inner.TryGetProperty("access_key", out key) && key.ValueKind == JsonValueKind.String)
						accessKey = key.GetString();
				}
			}

			if (cmd == "login")
			{
				Account a = accessKey == null ? null : _accounts.FindByKey(accessKey);
				if (a == null)
				{
					Send(c, "loginError", "{\"errorCode\":2,\"errorMessage\":\"Invalid access key\"}", null);
					return;
				}
				c.Account = a;
				Send(c, "login", File.ReadAllText(Path.Combine(_dataDir, "login.json")), a);
				return;
			}

			// Requests before a login are not served.
			if (c.Account == null)
				return;
			lock (Received)
				Received.Add(line);
			// The n-th request of a command on a connection is answered from <cmd>.<n>.json where
			// there is one (a hand played on, the next page of a list), else from <cmd>.json.
			int n;
			c.Asked.TryGetValue(cmd, out n);
			c.Asked[cmd] = ++n;
			string path = Path.Combine(_dataDir, cmd + "." + n + ".json");
			if (n == 1 || !File.Exists(path))
				path = Path.Combine(_dataDir, cmd + ".json");
			if (!File.Exists(path))
				return;
			// "$req.<key>" (with its quotes) in the script becomes the request's value of that key.
			string text = File.ReadAllText(path);
			foreach (KeyValuePair<string, string> kv in req)
				text = text.Replace(kv.Key, kv.Value);
			using (JsonDocument script = JsonDocument.Parse(text))
			{
				foreach (JsonElement m in script.RootElement.EnumerateArray())
					Send(c, m.GetProperty("cmd").GetString(), m.GetProperty("params").GetRawText(), c.Account);
			}
		}

		/// <summary>"$user_id" (with its quotes) and $nick in the scripted data become the logged-in account's id and nick.</summary>
		void Send(Client c, string cmd, string paramsJson, Account a)
		{
			if (a != null)
				paramsJson = paramsJson.Replace("\"$user_id\"", a.user_id.ToString()).Replace("$nick", a.nick);
			string line = "{\"cmd\":" + JsonSerializer.Serialize(cmd) + ",\"params\":" + Compact(paramsJson) + "}";
			lock (c)
			{
				try { c.Writer.WriteLine(line); }
				catch (IOException) { }
				catch (ObjectDisposedException) { }
			}
		}

		/// <summary>One line per message: the scripted JSON without its line breaks.</summary>
		static string Compact(string json)
		{
			using (JsonDocument d = JsonDocument.Parse(json))
				return JsonSerializer.Serialize(d.RootElement);
		}
	}
}
