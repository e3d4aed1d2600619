// Stands in for the game's servers: one process serving the auth web server and the game server on this machine.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace StandIn
{
	public class Servers
	{
		public AccountStore Accounts;
		public AuthServer Auth;
		public GameServer Game;

		public void Stop()
		{
			Auth.Stop();
			Game.Stop();
		}
	}

	public static class Program
	{
		/// <summary>Starts both servers on 127.0.0.1 (tests call this in-process).</summary>
		public static Servers Start(int authPort, int gamePort, string dataDir)
		{
			Servers s = new Servers { Accounts = new AccountStore() };
			s.Game = new GameServer(s.Accounts, dataDir, gamePort);
			s.Game.Start();
			s.Auth = new AuthServer(s.Accounts, dataDir, authPort, s.Game.Port);
			s.Auth.Start();
			return s;
		}

		static void Main()
		{
			int auth = int.Parse(Environment.GetEnvironmentVariable("AUTH_PORT") ?? "10080");
			int game = int.Parse(Environment.GetEnvironmentVariable("GAME_PORT") ?? "9933");
			Servers s = Start(auth, game, Path.Combine(AppContext.BaseDirectory, "data"));
			Console.WriteLine("auth server: " + s.Auth.BaseUrl + "/auth/");
			Console.WriteLine("game server: 127.0.0.1:" + s.Game.Port);
			// `kill -USR1 <pid>` drops every game connection, as a lost network would.
			using PosixSignalRegistration drop = PosixSignalRegistration.Create((PosixSignal)10, c => { c.Cancel = true; s.Game.DropAll(); });
			// A line `push <cmd> [params json]` on stdin (when it is a pipe or file) sends that message to every
			// logged-in player; without json, data/push/<cmd>.json. $auth becomes this auth server's address.
			string line;
			while (Console.IsInputRedirected && (line = Console.ReadLine()) != null)
			{
				string[] words = line.Split(' ', 3);
				if (words.Length < 2 || words[0] != "push") continue;
				try { s.Game.Push(words[1], (words.Length == 3 ? words[2] : File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "push", words[1] + ".json"))).Replace("$auth", s.Auth.BaseUrl)); }
				catch (Exception e) { Console.WriteLine(e.Message); }
			}
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
