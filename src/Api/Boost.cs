using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// A spin boost: its id, its diamond cost (0 for the free one) and the most chips it can win.
	/// </summary>
	public class Boost : ApiBase
	{
		public int boost_id;
		public int diamond_cost;
		public long max_win_chip;

		public Boost(ISFSObject packObj) : base(packObj)
		{
			this.boost_id = _getIntMem("boost_id");
			this.diamond_cost = _getIntMem("diamond_cost");
			this.max_win_chip = _getLongMem("max_win_chip");
		}

		public Boost()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("boost_id", this.boost_id);
			_putIntMem("diamond_cost", this.diamond_cost);
			_putLongMem("max_win_chip", this.max_win_chip);
		}
	}
}
