using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The web pages: the lobby's news page and the commands a page sends; the store purchase.</summary>
public class WebStoreTests
{
	/// <summary>A new account in the lobby, which opens the news page.</summary>
	static StandIn.Account InLobby()
	{
		StandIn.Account a = ServerFixture.InLobby();
		EngineLoop.Run(2);
		return a;
	}

	static void Page(string msg) => WebviewManager.instance.webViewObject.ReceivePageMessage(msg);

	static bool PageOpen => WebviewManager.instance != null && WebviewManager.instance.webViewObject != null;

	static bool Showing(MonoBehaviour popup) => popup != null && popup.gameObject.activeInHierarchy;

	static string Str(string key) => StringDataManager.GetString("POPUP", key);

	[Fact]
	public void NewsPage_OpensWithItsParameters_AndItsCommandsAct()
	{
		StandIn.Account a = InLobby();
		string url = WebviewManager.instance.webViewObject.url;
		Assert.StartsWith("http://127.0.0.1/news/weekend.html?&code=weekend&product_id=&lang=", url);
		Assert.Contains("&nick=Tester&user_id=" + a.user_id + "&token=" + a.access_key + "&version=" + WebManager.VERSION + "&device=aos&left_time=86400&r=", url);
		Assert.True(Lobby._instance._isPlaying);
		Assert.True(WaitingManager.Instance.gameObject.activeSelf);

		// Loaded: the waiting sign goes and the page stays past its 15 s.
		Page("{\"action\":\"load_finish\"}");
		Assert.False(WaitingManager.Instance.gameObject.activeSelf);
		List<string> log = new List<string>();
		System.Action<string> oldLog = EngineLoop.Log;
		EngineLoop.Log = log.Add;
		Page("{\"action\":\"out_link\",\"data\":{\"url\":\"http://127.0.0.1/rules\"}}");
		EngineLoop.Log = oldLog;
		Assert.Contains("OpenURL http://127.0.0.1/rules", log);
		Page("{\"action\":\"share\",\"msg\":\"Come play with me\"}");
		Assert.Equal("Come play with me", GeneralShare.SharedTexts[GeneralShare.SharedTexts.Count - 1].body);
		EngineLoop.Run(400);
		Assert.True(PageOpen);

		// "store" closes the page and opens the store with the server's answer.
		Page("{\"action\":\"store\"}");
		Assert.False(PageOpen);
		Assert.False(Lobby._instance._isPlaying);
		Assert.True(EngineLoop.RunUntil(() => Showing(Store.instance)));
		Assert.Equal(Str("STORE"), Store.instance._title.text);
	}

	[Fact]
	public void NewsPage_ClosesByItselfUnloaded_OpensOncePerRun_AndDontShowTodaySkipsItOnTheNextSignIn()
	{
		InLobby();
		EngineLoop.Run((int)(14f / EngineLoop.FrameTime));
		Assert.True(PageOpen);
		EngineLoop.Run((int)(2f / EngineLoop.FrameTime));
		Assert.False(PageOpen);
		Assert.False(Lobby._instance._isPlaying);
		// Coming back to the lobby does not open it again.
		EngineLoop.LoadScene("Lobby");
		EngineLoop.Run(2);
		Assert.False(PageOpen);
		Assert.False(Lobby._instance._isPlaying);

		InLobby();
		Page("dontshowtoday");
		Assert.True(PageOpen);
		Page("CLOSE");
		Assert.False(PageOpen);
		try
		{
			Assert.Contains("http://127.0.0.1/news/weekend.html///" + System.DateTime.Today.ToString("yyyyMMdd") + "???", PlayerPrefs.GetString("SuggestPopup", ""));
			InLobby();
			Assert.False(PageOpen);
			Assert.False(Lobby._instance._isPlaying);
		}
		finally
		{
			// The mark is kept with the stored values, which the other tests share.
			PlayerPrefs.SetString("SuggestPopup", "");
		}
	}

	[Fact]
	public void PageCommands_OpenTheirScreens()
	{
		InLobby();
		Page("{\"action\":\"league\"}");
		Assert.False(PageOpen);
		Assert.True(EngineLoop.RunUntil(() => Showing(LeaguePopup.instance)));

		InLobby();
		Page("{\"action\":\"friends\"}");
		Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Friend" && Friend._instance != null));

		// ring_table finds five-seat tables of stake 1 and joins the first with a free seat.
		InLobby();
		Page("{\"action\":\"ring_table\",\"stake_id\":\"1\",\"people\":\"5\",\"speed\":\"any\"}");
		Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Game" && Game._instance != null && Game._instance._me._seat == 1));

		// sit_n_go with "any" seats asks for tables of the last seat count and joins one.
		InLobby();
		Page("{\"action\":\"sit_n_go\",\"stake_id\":\"1\",\"people\":\"any\"}");
		Assert.False(PageOpen);
		Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Game" && Game._instance != null));

		// close_webview only closes; an unknown action leaves the page open.
		InLobby();
		Page("{\"action\":\"nothing_known\"}");
		Assert.True(PageOpen);
		Page("{\"action\":\"close_webview\"}");
		Assert.False(PageOpen);
		Assert.False(Lobby._instance._isPlaying);
		Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void PagePurchase_IsRefusedUnpaid()
	{
		InLobby();
		long chips = PlayerManager.Instance._player.chip;
		Page("{\"action\":\"purchase\",\"product_code\":\"chip_1000000\"}");
		Assert.False(PageOpen);
		Assert.True(EngineLoop.RunUntil(() => Showing(IAPResult.instance)));
		Assert.Equal(Str("PURCHASE_FAIL"), IAPResult.instance._content.text);
		Assert.Equal(chips, PlayerManager.Instance._player.chip);
	}

	[Fact]
	public void StorePurchase_PaidInATest_AsksForTheDelivery_WhichTheServerRefuses()
	{
		InLobby();
		long chips = PlayerManager.Instance._player.chip;
		SFManager.Instance.ShopList();
		Assert.True(EngineLoop.RunUntil(() => Showing(Store.instance)));
		// The server's products on the rows, the rest hidden.
		StoreObj row = Store.instance._products[0];
		Assert.Equal("chip_1000000", row._product_id);
		Assert.Equal("$0.99", row._buyLabel.text);
		Assert.False(Store.instance._products[3].gameObject.activeSelf);
		IAPManager.Instance._testPaid = true;
		int from = ServerFixture.Servers.Game.Received.Count;
		row.OnBuy();
		Assert.True(EngineLoop.RunUntil(() => Showing(IAPResult.instance)));
		lock (ServerFixture.Servers.Game.Received)
			Assert.Contains(ServerFixture.Servers.Game.Received.GetRange(from, ServerFixture.Servers.Game.Received.Count - from),
				l => l.Contains("\"DeliverGooglePurchase\"") && l.Contains("chip_1000000"));
		Assert.Equal(Str("PURCHASE_FAIL"), IAPResult.instance._content.text);
		Assert.Equal(chips, PlayerManager.Instance._player.chip);
	}
}
