/*
 * Maps shoot-out data between SFS objects and fields. ShootOutReward and ShootOutEnterDiaCost are
 * flat per-round records, and ShootOutType holds lists of each plus its own scalars. The lists are
 * filled on read by helper methods that wrap each array element in the matching record type, and
 * loadUp rebuilds fresh arrays from the lists through each record's toSFS.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Api
{
    /// <summary>
    /// One reward entry keyed by round and rank; reward is a long, while round and rank are ints.
    /// </summary>
    public class ShootOutReward : ApiBase
    {
        public int round;
        public int rank;
        public long reward;

		public ShootOutReward(ISFSObject packObj) : base(packObj)
		{
			this.round = _getIntMem("round");
			this.rank = _getIntMem("rank");
			this.reward = _getLongMem("reward");
		}

		public ShootOutReward()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("round", this.round);
			_putIntMem("rank", this.rank);
			_putLongMem("reward", this.reward);
		}
	}

    /// <summary>
    /// Diamond cost for entering a given round; both members are ints.
    /// </summary>
    public class ShootOutEnterDiaCost : ApiBase
    {
        public int round;
        public int dia_cost;

		public ShootOutEnterDiaCost(ISFSObject packObj) : base(packObj)
		{
			this.round = _getIntMem("round");
			this.dia_cost = _getIntMem("dia_cost");
		}

		public ShootOutEnterDiaCost()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("round", this.round);
			_putIntMem("dia_cost", this.dia_cost);
		}
	}

    /// <summary>
    /// A shoot-out category with scalar settings and two nested lists; enable is read last, but
    /// since members are fetched by key the read order does not matter.
    /// </summary>
    public class ShootOutType : ApiBase
    {
        public string title;
        public string sub_title;
        public long join_fee;
        public int my_round;
        public bool enable;
        /// <summary>
        /// Both lists exist before the constructor body runs, so the get helpers add into them in
        /// place.
        /// </summary>
        public List<ShootOutEnterDiaCost> dia_costs = new List<ShootOutEnterDiaCost>();
        public List<ShootOutReward> rewards = new List<ShootOutReward>();

		public ShootOutType(ISFSObject packObj) : base(packObj)
		{
			this.title = _getStrMem("title");
			this.sub_title = _getStrMem("sub_title");
			this.join_fee = _getLongMem("join_fee");
			this.my_round = _getIntMem("my_round");
			this.dia_costs = _get_dia_costs("dia_costs");
			this.rewards = _get_rewards("rewards");
			this.enable = _getBoolMem("enable");
		}

		public ShootOutType()
		{
		}

		protected override void loadUp()
		{
			_putStrMem("title", this.title);
			_putStrMem("sub_title", this.sub_title);
			_putLongMem("join_fee", this.join_fee);
			_putIntMem("my_round", this.my_round);
			_put_dia_costs("dia_costs", this.dia_costs);
			_put_rewards("rewards", this.rewards);
			_putBoolMem("enable", this.enable);
		}

		/// <summary>
		/// Appends one ShootOutEnterDiaCost per array element; with a null array the list stays
		/// empty.
		/// </summary>
		private List<ShootOutEnterDiaCost> _get_dia_costs(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
                return dia_costs;
			}

			for(int i = 0; i < arr.Count; i++)
			{
				dia_costs.Add(new ShootOutEnterDiaCost(arr.GetSFSObject(i)));
			}

			return dia_costs;
		}

		/// <summary>
		/// Needs a non-null list; the initializer guarantees one unless a caller replaces it with
		/// null.
		/// </summary>
		private void _put_dia_costs(string key, List<ShootOutEnterDiaCost> arr)
		{
			ISFSArray sfsArr = new SFSArray();
			for(int i = 0; i < arr.Count; i++)
			{
				sfsArr.AddSFSObject(arr[i].toSFS());
			}
			this._packObj.PutSFSArray(key, sfsArr);
		}

		/// <summary>
		/// Same pattern as _get_dia_costs, but builds ShootOutReward entries.
		/// </summary>
		private List<ShootOutReward> _get_rewards(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
                return rewards;
			}

			for(int i = 0; i < arr.Count; i++)
			{
				rewards.Add(new ShootOutReward(arr.GetSFSObject(i)));
			}

			return rewards;
		}

		private void _put_rewards(string key, List<ShootOutReward> arr)
		{
			ISFSArray sfsArr = new SFSArray();
			for(int i = 0; i < arr.Count; i++)
			{
				sfsArr.AddSFSObject(arr[i].toSFS());
			}
			this._packObj.PutSFSArray(key, sfsArr);
		}
	}
}
