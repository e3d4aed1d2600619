using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// One entry of the RoomList lists. The scripts read no member of it; its keys stay in the shared
	/// object, so a re-send keeps them.
	/// </summary>
	public class RoomInfo : ApiBase
	{
		public RoomInfo(ISFSObject packObj) : base(packObj)
		{
		}

		public RoomInfo()
		{
		}

		protected override void loadUp()
		{
		}
	}
}
