/*
 * Carries the DeliverIOSPurchase command's product identifier and the rct_str string. The packet
 * constructor reads both by key, and loadUp writes them back under the same keys.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// DeliverIOSPurchaseRequest
public class DeliverIOSPurchaseRequest : ApiBase
{
	// product_id
	public string product_id;

	// rct_str
	public string rct_str;

	
	public DeliverIOSPurchaseRequest(ISFSObject packObj) : base(packObj)
	{
		this.product_id = this._getStrMem("product_id");
		this.rct_str = this._getStrMem("rct_str");
	}

	public DeliverIOSPurchaseRequest() : base()
	{
	}

	protected override void loadUp()
	{
		this._putStrMem("product_id", this.product_id);
		this._putStrMem("rct_str", this.rct_str);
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
