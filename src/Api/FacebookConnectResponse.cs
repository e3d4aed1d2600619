/*
 * Holds the FacebookConnect reply: optional result and player objects. Each is built from its
 * nested packet only when present, and loadUp encodes it back or writes a null entry in place of
 * an absent one.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// FacebookConnectResponse
public class FacebookConnectResponse : ApiBase
{
	// result
	public ResultObj result;

	// player
	public Player player;

	
	public FacebookConnectResponse(ISFSObject packObj) : base(packObj)
	{
		if (_getObjMem("result") != null)
		{
			this.result = new ResultObj(this._getObjMem("result"));
		}
		// This is the same presence check as for result; a missing player leaves the field null.
		if (_getObjMem("player") != null)
		{
			this.player = new Player(this._getObjMem("player"));
		}
	}

	public FacebookConnectResponse() : base()
	{
	}

	protected override void loadUp()
	{
		if (this.result != null)
		{
			this._putObjMem("result", this.result.toSFS());
		}
		else
		{
			this._putObjMem("result", null);
		}
		if (this.player != null)
		{
			this._putObjMem("player", this.player.toSFS());
		}
		else
		{
			this._putObjMem("player", null);
		}
	}

	
	public static string getCmd()
	{
		return "FacebookConnect";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
