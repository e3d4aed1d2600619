/*
 * Decodes the DeliverIOSPurchase reply. It has the same fields as the Google delivery reply except
 * the purchase token: optional result and player objects, chip and diamond amounts, vip points,
 * and product and order strings. loadUp re-encodes each field under its own key.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// DeliverIOSPurchaseResponse
public class DeliverIOSPurchaseResponse : ApiBase
{
	// result
	public ResultObj result;

	// chip_amount
	public long chip_amount;

	// diamond_amount
	public long diamond_amount;

	// vip_point
	public int vip_point;

	// player
	public Player player;

	// product_id
	public string product_id;

	// order_id
	public string order_id;

	
	public DeliverIOSPurchaseResponse(ISFSObject packObj) : base(packObj)
	{
		// Result is wrapped only when present; otherwise it stays null, and loadUp later writes a
		// null entry for it.
		if (_getObjMem("result") != null)
		{
			this.result = new ResultObj(this._getObjMem("result"));
		}
		this.chip_amount = this._getLongMem("chip_amount");
		this.diamond_amount = this._getLongMem("diamond_amount");
		// vip_point is read as a 32-bit int while the amounts are 64-bit longs, so loadUp must use
		// the matching put helper for each type.
		this.vip_point = this._getIntMem("vip_point");
		if (_getObjMem("player") != null)
		{
			this.player = new Player(this._getObjMem("player"));
		}
		this.product_id = this._getStrMem("product_id");
		this.order_id = this._getStrMem("order_id");
	}

	public DeliverIOSPurchaseResponse() : base()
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
		this._putStrMem("product_id", this.product_id);
		this._putStrMem("order_id", this.order_id);
	}

	
	public static string getCmd()
	{
		return "DeliverIOSPurchase";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
