/*
 * Maps one sit-and-go stake between an SFS object and fields: entry fee, starting chips, blinds
 * and two reward lists, reward_5 and reward_9. Each list is filled on read by its own helper,
 * which wraps each array element in a SitNGoReward. On write, loadUp rebuilds each array from its
 * list through each reward's toSFS. The two helper pairs differ only in the list they touch.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Api
{
    public class SitNGoStake : ApiBase
    {
        public string stake_id;
        public long join_fee;
        public long start_chip;
        public long small_blind;
        public long big_blind;
        /// <summary>
        /// Both lists start empty from their initializers, so a missing array leaves an empty list
        /// rather than null.
        /// </summary>
        public List<SitNGoReward> reward_5 = new List<SitNGoReward>();
        public List<SitNGoReward> reward_9 = new List<SitNGoReward>();

		public SitNGoStake(ISFSObject packObj) : base(packObj)
		{
			this.stake_id = _getStrMem("stake_id");
			this.join_fee = _getLongMem("join_fee");
			this.start_chip = _getLongMem("start_chip");
			this.small_blind = _getLongMem("small_blind");
			this.big_blind = _getLongMem("big_blind");
			// Each helper returns the same list it appended to, so these assignments keep the
			// existing instances.
			this.reward_5 = _get_reward_5("reward_5");
			this.reward_9 = _get_reward_9("reward_9");
		}

		public SitNGoStake()
		{
		}

		protected override void loadUp()
		{
			_putStrMem("stake_id", this.stake_id);
			_putLongMem("join_fee", this.join_fee);
			_putLongMem("start_chip", this.start_chip);
			_putLongMem("small_blind", this.small_blind);
			_putLongMem("big_blind", this.big_blind);
			_put_reward_5("reward_5", this.reward_5);
			_put_reward_9("reward_9", this.reward_9);
		}

		/// <summary>
		/// With a null array the empty reward_5 list is returned unchanged; otherwise one
		/// SitNGoReward is appended per element, for example three entries for a three-element
		/// array.
		/// </summary>
		private List<SitNGoReward> _get_reward_5(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
                return reward_5;
			}

			for(int i = 0; i < arr.Count; i++)
			{
				reward_5.Add(new SitNGoReward(arr.GetSFSObject(i)));
			}

			return reward_5;
		}

		/// <summary>
		/// Produces an array whose elements come from toSFS on each reward, in list order.
		/// </summary>
		private void _put_reward_5(string key, List<SitNGoReward> arr)
		{
			ISFSArray sfsArr = new SFSArray();
			for(int i = 0; i < arr.Count; i++)
			{
				sfsArr.AddSFSObject(arr[i].toSFS());
			}
			this._packObj.PutSFSArray(key, sfsArr);
		}

		/// <summary>
		/// Identical to _get_reward_5 but fills reward_9.
		/// </summary>
		private List<SitNGoReward> _get_reward_9(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
                return reward_9;
			}

			for(int i = 0; i < arr.Count; i++)
			{
				reward_9.Add(new SitNGoReward(arr.GetSFSObject(i)));
			}

			return reward_9;
		}

		private void _put_reward_9(string key, List<SitNGoReward> arr)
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
