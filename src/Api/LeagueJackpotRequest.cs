/*
 * The LeagueJackpot command has no fields, so both constructors and loadUp add nothing beyond what
 * the base class does.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// LeagueJackpotRequest
public class LeagueJackpotRequest : ApiBase
{
	
	public LeagueJackpotRequest(ISFSObject packObj) : base(packObj)
	{
	}

	public LeagueJackpotRequest() : base()
	{
	}

	protected override void loadUp()
	{
	}

	
	public static string getCmd()
	{
		return "LeagueJackpot";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
