/*
 * Maps a table-state message between its keyed object and typed fields. The constructor reads the
 * scalars, the optional stake and four lists of nested objects, and loadUp writes each back under
 * the same key. Every list reader appends into the list the field was initialised with and returns
 * it, so an absent key yields an empty list, never null. Every writer builds a fresh array from
 * the current list, so an empty list becomes an empty array.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// Table state pushed by the game server: stake, phase, seats to act and the time to act, the seated
	/// players, the pots, the community cards and, at the show down, the result of each pot.
	/// </summary>
	public class GameInfo : ApiBase
	{
		public string game_type;
		public Stake stake;
		public int seat_count;
		public string phase;
		public int dealer_seat;
		public int prev_betting_seat;
		public int betting_seat;
		public long betting_time;
		public List<TablePlayer> players = new List<TablePlayer>();
		public List<BettingPot> pots = new List<BettingPot>();
		public List<Card> community_cards = new List<Card>();
		public List<PotResult> pot_results = new List<PotResult>();

		public GameInfo(ISFSObject packObj) : base(packObj)
		{
			this.game_type = _getStrMem("game_type");
			// stake is optional: it stays null when no stake object is present, so code reading it
			// must check for null.
			if(this._getObjMem("stake") != null)
			{
				this.stake = new Stake(this._getObjMem("stake"));
			}
			this.seat_count = _getIntMem("seat_count");
			this.phase = _getStrMem("phase");
			this.dealer_seat = _getIntMem("dealer_seat");
			this.prev_betting_seat = _getIntMem("prev_betting_seat");
			this.betting_seat = _getIntMem("betting_seat");
			this.betting_time = _getLongMem("betting_time");
			// Each list is read from its own key, and the element order of each array is kept, so
			// seat and card order follow the array.
			this.players = _get_players("players");
			this.pots = _get_pots("pots");
			this.community_cards = _get_community_cards("community_cards");
			this.pot_results = _get_pot_results("pot_results");
		}

		public GameInfo()
		{
		}

		protected override void loadUp()
		{
			_putStrMem("game_type", this.game_type);
			if(this.stake != null)
			{
				this._putObjMem("stake", this.stake.toSFS());
			}
			else
			{
				// A missing stake is passed to _putObjMem as null instead of leaving the key out.
				this._putObjMem("stake", null);
			}
			_putIntMem("seat_count", this.seat_count);
			_putStrMem("phase", this.phase);
			_putIntMem("dealer_seat", this.dealer_seat);
			_putIntMem("prev_betting_seat", this.prev_betting_seat);
			_putIntMem("betting_seat", this.betting_seat);
			_putLongMem("betting_time", this.betting_time);
			_put_players("players", this.players);
			_put_pots("pots", this.pots);
			_put_community_cards("community_cards", this.community_cards);
			_put_pot_results("pot_results", this.pot_results);
		}

		/// <summary>
		/// Each array element is wrapped in a new TablePlayer, so an array of two objects gives a
		/// two-player list in array order.
		/// </summary>
		private List<TablePlayer> _get_players(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
				return players;
			}
			for(int i = 0; i < arr.Count; i++)
			{
				players.Add(new TablePlayer(arr.GetSFSObject(i)));
			}
			return players;
		}

		/// <summary>
		/// Rebuilds the whole array from the list on each call and stores it under key, replacing
		/// what was there; the list must not be null, since its Count is read.
		/// </summary>
		private void _put_players(string key, List<TablePlayer> arr)
		{
			ISFSArray sfsArr = new SFSArray();
			for(int i = 0; i < arr.Count; i++)
			{
				sfsArr.AddSFSObject(arr[i].toSFS());
			}
			this._packObj.PutSFSArray(key, sfsArr);
		}

		private List<BettingPot> _get_pots(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
				return pots;
			}
			for(int i = 0; i < arr.Count; i++)
			{
				pots.Add(new BettingPot(arr.GetSFSObject(i)));
			}
			return pots;
		}

		private void _put_pots(string key, List<BettingPot> arr)
		{
			ISFSArray sfsArr = new SFSArray();
			for(int i = 0; i < arr.Count; i++)
			{
				sfsArr.AddSFSObject(arr[i].toSFS());
			}
			this._packObj.PutSFSArray(key, sfsArr);
		}

		private List<Card> _get_community_cards(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
				return community_cards;
			}
			for(int i = 0; i < arr.Count; i++)
			{
				community_cards.Add(new Card(arr.GetSFSObject(i)));
			}
			return community_cards;
		}

		private void _put_community_cards(string key, List<Card> arr)
		{
			ISFSArray sfsArr = new SFSArray();
			for(int i = 0; i < arr.Count; i++)
			{
				sfsArr.AddSFSObject(arr[i].toSFS());
			}
			this._packObj.PutSFSArray(key, sfsArr);
		}

		private List<PotResult> _get_pot_results(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
				return pot_results;
			}
			for(int i = 0; i < arr.Count; i++)
			{
				pot_results.Add(new PotResult(arr.GetSFSObject(i)));
			}
			return pot_results;
		}

		private void _put_pot_results(string key, List<PotResult> arr)
		{
			ISFSArray sfsArr = new SFSArray();
			for(int i = 0; i < arr.Count; i++)
			{
				sfsArr.AddSFSObject(arr[i].toSFS());
			}
			this._packObj.PutSFSArray(key, sfsArr);
		}

		/// <summary>
		/// Command name for this message type; Cmd gives the same string from an instance.
		/// </summary>
		public static string getCmd()
		{
			return "GameInfo";
		}

		public string Cmd()
		{
			return getCmd();
		}
	}
}
