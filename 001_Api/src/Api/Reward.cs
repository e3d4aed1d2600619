using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// What a claimed quest paid out.
	/// </summary>
	public class Reward : ApiBase
	{
		public string reward_type;
		public long reward_amount;

		public Reward(ISFSObject packObj) : base(packObj)
		{
			this.reward_type = _getStrMem("reward_type");
			this.reward_amount = _getLongMem("reward_amount");
		}

		public Reward()
		{
		}

		protected override void loadUp()
		{
			_putStrMem("reward_type", this.reward_type);
			_putLongMem("reward_amount", this.reward_amount);
		}
	}
}
