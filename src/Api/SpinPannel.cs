using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// One pan of the spin wheel, with what it pays under each of the three boosts.
	/// </summary>
	public class SpinPannel : ApiBase
	{
		public int num;
		public long boost_0;
		public long boost_1;
		public long boost_2;

		public SpinPannel(ISFSObject packObj) : base(packObj)
		{
			this.num = _getIntMem("num");
			this.boost_0 = _getLongMem("boost_0");
			this.boost_1 = _getLongMem("boost_1");
			this.boost_2 = _getLongMem("boost_2");
		}

		public SpinPannel()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("num", this.num);
			_putLongMem("boost_0", this.boost_0);
			_putLongMem("boost_1", this.boost_1);
			_putLongMem("boost_2", this.boost_2);
		}
	}
}
