using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// One language version of a live announcement.
	/// </summary>
	public class Announce : ApiBase
	{
		public string lang;
		public string msg;

		public Announce(ISFSObject packObj) : base(packObj)
		{
			this.lang = _getStrMem("lang");
			this.msg = _getStrMem("msg");
		}

		public Announce()
		{
		}

		protected override void loadUp()
		{
			_putStrMem("lang", this.lang);
			_putStrMem("msg", this.msg);
		}
	}
}
