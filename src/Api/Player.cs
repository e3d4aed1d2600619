/*
 * Maps the player's profile and wallet between a received object and public fields, and loadUp
 * packs the same eight keys the constructor reads, so renaming or retyping a key on one side
 * breaks the round trip.
 */
using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// The player's own profile and wallet, sent as "player" in many answers and kept as PlayerManager._player.
	/// </summary>
	public class Player : ApiBase
	{
		public int user_id;
		public string nick;
		public string photo_url;
		public int default_img;
		public long chip;
		public long diamond;
		public int vip_lv;
		public int league;

		public Player(ISFSObject packObj) : base(packObj)
		{
			this.user_id = _getIntMem("user_id");
			this.nick = _getStrMem("nick");
			this.photo_url = _getStrMem("photo_url");
			this.default_img = _getIntMem("default_img");
			// chip and diamond travel as longs, unlike the int ids and levels, so their getter and
			// putter types must stay paired.
			this.chip = _getLongMem("chip");
			this.diamond = _getLongMem("diamond");
			this.vip_lv = _getIntMem("vip_lv");
			this.league = _getIntMem("league");
		}

		public Player()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("user_id", this.user_id);
			_putStrMem("nick", this.nick);
			_putStrMem("photo_url", this.photo_url);
			_putIntMem("default_img", this.default_img);
			_putLongMem("chip", this.chip);
			_putLongMem("diamond", this.diamond);
			_putIntMem("vip_lv", this.vip_lv);
			_putIntMem("league", this.league);
		}
	}
}
