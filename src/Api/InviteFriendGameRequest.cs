/*
 * Carries the integer user id of the friend to invite for the InviteFriendGame command. The packet
 * constructor reads it by key, and loadUp writes it back.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// InviteFriendGameRequest
public class InviteFriendGameRequest : ApiBase
{
	// friend_user_id
	public int friend_user_id;

	
	public InviteFriendGameRequest(ISFSObject packObj) : base(packObj)
	{
		this.friend_user_id = this._getIntMem("friend_user_id");
	}

	public InviteFriendGameRequest() : base()
	{
	}

	protected override void loadUp()
	{
		this._putIntMem("friend_user_id", this.friend_user_id);
	}

	
	public static string getCmd()
	{
		return "InviteFriendGame";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
