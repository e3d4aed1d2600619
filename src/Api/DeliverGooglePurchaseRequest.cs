/*
 * Packs the four strings sent with the DeliverGooglePurchase command: product, order, purchase
 * token and payload. The packet constructor reads each one by key, and loadUp writes them back
 * under identical keys, so the key strings on both sides must stay in step.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// DeliverGooglePurchaseRequest
public class DeliverGooglePurchaseRequest : ApiBase
{
	// product_id
	public string product_id;

	// order_id
	public string order_id;

	// purchase_token
	public string purchase_token;

	// payload
	public string payload;

	
	public DeliverGooglePurchaseRequest(ISFSObject packObj) : base(packObj)
	{
		this.product_id = this._getStrMem("product_id");
		this.order_id = this._getStrMem("order_id");
		this.purchase_token = this._getStrMem("purchase_token");
		this.payload = this._getStrMem("payload");
	}

	public DeliverGooglePurchaseRequest() : base()
	{
	}

	protected override void loadUp()
	{
		this._putStrMem("product_id", this.product_id);
		this._putStrMem("order_id", this.order_id);
		this._putStrMem("purchase_token", this.purchase_token);
		this._putStrMem("payload", this.payload);
	}

	
	public static string getCmd()
	{
		return "DeliverGooglePurchase";
	}
	
	/// <summary>
	/// Gives instance access to the static command name, so code holding an object can get its
	/// command without naming the type.
	/// </summary>
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
