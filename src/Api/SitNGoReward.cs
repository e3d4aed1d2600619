using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// Prize for one finishing place of a sit-n-go (SitNGoStake.reward_5/reward_9). The scripts read
	/// no member of it; its keys stay in the shared object, so a re-send keeps them.
	/// </summary>
	public class SitNGoReward : ApiBase
	{
		public SitNGoReward(ISFSObject packObj) : base(packObj)
		{
		}

		public SitNGoReward()
		{
		}

		protected override void loadUp()
		{
		}
	}
}
