/*
 * Holds the EmailConnect reply as two optional nested objects, a result and a player. Each is
 * wrapped only when the packet contains it, and loadUp writes a null entry for whichever is
 * missing.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// EmailConnectResponse
public class EmailConnectResponse : ApiBase
{
	// result
	public ResultObj result;

	// player
	public Player player;

	
	public EmailConnectResponse(ISFSObject packObj) : base(packObj)
	{
		if (_getObjMem("result") != null)
		{
			this.result = new ResultObj(this._getObjMem("result"));
		}
		if (_getObjMem("player") != null)
		{
			this.player = new Player(this._getObjMem("player"));
		}
	}

	public EmailConnectResponse() : base()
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
		// Player is encoded independently of result, so a reply may carry one without the other.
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
		return "EmailConnect";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
