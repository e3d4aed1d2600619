using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// A challenge quest. quest_id is the string id that RewardQuest and ResetQuest send.
	/// </summary>
	public class Quest : ApiBase
	{
		public string quest_id;
		public string title;
		public string reward_type;
		public long reward_amount;

		public Quest(ISFSObject packObj) : base(packObj)
		{
			this.quest_id = _getStrMem("quest_id");
			this.title = _getStrMem("title");
			this.reward_type = _getStrMem("reward_type");
			this.reward_amount = _getLongMem("reward_amount");
		}

		public Quest()
		{
		}

		protected override void loadUp()
		{
			_putStrMem("quest_id", this.quest_id);
			_putStrMem("title", this.title);
			_putStrMem("reward_type", this.reward_type);
			_putLongMem("reward_amount", this.reward_amount);
		}
	}
}
