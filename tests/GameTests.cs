using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The table: one hand through Game and its seats, then the rules the table rests on.</summary>
public class GameTests
{
	const int ME = 1;

	static Api.TablePlayer P(int seat, int user, long chips, int status, string action = "", long bet = 0, long[] log = null, Api.Card[] hands = null)
	{
		return new Api.TablePlayer
		{
			seat_id = seat, user_id = user, nick = "P" + user, inhand_chip = chips, inhand_snapshot = chips, play_status = status,
			last_bet_action = action, bet_amount = bet, bet_log = log ?? new long[0], hands = new List<Api.Card>(hands ?? new Api.Card[0]),
		};
	}

	static Api.Card C(int rank, int suit) => new Api.Card { rank = rank, suit = suit };

	static Api.GameInfo Info(string phase, int prev, int turn, long pot, Api.Card[] board, params Api.TablePlayer[] players)
	{
		Api.GameInfo info = new Api.GameInfo
		{
			game_type = "ring_table", seat_count = 5, dealer_seat = 1, phase = phase, prev_betting_seat = prev, betting_seat = turn, betting_time = 15000,
			stake = new Api.Stake { small_blind = 100, big_blind = 200, buyin_min = 4000, buyin_max = 20000 },
			players = new List<Api.TablePlayer>(players), community_cards = new List<Api.Card>(board ?? new Api.Card[0]),
		};
		if (pot > 0) info.pots.Add(new Api.BettingPot { bet_amount = pot });
		return info;
	}

	/// <summary>A fresh engine, the local player signed in, scene "Game" loaded with its first info.</summary>
	static Game Load(Api.GameInfo first)
	{
		EngineLoop.Reset();
		PlayerManager.Instance._player = new Api.Player { user_id = ME, nick = "P1", chip = 50000 };
		GameInfoManager._gameInfo = first;
		EngineLoop.LoadScene("Game");
		EngineLoop.Run(2);
		Settle();
		return Game._instance;
	}

	static void Feed(Api.GameInfo info)
	{
		GameInfoManager._gameInfo = info;
		Game._instance.SetResponse(info);
		Settle();
	}

	// Until every seat and card has played its queued jobs.
	static void Settle()
	{
		Game g = Game._instance;
		List<Player> seats = new List<Player>(g._seats5);
		seats.AddRange(g._seats9);
		seats.Add(g._me);
		Assert.True(EngineLoop.RunUntil(() => !seats.Exists(p => p._isJobWorking) && !System.Array.Exists(g._cards, c => c._isJobWorking)));
		// The turn and the show down glow follow the frame after.
		EngineLoop.Run(2);
	}

	static string Money(long v) => "$" + PokerUtil.ConvertDisplayNumber(v);
	static string Chips(Player p) => p._inhand_chip.GetComponentInChildren<UILabel>().text;
	static string Bet(Player p) => p._betting.activeSelf ? p._betting.GetComponentInChildren<UILabel>().text : null;
	static string Action(Player p) => p._playerPref._lastAction.activeSelf ? p._playerPref._lastAction.GetComponentInChildren<UILabel>().text : null;
	static string Str(string key) => StringDataManager.GetString("INGAME", key);
	static GameObject Button(string name) => new GameObject(name);

	[Fact]
	public void Seats_SitRoundTheLocalPlayer_AtTheLastPosition()
	{
		Api.GameInfo info = Info("stand_by", 0, 0, 0, null, P(7, ME, 1000, 1), P(8, 2, 1000, 0), P(6, 3, 1000, 0));
		info.seat_count = 9;
		Game g = Load(info);
		Assert.True(g._seats9[0]._nick.activeSelf);
		Assert.Equal("P2", g._seats9[0]._nick.GetComponentInChildren<UILabel>().text);
		Assert.Equal("P3", g._seats9[7]._nick.GetComponentInChildren<UILabel>().text);
		Assert.Equal(7, GameInfoManager._center_seat_id);
		Assert.True(g._players9[0].transform.parent.gameObject.activeInHierarchy);
		Assert.False(g._players5[0].transform.parent.gameObject.activeInHierarchy);
		// The local player's place in the ring shows neither join nor invite.
		Assert.False(g._seats9[8]._playerPref._join.activeSelf || g._seats9[8]._playerPref._invite.activeSelf);

		// Standing up keeps the ring; the place left offers the join button, the others too.
		info = Info("stand_by", 0, 0, 0, null, P(8, 2, 1000, 0), P(6, 3, 1000, 0));
		info.seat_count = 9;
		Feed(info);
		Assert.True(g._seats9[8]._playerPref._join.activeSelf);
		Assert.True(g._seats9[3]._playerPref._join.activeSelf);
		Assert.Equal("P2", g._seats9[0]._nick.GetComponentInChildren<UILabel>().text);
		// Its join asks for that seat.
		Assert.Equal(7, PokerUtil.GetJoinPosition(g._seats9[8]._seat_id, 9));
	}

	[Fact]
	public void Bets_ShowTheStepsOfTheBetLog_AndAStillBadgeForAnOlderAllIn()
	{
		Game g = Load(Info("blind_bet", 3, 2, 0, null, P(1, ME, 1000, 1), P(2, 2, 1000, 1), P(3, 3, 0, 1, "all_in", 500, new long[] { 500 })));
		Feed(Info("blind_bet", 2, 1, 0, null, P(1, ME, 1000, 1), P(2, 2, 300, 1, "raise", 700, new long[] { 100, 200, 400 }), P(3, 3, 0, 1, "all_in", 500, new long[] { 500 })));
		// The newest step on top of the earlier ones: 400 on 300 shows 700.
		Assert.Equal(Money(700), Bet(g._seats5[0]));
		Assert.Equal(Money(300), g._seats5[0]._bettingFloor.GetComponentInChildren<UILabel>().text);
		Assert.Equal(Str("RAISE"), Action(g._seats5[0]));
		// The all-in that was not the last action keeps a still badge.
		Assert.True(g._seats5[1]._playerPref._allin.activeSelf);
		Assert.False(g._seats5[1]._playerPref._allin.GetComponent<TweenRotation>().enabled);
	}

	[Fact]
	public void BuyIn_OffersStepsOfTheMinimum_UpToTheMaximumItself()
	{
		Api.GameInfo info = Info("stand_by", 0, 0, 0, null, P(2, 2, 1000, 1));
		info.stake.buyin_min = 3000;
		info.stake.buyin_max = 10000;
		Load(info);
		BuyIntoGame.Instance.Show(1);
		Assert.Equal(new long[] { 3000, 6000, 9000, 10000 }, BuyIntoGame.Instance._buyInList);
		// The slider starts at the top.
		Assert.Equal("$10K", BuyIntoGame.Instance._buyIn.text);
	}

	[Fact]
	public void ASeatWithNoLastActionYet_IsSetUpAllTheSame()
	{
		Game g = Load(Info("flop_bet", 0, 1, 0, null, P(1, ME, 1000, 1), P(2, 2, 0, 1, null)));
		Assert.Equal("P2", g._seats5[0]._nick.GetComponentInChildren<UILabel>().text);
		Assert.True(g._seats5[0]._playerPref._allin.activeSelf);
	}

	[Fact]
	public void ClearedJobs_StopTheirRunner_SoTheNextJobRunsToItsEnd()
	{
		Api.GameInfo info = Info("blind", 0, 0, 0, null, P(1, ME, 1000, 1), P(2, 2, 1000, 1));
		Game g = Load(info);
		Player seat = g._seats5[0];
		int Frames() { int n = 0; while (seat._isJobWorking && n < 1000) { EngineLoop.Step(); n++; } return n; }
		seat.SetPlayerJob(info, info.players[1], Player.AnimType.SHUFFLE, 1);
		int alone = Frames();
		seat.SetPlayerJob(info, info.players[1], Player.AnimType.SHUFFLE, 1);
		EngineLoop.Run(4);
		seat.ClearJobList();
		seat.SetPlayerJob(info, info.players[1], Player.AnimType.SHUFFLE, 1);
		Assert.Equal(alone, Frames());
		Assert.False(seat._isShufflePlaying);
	}

	[Fact]
	public void ReservedFold_ChecksWhenNothingIsToCall()
	{
		Game g = Load(Info("flop_bet", 2, 3, 600, null, P(1, ME, 1000, 1, hands: new[] { C(2, 0), C(9, 1) }), P(2, 2, 1000, 1), P(3, 3, 1000, 1)));
		Assert.True(g._reserveButtons.activeSelf);
		g.OnButton(Button("ReserveFold"));
		Assert.True(g._markFold.activeSelf);
		// Nothing to call: half a second into the turn the reservation checks and the turn ends.
		Feed(Info("flop_bet", 3, 1, 600, null, P(1, ME, 1000, 1, hands: new[] { C(2, 0), C(9, 1) }), P(2, 2, 1000, 1), P(3, 3, 1000, 1, "check")));
		EngineLoop.Run(20);
		Assert.False(g._actionButtons.activeSelf);
		Assert.False(g._markFold.activeSelf);
		Assert.False(g._me._playerPref._gauge.activeSelf);
	}

	[Fact]
	public void Chat_ShowsInTheSeatsBubble_AndEmoticonsAsEmoticons()
	{
		Game g = Load(Info("stand_by", 0, 0, 0, null, P(1, ME, 1000, 0), P(2, 2, 1000, 0)));
		g.SetResponse(new Api.InGameChatResponse { seat_id = 2, nick = "P2", msg = "hello" });
		EngineLoop.Step();
		Assert.True(g._seats5[0]._playerPref._bubble.activeSelf);
		Assert.Equal("hello", g._seats5[0]._playerPref._lbBubble.text);

		g.SetResponse(new Api.InGameChatResponse { seat_id = 1, nick = "P1", msg = "&emo:smile" });
		Assert.True(g._me._playerPref._emo.activeSelf);
		Assert.False(g._me._playerPref._bubble.activeSelf);
		// The bubble goes after its two seconds.
		EngineLoop.Run(50);
		Assert.False(g._seats5[0]._playerPref._bubble.activeSelf);
	}

	// The actions the game server received from the `from`-th request on, as "type amount".
	static List<string> Sent(int from)
	{
		List<string> sent = new List<string>();
		List<string> lines = ServerFixture.Servers.Game.Received;
		lock (lines)
			for (int i = from; i < lines.Count; i++)
				using (System.Text.Json.JsonDocument d = System.Text.Json.JsonDocument.Parse(lines[i]))
					if (d.RootElement.GetProperty("cmd").GetString() == "BettingAction")
						sent.Add(d.RootElement.GetProperty("params").GetProperty("bet_type").GetString() + " " + d.RootElement.GetProperty("params").GetProperty("bet_amount"));
		return sent;
	}

	static void Tap(Game g, string button)
	{
		EngineLoop.Run(7);
		g.OnButton(Button(button));
	}

	[Fact]
	public void AtTheServersTable_TheLocalSeatsActionsGoOutOnce_AndPlayTheScriptedHand()
	{
		ServerFixture.SignedIn();
		int from = ServerFixture.Servers.Game.Received.Count;
		// The join's game infos open the table; the deal ends on the local player's turn.
		SFManager.Instance.JoinFoundRoom(101, true);
		Assert.True(EngineLoop.RunUntil(() => Game._instance != null && Game._instance._actionButtons.activeSelf));
		Game g = Game._instance;
		Player me = g._me, alice = g._seats5[0], bob = g._seats5[1];
		Assert.Equal("Tester", me._nick.GetComponentInChildren<UILabel>().text);
		Assert.Equal("s_01", me._sprCards[0].spriteName);

		// The call shows on the local seat at once and goes out from there; the answers play on to the flop and Bob's bet.
		Tap(g, "Call");
		EngineLoop.Step();
		Assert.Equal(Money(200), Bet(g._me));
		Assert.True(EngineLoop.RunUntil(() => g._actionButtons.activeSelf && g._cards[2]._front.enabled));
		Assert.Equal(Money(400), g._lbCall.text);
		// A raise to 1,200 (the popup runs from 600 to 19,800) goes out as the 800 above Bob's 400.
		Tap(g, "Raise");
		EngineLoop.Run(7);
		Raise.Instance._slider.value = 600f / 19200f;
		Raise.Instance.OnOK();
		Assert.True(EngineLoop.RunUntil(() => g._actionButtons.activeSelf && g._cards[3]._front.enabled));
		// Alice folded on the way: her seat says so and fades.
		Assert.Equal(Str("FOLD"), Action(alice));
		Assert.Equal(0.3f, alice._playerPref._profile.GetComponentInChildren<UITexture>().alpha);
		Tap(g, "Check");
		Assert.True(EngineLoop.RunUntil(() => g._actionButtons.activeSelf && g._cards[4]._front.enabled));
		Assert.Equal(Money(7600), g._lbCall.text);
		Tap(g, "Call");
		// Show down: Bob's cards turn up, the local player wins the pot with the flush, whose cards glow; the rest dims.
		Assert.True(EngineLoop.RunUntil(() => me._playerPref._winner.activeSelf && g._cards[2]._glow.activeSelf));
		Assert.Equal("d_12", bob._playerPref._handCards[0].spriteName);
		Assert.Equal(Money(18200), me._playerPref._moneyLabel.text);
		Assert.True(me._playerPref._glowCards[0].gameObject.activeSelf && me._playerPref._glowCards[1].gameObject.activeSelf);
		Assert.True(g._cards[2]._glow.activeSelf);
		Assert.False(g._cards[0]._glow.activeSelf);
		Assert.Equal((Color)new Color32(128, 128, 128, 255), g._cards[3]._front.color);
		// The hand ends once the show down has played: the pot, the board and the made hand go.
		Assert.True(EngineLoop.RunUntil(() => Chips(me) == Money(29200) && !g._pot.activeSelf));
		Assert.False(g._made.gameObject.activeSelf || g._cards[0]._front.enabled || me._playerPref._winner.activeSelf);
		Assert.Equal(new[] { "call 200", "raise 800", "check 0", "call 7600" }, Sent(from));
	}

	[Fact]
	public void LocalSeat_SendsAnAllInOfTheChipsLeft_AndAFold()
	{
		ServerFixture.SignedIn();
		// The small blind's turn, 100 out, 9,900 left, after Bob's raise to 600.
		Api.GameInfo turn = Info("blind_bet", 3, 1, 0, null, P(1, PlayerManager.Instance._player.user_id, 9900, 1, "s_blind", 100, new long[] { 100 }, new[] { C(2, 0), C(9, 1) }),
			P(2, 2001, 14800, 1, "blind", 200, new long[] { 200 }), P(3, 2002, 8400, 1, "raise", 600, new long[] { 600 }));
		GameInfoManager._gameInfo = turn;
		EngineLoop.LoadScene("Game");
		EngineLoop.Run(2);
		Game g = Game._instance;
		int from = ServerFixture.Servers.Game.Received.Count;
		foreach (string b in new[] { "AllIn", "Fold" })
		{
			// Each from the same turn, once the answers to the one before have played.
			Feed(turn);
			int n = Sent(from).Count;
			Tap(g, b);
			Assert.True(EngineLoop.RunUntil(() => Sent(from).Count > n && GameInfoManager._gameInfo != turn));
			Settle();
		}
		Assert.Equal(new[] { "all_in 9900", "fold 0" }, Sent(from));
	}

	[Fact]
	public void Possible_NamesTheHandOneCardAway()
	{
		Api.Card[] hands = { C(9, 1), C(8, 1) };
		Game g = Load(Info("blind_bet", 0, 0, 0, null, P(1, ME, 1000, 1, hands: hands), P(2, 2, 1000, 1)));
		// 9-8 on 7-6-2: a five or a ten makes the straight.
		Feed(Info("flop_bet", 2, 3, 400, new[] { C(7, 2), C(6, 0), C(2, 1) }, P(1, ME, 1000, 1, hands: hands), P(2, 2, 1000, 1)));
		Assert.True(g._possible.gameObject.activeSelf);
		Assert.Equal(PokerUtil.GetMade("STRAIGHT"), g._possible._made.text);
		Assert.Equal("5", g._possible._numberLeft.text);
		Assert.Equal("10", g._possible._numberRight.text);
		// Two more hearts on the turn: any heart makes the flush, the better hand.
		Feed(Info("turn_bet", 2, 3, 400, new[] { C(7, 2), C(6, 0), C(2, 1), C(13, 1) }, P(1, ME, 1000, 1, hands: hands), P(2, 2, 1000, 1)));
		Assert.Equal(PokerUtil.GetMade("FLUSH"), g._possible._made.text);
		Assert.Equal("possible_heart", g._possible._iconCenter.spriteName);
		Assert.Equal(Str("HIGH_CARD"), g._made._madeLabel.text);
	}
}
