using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// What a claimed quest paid out (RewardQuestResponse.reward). The scripts read no member of
	/// it; its keys stay in the shared object, so a re-send keeps them.
	/// </summary>
	public class Reward : ApiBase
	{
		public Reward(ISFSObject packObj) : base(packObj)
		{
		}

		public Reward()
		{
		}

		protected override void loadUp()
		{
		}
	}
}
