/*
 * Drives one seat's display at a card table: nickname, chip count, bet pill, hole cards,
 * last-action badge, winner effects, profile photo and chat bubble. Callers queue Job records
 * through SetPlayerJob. A single coroutine, StartJob, drains that queue oldest first: it refreshes
 * the seat from the job's player snapshot via SetPlayer, then awaits the animation chosen by
 * AnimType, so jobs never overlap. Init captures the resting and target positions used by the
 * tweens, and SetPlayerJob and SetPlayer run it lazily on first use. _isMe switches between the
 * local user's layout (rotated bottom cards, background) and other seats (card backs that fly to a
 * fold target), and much of the shared UI lives on _playerPref and the Game singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Player : MonoBehaviour
{

	//Side cards
	public PlayerPref _playerPref;
	public GameObject _dealer;
	public GameObject _card; // Default back card, player action
	public GameObject _betting;
	public GameObject _chip;
	public GameObject _bettingFloor;
	public UISprite[] _sprCards;

	/// <summary>
	/// Resting local positions of the two card-back sprites, recorded by Init only for seats where
	/// _isMe is false; for the local seat this stays null.
	/// </summary>
	private Vector3[] _sprCardsStart;

	//Bottom Cards
	public GameObject[] _mycardRotated;
	public UISprite[] _mycardRotatedInside;

	//My chip
	public GameObject _inhand_chip;
	/// <summary>
	/// Chip amount currently shown on the in-hand label. SetPlayerInfo sets it from each snapshot,
	/// and StartWinnerAnim adds won chips to it so the label rises before the next snapshot
	/// arrives.
	/// </summary>
	private long _inhand_money = 0;
	public GameObject _nick;

	//Box Props
	public bool _isInit = false;
	/// <summary>
	/// Compared with Game._instance._emoSeatId in ShowBubble; nothing in this class assigns it.
	/// </summary>
	public int _seat_id;
	/// <summary>
	/// Seat number of the player currently shown. SetPlayer copies it from the snapshot and Disable
	/// resets it to 0, and it is compared with the betting seats to decide on badge animations.
	/// </summary>
	public int _seat;
	public bool _isMe;
	public bool _isLastPos;
	/// <summary>
	/// Resting local position of the bet pill, read from _betting when Init runs, so Init has to
	/// run while the pill is still at its rest spot.
	/// </summary>
	public Vector3 _oriPos;
	/// <summary>
	/// Where a bet pill starts its slide (see GetBetStartPos), where gathered chips end
	/// (GetGatherPos), and the center pot expressed in _p_pot's space (GetCPotPos); all three are
	/// computed once in Init.
	/// </summary>
	public Vector3 _betStartPos;
	public Vector3 _potPos;
	public Vector3 _c_potPos;
	public long _bet_amount;
	public string _last_action;
	public GameObject _myBG;

	/// <summary>
	/// Action string last drawn by ShowBet; used to skip redrawing a repeated call or check.
	/// </summary>
	public string _curLastAction;

	public ChipStack _chipStack;
	/// <summary>
	/// Direction passed to Game.DealerAction for every card dealt to this seat, worked out once in
	/// Init from hierarchy names (see GetDealerAction).
	/// </summary>
	public string _dealerAction;
	/// <summary>
	/// Handles kept so that the running bubble coroutine and the job runner can be stopped with
	/// StopCoroutine.
	/// </summary>
	private System.Collections.IEnumerator _crShowBubble;
	private System.Collections.IEnumerator _crJob;

	/// <summary>
	/// Set true when any SHUFFLE, SHUFFLE_SB or SHUFFLE_BB job starts, and false near the end of
	/// StartShuffle.
	/// </summary>
	public bool _isShufflePlaying = false;
	/// <summary>
	/// Job kinds that StartJob dispatches on. NONE, SKIP, SHUFFLE_SHOWCARD_L and SHUFFLE_SHOWCARD_R
	/// have no branch there, so such a job only refreshes the seat through SetPlayer (when it
	/// carries a player) and is then dequeued.
	/// </summary>
	public enum AnimType
	{
		NONE,
		SKIP,
		SHUFFLE, SHUFFLE_SB, SHUFFLE_BB, SHUFFLE_SHOWCARD_L, SHUFFLE_SHOWCARD_R, //SHUFFLE
		BET, CHECK, SHOWDOWN_NONE, GATHER_NOGATHER_NONE, GATHER_NOGATHER_FOLD, GATHER_NOGATHER_CHECK, GATHER, GATHER_BET, GATHER_FOLD, GATHER_CHECK, //BET, CHECK, RAKE
		FOLD, // FOLD
		GATHER_SITUP, SITUP, LEAVE, // SITOUT
		SHOW_CARD, SHOW_CARD_LAKE, // Single show card
		WINNER, WINNER_MAIN, WINNER_SIDE, WINNER_HIDE,
		TOURNAMENT_WIN
	};

	/// <summary>
	/// One queued request. value is read according to animType: the deal-order index for the
	/// shuffle kinds, the chips won for the winner kinds, and the reveal flag (0 means flip) for
	/// the show-card kinds.
	/// </summary>
	public class Job
	{
		public Api.GameInfo gameInfo;
		public Api.TablePlayer player;
		public AnimType animType;
		public long value = 0;
		public bool skipAnim;
		public bool needSound;
	}

	/// <summary>
	/// FIFO of pending jobs. Init creates it, and ClearJobList and ClearAllCoroutine replace it
	/// with a new empty list instead of clearing it.
	/// </summary>
	private List<Job> _joblist;
	/// <summary>
	/// True while a StartJob runner is draining the queue; SetPlayerJob checks it so that at most
	/// one runner is started.
	/// </summary>
	public bool _isJobWorking = false;

	/// <summary>
	/// Seconds left before the chat bubble hides; Update counts it down, and StartShowBubble sets
	/// it to WAITTIME (2 seconds).
	/// </summary>
	private float _curTime = 0f;
	private float WAITTIME = 2f;

	/// <summary>
	/// Captures positions and prepares the card-back tweens; _betting must still be at rest when
	/// this runs because _oriPos is read from it.
	/// </summary>
	public void Init ()
	{
		_isInit = true;

		_oriPos = _betting.transform.localPosition;
		_betStartPos = GetBetStartPos();
		_potPos = GetGatherPos();
		_c_potPos = GetCPotPos();

		_dealerAction = GetDealerAction();

		_joblist = new List<Job>();

		// Other seats' card backs are set to slide from their resting spot to the fold target over
		// 0.5 s while fading from 1 to 0 over 0.3 s; ResetToBeginning leaves them in the start
		// pose, fully visible at rest.
		if( !_isMe )
		{
			_sprCardsStart = new Vector3[2];
			for(int i = 0;i < 2;i++)
			{
				_sprCardsStart[i] = _sprCards[i].transform.localPosition;
				_sprCards[i].GetComponent<TweenPosition>().from = _sprCardsStart[i];
				_sprCards[i].GetComponent<TweenPosition>().to = GetCardStartPos();
				_sprCards[i].GetComponent<TweenPosition>().duration = 0.5f;
				_sprCards[i].GetComponent<TweenPosition>().ResetToBeginning();

				_sprCards[i].GetComponent<TweenAlpha>().duration = 0.3f;
				_sprCards[i].GetComponent<TweenAlpha>().delay = 0;
				_sprCards[i].GetComponent<TweenAlpha>().from = 1;
				_sprCards[i].GetComponent<TweenAlpha>().to = 0;
				_sprCards[i].GetComponent<TweenAlpha>().ResetToBeginning();
			}
		}
	}



	/// <summary>
	/// Adds one job to the end of the queue. Jobs added while a runner is active are picked up by
	/// that same runner, because StartJob checks the list count again after each job.
	/// </summary>
	public void SetPlayerJob (Api.GameInfo gameInfo, Api.TablePlayer p, AnimType animType, long value = 0, bool skipAnim = false, bool needSound = false)
	{
		if( !_isInit )
		{
			Init();
		}

		Job job = new Job();
		job.gameInfo = gameInfo;
		job.player = p;
		job.animType = animType;
		job.value = value;
		job.skipAnim = skipAnim;
		job.needSound = needSound;

		_joblist.Add( job );

		// A runner is started only when none is active and the component still exists (a destroyed
		// component compares equal to null). A job queued while the seat is inactive stays in the
		// list until a later call finds the seat active.
		if( !_isJobWorking && this != null)
		{
			// The local seat checks its own GameObject, while other seats check their parent's,
			// before calling StartCoroutine, which cannot run on an inactive object.
			if( _isMe )
			{
				if( gameObject.activeInHierarchy )
				{
					_crJob = StartJob();
					StartCoroutine( _crJob );
				}
			}
			else if( transform.parent.gameObject.activeInHierarchy )
			{
				_crJob = StartJob();
				StartCoroutine( _crJob );
			}
		}
	}

	/// <summary>
	/// Runs jobs one at a time. The head job stays in the list while its animation plays and is
	/// removed only afterwards, so the while condition keeps the loop going until the list is
	/// empty. Branches that call StartCoroutine without yielding start side animations in parallel
	/// with the awaited one.
	/// </summary>
	private System.Collections.IEnumerator StartJob()
	{
		_isJobWorking = true;

		while( _joblist.Count > 0 )
		{
			Job job = _joblist[0];

			if( job.player != null )
			{
				SetPlayer(job.gameInfo, job.player);
			}

			// For a bet, amt is the newest bet_log entry and floor_amt is the sum of the earlier
			// ones. For example, bet_log [100, 200, 400] gives amt 400 and floor_amt 300, and the
			// pill then shows 700 while the floor pill shows 300. A null or empty log leaves both
			// at 0, and StartBetAnimation then only waits 0.2 s.
			if( job.animType == AnimType.BET )
			{
				long amt = 0;
				long floor_amt = 0;
				long[] bet_log = job.player.bet_log;
				if( bet_log != null && bet_log.Length > 0 )
				{
					amt = bet_log[bet_log.Length - 1];
					
					if( bet_log.Length > 1 )
					{
						for(int i = 0;i < bet_log.Length - 1;i++)
						{
							floor_amt += bet_log[i];
						}
					}
				}
				yield return StartBetAnimation(0.2f, 0,0, job.player.last_bet_action, amt, floor_amt, 0, string.Empty);
			}
			else if( job.animType == AnimType.CHECK )
			{
				yield return StartCheckAnimation(0.2f, 0.2f);
			}
			else if( job.animType == AnimType.SHOWDOWN_NONE)
			{
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				yield return new WaitForSeconds(0.2f);
				yield return new WaitForSeconds(0.2f);
			}
			else if( job.animType == AnimType.GATHER_NOGATHER_NONE )
			{
				yield return StartCoroutine(StartBetAnimation(0.2f, 0,0.3f, string.Empty, 0,0,0, string.Empty));
				yield return StartGatherAnimation(0.4f, 0.2f, 0,0,0, false, true);
			}
			else if( job.animType == AnimType.GATHER_NOGATHER_FOLD )
			{
				// The fold animation starts without being awaited, so the cards fly off during the
				// same 1.1 s pause as GATHER_NOGATHER_NONE.
				StartCoroutine( StartFoldAnimation(job.gameInfo.phase) );
				yield return StartCoroutine(StartBetAnimation(0.2f, 0,0.3f, string.Empty, 0,0,0, string.Empty));
				yield return StartGatherAnimation(0.4f, 0.2f, 0,0,0, false, true);
			}
			else if( job.animType == AnimType.GATHER_NOGATHER_CHECK )
			{
				StartCoroutine(StartCheckAnimation(0.2f, 0.6f));
				yield return StartCoroutine(StartBetAnimation(0.2f, 0,0.3f, string.Empty, 0,0,0, string.Empty));
				yield return StartGatherAnimation(0.4f, 0.2f, 0,0,0, false, true);
			}
			else if( job.animType == AnimType.GATHER )
			{
				long amt = 0;
				long floor_amt = 0;
				long[] bet_log = job.player.bet_log;
				if( bet_log != null && bet_log.Length > 0 )
				{
					amt = bet_log[bet_log.Length - 1];

					if( bet_log.Length > 1 )
					{
						for(int i = 0;i < bet_log.Length - 1;i++)
						{
							floor_amt += bet_log[i];
						}
					}
				}

				// pot_total is the sum of bet_amount over every pot. For example, pots of 500 and
				// 120 give 620, which StartGatherAnimation writes on the center pot label; an
				// empty pot list gives 0 and hides the center pot.
				long pot_total = 0;
				for(int i = 0;i < job.gameInfo.pots.Count;i++)
				{
					pot_total += job.gameInfo.pots[i].bet_amount;
				}

				yield return StartCoroutine(StartBetAnimation(0.2f, 0,0.3f, string.Empty, 0,0,0, string.Empty));
				yield return StartGatherAnimation(0.4f, 0.2f, amt, floor_amt, pot_total, job.needSound);
			}
			else if( job.animType == AnimType.GATHER_BET )
			{
				long amt = 0;
				long floor_amt = 0;
				long[] bet_log = job.player.bet_log;
				if( bet_log != null && bet_log.Length > 0 )
				{
					amt = bet_log[bet_log.Length - 1];

					if( bet_log.Length > 1 )
					{
						for(int i = 0;i < bet_log.Length - 1;i++)
						{
							floor_amt += bet_log[i];
						}
					}
				}

				long pot_total = 0;
				for(int i = 0;i < job.gameInfo.pots.Count;i++)
				{
					pot_total += job.gameInfo.pots[i].bet_amount;
				}

				// Unlike GATHER, this passes the real last action and amounts to
				// StartBetAnimation, so the pill animates in and then slides to the pot.
				yield return StartCoroutine(StartBetAnimation(0.2f, 0,0.3f, job.player.last_bet_action, amt, floor_amt, 0, string.Empty));
				yield return StartGatherAnimation(0.4f, 0.2f, amt, floor_amt, pot_total, job.needSound);
			}
			else if( job.animType == AnimType.GATHER_FOLD )
			{
				StartCoroutine( StartFoldAnimation(job.gameInfo.phase) );
				yield return StartCoroutine(StartBetAnimation(0.2f, 0,0.3f, string.Empty, 0,0,0, string.Empty));

				// Computed after the bet wait, but from the same job snapshot, so the amounts
				// match what GATHER computes.
				long amt = 0;
				long floor_amt = 0;
				long[] bet_log = job.player.bet_log;
				if( bet_log != null && bet_log.Length > 0 )
				{
					amt = bet_log[bet_log.Length - 1];
					
					if( bet_log.Length > 1 )
					{
						for(int i = 0;i < bet_log.Length - 1;i++)
						{
							floor_amt += bet_log[i];
						}
					}
				}
				
				long pot_total = 0;
				for(int i = 0;i < job.gameInfo.pots.Count;i++)
				{
					pot_total += job.gameInfo.pots[i].bet_amount;
				}

				yield return StartGatherAnimation(0.4f, 0.2f, amt, floor_amt, pot_total, job.needSound);
			}
			else if( job.animType == AnimType.GATHER_CHECK )
			{
				long amt = 0;
				long floor_amt = 0;
				long[] bet_log = job.player.bet_log;
				if( bet_log != null && bet_log.Length > 0 )
				{
					amt = bet_log[bet_log.Length - 1];
					
					if( bet_log.Length > 1 )
					{
						for(int i = 0;i < bet_log.Length - 1;i++)
						{
							floor_amt += bet_log[i];
						}
					}
				}

				long pot_total = 0;
				for(int i = 0;i < job.gameInfo.pots.Count;i++)
				{
					pot_total += job.gameInfo.pots[i].bet_amount;
				}
				// The check knock starts in parallel; the queue waits only for the zero-amount bet
				// pause and the gather.
				StartCoroutine(StartCheckAnimation(0.2f, 0.6f));
				yield return StartCoroutine(StartBetAnimation(0.2f, 0,0.3f, string.Empty, 0,0,0, string.Empty));
				yield return StartGatherAnimation(0.4f, 0.2f, amt, floor_amt, pot_total, job.needSound);
			}
			else if( job.animType == AnimType.SHUFFLE )
			{
				// total counts players whose play_status is 1, and job.value is this seat's
				// position in the deal order; both feed StartShuffle's timing. The parallel
				// StartBetAnimation call has zero amounts, so it only waits.
				_isShufflePlaying = true;
				int total = 0;
				for(int i = 0;i < job.gameInfo.players.Count;i++)
				{
					if( job.gameInfo.players[i].play_status == 1 )
					{
						total++;
					}
				}

				string last_bet_action = string.Empty;
				if( job.player != null )
				{
					last_bet_action = job.player.last_bet_action;
				}

				StartCoroutine(StartBetAnimation(0.2f, 0.2f,0, last_bet_action, 0,0,0, string.Empty));
				yield return StartShuffle(0.45f, 0.45f, (int)job.value, total);
			}
			else if( job.animType == AnimType.SHUFFLE_SB )
			{
				_isShufflePlaying = true;
				// The small blind's pill animates in with bet_amount (floor 0) while the cards are
				// dealt; SHUFFLE_BB does the same but uses a 0.2 s delay instead of a 0.2 s show
				// time.
				StartCoroutine(StartBetAnimation(0.2f, 0,0.2f, job.player.last_bet_action, job.player.bet_amount, 0,0, string.Empty));

				int total = 0;
				for(int i = 0;i < job.gameInfo.players.Count;i++)
				{
					if( job.gameInfo.players[i].play_status == 1 )
					{
						total++;
					}
				}

				yield return StartShuffle(0.45f, 0.45f, (int)job.value, total);
			}
			else if( job.animType == AnimType.SHUFFLE_BB )
			{
				_isShufflePlaying = true;
				StartCoroutine(StartBetAnimation(0.2f, 0.2f, 0, job.player.last_bet_action, job.player.bet_amount, 0,0, string.Empty));

				int total = 0;
				for(int i = 0;i < job.gameInfo.players.Count;i++)
				{
					if( job.gameInfo.players[i].play_status == 1 )
					{
						total++;
					}
				}

				yield return StartShuffle(0.45f, 0.45f, (int)job.value, total);
			}
			else if( job.animType == AnimType.GATHER_SITUP )
			{
				// Sit-up runs in parallel with a 0.2 s gather. needShowPot is false, so the center
				// pot label is left alone when pot_total is positive, but it is still hidden when
				// pot_total is 0.
				StartCoroutine(SitUp());

				long amt = 0;
				long floor_amt = 0;
				long[] bet_log = job.player.bet_log;
				if( bet_log != null && bet_log.Length > 0 )
				{
					amt = bet_log[bet_log.Length - 1];

					if( bet_log.Length > 1 )
					{
						for(int i = 0;i < bet_log.Length - 1;i++)
						{
							floor_amt += bet_log[i];
						}
					}
				}

				long pot_total = 0;
				for(int i = 0;i < job.gameInfo.pots.Count;i++)
				{
					pot_total += job.gameInfo.pots[i].bet_amount;
				}

				yield return StartGatherAnimation(0.2f, 0.2f, amt, floor_amt, pot_total, job.needSound, false);
			}
			else if( job.animType == AnimType.SITUP )
			{
				yield return StartCoroutine(SitUp());
			}
			else if( job.animType == AnimType.LEAVE )
			{
				yield return StartCoroutine(Leave(0.4f, 0.2f));
			}
			else if( job.animType == AnimType.FOLD )
			{
				yield return StartCoroutine(StartFoldAnimation(job.gameInfo.phase));
			}
			else if( job.animType == AnimType.WINNER || job.animType == AnimType.WINNER_MAIN || job.animType == AnimType.WINNER_SIDE)
			{
				// The chip stack under the seat's pot shows the won amount before the pot slides
				// over. isBigWin needs the win to exceed twice buyin_max; for example, with
				// buyin_max 1000 a win of 2500 counts and a win of 2000 does not.
				_playerPref._p_pot_chipStack.Show(job.value);

				bool isBigWin = (job.value > job.gameInfo.stake.buyin_max*2);
				yield return StartCoroutine(StartWinnerAnim(job.animType, job.value, isBigWin, job.needSound));
			}
			else if( job.animType == AnimType.WINNER_HIDE )
			{
				// Not awaited, so the next job starts in the same frame.
				HideWinner();
			}
			else if( job.animType == AnimType.SHOW_CARD )
			{
				// SHOW_CARD reveals immediately, and SHOW_CARD_LAKE waits 1 s before the same
				// reveal.
				yield return StartCoroutine(StartShowCardAnim(job.value, 0, job.needSound));
			}
			else if( job.animType == AnimType.SHOW_CARD_LAKE )
			{
				yield return StartCoroutine(StartShowCardAnim(job.value, 1.0f, job.needSound));
			}
			else if( job.animType == AnimType.TOURNAMENT_WIN )
			{
				PopupManager.Instance.SetPopup( PopupManager.PopupType.TournamentWin, 0 );
			}

			// The head is removed only if the list is still non-empty, which guards against the
			// list having been emptied or replaced while this job was awaited.
			if(_joblist != null && _joblist.Count > 0)
			{
				_joblist.RemoveAt(0);
			}
		}

		_isJobWorking = false;

		yield return null;
	}

	/// <summary>
	/// Stops only the runner coroutine. Coroutines it started with StartCoroutine run on
	/// independently, so a fold or bet tween already in flight can still finish after this call.
	/// </summary>
	public void ClearJobList()
	{
		HideWinner();

		if( _crJob != null )
		{
			StopCoroutine( _crJob );
		}
		_joblist = new List<Job>();
		_isJobWorking = false;
	}



	/// <summary>
	/// Rebuilds the seat from one player snapshot. Disable first resets it (seat 0, props hidden),
	/// and then the snapshot's values are applied. The dealer button shows only when this seat is
	/// the dealer seat and the phase is not show_down, end_match or stand_by.
	/// </summary>
	public void SetPlayer (Api.GameInfo gameInfo, Api.TablePlayer p)
	{
		if( !_isInit )
		{
			Init();
		}

		Disable();

		bool dealer = p.seat_id == gameInfo.dealer_seat;
		long inhand_chip = p.inhand_chip;

		if (gameInfo.phase.Equals("show_down")) {
			dealer = false;
		}

		if(gameInfo.phase.Equals("end_match") || gameInfo.phase.Equals("stand_by"))
		{
			dealer = false;
		}

		if ( _isMe ) {
			// The local background is turned on only for a real seat (seat_id above 0); this
			// method never turns it off.
			if( p.seat_id > 0 )
			{
				_myBG.SetActive(true);
			}

			_seat = p.seat_id;
			SetPlayerInfo(p.nick, inhand_chip, p.inhand_snapshot, p.total_bet_amount, p.play_status, p.last_bet_action, p.bet_amount, gameInfo.phase, gameInfo.prev_betting_seat, gameInfo.game_type);
			_dealer.SetActive(dealer);

			_playerPref._user_id = p.user_id;
			CheckShowBetMyTurn(gameInfo.betting_seat, p.last_bet_action);
		}
		else {

			// An occupied seat shows the playing indicator and hides both the join and the invite
			// buttons.
			_playerPref._playing.SetActive(true);
			ShowJoin(false);
			ShowInvite(false);

			_seat = p.seat_id;
			SetPlayerInfo(p.nick, inhand_chip, p.inhand_snapshot, p.total_bet_amount, p.play_status, p.last_bet_action, p.bet_amount, gameInfo.phase, gameInfo.prev_betting_seat, gameInfo.game_type);
			_dealer.SetActive(dealer);

			_playerPref._user_id = p.user_id;
			CheckShowBetMyTurn(gameInfo.betting_seat, p.last_bet_action);
		}

		// ShowPhoto reloads the picture only when the URL or the default image index differs from
		// what was last loaded.
		ShowPhoto(p.user_id, p.photo_url, p.default_img);
	}

	/// <summary>
	/// When this seat is the one to bet and its last action was a blind, the blind badge is
	/// cleared. A null action returns before any comparison.
	/// </summary>
	public void CheckShowBetMyTurn(int betting_seat, string last_bet_action)
	{
		if( last_bet_action == null)
		{
			return;
		}

		if( _seat == betting_seat )
		{
			if(last_bet_action.Equals("blind") || last_bet_action.Equals("s_blind"))
			{
				ShowBet("none", 0, string.Empty);
			}
		}
	}

	/// <summary>
	/// Sets the name and chip labels, then branches on play_status: 0 observer, 1 playing, 2
	/// folded, 3 sat out. Any other value only updates the labels and hides the all-in marker, hand
	/// and winner effects.
	/// </summary>
	public void SetPlayerInfo(string nick, long inhand_chip, long inhand_snapshot, long total_bet_amount, int play_status, string last_action, long bet_amount, string phase, int prev_betting_seat, string game_type)
	{
		if( !_isMe )
		{
			_nick.SetActive(true);
		}
		_nick.GetComponentInChildren<UILabel>().text = nick;
		_nick.GetComponentInChildren<UILabel>().color = Game._instance._nickColor;

		// During show_down the pre-showdown snapshot is shown; StartWinnerAnim later adds each won
		// amount to this figure.
		if( phase.Equals("show_down") )
		{
			_inhand_money = inhand_snapshot;
		}
		else
		{
			_inhand_money = inhand_chip;
		}

		_inhand_chip.GetComponentInChildren<UILabel>().text =  "$"+ PokerUtil.ConvertDisplayNumber(_inhand_money);

		_playerPref._allin.SetActive(false);
		_playerPref._hand.SetActive(false);

		HideWinner();

		if( play_status == 0 ) //OBSERVER
		{
			// Observers are dimmed to 0.3 at ring tables but kept fully opaque at other table
			// types.
			if( game_type.Equals( "ring_table" ) )
			{
				SetPlayerTextureAlpha(0.3f);
			}
			else
			{
				SetPlayerTextureAlpha(1f);
			}

			SetMyCardAlpha(false);

			_card.SetActive(false);
			_betting.SetActive(false);
			_betting.GetComponent<TweenPosition>().ResetToBeginning();
			_betting.GetComponentInChildren<TweenWidth>().ResetToBeginning();
			_betting.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
			CheckShowBet(phase, prev_betting_seat, last_action, bet_amount);
		}
		else if( play_status == 1 ) //PLAYING
		{
			SetPlayerTextureAlpha(1f);
			SetMyCardAlpha(false);

			_card.SetActive(true);

			// In the blind phase no hole cards have been dealt yet, so every card sprite is
			// hidden; the local seat also hides its rotated bottom cards.
			if( phase.Equals("blind") )
			{
				_sprCards[0].enabled = false;
				_sprCards[1].enabled = false;

				if( _isMe )
				{
					_sprCards[0].gameObject.SetActive(false);
					_sprCards[1].gameObject.SetActive(false);
					_mycardRotated[0].SetActive(false);
					_mycardRotated[1].SetActive(false);
					_mycardRotatedInside[0].enabled = false;
					_mycardRotatedInside[1].enabled = false;
				}
			}
			else
			{
				_sprCards[0].enabled = true;
				_sprCards[1].enabled = true;

				if( _isMe )
				{
					_sprCards[0].gameObject.SetActive(true);
					_sprCards[1].gameObject.SetActive(true);

					// The local seat's card sprites are parked at (0, 200) with no rotation; the
					// rotated bottom cards are what the user sees.
					_sprCards[0].transform.localPosition = new Vector3(0, 200);
					_sprCards[1].transform.localPosition = new Vector3(0, 200);
					_sprCards[0].transform.localEulerAngles = Vector3.zero;
					_sprCards[1].transform.localEulerAngles = Vector3.zero;

					_mycardRotated[0].SetActive(true);
					_mycardRotated[1].SetActive(true);
				}
				else
				{
					// At show_down the backs are hidden, because the revealed hand is shown by
					// StartShowCardAnim; otherwise the backs are rewound to their visible resting
					// pose.
					if( phase.Equals("show_down") )
					{
						_sprCards[0].enabled = false;
						_sprCards[1].enabled = false;
					}
					else
					{
						for(int i = 0;i < 2;i++)
						{
							_sprCards[i].enabled = true;
							_sprCards[i].GetComponent<TweenPosition>().ResetToBeginning();
							_sprCards[i].GetComponent<TweenAlpha>().ResetToBeginning();
						}
					}
				}
			}

			SetBettingAmount(bet_amount);

			if( bet_amount > 0 )
			{
				_betting.SetActive(true);
				_betting.transform.localPosition = _oriPos;
				_betting.GetComponentInChildren<TweenWidth>().gameObject.GetComponent<UISprite>().enabled = true;
				_betting.GetComponentInChildren<TweenAlpha>().gameObject.GetComponent<UILabel>().enabled = true;
				_chipStack.Show(bet_amount);

				// In the blind phase the pill stays hidden with its tweens rewound even when
				// bet_amount is positive; the SHUFFLE_SB and SHUFFLE_BB jobs animate it in later.
				if( phase.Equals("blind") )
				{
					_betting.SetActive(false);
					_betting.GetComponent<TweenPosition>().ResetToBeginning();
					_betting.GetComponentInChildren<TweenWidth>().ResetToBeginning();
					_betting.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
				}
				else if( phase.Equals("blind_bet") || phase.Equals("flop_bet") || phase.Equals("turn_bet") || phase.Equals("river_bet") )
				{
					// During a betting round the width and alpha tweens are snapped to their end
					// values, so the pill appears fully drawn without playing.
					_betting.transform.localPosition = _oriPos;
					_betting.GetComponentInChildren<TweenWidth>().ResetToBeginning();
					_betting.GetComponentInChildren<TweenWidth>().value = _betting.GetComponentInChildren<TweenWidth>().to;
					_betting.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
					_betting.GetComponentInChildren<TweenAlpha>().value = _betting.GetComponentInChildren<TweenAlpha>().to;
				}
			}
			else
			{
				_betting.SetActive(false);
			}



			// The spinning all-in marker plays only for the seat that just acted
			// (prev_betting_seat), outside show_down. Otherwise a static marker shows for an
			// all-in action or zero chips, and outside show_down the badge text is forced to
			// all_in. For example, a seat with 0 chips whose last action was call shows the all-in
			// badge.
			if( !phase.Equals("show_down") && SFManager.BET_ALL_IN.Equals(last_action) && prev_betting_seat == _seat )
			{
				StartAllIn();
			}
			else if( SFManager.BET_ALL_IN.Equals(last_action) || inhand_chip == 0 )
			{
				_playerPref._allin.SetActive(true);
				_playerPref._allin.GetComponent<TweenRotation>().enabled = false;

				if( !phase.Equals("show_down") )
				{
					last_action = "all_in";
				}
			}

			CheckShowBet(phase, prev_betting_seat, last_action, bet_amount);
		}
		else if( play_status == 2 ) //FOLD
		{
			// A folded seat is dimmed, its own cards are grayed (local seat only), the card object
			// is shown, and the badge is forced to fold whatever the last action was.
			SetPlayerTextureAlpha(0.3f);
			SetMyCardAlpha(true);

			Fold();

			SetBettingAmount(bet_amount);

			if( bet_amount > 0 )
			{
				_betting.SetActive(true);
				_betting.transform.localPosition = _oriPos;
				_betting.GetComponentInChildren<TweenWidth>().gameObject.GetComponent<UISprite>().enabled = true;
				_betting.GetComponentInChildren<TweenAlpha>().gameObject.GetComponent<UILabel>().enabled = true;
				_chipStack.Show(bet_amount);

				if( phase.Equals("blind") )
				{
					_betting.SetActive(false);
					_betting.GetComponent<TweenPosition>().ResetToBeginning();
					_betting.GetComponentInChildren<TweenWidth>().ResetToBeginning();
					_betting.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
				}
				else if( phase.Equals("blind_bet") || phase.Equals("flop_bet") || phase.Equals("turn_bet") || phase.Equals("river_bet") )
				{
					_betting.transform.localPosition = _oriPos;
				}
			}
			else
			{
				_betting.SetActive(false);
				_betting.GetComponent<TweenPosition>().ResetToBeginning();
				_betting.GetComponentInChildren<TweenWidth>().ResetToBeginning();
				_betting.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
			}

			CheckShowBet(phase, prev_betting_seat, "fold", bet_amount);
		}
		else if( play_status == 3 ) // SAT_OUT 3
		{
			// Sat-out seats are always dimmed at ring tables. At other table types they stay fully
			// opaque during show_down and end_match, and at end_match _playerPref is also reset.
			if( game_type.Equals( "ring_table" ) )
			{
				SetPlayerTextureAlpha(0.3f);
			}
			else
			{
				if( phase.Equals("show_down") || phase.Equals("end_match") )
				{
					if( phase.Equals("end_match") )
					{
						_playerPref.Init();
					}
				}
				else
				{
					SetPlayerTextureAlpha(0.3f);
				}
			}

			SetMyCardAlpha(false);

			// The card object stays visible only during show_down.
			if( phase.Equals("show_down") )
			{
				_card.SetActive(true);
			}
			else
			{
				_card.SetActive(false);
			}

			_betting.SetActive(false);
			_betting.GetComponent<TweenPosition>().ResetToBeginning();
			_betting.GetComponentInChildren<TweenWidth>().ResetToBeginning();
			_betting.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
			CheckShowBet(phase, prev_betting_seat, last_action, bet_amount);
		}
	}

	/// <summary>
	/// No badge is drawn during end_match. The badge animates only on the seat that just acted,
	/// i.e. when prev_betting_seat equals _seat.
	/// </summary>
	public void CheckShowBet(string phase, int prev_betting_seat, string last_action, long bet_amount)
	{
		if( !phase.Equals("end_match") )
		{
			bool needAnim = prev_betting_seat == _seat;
			ShowBet(last_action, bet_amount, phase, needAnim);
		}
	}


	public void SetBettingAmount(long bet_amount)
	{
		_betting.GetComponentInChildren<UILabel>().text =  "$"+ PokerUtil.ConvertDisplayNumber(bet_amount);
	}

	public void SetBettingFloorAmount(long bet_amount)
	{
		_bettingFloor.GetComponentInChildren<UILabel>().text =  "$"+ PokerUtil.ConvertDisplayNumber(bet_amount);
	}

	public void HideBettingAmount()
	{
		_betting.SetActive(false);
	}

	/// <summary>
	/// StartCoroutine cannot run on an inactive object, hence the activeInHierarchy check; the
	/// badge is cleared after wait seconds.
	/// </summary>
	public void HideBet(float wait)
	{
		if( gameObject != null && gameObject.activeInHierarchy )
		{
			StartCoroutine( StartHideBet(wait) );
		}
	}

	private System.Collections.IEnumerator StartHideBet(float wait)
	{
		yield return new WaitForSeconds(wait);

		ShowBet("none", 0, string.Empty);
	}

	/// <summary>
	/// Redraws the last-action badge. Null or empty actions are ignored, and none hides the badge.
	/// Each known action gets its own text and background colour, and an unrecognised action leaves
	/// the text empty. The big-bet WOW sound fires for call and raise whenever the amount is at
	/// least twice the current game's buyin_max, but for bet and all_in only when needAnim is set.
	/// </summary>
	public void ShowBet(string action, long raise_amount, string phase, bool needAnim = false)
	{
		if(string.IsNullOrEmpty(action))
		{
			return;
		}

		// A repeated call or check is skipped so its fading tweens are not restarted; for example,
		// check then check returns here, while check then call redraws.
		if(!string.IsNullOrEmpty(_curLastAction))
		{
			if(action.Equals("call") || action.Equals("check"))
			{
				if(_curLastAction.Equals(action))
				{
					return;
				}
			}
		}

		_playerPref._lastAction.SetActive(true);
		string msg = string.Empty;
		Color color = new Color();
		
		// Every redraw rewinds the badge: full alpha, and background and label fades rewound and
		// disabled with a 1 s delay. Only the call and check branches start those fades again.
		_playerPref._lastAction.GetComponent<UIWidget>().alpha = 1;
		_playerPref._lastActionBGTW.delay = 1f;
		_playerPref._lastActionLabelTW.delay = 1f;
		_playerPref._lastActionBGTW.ResetToBeginning();
		_playerPref._lastActionBGTW.enabled = false;
		_playerPref._lastActionLabelTW.GetComponent<UILabel>().enabled = true;
		_playerPref._lastActionLabelTW.ResetToBeginning();
		_playerPref._lastActionLabelTW.enabled = false;
		_playerPref._lastActionIcon.SetActive(false);

		if(action.Equals("none"))
		{
			_playerPref._lastAction.SetActive(false);
		}
		//BET, CHECK, RAISE, CALL, ALL_IN
		else if(action.Equals("bet"))
		{
			msg = StringDataManager.GetString("INGAME", "BET");
			color = new Color32(255, 179, 51, 255);
			if( needAnim )
			{
				// Reads buyin_max from GameInfoManager's shared game info; with buyin_max 500, any
				// amount of 1000 or more plays WOW.
				bool bigWin = raise_amount >= GameInfoManager._gameInfo.stake.buyin_max*2;
				if( bigWin )
				{
					SoundManager.Instance.PlaySound(SoundManager.Snd.WOW, 0.001f);
				}
				
				_playerPref._lastAction.GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
				_playerPref._lastAction.GetComponent<TweenScale>().ResetToBeginning();
				_playerPref._lastAction.GetComponent<TweenScale>().PlayForward();
				_playerPref._lastAction.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
				_playerPref._lastAction.GetComponentInChildren<TweenAlpha>().PlayForward();
			}
		}
		else if(action.Equals("call"))
		{
			bool bigWin = raise_amount >= GameInfoManager._gameInfo.stake.buyin_max*2;
			if( bigWin )
			{
				SoundManager.Instance.PlaySound(SoundManager.Snd.WOW, 0.001f);
			}
			
			msg = StringDataManager.GetString("INGAME", "CALL");
			color = new Color32(51, 197, 165, 255);

			//No anim
			_playerPref._lastActionBGTW.PlayForward();
			_playerPref._lastActionLabelTW.PlayForward();
			_playerPref._lastActionIcon.GetComponent<UISprite>().spriteName = "icon_c_white";
		}
		else if(action.Equals("check"))
		{
			msg = StringDataManager.GetString("INGAME", "CHECK");
			color = new Color32(51, 197, 165, 255);

			//No anim
			_playerPref._lastActionBGTW.PlayForward();
			_playerPref._lastActionLabelTW.PlayForward();
			_playerPref._lastActionIcon.GetComponent<UISprite>().spriteName = "icon_check_white";
		}
		else if(action.Equals("raise"))
		{
			bool bigWin = raise_amount >= GameInfoManager._gameInfo.stake.buyin_max*2;
			if( bigWin )
			{
				SoundManager.Instance.PlaySound(SoundManager.Snd.WOW, 0.001f);
			}
			
			msg = StringDataManager.GetString("INGAME", "RAISE");
			color = new Color32(255, 179, 51, 255);

			if( needAnim )
			{
				_playerPref._lastAction.GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
				_playerPref._lastAction.GetComponent<TweenScale>().ResetToBeginning();
				_playerPref._lastAction.GetComponent<TweenScale>().PlayForward();
				_playerPref._lastAction.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
				_playerPref._lastAction.GetComponentInChildren<TweenAlpha>().PlayForward();
			}
		}
		else if(action.Equals("fold"))
		{
			msg = StringDataManager.GetString("INGAME", "FOLD");
			color = new Color32(164, 67, 67, 255);
			// Folded badges are drawn at 0.3 alpha; the reset at the top of the method restores 1
			// for the next action.
			_playerPref._lastAction.GetComponent<UIWidget>().alpha = 0.3f;
		}
		else if(action.Equals("blind"))
		{
			msg = StringDataManager.GetString("INGAME", "BBLIND");
			color = new Color32(92, 92, 92, 255);
		}
		else if(action.Equals("s_blind"))
		{
			msg = StringDataManager.GetString("INGAME", "SBLIND");
			color = new Color32(92, 92, 92, 255);
		}
		else if(action.Equals("all_in"))
		{
			msg = StringDataManager.GetString("INGAME", "ALLIN");
			color = new Color32(65, 154, 51, 255);

			if( needAnim )
			{
				bool bigWin = raise_amount >= GameInfoManager._gameInfo.stake.buyin_max*2;
				if( bigWin )
				{
					SoundManager.Instance.PlaySound(SoundManager.Snd.WOW, 0.001f);
				}
				
				_playerPref._lastAction.GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
				_playerPref._lastAction.GetComponent<TweenScale>().ResetToBeginning();
				_playerPref._lastAction.GetComponent<TweenScale>().PlayForward();
				_playerPref._lastAction.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
				_playerPref._lastAction.GetComponentInChildren<TweenAlpha>().PlayForward();
			}
		}

		_playerPref._lastAction.GetComponentInChildren<UILabel>().text = msg;
		_playerPref._lastAction.GetComponentInChildren<UISprite>().color = color;

		_curLastAction = action;
	}

	/// <summary>
	/// Stores the two hole cards' ranks and suits so SetGlow can match them, and sets the face
	/// sprites from PokerUtil's card names.
	/// </summary>
	public void SetHand(int suit1, int rank1, int suit2, int rank2)
	{
		_playerPref._handRanks[0] = rank1;
		_playerPref._handRanks[1] = rank2;
		_playerPref._handSuits[0] = suit1;
		_playerPref._handSuits[1] = suit2;

		_playerPref._handCards[0].spriteName = PokerUtil.GetCardName(suit1, rank1);
		_playerPref._handCards[1].spriteName = PokerUtil.GetCardName(suit2, rank2);
	}

	public void SetNormal()
	{
		for(int i = 0;i < 2;i++)
		{
			_playerPref._glowCards[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Lights a hole card when its rank and suit both match any card of the made hand or the
	/// kicker. Glows are only switched on here, so SetNormal or SetCardsNormal has to clear earlier
	/// ones; StartShowCardAnim calls SetNormal before flipping.
	/// </summary>
	public void SetGlow(List<Api.Card> made_hand, Api.Card kicker)
	{
		foreach (Api.Card card in made_hand)
		{
			for(int i = 0;i < 2;i++)
			{
				if( _playerPref._handRanks[i] == card.rank && _playerPref._handSuits[i] == card.suit)
				{
					_playerPref._glowCards[i].gameObject.SetActive(true);
				}
			}
		}

		if( kicker != null )
		{
			for(int i = 0;i < 2;i++)
			{
				if( _playerPref._handRanks[i] == kicker.rank && _playerPref._handSuits[i] == kicker.suit)
				{
					_playerPref._glowCards[i].gameObject.SetActive(true);
				}
			}
		}
	}

	public void SetCardsNormal()
	{
		for(int i = 0;i < 2;i++)
		{
			_playerPref._glowCards[i].gameObject.SetActive(false);
		}
	}



	public void OnActionTweenFinish()
	{
		_playerPref._action.GetComponentInChildren<UILabel>().text = string.Empty;
		_playerPref._action.GetComponent<TweenPosition>().ResetToBeginning();
	}

	/// <summary>
	/// HideWinnerMoney is invoked by name string after 1 s, so renaming that method silently stops
	/// the call.
	/// </summary>
	public void OnWinnerTweenFinish()
	{
		Invoke("HideWinnerMoney", 1f);
	}

	private void HideWinnerMoney()
	{
		_playerPref._winnerMoney.GetComponentInChildren<UILabel>().text = string.Empty;
		_playerPref._winnerMoney.GetComponent<TweenPosition>().ResetToBeginning();

	}

	//Bet
	public void BetAnimation(string type = "", long amt = 0, long floor_amt = 0, long call_amt = 0, string phase = "")
	{
		if( type.Equals(SFManager.BET_CHECK) )
		{
			SoundManager.Instance.PlaySound(SoundManager.Snd.KNOCKKNOCK, 0.1f);

			if(_isMe)
			{
				SFManager.Instance.BettingAction(type, amt);
			}
		}
		else
		{
			if( this != null )
			{
				StartCoroutine( StartBetAnimation(0.2f, 0.2f,0, type, amt, floor_amt, call_amt, phase, true) );
			}
		}
	}

	/// <summary>
	/// Takes about duration + delay + show_duration seconds in both paths. A zero total (amt +
	/// floor_amt) only waits. Otherwise it plays the chip sound, fills the floor pill when
	/// floor_amt is positive, hides the pill, sets its label and chip stack, and starts
	/// StartBetPlay. After duration it re-enables the width sprite and hides the floor pill.
	/// </summary>
	public System.Collections.IEnumerator StartBetAnimation(float duration, float delay, float show_duration = 0f, string type = "", long amt = 0, long floor_amt = 0, long call_amt = 0, string phase = "", bool needMyAction = false)
	{ 
		if( needMyAction )
		{
			StartCoroutine( StartMyAction(amt, floor_amt, type, call_amt, phase) );
		}

		if((amt + floor_amt) == 0)
		{
			yield return new WaitForSeconds(duration);
			if( delay > 0 )
			{
				yield return new WaitForSeconds(delay);
			}
			if( show_duration > 0 )
			{
				yield return new WaitForSeconds(show_duration);
			}
			yield break;
		}

		SoundManager.Instance.PlaySound(SoundManager.Snd.CHIP_BET, 0.1f);

		if( floor_amt > 0 )
		{
			SetBettingFloorAmount(floor_amt);
		}

		// The pill is deactivated here and reactivated by StartBetPlay after its tweens are
		// rewound.
		_betting.SetActive(false);
		SetBettingAmount(amt + floor_amt);
		_chipStack.Show(amt + floor_amt);
		StartCoroutine( StartBetPlay(duration, delay, show_duration, amt, floor_amt) );

		yield return new WaitForSeconds(duration);
		_betting.GetComponentInChildren<TweenWidth>().gameObject.GetComponent<UISprite>().enabled = true;
		_bettingFloor.SetActive(false);

		if( delay > 0 )
		{
			yield return new WaitForSeconds(delay);
		}

		if( show_duration > 0 )
		{
			yield return new WaitForSeconds(show_duration);
		}
	}

	/// <summary>
	/// Waits one frame after the pill was hidden, then sets up three tweens. Position moves from
	/// _betStartPos to _oriPos over 0.25 s after delay, width grows over duration after delay, and
	/// the label fades after duration + delay. With BetAnimation's 0.2 and 0.2, the pill moves from
	/// 0.2 to 0.45 s, the width grows from 0.2 to 0.4 s, and the label fades in from 0.4 to 0.6 s.
	/// </summary>
	private System.Collections.IEnumerator StartBetPlay(float duration, float delay, float show_duration, long amt, long floor_amt)
	{
		yield return new WaitForEndOfFrame();
		_betting.GetComponent<TweenPosition>().duration = 0.25f;
		_betting.GetComponent<TweenPosition>().delay = delay;
		_betting.GetComponent<TweenPosition>().from = _betStartPos;
		_betting.GetComponent<TweenPosition>().to = _oriPos;
		_betting.GetComponent<TweenPosition>().ResetToBeginning();

		_betting.GetComponentInChildren<TweenWidth>().delay = delay;
		_betting.GetComponentInChildren<TweenWidth>().duration = duration;
		_betting.GetComponentInChildren<TweenWidth>().ResetToBeginning();
		_betting.GetComponentInChildren<TweenWidth>().gameObject.GetComponent<UISprite>().enabled = false;

		_betting.GetComponentInChildren<TweenAlpha>().delay = (duration+delay);
		
		_betting.GetComponentInChildren<TweenAlpha>().duration = duration;
		_betting.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
		_betting.GetComponentInChildren<TweenAlpha>().gameObject.GetComponent<UILabel>().enabled = true;

		_betting.SetActive(true);
		_chipStack.Show(amt + floor_amt);

		// One frame passes between activating the pill and PlayForward, so the tweens start from
		// their rewound values.
		yield return new WaitForEndOfFrame();
		_betting.GetComponent<TweenPosition>().PlayForward();
		
		_betting.GetComponentInChildren<TweenWidth>().gameObject.GetComponent<UISprite>().enabled = true;
		_betting.GetComponentInChildren<TweenWidth>().PlayForward();
		_betting.GetComponentInChildren<TweenAlpha>().PlayForward();
	}

	/// <summary>
	/// Reports the local action one frame later. The amount sent is amt - floor_amt, except that a
	/// bet in blind_bet sends amt, and a raise sends money + floor_amt - call_amt, which equals amt
	/// - call_amt. For example, a raise with amt 600, floor 100 and call 200 computes money 500 and
	/// sends 400.
	/// </summary>
	private System.Collections.IEnumerator StartMyAction(long amt, long floor_amt, string type, long call_amt, string phase)
	{
		yield return null;

		long money = amt - floor_amt;
		if(type.Equals(SFManager.BET_BET) && phase.Equals("blind_bet") )
		{
			money = amt;
		}

		if(type.Equals(SFManager.BET_RAISE))
		{
			SFManager.Instance.BettingAction(type, (money+floor_amt-call_amt));
		}
		else
		{
			SFManager.Instance.BettingAction(type, money);
		}
	}

	/// <summary>
	/// Plays the knock, then holds for two frames plus duration + delay; StartJob's CHECK branch
	/// therefore pauses about 0.4 s.
	/// </summary>
	public System.Collections.IEnumerator StartCheckAnimation(float duration, float delay)
	{
		SoundManager.Instance.PlaySound(SoundManager.Snd.KNOCKKNOCK, 0.1f);

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		yield return new WaitForSeconds(duration);
		yield return new WaitForSeconds(delay);
	}

	/// <summary>
	/// The duration and delay arguments are overwritten with 0.35 and 0.45. Cards are dealt in
	/// rounds: this seat's card i is thrown at 0.5 + 0.4 × (idx + total × i) seconds. The waits add
	/// up to 0.1 + 1.2 × total seconds whatever idx is, so every seat's job ends together. For
	/// example, total 4 and idx 1 gives 0.5 + 0.4 + 1.6 + 1.6 + 0.8 = 4.9 s, the same as 0.1 + 4.8.
	/// </summary>
	public System.Collections.IEnumerator StartShuffle(float duration, float delay, int idx, int total)
	{
		duration = 0.35f;
		delay = duration + 0.1f;

		yield return new WaitForSeconds(0.5f);

		// Only the first seat in deal order (idx 0) shows the deck sprite.
		if(idx == 0)
		{
			Game._instance._cardStart.gameObject.SetActive(true);
			Game._instance._cardStart.GetComponent<UISprite>().alpha = 1;
		}
		
		float deliver = 0.4f;
		yield return new WaitForSeconds(deliver*idx);

		for(int i=0; i< 2 ; i++)
		{
			Game._instance.DealerAction(_dealerAction);
			StartCoroutine( StartCardThrow(i, idx, total, duration) );
			// On the local seat the face sprite stays hidden and CardRotation draws it. It slides
			// for 0.25 s after 0.45 s and rotates for 0.25 s after 0.7 s, and StartShowRotated
			// reveals the bottom card after 0.5 + 0.45 = 0.95 s.
			if(_isMe)
			{
				Game._instance.RefreshMyHands();

				_sprCards[i].gameObject.SetActive(true);
				_mycardRotated[i].SetActive(false);
				_mycardRotatedInside[i].enabled = false;

				_sprCards[i].enabled = true;
				_sprCards[i].GetComponent<UISprite>().enabled = false;
				_sprCards[i].GetComponent<CardRotation>().enabled = true;

				_sprCards[i].GetComponent<TweenPosition>().duration = 0.25f;
				_sprCards[i].GetComponent<TweenPosition>().delay = delay;
				_sprCards[i].GetComponent<TweenPosition>().ResetToBeginning();

				_sprCards[i].GetComponent<TweenRotation>().duration = 0.25f;
				_sprCards[i].GetComponent<TweenRotation>().delay = 0.25f + delay;
				_sprCards[i].GetComponent<TweenRotation>().ResetToBeginning();

				StartCoroutine(StartShowRotated(0.5f+delay, i));
			}
			else
			{
				// Other seats show their card back once the 0.45 s delay has passed.
				StartCoroutine(StartShowBack(i, delay));
			}

			yield return new WaitForSeconds(deliver*total);
		}

		yield return new WaitForSeconds(deliver*(total-idx-1));
		_isShufflePlaying = false;

		yield return null;
	}

	private System.Collections.IEnumerator StartCardThrow(int i, int idx, int total, float duration)
	{
		yield return new WaitForSeconds(0.1f);

		bool isLeft = i == 0;
		Vector2 v = Game._instance.GetCardPosition(this, isLeft);

		// Throw slots are numbered seat first, then card: with total 4, seat idx 1 uses slots 1
		// and 5, so _cardThrows needs at least 2 × total entries.
		int cardThrowIndex = idx + (total*i);
		Game._instance._cardThrows[cardThrowIndex].SetActive(true);

		yield return new WaitForEndOfFrame();
		Game._instance.CardThrow(v, cardThrowIndex, isLeft, duration);
	}

	private System.Collections.IEnumerator StartShowBack(int i, float duration)
	{
		yield return new WaitForSeconds(duration);
		_sprCards[i].enabled = true;
		_sprCards[i].GetComponent<TweenAlpha>().ResetToBeginning();
	}

	/// <summary>
	/// Starts the slide and rotation one frame after the tweens were rewound, then after wait shows
	/// the rotated bottom card; only the second card (i == 1) calls Game.CheckMade.
	/// </summary>
	private System.Collections.IEnumerator StartShowRotated(float wait, int i)
	{
		yield return new WaitForEndOfFrame();
		_sprCards[i].GetComponent<TweenPosition>().PlayForward();
		_sprCards[i].GetComponent<TweenRotation>().PlayForward();

		yield return new WaitForSeconds(wait);
		_mycardRotated[i].SetActive(true);
		_mycardRotatedInside[i].enabled = true;

		if( i == 1 )
		{
			Game._instance.CheckMade();
		}
	}

	/// <summary>
	/// Turns the stack sprites on from the last toward the first, five per frame. The bound Length
	/// - 1 stops before index 0, so element 0 keeps whatever state DisableCardStack left it in.
	/// </summary>
	private System.Collections.IEnumerator StartCardStackAnim()
	{
		Game._instance._cardStart.gameObject.SetActive(true);
		Game._instance._cardStart.GetComponent<UISprite>().alpha= 1;
		Game._instance.DisableCardStack();

		int speed = 5;
		for(int i = 0;i < Game._instance._cardStack.Length;i+=speed)
		{
			for(int cnt = 0;cnt < speed;cnt++)
			{
				if(i+cnt < Game._instance._cardStack.Length-1)
				{
					Game._instance._cardStack[Game._instance._cardStack.Length - (i+cnt) - 1].enabled = true;
				}
				else
				{
					break;
				}
			}
			yield return null;
		}
	}

	private bool _isGathering = false;
	/// <summary>
	/// With a zero amount it only waits duration + delay, with the rake sound if requested.
	/// Otherwise the pill slides from _oriPos to _potPos, is hidden after duration + delay, and the
	/// center pot label and stack are updated when pot_total is positive and needShowPot is set. A
	/// zero pot_total hides the center pot even when needShowPot is false. It ends one frame later.
	/// </summary>
	public System.Collections.IEnumerator StartGatherAnimation(float duration, float delay, long amount, long floor_amount, long pot_total, bool needSound = false, bool needShowPot = true)
	{
		if(amount + floor_amount == 0)
		{
			if (needSound)
			{
				SoundManager.Instance.PlaySound(SoundManager.Snd.CHIP_RAKE, 0.1f);
			}

			yield return new WaitForSeconds(duration+delay);
		}
		else
		{
			if (needSound)
			{
				SoundManager.Instance.PlaySound(SoundManager.Snd.CHIP_RAKE, 0.1f);
			}

			_betting.SetActive(true);
			_betting.GetComponent<TweenPosition>().duration = duration;
			_betting.GetComponent<TweenPosition>().delay = delay;
			_betting.GetComponent<TweenPosition>().from = _oriPos;
			_betting.GetComponent<TweenPosition>().to = _potPos;
			_betting.GetComponent<TweenPosition>().ResetToBeginning();

			_chipStack.Show(amount + floor_amount);
			
			StartCoroutine( StartGatherPlay() );
			
			yield return new WaitForSeconds(duration+delay);
			_betting.SetActive(false);

			if(pot_total > 0)
			{
				if(needShowPot)
				{
					string money = "$"+PokerUtil.ConvertDisplayNumber(pot_total);
					Game._instance._pot.GetComponentInChildren<UILabel>().text = money;
					Game._instance._pot.SetActive(true);
					Game._instance._potChipStack.Show(pot_total);
				}
			}
			else
			{
				Game._instance._pot.SetActive(false);
			}
		}
		
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// One frame after the pill is activated, its background and label are rewound and hidden so
	/// only the chip stack is seen sliding.
	/// </summary>
	private System.Collections.IEnumerator StartGatherPlay()
	{
		yield return new WaitForEndOfFrame();

		_betting.GetComponentInChildren<TweenWidth>().ResetToBeginning();
		_betting.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
		_betting.GetComponentInChildren<TweenWidth>().gameObject.GetComponent<UISprite>().enabled = false;
		_betting.GetComponentInChildren<TweenAlpha>().gameObject.GetComponent<UILabel>().enabled = false;
		_betting.GetComponent<TweenPosition>().PlayForward();
	}

	/// <summary>
	/// Slides the seat's pot from the center pot position (_c_potPos) to its own origin. The tween
	/// is configured before the object is activated, so it doesn't flash at an old spot. The
	/// coroutine returns after two frames plus duration, without waiting for delay; with
	/// StartWinnerAnim's 0.6 and 0.2 the slide is still running for another 0.2 s.
	/// </summary>
	public System.Collections.IEnumerator StartPotAnimation(float duration, float delay)
	{
		_playerPref._p_pot.GetComponent<TweenPosition>().delay = delay;
		_playerPref._p_pot.GetComponent<TweenPosition>().duration = duration;
		_playerPref._p_pot.GetComponent<TweenPosition>().from = _c_potPos;
		_playerPref._p_pot.GetComponent<TweenPosition>().to = Vector3.zero;
		_playerPref._p_pot.GetComponent<TweenPosition>().ResetToBeginning();

		yield return new WaitForEndOfFrame();
		_playerPref._p_pot.SetActive(true);
		yield return new WaitForEndOfFrame();

		_playerPref._p_pot.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(duration);
	}

	/// <summary>
	/// The local seat finds the Player on the last slot (seat_count - 1) of the 9-seat layout, or
	/// of the 5-seat layout when seat_count is 5, and turns it into an empty seat showing join.
	/// Other seats show join to spectators and invite otherwise, and visible card backs fly to the
	/// fold target and are hidden after about 0.5 s.
	/// </summary>
	public System.Collections.IEnumerator SitUp()
	{
		_playerPref._playing.SetActive(false);
		_nick.SetActive(false);

		if (_isMe)
		{
			int seatCount = GameInfoManager._gameInfo.seat_count;
			int pos = seatCount - 1;
			Player p = Game._instance._players9[pos].transform.parent.GetComponent<Player>();
			if (GameInfoManager._gameInfo.seat_count == 5)
			{
				p = Game._instance._players5[pos].transform.parent.GetComponent<Player>();
			}

			p._playerPref._playing.SetActive (false);
			p.ShowJoin (true);
			p.ShowInvite (false);
			p._nick.SetActive(false);
			p._card.SetActive(false);
			p._dealer.SetActive(false);
		}
		else
		{
			if(GameInfoManager.Instance.isSpectator())
			{
				ShowJoin(true);
				ShowInvite(false);
			}
			else
			{
				ShowJoin(false);
				ShowInvite(true);
			}

			if(_sprCards[0].gameObject.activeInHierarchy)
			{
				for(int i = 0;i < 2;i++)
				{
					_sprCards[i].enabled = true;
					_sprCards[i].GetComponent<TweenPosition>().ResetToBeginning();
					_sprCards[i].GetComponent<TweenPosition>().PlayForward();
					_sprCards[i].GetComponent<TweenAlpha>().ResetToBeginning();
					_sprCards[i].GetComponent<TweenAlpha>().PlayForward();
				}

				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				yield return new WaitForSeconds(0.5f);

				for(int i = 0;i < 2;i++)
				{
					_sprCards[i].GetComponent<TweenPosition>().ResetToBeginning();
					_sprCards[i].enabled = false;
				}
			}
		}

		yield return null;
	}

	/// <summary>
	/// The fade starts 0.1 s before the slide ends and lasts 0.05 s; with Init's 0.5 s slide the
	/// cards fade from 0.4 to 0.45 s, just before arriving. The whole coroutine takes two frames
	/// plus 0.8 s.
	/// </summary>
	public System.Collections.IEnumerator StartFoldAnimation(string phase)
	{
		Fold();
		SoundManager.Instance.PlaySound(SoundManager.Snd.CARD_FOLD, 0.008f);

		if( !_isMe && _sprCards[0].gameObject.activeInHierarchy)
		{
			for(int i = 0;i < 2;i++)
			{
				_sprCards[i].enabled = true;
				_sprCards[i].GetComponent<TweenPosition>().ResetToBeginning();
				_sprCards[i].GetComponent<TweenPosition>().PlayForward();

				float duration = _sprCards[i].GetComponent<TweenPosition>().duration;
				float delay = _sprCards[i].GetComponent<TweenPosition>().delay;

				_sprCards[i].GetComponent<TweenAlpha>().ResetToBeginning();
				_sprCards[i].GetComponent<TweenAlpha>().duration = 0.05f;
				_sprCards[i].GetComponent<TweenAlpha>().delay = (duration - 0.1f);
				_sprCards[i].GetComponent<TweenAlpha>().PlayForward();
			}
		}

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(0.5f);

		// Rewinds and hides the backs so the next hand starts from the resting pose.
		if( !_isMe && _sprCards[0].gameObject.activeInHierarchy)
		{
			for(int i = 0;i < 2;i++)
			{
				_sprCards[i].GetComponent<TweenPosition>().ResetToBeginning();
				_sprCards[i].GetComponent<TweenAlpha>().ResetToBeginning();
				_sprCards[i].enabled = false;
			}
		}
		
		yield return new WaitForSeconds(0.3f);
	}

	public void Fold()
	{
		_card.SetActive(true);
	}

	/// <summary>
	/// Any alpha below 1 also resets _playerPref through its Init.
	/// </summary>
	public void SetPlayerTextureAlpha(float a)
	{
		_playerPref._profile.GetComponentInChildren<UITexture>().alpha = a;
		if( a < 1f )
		{
			_playerPref.Init();
		}
	}

	/// <summary>
	/// Only the local seat's bottom cards are tinted: gray (128) when folded, white otherwise.
	/// </summary>
	public void SetMyCardAlpha(bool isGray)
	{
		if(_isMe)
		{
			Color color = Color.white;
			if(isGray)
			{
				color = new Color32(128,128,128,255);
			}

			foreach (GameObject go in _mycardRotated)
			{
				go.GetComponent<UISprite>().color = color;
			}
			foreach (UISprite sprite in _mycardRotatedInside)
			{
				sprite.color = color;
			}
		}
	}

	/// <summary>
	/// Hides the name and playing indicator, then one frame later rewinds and hides the bet pill if
	/// it was shown. Other seats' card backs fly to the fold target and are hidden after 0.3 s.
	/// </summary>
	public System.Collections.IEnumerator Leave(float duration, float delay)
	{
		_playerPref._playing.SetActive(false);
		_nick.SetActive(false);

		yield return new WaitForEndOfFrame();

		if( _betting.activeInHierarchy )
		{
			_betting.GetComponent<TweenPosition>().duration = duration;
			_betting.GetComponent<TweenPosition>().delay = delay;
			_betting.GetComponent<TweenPosition>().from = _oriPos;
			_betting.GetComponent<TweenPosition>().to = _potPos;
			_betting.GetComponent<TweenPosition>().ResetToBeginning();

			_betting.GetComponentInChildren<TweenWidth>().ResetToBeginning();
			_betting.GetComponentInChildren<TweenWidth>().gameObject.GetComponent<UISprite>().enabled = false;

			_betting.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
			_betting.GetComponentInChildren<TweenAlpha>().gameObject.GetComponent<UILabel>().enabled = false;

			yield return new WaitForEndOfFrame();
			_betting.GetComponent<TweenPosition>().PlayForward();

			_betting.SetActive(false);
			_betting.GetComponent<TweenPosition>().ResetToBeginning();

			_betting.GetComponentInChildren<TweenWidth>().ResetToBeginning();
			_betting.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
		}

		if( !_isMe )
		{
			_card.SetActive(true);
			for(int i = 0;i < 2;i++)
			{
				_sprCards[i].enabled = true;
				_sprCards[i].GetComponent<TweenPosition>().ResetToBeginning();
				_sprCards[i].GetComponent<TweenPosition>().PlayForward();
				
				_sprCards[i].GetComponent<TweenAlpha>().ResetToBeginning();
				_sprCards[i].GetComponent<TweenAlpha>().PlayForward();
			}

		}

	
		yield return new WaitForSeconds(0.3f);
		
		if( !_isMe )
		{
			for(int i = 0;i < 2;i++)
			{
				_sprCards[i].GetComponent<TweenPosition>().ResetToBeginning();
				_sprCards[i].enabled = false;
			}
		}
	}

	/// <summary>
	/// The bet slide starts at the profile's parent position minus the card's parent position, i.e.
	/// the profile expressed relative to this seat's card holder. For example, a profile parent at
	/// (120, 40) and a card parent at (20, 10) give (100, 30). The local seat uses a fixed (-100,
	/// 0) with nothing subtracted.
	/// </summary>
	private Vector3 GetBetStartPos()
	{
		Vector3 v = Vector3.zero;
		Vector3 p = _playerPref._profile.transform.parent.transform.localPosition;
		if( _isMe )
		{
			p = new Vector3(-100, 0, 0);
		}
		Vector3 t = Vector3.zero;
		if( !_isMe )
		{
			t = _card.transform.parent.transform.localPosition;
		}

		float x = p.x-t.x;
		float y = p.y-t.y;

		v = new Vector3(x, y, 0);

		return v;
	}

	/// <summary>
	/// The _betting term cancels out, so x = pot.x - chip.x - p.x - t.x + offset, and likewise for
	/// y. For example, a non-local seat with pot (0, 50), chip (10, 0), p (300, -100), t (20, 10)
	/// and offset (-103.5, -9.5) gives (-433.5, 130.5). The offset is (-100, 0) for the local seat
	/// and (-75, -9.5) for the Card_Bottom_Right holder.
	/// </summary>
	private Vector3 GetGatherPos()
	{
		Vector3 v = Vector3.zero;
		Vector3 p = transform.localPosition;
		if( _isMe )
		{
			p = transform.parent.localPosition;
		}
		Vector3 t = Vector3.zero;
		if( !_isMe )
		{
			t = _card.transform.parent.transform.localPosition;
		}

		Vector3 ori = _betting.transform.localPosition;
		Vector3 c = _chip.transform.localPosition;
		Vector3 pot = Game._instance._pot.transform.localPosition;

		float x = 0;
		float y = 0;
		if( _isMe )
		{
			x = -100;
			y = 0;
		}
		else if( _card.gameObject.name.Equals("Card_Bottom_Right") || _card.gameObject.name.Equals("Card_Bottom_Right") )
		{
			x = -75;
			y = -9.5f;
		}
		else
		{
			x = -103.5f;
			y = -9.5f;
		}

		float xx = (ori.x + (pot.x - ori.x - c.x)) - p.x-t.x + x;
		float yy = (ori.y + (pot.y - ori.y - c.y)) - p.y-t.y + y;

		v = new Vector3(xx, yy, 0);
		return v;
	}

	/// <summary>
	/// Assigning Transform.parent keeps world position, so reading localPosition while the center
	/// pot object is parented under _p_pot gives the center pot in _p_pot's space. The object is
	/// then always put back under _uiRoot.
	/// </summary>
	private Vector3 GetCPotPos()
	{
		Vector3 v = Vector3.zero;
		Game._instance._potObj.transform.parent = _playerPref._p_pot.transform;
		v = Game._instance._potObj.transform.localPosition;
		Game._instance._potObj.transform.parent = Game._instance._uiRoot.transform;
		return v;
	}

	/// <summary>
	/// Uses the same reparenting trick to get the fold target in _card's space, for the card-back
	/// slide.
	/// </summary>
	private Vector3 GetCardStartPos()
	{
		Vector3 v = Vector3.zero;
		Game._instance._cardFoldTarget.transform.parent = _card.transform;
		v = Game._instance._cardFoldTarget.transform.localPosition;
		Game._instance._cardFoldTarget.transform.parent = Game._instance._uiRoot.transform;
		return v;
	}

	// Disable player props from game manager
	public void Disable(bool isForce = false)
	{
		_seat = 0;
		if( _isMe )
		{
			if( isForce || GameInfoManager.Instance.isSpectator() || GameInfoManager.Instance.isWaiting() )
			{
				_playerPref._playing.SetActive (false);
				_card.SetActive(false);
				_dealer.SetActive(false);
			}
			else
			{
				_playerPref._playing.SetActive (true);
			}
		}
		else
		{
			_playerPref._playing.SetActive (false);
			_nick.SetActive(false);
			_card.SetActive(false);
			_dealer.SetActive(false);

			if( isForce )
			{
				ShowJoin (false);
				ShowInvite (false);
			}
			else if(GameInfoManager.Instance.isSpectator())
			{
				ShowJoin(true);
				ShowInvite(false);
			}
			else if( _isLastPos && !GameInfoManager.Instance.isWaiting() )
			{
				ShowJoin (false);
				ShowInvite (false);
			}
			else
			{
				ShowJoin (false);
				ShowInvite (true);
			}
		}

		_playerPref._allin.SetActive(false);
		SetCardsNormal();
	}

	/// <summary>
	/// Hides the card backs, waits wait seconds, then hides the action label. A value of 0 flips
	/// the revealed hand over 0.4 s on other seats that have _needShowCard set; any other value
	/// only waits 0.4 s.
	/// </summary>
	public System.Collections.IEnumerator StartShowCardAnim(long value, float wait, bool needSound)
	{
		_sprCards[0].enabled = false;
		_sprCards[1].enabled = false;

		float duration = 0.4f;

		if( wait > 0 )
		{
			yield return new WaitForSeconds(wait);
		}

		Game._instance.CheckHideActionLabel(true);
		if(value == 0)
		{
			if( !_isMe && _playerPref._needShowCard )
			{
				_playerPref._hand.SetActive(true);
				SetNormal();

				StartCoroutine(_playerPref._handCards[0].GetComponent<CardRotation>().StartRotate(duration));
				StartCoroutine(_playerPref._handCards[1].GetComponent<CardRotation>().StartRotate(duration));
				SoundManager.Instance.PlaySound(SoundManager.Snd.CARD_FLIP, 0.008f);
			}
			
			yield return new WaitForSeconds(duration);
		}
		else
		{
			yield return new WaitForSeconds(duration);
		}

		yield break;
	}

	/// <summary>
	/// Sequence: applause (plus WOW when big), the pot slides to the seat, won chips are added to
	/// the in-hand label, then the profile pulses 1.1, 0.8, 1.2, 1.1 in 0.1 s steps. Coins burst,
	/// and suit effects play when the win is big. The local background or the other seat's nickname
	/// is hidden, the winner label and money tweens play, and the seat pot is hidden.
	/// </summary>
	public System.Collections.IEnumerator StartWinnerAnim(AnimType animType, long wonchip, bool isBigWin, bool needSound = false)
	{
		if(needSound)
		{
			if(isBigWin)
			{
				SoundManager.Instance.PlaySound(SoundManager.Snd.WOW, 0.1f);
				SoundManager.Instance.PlaySound(SoundManager.Snd.APPLAUSE, 0.5f);
			}
			else
			{
				SoundManager.Instance.PlaySound(SoundManager.Snd.APPLAUSE, 0.1f);
			}
		}

		_playerPref._p_pot.GetComponent<UISprite>().enabled = false;
		_playerPref._p_pot.GetComponentInChildren<UILabel>().enabled = false;

		yield return StartCoroutine( StartPotAnimation(0.6f, 0.2f) );
		_inhand_money += wonchip;
		_inhand_chip.GetComponentInChildren<UILabel>().text =  "$"+PokerUtil.ConvertDisplayNumber(_inhand_money);

		// GetComponentsInChildren skips inactive objects by default, so the label is activated to
		// configure its children, deactivated again, and reactivated once everything is ready to
		// play.
		_playerPref._winnerLabel.SetActive(true);
		_playerPref._winnerLabel.GetComponentsInChildren<TweenAlpha>()[0].duration = 0.2f;
		_playerPref._winnerLabel.GetComponentsInChildren<TweenAlpha>()[0].ResetToBeginning();
		_playerPref._winnerLabel.GetComponentsInChildren<TweenAlpha>()[1].duration = 0.2f;
		_playerPref._winnerLabel.GetComponentsInChildren<TweenAlpha>()[1].delay = 0.2f;
		_playerPref._winnerLabel.GetComponentsInChildren<TweenAlpha>()[1].ResetToBeginning();

		UILabel winnerLabel = _playerPref._winnerLabel.GetComponentsInChildren<UILabel>()[0];
		winnerLabel.text = StringDataManager.GetString("INGAME", "WINNER");
		string wtext = string.Empty;
		winnerLabel.transform.localPosition = new Vector3(0,0,0);

		// Main and side pot wins add a sublabel and raise the winner text by 15 units; a plain
		// WINNER keeps it at the origin with an empty sublabel.
		if( animType == AnimType.WINNER_MAIN )
		{
			wtext = StringDataManager.GetString("INGAME", "MAIN_POT");
			winnerLabel.transform.localPosition = new Vector3(0,15,0);
		}
		else if( animType == AnimType.WINNER_SIDE )
		{
			wtext = StringDataManager.GetString("INGAME", "SIDE_POT");
			winnerLabel.transform.localPosition = new Vector3(0,15,0);
		}

		_playerPref._winnerLabel.GetComponentsInChildren<UILabel>()[1].text = wtext;
		_playerPref._winnerLabel.SetActive(false);

		_playerPref._winnerLabel.GetComponentInChildren<TweenWidth>().duration = 0.2f;
		_playerPref._winnerLabel.GetComponentInChildren<TweenWidth>().ResetToBeginning();

		_playerPref._moneyLabel.text = "$"+PokerUtil.ConvertDisplayNumber(wonchip);
		_playerPref._moneyLabel.GetComponent<TweenPosition>().duration = 0.2f;
		_playerPref._moneyLabel.GetComponent<TweenPosition>().delay = 0.6f;
		_playerPref._moneyLabel.GetComponent<TweenPosition>().ResetToBeginning();

		_playerPref._gaugeWinner.SetActive(true);

		_playerPref._winner.SetActive(true);
		_playerPref._winner.GetComponent<TweenScale>().duration = 0.2f;
		_playerPref._winner.GetComponent<TweenScale>().from = new Vector3(0.1f, 0.1f, 1);
		_playerPref._winner.GetComponent<TweenScale>().to = Vector3.one;
		_playerPref._winner.GetComponent<TweenScale>().ResetToBeginning();

		Vector3 vOri = new Vector3(1.1f, 1.1f, 1);
		Vector3 vMin = new Vector3(0.8f, 0.8f, 1);
		Vector3 vMax = new Vector3(1.2f, 1.2f, 1);
		float duration = 0.1f;
		
		TweenScale ts = _playerPref._profileObject.GetComponent<TweenScale>();
		ts.duration = duration;
		ts.from = vOri;
		ts.to = vMin;
		ts.ResetToBeginning();

		yield return new WaitForEndOfFrame();
		ts.PlayForward();
		_playerPref._winner.GetComponent<TweenScale>().PlayForward();

		yield return new WaitForSeconds(duration);

		ts.from = vMin;
		ts.to = vMax;
		ts.ResetToBeginning();

		yield return new WaitForEndOfFrame();
		ts.PlayForward();

		yield return new WaitForSeconds(duration);

		ts.from = vMax;
		ts.to = vOri;
		ts.ResetToBeginning();
		
		yield return new WaitForEndOfFrame();
		ts.PlayForward();
		
		for(int i = 0;i < _playerPref._winnerCoin.Count;i++)
		{
			StartCoroutine( _playerPref._winnerCoin[i].StartAnim(isBigWin) );
		}

		if(isBigWin)
		{
			for(int i = 0;i < _playerPref._winnerSuit.Count;i++)
			{
				StartCoroutine( _playerPref._winnerSuit[i].StartAnim() );
			}
		}

		if( _isMe )
		{
			_myBG.SetActive(false);
		}
		else
		{
			_nick.SetActive(false);
		}

		_playerPref._winnerLabel.SetActive(true);
		_playerPref._winnerLabel.GetComponentInChildren<TweenWidth>().PlayForward();
		_playerPref._winnerLabel.GetComponentsInChildren<TweenAlpha>()[0].PlayForward();
		_playerPref._winnerLabel.GetComponentsInChildren<TweenAlpha>()[1].PlayForward();
		_playerPref._moneyLabel.GetComponent<TweenPosition>().PlayForward();

		_playerPref._p_pot.SetActive(false);
	}

	public void HideWinner()
	{
		_playerPref._gaugeWinner.SetActive(false);
		_playerPref._winner.SetActive(false);
		_playerPref._winnerLabel.SetActive(false);
		_playerPref._p_pot.SetActive(false);
	}

	public void StartAllIn()
	{
		_playerPref._allin.SetActive(true);
		// Unlike the static marker in SetPlayerInfo, this one rotates.
		_playerPref._allin.GetComponent<TweenRotation>().enabled = true;
	}

	/// <summary>
	/// A non-empty URL is loaded when there is no texture, no remembered URL, or a different URL.
	/// Otherwise the default image is loaded when there is no texture or the index changed. Nothing
	/// starts while the object is inactive.
	/// </summary>
	public void ShowPhoto(int user_id, string photo_url, int default_img)
	{
		if( !string.IsNullOrEmpty(photo_url) )
		{
			if( _playerPref._photo.mainTexture == null || string.IsNullOrEmpty(_playerPref._prev_photo_url) || !photo_url.Equals(_playerPref._prev_photo_url) )
			{
				if( gameObject != null && gameObject.activeInHierarchy )
				{
					StartCoroutine( StartLoadUrlImg(user_id, photo_url, default_img) );
				}
			}
		}
		else
		{
			if( _playerPref._photo.mainTexture == null || default_img != _playerPref._prev_default_img )
			{
				if( gameObject != null && gameObject.activeInHierarchy )
				{
					StartCoroutine( StartLoadPhoto(user_id, default_img) );
				}
			}
		}
	}

	/// <summary>
	/// Clears the photo and fetches the default image. A result that arrives after the seat changed
	/// user is dropped. On success the index is remembered and the remembered URL is cleared, so a
	/// later URL photo is not skipped. On error the photo stays empty.
	/// </summary>
	private System.Collections.IEnumerator StartLoadPhoto(int user_id, int default_img)
	{
		_playerPref._photo.mainTexture = null;

		WWW www = new WWW(PlayerManager.GetDefaultImgPath(default_img));
		yield return www;
		
		if(string.IsNullOrEmpty(www.error))
		{
			if(this.IsUserChanged(user_id))
			{
				yield break;
			}

			_playerPref._photo.mainTexture = www.texture;
			_playerPref._prev_default_img = default_img;
			_playerPref._prev_photo_url = string.Empty;
		}
	}

	/// <summary>
	/// Tries the copy cached in temporaryCachePath under the file name PokerUtil extracts from the
	/// URL. Any IO or decode failure falls through to downloading. A successful download is shown,
	/// unless the user changed, and written back to the cache, while a failed one falls back to the
	/// default image. _prev_default_img is set to -1 so a later switch to a default image reloads
	/// it.
	/// </summary>
	private System.Collections.IEnumerator StartLoadUrlImg(int user_id, string url, int default_img)
	{
		_playerPref._photo.mainTexture = null;
		string filenm = PokerUtil.GetFileFromUrl(url);

		if(!string.IsNullOrEmpty(filenm))
		{
			string cacheDir = Application.temporaryCachePath;
			string path = cacheDir + "/" + filenm;
			
			try
			{
				if(!Directory.Exists(cacheDir))
				{
					Directory.CreateDirectory(cacheDir);
				}
				
				if(System.IO.File.Exists(path))
				{
					byte[] bytes = System.IO.File.ReadAllBytes(path);
					// The 4×4 size is only a placeholder; LoadImage resizes the texture to the
					// decoded image.
					Texture2D texture2D = new Texture2D(4, 4);
					if( texture2D.LoadImage(bytes) )
					{
						_playerPref._photo.mainTexture = texture2D;
						_playerPref._prev_photo_url = url;
						_playerPref._prev_default_img = -1;
						yield break;
					}
				}
			}
			catch(System.Exception)
			{
			}
		}

		
		WWW www = new WWW(url);
		yield return www;
		
		if(string.IsNullOrEmpty(www.error))
		{
			if( this.IsUserChanged( user_id ) )
			{
				yield break;
			}
			
			_playerPref._photo.mainTexture = www.texture;
			_playerPref._prev_photo_url = url;
			_playerPref._prev_default_img = -1;

			string cacheDir = Application.temporaryCachePath;
			string path = cacheDir + "/" + filenm;

			try
			{
				if(!Directory.Exists(cacheDir))
				{
					Directory.CreateDirectory(cacheDir);
				}

				System.IO.File.WriteAllBytes(path, www.bytes);
			}
			catch(System.Exception)
			{
			}
		}
		else
		{
			StartCoroutine( StartLoadPhoto(user_id, default_img) );
		}
	}

	/// <summary>
	/// Compares with the user id SetPlayer last stored, so an image that finishes loading after the
	/// seat changed hands is discarded.
	/// </summary>
	public bool IsUserChanged(int user_id)
	{
		if(user_id != _playerPref._user_id)
		{
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Only ring tables use join and invite buttons; at other table types both calls leave them
	/// untouched.
	/// </summary>
	public void ShowJoin(bool isShow)
	{
		if( GameInfoManager._gameInfo.game_type.Equals( "ring_table" ) )
		{
			_playerPref._join.SetActive(isShow);
		}
	}
	
	public void ShowInvite(bool isShow)
	{
		if( GameInfoManager._gameInfo.game_type.Equals( "ring_table" ) )
		{
			_playerPref._invite.SetActive(isShow);
		}
	}

	/// <summary>
	/// Plays a pop, clears any bubble or emoji already shown, and closes the emoji picker if it is
	/// open for this seat. A message containing the &amp;emo: marker whose remainder
	/// PokerUtil.IsEmoKey accepts shows that emoji, so &amp;emo:K yields key K; anything else
	/// becomes a text bubble.
	/// </summary>
	public void ShowBubble(string msg)
	{
		SoundManager.Instance.PlaySound(SoundManager.Snd.POP, 0.001f);

		HideBubble();
		_playerPref.HideEmo();
		if(Game._instance._emoSeatId == _seat_id)
		{
			Game._instance.HideEmoSelect();
		}
		if(_crShowBubble != null)
		{
			StopCoroutine(_crShowBubble);
		}

		if( msg.Contains("&emo:") && PokerUtil.IsEmoKey(msg.Replace("&emo:", string.Empty)) )
		{
			string key = msg.Replace("&emo:", string.Empty);
			_playerPref.ShowEmo(key);
		}
		else
		{
			ShowMsg(msg);
		}
	}

	private void ShowMsg(string msg)
	{
		_crShowBubble = StartShowBubble(msg);
		StartCoroutine(_crShowBubble);
	}

	/// <summary>
	/// Wraps at 12 characters onto at most two lines. For example, 10 characters stay as they are,
	/// 20 become 12 + line break + 8, and 30 become 12 + line break + the next 12 + "...". Because
	/// the short branch needs fewer than 24 characters, a message of exactly 24 also gets "..."
	/// appended. The bubble is transparent for one frame while the text changes, and the countdown
	/// in Update hides it after WAITTIME.
	/// </summary>
	private System.Collections.IEnumerator StartShowBubble(string msg)
	{
		_curTime = WAITTIME;
		
		_playerPref._bubble.SetActive(true);
		_playerPref._bubble.GetComponent<UIWidget>().alpha = 0;

		int limit = 12;
		string viewMsg = msg;
		if( msg.Length > limit )
		{
			viewMsg = msg.Substring(0, limit);
			if( msg.Length < limit*2 )
			{
				viewMsg += "\r\n";
				viewMsg += msg.Substring(limit, msg.Length-limit);
			}
			else
			{
				viewMsg += "\r\n";
				viewMsg += msg.Substring(limit, limit)+"...";
			}
		}
		
		_playerPref._lbBubble.text = viewMsg;
		yield return new WaitForEndOfFrame();

		_playerPref._bubble.GetComponent<UIWidget>().alpha = 1;
	}

	/// <summary>
	/// Also runs when Update's countdown reaches zero; the _playerPref null check lets it run
	/// before the reference is set.
	/// </summary>
	public void HideBubble()
	{
		if( _playerPref != null )
		{
			_playerPref._bubble.SetActive(false);
		}

		_curTime = 0;
		if(_crShowBubble != null)
		{
			StopCoroutine(_crShowBubble);
		}
	}

	/// <summary>
	/// Counts the bubble timer down by frame time; the bubble hides on the first frame that takes
	/// it to zero or below.
	/// </summary>
	void Update()
	{
		if( _curTime > 0 )
		{
			_curTime -= Time.deltaTime;

			if( _curTime <= 0 )
			{
				HideBubble();
			}
		}
	}

	/// <summary>
	/// The local seat always deals to center. Other seats map by hierarchy names under 5Players or
	/// 9Players, and any name not listed falls through to center.
	/// </summary>
	public string GetDealerAction()
	{
		if( _isMe ) {
			return "center";
		}

		if( transform.parent.gameObject.name.Equals("5Players") ) {
			if( gameObject.name.Equals("Player0") || gameObject.name.Equals("Player1") ) {
				return "left";
			}
			else if( gameObject.name.Equals("Player2") || gameObject.name.Equals("Player3") ) {
				return "right";
			}
			else if( gameObject.name.Equals("Player4") ) {
				return "center";
			}
		} else if( transform.parent.gameObject.name.Equals("9Players") )
		{
			if (gameObject.name.Equals("Player1") || gameObject.name.Equals("Player2") || gameObject.name.Equals("Player3")) {
				return "left";
			}
			else if (gameObject.name.Equals("Player4") || gameObject.name.Equals("Player5") || gameObject.name.Equals("Player6")) {
				return "right";
			}
			else if (gameObject.name.Equals("Player0") || gameObject.name.Equals("Player7") || gameObject.name.Equals("Player8")) {
				return "center";
			}
		}

		return "center";
	}

	/// <summary>
	/// Unlike ClearJobList, this stops every coroutine on this component, including photo loads,
	/// the bubble and animations started by jobs, and then empties the queue.
	/// </summary>
	public void ClearAllCoroutine()
	{
		HideWinner();
		StopAllCoroutines();
		_joblist = new List<Job>();
		_isJobWorking = false;
	}
}
