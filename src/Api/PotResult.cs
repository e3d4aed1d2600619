/*
 * Maps one pot's showdown result between an SFS object and fields: winner seat ids, the made hand
 * as a list of Card objects, an optional kicker card, and the chips each winner takes. Nested
 * cards are read and written through their own Card constructor and toSFS.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Api
{	
    public class PotResult : ApiBase
    {
        public int[] winners;
        /// <summary>
        /// Field initializers run before the constructor body, so _get_made_hand finds this empty
        /// list and fills it in place.
        /// </summary>
        public List<Card> made_hand = new List<Card>();
        public string rank_name;
        public Card kicker;
        public long won_chip_each;

		public PotResult(ISFSObject packObj) : base(packObj)
		{
			this.winners = _getIntArrMem("winners");
			made_hand = _get_made_hand("made_hand");
			this.rank_name = _getStrMem("rank_name");
			// The kicker is optional: when the key yields no object, kicker stays null.
			if(this._getObjMem("kicker") != null)
			{
                kicker = new Card(this._getObjMem("kicker"));
			}
			this.won_chip_each = _getLongMem("won_chip_each");
		}

		public PotResult()
		{
		}

		protected override void loadUp()
		{
			_putIntArrMem("winners",winners);
			this._put_made_hand("made_hand", made_hand);
			_putStrMem("rank_name",rank_name);
			if(this.kicker != null)
			{
				this._putObjMem("kicker", kicker.toSFS());
			}
			else
			{
				// A missing kicker is passed on as null rather than being skipped, mirroring the
				// null check on the read side.
				this._putObjMem("kicker", null);
			}
			
			_putLongMem("won_chip_each",won_chip_each);
		}

		/// <summary>
		/// Appends one Card per array element to the existing made_hand list and returns that same
		/// list; if the array is null, the list is returned unchanged, for example still empty.
		/// </summary>
		private List<Card> _get_made_hand(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
				return made_hand;
			}

			for(int i = 0; i < arr.Count; i++)
			{
				made_hand.Add(new Card(arr.GetSFSObject(i)));
			}

			return made_hand;
		}

		private void _put_made_hand(string key, List<Card> arr)
		{
			// Builds a fresh array from the list, so the list must not be null when loadUp runs.
			ISFSArray sfsArr = new SFSArray();
			for(int i = 0; i < arr.Count; i++)
			{
				sfsArr.AddSFSObject(arr[i].toSFS());
			}
			this._packObj.PutSFSArray(key, sfsArr);
		}
	}
}
