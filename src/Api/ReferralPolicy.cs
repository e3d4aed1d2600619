/*
 * Carries the referral terms: the constructor reads the code, the reward amount, the day and
 * hand-count conditions and the referral cap from the keyed object, and loadUp writes the same
 * five keys back.
 */
using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// The player's referral code and the terms of the referral reward.
	/// </summary>
	public class ReferralPolicy : ApiBase
	{
		public string referral_code;
		/// <summary>
		/// The reward is a long while the conditions and the cap are ints; each is read and written
		/// with the accessor of its own type.
		/// </summary>
		public long referral_reward_amount;
		public int referral_condition_days;
		public int referral_condition_hand_count;
		public int max_referral_count;

		public ReferralPolicy(ISFSObject packObj) : base(packObj)
		{
			this.referral_code = _getStrMem("referral_code");
			this.referral_reward_amount = _getLongMem("referral_reward_amount");
			this.referral_condition_days = _getIntMem("referral_condition_days");
			this.referral_condition_hand_count = _getIntMem("referral_condition_hand_count");
			this.max_referral_count = _getIntMem("max_referral_count");
		}

		public ReferralPolicy()
		{
		}

		protected override void loadUp()
		{
			_putStrMem("referral_code", this.referral_code);
			_putLongMem("referral_reward_amount", this.referral_reward_amount);
			_putIntMem("referral_condition_days", this.referral_condition_days);
			_putIntMem("referral_condition_hand_count", this.referral_condition_hand_count);
			_putIntMem("max_referral_count", this.max_referral_count);
		}
	}
}
