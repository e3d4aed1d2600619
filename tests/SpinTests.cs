using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The daily spin: scene "SpinScene" from the lobby, the wheel and Congratulation, then the rules the
/// spin rests on (spins left, diamonds, the wheel's stop).</summary>
public class SpinTests
{
	static StandIn.Servers Servers => ServerFixture.Servers;

	static bool Shown(GameObject go) => go != null && go.activeInHierarchy;

	/// <summary>Asks for the spin (as the web page's "spin" command does) and waits until the scene has filled itself.</summary>
	static SpinScene OpenSpin(System.Action ask)
	{
		ask();
		Assert.True(EngineLoop.RunUntil(() => SpinScene._instance != null && SpinScene._instance._listBoostObj != null));
		EngineLoop.Run(2);
		return SpinScene._instance;
	}

	/// <summary>A new account signed in to the game server stand-in, in scene "SpinScene".</summary>
	static SpinScene SignedInSpin()
	{
		ServerFixture.SignedIn();
		return OpenSpin(SFManager.Instance.SpinInfo);
	}

	/// <summary>A tap on the wheel's button, then until Congratulation shows.</summary>
	static Congratulation SpinToResult(SpinScene s)
	{
		EngineLoop.Run(7);
		s.OnButton(new GameObject("SpinBtn"));
		// The end of the button's scale tween, wired in the scene.
		s.OnSpinScaleFinish();
		Assert.True(EngineLoop.RunUntil(() => Shown(Congratulation.instance?.gameObject)));
		// The coins fly from the frame after.
		EngineLoop.Run(2);
		return Congratulation.instance;
	}

	[Fact]
	public void GuestFreeSpin_StopsOnTheWonPan_ShowsTheReward_AndBackGoesToTheLobby()
	{
		_ = Servers;
		EngineLoop.Reset();
		DBManager.Instance.SetSettingPush(0);
		LocalNotification.Scheduled.Clear();
		ServerFixture.GuestInLobby();
		// The lobby's news page sends the "spin" command.
		Assert.True(EngineLoop.RunUntil(() => WebviewManager.instance != null && WebviewManager.instance.webViewObject != null));
		SpinScene s = OpenSpin(() => WebviewManager.instance.webViewObject.ReceivePageMessage("{\"action\":\"spin\"}"));

		Assert.Equal("250,000", s._money.text);
		Assert.Equal(5, s._grid.GetComponentsInChildren<SpinObj>(true).Length);
		SpinObj today = s._grid.GetComponentsInChildren<SpinObj>(true)[1];
		Assert.Equal("list_bg_green", today._BG.spriteName);
		Assert.Equal("+10%", today._bonus.text);
		Assert.Equal(new[] { "", "10", "30" }, s._listBoostObj.ConvertAll(b => b._cost.text).ToArray());
		Assert.Equal("+10%", s._vipBonus.text);
		Assert.Equal("+5%", s._leagueBonus.text);
		// The rows slide in one after another, down to the league row, as each slide's end calls the next.
		s.OnDailyStreakFinish();
		s.OnBoostSpinFinish();
		s.OnVipFinish();
		Assert.True(EngineLoop.RunUntil(() => s._leagueTP.enabled));

		Congratulation c = SpinToResult(s);
		Assert.Equal(s.GetWheelDegree(4), s._tr.to.z);
		Assert.Equal("$6,250", c._money.text);
		Assert.Equal("$500", c._vipBonus.text);
		Assert.True(c._case2.activeSelf);
		Assert.NotEmpty(c._listTP);
		Assert.Equal("256,250", s._money.text);
		Assert.Equal(StringDataManager.GetString("SPIN", "GET_MORE_REWARD"), s._content.text);
		LocalNotification.Notification n = LocalNotification.Scheduled.Find(x => x.id == 1);
		Assert.Equal(43200000L, n.delayMs);

		EngineLoop.Run(50);
		c.OnClose();
		Assert.Null(PlayerManager.Instance._playSpinInfo);
		EngineLoop.Run(7);
		s.OnButton(new GameObject("BtnBack"));
		Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby"));
	}

	[Fact]
	public void NoFreeSpinLeft_ShowsTheLimitForSevenSeconds_AndABoostSpinsForDiamonds()
	{
		SpinScene s = SignedInSpin();
		SpinToResult(s).OnClose();
		EngineLoop.Run(50);

		// No free spin left: the limit message, no request.
		s.OnButton(new GameObject("SpinBtn"));
		s.OnSpinScaleFinish();
		Assert.True(EngineLoop.RunUntil(() => s._msgTable.gameObject.activeSelf));
		Assert.True(s._msg.gameObject.activeInHierarchy);
		Assert.False(s._isSpinPlaying);
		Assert.Null(PlayerManager.Instance._playSpinInfo);
		EngineLoop.Run(130);
		Assert.True(s._msgTable.gameObject.activeSelf);
		EngineLoop.Run(12);
		Assert.False(s._msgTable.gameObject.activeSelf);

		// A boost (10 diamonds of the player's 40) spins again.
		EngineLoop.Run(7);
		s._listBoostObj[1].OnButton(new GameObject("Touch"));
		Assert.Equal(1, s._cur_boost_id);
		Assert.Equal("10", s._need_diamond.text);
		// The boost's prizes on all twelve pans; this spin stops on pan 12.
		Assert.Equal("$100,000", s._pans[11].text);
		Congratulation c = SpinToResult(s);
		Assert.Equal(s.GetWheelDegree(12), s._tr.to.z);
		Assert.Equal("$125,000", c._money.text);
		Assert.True(c._case4.activeSelf);
		Assert.Equal("30", s._diamond.text);
	}

	[Fact]
	public void BoostCostingMoreDiamondsThanHeld_OpensTheStoreInstead()
	{
		SpinScene s = SignedInSpin();
		PlayerManager.Instance._player.diamond = 20;
		EngineLoop.Run(7);
		s._listBoostObj[2].OnButton(new GameObject("Touch"));
		EngineLoop.Run(7);
		s.OnButton(new GameObject("SpinBtn"));
		s.OnSpinScaleFinish();
		Assert.True(EngineLoop.RunUntil(() => PopupManager.Instance._curPopupType == PopupManager.PopupType.Store));
		Assert.False(s._isSpinPlaying);
		Assert.Null(PlayerManager.Instance._playSpinInfo);
	}

	[Fact]
	public void TheWheelStopsThirtyDegreesApartPerPan_AndASpinWithNoAnswerShowsServerError()
	{
		SpinScene s = SignedInSpin();
		// Two extra turns, then 30° per pan: pan 1 at -1140°, pan 12 at -810°.
		Assert.Equal(-1140f, s.GetWheelDegree(1));
		Assert.Equal(-810f, s.GetWheelDegree(12));

		// The waiting spin ends with no answer: the error popup, the wheel free again.
		s._isSpinPlaying = true;
		s._isWaitingSpin = true;
		s._touch.SetActive(false);
		PlayerManager.Instance._playSpinInfo = null;
		s.OnSpinFinish();
		Assert.True(EngineLoop.RunUntil(() => PopupManager.Instance._curPopupType == PopupManager.PopupType.ServerError));
		Assert.False(s._isSpinPlaying);
		Assert.True(s._touch.activeSelf);
	}
}
