/*
 * Decodes the LeagueRank reply: league, a list of rankers, my_rank, my_estimated_reward,
 * season_ends_in and jackpot amount. The ranker list travels as an array of nested objects,
 * handled by a private get/put pair; the other fields use the base class typed helpers.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;



namespace Api
{
// LeagueRankResponse
public class LeagueRankResponse : ApiBase
{
	// league
	public int league;

	// rankers
	public List<Ranker> rankers = new List<Ranker>();

	// my_rank
	public int my_rank;

	// my_estimated_reward
	public long my_estimated_reward;

	// season_ends_in
	public int season_ends_in;

	// jackpot_amount
	public long jackpot_amount;

	
	public LeagueRankResponse(ISFSObject packObj) : base(packObj)
	{
		this.league = this._getIntMem("league");
		// The field initializer has already set rankers to an empty list, which _get_rankers fills
		// and returns, so rankers is never null after this constructor.
		this.rankers = this._get_rankers("rankers");
		this.my_rank = this._getIntMem("my_rank");
		this.my_estimated_reward = this._getLongMem("my_estimated_reward");
		this.season_ends_in = this._getIntMem("season_ends_in");
		this.jackpot_amount = this._getLongMem("jackpot_amount");
	}

	public LeagueRankResponse() : base()
	{
	}

	protected override void loadUp()
	{
		this._putIntMem("league", this.league);
		this._put_rankers("rankers", this.rankers);
		this._putIntMem("my_rank", this.my_rank);
		this._putLongMem("my_estimated_reward", this.my_estimated_reward);
		this._putIntMem("season_ends_in", this.season_ends_in);
		this._putLongMem("jackpot_amount", this.jackpot_amount);
	}

	//----------------------------------
	private List<Ranker> _get_rankers(string key)
	{
		ISFSArray arr = this._packObj.GetSFSArray(key);
		if (arr == null)
		{
			// With no array under the key, the list stays empty rather than null.
			return this.rankers;
		}
		// Example: an array of three objects appends three Ranker entries in array order.
		for (int i = 0; i < arr.Count; i++)
		{
			Ranker item = new Ranker(arr.GetSFSObject(i));
			this.rankers.Add(item);
		}
		return this.rankers;
	}

	private void _put_rankers(string key, List<Ranker> arr)
	{
		// An array is always written, and it is empty when the list is; rankers must not be null
		// here, or arr.Count throws.
		ISFSArray sfsArr = new SFSArray();
		for (int i = 0; i < arr.Count; i++)
		{
			sfsArr.AddSFSObject(arr[i].toSFS());
		}
		this._packObj.PutSFSArray(key, sfsArr);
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
