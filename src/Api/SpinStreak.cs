using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// The bonus for one day of the daily-spin streak.
	/// </summary>
	public class SpinStreak : ApiBase
	{
		public int day_idx;
		public int bonus_pct;

		public SpinStreak(ISFSObject packObj) : base(packObj)
		{
			this.day_idx = _getIntMem("day_idx");
			this.bonus_pct = _getIntMem("bonus_pct");
		}

		public SpinStreak()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("day_idx", this.day_idx);
			_putIntMem("bonus_pct", this.bonus_pct);
		}
	}
}
