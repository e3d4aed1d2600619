/*
 * Decodes the TipDealer reply: a seat index, an optional player object and the tip amount as a
 * long. Player is wrapped only when present, and loadUp writes a null entry in its place when it
 * is null.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// TipDealerResponse
public class TipDealerResponse : ApiBase
{
	// seat_idx
	public int seat_idx;

	// player
	public Player player;

	// tip_amount
	public long tip_amount;

	
	public TipDealerResponse(ISFSObject packObj) : base(packObj)
	{
		this.seat_idx = this._getIntMem("seat_idx");
		if (_getObjMem("player") != null)
		{
			this.player = new Player(this._getObjMem("player"));
		}
		this.tip_amount = this._getLongMem("tip_amount");
	}

	public TipDealerResponse() : base()
	{
	}

	protected override void loadUp()
	{
		this._putIntMem("seat_idx", this.seat_idx);
		if (this.player != null)
		{
			this._putObjMem("player", this.player.toSFS());
		}
		else
		{
			this._putObjMem("player", null);
		}
		this._putLongMem("tip_amount", this.tip_amount);
	}

	
	public static string getCmd()
	{
		return "TipDealer";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
