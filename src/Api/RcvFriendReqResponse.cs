/*
 * Carries a pushed friend request: the requester's id, nick and picture are read from the keyed
 * object in the constructor and written back under the same keys by loadUp.
 */
using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// Pushed when someone asks to be the player's friend; NoticeManager.ShowInviteFriend shows it.
	/// </summary>
	public class RcvFriendReqResponse : ApiBase
	{
		public int requester_id;
		public string nick;
		public string photo_url;
		public int default_img;

		public RcvFriendReqResponse(ISFSObject packObj) : base(packObj)
		{
			this.requester_id = _getIntMem("requester_id");
			this.nick = _getStrMem("nick");
			this.photo_url = _getStrMem("photo_url");
			this.default_img = _getIntMem("default_img");
		}

		public RcvFriendReqResponse()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("requester_id", this.requester_id);
			_putStrMem("nick", this.nick);
			_putStrMem("photo_url", this.photo_url);
			_putIntMem("default_img", this.default_img);
		}

		/// <summary>
		/// Command name for this push; Cmd returns the same string from an instance.
		/// </summary>
		public static string getCmd()
		{
			return "RcvFriendReq";
		}

		public string Cmd()
		{
			return getCmd();
		}
	}
}
