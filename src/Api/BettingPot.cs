/*
 * Maps one betting pot to and from an SFS object: the packet constructor reads the pot amount and
 * its seat id array, and loadUp writes both back under the same keys.
 */
using Sfs2X.Entities.Data;

namespace Api
{	
	public class BettingPot : ApiBase
	{
		public long bet_amount;
		public int[] bet_player_seat_ids;

		public BettingPot(ISFSObject packObj) : base(packObj)
		{
			this.bet_amount = _getLongMem("bet_amount");
			this.bet_player_seat_ids = _getIntArrMem("bet_player_seat_ids");
		}

		public BettingPot()
		{
		}

		protected override void loadUp()
		{
			_putLongMem("bet_amount", bet_amount);
			_putIntArrMem("bet_player_seat_ids", bet_player_seat_ids);
		}
	}
}
