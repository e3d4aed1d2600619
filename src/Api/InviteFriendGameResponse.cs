/*
 * Decodes the InviteFriendGame reply, made of two optional nested objects: an inviter profile and
 * a table stake. Each is wrapped in its own type only when the packet holds it, and loadUp encodes
 * each back or writes a null entry.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// InviteFriendGameResponse
public class InviteFriendGameResponse : ApiBase
{
	// inviter
	public ProfileMicro inviter;

	// stake
	public RingTableStake stake;

	
	public InviteFriendGameResponse(ISFSObject packObj) : base(packObj)
	{
		if (_getObjMem("inviter") != null)
		{
			this.inviter = new ProfileMicro(this._getObjMem("inviter"));
		}
		if (_getObjMem("stake") != null)
		{
			this.stake = new RingTableStake(this._getObjMem("stake"));
		}
	}

	public InviteFriendGameResponse() : base()
	{
	}

	protected override void loadUp()
	{
		if (this.inviter != null)
		{
			this._putObjMem("inviter", this.inviter.toSFS());
		}
		else
		{
			this._putObjMem("inviter", null);
		}
		if (this.stake != null)
		{
			this._putObjMem("stake", this.stake.toSFS());
		}
		else
		{
			this._putObjMem("stake", null);
		}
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
