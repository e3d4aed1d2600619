/*
 * Maps one stake level between an SFS object and fields: a stake id, small and big blinds, and the
 * minimum and maximum buy-in. loadUp writes the same five keys back.
 */
using Sfs2X.Entities.Data;

namespace Api
{
	public class Stake : ApiBase
	{
		public string stake_id;
		public long small_blind;
		public long big_blind;
		public long buyin_min;
		public long buyin_max;

		/// <summary>
		/// Used by ProfileLocation to decode its nested ring_table_stake sub-object.
		/// </summary>
		public Stake(ISFSObject packObj) : base(packObj)
		{
			this.stake_id = _getStrMem("stake_id");
			this.small_blind = _getLongMem("small_blind");
			this.big_blind = _getLongMem("big_blind");
			this.buyin_min = _getLongMem("buyin_min");
			this.buyin_max = _getLongMem("buyin_max");
		}

		public Stake()
		{
		}

		protected override void loadUp()
		{
			_putStrMem("stake_id", this.stake_id);
			_putLongMem("small_blind", this.small_blind);
			_putLongMem("big_blind", this.big_blind);
			_putLongMem("buyin_min", this.buyin_min);
			_putLongMem("buyin_max", this.buyin_max);
		}
	}
}
