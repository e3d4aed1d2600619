using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// The stand-in servers, started once in-process on free loopback ports, with the player's settings pointing at
/// them (set before WebManager is first touched) and a temporary persistent data folder.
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
				string dir = Path.Combine(Path.GetTempPath(), "unityplayer-tests-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(dir);
				Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
				_servers = StandIn.Program.Start(auth, game, Path.Combine(AppContext.BaseDirectory, "data"));
			}
			return _servers;
		}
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
