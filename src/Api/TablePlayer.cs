/*
 * Maps a table player and the Card type between SFS objects and fields. Card is a rank and suit
 * pair used here for a player's hand and elsewhere for pot results. The player constructor reads
 * identity, chip amounts, betting state and a list of cards. loadUp writes the same keys back,
 * rebuilding the hands array from the list.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Api
{
    /// <summary>
    /// A single card as two ints; what the rank and suit values mean is not set here.
    /// </summary>
    public class Card : ApiBase
    {
        public int rank;
        public int suit;

		public Card(ISFSObject packObj) : base(packObj)
		{
			this.rank = _getIntMem("rank");
			this.suit = _getIntMem("suit");
		}

		public Card()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("rank", this.rank);
			_putIntMem("suit", this.suit);
		}
    }


	public class TablePlayer : ApiBase
	{
		public int seat_id;
		public int user_id;
		public string nick;
		public string photo_url;
		public int default_img;
        public int league;

        public long inhand_chip;
        public long inhand_snapshot;
        public long total_bet_amount;

		public int play_status;
		public long bet_amount;
		/// <summary>
		/// Read and written as a long array through the dedicated long-array helpers, unlike the
		/// int arrays elsewhere.
		/// </summary>
		public long[] bet_log;
		public string last_bet_action;
        /// <summary>
        /// Starts empty, so a player with no hands array in the packet ends with zero cards rather
        /// than null.
        /// </summary>
        public List<Card> hands = new List<Card>();

		public TablePlayer(ISFSObject packObj) : base(packObj)
		{
			this.seat_id = _getIntMem("seat_id");
			this.user_id = _getIntMem("user_id");
			this.nick = _getStrMem("nick");
			this.photo_url = _getStrMem("photo_url");
			this.default_img = _getIntMem("default_img");
            this.league = _getIntMem("league");

            this.inhand_chip = _getLongMem("inhand_chip");
			this.inhand_snapshot = _getLongMem("inhand_snapshot");
			this.total_bet_amount = _getLongMem("total_bet_amount");
			this.play_status = _getIntMem("play_status");
			this.bet_amount = _getLongMem("bet_amount");
			this.bet_log = _getLongArrMem("bet_log");
			this.last_bet_action = _getStrMem("last_bet_action");
			// Must come after the field initializer has run, which C# guarantees because
			// initializers run before the base constructor call.
			hands = _get_hands("hands");
		}

		public TablePlayer()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("seat_id", seat_id);
			_putIntMem("user_id", user_id);
			_putStrMem("nick", nick);
			_putStrMem("photo_url", photo_url);
			_putIntMem("default_img", default_img);
            _putIntMem("league", league);

            _putLongMem("inhand_chip", inhand_chip);
			_putLongMem("inhand_snapshot", inhand_snapshot);
			_putLongMem("total_bet_amount", total_bet_amount);
			_putIntMem("play_status", play_status);
			_putLongMem("bet_amount", bet_amount);
			_putLongArrMem("bet_log",bet_log);
			_putStrMem("last_bet_action",last_bet_action);
			_put_hands("hands", hands);
		}

		/// <summary>
		/// Appends one Card per array element to hands and returns it; a null array returns the
		/// empty list.
		/// </summary>
		private List<Card> _get_hands(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
				return hands;
			}

			for(int i = 0; i < arr.Count; i++)
			{
				hands.Add(new Card(arr.GetSFSObject(i)));
			}

			return hands;
		}

		/// <summary>
		/// A new array is built on every write, so repeated loadUp calls replace the key rather
		/// than adding to it.
		/// </summary>
		private void _put_hands(string key, List<Card> arr)
		{
			ISFSArray sfsArr = new SFSArray();
			for(int i = 0; i < arr.Count; i++)
			{
				sfsArr.AddSFSObject(arr[i].toSFS());
			}
			this._packObj.PutSFSArray(key, sfsArr);
		}
    }
}
