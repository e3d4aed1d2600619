using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// Prize for one finishing place of a sit-n-go.
	/// </summary>
	public class SitNGoReward : ApiBase
	{
		public int rank;
		public long reward_amount;

		public SitNGoReward(ISFSObject packObj) : base(packObj)
		{
			this.rank = _getIntMem("rank");
			this.reward_amount = _getLongMem("reward_amount");
		}

		public SitNGoReward()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("rank", this.rank);
			_putLongMem("reward_amount", this.reward_amount);
		}
	}
}
