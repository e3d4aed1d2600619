/*
 * Carries the start_rank and end_rank integers for the LeagueRank command. The packet constructor
 * reads them by key, and loadUp writes them back; both are 0 on an instance built with the empty
 * constructor.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// LeagueRankRequest
public class LeagueRankRequest : ApiBase
{
	// start_rank
	public int start_rank;

	// end_rank
	public int end_rank;

	
	public LeagueRankRequest(ISFSObject packObj) : base(packObj)
	{
		this.start_rank = this._getIntMem("start_rank");
		this.end_rank = this._getIntMem("end_rank");
	}

	public LeagueRankRequest() : base()
	{
	}

	protected override void loadUp()
	{
		this._putIntMem("start_rank", this.start_rank);
		this._putIntMem("end_rank", this.end_rank);
	}

	
	public static string getCmd()
	{
		return "LeagueRank";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
