/*
 * Decodes the FacebookDeliver reply, which, unlike the two other delivery replies here, has no
 * result object. It holds chip and diamond amounts as longs, vip points as an int, and an optional
 * player. loadUp writes the same four keys and encodes a null player as a null entry.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// FacebookDeliverResponse
public class FacebookDeliverResponse : ApiBase
{
	// chip_amount
	public long chip_amount;

	// diamond_amount
	public long diamond_amount;

	// vip_point
	public int vip_point;

	// player
	public Player player;

	
	public FacebookDeliverResponse(ISFSObject packObj) : base(packObj)
	{
		this.chip_amount = this._getLongMem("chip_amount");
		this.diamond_amount = this._getLongMem("diamond_amount");
		this.vip_point = this._getIntMem("vip_point");
		// Player is the only nested object in this reply and is wrapped only if present.
		if (_getObjMem("player") != null)
		{
			this.player = new Player(this._getObjMem("player"));
		}
	}

	public FacebookDeliverResponse() : base()
	{
	}

	protected override void loadUp()
	{
		this._putLongMem("chip_amount", this.chip_amount);
		this._putLongMem("diamond_amount", this.diamond_amount);
		this._putIntMem("vip_point", this.vip_point);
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
		return "FacebookDeliver";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
