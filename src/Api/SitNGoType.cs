/*
 * Maps a sit-and-go category between an SFS object and fields: titles, an enable flag, a
 * seat-count int array and a list of SitNGoStake entries. Each SitNGoStake in turn carries its own
 * two reward lists.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Api
{
    public class SitNGoType : ApiBase
    {
        public string title;
        public string sub_title;
        public bool enable;
        public int[] max_seats;
        public List<SitNGoStake> stakes = new List<SitNGoStake>();

		public SitNGoType(ISFSObject packObj) : base(packObj)
		{
			this.title = _getStrMem("title");
			this.sub_title = _getStrMem("sub_title");
			this.max_seats = _getIntArrMem("max_seats");
			// Each stake decodes its own reward lists in its constructor, so this one call decodes
			// the whole nested tree.
			this.stakes = _get_stakes("stakes");
			this.enable = _getBoolMem("enable");
		}

		public SitNGoType()
		{
		}

		protected override void loadUp()
		{
			_putStrMem("title", this.title);
			_putStrMem("sub_title", this.sub_title);
			_putIntArrMem("max_seats", this.max_seats);
			_put_stakes("stakes", this.stakes);
			_putBoolMem("enable", this.enable);
		}

		/// <summary>
		/// Appends to the initializer's list and returns it; a null array leaves stakes empty but
		/// not null.
		/// </summary>
		private List<SitNGoStake> _get_stakes(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
                return stakes;
			}

			for(int i = 0; i < arr.Count; i++)
			{
				stakes.Add(new SitNGoStake(arr.GetSFSObject(i)));
			}

			return stakes;
		}

		private void _put_stakes(string key, List<SitNGoStake> arr)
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
