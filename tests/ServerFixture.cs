using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The stand-in servers, started once in-process on free loopback ports, with the player's settings pointing at
/// them (set before WebManager is first touched).
/// </summary>
public static class ServerFixture
{
	static StandIn.Servers _servers;

	public static StandIn.Servers Servers
	{
		get
		{
			if (_servers == null)
			{
				int auth = FreePort(), game = FreePort();
				Environment.SetEnvironmentVariable("AUTH_SERVER_URL", "http://127.0.0.1");
				Environment.SetEnvironmentVariable("AUTH_SERVER_PORT", auth.ToString());
				_servers = StandIn.Program.Start(auth, game, Path.Combine(AppContext.BaseDirectory, "data"));
			}
			return _servers;
		}
	}

	/// <summary>A fresh engine and a new account ("Tester") logged in to the game server stand-in.</summary>
	public static StandIn.Account SignedIn()
	{
		StandIn.Servers servers = Servers;
		EngineLoop.Reset();
		StandIn.Account a = servers.Accounts.Add("t-" + Guid.NewGuid().ToString("N"), "Tester");
		DBManager.Instance.SetAccessKey(a.access_key);
		SFManager.Instance.Host = "127.0.0.1";
		SFManager.Instance.TcpPort = servers.Game.Port;
		SFManager.Instance.Connect();
		Assert.True(EngineLoop.RunUntil(() => SFManager.Instance.IsConnected()));
		return a;
	}

	/// <summary>Signed in, then Welcome brings the lobby.</summary>
	public static StandIn.Account InLobby()
	{
		StandIn.Account a = SignedIn();
		SFManager.Instance.Welcome();
		Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby" && Lobby._instance != null));
		return a;
	}

	/// <summary>From scene "Loading" with no stored key, a tap on Guest, then the lobby.</summary>
	public static void GuestInLobby()
	{
		_ = Servers;
		Environment.SetEnvironmentVariable("VERSION_FILE", null);
		EngineLoop.Reset();
		Loading._isUpgrade = false;
		DBManager.Instance.SetAccessKey("");
		DBManager.Instance.SetAccountIsFB(0);
		EngineLoop.LoadScene("Loading");
		Assert.True(EngineLoop.RunUntil(() => Loading._instance._curState == "select_login"));
		Loading._instance.OnButton(new GameObject("Guest"));
		Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby"));
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}
}
