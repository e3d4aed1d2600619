/*
 * Drives scene "Loading" end to end against the StandIn game and auth servers on loopback. Each
 * test resets the engine through Start, which also sets VERSION_FILE to a temp file holding the
 * version answer, or clears it. The test then steps frames with EngineLoop until a state, popup or
 * scene shows. Taps go through Loading.OnButton with a GameObject named like the button, and each
 * is followed by twenty frames, more than the seven that ManagerTests shows the double-tap guard
 * needs. What DBManager stores outlives Reset, which lets a later Start(null) log in with the key
 * an earlier guest login stored.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>From scene "Loading" against the stand-in servers on loopback.</summary>
public class LoadingTests
{
	static StandIn.Servers Servers => ServerFixture.Servers;

	/// <summary>Scene "Loading" with the given stored key (null: the one stored before) and version answer.</summary>
	static Loading Start(string accessKey, string versionJson = null)
	{
		_ = Servers;
		string file = null;
		// With no answer given, VERSION_FILE is set to null, which removes the variable, so a file
		// written for an earlier test is not read again.
		if (versionJson != null)
		{
			// GetTempFileName creates an empty file with a unique name, and the answer is written
			// over it.
			file = Path.GetTempFileName();
			File.WriteAllText(file, versionJson);
		}
		Environment.SetEnvironmentVariable("VERSION_FILE", file);
		EngineLoop.Reset();
		// _isUpgrade is static, so it is cleared here to keep a flag left by an earlier test out
		// of this start.
		Loading._isUpgrade = false;
		// A null key keeps the key DBManager already holds; any other value replaces it.
		if (accessKey != null) DBManager.Instance.SetAccessKey(accessKey);
		// The Facebook flag starts at 0 on every start, so the 1 checked after the FB upgrade can
		// only come from that flow.
		DBManager.Instance.SetAccountIsFB(0);
		EngineLoop.LoadScene("Loading");
		return Loading._instance;
	}

	/// <summary>
	/// Every Tap-based test begins from the login chooser, state "select_login", reached here with
	/// an empty key.
	/// </summary>
	static Loading StartToChooser()
	{
		Loading l = Start("");
		Assert.True(EngineLoop.RunUntil(() => l._curState == "select_login"));
		return l;
	}

	/// <summary>A tap on the button of that name, then a second of frames.</summary>
	static void Tap(Loading l, string button)
	{
		l.OnButton(new GameObject(button));
		EngineLoop.Run(20);
	}

	static bool InLobby() => SceneManager.GetActiveScene().name == "Lobby";

	/// <summary>
	/// Reads data/version.json beside the test binaries and replaces every quoted "latest" and
	/// "live" with the given strings. For example, Version("recommend", "live") changes only the
	/// version and leaves the service as it was.
	/// </summary>
	static string Version(string version, string service) =>
		File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "version.json"))
			.Replace("\"latest\"", "\"" + version + "\"").Replace("\"live\"", "\"" + service + "\"");

	[Fact]
	public void Start_LatestAndLive_DownloadsAssetsAndOffersLogin()
	{
		_ = Servers;
		// Deleting every PNG first makes the event_bg.png check prove a download during this
		// start, not a file left by an earlier one.
		foreach (string f in Directory.GetFiles(Application.persistentDataPath, "*.png")) File.Delete(f);
		Loading l = StartToChooser();
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "event_bg.png")));
		Assert.Equal("100%", l._percent.text);
		// The TCP port that Loading gives SFManager must be the one the StandIn game server
		// listens on.
		Assert.Equal(Servers.Game.Port, SFManager.Instance.TcpPort);
	}

	[Fact]
	public void Start_OtherVersionAnswers_OpenTheirPopups()
	{
		Start("", Version("recommend", "live"));
		Assert.True(EngineLoop.RunUntil(() => VersionUpdate.instance != null && VersionUpdate.instance.gameObject.activeSelf));
		// The first button label's parent is tapped; with a "recommend" answer the load then
		// carries on to the chooser.
		VersionUpdate.instance.OnButton(VersionUpdate.instance._btnText[0].transform.parent.gameObject);
		Assert.True(EngineLoop.RunUntil(() => Loading._instance._curState == "select_login"));

		Start("", Version("latest", "maintenance"));
		Assert.True(EngineLoop.RunUntil(() => Maintenance.instance != null && Maintenance.instance.gameObject.activeSelf));

		// An unreadable answer opens ServerError; once the server answers properly, its retry lets Loading go on.
		Start("", "<html>502 Bad Gateway</html>");
		Assert.True(EngineLoop.RunUntil(() => ServerError.instance != null && ServerError.instance.gameObject.activeSelf));
		// VERSION_FILE is cleared before OK so that the retry reads a proper answer.
		Environment.SetEnvironmentVariable("VERSION_FILE", null);
		ServerError.instance.OnOK();
		Assert.True(EngineLoop.RunUntil(() => Loading._instance._curState == "select_login"));
		Assert.False(ServerError.instance.gameObject.activeSelf);
	}

	[Fact]
	public void Guest_ReachesLobbyWithKeyStored_AndTheKeyLogsInOnTheNextStart()
	{
		Tap(StartToChooser(), "Guest");
		Assert.True(EngineLoop.RunUntil(InLobby));
		// The stored key is looked up on the server's side to find the account the guest login
		// made; its name joins "guest-" with the device id.
		StandIn.Account a = Servers.Accounts.FindByKey(DBManager.Instance.GetAccessKey());
		Assert.Equal(a.account, "guest-" + SystemInfo.deviceUniqueIdentifier);
		// The login and Welcome brought the player and the lobby data.
		Assert.Equal(a.user_id, PlayerManager.Instance._player.user_id);
		Assert.Equal(a.nick, PlayerManager.Instance._player.nick);
		Assert.Equal(3, PlayerManager.Instance._ringTableType.stakes.Count);
		// The signed-in game begins with the music, the stored setting being on.
		Assert.True(SoundManager.Instance._audioSourceBGM.isPlaying);

		// Start(null) keeps the stored key, so reaching the lobby as the same user shows that the
		// key alone logs in.
		Start(null);
		Assert.True(EngineLoop.RunUntil(InLobby));
		Assert.Equal(a.user_id, PlayerManager.Instance._player.user_id);
	}

	[Fact]
	public void EmailForms_RefuseBadInput_AndShowServerRefusals()
	{
		// An email account is registered on the server first, so the wrong-password and in-use
		// refusals have an account to refuse against.
		StandIn.Account a = Servers.Accounts.Add("known@example.com", "known");
		a.email = a.account;
		a.password = "password1";
		Loading l = StartToChooser();
		Tap(l, "Email");
		l._email.value = "not-an-email";
		l._password.value = "password1";
		Tap(l, "OK");
		// The malformed email and the short password are refused at once, before anything is sent;
		// only the wrong password waits with RunUntil for the server's answer, which shows as its
		// code followed by its text.
		Assert.Equal(StringDataManager.GetString("LOADING", "INVALID_EMAIL"), l._emailLoginMsg.text);
		l._email.value = "known@example.com";
		l._password.value = "short";
		Tap(l, "OK");
		Assert.Equal(StringDataManager.GetString("LOADING", "TOO_SHORT_PASSWORD"), l._emailLoginMsg.text);
		l._password.value = "password2";
		Tap(l, "OK");
		Assert.True(EngineLoop.RunUntil(() => l._emailLoginMsg.text == "WRONG_PASSWORD The password is incorrect."));

		Tap(l, "Create");
		l._emailInput.value = "new@example.com";
		l._passwordInput.value = "password1";
		l._confirmInput.value = "password2";
		Tap(l, "CreateOK");
		Assert.Equal(StringDataManager.GetString("LOADING", "PLEASE_CONFIRM_PASSWORD"), l._emailCreateMsg.text);
		l._emailInput.value = "known@example.com";
		l._confirmInput.value = "password1";
		Tap(l, "CreateOK");
		Assert.True(EngineLoop.RunUntil(() => l._emailCreateMsg.text == "EMAIL_IN_USE This email already has an account."));

		Tap(l, "Forget");
		l._resetInput.value = "nobody@example.com";
		Tap(l, "Reset");
		Assert.True(EngineLoop.RunUntil(() => l._emailResetMsg.text == "NO_ACCOUNT No account with this email."));
		l._resetInput.value = "known@example.com";
		Tap(l, "Reset");
		Assert.True(EngineLoop.RunUntil(() => l._emailResetMsg.text == "A link to reset your password was sent to known@example.com."));
	}

	[Fact]
	public void Upgrade_FromSettings_ConnectsTheGuestToAnEmail_ThenToFacebook()
	{
		Tap(StartToChooser(), "Guest");
		Assert.True(EngineLoop.RunUntil(InLobby));
		Settings.Instance.OnButton(new GameObject("Upgrade"));
		Assert.True(EngineLoop.RunUntil(() => Loading._instance != null && Loading._instance._curState == "select_login"));
		Loading l = Loading._instance;
		Assert.Equal(StringDataManager.GetString("LOADING", "UPGRADE_EMAIL_ACCOUNT"), l._loginEmail.text);
		Tap(l, "Email");
		l._emailInput.value = "upgraded@example.com";
		l._passwordInput.value = "password1";
		l._confirmInput.value = "password1";
		Tap(l, "CreateOK");
		Assert.True(EngineLoop.RunUntil(InLobby));
		Assert.Equal("upgraded@example.com", Servers.Accounts.FindByKey(DBManager.Instance.GetAccessKey()).email);

		EngineLoop.Run(10);
		Settings.Instance.OnButton(new GameObject("Upgrade"));
		Assert.True(EngineLoop.RunUntil(() => Loading._instance != null && Loading._instance._curState == "select_login"));
		Tap(Loading._instance, "FB");
		Assert.True(EngineLoop.RunUntil(InLobby));
		Assert.Equal(1, DBManager.Instance.GetAccountIsFB());
		Assert.True(Servers.Accounts.FindByKey(DBManager.Instance.GetAccessKey()).is_fb);
	}

	[Fact]
	public void RefusedLogin_OpensLoginError_WhoseOkReturnsToTheChooser()
	{
		// The server refuses this key, so LoginError opens and the connection is closed.
		Start("not-a-key-the-server-issued");
		Assert.True(EngineLoop.RunUntil(() => LoginError.instance != null && LoginError.instance.gameObject.activeSelf));
		Assert.False(SFManager.Instance.IsConnected());
		LoginError.instance.OnOK();
		EngineLoop.Run(5);
		Assert.Equal("select_login", Loading._instance._curState);
	}

	[Fact]
	public void DroppedConnection_OpensConnectionLost_AndReconnectGetsBackIn()
	{
		Tap(StartToChooser(), "Guest");
		Assert.True(EngineLoop.RunUntil(InLobby));
		// DropAll cuts every connection from the game server's side.
		Servers.Game.DropAll();
		Assert.True(EngineLoop.RunUntil(() => ConnectionLost.instance != null && ConnectionLost.instance.gameObject.activeSelf));
		Assert.False(SFManager.Instance.IsConnected());
		// Reconnect logs in again and is welcomed back into a new lobby.
		Lobby before = Lobby._instance;
		ConnectionLost.instance.OnReconnect();
		Assert.True(EngineLoop.RunUntil(() => Lobby._instance != before && InLobby()));
		Assert.True(SFManager.Instance.IsConnected());
		Assert.False(ConnectionLost.instance.gameObject.activeSelf);
	}

	[Fact]
	public void Reconnect_TappedAgain_RestartsTheAttempts_AndEachShowBlursAfresh()
	{
		Tap(StartToChooser(), "Guest");
		Assert.True(EngineLoop.RunUntil(InLobby));
		Servers.Game.DropAll();
		ConnectionLost c = null;
		UITexture blur() => c._blurCamera.GetComponent<BlurCamera>()._tex;
		Assert.True(EngineLoop.RunUntil(() => (c = ConnectionLost.instance) != null && c.gameObject.activeSelf && blur().mainTexture != null));
		Texture blurred = blur().mainTexture;

		// A game server that takes each connection and never answers its login.
		int attempts = 0;
		// Port 0 lets the system pick a free port. Each accepted connection is counted on a worker
		// thread with Interlocked, and Stop makes AcceptTcpClient throw, which ends the loop.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		Task.Run(() => { try { while (true) { silent.AcceptTcpClient(); Interlocked.Increment(ref attempts); } } catch (Exception) { } });
		SFManager.Instance.TcpPort = ((IPEndPoint)silent.LocalEndpoint).Port;
		c.OnReconnect();
		EngineLoop.Run(7);
		c.OnReconnect();
		// The second tap's four attempts, 3 s apart, follow the first tap's one; then the buttons are offered again.
		Assert.True(EngineLoop.RunUntil(() => c._title.text == StringDataManager.GetString("POPUP", "CONNECTION_LOST")));
		EngineLoop.Run(100);
		silent.Stop();
		// Five connections in all: one from the first tap and four from the second, which starts
		// its attempts over.
		Assert.Equal(5, attempts);

		// Showing the popup again makes a new blur, and the earlier texture is destroyed, so by
		// Unity's equality it now compares equal to null.
		c.gameObject.SetActive(false);
		c.Show();
		Assert.True(EngineLoop.RunUntil(() => blur().mainTexture != null));
		Assert.True(blurred == null);
	}
}
