/*
 * Maps one friend message between a received object and these fields, and loadUp writes back the
 * keys the constructor reads.
 */
using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// One message between friends: its sender, text and age.
	/// </summary>
	public class FriendMsg : ApiBase
	{
		public int sender_id;
		public string msg;
		public long sent_ago;

		public FriendMsg(ISFSObject packObj) : base(packObj)
		{
			this.sender_id = _getIntMem("sender_id");
			this.msg = _getStrMem("msg");
			// sent_ago is read and written as a long on both sides.
			this.sent_ago = _getLongMem("sent_ago");
		}

		public FriendMsg()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("sender_id", this.sender_id);
			_putStrMem("msg", this.msg);
			_putLongMem("sent_ago", this.sent_ago);
		}
	}
}
