using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene controller of the table. Each GameInfo from the server (SetResponse) is turned into jobs
/// for the seats (Player.SetPlayerJob) and the community cards (AnimJob), comparing it with the
/// previous one: a new hand deals, an action animates its seat, a new street gathers the bets and
/// turns the cards, the show down shows hands and pays the winners.
/// </summary>
public class Game : MonoBehaviour {
	public static Game _instance;

	public UIRoot _uiRoot;
	public GameObject _pot;
	public GameObject _potObj;
	public ChipStack _potChipStack;
	public GameObject _cardStart;
	public UISprite[] _cardStack;
	public GameObject _cardFoldTarget;
	public UISpriteAnimation _dealerAni;
	public Color _nickColor = Color.white;

	public Made _made;
	public Possible _possible;

	public GameObject _actionButtons;
	public GameObject _btnCheck;
	public GameObject _btnCall;
	public UILabel _lbCall;
	public UILabel[] _lbActions;
	public GameObject _reserveButtons;
	public GameObject _markFold;
	public GameObject _markCall;

	public GameObject _emoSelect;
	public int _emoSeatId = -1;
	public bool _isEmoSelectOn;

	// Built in Awake: the seats of both layouts (their PlayerPref objects in _players5/_players9,
	// the last position being the local player's place), the local seat, the five community cards
	// and the throw cards of a full deal (two per seat).
	[System.NonSerialized] public GameObject[] _players5;
	[System.NonSerialized] public GameObject[] _players9;
	[System.NonSerialized] public Player[] _seats5;
	[System.NonSerialized] public Player[] _seats9;
	[System.NonSerialized] public Player _me;
	[System.NonSerialized] public AnimJob[] _cards;
	[System.NonSerialized] public GameObject[] _cardThrows;

	private GameObject _layout5;
	private GameObject _layout9;

	private Api.GameInfo _info;
	private int _max;
	private int _mySeat;
	private int _shownCards;
	private bool _isMyTurn;
	private string _reserved = string.Empty;

	private static readonly string[] HAND_NAMES = { "high_card", "one_pair", "two_pair", "triple", "straight", "flush", "full_house", "four_card", "straight_flush", "royal_flush" };

	void Awake() {
		_instance = this;

		_layout5 = MakeLayout("5Players", 5, out _seats5, out _players5);
		_layout9 = MakeLayout("9Players", 9, out _seats9, out _players9);

		GameObject my = new GameObject("MyPlayer");
		my.transform.parent = new GameObject("My").transform;
		my.transform.parent.parent = transform;
		PlayerPref pp = my.AddComponent<PlayerPref>();
		pp._isMe = true;
		_me = my.AddComponent<Player>();
		_me._isMe = true;
		_me._playerPref = pp;
		SetPref(pp);

		_cards = new AnimJob[5];
		for( int i=0; i<_cards.Length; i++ ) {
			GameObject go = new GameObject("Card" + i);
			go.transform.parent = transform;
			_cards[i] = go.AddComponent<AnimJob>();
			_cards[i]._card_no = i;
			// The card's own sprite is its face, which CardRotation hides while it is turned away.
			_cards[i]._front = go.GetComponent<UISprite>();
		}

		_cardThrows = new GameObject[18];
		for( int i=0; i<_cardThrows.Length; i++ ) {
			_cardThrows[i] = new GameObject("CardThrow" + i);
			_cardThrows[i].transform.parent = transform;
			_cardThrows[i].SetActive(false);
		}
	}

	GameObject MakeLayout( string name, int max, out Player[] seats, out GameObject[] prefs ) {
		GameObject layout = new GameObject(name);
		layout.transform.parent = transform;
		seats = new Player[max];
		prefs = new GameObject[max];
		for( int i=0; i<max; i++ ) {
			GameObject go = new GameObject("Player" + i);
			go.transform.parent = layout.transform;
			seats[i] = go.AddComponent<Player>();
			seats[i]._seat_id = i;
			seats[i]._isLastPos = (i == max - 1);
			SetPref(seats[i]._playerPref);
			prefs[i] = seats[i]._playerPref.gameObject;
		}
		return layout;
	}

	// What the seat prefab holds besides its objects: the two hole cards' values and the win effects
	// (the winner label's two fading lines, the coins and suits).
	void SetPref( PlayerPref pp ) {
		pp._handRanks = new int[2];
		pp._handSuits = new int[2];
		for( int i=0; i<2; i++ ) {
			GameObject line = new GameObject("Line" + i);
			line.transform.parent = pp._winnerLabel.transform;
			line.AddComponent<UILabel>();
			line.AddComponent<TweenAlpha>();
		}
		pp._winnerCoin = new List<WinnerCoin>();
		pp._winnerSuit = new List<WinnerSuit>();
		for( int i=0; i<5; i++ ) {
			GameObject coin = new GameObject("Coin" + i);
			coin.transform.parent = pp._winnerCoins.transform;
			pp._winnerCoin.Add(coin.AddComponent<WinnerCoin>());
			pp._winnerCoin[i]._isMe = pp._isMe;
			coin.SetActive(false);

			GameObject suit = new GameObject("Suit" + i);
			suit.transform.parent = pp._winnerCoins.transform;
			pp._winnerSuit.Add(suit.AddComponent<WinnerSuit>());
			pp._winnerSuit[i]._isMe = pp._isMe;
			suit.SetActive(false);
		}
	}

	/// <summary>
	/// The seats draw only from the frame after the scene starts, once every seat has run its own
	/// Start (PlayerPref.Init).
	/// </summary>
	IEnumerator Start() {
		if( PlayerManager.Instance._player == null ) {
			SceneManager.LoadScene("Loading");
			yield break;
		}

		ConnectionLost.Instance.Init();
		WaitingManager.Instance.Hide();

		_lbActions[0].text = StringDataManager.GetString("INGAME", "FOLD");
		_lbActions[1].text = StringDataManager.GetString("INGAME", "CHECK");
		_lbActions[2].text = StringDataManager.GetString("INGAME", "CALL");
		_lbActions[3].text = StringDataManager.GetString("INGAME", "RAISE");
		_lbActions[4].text = StringDataManager.GetString("INGAME", "ALLIN");
		_actionButtons.SetActive(false);
		_reserveButtons.SetActive(false);
		_emoSelect.SetActive(false);
		_made.gameObject.SetActive(false);
		_possible.gameObject.SetActive(false);
		_pot.SetActive(false);
		_cardStart.SetActive(false);

		yield return null;

		if( _info == null && GameInfoManager._gameInfo != null ) {
			SetResponse(GameInfoManager._gameInfo);
		}
	}

	//-------------------------------------------------------------------------------
	// game info
	//-------------------------------------------------------------------------------
	public void SetResponse( Api.GameInfo info ) {
		Api.GameInfo prev = _info;
		_info = info;

		Api.TablePlayer me = GetMe(info);
		int max = (info.seat_count == 5) ? 5 : 9;
		// Seated, the local player is drawn at the last position; standing up keeps the seats
		// where they were.
		int center = (me != null) ? me.seat_id : GameInfoManager._center_seat_id;

		if( prev != null ) {
			CheckLeft(prev, info);
		}

		if( prev == null || max != _max || center != GameInfoManager._center_seat_id ) {
			SetLayout(max, center);
			_mySeat = (me != null) ? me.seat_id : 0;
			ShowTable(info);
		}
		else {
			_mySeat = (me != null) ? me.seat_id : 0;
			bool gathered = IsBetting(prev.phase) && !info.phase.Equals(prev.phase);
			if( info.phase.Equals("blind") && !prev.phase.Equals("blind") ) {
				Deal(info);
			}
			else {
				if( gathered ) {
					Gather(info);
					TurnCards(info, true);
				}
				if( info.phase.Equals("show_down") && !prev.phase.Equals("show_down") ) {
					ShowDown(info);
				}
				else if( info.phase.Equals("end_match") && !prev.phase.Equals("end_match") ) {
					StartCoroutine(StartEndMatch(info));
				}
				else if( !gathered ) {
					Act(info);
				}
			}
		}

		SetEmptySeats(info);
		SetTurn(info, prev);
	}

	void SetLayout( int max, int center ) {
		_max = max;
		GameInfoManager._center_seat_id = center;
		_layout5.SetActive(max == 5);
		_layout9.SetActive(max == 9);
		_me.ClearAllCoroutine();
		foreach( Player p in Seats() ) {
			p.ClearAllCoroutine();
		}
	}

	/// <summary>
	/// Draws the table as it stands, without animations (first info, or a changed layout).
	/// </summary>
	void ShowTable( Api.GameInfo info ) {
		for( int i=0; i<info.players.Count; i++ ) {
			GetSeat(info.players[i].seat_id).SetPlayerJob(info, info.players[i], Player.AnimType.NONE);
		}

		_shownCards = info.community_cards.Count;
		for( int i=0; i<_cards.Length; i++ ) {
			if( i < _shownCards ) {
				SetCard(i, info.community_cards[i]);
				_cards[i].SetJob(AnimJob.AnimType.SHOW);
			}
			else {
				_cards[i].SetJob(AnimJob.AnimType.HIDE);
			}
		}

		long pot_total = PotTotal(info);
		_pot.SetActive(pot_total > 0);
		_pot.GetComponentInChildren<UILabel>().text = "$" + PokerUtil.ConvertDisplayNumber(pot_total);
		_potChipStack.Show(pot_total);

		if( InHand(GetMe(info)) ) {
			RefreshMyHands();
			CheckMade();
		}
	}

	/// <summary>
	/// A new hand: the table is cleared and the cards go round from the seat after the dealer; the
	/// blinds post their bets while they get theirs.
	/// </summary>
	void Deal( Api.GameInfo info ) {
		for( int i=0; i<_cards.Length; i++ ) {
			_cards[i].SetJob(AnimJob.AnimType.HIDE);
		}
		_shownCards = 0;
		_pot.SetActive(false);
		_made.gameObject.SetActive(false);
		_possible.gameObject.SetActive(false);
		DisableCardStack();

		List<Api.TablePlayer> order = new List<Api.TablePlayer>();
		for( int i=0; i<info.players.Count; i++ ) {
			Api.TablePlayer p = info.players[i];
			GetSeat(p.seat_id)._playerPref._needShowCard = false;
			if( p.play_status == 1 ) {
				order.Add(p);
			}
			else {
				GetSeat(p.seat_id).SetPlayerJob(info, p, Player.AnimType.NONE);
			}
		}
		order.Sort(delegate(Api.TablePlayer a, Api.TablePlayer b) {
			return DealOrder(a.seat_id, info) - DealOrder(b.seat_id, info);
		});

		for( int i=0; i<order.Count; i++ ) {
			Player.AnimType type = Player.AnimType.SHUFFLE;
			if( "s_blind".Equals(order[i].last_bet_action) ) {
				type = Player.AnimType.SHUFFLE_SB;
			}
			else if( "blind".Equals(order[i].last_bet_action) ) {
				type = Player.AnimType.SHUFFLE_BB;
			}
			GetSeat(order[i].seat_id).SetPlayerJob(info, order[i], type, i);
		}
	}

	int DealOrder( int seat_id, Api.GameInfo info ) {
		int n = seat_id - info.dealer_seat - 1;
		if( n < 0 ) {
			n += info.seat_count;
		}
		return n;
	}

	/// <summary>
	/// One action within a street: the seat that acted (prev_betting_seat) animates it, the others
	/// are drawn again from the info.
	/// </summary>
	void Act( Api.GameInfo info ) {
		for( int i=0; i<info.players.Count; i++ ) {
			Api.TablePlayer p = info.players[i];
			Player.AnimType type = Player.AnimType.NONE;
			if( p.seat_id == info.prev_betting_seat && IsBetting(info.phase) ) {
				if( "fold".Equals(p.last_bet_action) ) {
					type = Player.AnimType.FOLD;
				}
				else if( SFManager.BET_CHECK.Equals(p.last_bet_action) ) {
					type = Player.AnimType.CHECK;
				}
				else if( "call".Equals(p.last_bet_action) || SFManager.BET_BET.Equals(p.last_bet_action)
					|| SFManager.BET_RAISE.Equals(p.last_bet_action) || SFManager.BET_ALL_IN.Equals(p.last_bet_action) ) {
					type = Player.AnimType.BET;
				}
			}
			GetSeat(p.seat_id).SetPlayerJob(info, p, type);
		}
	}

	/// <summary>
	/// The street is over: every seat in the hand moves this street's bets (bet_log) to the pot; the
	/// last actor plays its action first. One rake sound plays for the table.
	/// </summary>
	void Gather( Api.GameInfo info ) {
		bool needSound = true;
		for( int i=0; i<info.players.Count; i++ ) {
			Api.TablePlayer p = info.players[i];
			Player.AnimType type = Player.AnimType.NONE;
			if( p.play_status == 1 || p.play_status == 2 ) {
				bool hasBet = p.bet_log != null && p.bet_log.Length > 0;
				if( p.seat_id == info.prev_betting_seat ) {
					if( "fold".Equals(p.last_bet_action) ) {
						type = hasBet ? Player.AnimType.GATHER_FOLD : Player.AnimType.GATHER_NOGATHER_FOLD;
					}
					else if( SFManager.BET_CHECK.Equals(p.last_bet_action) ) {
						type = hasBet ? Player.AnimType.GATHER_CHECK : Player.AnimType.GATHER_NOGATHER_CHECK;
					}
					else {
						type = Player.AnimType.GATHER_BET;
					}
				}
				else {
					type = hasBet ? Player.AnimType.GATHER : Player.AnimType.GATHER_NOGATHER_NONE;
				}
				GetSeat(p.seat_id).SetPlayerJob(info, p, type, 0, false, needSound && hasBet);
				needSound = needSound && !hasBet;
			}
			else {
				GetSeat(p.seat_id).SetPlayerJob(info, p, type);
			}
		}
	}

	/// <summary>
	/// Turns the community cards the info adds: the flop together, a turn or river card after the
	/// bets are gathered (late).
	/// </summary>
	void TurnCards( Api.GameInfo info, bool late ) {
		for( int i=_shownCards; i<info.community_cards.Count && i<_cards.Length; i++ ) {
			SetCard(i, info.community_cards[i]);
			if( i < 3 ) {
				_cards[i].SetJob(AnimJob.AnimType.FLOP);
			}
			else {
				_cards[i].SetJob(late ? AnimJob.AnimType.TURN_RIVER_LAKE : AnimJob.AnimType.TURN_RIVER);
			}
		}
		_shownCards = info.community_cards.Count;
		if( _shownCards >= 5 ) {
			_possible.gameObject.SetActive(false);
		}
	}

	void SetCard( int i, Api.Card c ) {
		_cards[i]._card = c;
		_cards[i]._front.spriteName = PokerUtil.GetCardName(c.suit, c.rank);
	}

	/// <summary>
	/// The hands still in are turned up, then each pot goes to its winners (seat ids): one pot is
	/// WINNER, several are the main and the side pots. The main pot's made hand glows once the
	/// cards are up.
	/// </summary>
	void ShowDown( Api.GameInfo info ) {
		bool needSound = true;
		for( int i=0; i<info.players.Count; i++ ) {
			Api.TablePlayer p = info.players[i];
			if( p.play_status == 1 && p.hands.Count >= 2 ) {
				Player seat = GetSeat(p.seat_id);
				seat.SetHand(p.hands[0].suit, p.hands[0].rank, p.hands[1].suit, p.hands[1].rank);
				seat._playerPref._needShowCard = !seat._isMe;
				seat.SetPlayerJob(info, p, Player.AnimType.SHOW_CARD, 0, false, needSound);
				needSound = false;
			}
		}

		for( int k=0; k<info.pot_results.Count; k++ ) {
			Api.PotResult pot = info.pot_results[k];
			Player.AnimType type = Player.AnimType.WINNER;
			if( info.pot_results.Count > 1 ) {
				type = (k == 0) ? Player.AnimType.WINNER_MAIN : Player.AnimType.WINNER_SIDE;
			}
			for( int w=0; w<pot.winners.Length; w++ ) {
				GetSeat(pot.winners[w]).SetPlayerJob(info, null, type, pot.won_chip_each, false, k == 0 && w == 0);
			}
		}

		if( info.pot_results.Count > 0 ) {
			StartCoroutine(StartShowDownGlow(info.pot_results[0]));
		}
	}

	/// <summary>
	/// Once the seats have turned their hands and paid the pots, lights the winners' cards in the
	/// made hand and dims the rest of the board.
	/// </summary>
	IEnumerator StartShowDownGlow( Api.PotResult pot ) {
		while( IsAnimating() ) {
			yield return null;
		}

		for( int w=0; w<pot.winners.Length; w++ ) {
			GetSeat(pot.winners[w]).SetGlow(pot.made_hand, pot.kicker);
		}
		for( int i=0; i<_shownCards; i++ ) {
			bool inHand = (pot.kicker != null && pot.kicker.rank == _cards[i]._card.rank && pot.kicker.suit == _cards[i]._card.suit);
			foreach( Api.Card c in pot.made_hand ) {
				inHand = inHand || (c.rank == _cards[i]._card.rank && c.suit == _cards[i]._card.suit);
			}
			_cards[i].SetJob(inHand ? AnimJob.AnimType.GLOW : AnimJob.AnimType.BLACK);
		}
	}

	/// <summary>
	/// The end comes once the seats have played the show down (the server may send both at once),
	/// and a frame after, when the made hand has lit.
	/// </summary>
	IEnumerator StartEndMatch( Api.GameInfo info ) {
		while( IsAnimating() ) {
			yield return null;
		}
		yield return null;
		EndMatch(info);
	}

	/// <summary>
	/// The hand is over: the winner effects go, the seats show their final chips and the board is
	/// cleared. A ring-table player left without chips is offered the buy-in again.
	/// </summary>
	void EndMatch( Api.GameInfo info ) {
		for( int i=0; i<info.players.Count; i++ ) {
			Player seat = GetSeat(info.players[i].seat_id);
			seat.SetPlayerJob(info, null, Player.AnimType.WINNER_HIDE);
			seat.SetPlayerJob(info, info.players[i], Player.AnimType.NONE);
		}
		for( int i=0; i<_cards.Length; i++ ) {
			_cards[i].SetJob(AnimJob.AnimType.HIDE);
		}
		_shownCards = 0;
		_pot.SetActive(false);
		_cardStart.SetActive(false);
		_made.gameObject.SetActive(false);
		_possible.gameObject.SetActive(false);

		Api.TablePlayer me = GetMe(info);
		if( me != null && me.inhand_chip == 0 && info.game_type.Equals("ring_table") ) {
			PlayerManager.Instance._isAllInBuyIntoPopup = true;
			PopupManager.Instance.SetPopup(PopupManager.PopupType.BuyIntoGame, me.seat_id);
		}
	}

	/// <summary>
	/// Players of the previous info who are gone: the local player stood up (SITUP), another left
	/// the seat (LEAVE).
	/// </summary>
	void CheckLeft( Api.GameInfo prev, Api.GameInfo info ) {
		for( int i=0; i<prev.players.Count; i++ ) {
			Api.TablePlayer op = prev.players[i];
			bool found = false;
			for( int j=0; j<info.players.Count; j++ ) {
				found = found || (info.players[j].seat_id == op.seat_id && info.players[j].user_id == op.user_id);
			}
			if( found ) {
				continue;
			}
			if( op.user_id == PlayerManager.Instance._player.user_id ) {
				_me.SetPlayerJob(prev, op, Player.AnimType.SITUP);
			}
			else {
				GetSeat(op.seat_id).SetPlayerJob(prev, op, Player.AnimType.LEAVE);
			}
		}
	}

	// Seats nobody sits in show their join or invite button, once their last animation is over.
	void SetEmptySeats( Api.GameInfo info ) {
		Player[] seats = Seats();
		for( int pos=0; pos<seats.Length; pos++ ) {
			bool used = false;
			for( int i=0; i<info.players.Count; i++ ) {
				used = used || GetSeat(info.players[i].seat_id) == seats[pos];
			}
			if( !used && !seats[pos]._isJobWorking ) {
				seats[pos].Disable();
			}
		}
	}

	/// <summary>
	/// Starts the timer of the seat to act (the local player's buttons come with it, PlayerPref) and
	/// stops the others'. Out of the hand, a reserved action is dropped.
	/// </summary>
	void SetTurn( Api.GameInfo info, Api.GameInfo prev ) {
		Player turn = null;
		if( IsBetting(info.phase) && info.betting_seat > 0 ) {
			turn = GetSeat(info.betting_seat);
		}

		foreach( Player p in Seats() ) {
			if( p != turn && p._playerPref._gauge.activeSelf ) {
				p._playerPref.HideTimer();
			}
		}
		if( _me != turn ) {
			if( _me._playerPref._gauge.activeSelf ) {
				_me._playerPref.HideTimer();
			}
			if( _isMyTurn ) {
				FinishTurn();
			}
		}

		bool inHand = InHand(GetMe(info));
		_reserveButtons.SetActive(inHand && turn != null && turn != _me);
		if( !inHand ) {
			_reserved = string.Empty;
			_markFold.SetActive(false);
			_markCall.SetActive(false);
		}

		if( turn != null && (prev == null || prev.betting_seat != info.betting_seat || !prev.phase.Equals(info.phase)) ) {
			StartCoroutine(StartTurn(turn, info));
		}
	}

	/// <summary>
	/// The timer (and the local player's buttons) shows once the seats have played what came
	/// before (the deal, the bets, the gathering), with the time left counted from the info.
	/// </summary>
	IEnumerator StartTurn( Player turn, Api.GameInfo info ) {
		float waited = 0f;
		while( IsAnimating() ) {
			yield return null;
			waited += Time.deltaTime;
		}
		// A later info may have passed the turn on meanwhile.
		if( _info.betting_seat == info.betting_seat && _info.phase.Equals(info.phase) ) {
			turn._playerPref.ShowBetTimer(info.betting_time - (long)(waited * 1000), info.betting_time);
		}
	}

	bool IsAnimating() {
		foreach( Player p in Seats() ) {
			if( p._isJobWorking ) {
				return true;
			}
		}
		return _me._isJobWorking;
	}

	//-------------------------------------------------------------------------------
	// seats
	//-------------------------------------------------------------------------------
	Player[] Seats() {
		return (_max == 5) ? _seats5 : _seats9;
	}

	/// <summary>
	/// The local player's seat is its own; the others sit around it (PokerUtil.GetPosition).
	/// </summary>
	Player GetSeat( int seat_id ) {
		if( _mySeat > 0 && seat_id == _mySeat ) {
			return _me;
		}
		return Seats()[PokerUtil.GetPosition(seat_id, _max)];
	}

	Api.TablePlayer GetMe( Api.GameInfo info ) {
		for( int i=0; i<info.players.Count; i++ ) {
			if( info.players[i].user_id == PlayerManager.Instance._player.user_id ) {
				return info.players[i];
			}
		}
		return null;
	}

	bool InHand( Api.TablePlayer p ) {
		return p != null && p.play_status == 1 && p.hands.Count >= 2;
	}

	bool IsBetting( string phase ) {
		return phase.Equals("blind_bet") || phase.Equals("flop_bet") || phase.Equals("turn_bet") || phase.Equals("river_bet");
	}

	long PotTotal( Api.GameInfo info ) {
		long total = 0;
		for( int i=0; i<info.pots.Count; i++ ) {
			total += info.pots[i].bet_amount;
		}
		return total;
	}

	//-------------------------------------------------------------------------------
	// called by the seats and the cards
	//-------------------------------------------------------------------------------
	/// <summary>
	/// isShowDown hides every action label; a new street keeps only the folds and all-ins.
	/// </summary>
	public void CheckHideActionLabel( bool isShowDown ) {
		List<Player> seats = new List<Player>(Seats());
		seats.Add(_me);
		foreach( Player p in seats ) {
			if( isShowDown || !("fold".Equals(p._curLastAction) || "all_in".Equals(p._curLastAction)) ) {
				p.ShowBet("none", 0, string.Empty);
			}
		}
	}

	/// <summary>
	/// Shows the local player's best hand from its hole cards and the cards turned so far, and
	/// lights the cards it is made of.
	/// </summary>
	public void CheckMade() {
		Api.TablePlayer me = GetMe(_info);
		if( !InHand(me) ) {
			_made.gameObject.SetActive(false);
			return;
		}

		List<Api.Card> cards = new List<Api.Card>(me.hands);
		for( int i=0; i<_shownCards; i++ ) {
			cards.Add(_info.community_cards[i]);
		}
		int kicker;
		List<Api.Card> made;
		int rank = Evaluate(cards, out made, out kicker);
		_made.Show(HAND_NAMES[rank], made, kicker);

		_me.SetCardsNormal();
		if( rank > 0 ) {
			_me.SetGlow(made, null);
		}
	}

	/// <summary>
	/// street is the street just turned (0 flop, 1 turn). Shows the best hand from a straight up that one
	/// more card could make, with the ranks or the suit that make it.
	/// </summary>
	public void CheckPossible( int street ) {
		Api.TablePlayer me = GetMe(_info);
		_possible.gameObject.SetActive(false);
		if( !InHand(me) || _info.community_cards.Count < 3 + street ) {
			return;
		}

		List<Api.Card> known = new List<Api.Card>(me.hands);
		known.AddRange(_info.community_cards.GetRange(0, 3 + street));
		int kicker;
		List<Api.Card> made;
		int cur = Evaluate(known, out made, out kicker);

		int best = -1;
		List<Api.Card> outs = new List<Api.Card>();
		for( int rank=2; rank<=14; rank++ ) {
			for( int suit=0; suit<4; suit++ ) {
				if( known.Exists(delegate(Api.Card c) { return c.rank == rank && c.suit == suit; }) ) {
					continue;
				}
				Api.Card card = new Api.Card();
				card.rank = rank;
				card.suit = suit;
				List<Api.Card> next = new List<Api.Card>(known);
				next.Add(card);
				int r = Evaluate(next, out made, out kicker);
				if( r <= cur || r < 4 || r > 7 || r < best ) {
					continue;
				}
				if( r > best ) {
					best = r;
					outs.Clear();
				}
				outs.Add(card);
			}
		}
		if( best < 0 ) {
			return;
		}

		List<string> ranks = new List<string>();
		foreach( Api.Card c in outs ) {
			string s = PokerUtil.GetRankPossible(c.rank - 1);
			if( !ranks.Contains(s) ) {
				ranks.Add(s);
			}
		}
		if( best == 7 ) {
			_possible.Show("FOUR OF A KIND", ranks[0]);
		}
		else if( best == 6 ) {
			_possible.Show("FULLHOUSE", ranks[0], ranks.Count > 1 ? ranks[1] : string.Empty);
		}
		else if( best == 5 ) {
			_possible.Show("FLUSH", PokerUtil.GetCardName(outs[0].suit, 2).Substring(0, 1));
		}
		else {
			_possible.Show("STRAIGHT", ranks[0], ranks.Count > 1 ? ranks[1] : string.Empty);
		}
	}

	/// <summary>
	/// Hand rank 0 (high card) to 9 (royal flush) of the best five of cards; made gets the cards the
	/// hand is named by and kicker the best other rank (0 when none counts).
	/// </summary>
	int Evaluate( List<Api.Card> cards, out List<Api.Card> made, out int kicker ) {
		kicker = 0;
		List<Api.Card> sorted = new List<Api.Card>(cards);
		sorted.Sort(delegate(Api.Card a, Api.Card b) { return b.rank - a.rank; });

		for( int s=0; s<4; s++ ) {
			List<Api.Card> suited = sorted.FindAll(delegate(Api.Card c) { return c.suit == s; });
			if( suited.Count >= 5 ) {
				made = Straight(suited);
				if( made != null ) {
					return (made[0].rank == 14) ? 9 : 8;
				}
			}
		}

		// Groups of equal rank, the biggest (then highest) first.
		List<List<Api.Card>> groups = new List<List<Api.Card>>();
		foreach( Api.Card c in sorted ) {
			List<Api.Card> g = groups.Find(delegate(List<Api.Card> x) { return x[0].rank == c.rank; });
			if( g == null ) {
				g = new List<Api.Card>();
				groups.Add(g);
			}
			g.Add(c);
		}
		groups.Sort(delegate(List<Api.Card> a, List<Api.Card> b) {
			return (a.Count != b.Count) ? b.Count - a.Count : b[0].rank - a[0].rank;
		});

		if( groups[0].Count == 4 ) {
			made = groups[0];
			kicker = Kicker(groups, 1);
			return 7;
		}
		if( groups[0].Count == 3 && groups.Count > 1 && groups[1].Count >= 2 ) {
			made = new List<Api.Card>(groups[0]);
			made.AddRange(groups[1].GetRange(0, 2));
			return 6;
		}
		for( int s=0; s<4; s++ ) {
			List<Api.Card> suited = sorted.FindAll(delegate(Api.Card c) { return c.suit == s; });
			if( suited.Count >= 5 ) {
				made = suited.GetRange(0, 5);
				return 5;
			}
		}
		made = Straight(sorted);
		if( made != null ) {
			return 4;
		}
		if( groups[0].Count == 3 ) {
			made = groups[0];
			kicker = Kicker(groups, 1);
			return 3;
		}
		if( groups[0].Count == 2 && groups.Count > 1 && groups[1].Count == 2 ) {
			made = new List<Api.Card>(groups[0]);
			made.AddRange(groups[1]);
			kicker = Kicker(groups, 2);
			return 2;
		}
		made = groups[0];
		if( groups[0].Count == 2 ) {
			kicker = Kicker(groups, 1);
			return 1;
		}
		return 0;
	}

	int Kicker( List<List<Api.Card>> groups, int from ) {
		int rank = 0;
		for( int i=from; i<groups.Count; i++ ) {
			if( groups[i][0].rank > rank ) {
				rank = groups[i][0].rank;
			}
		}
		return rank;
	}

	/// <summary>
	/// The highest five cards in a row among cards sorted high to low (an ace also ends 5-4-3-2-A),
	/// or null.
	/// </summary>
	List<Api.Card> Straight( List<Api.Card> sorted ) {
		List<Api.Card> run = new List<Api.Card>();
		List<Api.Card> cards = new List<Api.Card>(sorted);
		if( sorted[0].rank == 14 ) {
			Api.Card low = new Api.Card();
			low.rank = 1;
			low.suit = sorted[0].suit;
			cards.Add(low);
		}
		foreach( Api.Card c in cards ) {
			if( run.Count > 0 && run[run.Count - 1].rank == c.rank ) {
				continue;
			}
			if( run.Count > 0 && run[run.Count - 1].rank != c.rank + 1 ) {
				run.Clear();
			}
			run.Add(c.rank == 1 ? sorted[0] : c);
			if( run.Count == 5 ) {
				return run;
			}
		}
		return null;
	}

	public void DealerAction( string action ) {
		_dealerAni.namePrefix = "dealer_" + action + "_";
		_dealerAni.frameIndex = 0;
	}

	/// <summary>
	/// Puts the local player's hole cards on its card sprites (the turned ones and the hand kept for
	/// the show down glow).
	/// </summary>
	public void RefreshMyHands() {
		Api.TablePlayer me = GetMe(_info);
		if( !InHand(me) ) {
			return;
		}
		for( int i=0; i<2; i++ ) {
			string name = PokerUtil.GetCardName(me.hands[i].suit, me.hands[i].rank);
			_me._sprCards[i].spriteName = name;
			_me._mycardRotatedInside[i].spriteName = name;
		}
		_me.SetHand(me.hands[0].suit, me.hands[0].rank, me.hands[1].suit, me.hands[1].rank);
	}

	/// <summary>
	/// Where a seat's left or right hole card lies, in the table's space.
	/// </summary>
	public Vector2 GetCardPosition( Player p, bool isLeft ) {
		Transform seat = p._isMe ? p.transform.parent : p.transform;
		Vector2 v = new Vector2();
		v.x = seat.localPosition.x + p._card.transform.localPosition.x + (isLeft ? -10f : 10f);
		v.y = seat.localPosition.y + p._card.transform.localPosition.y;
		return v;
	}

	/// <summary>
	/// Flies throw card idx from the deck to v, tilted to its side, and takes it away on arrival.
	/// </summary>
	public void CardThrow( Vector2 v, int idx, bool isLeft, float duration ) {
		GameObject card = _cardThrows[idx];
		card.transform.localEulerAngles = new Vector3(0f, 0f, isLeft ? 10f : -10f);
		TweenPosition tp = card.GetComponent<TweenPosition>();
		tp.from = _cardStart.transform.localPosition;
		tp.to = new Vector3(v.x, v.y, 0f);
		tp.duration = duration;
		tp.delay = 0f;
		tp.ResetToBeginning();
		tp.PlayForward();
		StartCoroutine(StartHideThrow(card, duration));
	}

	IEnumerator StartHideThrow( GameObject card, float duration ) {
		yield return new WaitForSeconds(duration);
		card.SetActive(false);
	}

	public void DisableCardStack() {
		for( int i=0; i<_cardStack.Length; i++ ) {
			_cardStack[i].enabled = false;
		}
	}

	//-------------------------------------------------------------------------------
	// the local player's turn
	//-------------------------------------------------------------------------------
	public void ShowActionButtons() {
		_isMyTurn = true;
		long call = CallAmount();
		_reserveButtons.SetActive(false);
		_actionButtons.SetActive(true);
		_btnCheck.SetActive(call == 0);
		_btnCall.SetActive(call > 0);
		_lbCall.text = "$" + PokerUtil.ConvertDisplayNumber(call);
	}

	public void FinishTurn() {
		_isMyTurn = false;
		_actionButtons.SetActive(false);
	}

	/// <summary>
	/// The choice made before the turn: "fold" checks when that is free and folds otherwise, "call"
	/// checks or calls.
	/// </summary>
	public void DoReservedAction() {
		if( string.IsNullOrEmpty(_reserved) ) {
			return;
		}
		string reserved = _reserved;
		_reserved = string.Empty;
		_markFold.SetActive(false);
		_markCall.SetActive(false);

		long call = CallAmount();
		if( call == 0 ) {
			SendAction(SFManager.BET_CHECK, 0);
		}
		else if( reserved.Equals("fold") ) {
			SendAction("fold", 0);
		}
		else {
			SendAction("call", call);
		}
	}

	// The highest bet of the street.
	long MaxBet() {
		long max = 0;
		for( int i=0; i<_info.players.Count; i++ ) {
			if( _info.players[i].bet_amount > max ) {
				max = _info.players[i].bet_amount;
			}
		}
		return max;
	}

	// Chips the local player adds to match the highest bet, at most all it holds.
	long CallAmount() {
		Api.TablePlayer me = GetMe(_info);
		long call = MaxBet() - me.bet_amount;
		return (call > me.inhand_chip) ? me.inhand_chip : call;
	}

	/// <summary>
	/// The action goes through the local seat: Player.BetAnimation knocks a check, or shows the
	/// bet and sends it (Player.StartMyAction) from the seat's bet after it, the bet it already had
	/// out and the highest bet. amount is the chips added. The timer stops and the buttons go.
	/// </summary>
	public void SendAction( string type, long amount ) {
		long floor_amt = (amount > 0) ? GetMe(_info).bet_amount : 0;
		_me.BetAnimation(type, floor_amt + amount, floor_amt, MaxBet(), _info.phase);
		_me._playerPref.HideTimer();
		FinishTurn();
	}

	public void OnButton( GameObject obj ) {
		if( !ButtonManager.Instance.CanClick(false) ) {
			return;
		}

		if( obj.name.Equals("Fold") ) {
			SendAction("fold", 0);
		}
		else if( obj.name.Equals("Check") ) {
			SendAction(SFManager.BET_CHECK, 0);
		}
		else if( obj.name.Equals("Call") ) {
			SendAction("call", CallAmount());
		}
		else if( obj.name.Equals("Raise") ) {
			PopupManager.Instance.SetPopup(PopupManager.PopupType.Raise);
		}
		else if( obj.name.Equals("AllIn") ) {
			SendAction(SFManager.BET_ALL_IN, GetMe(_info).inhand_chip);
		}
		else if( obj.name.Equals("ReserveFold") || obj.name.Equals("ReserveCall") ) {
			string r = obj.name.Equals("ReserveFold") ? "fold" : "call";
			_reserved = _reserved.Equals(r) ? string.Empty : r;
			_markFold.SetActive(_reserved.Equals("fold"));
			_markCall.SetActive(_reserved.Equals("call"));
		}
		else if( obj.name.Equals("Chat") ) {
			PopupManager.Instance.SetPopup(PopupManager.PopupType.GameChat);
		}
		else if( obj.name.Equals("Options") ) {
			PopupManager.Instance.SetPopup(PopupManager.PopupType.RoomOptions);
		}
	}

	//-------------------------------------------------------------------------------
	// chat and emoticons
	//-------------------------------------------------------------------------------
	/// <summary>
	/// A chat line shows in its seat's bubble; a spectator's (no seat) is not shown.
	/// </summary>
	public void SetResponse( Api.InGameChatResponse res ) {
		for( int i=0; i<_info.players.Count; i++ ) {
			if( _info.players[i].seat_id == res.seat_id ) {
				GetSeat(res.seat_id).ShowBubble(res.msg);
			}
		}
	}

	/// <summary>
	/// Opens the emoticon picker at a seat's place (-1: the local player's seat) of a max-seat
	/// layout; needAnim pops it up.
	/// </summary>
	public void ShowEmoSelect( int seat_id, int max, bool needAnim ) {
		_emoSeatId = seat_id;
		_isEmoSelectOn = true;

		Transform seat = _me.transform.parent;
		if( seat_id >= 0 ) {
			seat = ((max == 5) ? _players5 : _players9)[seat_id].transform.parent;
		}
		_emoSelect.transform.localPosition = seat.localPosition;
		_emoSelect.SetActive(true);

		if( needAnim ) {
			TweenScale ts = _emoSelect.GetComponent<TweenScale>();
			ts.ResetToBeginning();
			ts.PlayForward();
		}
	}

	public void HideEmoSelect() {
		_isEmoSelectOn = false;
		_emoSelect.SetActive(false);
	}

	/// <summary>
	/// A tapped emoticon (the button is named after its key) goes to the table as a chat line.
	/// </summary>
	public void OnEmo( GameObject obj ) {
		if( !ButtonManager.Instance.CanClick(false) ) {
			return;
		}
		SFManager.Instance.InGameChat("&emo:" + obj.name);
		HideEmoSelect();
	}
}
