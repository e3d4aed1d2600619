using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>SFManager against the game server stand-in on loopback (job 3 and the answer routing it rests on).</summary>
public class SFManagerTests
{
	static StandIn.Servers Servers => ServerFixture.Servers;

	/// <summary>A fresh engine, SFManager pointed at the game server, logging in with the given key.</summary>
	static void Connect(string accessKey)
	{
		_ = Servers;
		EngineLoop.Reset();
		DBManager.Instance.SetAccessKey(accessKey);
		SFManager.Instance.Host = "127.0.0.1";
		SFManager.Instance.TcpPort = Servers.Game.Port;
		SFManager.Instance.Connect();
	}

	static StandIn.Account LoggedIn()
	{
		StandIn.Account a = Servers.Accounts.Add("sf-" + System.Guid.NewGuid().ToString("N"), "Tester");
		Connect(a.access_key);
		Assert.True(EngineLoop.RunUntil(() => SFManager.Instance.IsConnected()));
		return a;
	}

	static bool Showing(MonoBehaviour popup) => popup != null && popup.gameObject.activeInHierarchy;

	[Fact]
	public void KnownKey_LogsIn_WithTheAccountsPlayer()
	{
		StandIn.Account a = LoggedIn();
		Assert.Equal(a.user_id, PlayerManager.Instance._player.user_id);
		Assert.Equal("Tester", PlayerManager.Instance._player.nick);
	}

	[Fact]
	public void UnknownKey_IsRefused_AndLoginErrorShows()
	{
		Connect("a-key-nobody-issued");
		Assert.True(EngineLoop.RunUntil(() => Showing(LoginError.instance)));
		Assert.False(SFManager.Instance.IsConnected());
	}

	[Fact]
	public void DroppedConnection_OpensConnectionLost_AndReconnectReturnsToTheLobby()
	{
		LoggedIn();
		Servers.Game.DropAll();
		Assert.True(EngineLoop.RunUntil(() => Showing(ConnectionLost.instance)));
		Assert.False(SFManager.Instance.IsConnected());

		ConnectionLost.instance.OnReconnect();
		Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby"));
		Assert.False(Showing(ConnectionLost.instance));
	}

	[Fact]
	public void Answers_ReachTheirScreens()
	{
		LoggedIn();
		// The room list opens FindRoom; the three updates pushed after it (add 107, change 101, delete 106) reach it too.
		SFManager.Instance.FindRoomReq("all", "all", "all", "all");
		Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "FindRoom"
			&& PlayerManager.Instance._roomsUpdate != null && PlayerManager.Instance._roomsUpdate.Count == 0));
		Assert.True(PlayerManager.Instance._rooms.Exists(r => r.room_id == 107));
		Assert.False(PlayerManager.Instance._rooms.Exists(r => r.room_id == 106));

		EnterRedeem.Instance.Show();
		EnterRedeem.Instance._input.value = "FRIEND42";
		EnterRedeem.Instance.OnEnter();
		Assert.True(EngineLoop.RunUntil(() => Showing(ThankYou.instance)));
		Assert.Equal(50000, ThankYou.instance._chip_reward);
		Assert.Equal(300000, PlayerManager.Instance._player.chip);
	}

	[Fact]
	public void Pushes_ReachNoticeManager()
	{
		LoggedIn();
		Servers.Game.Push("LiveAnnounce", "{\"msgs\":[{\"lang\":\"eng\",\"msg\":\"Server restart at noon\"}]}");
		Assert.True(EngineLoop.RunUntil(() => NoticeManager.instance != null && NoticeManager.instance._liveLabel.text == "Server restart at noon"));

		Servers.Game.Push("GainEventCoin", "{\"coin_name\":\"Gold\",\"given_amount\":3,\"amount_total\":10,\"event_ends_in\":60,\"event_name\":\"Weekend\"}");
		Assert.True(EngineLoop.RunUntil(() => NoticeManager.instance._eventNotice.activeSelf));
		Assert.Equal("10", NoticeManager.instance._eventCount.text);
	}
}
