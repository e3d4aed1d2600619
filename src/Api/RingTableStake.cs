using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// A ring-table stake. The buy-in key is "buy_in_max", spelled as the callers read it (Api.Stake uses
	/// "buyin_max").
	/// </summary>
	public class RingTableStake : ApiBase
	{
		public string stake_id;
		public long small_blind;
		public long big_blind;
		public long buy_in_max;

		public RingTableStake(ISFSObject packObj) : base(packObj)
		{
			this.stake_id = _getStrMem("stake_id");
			this.small_blind = _getLongMem("small_blind");
			this.big_blind = _getLongMem("big_blind");
			this.buy_in_max = _getLongMem("buy_in_max");
		}

		public RingTableStake()
		{
		}

		protected override void loadUp()
		{
			_putStrMem("stake_id", this.stake_id);
			_putLongMem("small_blind", this.small_blind);
			_putLongMem("big_blind", this.big_blind);
			_putLongMem("buy_in_max", this.buy_in_max);
		}
	}
}
