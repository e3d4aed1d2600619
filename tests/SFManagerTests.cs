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

	static bool InScene(string name) => SceneManager.GetActiveScene().name == name;

	/// <summary>Logged in with a key the server knows, then in the lobby through Welcome.</summary>
	static StandIn.Account LoggedIn()
	{
		StandIn.Account a = Servers.Accounts.Add("sf-" + System.Guid.NewGuid().ToString("N"), "Tester");
		Connect(a.access_key);
		Assert.True(EngineLoop.RunUntil(() => SFManager.Instance.IsConnected()));
		SFManager.Instance.Welcome();
		Assert.True(EngineLoop.RunUntil(() => InScene("Lobby")));
		return a;
	}

	static bool Showing(MonoBehaviour popup) => popup != null && popup.gameObject.activeInHierarchy;

	[Fact]
	public void KnownKey_LogsIn_AndWelcomeBringsTheLobbyData()
	{
		StandIn.Account a = LoggedIn();
		Assert.Equal(a.user_id, PlayerManager.Instance._player.user_id);
		Assert.Equal("Tester", PlayerManager.Instance._player.nick);
		Assert.Equal(3, PlayerManager.Instance._ringTableType.stakes.Count);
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

		// Reconnect logs in again, leaves the room and is welcomed back into a new lobby.
		Lobby before = Lobby._instance;
		ConnectionLost.instance.OnReconnect();
		Assert.True(EngineLoop.RunUntil(() => Lobby._instance != before && InScene("Lobby")));
		Assert.True(SFManager.Instance.IsConnected());
		Assert.False(Showing(ConnectionLost.instance));
	}

	[Fact]
	public void Answers_ReachTheirScreens()
	{
		LoggedIn();
		// The friend list opens Friend; the answer to accepting a request refreshes it there.
		PlayerManager.Instance.CallFriendList();
		Assert.True(EngineLoop.RunUntil(() => InScene("Friend") && PlayerManager.Instance._friendList != null));
		Assert.Equal(2, PlayerManager.Instance._friendList.requests.Count);
		SFManager.Instance.AnswerFriendReq(true, 3001);
		Assert.True(EngineLoop.RunUntil(() => PlayerManager.Instance._friendList.requests.Count == 1));
		Assert.True(InScene("Friend"));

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
		Assert.True(EngineLoop.RunUntil(() => NoticeManager.instance._eventCount.text == "10"));
	}
}
