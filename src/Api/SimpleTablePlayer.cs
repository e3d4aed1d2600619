/*
 * Carries one seated player of a room summary: seat, identity and the chips in hand are read from
 * the keyed object in the constructor and written back under the same keys by loadUp.
 */
using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// One occupied seat of a SimpleRoom.
	/// </summary>
	public class SimpleTablePlayer : ApiBase
	{
		public int seat_id;
		public int user_id;
		public string nick;
		public string photo_url;
		public int default_img;
		/// <summary>
		/// inhand_chip is a long, read and written with the long accessors.
		/// </summary>
		public long inhand_chip;

		public SimpleTablePlayer(ISFSObject packObj) : base(packObj)
		{
			this.seat_id = _getIntMem("seat_id");
			this.user_id = _getIntMem("user_id");
			this.nick = _getStrMem("nick");
			this.photo_url = _getStrMem("photo_url");
			this.default_img = _getIntMem("default_img");
			this.inhand_chip = _getLongMem("inhand_chip");
		}

		public SimpleTablePlayer()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("seat_id", this.seat_id);
			_putIntMem("user_id", this.user_id);
			_putStrMem("nick", this.nick);
			_putStrMem("photo_url", this.photo_url);
			_putIntMem("default_img", this.default_img);
			_putLongMem("inhand_chip", this.inhand_chip);
		}
	}
}
