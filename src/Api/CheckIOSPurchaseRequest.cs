/*
 * Carries one product identifier for the CheckIOSPurchase command. The packet constructor reads it
 * by key, and loadUp writes it back under the same key.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// CheckIOSPurchaseRequest
public class CheckIOSPurchaseRequest : ApiBase
{
	// product_id
	public string product_id;

	
	public CheckIOSPurchaseRequest(ISFSObject packObj) : base(packObj)
	{
		this.product_id = this._getStrMem("product_id");
	}

	public CheckIOSPurchaseRequest() : base()
	{
	}

	protected override void loadUp()
	{
		this._putStrMem("product_id", this.product_id);
	}

	
	public static string getCmd()
	{
		return "CheckIOSPurchase";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
