/*
 * Decodes the LeagueJackpot reply as four flat values: league number, league name, jackpot amount
 * as a long and season_ends_in as an int. The constructor and loadUp use the same four keys and
 * typed helpers, so a change on one side must be mirrored on the other.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// LeagueJackpotResponse
public class LeagueJackpotResponse : ApiBase
{
	// league
	public int league;

	// league_name
	public string league_name;

	// jackpot_amount
	public long jackpot_amount;

	// season_ends_in
	public int season_ends_in;

	
	public LeagueJackpotResponse(ISFSObject packObj) : base(packObj)
	{
		this.league = this._getIntMem("league");
		this.league_name = this._getStrMem("league_name");
		this.jackpot_amount = this._getLongMem("jackpot_amount");
		this.season_ends_in = this._getIntMem("season_ends_in");
	}

	public LeagueJackpotResponse() : base()
	{
	}

	protected override void loadUp()
	{
		this._putIntMem("league", this.league);
		this._putStrMem("league_name", this.league_name);
		this._putLongMem("jackpot_amount", this.jackpot_amount);
		this._putIntMem("season_ends_in", this.season_ends_in);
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
