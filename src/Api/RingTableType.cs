/*
 * Maps a ring table category between an SFS object and fields: title strings, an int array of seat
 * counts and a list of RingTableStake entries. Each stake entry is decoded and encoded through its
 * own constructor and toSFS.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Api
{
    public class RingTableType : ApiBase
    {
        public string title;
        public string sub_title;
        public int[] max_seats;
        public List<RingTableStake> stakes = new List<RingTableStake>();

		public RingTableType(ISFSObject packObj) : base(packObj)
		{
			this.title = _getStrMem("title");
			this.sub_title = _getStrMem("sub_title");
			this.max_seats = _getIntArrMem("max_seats");
			this.stakes = _get_stakes("stakes");
		}

		public RingTableType()
		{
		}

		protected override void loadUp()
		{
			_putStrMem("title", this.title);
			_putStrMem("sub_title", this.sub_title);
			_putIntArrMem("max_seats", this.max_seats);
			_put_stakes("stakes", this.stakes);
		}

		/// <summary>
		/// Fills the stakes list created by the field initializer and returns it; a null array
		/// returns the list unchanged, so stakes is never null after construction.
		/// </summary>
		private List<RingTableStake> _get_stakes(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
                return stakes;
			}

			for(int i = 0; i < arr.Count; i++)
			{
				stakes.Add(new RingTableStake(arr.GetSFSObject(i)));
			}

			return stakes;
		}

		private void _put_stakes(string key, List<RingTableStake> arr)
		{
			// Writes a new array built from the list, one toSFS object per stake, in list order.
			ISFSArray sfsArr = new SFSArray();
			for(int i = 0; i < arr.Count; i++)
			{
				sfsArr.AddSFSObject(arr[i].toSFS());
			}
			this._packObj.PutSFSArray(key, sfsArr);
		}
	}
}
