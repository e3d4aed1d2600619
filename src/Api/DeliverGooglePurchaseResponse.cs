/*
 * Decodes the DeliverGooglePurchase reply: an optional result object, chip and diamond amounts as
 * 64-bit values, a 32-bit vip point count, an optional player object, and the product, order and
 * purchase token strings. loadUp writes the same fields under the same key names, so it and the
 * packet constructor form a matching pair.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// DeliverGooglePurchaseResponse
public class DeliverGooglePurchaseResponse : ApiBase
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

	// purchase_token
	public string purchase_token;

	
	public DeliverGooglePurchaseResponse(ISFSObject packObj) : base(packObj)
	{
		// Each nested object is checked for presence first; when it is missing, the field stays
		// null instead of wrapping a null packet.
		if (_getObjMem("result") != null)
		{
			this.result = new ResultObj(this._getObjMem("result"));
		}
		this.chip_amount = this._getLongMem("chip_amount");
		this.diamond_amount = this._getLongMem("diamond_amount");
		this.vip_point = this._getIntMem("vip_point");
		if (_getObjMem("player") != null)
		{
			this.player = new Player(this._getObjMem("player"));
		}
		this.product_id = this._getStrMem("product_id");
		this.order_id = this._getStrMem("order_id");
		this.purchase_token = this._getStrMem("purchase_token");
	}

	public DeliverGooglePurchaseResponse() : base()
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
		// A null player is encoded as an explicit null entry rather than being left out, in the
		// same way as result above.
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
		this._putStrMem("purchase_token", this.purchase_token);
	}

	
	public static string getCmd()
	{
		return "DeliverGooglePurchase";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
