/*
 * Carries one player's profile: the constructor reads seven values from the keyed object and
 * loadUp writes the same seven back under the same key names, so a read followed by a write keeps
 * them.
 */
using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// A player's full profile as the profile answer and Unfriend carry it.
	/// </summary>
	public class Profile : ApiBase
	{
		public int user_id;
		public string nick;
		public string photo_url;
		public int default_img;
		public long chip;
		public int league;
		public int vip_lv;

		public Profile(ISFSObject packObj) : base(packObj)
		{
			this.user_id = _getIntMem("user_id");
			this.nick = _getStrMem("nick");
			this.photo_url = _getStrMem("photo_url");
			this.default_img = _getIntMem("default_img");
			// chip is a long, so chip counts beyond the int range survive the round trip.
			this.chip = _getLongMem("chip");
			this.league = _getIntMem("league");
			this.vip_lv = _getIntMem("vip_lv");
		}

		public Profile()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("user_id", this.user_id);
			_putStrMem("nick", this.nick);
			_putStrMem("photo_url", this.photo_url);
			_putIntMem("default_img", this.default_img);
			_putLongMem("chip", this.chip);
			_putIntMem("league", this.league);
			_putIntMem("vip_lv", this.vip_lv);
		}
	}
}
